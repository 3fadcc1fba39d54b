/*
 * A tile in the slot-games list that shows one slot and launches it. SetDefinition must run first:
 * it stores the definition, fills the title and configures the optional jackpot counter and tiger
 * progress. Redraw then uses that definition to apply the locked look, the new-slot badge and the
 * redraw signal. The play button goes through level and jackpot checks into OpenSlot, and the
 * more-info button opens the paytable for the same slot.
 */
using System;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.jackpot;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.utils;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.paytablePopup;
using Assets.Main.src.app.screens.needLevelPopUp;
using Assets.Main.src.app.screens.roullete;
using Assets.Main.src.game.engines.tigers;

namespace Assets.Main.src.app.screens.slotGamesScroller
{
    public class SlotGameItem : MonoBehaviour
    {
        public SaveMouseDown      _MoreInfoButton;
        public SaveMouseDown      _PlayButton;
        public Text               _TittleText;
        public Text               _NeedLevelText;
        public Image              _Icon;
        public GameObject         _Notification;
        public GameObject         _NeedLevel;
        public string             _SlotId;

        private SlotsDefinition   m_Definition;
        private DynamicMaterial   m_DynamicMaterial;
        public JackpotCounterComponent _JackpotComponent;

        public Transform          _ProgressContainer;

        //signal to redraw special title and that kind of stuff
        public Signal<bool>       REDRAW_SIGNAL = new Signal<bool> ();

        private void OnEnable()
        {
            _PlayButton.CLICK.AddListener(OnPlayButtonClicked);
            _MoreInfoButton.CLICK.AddListener(OnMoreButtonCliccked);
        }

        private void OnDisable()
        {
            _PlayButton.CLICK.RemoveListener(OnPlayButtonClicked);
            _MoreInfoButton.CLICK.RemoveListener(OnMoreButtonCliccked);
        }

        public virtual void SetDefinition(SlotsDefinition def)
        {
            m_Definition      = def;
            _SlotId           = def._SlotId;
            _TittleText.text  = def._Tittle;

            if (_JackpotComponent != null)
            {
                if (def._JackpotDefinitionId != null)
                {
                    _JackpotComponent.gameObject.SetActive(true);
                    // The counter is given the MaxBet of the last entry in the slot's bet list;
                    // with three entries it uses index 2.
                    _JackpotComponent.SetJackpotId(
                        def._JackpotDefinitionId._GrantJackpot,
                        def._SlotId,
                        AllDefinitions.Economy.GetBetsConfigList(def._SlotId)[AllDefinitions.Economy.GetBetsConfigList(def._SlotId).Count - 1].MaxBet);
                }
                else
                {
                    _JackpotComponent.gameObject.SetActive(false);
                }
            }

            // Only the "SlotDefTigers" slot sets up tiger-eye progress on its icon, and the search
            // includes inactive children.
            if (_ProgressContainer != null && def._SlotId == "SlotDefTigers")
            {
                TigerEyeScript script = _ProgressContainer.GetComponentInChildren<TigerEyeScript>(true);
                if (script != null)
                {
                    script.SetupOnIcon();
                }
            }

        }
        public void SetIcon(Sprite sp)
        {
            _Icon.sprite = sp;
            _Icon.SetNativeSize();
            RectTransform rect = _Icon.GetComponent<RectTransform>();
            // The icon rect ends up exactly the sprite's rect size, so a 256x200 sprite gives a
            // 256x200 rect.
            rect.sizeDelta = new Vector2(sp.rect.width, sp.rect.height);
        }

