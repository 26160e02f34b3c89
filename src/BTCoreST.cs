using UnityEngine;

/// <summary>
/// An actor's core circle in world space (BTBase.GetCoreSt). A struct with fields only, so
/// GetCoreSt may fill it field by field.
/// </summary>
public struct BTCoreST
{
	public Vector2 pos;
	public float radius;
}
