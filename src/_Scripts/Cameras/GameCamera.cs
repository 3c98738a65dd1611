/*
 * Base camera with empty enter, update and exit hooks for subclasses, plus a helper that slides
 * the camera so a world point stays inside a screen margin. keepInScreen reads the active camera
 * from CameraManager but moves this component's own transform, turning the viewport overshoot into
 * world units at the target's distance.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {
	
	public  float fov = 40.0f;
	public	Color backgroundColor = Color.black;

	public float m_fKeepInScreenMarginPercentageX = 0.08f;
	public float m_fKeepInScreenMarginPercentageY = 0.15f;
	
	public virtual void enter(){}
	
	public virtual void update(){}

	public virtual void	exit(){}
	
	public void keepInScreen(Vector3 vTarget, float fDistanceToTarget)
	{
		Camera cam			= CameraManager.Instance.m_oCamera;
		Transform trans		= this.transform;
		Vector2 vMovement	= Vector2.zero;

		// Viewport coordinates run 0..1 across the screen, so the margins are fractions of its
		// width and height.
		Vector3 vScreenTarget	= cam.WorldToViewportPoint(vTarget);

		
		Vector3 vBottom	= cam.ViewportToWorldPoint(new Vector3(0.5f, 0, fDistanceToTarget));
		Vector3 vTop	= cam.ViewportToWorldPoint(new Vector3(0.5f, 1, fDistanceToTarget));

		// The frustum is measured at the target's distance so viewport offsets convert to world
		// units there; e.g. a 10-unit-high frustum turns a 0.05 overshoot into 0.5 units.
		float vFrustumHeight	= Vector3.Distance(vBottom, vTop);
		float vFrustumWidth		= vFrustumHeight * cam.aspect;
		
		// Example: with margin 0.08 and the target at x = 0.03, movement is -0.05 and the camera
		// slides left; inside the margins movement stays zero.
		if (vScreenTarget.x < m_fKeepInScreenMarginPercentageX)
		{
			vMovement.x = -(m_fKeepInScreenMarginPercentageX - vScreenTarget.x);
		}
		else if (vScreenTarget.x > (1 - m_fKeepInScreenMarginPercentageX))
		{
			vMovement.x = vScreenTarget.x - (1 - m_fKeepInScreenMarginPercentageX);
		}

		if (vScreenTarget.y < m_fKeepInScreenMarginPercentageY)
		{
			vMovement.y = -(m_fKeepInScreenMarginPercentageY - vScreenTarget.y);
		}
		else if (vScreenTarget.y > (1 - m_fKeepInScreenMarginPercentageY))
		{
			vMovement.y = vScreenTarget.y - (1 - m_fKeepInScreenMarginPercentageY);
		}

		vMovement.x *= vFrustumWidth;
		vMovement.y *= vFrustumHeight;
		trans.position += trans.right * vMovement.x;
		trans.position += trans.up * vMovement.y;
	}
}
