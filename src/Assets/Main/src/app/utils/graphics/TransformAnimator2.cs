/*
 * Animates a RectTransform's scale, local position and rotation on each update tick, driven by a
 * Settings block that SetConfig can fill from a TransformAnimatorSo preset. Update2 runs three
 * independent sections. Each one turns elapsed time into a phase t in [0,1), either from its own
 * counter in Settings or from a TimingWrapper, eases it through GetOverrideT and lerps between
 * configured limits. OnEnable records the anchored position and OnDisable puts scale, rotation and
 * that position back. OnValidate watches ConfigOverride and wipes the component through
 * ClearAndReset when a preset that was assigned is removed.
 */
using Assets.External_Assets.Utils.time;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using System;
using UnityEngine;


//utils that ANIMATES UI object localscale and rotation


namespace Assets.Main.src.app.utils.graphics
{
	/// <summary>
	/// Preset asset; SetConfig accepts only this type and rejects any other ScriptableData.
	/// </summary>
	[CreateAssetMenu(menuName = "AnimPresets/TransformAnimatorSo")]
	public class TransformAnimatorSo : ScriptableData
	{
		public TransformAnimator2.Settings Settings;
	}
}


public class TransformAnimator2 : UpdateInEditor, IInspectable, IAnimToolCylinder, IConfigurable, ISwitchable
{
	public RectTransform target;

	/// <summary>
	/// Inspector-assigned preset. OnValidate only tracks whether it is set and clears the component
	/// when it is removed; copying its values is done by SetConfig.
	/// </summary>
	public Assets.Main.src.app.utils.graphics.TransformAnimatorSo ConfigOverride;
	public Settings Config;

	/// <summary>
	/// True once OnValidate has seen a non-null ConfigOverride, so that the first validate after
	/// the override is cleared triggers ClearAndReset exactly once.
	/// </summary>
	private bool _isOverridedConfig;
	/// <summary>
	/// Anchored position captured in OnEnable and restored by OnDisable and ClearAndReset.
	/// </summary>
	private Vector2 _startPos;

	/// <summary>
	/// Leg of the ping-pong move: true runs from _StartingPosition toward _StartingPosition +
	/// moveSize, false runs back. It is kept on the component rather than in Settings, so SetConfig
	/// does not reset it.
	/// </summary>
	private bool _positiveMove = true;

	[Serializable]
	public class Settings
	{
		public TimingWrapper.ANIMATION_TYPE _AnimationGlobalType = TimingWrapper.ANIMATION_TYPE.DEFAULT;
		public bool _CustomAnimation = false;

		[ConditionalHide("_CustomAnimation", true, false, true)]
		public AnimationCurve _CustomCurve;

		#region SCALING
		/// <summary>
		/// Holds elapsed time divided by _scaleDuration, i.e. completed cycles; only its fractional
		/// part is used as the phase.
		/// </summary>
		public float m_scaleTimeInterator = 0; //pocitadlo pre cas
		public bool scaleX = true;
		public bool scaleY = true;
		[Space(2)]
		[ConditionalHide("_TimeScaleCustom", true, true, true)]
		public float _scaleDuration = 0.5f;
		public Vector2 scaleSize = new Vector2(1.0f, 1.25f);
		#endregion
		#region MOVING
		public float m_moveTimeIterator = 0; //pocitadlo pre cas
		public bool moveX = true;
		public bool moveY = true;

