/*
 * Applies sprite and visibility overrides to images, sprite renderers and GameObjects, based on
 * how the player's city status compares with each entry's Level. Entries are checked again on
 * enable and whenever the progress bar dispatches LEVEL_UP_START. A test path in the inspector
 * uses _TestOverrideCityStatus for one refresh and repeats it on sibling CityStatusGraphics
 * components.
 */
using System.Collections.Generic;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.popUp;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;
using UnityEngine;
using UnityEngine.UI;

public class CityStatusGraphics :MonoBehaviour, IInspectable
{
    /// <summary>
    /// While true, IsConditionTrue reads _TestOverrideCityStatus instead of the profile; only
    /// TestViewCityStatus sets it, and only for one refresh.
    /// </summary>
    private bool m_OverrideCityStatus;
    public string NAME = "defaul";
    
    public int _TestOverrideCityStatus = 1;
    
    public List<SpriteOverride> View = new List<SpriteOverride>();

	private void Start ()
	{
	    // Requires CityStatusProgressSingleton.Instance to be set by this point.
	    CityStatusProgressSingleton.Instance._CityStatusProgress.LEVEL_UP_START.AddListener(RefreshCityStatus);
	}

    void OnEnable()
    {
        RefreshCityStatus();
    }
    
    private void RefreshCityStatus()
    {
        for (int i = 0; i < View.Count; i++)
        {
            SpriteOverride spriteOverride = View[i];
            // Sprites are assigned only when the condition holds; a false condition leaves the
            // current sprite in place.
            if (!spriteOverride.Image.IsNullOrDestroyed() && IsConditionTrue(spriteOverride.Level, spriteOverride.CompareOperator))
            {
                spriteOverride.Image.sprite = spriteOverride.SpriteSource;
            }

            if (!spriteOverride.SpriteRenderer.IsNullOrDestroyed() && IsConditionTrue(spriteOverride.Level, spriteOverride.CompareOperator))
            {
                spriteOverride.SpriteRenderer.sprite = spriteOverride.SpriteSource;
            }

            if (!spriteOverride.GameObject.IsNullOrDestroyed())
            {
                // When the condition holds, the object takes GameObjectVisibility. Otherwise it
                // takes the opposite value if AllowOverride is false, and is left unchanged if
                // AllowOverride is true.
                if (IsConditionTrue(spriteOverride.Level, spriteOverride.CompareOperator))
                {
                    spriteOverride.GameObject.SetActive(spriteOverride.GameObjectVisibility);
                }
                else if (!spriteOverride.AllowOverride)
                {
                    spriteOverride.GameObject.SetActive(!spriteOverride.GameObjectVisibility);
                }
            }
        }
    }

    [ShowAsButton]
    public void TestViewCityStatus()
    {
        TestViewCityStatus(true);
    }
    
    public void TestViewCityStatus(bool allComponents = true)
    {
        m_OverrideCityStatus = true;
        RefreshCityStatus();
        m_OverrideCityStatus = false;
        
        foreach (CityStatusGraphics graphics in this.GetComponents<CityStatusGraphics>())
        {
            Log.Debug(new object[] {graphics != this, allComponents});
            // Sibling components are called with false so they do not pass the call on again; each
            // one runs a single test refresh.
            if (graphics != this && allComponents)
            {
                graphics._TestOverrideCityStatus = _TestOverrideCityStatus;
                graphics.TestViewCityStatus(false);
            }
        }
    }
    

    /// <summary>
    /// Each operator compares the status against Level: GREAT is true when the status exceeds
    /// Level, and LESS_EQ is true when the status is at most Level. With Level 3, status 3 passes
    /// GREAT_EQ, LESS_EQ and EQUALS but fails GREAT and LESS. The profile is read on every call.
    /// </summary>
    private bool IsConditionTrue(int level, Compare compareOperator)
    {
        ProfileHelper.CityStatusInfo info = ProfileHelper.GetCityStatus();
        if (m_OverrideCityStatus)
        {
            info = new ProfileHelper.CityStatusInfo {_Status = _TestOverrideCityStatus};
        }
        
        if (compareOperator == Compare.GREAT)
        {
            if (level < info._Status)
            {
                return true;
            }
            
        }else if (compareOperator == Compare.GREAT_EQ)
        {
            if (level <= info._Status)
            {
                return true;
            }
        }else if (compareOperator == Compare.LESS)
        {
            if (level > info._Status)
            {
                return true;
            }
        }else if (compareOperator == Compare.LESS_EQ)
        {
            if (level >= info._Status)
            {
                return true;
            }
        }else if (compareOperator == Compare.EQUALS)
        {
            if (level == info._Status)
            {
                return true;
            }
        }

        return false;
    }
    
    [System.Serializable]
    public class SpriteOverride
    {
        public Image Image;
        public SpriteRenderer SpriteRenderer;

        public GameObject GameObject;
        public bool GameObjectVisibility;
        
        /**
         * If true override only if condition is true else override if condition is false
         */
		public bool AllowOverride;

        public Sprite SpriteSource;
        public Compare CompareOperator;
        /// <summary>
        /// Range only limits the inspector slider.
        /// </summary>
        [Range(1, 19)]
        public int Level;
    }

    public enum Compare
    {
        GREAT,
        LESS,
        EQUALS,
        GREAT_EQ,
        LESS_EQ
    }
}
