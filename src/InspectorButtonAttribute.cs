/*
 * An attribute that names a method for an inspector button, with a button width that defaults to
 * 80 units.
 */
using UnityEngine;
using System;



[AttributeUsage(AttributeTargets.Method)]
public class InspectorButtonAttribute : PropertyAttribute
{
	/// <summary>
	/// Static and writable, so changing it sets the default width for every attribute created
	/// afterward.
	/// </summary>
	public static float kDefaultButtonWidth = 80.0f;

	public readonly string MethodName;

	private float _buttonWidth = kDefaultButtonWidth;

	public InspectorButtonAttribute(string MethodName)
	{
		this.MethodName = MethodName;
	}

	public float ButtonWidth
	{
		get { return _buttonWidth; }
		set { _buttonWidth = value; }
	}
}

public class InspectorButtonAttributeExample : MonoBehaviour
{
}
