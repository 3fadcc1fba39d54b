/*
 * Represents a sprite building that re-sends pointer events from its SaveMouseDown child as its
 * own signals, swaps sprite materials to show selection or deploy validity, stacks its layered
 * children in depth, and plays squash-and-stretch feedback while dragged.
 * AnimationBuildingStartDrag lifts the container and sets m_IsDraging. While that flag is set,
 * Update tilts the building by how far its x runs ahead of a smoothed trailing value.
 * AnimationBuildingStopDrag drops the container and clears the tilt. Update ends with base.Update,
 * so the inherited x easing keeps running during a drag. The glow materials are static: the first
 * instance to Awake loads them, and all instances share them.
 */
using System.Runtime.CompilerServices;
using DG.Tweening;
using strange.extensions.signal.impl;
using UnityEngine;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using Assets.Main.src.app.model;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.DORDELIX.core;

public class Building : BuildingObject, IInspectable
{
	/// <summary>
	/// Editor button that fills unassigned references by finding a "Container" path under this
	/// object's name and searching its children. It then gives every SpriteRenderer, including
	/// inactive ones, the shared fast alpha material.
	/// </summary>
	[ShowAsButton]
	public void Repair()
	{
		if (_MainContainer == null)
		{
			_MainContainer = GameObject.Find(name + "/Container");
			if (_MainContainer.IsNullOrDestroyed()) Log.Debug("CHYBA GameObject", name);
		}
		if (_SpriteCore == null)
		{
			_SpriteCore = _MainContainer.GetComponentInChildren<SpriteRenderer>();
			if (_SpriteCore.IsNullOrDestroyed()) Log.Debug("CHYBA SpriteRenderer", name);
		}
		if (_SaveMouseDown == null)
		{
			_SaveMouseDown = _MainContainer.GetComponentInChildren<Assets.Main.src.app.utils.SaveMouseDown>();
			if (_SaveMouseDown.IsNullOrDestroyed()) Log.Debug("CHYBA SaveMouseDown", name);
		}

		foreach (var sprite in GetComponentsInChildren<SpriteRenderer>(true))
			sprite.sharedMaterial = LoadResourcesCache.Instance.Load<Material>("Materials/fast/FastAlpha");

	}

	/// <summary>
	/// Each signal is dispatched with this building when the matching SaveMouseDown event fires;
	/// the wiring is done in Start.
	/// </summary>
	public Signal<Building> CLICK_THIS = new Signal<Building>();
	public Signal<Building> HOLD_THIS = new Signal<Building>();
	public Signal<Building> UP_THIS = new Signal<Building>();
	public Signal<Building> DOWN_THIS = new Signal<Building>();
	
	/// <summary>
	/// Root searched for the sprite and input components, defaulting to this object in Awake. Only
	/// its local Y is tweened for the drag lift, so the lift never changes the logical X that
	/// BuildingObject tracks.
	/// </summary>
	public GameObject _MainContainer;

	public SpriteRenderer 		_SpriteCore;
	public Assets.Main.src.app.utils.SaveMouseDown _SaveMouseDown;
	public GameObject[] 		_TopLayer;
	public GameObject[] 		_MiddleLayer;
	public GameObject[] 		_BottomLayer;

	public GameObject[] 		_Base;

	public int 					_LayerIndex;

	/// <summary>
	/// Filled lazily by GetColiders, so it holds only the colliders that existed at the first call.
	/// </summary>
	private Collider2D[] 		m_Collider2D;

	public float 		_LocalPositionX;

	public float 		_OrderInLayer;

	public LayerDimension.LayerID  	_LayerDimenstion;

	public string 		_BuildingPrefabUrl;

	public string		_BuildingDefinitionId;

	public string 		_UniqId;

	/// <summary>
	/// Kept so that a new drag animation can kill the running X-scale and lift tweens before
	/// starting its own.
	/// </summary>
	private Tween 				m_TweenScale;
	private Tween 				m_TweenMove;