		[Space(2)]
		[ConditionalHide("_TimeMovingCustom", true, true, true)]
		public float _moveDuration = 0.5f;
		public Vector2 moveSize = new Vector2(0, 0);
		/// <summary>
		/// Base point of the ping-pong move; SaveDefaultPosition sets it from the current local
		/// position and ResetToDefault zeroes it.
		/// </summary>
		public Vector2 _StartingPosition = Vector2.zero;
		#region CUSTOM MOVING
		[ConditionalHide("_SetCustomPositions", true, false, true)]
		public Vector3 _StartPosition = new Vector3(0, 0, 0);
		[ConditionalHide("_SetCustomPositions", true, false, true)]
		public Vector3 _EndPosition = new Vector3(100, 100, 0);
		#endregion
		#endregion
		#region ROTATION
		/// <summary>
		/// Advanced in Update2 only while _LimitRotation is on, even when a custom rotation
		/// TimingWrapper supplies the phase.
		/// </summary>
		public float m_rotationIterator = 0;
		[Header("Rotation                            (Ignor Global Type)")]
		public bool animateRotation = false;
		public bool _LimitRotation = false;

		[ConditionalHide("_LimitRotation", true, false, true)]
		public float _AngleZShift = 0;
		[ConditionalHide("_LimitRotation", true, false, true)]
		public Vector2 _AngleZLimitation = new Vector2(-90, 90);
		[ConditionalHide("_LimitRotation", true, true, true)]
		public Vector3 roationAxis = new Vector3(0, 0, -1);

		[ConditionalHide("_TimeRotationCustom", true, true, true)]
		public float _rotationDuration = 1.0f;
		#endregion

		#region CUSTOM_TIMINGHIDDEN_ON_VALIDATE
		public bool _TimeRotationCustom = false;
		[ConditionalHide("_TimeRotationCustom", true, false, true)]
		public TimingWrapper _CustomRotationTime;
		public bool _TimeScaleCustom = false;
		[ConditionalHide("_TimeScaleCustom", true, false, true)]
		public TimingWrapper _CustomScaleTime;
		public bool _TimeMovingCustom = false;
		[ConditionalHide("_TimeMovingCustom", true, false, true)]
		public TimingWrapper _CustomMoveTime;
		[Header("Komponenta sa bude hybat iba z bodu A do bodu B")]
		public bool _SetCustomPositions = false;
		#endregion

		#region SCALING
		[Header("Scaling")]
		public bool animateScale = false;
		#endregion
		#region MOVING
		[Header("Move")]
		public bool animateMove = false;
		#endregion
	}

	[ShowAsButton("nastavit scale na 1 rotation na 0 a ulozi novy vychodziu poziciu")]
	public void ResetToDefault()
	{
		target.transform.localPosition = new Vector3(0, 0, 0);
		target.transform.localRotation = Quaternion.identity;
		target.transform.localScale = new Vector3(1, 1, 1);

		Config._StartingPosition = Vector2.zero;
	}
	[ShowAsButton("Ulozi novu vychodziu poziciu")]
	public void SaveDefaultPosition()
	{
		SetStartingposition(target.localPosition);
	}

	[ShowAsButton]
	public void ClearAndReset()
	{
		ConfigOverride = null;
		// A fresh Settings drops any preset values and restarts all counters.
		Config = new Settings();
		target.transform.localScale = Vector3.one;
		target.transform.rotation = Quaternion.identity;
		target.anchoredPosition = _startPos;
		// Runs last, so its zero local position replaces the anchored position restored just
		// above.
		ResetToDefault();
	}

	void SetStartingposition(Vector2 position)
	{
		Config._StartingPosition = position;
	}

	public bool SetConfig(ScriptableData dataSo)
	{
		// Null or any other ScriptableData yields null here, and Config is left unchanged.
		var data = dataSo as Assets.Main.src.app.utils.graphics.TransformAnimatorSo;
		if (data == null)
		{
			return false;
		}
		else
		{
			// Copies the preset's settings, so counters and clamped durations stay with this
			// component.
			Config = JsonUtility.FromJson<Settings>(JsonUtility.ToJson(data.Settings));
			return true;
		}
	}

	public void Enable(bool enable)
	{
		this.enabled = enable;
	}

	void Awake()
	{
		if (target == null)
		{
			target = GetComponent<RectTransform>();
		}
	}

