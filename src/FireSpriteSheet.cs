using System;
using Assets.External_Assets.DORDELIX.core;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using Assets.Scripts.Core.EditorUtils;
using UnityEditor;
#endif
[Serializable]
[ExecuteInEditMode]
public class FireSpriteSheet : MonoBehaviour, IAnimToolCylinder, IInspectable, IConfigurable  , ISwitchable
{
    public FireSpriteSheetSo ConfigOverride;
    public Settings Config;
    private Material tempMaterial;
    private Material defaultMaterial;
    private Image CanvasImage;
    public bool _setAtlases;
    private bool _isOverridedConfig;
    private string shader = "ts/anim/FireSheet";
    
    public bool SetConfig(ScriptableData dataSo)
    {
        var castedDataSo = dataSo as FireSpriteSheetSo;
        if (castedDataSo == null)
            return false;
        Config = castedDataSo.Settings;
        return true;
    }
    public void Enable(bool enable)
    {
        enabled = enable;
    }
    

    void Awake()
    {
        if (gameObject.GetComponent<Image>() != null)
        {
            CanvasImage = gameObject.GetComponent<Image>();
        }
    }
    void Start()
    {

        Config.__MainTex2 = Resources.Load("FireSheet") as Texture2D;
        Config.ShaderChange = 0;
        if (gameObject.GetComponent<SpriteRenderer>() != null)
        {
            GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex2", Config.__MainTex2);
        }
        else if (gameObject.GetComponent<Image>() != null)
        {
            CanvasImage.material.SetTexture("_MainTex2", Config.__MainTex2);
        }
        _setAtlases = false;
    }
    public void CallUpdate()
    {
        Update();
    }
    void Update()
    {
        if (gameObject.GetComponent<Image>() != null && CanvasImage == null)
        {
            CanvasImage = gameObject.GetComponent<Image>();
        }
        if (Config.ShaderChange == 0 && Config.SharedMaterial != null)
        {
            Config.ShaderChange = 1;
            if (tempMaterial != null)
            {
                DestroyImmediate(tempMaterial);
            }
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                GetComponent<Renderer>().sharedMaterial = Config.SharedMaterial;
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material = Config.SharedMaterial;
            }
            Config.SharedMaterial.hideFlags = HideFlags.None;
            Config.SharedMaterial.shader = Shader.Find(shader);
        }
        if (Config.SharedMaterial == null && Config.ShaderChange == 1)
        {
            if (tempMaterial != null)
            {
                DestroyImmediate(tempMaterial);
            }
            tempMaterial = new Material(Shader.Find(shader));
            tempMaterial.hideFlags = HideFlags.None;
            tempMaterial.SetTexture("_MainTex2", Config.__MainTex2);
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                GetComponent<Renderer>().sharedMaterial = tempMaterial;
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material = tempMaterial;
            }
            _setAtlases = false;
            Config.ShaderChange = 0;
        }
        if (Config.ActiveChange == true)
        {
 
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1f - Config.Fading);
                GetComponent<Renderer>().sharedMaterial.SetFloat("_Value1", Config.FireSpeed);
                GetComponent<Renderer>().sharedMaterial.SetFloat("_Value2", Config.FireIntensity);
                GetComponent<Renderer>().sharedMaterial.SetFloat("_Value3", Config._Value3);
                GetComponent<Renderer>().sharedMaterial.SetFloat("_Value4", Config._Value4);
                GetComponent<Renderer>().sharedMaterial.SetFloat("_TimeS", Time.timeScale > 1f ? 1.25f : 1f);




                if (_setAtlases == false)
                {
                    if (TextureHelper.IsSubTexture(gameObject.GetComponent<SpriteRenderer>()))
                    {
                          GetComponent<Renderer>().sharedMaterial.SetVector("_TexcoordAtlas", TextureHelper.GetUvInAtlasVector4(GetComponent<SpriteRenderer>()));
                    }
                    _setAtlases = true;
                }
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material.SetFloat("_Alpha", 1f - Config.Fading);
                CanvasImage.material.SetFloat("_Value1", Config.FireSpeed);
                CanvasImage.material.SetFloat("_Value2", Config.FireIntensity);
                CanvasImage.material.SetFloat("_Value3", Config._Value3);
                CanvasImage.material.SetFloat("_Value4", Config._Value4);
                CanvasImage.material.SetFloat("_TimeS", Time.timeScale > 1f ? 1.25f : 1f);

                if (_setAtlases == false)
                {
                    if (TextureHelper.IsSubTexture(gameObject.GetComponent<Image>()))
                    {
                        CanvasImage.material.SetVector("_TexcoordAtlas", TextureHelper.GetUvInAtlasVector4(gameObject.GetComponent<Image>()));
                    }
                    _setAtlases = true;
                }
            }
        }
    }
    void OnDestroy()
    {
        if (gameObject.GetComponent<Image>() != null && CanvasImage == null)
        {
            CanvasImage = gameObject.GetComponent<Image>();
        }
        if (!Application.isPlaying && Application.isEditor)
        {
            if (tempMaterial != null)
            {
                DestroyImmediate(tempMaterial);
            }
            if (gameObject.activeSelf == true && defaultMaterial != null)
            {
                if (gameObject.GetComponent<SpriteRenderer>() != null)
                {
                    GetComponent<Renderer>().sharedMaterial = defaultMaterial;
                    GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
                }
                else if (gameObject.GetComponent<Image>() != null)
                {
                    CanvasImage.material = defaultMaterial;
                    CanvasImage.material.hideFlags = HideFlags.None;
                }
            }
        }
    }
    void OnDisable()
    {
        if (gameObject.GetComponent<Image>() != null && CanvasImage == null)
        {
            CanvasImage = gameObject.GetComponent<Image>();
        }
        if (gameObject.activeSelf == true && defaultMaterial != null)
        {
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                GetComponent<Renderer>().sharedMaterial = defaultMaterial;
                GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material = defaultMaterial;
                CanvasImage.material.hideFlags = HideFlags.None;
            }
        }
    }
    void OnEnable()
    {
        if (gameObject.GetComponent<Image>() != null && CanvasImage == null)
        {
            CanvasImage = gameObject.GetComponent<Image>();
        }
        if (defaultMaterial == null)
        {
            defaultMaterial = new Material(Shader.Find("Sprites/Default"));
        }
        if (Config.SharedMaterial == null)
        {
            Config.ActiveChange = true;
            tempMaterial = new Material(Shader.Find(shader));
            tempMaterial.hideFlags = HideFlags.None;
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                GetComponent<Renderer>().sharedMaterial = tempMaterial;
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material = tempMaterial;
            }
            Config.__MainTex2 = Resources.Load("FireSheet") as Texture2D;
        }
        else
        {
            Config.SharedMaterial.shader = Shader.Find(shader);
            Config.SharedMaterial.hideFlags = HideFlags.None;
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                GetComponent<Renderer>().sharedMaterial = Config.SharedMaterial;
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material = Config.SharedMaterial;
            }
            Config.__MainTex2 = Resources.Load("FireSheet") as Texture2D;
        }
        if (Config.__MainTex2)
        {
            Config.__MainTex2.wrapMode = TextureWrapMode.Repeat;
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex2", Config.__MainTex2);
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material.SetTexture("_MainTex2", Config.__MainTex2);
            }
        }
    }
    [ShowAsButton] public void RemoveSharedMaterial()
    {
        Config.SharedMaterial = null;
        Config.ShaderChange = 1;
        Config.ActiveChange = true;
        CallUpdate();
    }
    [Serializable]
    public class Settings
    {
        public Material SharedMaterial;
        [Range(64f, 256f)] public float FireSpeed=64.0f;
        [Range(0f, 2f)] public float FireIntensity=1.0f;
        [Range(0f, 1f)] public float Fading=1.0f;
        [HideInInspector] public Texture2D __MainTex2;
        [HideInInspector, Range(0f, 1f)] public float _Value3= 1.0f;
       [HideInInspector] public float _Value4;
       [HideInInspector] public bool _AutoScrollX;
       [HideInInspector, Range(0, 10)] public float _AutoScrollSpeedX;
       [HideInInspector] public bool _AutoScrollY;
       [HideInInspector, Range(0, 10)] public float _AutoScrollSpeedY;
       [HideInInspector] public int ShaderChange;
       [HideInInspector] public bool ActiveChange=true;
    }
}

[CreateAssetMenu(menuName = "AnimPresets/FireSpriteSheet")]
public class FireSpriteSheetSo : ScriptableData
{
    public FireSpriteSheet.Settings Settings;
}
