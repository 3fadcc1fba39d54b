/*
 * Turns a two-finger pinch into a per-frame zoom delta. On frames with exactly two touches and one
 * of them moving, it compares the world-space distance between the fingers with the last frame's.
 * It stores the change times _Speed in _ZoomDiff; the first such frame only records positions.
 * Otherwise the delta and the stored points reset.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
	public static float MIN_GLOBAL_ZOOM = 0.5f;

	public static float MAX_GLOBAL_ZOOM = 1f;

	public float _ZoomDiff;

	public bool _IsZoomingInProgress;

	private Vector2 inputLast1 = new Vector2(0f, 0f);

	private Vector2 inputLast2 = new Vector2(0f, 0f);

	private float _Speed = 0.0015f;

	private void Update()
	{
		if (Input.touchCount >= 2)
		{
			_IsZoomingInProgress = true;
		}
		else
		{
			_IsZoomingInProgress = false;
			_ZoomDiff = 0f;
		}
		if (Input.touchCount == 2 && (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved))
		{
			if (inputLast1 == Vector2.zero && inputLast2 == Vector2.zero)
			{
				_ZoomDiff = 0f;
				inputLast1 = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				inputLast2 = Camera.main.ScreenToWorldPoint(Input.GetTouch(1).position);
				return;
			}
			float num = Vector2.Distance(inputLast1, inputLast2);
			float num2 = Vector2.Distance(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position), Camera.main.ScreenToWorldPoint(Input.GetTouch(1).position));
			// Spreading the fingers gives a positive value; e.g. a distance going from 2 to 2.5
			// gives 0.5 × 0.0015 = 0.00075.
			_ZoomDiff = (num2 - num) * _Speed;
			inputLast1 = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			inputLast2 = Camera.main.ScreenToWorldPoint(Input.GetTouch(1).position);
		}
		else
		{
			_ZoomDiff = 0f;
			inputLast1 = Vector2.zero;
			inputLast2 = Vector2.zero;
		}
	}
}