	void OnValidate()
	{
		// Edge detection on ConfigOverride: assigning it sets the flag, and removing it after it
		// was set clears the flag and resets the component to defaults.
		if (!_isOverridedConfig)
		{
			if (ConfigOverride != null)
			{
				_isOverridedConfig = true;
			}
		}
		else if (ConfigOverride == null)
		{
			_isOverridedConfig = false;
			ClearAndReset();
		}

		// Only the move wrapper is null-checked, so the scale and rotation wrappers are expected
		// to exist whenever it does; every inspector edit restarts the custom timings.
		if (Config._CustomMoveTime != null)
		{
			Config._CustomMoveTime.Reset();
			Config._CustomScaleTime.Reset();
			Config._CustomRotationTime.Reset();
		}
	}

	public void ResetScaleTime()
	{
		// The counter and the wrapper are reset only when _CustomScaleTime is non-null; otherwise
		// nothing changes.
		if (Config._CustomScaleTime != null)
		{
			Config.m_scaleTimeInterator = 0;
			Config._CustomScaleTime.Reset();
		}

	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Taken before any animation frame, this becomes the position OnDisable returns to.
		_startPos = target.anchoredPosition;
		if (Config._CustomMoveTime != null)
		{
			Config._CustomMoveTime.OnEnable();
			Config._CustomScaleTime.OnEnable();
			Config._CustomRotationTime.OnEnable();
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		// Rotation is reset in world space and position through the anchored position, not through
		// the localPosition that the move section writes.
		target.localScale = Vector3.one;
		target.rotation = Quaternion.identity;
		target.anchoredPosition = _startPos;
	}

	protected override void Update2()
	{
		#region SCALE
		if (Config.animateScale)
		{
			// Durations are raised to TimingWrapper.MINIMAL_DURATION and written back into Config,
			// so the inspector shows the clamped value; the next guard keeps the divisor positive
			// should that minimum be zero or less.
			if (Config._scaleDuration < TimingWrapper.MINIMAL_DURATION)
			{
				Config._scaleDuration = TimingWrapper.MINIMAL_DURATION;
			}

			if (Config._scaleDuration <= 0)
			{
				Config._scaleDuration = 0.0001f;
			}

			float t;
			if (Config._TimeScaleCustom)
			{
				t = Config._CustomScaleTime.Update(GetDeltaTime());
			}
			else
			{
				// Example: _scaleDuration 0.5 and a 0.1 s tick add 0.2 per tick; after six ticks
				// the counter is 1.2 and the phase is 0.2, so the animation loops once per
				// duration.
				Config.m_scaleTimeInterator += GetDeltaTime() / Config._scaleDuration;
				t = GetOverrideT((Config.m_scaleTimeInterator % 1));
			}

			// Mathf.Lerp clamps t to [0,1]; with the default scaleSize (1, 1.25), a t of 0.5 gives
			// 1.125.
			float result = Mathf.Lerp(Config.scaleSize.x, Config.scaleSize.y, t);
			//animacie
			if (Config.scaleX && Config.scaleY)
			{
				// Each branch also sets z to the animated value; with both axis flags off, the
				// scale is left untouched.
				target.localScale = new Vector3(result, result, result);
			}
			else if (Config.scaleX)
			{
				target.localScale = new Vector3(result, target.localScale.y, result);
			}
			else if (Config.scaleY)
			{
				target.localScale = new Vector3(target.localScale.x, result, result);
			}
		}
		#endregion

		#region MOVE
		if (Config.animateMove)
		{
			if (Config._moveDuration < TimingWrapper.MINIMAL_DURATION)
			{
				Config._moveDuration = TimingWrapper.MINIMAL_DURATION;
			}

			float t;
			if (Config._TimeMovingCustom)
			{
				t = Config._CustomMoveTime.Update(GetDeltaTime());
			}
			else
			{
				Config.m_moveTimeIterator += GetDeltaTime() / Config._moveDuration;
				t = GetOverrideT((Config.m_moveTimeIterator % 1));
			}

			if (Config._SetCustomPositions)
			{
				// Point-to-point mode restarts at _StartPosition each cycle and ignores moveSize,
				// the axis flags and the ping-pong direction.
				target.localPosition = Vector3.Lerp(Config._StartPosition, Config._EndPosition, t);
			}
			else
			{
				// Example: _StartingPosition (0,0), moveSize (100,50) and t 0.25 give (25, 12.5)
				// on the outward leg and (75, 37.5) on the return leg.
				float resultX = _positiveMove ? Mathf.Lerp(Config._StartingPosition.x, Config._StartingPosition.x + Config.moveSize.x, t) : Mathf.Lerp(Config._StartingPosition.x + Config.moveSize.x, Config._StartingPosition.x, t);
				float resultY = _positiveMove ? Mathf.Lerp(Config._StartingPosition.y, Config._StartingPosition.y + Config.moveSize.y, t) : Mathf.Lerp(Config._StartingPosition.y + Config.moveSize.y, Config._StartingPosition.y, t);

				if (Config.moveX && Config.moveY)
				{
					target.localPosition = new Vector2(resultX, resultY);
				}
				else if (Config.moveX)
				{
					target.localPosition = new Vector2(resultX, target.localPosition.y);
				}
				else if (Config.moveY)
				{
					target.localPosition = new Vector2(target.localPosition.x, resultY);
				}

				// Switches to the return leg once either axis is its moveSize or more past the
				// start.
				if (target.localPosition.x - Config._StartingPosition.x >= Config.moveSize.x || target.localPosition.y - Config._StartingPosition.y >= Config.moveSize.y)
				{
					_positiveMove = false;
				}

				// Checked after the outward test, so if both conditions hold in the same tick the
				// direction ends up outward.
				if (target.localPosition.x <= Config._StartingPosition.x || target.localPosition.y <= Config._StartingPosition.y)
				{
					_positiveMove = true;
				}
			}
		}
		#endregion

		#region ROTATION
		if (Config.animateRotation)
		{
			if (Config._rotationDuration < TimingWrapper.MINIMAL_DURATION)
			{
				Config._rotationDuration = TimingWrapper.MINIMAL_DURATION;
			}


			if (!Config._LimitRotation)
			{
				// Free spin makes one full turn per _rotationDuration, scaled per axis by
				// roationAxis; with duration 1 and a 0.02 s tick, the default axis (0,0,-1) turns
				// -7.2 degrees about z.
				float angle = GetDeltaTime() * 360 / Config._rotationDuration;
				target.Rotate(Config.roationAxis.x * angle, Config.roationAxis.y * angle, Config.roationAxis.z * angle);
			}
			else
			{
				Config.m_rotationIterator += GetDeltaTime() / Config._rotationDuration;


				float t = 0;
				if (Config._TimeRotationCustom)
				{
					t = Config._CustomRotationTime.Update(GetDeltaTime());
				}
				else
				{
					t = GetOverrideT((Config.m_rotationIterator % 1));
				}

				// With the default limits (-90, 90), shift 0 and t 0.5, the angle is 0; only world
				// rotation about z is set, so roationAxis plays no part here.
				float result = Mathf.Lerp(Config._AngleZLimitation.x + Config._AngleZShift, Config._AngleZLimitation.y + Config._AngleZShift, t);
				target.rotation = Quaternion.Euler(0, 0, result);
			}

		}
		#endregion
	}

	/// <summary>
	/// Eases a phase: uses the custom curve when _CustomAnimation is on, otherwise the easing that
	/// TimingWrapper selects for _AnimationGlobalType.
	/// </summary>
	float GetOverrideT(float t)
	{
		if (Config._CustomAnimation)
		{
			return Config._CustomCurve.Evaluate(t);
		}
		return TimingWrapper.GetOverrideTime(t, Config._AnimationGlobalType);
	}
}
