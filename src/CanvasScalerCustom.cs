using UnityEngine;

/// <summary>
/// Sits on the main canvas and scales the design size DEFAULT_WIDTH x DEFAULT_HEIGHT to fit the
/// screen height left between the top and bottom shifts (e.g. a banner at the bottom).
/// _CanvasScaleX/Y give screen pixels per canvas unit.
/// </summary>
public class CanvasScalerCustom : MonoBehaviour
{
	public const float DEFAULT_WIDTH = 1080f;
	public const float DEFAULT_HEIGHT = 1920f;

	public static CanvasScalerCustom Instance;

	public float _CanvasScaleX = 1f;
	public float _CanvasScaleY = 1f;

	/// <summary>
	/// Screen pixels kept free at the top and at the bottom.
	/// </summary>
	public float _ShiftYTop;
	public float _ShiftYBottom;

	/// <summary>
	/// How far up, in screen pixels, the canvas centre sits from the screen centre.
	/// </summary>
	public float _ShiftY;

	/// <summary>
	/// Canvas units between the design height and the screen edge, above and below.
	/// </summary>
	public float _DefaultOffsetY;

	private bool m_DisableMouseEvents;

	public bool IsDisableMouseEvents
	{
		get { return m_DisableMouseEvents; }
	}

	private void Awake()
	{
		Instance = this;
		Refresh();
	}

	public void Refresh()
	{
		float height = Screen.height - _ShiftYTop - _ShiftYBottom;
		float scale = Mathf.Min(Screen.width / DEFAULT_WIDTH, height / DEFAULT_HEIGHT);

		_CanvasScaleX = scale;
		_CanvasScaleY = scale;
		_ShiftY = (_ShiftYBottom - _ShiftYTop) / 2f;
		_DefaultOffsetY = Mathf.Max(0f, (Screen.height / scale - DEFAULT_HEIGHT) / 2f);
	}

	/// <summary>
	/// While disabled, input handlers that ask IsDisableMouseEvents ignore taps.
	/// </summary>
	public void DisableMouseEvents(bool isDisabled)
	{
		m_DisableMouseEvents = isDisabled;
	}

	/// <summary>
	/// The pointer in canvas units from the screen centre.
	/// </summary>
	public Vector2 GetMousePostion()
	{
		Vector3 mouse = Input.mousePosition;
		return new Vector2((mouse.x - Screen.width / 2f) / _CanvasScaleX, (mouse.y - Screen.height / 2f) / _CanvasScaleY);
	}
}
