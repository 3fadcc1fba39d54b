/*
 * Result of a collision pass: each building's edges and the share of its span covered by others,
 * plus the building with the highest share.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingCollisionInfo
{
	public class Info
	{
		public float _Percent;

		public float _LeftX;

		public float _RightX;

		public float GetWidth()
		{
			return Mathf.Abs(_RightX - _LeftX);
		}

		public float GetAvaibleWidth()
		{
			// InverseLerp(1, 0, p) is 1 - p clamped to [0, 1]; e.g. width 10 with 0.3 covered
			// gives 7.
			return GetWidth() * Mathf.InverseLerp(1f, 0f, _Percent);
		}

		public float GetPositionX()
		{
			return (_LeftX + _RightX) / 2f;
		}
	}

	public float MaxCollisionPercent;

	public BuildingObject MaxCollisionBuilding;

	public Dictionary<BuildingObject, Info> _CollisionInfo = new Dictionary<BuildingObject, Info>();
}
