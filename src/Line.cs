/*
 * A horizontal span between two X values; its length ignores their order.
 */
using UnityEngine;

public struct Line
{
	public float _LeftX;

	public float _RightX;

	public float GetLength()
	{
		return Mathf.Abs(_LeftX - _RightX);
	}

	public float GetCenterPositionX()
	{
		return (_LeftX + _RightX) * 0.5f;
	}
}
