/*
 * Drives GUIAnimator through hand-built GUIAnimation components one frame at a time and checks the
 * x it writes: a loop wrapping, a chain through m_sPlayAtEnd, an unknown name falling back, and a
 * new name restarting.
 */
using UnityEngine;
using Xunit;

public class GUIAnimatorTests
{
	// x goes linearly from 0 to _fEnd over the animation
	static GUIAnimation animation(GameObject _oObject, string _sName, float _fDuration, float _fEnd, bool _bLoops = false, string _sPlayAtEnd = null)
	{
		GUIAnimation oAnimation = _oObject.AddComponent<GUIAnimation>();
		oAnimation.m_sName = _sName;
		oAnimation.m_fDuration = _fDuration;
		oAnimation.m_bLoops = _bLoops;
		oAnimation.m_sPlayAtEnd = _sPlayAtEnd;
		// Both tangents equal the slope _fEnd, so the curve is a straight line from 0 at key time
		// 0 to _fEnd at key time 1.
		oAnimation.m_oPositionX.AddKey(new Keyframe(0f, 0f, _fEnd, _fEnd));
		oAnimation.m_oPositionX.AddKey(new Keyframe(1f, _fEnd, _fEnd, _fEnd));
		return oAnimation;
	}

	static float step(GUIAnimator _oAnimator, float _fTime)
	{
		Engine.Frame(_fTime);
		_oAnimator.update();
		return _oAnimator.transform.position.x;
	}

	[Fact]
	public void loopsWrapTheTimer_andPlayAtEndChainsIntoTheNamedAnimation()
	{
		Engine.Reset();
		GameObject oObject = new GameObject("animated");
		animation(oObject, "loop", 1f, 1f, true);
		animation(oObject, "once", 0.5f, 4f, false, "idle");
		GUIAnimation oIdle = animation(oObject, "idle", 2f, 2f);
		GUIAnimator oAnimator = oObject.AddComponent<GUIAnimator>();

		oAnimator.playAnim("loop");
		Assert.Equal(0.3f, step(oAnimator, 0.3f), 3);
		step(oAnimator, 0.6f);
		step(oAnimator, 0.3f);
		// 0.3 + 0.6 + 0.3 = 1.2 wraps to 0.2 on the 1 s loop, so the next 0.3 gives 0.5.
		Assert.Equal(0.5f, step(oAnimator, 0.3f), 3);

		oAnimator.playAnim("once");
		Assert.Equal(3.2f, step(oAnimator, 0.4f), 3);
		step(oAnimator, 0.2f);
		Assert.Same(oIdle, oAnimator.m_oCurrentAnimation);
		// once ran 0.6 of its 0.5 s, and the extra 0.1 went on into idle: 0.1 + 0.3 = 0.4 on
		// idle's line, which runs from 0 to 2 over 2 s.
		Assert.Equal(0.4f, step(oAnimator, 0.3f), 3);

		// an unknown name falls back on "idle", already playing: it goes on
		oAnimator.playAnim("unknown");
		Assert.Equal(0.7f, step(oAnimator, 0.3f), 3);
		oAnimator.playAnim("loop");
		Assert.Equal(0.25f, step(oAnimator, 0.25f), 3);
	}
}
