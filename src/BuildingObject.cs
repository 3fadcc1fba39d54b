/*
 * Keeps a logical X apart from the transform's X. When tweening is on, Update eases the transform
 * toward the logical X. Width and height come from the RectTransform's sizeDelta, and the left and
 * right edges are centered on PositionX.
 */
using UnityEngine;

public class BuildingObject : MonoBehaviour
{
	public RectTransform 	_RectTransform;

	private bool 			m_SetOnlyLogicPosition;
	private float 			m_PositionXDefault;
	private float 			m_LogicPositionX;
	private bool 			m_TweeningEnable;

	public void SetOnlyLogicPosition(bool enable)
	{
		m_SetOnlyLogicPosition = enable;
	}

	public void MakeDefaultPosition()
	{
		m_PositionXDefault = m_LogicPositionX = gameObject.transform.localPosition.x;
	}

	/// <summary>
	/// Passing false snaps straight to the default and stops the easing.
	/// </summary>
	public void SetPositionToDefault(bool endlessChanges = true)
	{
		m_LogicPositionX = PositionXDefault();
		m_TweeningEnable = endlessChanges;
		if (!m_TweeningEnable)
		{
			var localPosition = gameObject.transform.localPosition;
			localPosition.x = PositionXDefault();
			gameObject.transform.localPosition = localPosition;
		}
	}

	public float PositionXDefault()
	{
		return m_PositionXDefault;
	}

	public float Width()
	{
		return _RectTransform.sizeDelta.x;
	}

	public float Height()
	{
		return _RectTransform.sizeDelta.y;
	}

	public float LeftX()
	{
		return PositionX() - Width() * 0.5f;
	}

	public float RightX()
	{
		return PositionX() + Width() * 0.5f;
	}

	/// <summary>
	/// In logic-only mode this returns the target X, so edge checks use where the object will
	/// settle.
	/// </summary>
	public float PositionX()
	{
		return m_SetOnlyLogicPosition ? m_LogicPositionX : gameObject.transform.localPosition.x;
	}

	public void SetPositionX(float positionX, bool endlessChanges = true)
	{
		m_TweeningEnable = endlessChanges;
		m_LogicPositionX = positionX;
		if (!endlessChanges)
		{
			var localPosition = gameObject.transform.localPosition;
			localPosition.x = positionX;
			gameObject.transform.localPosition = localPosition;
		}
	}

	/// <summary>
	/// Closes one sixth of the gap per frame, so the speed depends on frame rate. Example: target
	/// 60 from 0 gives 10, then 18.33.
	/// </summary>
	protected virtual void Update()
	{
		if (m_TweeningEnable)
		{
			var localPosition = gameObject.transform.localPosition;
			localPosition.x += (m_LogicPositionX - localPosition.x) * 1f / 6f;
			gameObject.transform.localPosition = localPosition;
		}
	}
}
