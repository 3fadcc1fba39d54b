/*
 * Holds the saved game settings and counters as a GameStateVO, which is loaded from
 * SimpleLocalStorage under the "GameState" key when the component wakes. Callers change fields on
 * _GameState and then call Save. Save only marks the state dirty, and Update writes a dirty state
 * at most once per second; Save(true) writes it at once instead. The class also keeps a debug-mode
 * flag and sends each change of it through a signal.
 */
using strange.extensions.signal.impl;
using System;
using UnityEngine;

namespace Assets.Main.src.app.model
{
    [Serializable]
    public class GameStateVO
    {
        public bool IsSoundEnabled = true;
        public bool IsMusicEnabled = true;

        public long CurrentSelectedBet;
        public bool CanAutoSetbetOnStart = true;

        public int LastNotificationDailyBonusId = 0;
        public int LastNotificationLuckySpinBonusId = 300000;
        public int LastNotificationCityBonusId = 0;

        public int AdsMetagameIndex = 0;

        public int DoubleUpCounter = 0;
        public int ReadySpinCounter = 0;
        public int FreeDoubleUsed = 0;
        public int FreeQuadUsed = 0;
        public int SessionCounter = 0;

        //////////////SPECIAL OFFERS
        public int AngelSlotTutorialHelpCount = 0;
        public float SpecialOfferAngelBoxCurrentRandomBonusMultiplier = 0;
        public float SpecialOfferDevilCurrentRandomBonusMultiplier = 0;
        public LiveOpsVO LiveOps = new LiveOpsVO();
    }

    [System.Serializable]
    public class LiveOpsVO
    {
        public string SlotID;
        public LiveOpsState State;
        public int FinishedCount;
        public float Progress;
    }
	
    public class GameModel : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so other scripts that read it before this component wakes see null.
        /// </summary>
        public static GameModel Instance;

        private const string GameState = "GameState";
        public GameStateVO _GameState;

        private const float REFRESH_SAVE_TIME = 1f;
        /// <summary>
        /// Seconds left before the next flush check. It starts full, so the first check comes about
        /// one second after start.
        /// </summary>
        private float m_saveTime = REFRESH_SAVE_TIME;

        /// <summary>
        /// Dirty flag. Save sets it and a write clears it, so several Save calls within one
        /// interval lead to a single storage write.
        /// </summary>
        private bool m_canSaveGameState = false;

        public Signal<bool> DEBUG_MODE_CHANGE = new Signal<bool>();

        private bool debug_mode = false;

        #region Unity lifecycle

        private void Awake()
        {
            Instance = this;
            Init();
        }

        void Start()
        {
        }

        #endregion
        #region Public

        public void Init()
        {
            // If storage returns null, a new GameStateVO with its field defaults is used, for
            // example sound and music enabled and the lucky-spin id at its initial value.
            _GameState = External_Assets.Utils.storage.SimpleLocalStorage.Get<GameStateVO>(GameState);

            if (_GameState == null)
                _GameState = new GameStateVO();
        }

        public void Save(bool instantSave = false)
        {
            m_canSaveGameState = true;

            if (instantSave)
                TrySave();
        }

        private void TrySave()
        {
            if(m_canSaveGameState)
            {
                External_Assets.Utils.storage.SimpleLocalStorage.Set(GameState, _GameState);
                m_canSaveGameState = false;
            }
        }

        #endregion

        #region Private

        #endregion

        private void Update()
        {
            // Example with 0.3 s frames: the timer goes 0.7, 0.4, 0.1, -0.2, then resets to 1 and
            // flushes. The overshoot is not carried over, so each interval runs slightly past one
            // second.
            m_saveTime -= Time.deltaTime;

            if (m_saveTime <= 0)
            {
                m_saveTime = REFRESH_SAVE_TIME;

                TrySave();
            }
        }

        public bool IsDebugMode()
        {
            return debug_mode;
        }

        public void SetDebugMode(bool isDebug)
        {
            debug_mode = isDebug;
            // Sends even when the value has not changed, so listeners hear every call.
            DEBUG_MODE_CHANGE.Dispatch(debug_mode);
        }
        
    }
}
