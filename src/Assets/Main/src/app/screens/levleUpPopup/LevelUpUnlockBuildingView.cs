/*
 * Level-up popup listing newly unlocked buildings as icons and offering a way into the city
 * builder. SetParams stores the list and, after a 0.3 s delay, fills a reusable pool of icon
 * images laid out by the AlignFormater; it also decides from the tutorial flag whether the close
 * button or a tutorial arrow is shown. The close button closes all popups and reports completion
 * to LevelEngine, while the city button opens the city builder screen. CanClose always returns
 * false, so closing happens only through these buttons or back navigation after the tutorial.
 */
using System.Collections.Generic;
using System.Reflection;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.app.screens.startScreen;
using Assets.Main.src.app.model.user;
using Assets.Main.src.game;

namespace Assets.Main.src.app.screens.levleUpPopup
{
    [ScreenViewPath("Prefabs/CityPrefabs/LevelUpUnlockBuildingPopup")]
    public class LevelUpUnlockBuildingView : ScreenView
    {
        public GameObject    Panel;
        public GameObject    ArrowTutorial;
        public Button   CloseButton;
        public Button   GoToCityButton;
        public AlignFormater _AlignFormater;
        public Image PrefabImage;
        
        /// <summary>
        /// The list given to SetParams; the delayed fill and GoToCityButtonClick both read it.
        /// </summary>
        private List<BuildingDefinition> m_NewUnlockedBuildings;

        /// <summary>
        /// Icon images kept between openings; entry i always shows building i, and extra entries
        /// stay hidden.
        /// </summary>
        private List<Image> m_Pool = new List<Image>();

        protected override void Awake()
        {
            base.Awake();
            
            CloseButton.onClick.AddListener(CloseButtonClick);
            GoToCityButton.onClick.AddListener(GoToCityButtonClick);
        }

        private void CloseButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            ScreenHolder.Instance.CloseAllPopups();
            // LevelEngine may be gone when the popup closes outside a level, so it is told only
            // when still alive.
            if (!LevelEngine.Instance.IsNullOrDestroyed())
            {
                LevelEngine.Instance.LevelUpUnlockBuildingComplete();
            }
        }
        public override bool CanClose()
        {
            return false;
        }

        /// <summary>
        /// Back only closes the popup once the buy-building tutorial is done; before that it does
        /// nothing and the player must follow the arrow.
        /// </summary>
        public override void NavigationBackClicked()
        {
            if (UserModel.Instance.UserProfileVo.TutorialBuyBuilding)
            {
                CloseButtonClick();
            }
        }
        
        private void GoToCityButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            // With zero or several buildings only this popup is closed; with exactly one, all
            // popups are closed before the city builder screen opens.
            ScreenHolder.Instance.CloseLastPopup(true);
            if (m_NewUnlockedBuildings == null || m_NewUnlockedBuildings.Count == 0 || m_NewUnlockedBuildings.Count > 1)
            {
                ScreenHolder.Instance.ShowScreen<CityBuilderScreenView>();
            }
            else
            {
                ScreenHolder.Instance.CloseAllPopups();
                ScreenHolder.Instance.ShowScreen<CityBuilderScreenView>();
            }
            
            AnalyticsWrapper.TrackSpinEnd("unlock_new_buildings");
        }
        
        public override void FadeIn()
        {
            // Position and scale are reset so every opening grows the panel from 0 to full size
            // over 0.5 s.
            Panel.transform.localPosition = new Vector3(0, 0, 0);
            Panel.transform.localScale = new Vector3(0, 0, 0);
            Panel.transform.DOScale(new Vector3(1,1,1), 0.5f).SetEase(Ease.OutBack).OnComplete(FadeInComplete);
        }
        
        private void FadeInComplete()
        {
        }
        
        /// <summary>
        /// Any color passed in is ignored; the base class always gets this fixed value, while
        /// normal is forwarded unchanged.
        /// </summary>
        public override void RenderBackground(bool normal = false, uint color = 0x999999FFu)
        {
            base.RenderBackground(normal, 0x763D00FFu);
        }

        public void SetParams( List<BuildingDefinition> newUnlockedBuildings)
        {
            m_NewUnlockedBuildings = newUnlockedBuildings;
            // Hides every pooled icon first so a shorter list leaves no stale icons visible.
            foreach (var image in m_Pool)
            {
                image.gameObject.SetActive(false);
            }

            // The icons are built 0.3 s later, and the lambda reads m_NewUnlockedBuildings at that
            // time, so a later SetParams call changes what it shows.
            CallBackManager.Instance.AddCallBack(0.3f, () =>
                                                                              {
                                                                                  for ( int i = 0; i < m_NewUnlockedBuildings.Count; i++ )
                                                                                  {
                                                                                      Image image;
                                                                                      // The pool grows one image at a time: when index i
                                                                                      // equals its size a new image is created, otherwise
                                                                                      // the existing one is reused.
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
                                                                                      var sprite = 
                                                                                          LoadResourcesCache.Instance.Load<Sprite>(m_NewUnlockedBuildings[i].
                                                                                              _SpriteIcon);
                                                                                      image.sprite = sprite;
                                                                                      // The icon first takes the sprite's native size,
                                                                                      // then is scaled down to at most 240 high with its
                                                                                      // aspect kept, e.g. 300×480 becomes 150×240.
                                                                                      image.GetComponent<RectTransform>().sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
                                                                                      float maxHeight = 240;
                                                                                      if (image.rectTransform.sizeDelta.y > maxHeight)
                                                                                      {
                                                                                          float heightScale = maxHeight / image.rectTransform.sizeDelta.y;
                                                                                          image.rectTransform.sizeDelta = 
                                                                                              new Vector2(image.rectTransform.sizeDelta.x * heightScale, maxHeight);
                                                                                      }
                                                                                      // Passing false keeps the icon's local size and
                                                                                      // layout under the formatter instead of its world
                                                                                      // position.
                                                                                      image.transform.SetParent(_AlignFormater.transform, false);
                                                                                  }

                                                                                  // Runs after every icon is parented so the layout
                                                                                  // covers the full set.
                                                                                  _AlignFormater.AutoSelect();
                                                                                  _AlignFormater.RefreshPosition();
                                                                              });
            // Before the buy-building tutorial is done the arrow is shown and the close button
            // hidden; afterwards it is the reverse.
            ArrowTutorial.SetActive(!UserModel.Instance.UserProfileVo.TutorialBuyBuilding);
            CloseButton.gameObject.SetActive(UserModel.Instance.UserProfileVo.TutorialBuyBuilding);
        }
    }
}
