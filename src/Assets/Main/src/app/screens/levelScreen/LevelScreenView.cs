/*
 * Hosts the slot level screen. Init loads the level prefab named by _CurrentSlotsDefinition, wires
 * the bottom bar and the sorting order, then starts the music. The static Instance points at the
 * most recently awakened view. LoadLevel destroys any previous engine before it creates a new one,
 * and FadeOut destroys the engine as the screen leaves.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using DG.Tweening;
using Assets.Main.src.game;
using Assets.Main.src.game.common;
using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.app.utils;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.screens.levleUpPopup;

namespace Assets.Main.src.app.screens.levelScreen
{
    [ScreenViewPath("LevelScreen")]
    public class LevelScreenView : ScreenView
    {
        public static LevelScreenView Instance;

        public LevelEngine CurrentLevelEngine;
        public SlotsDefinition _CurrentSlotsDefinition;

        #region START
        protected override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public override void Init()
        {
            // _CurrentSlotsDefinition must be set before Init, because LoadLevel reads its prefab
            // id directly.
            LoadLevel(_CurrentSlotsDefinition);

            ScreenHolder.Instance.GetListTop().SetupOrderForLevelScreen(transform);
            PlaySoundTrack();
        }

        public void PlaySoundTrack()
        {
            // With no definition, the menu soundtrack plays. A definition that has no soundtrack
            // takes one from the level engine and keeps it for later calls.
            if (_CurrentSlotsDefinition != null)
            {
                if (_CurrentSlotsDefinition._Soundtrack == null)
                {
                    _CurrentSlotsDefinition.SetSoundTrack(CurrentLevelEngine.GetSoundtrack());
                }
                
                SoundManager.Play(_CurrentSlotsDefinition._Soundtrack, true , 1.5f);
            }
            else
            {
                SoundManager.Play(SoundModel.Instance.Soundtrack.SoundtrackMenu, true, 1.5f);
            }
        }

        #endregion

        #region TRANSFORMANIMATION
        
        public void LoadLevel(SlotsDefinition levelDefinition)
        {
            if (CurrentLevelEngine != null)
            {
                CurrentLevelEngine.gameObject.DestroySave();
            }
            
            // Win data for the prefab id is set up before the engine is instantiated.
            WinPrototypes.Instance.InitWinData(levelDefinition._LevelPrefabId);
            
            CurrentLevelEngine = Instantiate(Resources.Load<LevelEngine>(levelDefinition._LevelPrefabId));

            // The bottom bar is linked both ways, first given the engine and then stored on it,
            // and this happens before the engine's own Init runs.
            var lb = LoadResourcesCache.Instance.LoadAndInit<game.components.ListaBotScript>("Prefabs/ListaBot");
            lb.Init(CurrentLevelEngine);
            CurrentLevelEngine.ListaBot = lb;
            
            CurrentLevelEngine.Init();
            CurrentLevelEngine.SetupListaBottom(lb).SetupOrderForLevelScreen(transform);
        }

        #endregion

        public override void FadeOut()
        {
            if (CurrentLevelEngine != null)
            {
                Destroy(CurrentLevelEngine.gameObject);
            }
            
            base.FadeOut();
        }
    }
}
