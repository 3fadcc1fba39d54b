/*
 * Manages the player's bets on the roulette table. Clicks in Update pick the nearest BetPlace and
 * add the selected chip's value, and each placement is recorded in history so Revert can undo
 * chips in reverse order. PayOut builds one DOTween sequence tagged with
 * ClearChipsRouletteTweensId: it sweeps losing chips to the casino pile, then winning chips to the
 * player pile, then clears the table and calls the finish callback. The skip button cuts that
 * sequence short. Bets are copied into each place's lastbets and saved under a storage id, so
 * LoadLastBets can replay them. Init must run before Update, and LoadLocalStorageSaveBetsHistory
 * sets the id that SaveLastBets writes under.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.storage;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.roullete;

namespace Assets.Main.src.app.screens.roullete
{
    [System.Serializable]
    public class BetOperations
    {
        /// <summary>
        /// Tag shared by the payout sequence, so the skip button can complete it by id.
        /// </summary>
        public const string ClearChipsRouletteTweensId = "ClearChipsRouletteTweensId";

        /// <summary>
        /// Gates all of Update, including the refresh of the total bet text.
        /// </summary>
        public bool canSelectBetPlace;

        [Header("Settings")]
        public long betExpMultplerCoef = 3;
        /// <summary>
        /// Radius, in world units, of the circle cast around the click point used to find bet
        /// places.
        /// </summary>
        public float selectBetPrecisionRange = 25;
        /// <summary>
        /// Duration of every chip move tween, also read by BetPlace, and the length of each pause
        /// around the lose and win stages of the payout sequence.
        /// </summary>
        public float placeRemoveBetTime = 0.5f;
        public float waitBeforeChipsClear = 1;
        public float waitAfterChipsClear = 1;
        public float waitBeforeGoBackToTable = 1;

        [Header("Defaults")]
        public Text totalBetText;
        public Image imageToShowBallDrop;

        [Header("Informations")]
        public long totalBet;
        public List<BetPlace> betPlaces;
        /// <summary>
        /// One entry per chip placed, in order, so the same place can appear many times; Revert
        /// pops from the end.
        /// </summary>
        public List<BetPlace> history;

        [NonSerialized]
        private ChipsConfig chipsConfig;
        private Button revertButton;
        private Button clearButton;
        private Button skipButton;
        private Action onPayoutFinish;
        private RouletteEngine rouletteEngine;

        private List<LocalStorageSaveBetsHistory> localStorageSaveBets;
        /// <summary>
        /// Storage key set by LoadLocalStorageSaveBetsHistory and reused by every SaveLastBets
        /// call.
        /// </summary>
        private string localStorageSaveLoadLastBetsId;

        /// <summary>
        /// Stores the collaborators, hides the skip button and makes the ball-drop marker fully
        /// transparent. It also starts a fresh history and enables clicking.
        /// </summary>
        public void Init(RouletteEngine rouletteEngine, ChipsConfig chipsConfig, Button revertButton, Button clearButton, Button skipButton, Action onFinish)
        {
            this.chipsConfig = chipsConfig;
            this.revertButton = revertButton;
            this.clearButton = clearButton;
            this.skipButton = skipButton;
            this.onPayoutFinish = onFinish;
            this.rouletteEngine = rouletteEngine;

            this.skipButton.gameObject.SetActive(false);
            history = new List<BetPlace>();
            
            imageToShowBallDrop.color = new Color(1, 1, 1, 0);
            skipButton.onClick.AddListener(OnSkipAnimationButtonClick);
            canSelectBetPlace = true;
        }

        /// <summary>
        /// Jumps the payout sequence and the engine tweens to their end, then runs the same
        /// finishing steps as the sequence's last callback, so the table is cleared and
        /// onPayoutFinish fires at once.
        /// </summary>
        private void OnSkipAnimationButtonClick()
        {
            imageToShowBallDrop.DOFade(0, 0.5f);
            skipButton.gameObject.SetActive(false);

            DOTween.Complete(ClearChipsRouletteTweensId);
            DOTween.Complete(RouletteEngine.TweensId, true);

            rouletteEngine.IsMouseEventsDisabled = false;

            ClearHistoryAndSaveBets();
            onPayoutFinish();
        }

        public long GetRegulatedBetForExp()
        {
            return GetRegulatedBetForRide() * betExpMultplerCoef;
        }

        /// <summary>
        /// Sums each place's stake divided by how many numbers it covers, using integer division.
        /// For example, 100 on a two-number place gives 50, and 10 on a three-number place gives 3.
        /// </summary>
        public long GetRegulatedBetForRide()
        {
            return betPlaces.Sum(x => x.totalBet / x.connections.Count);
        }

        /// <summary>
        /// Each check returns early, so a bet is placed only on a fresh left click that is not over
        /// UI, while mouse events are enabled, on a place found by the cast that passes the
        /// max-bets check.
        /// </summary>
        public void Update()
        {
            if (!canSelectBetPlace) return;

            totalBetText.text = totalBet.FormatCurrency(false);

            if (!Input.GetMouseButtonDown(0)) return;
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) return;
            if (CanvasScalerCustom.Instance.IsDisableMouseEvents) return;

            BetPlace selectedPlace = SelectNearestBet();

            if (!selectedPlace) return;
            if (chipsConfig.CheckMaxBetsShowDialog(selectedPlace)) return;

            ShowSelectedNumbers(selectedPlace);
            AddPlayerBet(selectedPlace, chipsConfig.GetSelectedChip().value);

            SoundManager.PlaySFX(SoundModel.Instance.rouleteSounds.betIn);
        }

        /// <summary>
        /// A zero-length circle cast works as an overlap test at the click point. Among all hits it
        /// keeps the collider whose hit point lies nearest the click. It returns null when nothing
        /// is hit, and also when the nearest object has no BetPlace, which Update treats the same
        /// way.
        /// </summary>
        private BetPlace SelectNearestBet()
        {
            Vector2 clickWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            var hits = Physics2D.CircleCastAll(clickWorldPos, selectBetPrecisionRange, Vector2.zero, 0f);

            GameObject closest = null;
            float minDistance = Mathf.Infinity;

            for (int i = 0; i < hits.Length; i++)
            {
                float distance = Vector3.Distance(hits[i].point, clickWorldPos);

                if (distance < minDistance)
                {
                    closest = hits[i].collider.gameObject;
                    minDistance = distance;
                }
            }

            if (closest == null) return null;

            return closest.GetComponent<BetPlace>();
        }

        /// <summary>
        /// The chip is animated and recorded before the totals change. Enabling revert and clear
        /// here is what re-activates those buttons after ClearBets.
        /// </summary>
        public void AddPlayerBet(BetPlace betPlace, long bet)
        {
            betPlace.AddBetAnimated(bet);

            totalBet += bet;
            revertButton.interactable = true;
            clearButton.interactable = true;

            history.Add(betPlace);
        }
        
        public void AddPlayerBetTutorial()
        {
            // List.Equals compares references, so this finds the place only if its connections are
            // the same list instance as RouletteDefinitions.black.
            AddPlayerBet(betPlaces.FirstOrDefault(x => x.connections.Equals(RouletteDefinitions.black)), chipsConfig.GetSelectedChip().value);
        }
            
        /// <summary>
        /// Highlights every place that shares at least one number with the selected place. A place
        /// that shares several numbers starts its highlight once per shared number.
        /// </summary>
        public void ShowSelectedNumbers(BetPlace selectedPlace)
        {
            foreach (BetPlace betPlace in betPlaces)
            {
                foreach (int selectedConnection in selectedPlace.connections)
                {
                    if (betPlace.connections.Contains(selectedConnection))
                    {
                        betPlace.ShowSelectAnimation();
                    }
                }
            }
        }

        /// <summary>
        /// Button state is decided before the pop. With 2 entries the buttons stay on, because one
        /// chip remains. With 1 entry they turn off, because the table becomes empty. With 0
        /// entries they turn off and nothing is removed.
        /// </summary>
        public void Revert()
        {
            SoundManager.PlaySFX(SoundModel.Instance.rouleteSounds.revertBet);

            if (history.Count > 1)
            {
                revertButton.interactable = true;
                clearButton.interactable = true;
            }
            else
            {
                revertButton.interactable = false;
                clearButton.interactable = false;
            }

            if (history.Count == 0) return;

            var target = history.Count - 1;

            // RemoveLastChip also subtracts the chip from totalBet, so nothing here adjusts the
            // total.
            history[target].RemoveLastChip();
            history.RemoveAt(target);
        }

        /// <summary>
        /// Returns payout plus returned stake. For example, 10 on a single number that wins adds 10
        /// × 35 + 10 = 360. A place that wins nothing adds 0.
        /// </summary>
        public long GetTotalWin(int number)
        {
            long win = 0;

            foreach (BetPlace betPlace in betPlaces)
            {
                long placeWin = betPlace.GetWin(number);

                win += placeWin;
                if (placeWin > 0) win += betPlace.totalBet;
            }

            return win;
        }

        public long GetTotalWinBet(int number)
        {
            return betPlaces.Sum(x => x.IsWin(number) ? x.totalBet : 0);
        }

        public long GetTotalBet()
        {
            return betPlaces.Sum(x => x.totalBet);
        }

        /// <summary>
        /// Saves the bets first, before the sequence later clears them. winPlace must be the
        /// single-number place for the drawn number, because its position places the ball-drop
        /// marker.
        /// </summary>
        public void PayOut(int number)
        {
            SaveLastBets();
            
            BetPlace winPlace = betPlaces.FirstOrDefault(x => x.connections.Count == 1 && x.connections[0] == number);

            imageToShowBallDrop.transform.position = winPlace.transform.position;
            imageToShowBallDrop.DOFade(1, 0.25f);
            skipButton.gameObject.SetActive(true);

            var totalWin = 0L;
            var looseBetsCount = 0;
            var winBetsCount = 0;
            // A place counts as losing only if it misses the number and holds chips. Every other
            // place, including empty ones, counts as winning; these counts only choose the chip
            // sound.
            foreach (BetPlace betPlace in betPlaces)
            {
                totalWin += betPlace.GetWin(number);

                if (!betPlace.IsWin(number) && betPlace.totalBet > 0)
                {
                    looseBetsCount++;
                }
                else
                {
                    winBetsCount++;
                }
            }

            var anyWinChip = totalWin > 0;
            var anyLoseChip = looseBetsCount != 0;

            // Timeline: waitBeforeChipsClear + 0.25, then the lose stage if any chip lost, an
            // extra placeRemoveBetTime if both stages run, then the win stage if any payout is
            // above zero, then waitAfterChipsClear, the marker fade and the finishing callback.
            var sequence = DOTween.Sequence().SetId(ClearChipsRouletteTweensId);
            sequence
                .AppendInterval(waitBeforeChipsClear)
                .AppendInterval(0.25f);

            if (anyLoseChip)
            {
                sequence
                    .AppendInterval(placeRemoveBetTime)
                    .AppendCallback(() =>
                    {
                        this.RemoveChipsFromTable(number, false, looseBetsCount);
                    })
                    .AppendInterval(0.25f);

                if (anyWinChip)
                {
                    sequence.AppendInterval(placeRemoveBetTime);
                }
            }

            if (anyWinChip)
            {
                sequence
                    .AppendInterval(placeRemoveBetTime)
                    .AppendCallback(() =>
                    {
                        this.RemoveChipsFromTable(number, true, winBetsCount);
                    })
                    .AppendInterval(0.25f);
            }

            sequence
                .AppendInterval(waitAfterChipsClear)
                .Append(imageToShowBallDrop.DOFade(0, 0.5f))
                .AppendCallback(() =>
                {
                    DOTween.Complete(RouletteEngine.TweensId, true);
                    rouletteEngine.IsMouseEventsDisabled = false;
                    this.ClearHistoryAndSaveBets();
                    onPayoutFinish();
                });

        }

        /// <summary>
        /// Losing chips fly to the casino pile and winning chips to the player pile. The choice
        /// uses IsWin only, so empty places also get their text cleared.
        /// </summary>
        private void RemoveChipsFromTable(int number, bool winChips, int chipsCount)
        {
            foreach (BetPlace betPlace in betPlaces)
            {
                if (!betPlace.IsWin(number) && !winChips)
                {
                    betPlace.SetTotalBetText(string.Empty);
                    foreach (Image chipImage in betPlace.chips)
                    {
                        chipImage.transform.DOMove(chipsConfig.casinoMoneyChips.transform.position, placeRemoveBetTime);
                    }
                }

                if (betPlace.IsWin(number) && winChips)
                {
                    betPlace.SetTotalBetText(string.Empty);
                    foreach (Image chipImage in betPlace.chips)
                    {
                        chipImage.transform.DOMove(chipsConfig.playerMoneyChips.transform.position, placeRemoveBetTime);
                    }
                }
            }

            PlayChipsMovingSound(chipsCount);
        }

        /// <summary>
        /// Saving must come before ClearBets, because clearing empties both bets and history.
        /// </summary>
        public void ClearHistoryAndSaveBets()
        {
            SaveLastBets();
            ClearBets();
        }

        /// <summary>
        /// Copies each place's bets into its lastbets, then writes one record per distinct place in
        /// history, holding its connections and bets, under the stored key.
        /// </summary>
        public void SaveLastBets()
        {
            this.localStorageSaveBets = new List<LocalStorageSaveBetsHistory>();

            foreach (BetPlace betPlace in this.betPlaces)
            {
                betPlace.SaveBets();
            }

            foreach (var item in this.history.Distinct())
            {
                // push bet place and bet values
                this.localStorageSaveBets.Add(new LocalStorageSaveBetsHistory(item.connections, item.bets));
            }

            LocalStorage.Save(this.localStorageSaveBets, this.localStorageSaveLoadLastBetsId);
        }

        public void ClearBetsButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            ClearBets();
        }

        /// <summary>
        /// Completing the engine tweens first finishes chip moves in flight, so their pooled images
        /// are released before each place destroys its chip stack.
        /// </summary>
        public void ClearBets()
        {
            revertButton.interactable = false;
            clearButton.interactable = false;

            this.totalBet = 0;
            this.history.Clear();

            DOTween.Complete(RouletteEngine.TweensId, true);

            foreach (BetPlace betPlace in betPlaces)
            {
                betPlace.ClearBets();
            }
        }

        /// <summary>
        /// The place whose first connection is 17 stands in for the max-bets check. The sound uses
        /// the history count from before the replay. Each stored value then goes through
        /// AddPlayerBet, so it is animated, totalled and pushed onto history.
        /// </summary>
        public void LoadLastBets()
        {
            if (chipsConfig.CheckMaxBetsShowDialog(betPlaces.FirstOrDefault(x => x.connections[0] == 17))) return;
            if (GetCountOfLastBets() == 0) return;

            PlayChipsMovingSound(this.history.Count);

            foreach (BetPlace betPlace in betPlaces)
            {
                foreach (var bet in betPlace.lastbets)
                {
                    AddPlayerBet(betPlace, bet);
                }
            }
        }

        public int GetCountOfLastBets()
        {
            var betCount = 0;
            foreach (BetPlace betPlace in betPlaces)
            {
                betCount += betPlace.lastbets.Count;
            }
            return betCount;
        }

        public int GetCountOfBets()
        {
            var betCount = 0;
            foreach (BetPlace betPlace in betPlaces)
            {
                betCount += betPlace.bets.Count;
            }
            return betCount;
        }

        /// <summary>
        /// 1 plays the single sound. Any count below 10, including 0, plays the few sound. 10 or
        /// more plays the lot sound.
        /// </summary>
        public void PlayChipsMovingSound(int chipsCount)
        {
            if(chipsCount == 1)
            {
                SoundManager.PlaySFX(SoundModel.Instance.rouleteSounds.chipsMovingOne);
            }
            else if (chipsCount < 10)
            {
                SoundManager.PlaySFX(SoundModel.Instance.rouleteSounds.chipsMovingFew);
            }
            else if (chipsCount >= 10)
            {
                SoundManager.PlaySFX(SoundModel.Instance.rouleteSounds.chipsMovingLot);
            }
        }

        /// <summary>
        /// Records are matched to places by comparing connections element by element; records with
        /// no matching place are skipped. Matching places get the values appended to their
        /// lastbets, after the minimum-bet adjustment in BetPlace.
        /// </summary>
        public void LoadLocalStorageSaveBetsHistory(string saveLoadLastBetsId)
        {
            this.localStorageSaveLoadLastBetsId = saveLoadLastBetsId;
            this.localStorageSaveBets = LocalStorage.Load<List<LocalStorageSaveBetsHistory>>(saveLoadLastBetsId);

            if (this.localStorageSaveBets != null)
            {
                foreach (var localBet in this.localStorageSaveBets)
                {
                    var place = this.betPlaces.FirstOrDefault(x => x.connections.SequenceEqual(localBet.connections));
                    if(place != null)
                    {
                        place.SaveLoadLocalStorageLastBets(localBet.lastbets);
                    }
                }
            }
        }
        
        [System.Serializable]
        public class LocalStorageSaveBetsHistory
        {
            public List<int> connections;
            public List<long> lastbets;

            public LocalStorageSaveBetsHistory(List<int> connections, List<long> bets)
            {
                this.connections = connections;
                this.lastbets = bets;
            }
        }
    }
}
