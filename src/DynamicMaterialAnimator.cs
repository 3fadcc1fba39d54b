/*
 * Animates a DynamicMaterial on the same object with two independent effects: a brightness offset
 * shaped by a chosen curve, and a shiny sweep whose distortion and optional colour change over
 * time. Each effect is timed by its own ProgressTWithSequence. OnEnable creates the helpers and
 * calls Refresh, which loads the repeat and delay settings and clears the completion state.
 * Update2 advances both sequences and writes the results to the material. Once every enabled
 * effect is done, it dispatches SIGNAL_COMPLTED a single time.
 */
using UnityEngine;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using strange.extensions.signal.impl;

using Assets.External_Assets.Utils.time;
using Assets.External_Assets.DORDELIX;

[RequireComponent(typeof(DynamicMaterial))]
public class DynamicMaterialAnimator : UpdateInEditor, IInspectable
{
	/// <summary>
	/// For progress t from 0 to 1: HALF_SIN goes from x to y and back, BLINK falls from y to x, SIN
	/// starts halfway and swings one full period, QUATER_SIN rises from x to y, and DIGITAL gives y
	/// until t passes 0.5 and x after that.
	/// </summary>
	public enum ANIMATION_TYPE
	{
		HALF_SIN,
		BLINK,
		DIGITAL,
		SIN,
		QUATER_SIN
	}

	public Signal						SIGNAL_COMPLTED						= new Signal();

	[Header("Brigthness Anim")]
	public bool							_AutoAnimationBrightness				= false;

	public ANIMATION_TYPE				_BrightnessType						= ANIMATION_TYPE.HALF_SIN;

	/// <summary>
	/// When set, _CustomCurve evaluated at the progress replaces the built-in curves and
	/// _BrightnessOverride is ignored.
	/// </summary>
	public bool							_CustomBrightness					= false;

	[ConditionalHide("_CustomBrightness", true)]
	public AnimationCurve				_CustomCurve;

	public bool							_BrightnessM						= false;

	public float						_FirstDelayBrightness				= 0f;

	[Range(0.025f, 16)]
	public float						_SpeedBrightness					= 1.0f;

	public float						_DelayBrightness					= 0.0f;

	public int							_RepeatSequenceBrightness			= 0;

	public float						_TimesSequenceDelayBrightness		= 0.0f;

	public int							_RepeatsBrightness					= -1;

	public Vector2						_BrightnessOverride					= new Vector2(0, 1);

	[Header("Shiny Anim")]
	public bool							_AutoAnimationShiny					= false;

	[Range(-1, 1)]
	public float						_OnlyLight							= 0.0f;

	[Range(0.0f, 1.0f)]
	public float						_LightSize							= 0.25f;

	[Range(0.0f, 5.0f)]
	public float						_Intensity							= 1.0f;

	[Range(-1f, 1f)]
	public float						_LightBump							= 0.18f;

	[Range(1.5f, -1.5f)]
	public float						_Distortion							= 0.0f;

	[Range(0, 3)]
	public int							_ShinyType							= 0;

	public bool							_AnimateColor						= false;

	public Texture2D					_OverrideShinyType					= null;

	public Color						_ColorShiny							= new Color(1, 1, 1, 1);

	public Color						_ColorShiny2						= new Color(1, 1, 1, 1);

	public float						_FirstDelayShiny					= 0f;

	[Range(0.025f, 3)]
	public float						_SpeedShiny							= 1.0f;

	public float						_DelayShiny							= 0.0f;

	public int							_RepeatSequenceShiny				= 0;

	public float						_TimesSequenDelayceShiny			= 0.0f;

	public int							_RepeatsShiny						= -1;

	public Vector2						_ShinyOverride						= new Vector2(1.55f, -1.5f);

	/// <summary>
	/// 0 never takes the reset branch, so the last computed values stay; 1 resets when the sequence
	/// completes; 2 also resets while the sequence is not progressing, for example during delays.
	/// </summary>
	[Range(0, 2)]
	[Header("Set Default(0-None,1-Completed,2-Delay)")]
	public int							_DefautltType						= 2;

	private bool						m_allAnimationCompletedDispatch		= false;

	private DynamicMaterial				m_DynamicMaterial;

	private ProgressTWithSequence		m_BrightnessSequence;

	private ProgressTWithSequence		m_ShinySequence;

	private ShinyWrapper				m_ShinyWrapper;

	/// <summary>
	/// Current brightness offset. A non-zero value also tells Update2 that a reset is still owed
	/// after the animation is switched off.
	/// </summary>
	private float						m_AddBrightness						= 0f;

	private float						m_AddDistortion						= 0f;

	private bool						m_CompletedBrightness				= false;

