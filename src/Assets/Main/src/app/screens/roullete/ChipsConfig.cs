/*
 * Builds the list of roulette chips the player can pick from, using the player's level, balance
 * and current slot, and pairs each value with a sprite. The player steps through the list with the
 * plus and minus buttons. Init must run first: it stores the bet operations, creates the chip list
 * and pool, wires the buttons and shows the current chip. Whenever a chip is shown, selectedChip
 * is set to currectChip, and GetSelectedChip reads it. CheckMaxBetsShowDialog enforces a per-place
 * limit and a total chip limit, and shows a dialog when either limit is hit.
 */
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.roullete;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.roullete
{
    [System.Serializable]
    public class ChipsConfig
    {
        [SerializeField]
        private List<Sprite> chipImages;
        [Header("Settings")]
        public Vector2 chipAlign = new Vector2(-2, 2);
        [SerializeField]
        private int maxChipsPerBetPlace = 10;
        [SerializeField]
        private int maxChipsCount = 100;

        [Space]
        [Header("Defaults")]
        [SerializeField]
        private TooManyChipsDialog tooManyChipsDialog;
        public Image playerMoneyChips;
        public Image casinoMoneyChips;
        public Image casinoMoneyChipsIcon;
        public Button plusButton;
        public Button minusButton;
        public Image displayChip;
        public Text displayChipValue;

        public SimpleMonoPool<Image> chipsPool;
        public List<ChipData> supportedChips;

        private int selectedChip;
        private BetOperations betOperations;
        private int currectChip;


        public void Init(BetOperations betOperations)
        {
            this.betOperations = betOperations;
            supportedChips = new List<ChipData>();

            // Must come after the list is created, because RefreshBets clears and refills it.
            RefreshBets();

            chipsPool = new SimpleMonoPool<Image>(playerMoneyChips, RouletteEngine.Roulette.table, 10, 1);
            // Each pooled chip image is moved to the player's chip stack position, so chips start
            // from there.
            chipsPool.SetCommonInitFunctions((commonInit) =>
            {
                commonInit.transform.position = playerMoneyChips.transform.position;
            });

            plusButton.onClick.AddListener(PlusButtonClick);
            minusButton.onClick.AddListener(MinusButtonClick);

            DisplayChip(currectChip);
        }


        public void RefreshBets()
        {
            // Called again after Init when level, balance or slot change; currectChip is kept, but
            // is pulled back to the last chip when the new list is shorter.
            supportedChips.Clear();

            List<long> chipValues = ProfileHelper.GetAcutalBetListWithoutSuperBet(ProfileHelper.GetPlayerLevel(), ProfileHelper.GetSoftCurrency(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
            for (int i = 0; i < chipValues.Count; i++)
            {
                Add(chipValues[i], i);
            }

            // Example: with currectChip 5 and a new list of 4 chips, the index becomes 3.
            if (currectChip > supportedChips.Count - 1)
                currectChip = Mathf.Max(0, supportedChips.Count - 1);
            DisplayChip(currectChip);
        }

        private void Add(long value, int chipIndex)
        {
            // Values beyond the sprite list reuse the last sprite. With 5 sprites, chip index 7
            // uses sprite 4.
            int index = chipIndex >= chipImages.Count ? chipImages.Count - 1 : chipIndex;

            ChipData chipData = new ChipData(value, chipImages[index]);
            supportedChips.Add(chipData);
        }


        private void PlusButtonClick()
        {
            if (currectChip < supportedChips.Count - 1)
            {
                currectChip++;
                DisplayChip(currectChip);
            }

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
        }

        private void MinusButtonClick()
        {
            if (currectChip > 0)
            {
                currectChip--;
                DisplayChip(currectChip);
            }

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
        }

        /// <summary>
        /// Sets both buttons from the index: minus is off at the first chip and plus is off at the
        /// last, so the handlers' bounds checks match what the player can press.
        /// </summary>
        private void DisplayChip(int currectChip)
        {
            minusButton.interactable = currectChip != 0;
            plusButton.interactable = currectChip < supportedChips.Count - 1;

            displayChip.sprite = supportedChips[currectChip].sprite;
            displayChipValue.text = supportedChips[currectChip].displayValue;
            selectedChip = currectChip;
        }

        /// <summary>
        /// Disabling leaves the selection untouched. Re-enabling recomputes each button's state
        /// from currectChip instead of simply turning both on.
        /// </summary>
        public void SetButtonsInteractable(bool interactable)
        {
            if (interactable)
            {
                DisplayChip(currectChip);
            }
            else
            {
                plusButton.interactable = false;
                minusButton.interactable = false;
            }
        }

        public ChipData GetSelectedChip()
        {
            return supportedChips[selectedChip];
        }

        public ChipData GetChipByValue(long value)
        {
            // Returns the type's default when no chip has this value.
            return supportedChips.FirstOrDefault(x => x.value.Equals(value));
        }

        public int GetChipIndex(ChipData chipData)
        {
            // Returns -1 when the chip is not in the current list.
            return supportedChips.IndexOf(chipData);
        }

        /// <summary>
        /// Returns true when the bet must be refused, after showing the dialog. A place holding 10
        /// chips (with the default limit) refuses the next chip.
        /// </summary>
        public bool CheckMaxBetsShowDialog(BetPlace betPlace)
        {
            if (betPlace.chips.Count >= maxChipsPerBetPlace)
            {
                tooManyChipsDialog.ShowTooManyChips(betPlace);
                return true;
            }
            else
            {
                // Uses a strict comparison. With maxChipsCount 100, 100 history entries still
                // allow a bet, but 101 block it.
                bool noMoreChipsLeft = betOperations.history.Count > maxChipsCount;
                if (noMoreChipsLeft == false)
                    return false;
                tooManyChipsDialog.ShowTooManyChips(betPlace);
                return true;
            }
        }

        public void DisableTooManyChips()
        {
            tooManyChipsDialog.DisableTooManyChips();
        }
    }
}