	public BuildingVO 			_BuildingVo;

	public static Material		MATERIAL_GLOW_GREEN;
	public static Material		MATERIAL_GLOW_RED;

	private bool		m_IsDraging;
	/// <summary>
	/// Smoothed x that trails the real x while dragging; the gap between them sets the tilt.
	/// </summary>
	private float		m_LocalTarget;

	void Awake()
	{
		if (_MainContainer == null) _MainContainer = gameObject;
		if (_SpriteCore == null) _SpriteCore = _MainContainer.GetComponentInChildren<SpriteRenderer>();
		if (MATERIAL_GLOW_GREEN == null) MATERIAL_GLOW_GREEN = LoadResourcesCache.Instance.Load<Material>("Material/OulineInlineGreenGlowCity");
		if (MATERIAL_GLOW_RED == null) MATERIAL_GLOW_RED = LoadResourcesCache.Instance.Load<Material>("Material/OulineInlineRedGlowCity");
	}

	public Collider2D[] GetColiders()
	{
		if (m_Collider2D == null)
			m_Collider2D = GetComponentsInChildren<Collider2D>();
		return m_Collider2D;
	}

	/// <summary>
	/// Does nothing unless all three layer arrays are assigned. Example with maximumZ 2 and
	/// minimumZ 3: bottom items get z 2.0001, 2.0002; middle items get -0.0001, -0.0002; top items
	/// get -3.0001, -3.0002. Each later index is offset a little further in its band.
	/// </summary>
	public void OrderingInWorld(float minimumZ, float maximumZ)
	{
		if (_BottomLayer == null || _MiddleLayer == null || _TopLayer == null) return;
		for (int i = _BottomLayer.Length - 1; i >= 0; i--)
		{
			var _transform = _BottomLayer[i].transform;
			var localPosition = _transform.localPosition;
			localPosition.z = maximumZ + 0.0001f;
			localPosition.z += 0.0001f * i;
			_transform.localPosition = localPosition;
		}
		for (int i = 0; i < _MiddleLayer.Length; i++)
		{

			var _transform = _MiddleLayer[i].transform;
			var localPosition = _transform.localPosition;
			localPosition.z = 0;
			localPosition.z -= 0.0001f;
			localPosition.z -= 0.0001f * i;
			_transform.localPosition = localPosition;
		}
		for (int i = 0; i < _TopLayer.Length; i++)
		{
			var _transform = _TopLayer[i].transform;
			var localPosition = _transform.localPosition;
			localPosition.z = minimumZ * -1;
			localPosition.z -= 0.0001f;
			localPosition.z -= 0.0001f * i;
			_transform.localPosition = localPosition;
		}
	}

	public void SetActiveBase(bool active)
	{
		if (_Base != null)
			for (var i = 0; i < _Base.Length; i++) _Base[i].SetActive(active);
	}

	/// <summary>
	/// Needs _SaveMouseDown to be assigned in the inspector or by Repair, since Awake does not look
	/// it up.
	/// </summary>
	void Start()
	{
		_SaveMouseDown.CLICK.AddListener(() => CLICK_THIS.Dispatch(this)); 
		_SaveMouseDown.HOLD.AddListener(() => HOLD_THIS.Dispatch(this)); 
		_SaveMouseDown.UP.AddListener(() => UP_THIS.Dispatch(this)); 
		_SaveMouseDown.DOWN.AddListener(() => DOWN_THIS.Dispatch(this)); 
	}

	public void AnimateBuilding()
	{


	}

	public void AnimateUpgrade()
	{


	}

	public void AnimateNewDeploy()
	{


	}
	

	/// <summary>
	/// Deselecting restores the shared default sprite material. SetDeployState never does this, so
	/// callers return to normal through SetSelected(false).
	/// </summary>
	public void SetSelected(bool loc)
	{
		if (loc) _SpriteCore.material = MATERIAL_GLOW_GREEN; else _SpriteCore.material = SharedMST.Instance.MATERIAL_DEFAULT_SPRITE;
	}

