/*
 * Turns a slot list entry into a live-ops event entry. It reads the slot id from the ILiveOpsItem
 * on the same object and gives that definition to the sibling SlotGameItem. While enabled, it
 * listens to that item's play button and redraw signal. Redraw tints the child images when the
 * slot is locked and resets them otherwise. Update rewrites the event countdown each frame inside
 * a coloured rich-text tag.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.slotGamesScroller
{
    /// <summary>
    /// Marker attribute with no members, placed on ForSlot.
    /// </summary>
    public class SlotIDAttribute : PropertyAttribute
    {
    }

    public class LiveOpsGameItem : MonoBehaviour
	{
        [SlotID]
		public string ForSlot;

        [SerializeField]
        private Text TimerText;

        SlotGameItem m_SlotGameItem;
        ILiveOpsItem m_LiveOpsItem;
        Image[] m_Images;

        private void Awake()
        {
            m_SlotGameItem = GetComponent<SlotGameItem>();
            m_LiveOpsItem = GetComponent<ILiveOpsItem>();
            // Images are gathered once, inactive ones included, so images added under this object
            // later are not touched by Redraw.
            m_Images = GetComponentsInChildren<Image>(true);
        }

        private void OnEnable()
        {
            // The slot comes from the ILiveOpsItem's SlotID, not from ForSlot.
            var slotId = m_LiveOpsItem.SlotID; 
            var definition = SlotsFactory.GetDefinition(slotId);
            m_SlotGameItem.SetDefinition(definition);
            m_SlotGameItem._PlayButton.CLICK.AddListener(OnPlayButtonClicked);
            m_SlotGameItem.REDRAW_SIGNAL.AddListener(Redraw);
            m_SlotGameItem.Redraw();
        }

		private void OnDisable()
		{
			m_SlotGameItem._PlayButton.CLICK.RemoveListener(OnPlayButtonClicked);
            m_SlotGameItem.REDRAW_SIGNAL.RemoveListener(Redraw);
        }

		private void Start()
        {
		}

		private void Update()
        {
            string timerText = External_Assets.Utils.time.timeManager.TimeManager.Instance.GetTimerInfoExpireteTimeFormat("LiveOpsEnd", External_Assets.Utils.DateTimeHelper.FormatType.SUFFIX);
            TimerText.text = $"<color=#F2C024FF>{timerText} </color>";
		}

        private void Redraw(bool isLocked)
        {
            foreach(var image in m_Images)
            {
                // The need-level image is left out of the tinting and resetting.
                if(image.gameObject == m_SlotGameItem._NeedLevel)
                {
                    continue;
                }
            
                var DM = image.GetComponent<DynamicMaterial>();

                if (isLocked)
                {
                    // The tint component is added only on the first lock. Unlocking later resets
                    // it rather than removing it.
                    if (DM == null)
                    {
                        DM = image.gameObject.AddComponent<DynamicMaterial>();
                        DM.Init();
                    }

                    DM.SetColor(new Color(0.051f, 0.28431374f, 0.3627451f, 1f));
                    DM.SetGrey(1f);
                    DM.SetHue(0.123f);
                    DM.SetBrightness(-0.017f, true);
                    DM.SetBrightnessMultiply(0.75f, true);
                }
                else
                {
                    if (DM != null)
                    {
                        DM.SetColor(Color.white);
                        DM.SetGrey(0f);
                        DM.SetHue(0f);
                        DM.SetBrightness(0f, true);
                        DM.SetBrightnessMultiply(0f, true);
                    }

                    if(image.GetComponent<_2dxFX_Liquid>() is _2dxFX_Liquid _2DxFXLiquid && _2DxFXLiquid != null)
                    {
                        // The liquid effect is restarted by switching it off for one frame and
                        // back on.
                        StartCoroutine(ResetBehaviour_Coroutine(_2DxFXLiquid));
                    }
                }
            }
        }

        /// <summary>
        /// Disabling, waiting one frame and enabling again makes Unity run the behaviour's
        /// OnDisable and OnEnable once more.
        /// </summary>
        IEnumerator ResetBehaviour_Coroutine(Behaviour behaviour)
        {
            behaviour.enabled = false;
            yield return null;
            behaviour.enabled = true;
        }

        private void OnPlayButtonClicked()
        {
            LiveOpsController.Instance.Played();
        }
    }
}