	private bool						m_CompletedShiny					= false;

	private Color?						m_Inicialized						= null;

	protected override void Update2()
	{
		float l_DeltaTime					= GetDeltaTime();

		if (_AutoAnimationBrightness && !m_CompletedBrightness)
		{
			float l_CurrentValue			= m_BrightnessSequence.Update(l_DeltaTime / _SpeedBrightness, l_DeltaTime);

			bool l_Compleated				= m_BrightnessSequence.IsCompleted();

			// && binds tighter than ||, so this reads (type 2 and not progressing) or (type 1 and
			// completed). Under type 2 a pause resets the offset but marks completion only when
			// the sequence has really finished.
			if (_DefautltType == 2 && !m_BrightnessSequence.IsProgressing() || _DefautltType == 1 && l_Compleated)
			{
				m_AddBrightness				= 0;

				RefreshBrightness();

				m_CompletedBrightness		= l_Compleated;
			}
			else
			{
				if (_CustomBrightness)
				{
					m_AddBrightness			= _CustomCurve.Evaluate(l_CurrentValue);
				}
				else if (_BrightnessType == ANIMATION_TYPE.HALF_SIN)
				{
					// With the default override (0, 1), progress 0.5 gives sin(1.57) ≈ 1, the full
					// offset. Mathf.Lerp clamps, so a negative sine holds at x.
					m_AddBrightness			= Mathf.Lerp(_BrightnessOverride.x, _BrightnessOverride.y, Mathf.Sin(l_CurrentValue * 3.1415f));
				}
				else if (_BrightnessType == ANIMATION_TYPE.BLINK)
				{
					m_AddBrightness			= Mathf.Lerp(_BrightnessOverride.x, _BrightnessOverride.y, Mathf.Cos(l_CurrentValue * 1.57079f));
				}
				else if (_BrightnessType == ANIMATION_TYPE.SIN)
				{
					m_AddBrightness			= Mathf.Lerp(_BrightnessOverride.x, _BrightnessOverride.y, (Mathf.Sin(l_CurrentValue * 6.283f) + 1) / 2f);
				}
				else if (_BrightnessType == ANIMATION_TYPE.QUATER_SIN)
				{
					m_AddBrightness			= Mathf.Lerp(_BrightnessOverride.x, _BrightnessOverride.y, Mathf.Sin(l_CurrentValue * 1.57079f));
				}
				else
				{
					if (l_CurrentValue > 0.5f)
						m_AddBrightness		= _BrightnessOverride.x;
					else
						m_AddBrightness		= _BrightnessOverride.y;
				}

				RefreshBrightness();

				m_CompletedBrightness		= l_Compleated;
			}

		}
		else if (!_AutoAnimationBrightness && m_AddBrightness != 0f)
		{
			// Switching the animation off clears the offset once and pushes the base brightness
			// back; the non-zero check keeps this from repeating.
			m_AddBrightness					= 0;

			RefreshBrightness();
		}


		if (_AutoAnimationShiny && !m_CompletedShiny)
		{
			float l_CurrentValue			= m_ShinySequence.Update(l_DeltaTime / _SpeedShiny, l_DeltaTime);

			bool l_Compleated				= m_ShinySequence.IsCompleted();

			// Same reset rule as brightness; a reset turns shiny off and leaves only the base
			// _Distortion.
			if (_DefautltType == 2 && !m_ShinySequence.IsProgressing()  || _DefautltType == 1 && l_Compleated)
			{
				m_AddDistortion				= 0;

				m_DynamicMaterial.SetShiny(false);

				m_ShinyWrapper.Distortion(m_AddDistortion + _Distortion);

				m_CompletedShiny			= l_Compleated;
			}
			else
			{
				m_DynamicMaterial.SetShiny(true);

				// With the default override (1.55, -1.5), progress 0 gives 1.55 and progress 1
				// gives -1.5, and _Distortion is added on top.
				m_AddDistortion				= Mathf.Lerp(_ShinyOverride.x, _ShinyOverride.y, Mathf.Sin(l_CurrentValue * 1.57079f));

				if (_AnimateColor)
				{
					Color l_NewColor		= Color.Lerp(_ColorShiny, _ColorShiny2, l_CurrentValue);

					m_ShinyWrapper.SetColorShiny(l_NewColor);
				}

				m_ShinyWrapper.Distortion(m_AddDistortion + _Distortion);

				m_CompletedShiny			= l_Compleated;

			}
		}
		else if (!_AutoAnimationShiny && m_AddDistortion != 0)
		{
			m_AddDistortion					= 0;

			m_ShinyWrapper.Distortion(m_AddDistortion + _Distortion);

			m_DynamicMaterial.SetShiny(false);
		}

		if (!m_allAnimationCompletedDispatch)
		{
			// An effect counts as done when it has finished or is not enabled, so with both
			// disabled the signal fires on the first update.
			if ((m_CompletedBrightness || !_AutoAnimationBrightness) && (m_CompletedShiny || !_AutoAnimationShiny))
			{
				m_allAnimationCompletedDispatch	= true;

				SIGNAL_COMPLTED.Dispatch();
			}
		}
	}