	public void SetDeployState(bool canDeploy)
	{
		if (!canDeploy) _SpriteCore.material = MATERIAL_GLOW_RED; else _SpriteCore.material = MATERIAL_GLOW_GREEN;
	}

	public void SetCollidersEnabled(bool enabled)
	{
		var colliders = GetColiders();
		for (int i = 0; i < colliders.Length; i++) colliders[i].enabled = enabled;
	}

	/// <summary>
	/// Resets scale, then after 0.05s bounces X to 1.05 and Y to 0.9 and back (yoyo, 2 loops of
	/// 0.15s). It drops the container to y 0 and rotates back to zero.
	/// </summary>
	private void AnimateStopDrag()
	{
		if (m_TweenScale != null)
		{
			m_TweenScale.Kill();
			m_TweenMove.Kill();
			m_TweenScale = null;
		}
		transform.localScale = Vector3.one;

		m_TweenScale = transform.DOScaleX(1.05f, 0.15f).SetEase(Ease.OutSine).SetLoops(2, LoopType.Yoyo).SetDelay(0.05f);
		transform.DOScaleY(0.9f, 0.15f).SetEase(Ease.OutSine).SetLoops(2, LoopType.Yoyo).SetDelay(0.05f);
		m_TweenMove = _MainContainer.transform.DOLocalMoveY(0, 0.075f).SetEase(Ease.InCubic);
		transform.DOLocalRotate(new Vector3(0, 0, 0), .1f);
	}

	/// <summary>
	/// Pops to 1.05 by 1.10 and eases back to 1, lifting the container to local y 30. m_LocalTarget
	/// starts at the current x so the tilt starts at zero.
	/// </summary>
	private void AnimateStartDrag()
	{
		if (m_TweenScale != null)
		{
			m_TweenScale.Kill();
			m_TweenMove.Kill();
			m_TweenScale = null;
		}
		transform.localScale = new Vector3(1.05f,1.10f,1);
		m_TweenScale = transform.DOScaleX(1, 0.3f).SetEase(Ease.OutSine);
		transform.DOScaleY(1, 0.5f).SetEase(Ease.OutSine);
		m_TweenMove = _MainContainer.transform.DOLocalMoveY(30, 0.2f).SetEase(Ease.OutSine);
		m_LocalTarget = transform.localPosition.x;
	}

	/// <summary>
	/// The m_IsDraging guard keeps repeated calls from restarting the drop animation.
	/// </summary>
	public void AnimationBuildingStopDrag()
	{
		if (m_IsDraging)
		{
			AnimateStopDrag();
		}

		m_IsDraging = false;
	}

	public void AnimationBuildingStartDrag()
	{
		if (!m_IsDraging)
		{
			AnimateStartDrag();
			m_IsDraging = true;
		}
	}

	/// <summary>
	/// Tilt uses the gap measured before the target moves. Example: x jumps from 0 to 20, so the
	/// gap of 20 is clamped to 10 degrees. At 60 fps the target then moves 20·(1/60)·15 = 5, so the
	/// tilt fades as the target catches up. The world rotation is set directly.
	/// </summary>
	protected override void Update()
	{
		if (m_IsDraging)
		{
			float topAngle = -10;
			float minAngle = 10;
			float amount = transform.localPosition.x - m_LocalTarget;
			m_LocalTarget = m_LocalTarget + ((transform.localPosition.x - m_LocalTarget) * Time.deltaTime * 15);
			var rtn = amount;
			if (rtn < topAngle) rtn = topAngle;
			if (rtn > minAngle) rtn = minAngle;
			var rot = transform.rotation;
			rot.eulerAngles = new Vector3(0, 0, rtn);
			transform.rotation = rot;
		}

		base.Update();
	}
}
