/*
 * Level-up popup showing icons for newly unlocked slot machines with buttons to close or try them.
 * SetParams stores the slot list and fills a reusable pool of icon images laid out by the
 * AlignFormater. Closing closes all popups and reports completion to LevelEngine; the try button
 * opens the single unlocked slot directly, or the main menu when there are none or several.
 * CanClose always returns false, so the popup leaves only through these buttons or back
 * navigation.
 */
using System.Collections.Generic;
using System.Reflection;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.game;
using Assets.Main.src.app.definitions;

namespace Assets.Main.src.app.screens.levleUpPopup
{
    [ScreenViewPath("LevelUpUnlockSlotPopup")]
    public class LevelUpUnlockSlotView : ScreenView
    {
        public GameObject    Panel;
        public Button   CloseButton;
        public Button   TryItButton;
        public AlignFormater _AlignFormater;
        public Image PrefabImage;
        
        /// <summary>
        /// The list given to SetParams; PlayGameButtonClick uses it to choose the screen to open.
        /// </summary>
        private List<SlotsDefinition> m_Definitions;
        
        /// <summary>
        /// Icon images kept between openings; entry i always shows slot i, and extra entries stay
        /// hidden.
        /// </summary>
        private List<Image> m_Pool = new List<Image>();

        protected override void Awake()
        {
            base.Awake();
            
            CloseButton.onClick.AddListener(CloseButtonClick);
            TryItButton.onClick.AddListener(PlayGameButtonClick);
        }

        private void CloseButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            ScreenHolder.Instance.CloseAllPopups();
            // LevelEngine may be gone when the popup closes, so it is told only when still alive.
            if (!LevelEngine.Instance.IsNullOrDestroyed())
            {
                LevelEngine.Instance.LevelUpUnlockSlotComplete();
            }
        }
        public override bool CanClose()
        {
            return false;
        }

        public override void NavigationBackClicked()
        {
            // Back always behaves like the close button.
            CloseButtonClick();
        }
        
        private void PlayGameButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            ScreenHolder.Instance.CloseLastPopup(true);
            // Only a list with exactly one slot can be opened directly; zero or several go to the
            // main menu.
            if (m_Definitions == null || m_Definitions.Count == 0 || m_Definitions.Count > 1)
            {
                ScreenHolder.Instance.ShowScreen<MainMenuScreenView>();
            }
            else
            {
                LevelScreenView.Instance._CurrentSlotsDefinition = m_Definitions[0];
                // For this slot id the selected bet is set to the MaxBet of the first entry in
                // that slot's bets config before the level opens.
                if (m_Definitions[0]._SlotId == "SlotDefSizzlingJackpot")
                {
                    GameModel.Instance._GameState.CurrentSelectedBet = AllDefinitions.Economy.GetBetsConfigList("SlotDefSizzlingJackpot")[0].MaxBet;
                }
                ScreenHolder.Instance.CloseAllPopups();
                ScreenHolder.Instance.ShowScreen<LevelScreenView>();
            }

            AnalyticsWrapper.TrackSpinEnd("unlock_new_slot");
        }

        public override void FadeIn()
        {
            Panel.transform.localPosition = Vector3.zero;

            // From() makes the panel start at local Y 800 and move to 0 over 0.4 s after a 0.2 s
            // delay.
            Panel.transform.DOLocalMoveY(800, 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(FadeInComplete);
        }
        
        private void FadeInComplete()
        {
        }

        public void SetParams(List<SlotsDefinition> definitions)
        {
            m_Definitions = definitions;
            // Hides every pooled icon first so a shorter list leaves no stale icons visible.
            foreach (var image in m_Pool)
            {
                image.gameObject.SetActive(false);
            }
            
            for ( int i = 0; i < m_Definitions.Count; i++ )
            {
                Image image;
                // The pool grows one image at a time: when index i equals its size a new image is
                // created, otherwise the existing one is reused.
                if ( m_Pool.Count == i )
                {
                    image = Instantiate(PrefabImage);
                    m_Pool.Add(image);
                }
                else
                {
                    image = m_Pool[i];
                }

                image.gameObject.SetActive(true);
                var sprite = LoadResourcesCache.Instance.Load<Sprite>(m_Definitions[i]._SpriteUnlockedIconUrl);
                image.sprite = sprite;
                // The icon takes the sprite's native size, then is scaled down to at most 240 high
                // with its aspect kept, e.g. 400×320 becomes 300×240.
                image.GetComponent<RectTransform>().sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
                float maxHeight = 240;
                if (image.rectTransform.sizeDelta.y > maxHeight)
                {
                    float heightScale = maxHeight / image.rectTransform.sizeDelta.y;
                    image.rectTransform.sizeDelta = 
                        new Vector2(image.rectTransform.sizeDelta.x * heightScale, maxHeight);
                }
                // Passing false keeps the icon's local size and layout under the formatter.
                image.transform.SetParent(_AlignFormater.transform, false);
            }

            // Runs after every icon is parented so the layout covers the full set.
            _AlignFormater.AutoSelect();
            _AlignFormater.RefreshPosition();
        }
    }
}