	/// <summary>
	/// The offset rides on the material's _Brightness or _BrightnessM, and the other channel is
	/// zeroed, so only one channel carries the animation.
	/// </summary>
	private void RefreshBrightness()
	{
		if (!_BrightnessM)
		{
			m_DynamicMaterial.SetBrightness(m_AddBrightness + m_DynamicMaterial._Brightness, false);

			m_DynamicMaterial.SetBrightnessMultiply(0, false);
		}
		else
		{
			m_DynamicMaterial.SetBrightness(0, false);

			m_DynamicMaterial.SetBrightnessMultiply(m_AddBrightness + m_DynamicMaterial._BrightnessM, false);
		}
		
	}

	public bool IsShinyCompleted()
	{
		return m_CompletedShiny;
	}

	public bool IsBrightnessCompleted()
	{
		return m_CompletedBrightness;
	}

	/// <summary>
	/// Refresh clears the completion of both effects and the dispatch flag, so SIGNAL_COMPLTED can
	/// fire again. Does nothing before OnEnable has created the sequence.
	/// </summary>
	public void ResetBrightnessAnimation()
	{
		if (m_BrightnessSequence != null)
		{
			m_BrightnessSequence.Reset(true);

			Refresh();
		}
	}

	public void ResetShinyAnimation()
	{
		if (m_ShinySequence != null)
		{
			m_ShinySequence.Reset(true);

			Refresh();
		}
	}
	
	/// <summary>
	/// Needs the helpers from OnEnable. Init runs before SetShiny so the material exists, and the
	/// shiny wrapper gets the material only when the shiny animation is on.
	/// </summary>
	private void Refresh()
	{
		m_CompletedBrightness			= false;
		m_CompletedShiny				= false;
		m_allAnimationCompletedDispatch	= false;

		m_BrightnessSequence.SetSettings(_RepeatsBrightness, _DelayBrightness, _FirstDelayBrightness, _RepeatSequenceBrightness, _TimesSequenceDelayBrightness);

		m_ShinySequence.SetSettings(_RepeatsShiny, _DelayShiny, _FirstDelayShiny, _RepeatSequenceShiny, _TimesSequenDelayceShiny);

		m_DynamicMaterial.Init();

		m_DynamicMaterial.SetShiny(_AutoAnimationShiny);

		if (_AutoAnimationShiny)
		{
			m_ShinyWrapper.SetSettings(m_DynamicMaterial.GetMaterial(), _LightSize, _Intensity, _OnlyLight, _LightBump, _ShinyType, _ColorShiny, _OverrideShinyType);
		}
	}

	/// <summary>
	/// Turns shiny off and restores both base brightness values before the base class handles
	/// disabling.
	/// </summary>
	protected override void OnDisable()
	{
		m_DynamicMaterial.SetShiny(false);

		m_DynamicMaterial.SetBrightnessMultiply(m_DynamicMaterial._BrightnessM, false);

		m_DynamicMaterial.SetBrightness(m_DynamicMaterial._Brightness, false);

		base.OnDisable();
	}

	/// <summary>
	/// Helpers are created once and kept across disable and enable; RequireComponent makes the
	/// DynamicMaterial lookup find a component.
	/// </summary>
	protected override void OnEnable()
	{
		if (m_DynamicMaterial == null)
		{
			m_DynamicMaterial				= gameObject.GetComponent<DynamicMaterial>();
		}

		if (m_BrightnessSequence == null)
		{
			m_BrightnessSequence			= new ProgressTWithSequence();
		}

		if (m_ShinySequence == null)
		{
			m_ShinySequence					= new ProgressTWithSequence();
		}
		
		if (m_ShinyWrapper == null)
		{
			m_ShinyWrapper					= new ShinyWrapper();
		}

		m_Inicialized						= new Color();

		base.OnEnable();

		Refresh();
	}

	/// <summary>
	/// Drops the references only if OnEnable has run.
	/// </summary>
	private void OnDestroy()
	{
		if (m_Inicialized != null)
		{
			m_BrightnessSequence			= null;

			m_ShinySequence					= null;

			m_DynamicMaterial				= null;

			m_ShinyWrapper                  = null;
		}
	}
}
