/*
 * Creates scene objects and attaches configured components for the scene builders. Each new object
 * starts with an identity local transform under an optional parent, and each component can be
 * given a setter that runs on it before it is returned.
 */
using System;
using UnityEngine;

namespace SpyChameleonHost
{
// Helpers the scene builders use to make objects: names, tags, layers, colliders, fields.
public static class Build
{
	public static GameObject obj(string _sName, Transform _oParent = null, Vector3? _vPosition = null, string _sTag = null, string _sLayer = null)
	{
		GameObject oObject = new GameObject(_sName);
		// The parent is set before the local values, so the position is relative to that parent;
		// with no parent it is the world position.
		if (_oParent != null) oObject.transform.parent = _oParent;
		oObject.transform.localPosition = _vPosition ?? Vector3.zero;
		oObject.transform.localRotation = Quaternion.identity;
		oObject.transform.localScale = Vector3.one;
		if (_sTag != null) oObject.tag = _sTag;
		if (_sLayer != null) oObject.layer = LayerMask.NameToLayer(_sLayer);
		return oObject;
	}

	public static T add<T>(GameObject _oObject, Action<T> _oSet = null) where T : Component
	{
		T oComponent = _oObject.AddComponent<T>();
		if (_oSet != null) _oSet(oComponent);
		return oComponent;
	}

	public static BoxCollider box(GameObject _oObject, Vector3 _vSize, bool _bTrigger = false)
	{
		BoxCollider oBox = _oObject.AddComponent<BoxCollider>();
		oBox.size = _vSize;
		oBox.isTrigger = _bTrigger;
		return oBox;
	}

	public static TextMesh text(string _sName, Transform _oParent, string _sText = "")
	{
		// Created through obj, so the text object gets the same identity local transform under its
		// parent.
		GameObject oObject = obj(_sName, _oParent);
		oObject.AddComponent<MeshRenderer>();
		TextMesh oText = oObject.AddComponent<TextMesh>();
		oText.text = _sText;
		return oText;
	}
}
}
