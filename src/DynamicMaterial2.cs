/*
 * Drives a DynamicShaderCore material from public fields and applies it, with the tint colour, to
 * this object's renderer through a RendererWrapper. Init lazily creates both helpers, so every
 * public setter calls it first and works even before OnEnable. Refresh pushes every field at once,
 * while each setter pushes only its own value and reassigns the material. The settings can be
 * written and read back as a '#'-separated text code, colour changes can be tweened with DOTween,
 * and with AnimationMode on, Update re-pushes all fields every frame.
 */
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using Assets.External_Assets.DORDELIX.core;
using DG.Tweening;
using UnityEngine;

[ExecuteInEditMode]
public class DynamicMaterial2 : MonoBehaviour, IInspectable
{

	public DynamicShaderCore.BLEND_MODE	BlendMode						= DynamicShaderCore.BLEND_MODE.NORMAL;

	[Range(0, 1)] public float			Grey;

	public Color						Color							= new Color(1.0f, 1.0f, 1.0f, 1.0f);

	[Range(-1, 1)] public float			Hue;

	[Range(-1, 1)] public float			BrightnessAdd;

	[Range(-1, 1)] public float			BrightnessMultiply;

	[Range(1, 10)] public float			Contrast						= 1f;

	private bool				m_Atlas;
	public bool					MaskEnabled;
	public bool					AnimationMode;


	public string				ColorCode								= string.Empty;

	protected DynamicShaderCore	m_dynamicShader;

	protected RendererWrapper	m_RendererWrapper;

	/// <summary>
	/// True while a DoColor tween from this component runs, so it can be killed before a new one
	/// starts or on destroy.
	/// </summary>
	private bool				m_TweenerInProgress;

	/// <summary>
	/// Used only as a flag: non-null once Init has run, cleared again in OnDestroy.
	/// </summary>
	private Color?				m_Inicialized							= null;

	/// <summary>
	/// Needs Init first. The subtexture state is re-read on each call, and atlas coordinates are
	/// sent only for a subtexture. The material and colour go to the renderer after every shader
	/// value is set.
	/// </summary>
	private void Refresh()
	{
		m_Atlas								= m_RendererWrapper.IsSubtexture();

		m_dynamicShader.SetAtlas(m_Atlas);

		if (m_Atlas)
			m_dynamicShader.SetAtlasCoords(m_RendererWrapper.GetTextureCoords());

		m_dynamicShader.SetBlendMode(BlendMode);

		m_dynamicShader.SetGrey(Grey);

		m_dynamicShader.SetHue(Hue);

		m_dynamicShader.SetColor(Color);

		m_dynamicShader.SetBrightness(BrightnessAdd);

		m_dynamicShader.SetBrightnessMultiply(BrightnessMultiply);

		m_dynamicShader.SetContrast(Contrast);

		m_dynamicShader.SetMask(MaskEnabled);

		m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());

