/*
 * Represents one spot on the roulette table. connections holds the numbers the spot covers, bets
 * holds each chip value placed in order, and lastbets holds values kept for replay. totalBet is
 * the sum of bets, and chips is the pooled image stack drawn from that total. The payout
 * multiplier depends only on how many numbers are covered. Chip moves use the pool in ChipsConfig
 * and are tagged with RouletteEngine.TweensId, so BetOperations can complete them all at once.
 */
using System;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using Facebook.Unity;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.storage;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.roullete;

namespace Assets.Main.src.app.screens.roullete
{
    public class BetPlace : MonoBehaviour, IComparable<BetPlace>
    {
        [Header("Defaults")]
        public long totalBet;
        public Text totalBetText;
        public List<int> connections;
        public List<long> bets;
        public List<long> lastbets;
        public List<Image> chips;
        public Image selectionHighlight;

        private ChipsConfig chipsConfig;

        /// <summary>
        /// The text argument is not used. The total text is cleared before the lists are created,
        /// and the highlight is left active but transparent, so later fades show it.
        /// </summary>
        public void Init(string text, List<int> connections)
        {
            this.connections = connections;

            ShowTotalBet();

            bets = new List<long>();
            lastbets = new List<long>();
            chips = new List<Image>();

            chipsConfig = RouletteEngine.Roulette.chipsConfig;

            if (selectionHighlight)
            {
                selectionHighlight.color = new Color(1, 1, 1, 0);
                selectionHighlight.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Values below the current minimum bet are raised to it. For example, with a minimum of 50
        /// a stored 20 becomes 50. The minimum is the first entry of the bet list, and values are
        /// appended to lastbets rather than replacing it.
        /// </summary>
        public void SaveLoadLocalStorageLastBets(List<long> lastbets)
        {
            long minBet = ProfileHelper.GetAcutalBetListWithoutSuperBet(ProfileHelper.GetPlayerLevel(), ProfileHelper.GetSoftCurrency(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId)[0];
            foreach (var bet in lastbets)
            {
                long newBet = bet;

                if (newBet < minBet)
                {
                    newBet = minBet;
                }

                this.lastbets.Add(newBet);
            }
        }

        /// <summary>
        /// For example, 20 on a four-number place whose numbers include the drawn one pays 20 × 7 =
        /// 140. A miss pays 0.
        /// </summary>
        public long GetWin(int number)
        {
            return IsWin(number) ? totalBet * MoneyMultipler(connections.Count) : 0;
        }

        public bool IsWin(int number)
        {
            return connections.Contains(number);
        }

        /// <summary>
        /// Any count outside the listed cases, such as 5, gives 0, so GetWin returns 0 for such a
        /// place.
        /// </summary>
        private int MoneyMultipler(int connectionsCount)
        {
            switch (connectionsCount)
            {
                case 1: return 35;
                case 2: return 17;
                case 3: return 11;
                case 4: return 7;
                case 6: return 5;
                case 12: return 2;
                case 18: return 1;
                default: return 0;
            }
        }

        public void SaveBets()
        {
            lastbets.Clear();

            foreach (long bet in bets)
            {
                lastbets.Add(bet);
            }
        }

        public void ClearBets()
        {
            totalBet = 0;
            bets.Clear();
            DestroyClearChips();

            SetTotalBetText(string.Empty);
        }

        /// <summary>
        /// The bet is recorded before the animation, so totals are right even if the tween is
        /// completed early. The flying chip is released when it lands, and RefreshChips then
        /// rebuilds the stack.
        /// </summary>
        public void AddBetAnimated(long bet)
        {
            AddBet(bet);

            Image img = chipsConfig.chipsPool.Get(transform , init => init.sprite = chipsConfig.GetChipByValue(bet).sprite);
            img.rectTransform.DOMove(transform.position + (Vector3)chipsConfig.chipAlign * chips.Count * CanvasScalerCustom.Instance._CanvasScaleX,
                                     RouletteEngine.Roulette.betOperations.placeRemoveBetTime)
                              .OnComplete(() =>
                              {
                                  RefreshChips();
                                  chipsConfig.chipsPool.Release(img);
                              }).SetId(RouletteEngine.TweensId);
        }

        public void AddBet(long bet)
        {

            bets.Add(bet);
            totalBet += bet;
        }

        /// <summary>
        /// Breaks the total into chips greedily from the last supported chip down. For example,
        /// with chip values 10, 50 and 100, a total of 260 gives two 100s, one 50 and one 10. Any
        /// remainder below the smallest chip is not drawn.
        /// </summary>
        public void RefreshChips()
        {
            long value = totalBet;
            ShowTotalBet();
            DestroyClearChips();

            for (int i = chipsConfig.supportedChips.Count - 1; i >= 0; i--)
            {
                ChipData chip = chipsConfig.supportedChips[i];
                long chipCount = value / chip.value;
                value -= chipCount * chip.value;

                for (int j = 0; j < chipCount; j++)
                {
                    Image img = chipsConfig.chipsPool.Get(transform, init => init.sprite = chip.sprite);

                    img.rectTransform.position = transform.position + (Vector3)chipsConfig.chipAlign * chips.Count;
                    chips.Add(img);
                }
            }
        }

        private void DestroyClearChips()
        {
            for (int i = 0; i < chips.Count; i++)
            {
                chipsConfig.chipsPool.Release(chips[i]);
            }
            chips.Clear();
        }

        /// <summary>
        /// bets must not be empty. Both this place's total and the table total drop by the last
        /// chip. The flying copy is placed at the old stack top before RefreshChips and returns to
        /// the player pile. Returns true once the place holds no bets.
        /// </summary>
        public bool RemoveLastChip()
        {
            int target = bets.Count - 1;

            long betValue = bets[target];
            totalBet -= betValue;
            RouletteEngine.Roulette.betOperations.totalBet -= betValue;

            Image img = chipsConfig.chipsPool.Get(null);
            img.transform.position = transform.position + (Vector3)chipsConfig.chipAlign * chips.Count;
            img.sprite = chipsConfig.GetChipByValue(betValue).sprite;
            bets.RemoveAt(target);
            RefreshChips();

            img.rectTransform.DOMove(chipsConfig.playerMoneyChips.transform.position,
                                     RouletteEngine.Roulette.betOperations.placeRemoveBetTime)
                                     .OnComplete(() =>
                                     {
                                         chipsConfig.chipsPool.Release(img);
                                     }).SetId(RouletteEngine.TweensId);

            return bets.Count == 0;
        }

        /// <summary>
        /// Compares the other place's win with this place's, which orders places by descending win
        /// at this place's first number.
        /// </summary>
        public int CompareTo(BetPlace other)
        {
            return other.GetWin(connections[0]).CompareTo(this.GetWin(connections[0]));
        }

        public void ShowSelectAnimation()
        {
            if (selectionHighlight)
            {
                DOTween.Sequence().SetId(RouletteEngine.TweensId).Append(selectionHighlight.DOFade(1, 0.5f)).Append(selectionHighlight.DOFade(0, 0.5f));
            }
        }

        private void ShowTotalBet()
        {
            SetTotalBetText(totalBet == 0 ? string.Empty : totalBet.FormatNumberToShortString());
        }

        public void SetTotalBetText(string text = "")
        {
            if (totalBetText)
            {
                totalBetText.text = text;
            }
        }

        /// <summary>
        /// These checks use List.Equals, which compares references, so they are true only if
        /// connections is the same list instance as the definition.
        /// </summary>
        public bool IsColor()
        {
            return this.connections.Equals(RouletteDefinitions.red) || this.connections.Equals(RouletteDefinitions.black);
        }

        public bool IsEvenOrOdd()
        {
            return this.connections.Equals(RouletteDefinitions.even) || this.connections.Equals(RouletteDefinitions.odd);
        }

        public bool IsHighOrLow()
        {
            return this.connections.Equals(RouletteDefinitions.first18) || this.connections.Equals(RouletteDefinitions.second18);
        }

        public bool IsRow()
        {
            return this.connections.Equals(RouletteDefinitions.firstLine) || this.connections.Equals(RouletteDefinitions.secondLine) || this.connections.Equals(RouletteDefinitions.thirdLine);
        }

        public bool IsThird()
        {
            return this.connections.Equals(RouletteDefinitions.first12) || this.connections.Equals(RouletteDefinitions.second12) || this.connections.Equals(RouletteDefinitions.third12);
        }

        public bool IsNumber()
        {
            return this.connections.Count == 1;
        }
    }
}
