/*
 * Shows a debug overlay that is available only while GameModel reports debug mode. A toggle button
 * opens a panel with LiveOps and slot test controls. The button's visibility is set in Awake and
 * OnEnable, then again every frame. Click listeners are added in OnEnable and removed in
 * OnDisable, so toggling the object does not stack duplicate handlers. Each control forwards its
 * input to the LiveOpsController or LevelEngineBoss singleton.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model;
using Assets.Main.src.app.components;
using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.game.components.simulator;

namespace Assets.Main.src.app.screens.components
{
    public class DebugMenu : MonoBehaviour
    {
        [SerializeField] private Button m_DebugButton;
        [SerializeField] private RectTransform m_DebugMenu;

        [Header("LiveOps")]
        [SerializeField] private Button m_LiveOpsLeft;
        [SerializeField] private Button m_LiveOpsRight;
        [SerializeField] private InputField m_DurationInput;
        [SerializeField] private Button m_DurationSet;

        [Header("Slot")]
        [SerializeField] private InputField m_MultiplierValue;
        [SerializeField] private Button m_MultiplierButton;
        [SerializeField] private Button m_FeatureButton;

        /// <summary>
        /// m_Enabled tracks whether the panel is open, and the debug button flips it.
        /// </summary>
        private bool m_Enabled;

        private void Awake()
        {
            m_DebugMenu.gameObject.SetActive(false);
            // The null check keeps the button hidden when no GameModel exists yet.
            m_DebugButton.gameObject.SetActive(GameModel.Instance != null && GameModel.Instance.IsDebugMode());
        }

        private void OnEnable()
        {
            m_DebugButton.onClick.AddListener(OnDebugButtonClicked);

            m_LiveOpsLeft.onClick.AddListener(OnLiveOpsLeftClicked);
            m_LiveOpsRight.onClick.AddListener(OnLiveOpsRightClicked);

            m_DurationSet.onClick.AddListener(OnDurationSet);

            m_MultiplierButton.onClick.AddListener(OnMultiplierClicked);
            m_FeatureButton.onClick.AddListener(OnFeatureClicked);

            // Every enable starts with the panel closed and the button matched to the current
            // mode.
            m_DebugMenu.gameObject.SetActive(false);
            m_DebugButton.gameObject.SetActive(GameModel.Instance != null && GameModel.Instance.IsDebugMode());
        }

        private void Update()
        {
            // The scene's menu wakes before the bootstrap adds the GameModel, and the "setdebug"
            // code changes the mode later, so the button follows the mode each frame.
            OnDebugChanged();
        }

        private void OnDisable()
        {
            m_DebugButton.onClick.RemoveListener(OnDebugButtonClicked);

            m_LiveOpsLeft.onClick.RemoveListener(OnLiveOpsLeftClicked);
            m_LiveOpsRight.onClick.RemoveListener(OnLiveOpsRightClicked);

            m_DurationSet.onClick.RemoveListener(OnDurationSet);

            m_MultiplierButton.onClick.RemoveListener(OnMultiplierClicked);
            m_FeatureButton.onClick.RemoveListener(OnFeatureClicked);
        }

        private void OnDebugButtonClicked()
        {
            // One click opens the panel and the next closes it.
            m_Enabled = !m_Enabled;
            m_DebugMenu.gameObject.SetActive(m_Enabled);
        }

        private void OnLiveOpsLeftClicked()
        {
            LiveOpsController.Instance.PreviousDebugEvent();
        }

        private void OnLiveOpsRightClicked()
        {
            LiveOpsController.Instance.NextDebugEvent();
        }

        private void OnDurationSet()
        {
            // Empty input clears the debug duration to 0 and then chooses an event again.
            if(string.IsNullOrEmpty(m_DurationInput.text))
            {
                LiveOpsController.Instance.DebugDuration = 0;
                LiveOpsController.Instance.ChooseEvent();
            }
            else
            {
                // The input is parsed with the current culture and stored divided by 60, so "90"
                // becomes 1.5.
                bool result = float.TryParse(m_DurationInput.text, out float duration);
                if(result)
                {
                    LiveOpsController.Instance.DebugDuration = duration / 60f;
                    LiveOpsController.Instance.ChooseEvent();
                }
                else
                {
                    // Unparseable input only logs an error, leaving the duration and the event
                    // unchanged.
                    Debug.LogError("LIVEOPS Debug duration - Invalid input = " + m_DurationInput.text);
                }
            }
        }

        private void OnMultiplierClicked()
        {
            // An unparseable multiplier logs an error and calls nothing on LevelEngineBoss.
            bool result = float.TryParse(m_MultiplierValue.text, out float multi);
            if(result)
            {
                // The parsed value is stored on LevelEngineBoss before ZadelNasobok is called.
                LevelEngineBoss.Instance._testNasobok = multi;
                LevelEngineBoss.Instance.ZadelNasobok();
            }
            else
            {
                Debug.LogError("Slot: multiplier - Invalid input = " + m_MultiplierValue.text);
            }
        }

        private void OnFeatureClicked()
        {
            LevelEngineBoss.Instance.ZadelFeatureHru();
        }

        private void OnDebugChanged()
        {
            // Unlike Awake and OnEnable, this per-frame check requires GameModel.Instance to be
            // set.
            m_DebugButton.gameObject.SetActive(GameModel.Instance.IsDebugMode());
        }
    }
}