		m_RendererWrapper.SetColor(Color);
	}

	public void SetColorCode(string data)
	{

		// A valid code has exactly nine parts. Any other count skips parsing, so the fields stay
		// as they are and only ColorCode is rebuilt from them.
		string[] l_ColorData				= data.Split('#');

		if (l_ColorData.Length == 9)
		{
			try
			{

				// Fields are assigned in order, so if a later part fails to parse, the earlier
				// ones keep their new values.
				BlendMode					= (DynamicShaderCore.BLEND_MODE)System.Enum.Parse(typeof(DynamicShaderCore.BLEND_MODE), l_ColorData[0], true);

				Grey						= float.Parse(l_ColorData[1]);

				// The split removed the colour's leading '#', so it is added back before parsing.
				ColorUtility.TryParseHtmlString("#" + l_ColorData[2], out Color);

				Hue							= float.Parse(l_ColorData[3]);

				BrightnessAdd				= float.Parse(l_ColorData[4]);

				BrightnessMultiply			= float.Parse(l_ColorData[5]);

				Contrast					= float.Parse(l_ColorData[6]);

				MaskEnabled					= bool.Parse(l_ColorData[7]);

				AnimationMode				= bool.Parse(l_ColorData[8]);

			}
			catch (System.Exception)
			{
				ColorCode					= GetColorCode();

				Debug.LogWarning("DYNAMIC MATERIAL INVALID COLOR CODE");
			}
		}

		ColorCode							= GetColorCode();

		Refresh();
	}

	private string GetColorCode()
	{
		// With default fields this gives NORMAL#0#FFFFFFFF#0#0#0#1#False#False, the colour being
		// RGBA hex without its own '#'.
		return BlendMode + "#" + Grey + "#" + ColorUtility.ToHtmlStringRGBA(Color) + "#" + Hue + "#" + BrightnessAdd + "#" + BrightnessMultiply + "#" + Contrast + "#" + MaskEnabled + "#" + AnimationMode;
	}

	public void SetBlendMode(DynamicShaderCore.BLEND_MODE type)
	{
		Init();

		BlendMode							= type;

		m_dynamicShader.SetBlendMode(BlendMode);

		m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
	}

	public void SetHue(float hue)
	{
		Init();

		Hue									= hue;

		m_dynamicShader.SetHue(Hue);

		m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
	}

	public void SetGrey(float grey)
	{
		Init();

		Grey								= grey;

		m_dynamicShader.SetGrey(Grey);

		m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
	}

	public void SetColor(Color color)
	{
		Init();

		Color								= color;

		m_dynamicShader.SetColor(Color);

		m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());

		m_RendererWrapper.SetColor(Color);
	}

	/// <summary>
	/// Keeps the current RGB and replaces only alpha; alpha 0.5 on white gives (1, 1, 1, 0.5).
	/// </summary>
	public void SetAlpha(float alpha)
	{
		Init();

		Color								= new Color(Color.r, Color.g, Color.b, alpha);

		m_dynamicShader.SetColor(Color);

		m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());

		m_RendererWrapper.SetColor(Color);
	}

	/// <summary>
	/// With setVariable false the shader shows the value but BrightnessAdd keeps its stored one, so
	/// the code and the next Refresh still use the old value.
	/// </summary>
	public void SetBrightness(float brightnesss, bool setVariable = true)
	{
		Init();

		if (setVariable)
		{
			BrightnessAdd					= brightnesss;
		}
		
		m_dynamicShader.SetBrightness(brightnesss);

		m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
	}

	public void SetBrightnessMultiply(float brightnessM, bool setVariable = true)
	{
		if (setVariable)
		{
			BrightnessMultiply				= brightnessM;
		}

		Init();

		m_dynamicShader.SetBrightnessMultiply(brightnessM);

		m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
	}

	public void SetContrast(float contrast)
	{
		Init();

		Contrast							= contrast;

		m_dynamicShader.SetContrast(contrast);

		m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
	}

	public void SetMaskGui(bool mask)
	{
		Init();

		MaskEnabled							= mask;

		m_dynamicShader.SetMask(mask);

		m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
	}

	/// <summary>
	/// Shiny state is held in no field, so Refresh does not restore it.
	/// </summary>
	public void SetShiny(bool shiny)
	{
		Init();

		m_dynamicShader.SetShiny(shiny);

		m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
	}

	public void SetClip(float clipX, float clipY, bool inverX, bool inverY)
	{
		Init();

		m_dynamicShader.SetClip(clipX);

		m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
	}

	public Material GetMaterial()
	{
		return m_dynamicShader.GetMaterial();
	}

	/// <summary>
	/// Enabling re-applies every field, since OnDisable put the renderer back on its default
	/// material.
	/// </summary>
	private void OnEnable()
	{
		Init();

		Refresh();
	}

	private void Reset()
	{

	}

	//Inicilaizar sin llamar a enable
	public void Init()
	{
		if (m_Inicialized == null)
		{
			m_Inicialized = new Color();
		}

		if (m_dynamicShader == null)
		{
			m_dynamicShader					= new DynamicShaderCore();
		}

		if (m_RendererWrapper == null)
		{
			m_RendererWrapper				= new RendererWrapper();
			
			m_RendererWrapper.SetGameObject(gameObject);
		}
	}

	protected void OnDisable()
	{
		m_RendererWrapper.SetMaterialDefault();
	}

	/// <summary>
	/// Cleans up only if Init ran: restores the default material, drops both helpers and kills a
	/// running colour tween so it stops calling SetColor.
	/// </summary>
	private void OnDestroy()
	{
		if (m_Inicialized != null)
		{
			m_RendererWrapper.SetMaterialDefault();

			m_RendererWrapper				= null;

			m_dynamicShader					= null;

			if (m_TweenerInProgress)
			{
				m_TweenerInProgress			= false;

				DOTween.Kill(this);
			}
		}

		m_Inicialized						= null;
	}

	private void Update()
	{
		if (AnimationMode)
			Refresh();
	}


	/// <summary>
	/// Tweens Color from its current value to color through GetterColorHelper, so each step goes
	/// through SetColor. A running tween is killed first. Tweens target this component, so
	/// DOTween.Kill(this) finds them.
	/// </summary>
	public void DoColor(Color color, float duration, float delay = 0)
	{
		if (m_TweenerInProgress)
		{
			m_TweenerInProgress				= false;

			DOTween.Kill(this);
		}

		DOTween.To(()									=> GetterColorHelper, x => GetterColorHelper			= x, color, duration).SetDelay(delay).SetTarget(this).OnComplete(() =>
		{
			m_TweenerInProgress				= false;
		});

		m_TweenerInProgress					= true;
	}

	public void DoAlpha(float alpha, float duration, float delay = 0)
	{
		Color l_NewColor					= Color;

		l_NewColor.a						= alpha;

		DoColor(l_NewColor, duration, delay);
	}

	/// <summary>
	/// Bridge for DOTween: reads Color and writes through SetColor, so each tween step updates both
	/// the shader and the renderer.
	/// </summary>
	private Color GetterColorHelper
	{
		get
		{
			return Color;
		}
		set
		{
			SetColor(value);
		}
	}


}