        public void Redraw()
        {
            // Relies on m_Definition from SetDefinition. A slot is locked while its required level
            // exceeds the player's level: level 10 required is locked at 9 and unlocked at 10.
            bool needLevel = m_Definition._LevelNeed > ProfileHelper.GetPlayerLevel();
            _NeedLevel.gameObject.SetActive(needLevel);
            if (needLevel)
            {
                if (m_DynamicMaterial == null)
                {
                    // The material component is added only on the first locked redraw and reused
                    // afterwards.
                    m_DynamicMaterial = _Icon.gameObject.AddComponent<DynamicMaterial>();
                    m_DynamicMaterial.Init();
                }
                // Fixed tint, grey, hue and brightness values give the icon its locked look.
                Color color = new Color(0.051f, 72.5f / 255f, 92.5f / 255f, 1.0f);
                m_DynamicMaterial.SetColor(color);
                m_DynamicMaterial.SetGrey(1.0f);
                m_DynamicMaterial.SetHue(0.123f);
                m_DynamicMaterial.SetBrightness(-0.017f);
                m_DynamicMaterial.SetBrightnessMultiply(0.75f);
            }
            else
            {
                // An icon that was never locked has no material and needs no reset; one that was
                // locked is set back to neutral values.
                if (m_DynamicMaterial != null)
                {
                    m_DynamicMaterial.SetColor(Color.white);
                    m_DynamicMaterial.SetGrey(0.0f);
                    m_DynamicMaterial.SetHue(0.0f);
                    m_DynamicMaterial.SetBrightness(0.0f);
                    m_DynamicMaterial.SetBrightnessMultiply(0.0f);
                }
            }
            _NeedLevelText.text = m_Definition._LevelNeed.ToString();
            if (_Notification != null)
            {
                // The new-slot badge shows only for an unlocked slot with zero spins, and never
                // for "SlotDefMultiplay".
                _Notification.SetActive(!needLevel && ProfileHelper.GetSlotsStats(m_Definition._SlotId).Spins == 0 && m_Definition._SlotId!= "SlotDefMultiplay");
            }
       
            // Listeners receive the lock state.
            REDRAW_SIGNAL.Dispatch ( needLevel );
        }

        private void ItemPlayButtonClick(SlotsDefinition definition)
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);
            if (definition._LevelNeed > ProfileHelper.GetPlayerLevel())
            {
                ScreenHolder.Instance.ShowScreen<NeedLevelPopupView>( (popup)=>
                    {
                        popup.SetParams( definition._LevelNeed, string.Format ( "You need Level {0}.\n Keep playing!", definition._LevelNeed ) );
                    } );
            }
            else if (definition._JackpotDefinitionId == null)
            {
                // With no jackpot definition the slot opens straight away, through the same path
                // as any other caller.
                OpenSlot(definition._SlotId);
            }
            else if (definition._SlotId == "SlotDefSizzlingJackpot" && UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins > 0)
            {
                GameModel.Instance._GameState.CurrentSelectedBet = UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpinsBet;
                OpenSlot(definition._SlotId);
            }
            else
            {                
                ScreenHolder.Instance.ShowScreen<EnterToJackpotPopupView>( ( popup )=>
                    {
                        popup.SetParams( definition );
                    } );
            }
        }

        /// <summary>
        /// Static, so it can open a slot by id without a tile instance. It loads the definition
        /// from the factory, sets the roulette live-ops flag only for "SlotRouletteLiveOps", closes
        /// the top popup and shows the level screen.
        /// </summary>
        public static void OpenSlot(string slotId)
        {
            LevelScreenView.Instance._CurrentSlotsDefinition = SlotsFactory.GetDefinition(slotId);
            if ("SlotRouletteLiveOps".Equals(slotId))
            {
                RouletteEngine.IsLiveOps = true;
            }
            ScreenHolder.Instance.CloseLastPopup ( false );
            ScreenHolder.Instance.ShowScreen<LevelScreenView>();
        }

        private void OnPlayButtonClicked()
        {
            ItemPlayButtonClick(m_Definition);
        }

        private void OnMoreButtonCliccked()
        {
            // Points the level screen at this tile's slot without launching it, before the
            // paytable popup is shown.
            LevelScreenView.Instance._CurrentSlotsDefinition = m_Definition;
            ScreenHolder.Instance.ShowScreen<PayTablePopupView>();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }
}
