/*
 * Drives a slot level on top of LevelEngine, built from three ValecScript columns with three
 * visible symbols each. A spin starts all three columns turning and stops them 0.2 s apart. When
 * Valec3 reports it has finished, CalculateWin checks every entry of Lines against the visible
 * symbols and prices each all-equal line with a per-symbol multiplier, and ShowWinCombinations
 * then plays those lines one after another before the win is collected. The outcome is chosen in
 * ProcessWin, which picks a win prototype, lets test overrides and a tutorial boost replace it,
 * and hands its nine symbols to SetLastItems. The shared _prewRandomType field links every random
 * symbol fill, and the button methods are editor tools that generate boards, browse stored
 * prototypes and simulate long runs of spins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.cloudData.editableData;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.game.common;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.Main.src.game.engines.angel
{
    /// <summary>
    /// Cylinders order matters: index j in Cylinders is matched to Path[j] of each line in the
    /// generators, so Valec1, Valec2 and Valec3 are positions 0, 1 and 2 of every line.
    /// </summary>
    public class AngelEngine : LevelEngine
    {
        /// <summary>
        /// Valec1 is read at Path[0], Valec2 at Path[1] and Valec3 at Path[2] of a line. The spin
        /// is treated as finished only when Valec3 signals that its rotation is done.
        /// </summary>
        public ValecScript Valec1;
        public ValecScript Valec2;
        public ValecScript Valec3;
        private const int _itemWidth = 190;
        /// <summary>
        /// Item height passed to every ValecScript.Init call in InitValce.
        /// </summary>
        private const int _itemHeight = 117;
        public AngelJackpotComponentScript AngelJackpotComponent;
        public AngelLineCounter AngelLineCounterComponent;
        public AngelLineAnimator AngelLineAnimator;
        public Main.src.app.components.AnimationBasic IntroCloud;
        /// <summary>
        /// Winning lines of the last evaluation. CalculateWin and the debug tools replace it with a
        /// new list, and the highlight, animation and clear methods read it, so it holds until the
        /// next evaluation.
        /// </summary>
        public List<AngelWinLineVo> _vyherneKombinacie = new List<AngelWinLineVo>();
        /// <summary>
        /// Seconds between the start of one line's win animation and the start of the next in
        /// ShowWinCombinations.
        /// </summary>
        public float WIN_ANIM_ROZOSTUP = 3.4f;
        /// <summary>
        /// Default chance, in percent out of 100, that GetRandomSelectedType draws a fresh symbol
        /// instead of repeating the previous one.
        /// </summary>
        private const int TYPE_GENERATION_TRESHOLD_DEFAULT = 90;
        /// <summary>
        /// Last symbol produced by GetRandomSelectedType. Every fill shares it, so the first symbol
        /// of one column can repeat the last symbol of the column filled before it. The debug fills
        /// reseed it with a random symbol first.
        /// </summary>
        private int _prewRandomType = 1;
        /// <summary>
        /// Number of non-winning boards VygenerujNevyherneOtoce builds per press.
        /// </summary>
        public int GeneratorPocet = 1;
        /// <summary>
        /// Index into the stored WinPrototypes list used by ZobrazVyhruNaIndexe. The NEXT and PREW
        /// tools wrap it around the ends of that list.
        /// </summary>
        public int ZobrazVyhruIndex = 0;
        /// <summary>
        /// Number of independent runs VelkyTestOtacavosti2 performs.
        /// </summary>
        public int POCET_POKUSOV_TESTU = 10;
        /// <summary>
        /// Coins each VelkyTestOtacavosti2 run starts with. The same amount is added again whenever
        /// the balance drops below Bet.
        /// </summary>
        public int POCIATOCNE_COINS_TESTU = 50000000;
        /// <summary>
        /// Cylinders is filled before base.Init() runs, so it already holds all three columns
        /// during the base initialisation. The jackpot and line counter components are initialised
        /// next, and the top and bottom bars get no skin. The intro plays only when GetSessionOpens
        /// returns exactly 1 for this slot.
        /// </summary>
        public override void Init()
        {
            Cylinders = new List<ValecScript> { Valec1, Valec2, Valec3 };
            base.Init();
            AngelJackpotComponent.Init();
            AngelLineCounterComponent.Init();
            ListaTopScript.Instace.SetSkinNone();
            ListaBot.SetSkinNone();
            if (ProfileHelper.GetSessionOpens(SlotsDefinitions.SlotDefAngel) == 1)
            {
                // Moving it to the last sibling draws it above the other UI under the same parent,
                // before it starts playing.
                IntroCloud.transform.SetAsLastSibling();
                IntroCloud.gameObject.SetActive(true);
                IntroCloud.PlayOnIndex(0);
            }

            // The soundtrack starts looping here; GetSoundtrack returns the same clip.
            SoundManager.Play(SoundModel.Instance.Soundtrack.SoundtrackHeaven, true, 1.5f);
        }

        /// <summary>
        /// One button serves four states, checked in this order. While a win is being counted, it
        /// may call RefreshTimeScale. While the columns spin, it may call RefreshTimeScale. After a
        /// win, it replays the bottom bar's win animation. Only when the engine is idle does it
        /// start a new spin. The base call runs first in every case, and nothing more happens when
        /// the spin button is not interactable.
        /// </summary>
        public override void SpinButtonClick()
        {
            base.SpinButtonClick();

            if (!ListaBot.SpinButtonScript.SpinButton.interactable)
                return;

            if (IsCountingWin)
            {
                if (WinAnimationSequence != null)
                {
                    // Elapsed(true) includes loops. RefreshTimeScale is called only after at least
                    // 0.21 s of the win animation has played, so a press right at its start is
                    // ignored.
                    var elapsed = WinAnimationSequence.Elapsed(true);
                    if (elapsed >= 0.21f)
                    {
                        RefreshTimeScale();
                    }
                }
                return;
            }

            if (IsSpinning)
            {
                // RefreshTimeScale is called only while the stop sequence still has time left. A
                // press after its last callback at 1.0 s does nothing.
                if (SpinSequence.Elapsed(true) < SpinSequence.Duration(true))
                {
                    RefreshTimeScale();
                    return;
                }
                return;
            }

            if (IsWin)
            {
                ListaBot.ShowWinAnimation();
                return;
            }

            Spin();
        }

        /// <summary>
        /// When base.Spin returns false, nothing here runs. Otherwise the bet is reported to the
        /// jackpot component, the columns start turning, and a DOTween sequence stops them one by
        /// one. The sequence is kept in SpinSequence so that SpinButtonClick can check its
        /// progress.
        /// </summary>
        public override bool Spin()
        {
            if (!base.Spin())
                return false;

            AngelJackpotComponent.ReportSpin(Bet);

            RefreshButtons();

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.SpinButton);

            // All three columns get the same speed value.
            int speedChange = 14;
            Valec1.Rotate(speedChange);
            Valec2.Rotate(speedChange);
            Valec3.Rotate(speedChange);

            // Stop times accumulate: Valec1 stops at 0.6 s, Valec2 at 0.8 s and Valec3 at 1.0 s.
            // Valec3 is stopped last because its finish signal is what starts the win evaluation.
            float delayTime = 0f;

            // SetId(TweensId) tags the sequence with the engine's tween id.
            SpinSequence = DOTween.Sequence().SetId(TweensId);
            delayTime += 0.6f;
            SpinSequence.InsertCallback(delayTime, delegate { Valec1.Stop(); });
            delayTime += 0.2f;
            SpinSequence.InsertCallback(delayTime, delegate { Valec2.Stop(); });
            delayTime += 0.2f;
            SpinSequence.InsertCallback(delayTime, delegate { Valec3.Stop(); });
            return true;
        }

        /// <summary>
        /// Listener for the SignalRotationFinished of every column. Each column is passed on to
        /// OnValecSpinComplete, but only the signal from Valec3 ends the spin.
        /// </summary>
        private void SpinValecSequenceComplete(ValecScript valec)
        {
            OnValecSpinComplete(valec);
            if (valec == Valec3)
                OnSpinComplete();
        }

        /// <summary>
        /// RefreshTimeScale(false) runs before the win is calculated. IsSpinning is cleared only
        /// after CalculateWin, so anything CalculateWin triggers still sees a running spin. The
        /// buttons are refreshed last, with the new state.
        /// </summary>
        private void OnSpinComplete()
        {
            RefreshTimeScale(false);
            CalculateWin();
            IsSpinning = false;

            RefreshButtons();
        }

        /// <summary>
        /// Every column gets the same item prefab path, item height and count of 3. isGeneratorMode
        /// is passed through from the debug generators. The two listeners are attached on every
        /// call.
        /// </summary>
        protected override void InitValce(bool isGeneratorMode = false)
        {
            Valec1.Init("ValecItems/AngelValecItem", _itemHeight, 3, false, isGeneratorMode);
            Valec2.Init("ValecItems/AngelValecItem", _itemHeight, 3, false, isGeneratorMode);
            Valec3.Init("ValecItems/AngelValecItem", _itemHeight, 3, false, isGeneratorMode);

            foreach (var valec in Cylinders)
            {
                valec.SignalRotationFinished.AddListener(SpinValecSequenceComplete);
                valec.SignalValecItemClick.AddListener(SignalValecItemClick);
            }
        }

        /// <summary>
        /// Clicking an item moves it to the symbol that AngelSymbols.GetNextSymbol returns for its
        /// current type, so a board can be edited by hand.
        /// </summary>
        private void SignalValecItemClick(IValecItemScript valecItem)
        {
            valecItem.SetType(AngelSymbols.GetNextSymbol(valecItem._type));
        }

        /// <summary>
        /// Gives each column a fresh strip of 40 random symbols, then three random symbols per
        /// column through SetLastItems. ProcessWin calls this first and then replaces the last
        /// items with a prototype's symbols when it has one with at least nine symbols. The random
        /// last items stay only when no such prototype is found.
        /// </summary>
        protected override void NaplnValce()
        {
            var valecSymbols = new List<int>();
            // With 90, about 90 of 100 draws pick a fresh symbol from 1 to 8.
            // GetRandomSelectedType shows the repeat rate that results.
            var pravdepodobnostZmeny = 90;
            int numberOfSimbols = 40;

            for (int i = 0; i < numberOfSimbols; i++)
            {
                valecSymbols.Add(GetRandomSelectedType(valecSymbols, pravdepodobnostZmeny));
            }
            Valec1._rotateItemsTypes = valecSymbols;

            valecSymbols = new List<int>();
            for (int i = 0; i < numberOfSimbols; i++)
            {
                valecSymbols.Add(GetRandomSelectedType(valecSymbols, pravdepodobnostZmeny));
            }
            Valec2._rotateItemsTypes = valecSymbols;



            valecSymbols = new List<int>();
            for (int i = 0; i < numberOfSimbols; i++)
            {
                valecSymbols.Add(GetRandomSelectedType(valecSymbols, pravdepodobnostZmeny));
            }
            Valec3._rotateItemsTypes = valecSymbols;



            // Three symbols per column, filled the same way as the strips.
            var lastSymbols = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                lastSymbols.Add(GetRandomSelectedType(lastSymbols, pravdepodobnostZmeny));
            }

            Valec1.SetLastItems(lastSymbols);

            lastSymbols = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                lastSymbols.Add(GetRandomSelectedType(lastSymbols, pravdepodobnostZmeny));
            }

            Valec2.SetLastItems(lastSymbols);

            lastSymbols = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                lastSymbols.Add(GetRandomSelectedType(lastSymbols, pravdepodobnostZmeny));
            }

            Valec3.SetLastItems(lastSymbols);
        }

        /// <summary>
        /// Picks the outcome in layers, and each later layer overrides the earlier ones. The base
        /// is the BrainScript prototype for the current bet, coins and level.
        /// LevelEngineBoss.WinPrototype replaces it if set. A feature-game prototype replaces that
        /// when TestZadelFeatureGame is on. A prototype for _testNasobok replaces that when
        /// TestZadelNasobok is on. A tutorial boost for early spins comes last. The surviving
        /// prototype, if it has at least nine symbols, becomes the last items of the three columns.
        /// </summary>
        public override void ProcessWin()
        {
            // The session is recounted and fresh random strips are set before any prototype is
            // chosen, so the columns have symbols even when no prototype is used.
            RideHelper.RecountGameSessionBeforeSpin();
            NaplnValce();

            var winPrototypeVo = BrainScript.Instance.GetWinPrototypeBeforeSpin(
                Bet,
                WinPrototypesPath.AngelSlot,
                ProfileHelper.GetSoftCurrency(),
                ProfileHelper.GetPlayerLevel());


            if (LevelEngineBoss.Instance.WinPrototype != null)
            {
                winPrototypeVo = LevelEngineBoss.Instance.WinPrototype;
            }

            if (LevelEngineBoss.Instance.TestZadelFeatureGame)
            {
                winPrototypeVo = BrainScript.Instance.GetFeatureGamePrototypeByLevelPrefabId(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
            }

            if (LevelEngineBoss.Instance.TestZadelNasobok)
            {
                float nasobok = LevelEngineBoss.Instance._testNasobok;

                var wantedMuliplieras = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SlotStettings.WantedMulitpliers;

                // IndexOf checks that the requested multiplier is configured for this slot. When
                // it is not, the first configured value is used instead, and the configured list
                // is logged, joined with semicolons.
                int index = wantedMuliplieras.IndexOf(nasobok);
                if (index == -1)
                {
                    nasobok = wantedMuliplieras[0];
                    string hodnoty = String.Join(";", wantedMuliplieras.Select(x => x.ToString()).ToArray());
                    Debug.LogError(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId + " nema taky nasoobok definovany! su definovane tieto:" + hodnoty);
                }
                winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(nasobok, WinPrototypesPath.AngelSlot);
            }

            // The tutorial boost applies only while this slot's spin count is below
            // ANGEL_SLOT_TUTORIAL_SPINS and the boost has been used fewer than
            // ANGEL_SLOT_TUTORIAL_LIMIT_COUNT times.
            if (ProfileHelper.GetSlotsStats(SlotsDefinitions.SlotDefAngel).Spins < AllDefinitions.AngelSlot.ANGEL_SLOT_TUTORIAL_SPINS &&
                GameModel.Instance._GameState.AngelSlotTutorialHelpCount < AllDefinitions.AngelSlot.ANGEL_SLOT_TUTORIAL_LIMIT_COUNT)
            {
                // Counts the whole bets the balance covers; the cast truncates. For example, 450
                // coins at Bet 100 gives 4.
                int amountOfMaxBets = (int)(ProfileHelper.GetSoftCurrency() / Bet);

                float randomChance = UnityEngine.Random.value;

                float chanceToPickGuaranteeWin = 0;
                int winningMultiplier = 0;

                // The fewer bets left, the higher the chance of a boosted win: 1 bet or less gives
                // 100%, 2 bets 80%, 3 bets 60%, 4 bets 40% and 5 bets 20%. With more than 5 bets
                // the chance stays 0. Random.value can return 0, so the branch is then taken only
                // when it returns exactly 0.
                if (amountOfMaxBets <= 1)
                {
                    chanceToPickGuaranteeWin = 1.0f;
                }
                else if (amountOfMaxBets <= 2)
                {
                    chanceToPickGuaranteeWin = 0.8f;
                }
                else if (amountOfMaxBets <= 3)
                {
                    chanceToPickGuaranteeWin = 0.6f;
                }
                else if (amountOfMaxBets <= 4)
                {
                    chanceToPickGuaranteeWin = 0.4f;
                }
                else if (amountOfMaxBets <= 5)
                {
                    chanceToPickGuaranteeWin = 0.2f;
                }

                if (randomChance <= chanceToPickGuaranteeWin)
                {
                    // Measures the balance in units of MinBet and combines it with the spin count
                    // as a distance: howStillNeed = sqrt((4 * credits)^2 + spins^2). For example,
                    // 1,000 coins at MinBet 100 gives 10 credits, and 4 * 10 = 40. With 30 spins,
                    // sqrt(1600 + 900) = 50, which is below 100 and selects multiplier 50.
                    float currentCredits = (float)ProfileHelper.GetSoftCurrency() / ProfileHelper.BetInfo.MinBet;
                    float howStillNeed = Mathf.Sqrt(Mathf.Pow(4.0f * currentCredits, 2) + Mathf.Pow(ProfileHelper.GetSlotsStats(SlotsDefinitions.SlotDefAngel).Spins, 2));
                    // The thresholds are strict. For example, credits 40 with 120 spins gives
                    // sqrt(25600 + 14400) = 200, which is not below 200 and so selects multiplier
                    // 6. Any value from 100 up to just below 200 selects 24.
                    if (howStillNeed < 100)
                    {
                        winningMultiplier = 50;
                    }
                    else if (howStillNeed < 200)
                    {
                        winningMultiplier = 24;
                    }
                    else
                    {
                        winningMultiplier = 6;
                    }

                    // The boost is used only if its multiplier is one of this slot's
                    // WantedMulitpliers. Only then is the help counter increased and the game
                    // state saved. A multiplier that is not configured keeps the earlier prototype
                    // and does not use up a boost.
                    var wantedMuliplieras = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SlotStettings.WantedMulitpliers;

                    var containsMultiplier = wantedMuliplieras.IndexOf(winningMultiplier);

                    if (winningMultiplier > 0 && containsMultiplier != -1)
                    {
                        winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(winningMultiplier, WinPrototypesPath.AngelSlot);
                        GameModel.Instance._GameState.AngelSlotTutorialHelpCount++;
                        GameModel.Instance.Save();
                    }
                }
            }


            // Symbols are read in groups of three: 0–2 go to Valec1, 3–5 to Valec2 and 6–8 to
            // Valec3. A null prototype, or one with fewer than nine symbols, leaves the random
            // last items from NaplnValce and LastPrototype unchanged.
            if (winPrototypeVo != null && winPrototypeVo.SymbolTypes.Count >= 9)
            {
                Valec1.SetLastItems(winPrototypeVo.SymbolTypes.GetRange(0, 3).ToList());
                Valec2.SetLastItems(winPrototypeVo.SymbolTypes.GetRange(3, 3).ToList());
                Valec3.SetLastItems(winPrototypeVo.SymbolTypes.GetRange(6, 3).ToList());
                LastPrototype = winPrototypeVo;
            }
        }

        /// <summary>
        /// Returns the previous symbol unless a roll of 0–99 falls below pravdepodobnostZmeny. In
        /// that case a fresh symbol from 1 to 8 is drawn, and that draw can also match the previous
        /// symbol. At 90, the chance of a repeat is 10% + 90% × 1/8 = 21.25%. The result is stored
        /// as the new previous symbol.
        /// </summary>
        private int GetRandomSelectedType(List<int> valecSymbols, int pravdepodobnostZmeny = TYPE_GENERATION_TRESHOLD_DEFAULT)
        {
            int typ = _prewRandomType;
            if (Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                typ = GetRandomType();
            }

            _prewRandomType = typ;
            return typ;
        }

        /// <summary>
        /// Random.Range with int arguments excludes the upper bound, so this returns 1 to 8, the
        /// symbol types priced in CountBetMultiplierInWinline.
        /// </summary>
        private int GetRandomType()
        {
            return Random.Range(1, 9);
        }

        /// <summary>
        /// Returns 1 to 4, the symbols that pay multipliers 1 to 4.
        /// </summary>
        private int GetRandomLowType()
        {
            return Random.Range(1, 5);
        }

        /// <summary>
        /// Finds the winning lines, prices them and sums the result; the totals must be set before
        /// base.CalculateWin runs. Each line adds Bet × its multiplier, cut to a whole number. With
        /// Bet 30, a symbol 1 line and a symbol 6 line give 30 + 240 = 270 coins and a
        /// TotalWinMultiplier of 9. IsCountingWin is set first and is cleared in
        /// ShowWinCombinationsComplete.
        /// </summary>
        protected override void CalculateWin()
        {
            IsCountingWin = true;
            _vyherneKombinacie = new List<AngelWinLineVo>();

            SpocitajLines();
            FixAndRecountMultipliers();


            TotalWin = 0;
            TotalWinMultiplier = 0;
            foreach (var winline in _vyherneKombinacie)
            {
                TotalWin += (long)(Bet * winline._betWinMultiplier);
                TotalWinMultiplier += winline._betWinMultiplier;
            }


            IsWin = TotalWin > 0;
            base.CalculateWin();
        }

        /// <summary>
        /// Every item of every winning line gets the big flare and the corner animation. An item
        /// shared by two lines is animated once per line.
        /// </summary>
        protected override void ShowBigWinAnimationsOnItems()
        {
            foreach (var winline in _vyherneKombinacie)
            {
                foreach (var item in winline._items)
                {
                    item.AnimateBigFlare();
                    item.AnimateCorner();
                }
            }
        }

        /// <summary>
        /// Adds the whole TotalWin to CurrentWin at once, then plays the line-by-line animation.
        /// AnimateWinLine adds per-line amounts only when WinPopupType is null. If an auto spin was
        /// waiting, it is switched on here and the spin button is set to the active auto-play
        /// state.
        /// </summary>
        public override void BigWinComplete()
        {
            CurrentWin += TotalWin;
            ListaBot.RefreshWin();
            IsCountingWin = true;
            ShowWinCombinations();
            PrepareRiskButton();

            if (IsWaitingToStartAutoSpin)
            {
                IsWaitingToStartAutoSpin = false;
                IsAutoSpin = true;
                ListaBot.SpinButtonScript.SetState(SpinButtonState.AutoPlayActive);
                RefreshTimeScale(false);
            }
        }

        /// <summary>
        /// A line wins only when all three of its positions show the same symbol. Path values are
        /// offset by one into _valecItems because the generators write the three positions at
        /// indices 1 to 3. The line's index in Lines is stored so that its colour, counter and
        /// animation can be found later.
        /// </summary>
        private void SpocitajLines()
        {
            for (var index = 0; index < Lines.Count; index++)
            {
                var s1 = Valec1._valecItems[Lines[index].Path[0] + 1].Item.GetComponent<AngelValecItemScript>();
                var s2 = Valec2._valecItems[Lines[index].Path[1] + 1].Item.GetComponent<AngelValecItemScript>();
                var s3 = Valec3._valecItems[Lines[index].Path[2] + 1].Item.GetComponent<AngelValecItemScript>();

                var winline = new AngelWinLineVo();

                // The symbol at the first position is the reference. The first comparison always
                // holds, so the test comes down to s2 and s3 matching s1.
                winline._symbolType = s1._type;

                if ((s1._type == winline._symbolType)
                    && (s2._type == winline._symbolType)
                    && (s3._type == winline._symbolType))
                {
                    winline._lineNumber = index;
                    winline._items.Add(s1);
                    winline._items.Add(s2);
                    winline._items.Add(s3);
                    _vyherneKombinacie.Add(winline);
                }
            }
        }

        private void FixAndRecountMultipliers()
        {
            foreach (var winline in _vyherneKombinacie)
            {
                CountBetMultiplierInWinline(winline);
            }
        }

        /// <summary>
        /// Fixed pay table by symbol: symbols 1 to 5 pay their own number, 6 pays 8, 7 pays 12 and
        /// 8 pays 25 times the bet. Any other type leaves the multiplier at 0, so its line adds
        /// nothing to TotalWin.
        /// </summary>
        private void CountBetMultiplierInWinline(AngelWinLineVo winline)
        {
            float tempMultip = 0;
            switch (winline._symbolType)
            {
                case 1:
                    tempMultip = 1f;
                    break;
                case 2:
                    tempMultip = 2f;
                    break;
                case 3:
                    tempMultip = 3f;
                    break;
                case 4:
                    tempMultip = 4f;
                    break;
                case 5:
                    tempMultip = 5f;
                    break;
                case 6:
                    tempMultip = 8f;
                    break;
                case 7:
                    tempMultip = 12f;
                    break;
                case 8:
                    tempMultip = 25f;
                    break;
            }



            winline._betWinMultiplier = tempMultip;
        }

        /// <summary>
        /// Highlights the items first, then schedules one callback per winning line. The first
        /// callback runs at 0.2 s and each next one WIN_ANIM_ROZOSTUP later. Completion comes 0.1 s
        /// after the slot that follows the last line. With two lines, the callbacks run at 0.2 s
        /// and 3.6 s and completion at 7.1 s. With no lines, completion comes at 0.3 s.
        /// </summary>
        protected override void ShowWinCombinations()
        {
            HighlightWinItems();

            WinAnimationSequence = DOTween.Sequence().SetId(TweensId);
            float time = 0.2f;
            for (int a = 0; a < _vyherneKombinacie.Count; a++)
            {
                // Captures a copy of the loop variable, so each callback animates its own line and
                // not the value the counter has when the callbacks run.
                int lineOrder = a;
                WinAnimationSequence.InsertCallback(time, delegate
                {
                    AnimateWinLine(lineOrder);
                });
                time += WIN_ANIM_ROZOSTUP;
            }

            time += 0.1f;

            WinAnimationSequence.InsertCallback(time, delegate
            {
                ShowWinCombinationsComplete(false);
            });
        }

        /// <summary>
        /// With no winning lines, nothing is dimmed. Otherwise every item in every column is
        /// disabled, then the items on winning lines are enabled again so that only they stand out.
        /// </summary>
        private void HighlightWinItems()
        {
            bool atLeastOne = _vyherneKombinacie.Count > 0;

            if (atLeastOne == false)
                return;

            foreach (var valec in Cylinders)
            {
                foreach (var item in valec._valecItems)
                {
                    var angelItem = item.Item.GetComponent<AngelValecItemScript>();
                    angelItem.SetIsDisabled(true);
                }
            }

            for (int a = 0; a < _vyherneKombinacie.Count; a++)
            {
                foreach (var item in _vyherneKombinacie[a]._items)
                {
                    item.SetIsDisabled(false);
                }
            }
        }

        /// <summary>
        /// Stops all earlier line animations first, so only this line plays. Each item gets its
        /// position in the line and the line colour, with yellow as the fallback when _lineNumber
        /// is negative. For a real line, the line animator and the line counter run. While a win is
        /// counted without a popup, the line's Bet × multiplier is added to CurrentWin, so the
        /// shown win grows line by line.
        /// </summary>
        private void AnimateWinLine(int lineOrder, float animTime = 0.4f)
        {
            ClearWinlines();

            var winline = _vyherneKombinacie[lineOrder];

            for (int a = 0; a < winline._items.Count; a++)
            {
                var color = Color.yellow;
                if (winline._lineNumber >= 0)
                {
                    color = Lines[winline._lineNumber].Color;
                }
                winline._items[a].Animate(winline._symbolType, a, winline._items.Count, color, lineOrder, winline._lineNumber);
            }

            if (winline._lineNumber != -1)
            {
                this.AngelLineAnimator.AnimateLine(winline._lineNumber, AngelLineCounterComponent.GetPosition(winline._symbolType, winline._lineNumber), 1.5f);
                AngelLineCounterComponent.CollectLine(winline._symbolType, winline._lineNumber, 1f);
            }
            

            if (IsCountingWin && WinPopupType == null)
            {
                CurrentWin += (long)(Bet * winline._betWinMultiplier);
                ListaBot.RefreshWin();

                if (TotalWinMultiplier > 0)
                {
                    // The bottom bar animation gets this line's order, the line count and the
                    // summed multiplier. It is skipped when the total multiplier is 0.
                    ListaBot.AnimationWinPlay(lineOrder, _vyherneKombinacie.Count, TotalWinMultiplier);
                }
            }
        }

        /// <summary>
        /// Collection goes through the jackpot component. The public CollectniPlneLajnyComplete
        /// below chooses between the jackpot path and the ordinary completion.
        /// </summary>
        protected override void CollectWin()
        {
            AngelJackpotComponent.CollectniPlneLajny();
        }

        /// <summary>
        /// If the jackpot can be collected, it is collected and auto spin is stopped;
        /// JackpotWinComplete then runs CollectWinComplete. Otherwise CollectWinComplete runs
        /// directly.
        /// </summary>
        public void CollectniPlneLajnyComplete()
        {
            if (AngelJackpotComponent.CanCollectJackpot())
            {
                AngelJackpotComponent.CollectJackpot();
                StopAutoSpin();
            }
            else
            {
                CollectWinComplete();
            }
        }

        /// <summary>
        /// Finishes the win as usual, then closes all popups and returns to the main menu screen.
        /// </summary>
        public override void JackpotWinComplete(long winCredits, int winFreeSpins)
        {
            CollectWinComplete();
            ScreenHolder.Instance.CloseAllPopups();
            ScreenHolder.Instance.ShowScreen<MainMenuScreenView>();
        }

        /// <summary>
        /// Puts the engine back into the ready state: no win pending, the bet buttons enabled where
        /// possible, and the spin button interactable. The button shows the active auto-play state
        /// when auto spin is on or waiting. With auto spin on, the next spin starts at once through
        /// SpinButtonClick.
        /// </summary>
        public void CollectWinComplete()
        {
            IsWin = false;
            ListaBot.SetBetPlusButtonInteractableIfPossible(true);
            ListaBot.SetBetminusButtonInteractableIfPossible(true);
            ListaBot.SpinButtonScript.SpinButton.interactable = true;
            RefreshButtons();
            if (IsAutoSpin || IsWaitingToStartAutoSpin)
            {
                ListaBot.SpinButtonScript.SetState(SpinButtonState.AutoPlayActive);
            }
            else
            {
                ListaBot.SpinButtonScript.SetState(SpinButtonState.AutoplayNotActive);
            }

            if (IsAutoSpin)
                SpinButtonClick();
        }

        /// <summary>
        /// Ends the win presentation. A TotalWinMultiplier of 66 or more is passed as both leading
        /// flags to AfterEverySpinActions. IsCountingWin is cleared before
        /// ZobrazVyherneKombinacieFinalClear, so that call re-enables every item. Auto spin
        /// continues only when the sequence ran to its end; if it was killed, no spin is started
        /// here.
        /// </summary>
        protected override void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false)
        {
            base.ShowWinCombinationsComplete(winAnimationSequenceWasKilled);
            WinAnimationSequence = null;
            ListaBot.AnimationWinStop();
            AfterEverySpinActions(TotalWinMultiplier >= 66f, TotalWinMultiplier >= 66f, winAnimationSequenceWasKilled);
            // Offers the risk choice only for a win shown without a popup: the sound plays on the
            // risk button and the button is set to blink.
            if (IsWin && WinPopupType == null)
            {
                SoundManager.PlaySFX(ListaBot.RiskButton.gameObject, SoundModel.Instance.SlotRiskGame.CollectOrGamble, true);
                ListaBot.RiskButton.CanBlink = true;
            }

            IsCountingWin = false;
            RefreshTimeScale(false);
            ZobrazVyherneKombinacieFinalClear();

            if (IsAutoSpin && !winAnimationSequenceWasKilled)
            {
                SpinButtonClick();
            }
        }

        /// <summary>
        /// Stops the line animations and sets the disabled state of the first five items in each
        /// column to IsCountingWin. Called from ShowWinCombinationsComplete, that value is false,
        /// so all items become enabled.
        /// </summary>
        private void ZobrazVyherneKombinacieFinalClear()
        {
            ClearWinlines();
            foreach (var valec in Cylinders)
            {
                for (int i = 0; i < 5; i++)
                {
                    valec._valecItems[i].Item.GetComponent<AngelValecItemScript>().SetIsDisabled(IsCountingWin);
                }
            }
        }

        /// <summary>
        /// Stops the animation on every item of every winning line, then clears the drawn lines.
        /// </summary>
        private void ClearWinlines()
        {
            foreach (var v in _vyherneKombinacie)
            {
                foreach (var i in v._items)
                {
                    i.StopAnimation();
                }
            }

            HighlightLine.ClearLines();
        }

        /// <summary>
        /// Shows no level-up popup while any symbol has exactly five collected lines; otherwise the
        /// base decides.
        /// </summary>
        protected override bool TryShowLevelUp()
        {

            if (UserModel.Instance.UserProfileVo.AngelCollectedLines.Any(x => x.CollectedLines.Count == 5))
            {
                return false;
            }

            return base.TryShowLevelUp();
        }

        /// <summary>
        /// The full piggy bank popup follows the same rule.
        /// </summary>
        protected override bool TryShowPiggyBankFull()
        {
            if (UserModel.Instance.UserProfileVo.AngelCollectedLines.Any(x => x.CollectedLines.Count == 5))
            {
                return false;
            }
            return base.TryShowPiggyBankFull();
        }

        //DEBUG ZONA
        #region TYPE GENERATOR
        [ShowAsButton]
        public void VygenerujNahodnuVyhru()
        {
            // Builds a random board (index -1 uses no stored prototype), rebuilds the columns in
            // generator mode and logs the board's win.
            NaplnValceDebug(-1);
            InitValce(true);
            LogniInformacieOVyhre();
        }

        [ShowAsButton]
        public void UltimateGenerator()
        {
            // Builds a batch of boards in a fixed order: single lines, pairs of lines and full
            // boards for each symbol. The second argument of each call is its repeat count.
            VygenerujKazduLajnuRazPreSymbol(1, 50);
            VygenerujKazduLajnuRazPreSymbol(2, 40);
            VygenerujKombinacia2LajnPreSymbol(1, 5);

            VygenerujKazduLajnuRazPreSymbol(3, 50);
            VygenerujKazduLajnuRazPreSymbol(4, 40);
            VygenerujKombinacia2LajnPreSymbol(2, 5);

            VygenerujPlnkuPreSymbol(1, 50);
            VygenerujKazduLajnuRazPreSymbol(5, 50);
            VygenerujKombinacia2LajnPreSymbol(3, 15);

            VygenerujKazduLajnuRazPreSymbol(6, 40);
            VygenerujKombinacia2LajnPreSymbol(4, 5);

            VygenerujPlnkuPreSymbol(2, 80);
            VygenerujKombinacia2LajnPreSymbol(5, 10);

            VygenerujKazduLajnuRazPreSymbol(7, 50);
            VygenerujPlnkuPreSymbol(3, 1);
            VygenerujKombinacia2LajnPreSymbol(6, 15);

            VygenerujPlnkuPreSymbol(4, 1);
            VygenerujKombinacia2LajnPreSymbol(7, 15);

            VygenerujPlnkuPreSymbol(5, 50);
            VygenerujKazduLajnuRazPreSymbol(8, 50);
            VygenerujPlnkuPreSymbol(6, 1);
            VygenerujKombinacia2LajnPreSymbol(8, 15);

            VygenerujPlnkuPreSymbol(7, 1);
            VygenerujPlnkuPreSymbol(8, 1);

            // Sorting runs once, after all boards are built.
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier(WinPrototypesPath.AngelSlot);
        }

        [ShowAsButton]
        public void VygenerujNevyherneOtoce()
        {
            // Each pass builds a board whose excluded symbols and equal triples have been stepped
            // away, and does this GeneratorPocet times.
            for (int i = 0; i < GeneratorPocet; i++)
            {
                NaplnValceDebugNevyhra(false, false);
                InitValce(true);
            }
        }

        /// <summary>
        /// For each repetition and each line, builds a non-winning board that avoids symbolType,
        /// then writes symbolType along that line's path. Lines after index 2 also protect
        /// positions 3 and 5 of the board through pozorNaSikmace. With L lines and n repetitions,
        /// this builds L × n boards.
        /// </summary>
        private void VygenerujKazduLajnuRazPreSymbol(int symbolType, int pocetOpakovaniGenerovania = 1)
        {
            for (int pocet = 0; pocet < pocetOpakovaniGenerovania; pocet++)
            {
                for (int lineNumber = 0; lineNumber < Lines.Count; lineNumber++)
                {
                    NaplnValceDebugNevyhra(lineNumber > 2, false, new List<int>() { symbolType });
                    for (int j = 0; j < Lines[lineNumber].Path.Count; j++)
                    {
                        // Path positions are offset by one, matching the indices 1 to 3 that
                        // NaplnValceDebugNevyhra fills and SpocitajLines reads.
                        Cylinders[j]._rotateItemsTypes[Lines[lineNumber].Path[j] + 1] = symbolType;
                    }

                    InitValce(true);
                }
            }
        }

        /// <summary>
        /// Works like the single-line generator but for every ordered pair of different lines, so
        /// each pair is built twice, as (a, b) and (b, a). With L lines that gives L × (L − 1)
        /// boards per repetition, for example 20 for five lines. generujemViacLajn is true, so
        /// positions 5 to 8 also avoid the symbol.
        /// </summary>
        private void VygenerujKombinacia2LajnPreSymbol(int symbolType, int pocetOpakovaniGenerovania = 1)
        {
            for (int pocet = 0; pocet < pocetOpakovaniGenerovania; pocet++)
            {
                for (int lineNumber = 0; lineNumber < Lines.Count; lineNumber++)
                {
                    for (int lineNumber2 = 0; lineNumber2 < Lines.Count; lineNumber2++)
                    {
                        if (lineNumber == lineNumber2)
                            continue;

                        NaplnValceDebugNevyhra(lineNumber > 2, true, new List<int>() { symbolType });
                        for (int j = 0; j < Lines[lineNumber].Path.Count; j++)
                        {
                            Cylinders[j]._rotateItemsTypes[Lines[lineNumber].Path[j] + 1] = symbolType;
                        }

                        for (int j = 0; j < Lines[lineNumber2].Path.Count; j++)
                        {
                            Cylinders[j]._rotateItemsTypes[Lines[lineNumber2].Path[j] + 1] = symbolType;
                        }

                        InitValce(true);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a random board, then sets all nine positions to symbolType, so every line through
        /// them shows that symbol.
        /// </summary>
        private void VygenerujPlnkuPreSymbol(int symbolType, int pocetOpakovaniGenerovania = 1)
        {
            for (int pocet = 0; pocet < pocetOpakovaniGenerovania; pocet++)
            {
                NaplnValceDebug();

                Valec1._rotateItemsTypes[1] = symbolType;
                Valec1._rotateItemsTypes[2] = symbolType;
                Valec1._rotateItemsTypes[3] = symbolType;

                Valec2._rotateItemsTypes[1] = symbolType;
                Valec2._rotateItemsTypes[2] = symbolType;
                Valec2._rotateItemsTypes[3] = symbolType;

                Valec3._rotateItemsTypes[1] = symbolType;
                Valec3._rotateItemsTypes[2] = symbolType;
                Valec3._rotateItemsTypes[3] = symbolType;

                InitValce(true);
            }
        }
        #endregion

        /// <summary>
        /// Builds nine symbols column by column: 0–2 for Valec1, 3–5 for Valec2 and 6–8 for Valec3,
        /// at indices 1 to 3 of each. Listed positions are steered away from nechceneSymboli, equal
        /// triples across the columns are broken up, and the result is written over a random
        /// NaplnValceDebug board. Every correction loop steps with AngelSymbols.GetNextSymbol and
        /// stops after at most 10 steps, so the conditions can still hold when the steps run out.
        /// </summary>
        private void NaplnValceDebugNevyhra(bool pozorNaSikmace = true, bool generujemViacLajn = true, List<int> nechceneSymboli = null)
        {
            if (nechceneSymboli == null)
            {
                nechceneSymboli = new List<int>();
            }

            // Seeds the previous symbol and draws a change chance of 45 to 79 percent for this
            // board.
            _prewRandomType = GetRandomType();
            var pravdepodobnostZmeny = Random.Range(45, 80);

            var list = new List<int>();
            for (int i = 0; i < 9; i++)
            {
                list.Add(GetRandomSelectedType(list, pravdepodobnostZmeny));
            }
            // Positions 0, 1, 2 and 4 are always moved off the excluded symbols.
            int limit = 10;
            while (nechceneSymboli.Contains(list[0]) && limit > 0)
            {
                list[0] = AngelSymbols.GetNextSymbol(list[0]);
                limit--;
                if (limit < 0)
                {
                    Debug.Log("Zacyklil som sa: nevyhra[0] nechceneSymboli ");
                }
            }

            limit = 10;
            while (nechceneSymboli.Contains(list[1]) && limit > 0)
            {
                list[1] = AngelSymbols.GetNextSymbol(list[1]);
                limit--;
                if (limit < 0)
                {
                    Debug.Log("Zacyklil som sa: nevyhra[1] nechceneSymboli ");
                }
            }

            limit = 10;
            while (nechceneSymboli.Contains(list[2]) && limit > 0)
            {
                list[2] = AngelSymbols.GetNextSymbol(list[2]);
                limit--;
                if (limit < 0)
                {
                    Debug.Log("Zacyklil som sa: nevyhra[2] nechceneSymboli ");
                }
            }

            limit = 10;
            while (nechceneSymboli.Contains(list[4]) && limit > 0)
            {
                list[4] = AngelSymbols.GetNextSymbol(list[4]);
                limit--;
                if (limit < 0)
                {
                    Debug.Log("Zacyklil som sa: nevyhra[4] nechceneSymboli ");
                }
            }

            // pozorNaSikmace also covers positions 3 and 5.
            if (pozorNaSikmace)
            {
                limit = 10;
                while (nechceneSymboli.Contains(list[3]) && limit > 0)
                {
                    list[3] = AngelSymbols.GetNextSymbol(list[3]);
                    limit--;
                    if (limit < 0)
                    {
                        Debug.Log("Zacyklil som sa: nevyhra[3] nechceneSymboli ");
                    }
                }

                limit = 10;
                while (nechceneSymboli.Contains(list[5]) && limit > 0)
                {
                    list[5] = AngelSymbols.GetNextSymbol(list[5]);
                    limit--;
                    if (limit < 0)
                    {
                        Debug.Log("Zacyklil som sa: nevyhra[5] nechceneSymboli ");
                    }
                }
            }



            // generujemViacLajn covers positions 5 to 8.
            if (generujemViacLajn)
            {
                for (int i = 5; i < 9; i++)
                {
                    limit = 10;
                    while (nechceneSymboli.Contains(list[i]) && limit > 0)
                    {
                        list[i] = AngelSymbols.GetNextSymbol(list[i]);
                        limit--;

                        if (limit < 0)
                        {
                            Debug.Log("Zacyklil som sa: nevyhra[" + i + "] nechceneSymboli ");
                        }
                    }
                }
            }

            // list[0] keeps changing while it matches both list[3] and list[6] (index 1 in all
            // three columns), or both list[4] and list[8] (indices 1, 2 and 3 across the columns).
            // Each change skips excluded symbols, and the inner and outer loops share the 10-step
            // limit.
            limit = 10;
            while ((list[0] == list[3] && list[0] == list[6] || list[0] == list[4] && list[0] == list[8]) && limit > 0)
            {
                list[0] = AngelSymbols.GetNextSymbol(list[0]);
                while (nechceneSymboli.Contains(list[0]) && limit > 0)
                {
                    list[0] = AngelSymbols.GetNextSymbol(list[0]);
                    limit--;
                }

                limit--;

                if (limit < 0)
                {
                    Debug.Log("Zacyklil som sa: nevyhra[0] ");
                }
            }

            // list[1] keeps changing while it matches both list[4] and list[7], which is index 2
            // in every column.
            limit = 10;
            while ((list[1] == list[4] && list[1] == list[7] && limit > 0))
            {
                list[1] = AngelSymbols.GetNextSymbol(list[1]);
                while (nechceneSymboli.Contains(list[1]) && limit > 0)
                {
                    list[1] = AngelSymbols.GetNextSymbol(list[1]);
                    limit--;
                }
                limit--;

                if (limit < 0)
                {
                    Debug.Log("Zacyklil som sa: nevyhra[1] ");
                }
            }

            // list[2] keeps changing while it matches both list[5] and list[8] (index 3 in every
            // column), or both list[4] and list[6] (indices 3, 2 and 1 across the columns).
            limit = 10;
            while ((list[2] == list[5] && list[2] == list[8] || list[2] == list[4] && list[2] == list[6]) && limit > 0)
            {
                list[2] = AngelSymbols.GetNextSymbol(list[2]);
                while (nechceneSymboli.Contains(list[2]) && limit > 0)
                {
                    list[2] = AngelSymbols.GetNextSymbol(list[2]);
                    limit--;
                }
                limit--;



                if (limit < 0)
                {
                    Debug.Log("Zacyklil som sa: nevyhra[2] ");
                }
            }

            // A random five-item strip is made for each column first, then its indices 1 to 3 are
            // overwritten with the nine symbols.
            NaplnValceDebug();
            Valec1._rotateItemsTypes[1] = list[0];
            Valec1._rotateItemsTypes[2] = list[1];
            Valec1._rotateItemsTypes[3] = list[2];

            Valec2._rotateItemsTypes[1] = list[3];
            Valec2._rotateItemsTypes[2] = list[4];
            Valec2._rotateItemsTypes[3] = list[5];

            Valec3._rotateItemsTypes[1] = list[6];
            Valec3._rotateItemsTypes[2] = list[7];
            Valec3._rotateItemsTypes[3] = list[8];
        }



        [ShowAsButton]
        public void Collectjackpot()
        {
            // Collects the jackpot directly, outside the normal win flow.
            AngelJackpotComponent.CollectJackpot();
        }

        [ShowAsButton]
        public void LogniInformacieOVyhre()
        {
            // Evaluates the board currently on the columns and logs whether it wins and its summed
            // multiplier. It uses the same line search and pay table as a real spin.
            _vyherneKombinacie = new List<AngelWinLineVo>();
            SpocitajLines();
            FixAndRecountMultipliers();

            var customPrototype = VygenerujPrototype();
            if (customPrototype.IsNullOrDestroyed() == false)
            {
                Debug.Log("IsWin:" + customPrototype.IsWin + " BetWinMultiplier:" + customPrototype.BetWinMultiplier);
            }
            else
            {
                Debug.Log("nevhodny prototyp na vyhru");
            }
        }

        [ShowAsButton]
        public void ZobrazVyhruNaIndexe()
        {
            // Builds a random board, overwrites it with the stored win prototype at
            // ZobrazVyhruIndex, rebuilds the columns in generator mode and evaluates the result.
            NaplnValceDebug(ZobrazVyhruIndex);
            InitValce(true);
            LogniInformacieOVyhre();
        }

        [ShowAsButton]
        public void ZobrazVyhruNaIndexeNEXT()
        {
            // Steps forward and wraps to 0 past the last stored prototype. With 12 prototypes,
            // index 11 goes to 0.
            ZobrazVyhruIndex += 1;

            var vyhry = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;

            if (ZobrazVyhruIndex >= vyhry.Count)
            {
                ZobrazVyhruIndex = 0;
            }
            ZobrazVyhruNaIndexe();
        }

        [ShowAsButton]
        public void ZobrazVyhruNaIndexePREW()
        {
            // Steps back and wraps from -1 to the last index.
            ZobrazVyhruIndex -= 1;

            if (ZobrazVyhruIndex < 0)
            {
                var vyhry = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
                ZobrazVyhruIndex = vyhry.Count - 1;
            }
            ZobrazVyhruNaIndexe();
        }


        /// <summary>
        /// Gives each column a five-symbol strip, with a separate change chance of 45 to 79 percent
        /// per column. When indexVyhry is 0 or above and within range, indices 1 to 3 of the
        /// columns are overwritten in order with that stored prototype's symbols. The prototype
        /// comes from the win list when isWin is true and from the lose list otherwise. A negative
        /// or too-large index keeps the random board.
        /// </summary>
        private void NaplnValceDebug(int indexVyhry = -1, bool isWin = true)
        {
            var valecSymbols = new List<int>();
            _prewRandomType = GetRandomType();
            var pravdepodobnostZmeny = Random.Range(45, 80);

            for (int i = 0; i < 5; i++)
            {
                valecSymbols.Add(GetRandomSelectedType(valecSymbols, pravdepodobnostZmeny));
            }
            Valec1._rotateItemsTypes = valecSymbols;

            pravdepodobnostZmeny = Random.Range(45, 80);

            valecSymbols = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                valecSymbols.Add(GetRandomSelectedType(valecSymbols, pravdepodobnostZmeny));
            }
            Valec2._rotateItemsTypes = valecSymbols;


            pravdepodobnostZmeny = Random.Range(45, 80);

            valecSymbols = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                valecSymbols.Add(GetRandomSelectedType(valecSymbols, pravdepodobnostZmeny));
            }
            Valec3._rotateItemsTypes = valecSymbols;


            if (indexVyhry >= 0)
            {
                List<WinPrototypeVo> winPrototypeVos;
                if (isWin)
                {
                    winPrototypeVos = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes.ToList();
                }
                else
                {
                    winPrototypeVos = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes.ToList();
                }

                if (indexVyhry < winPrototypeVos.Count)
                {
                    var hladanaVyhra = winPrototypeVos[indexVyhry];
                    if (hladanaVyhra != null && hladanaVyhra.SymbolTypes.Count >= 8)
                    {
                        int indexTypu = 0;
                        foreach (var v in Cylinders)
                        {
                            for (int i = 1; i < 4; i++)
                            {
                                v._rotateItemsTypes[i] = hladanaVyhra.SymbolTypes[indexTypu];
                                indexTypu++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws five symbols per column, each independently from 1 to 4 with no repeat logic, so
        /// only the symbols paying 1 to 4 appear.
        /// </summary>
        private void NaplnValceDebugLow()
        {
            var valecSymbols = new List<int>();
            _prewRandomType = GetRandomType();

            for (int i = 0; i < 5; i++)
            {
                valecSymbols.Add(GetRandomLowType());
            }
            Valec1._rotateItemsTypes = valecSymbols;

            valecSymbols = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                valecSymbols.Add(GetRandomLowType());
            }
            Valec2._rotateItemsTypes = valecSymbols;


            valecSymbols = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                valecSymbols.Add(GetRandomLowType());
            }
            Valec3._rotateItemsTypes = valecSymbols;
        }


        /// <summary>
        /// vygenerujem prototyp a vratim ho
        /// </summary>
        private WinPrototypeVo VygenerujPrototype()
        {
            // Reads the items currently shown. The multiplier is the sum over _vyherneKombinacie,
            // so the lines must be evaluated first. Symbols are taken column by column, skipping
            // the first and last item, which gives three per column for five-item columns.
            WinPrototypeVo prototype = new WinPrototypeVo();
            prototype.BetWinMultiplier = 0f;
            prototype.IsWin = _vyherneKombinacie.Count >= 1;
            foreach (var v in _vyherneKombinacie)
            {
                prototype.BetWinMultiplier += v._betWinMultiplier;
            }
            for (int index = 0; index < Cylinders.Count; index++)
            {
                for (int j = 1; j < Cylinders[index]._valecItems.Count - 1; j++)
                {
                    prototype.SymbolTypes.Add(Cylinders[index]._valecItems[j]._type);
                }
            }
            return prototype;
        }

        [ShowAsButton]
        public void VelkyTestOtacavostiVynulujVsetkyHodnoty()
        {
            // Clears the line counters of symbols 1 to 8 and the jackpot state, then reinitialises
            // both components so they show the cleared values.
            for (int symbolIndex = 1; symbolIndex <= 8; symbolIndex++)
            {
                AngelLineCounterComponent.ClearAll(symbolIndex);
            }
            UserModel.Instance.UserProfileVo.AngelJackpot = 0;
            UserModel.Instance.UserProfileVo.AngelJackpotCollectedSymbols = new List<int>();

            AngelJackpotComponent.Init();
            AngelLineCounterComponent.Init();
        }

        [ShowAsButton]
        public void VelkyTestOtacavostiVynulujJackpotHodnoty()
        {
            // Resets only the jackpot value and the collected symbols; the line counters are kept.
            UserModel.Instance.UserProfileVo.AngelJackpot = 0;
            UserModel.Instance.UserProfileVo.AngelJackpotCollectedSymbols = new List<int>();

            AngelJackpotComponent.Init();
            AngelLineCounterComponent.Init();
        }

        [ShowAsButton]
        public void VelkyTestOtacavosti()
        {
            // Simulates up to 4000 spins without animation. Each spin pays the bet, takes a
            // BrainScript prototype, pays its win, feeds the jackpot, puts the symbols on the
            // columns and records each winning line against its symbol. A symbol that reaches
            // exactly five collected lines pays a mini jackpot and is added to the jackpot
            // symbols. The run stops as soon as the jackpot can be collected, then logs the spins,
            // balance, jackpot and mini jackpot counts.
            UnityEngine.Debug.Log("VelkyTestOtacavosti START");
            UnityEngine.Debug.Log("startCredit: " + UserModel.Instance.UserProfileVo.SoftCurrency);
            int pocetSpinov = 0;
            int sendCredit = 10000000;
            List<int> angelMiniJackpotGetList = new List<int>() { 0, 0, 0, 0, 0, 0, 0, 0 };

            for (int j = 0; j < 4000; j++)
            {
                // When the balance cannot cover the bet, 10,000,000 coins are added and an error
                // is logged, so the run never stops for lack of coins.
                if (UserModel.Instance.UserProfileVo.SoftCurrency < Bet)
                {
                    UnityEngine.Debug.LogError("Nemam peniaze na bet dokupujem +" + sendCredit);
                    ProfileHelper.AddSoftCurrency(sendCredit);
                }
                ProfileHelper.AddSoftCurrency(-Bet);

                LastPrototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(
                   Bet,
                   WinPrototypesPath.AngelSlot,
                   ProfileHelper.GetSoftCurrency(),
                   ProfileHelper.GetPlayerLevel());
                var vyhra = LastPrototype;

                pocetSpinov++;
                // Pays the win as Bet × multiplier, truncated to whole coins.
                if (LastPrototype.BetWinMultiplier > 0)
                {
                    ProfileHelper.AddSoftCurrency((long)(Bet * LastPrototype.BetWinMultiplier));
                }
                // The jackpot grows on every spin, win or not, by the amount the component derives
                // from the bet.
                UserModel.Instance.UserProfileVo.AngelJackpot += AngelJackpotComponent.GetCoinsToJackpotFromBet(Bet);

                NaplnValceDebug();
                if (LastPrototype != null && LastPrototype.SymbolTypes.Count >= 9)
                {
                    Valec1._rotateItemsTypes[1] = vyhra.SymbolTypes[0];
                    Valec1._rotateItemsTypes[2] = vyhra.SymbolTypes[1];
                    Valec1._rotateItemsTypes[3] = vyhra.SymbolTypes[2];

                    Valec2._rotateItemsTypes[1] = vyhra.SymbolTypes[3];
                    Valec2._rotateItemsTypes[2] = vyhra.SymbolTypes[4];
                    Valec2._rotateItemsTypes[3] = vyhra.SymbolTypes[5];

                    Valec3._rotateItemsTypes[1] = vyhra.SymbolTypes[6];
                    Valec3._rotateItemsTypes[2] = vyhra.SymbolTypes[7];
                    Valec3._rotateItemsTypes[3] = vyhra.SymbolTypes[8];
                }
                // The columns are initialised after the symbols are written and before
                // SpocitajLines reads _valecItems.
                InitValce();

                _vyherneKombinacie = new List<AngelWinLineVo>();
                SpocitajLines();
                FixAndRecountMultipliers();
                foreach (var winline in _vyherneKombinacie)
                {
                    AngelLineVo angelLine = AngelLineCounterComponent.GetAngelLineBySymbolType(winline._symbolType);
                    // Each line number is recorded once per symbol, so a repeat of the same line
                    // does not count toward five.
                    if (angelLine.CollectedLines.Contains(winline._lineNumber) == false)
                    {
                        angelLine.CollectedLines.Add(winline._lineNumber);
                    }
                }

                foreach (var item in UserModel.Instance.UserProfileVo.AngelCollectedLines)
                {
                    // Exactly five lines triggers the mini jackpot. The list is then emptied, so
                    // counting starts again for that symbol.
                    if (item.CollectedLines.Count == 5)
                    {
                        if (UserModel.Instance.UserProfileVo.AngelJackpotCollectedSymbols.Contains(item.SymbolType) == false)
                        {
                            UserModel.Instance.UserProfileVo.AngelJackpotCollectedSymbols.Add(item.SymbolType);
                        }

                        item.CollectedLines = new List<int>();
                        // The counter slot is SymbolType − 1, so types 1 to 8 map to the eight
                        // slots.
                        angelMiniJackpotGetList[item.SymbolType - 1]++;
                        long coinsToAddOnMiniJackpot = 0;

                        // A mini jackpot pays five times the symbol's line multiplier. For
                        // example, symbol 7 pays Bet × 12 × 5, which is 60 bets.
                        switch (item.SymbolType)
                        {
                            case 1:
                                coinsToAddOnMiniJackpot = Bet * 5;
                                break;
                            case 2:
                                coinsToAddOnMiniJackpot = Bet * 2 * 5;
                                break;
                            case 3:
                                coinsToAddOnMiniJackpot = Bet * 3 * 5;
                                break;
                            case 4:
                                coinsToAddOnMiniJackpot = Bet * 4 * 5;
                                break;
                            case 5:
                                coinsToAddOnMiniJackpot = Bet * 5 * 5;
                                break;
                            case 6:
                                coinsToAddOnMiniJackpot = Bet * 8 * 5;
                                break;
                            case 7:
                                coinsToAddOnMiniJackpot = Bet * 12 * 5;
                                break;
                            case 8:
                                coinsToAddOnMiniJackpot = Bet * 25 * 5;
                                break;
                        }

                        ProfileHelper.AddSoftCurrency(coinsToAddOnMiniJackpot);
                    }
                }

                // Stops the simulation at the first spin where the jackpot can be collected.
                if (AngelJackpotComponent.CanCollectJackpot())
                {
                    UnityEngine.Debug.Log("KONEC HRY JACKPOT!!!");
                    break;
                }
            }
            if (pocetSpinov >= 4000)
            {
                UnityEngine.Debug.LogError("KONEC HRY POZOR pocet spinov presiahol 4000 a nepadol Jackpot! ");
            }

            // Mini jackpot counts in symbol order, joined by commas.
            string angelMiniJackpotGetListS = String.Join(",", angelMiniJackpotGetList.Select(x => x.ToString()).ToArray());

            UnityEngine.Debug.Log("VelkyTestOtacavosti END"
                + " : pocetSpinov:" + pocetSpinov
                + " credit end:" + ProfileHelper.GetSoftCurrency()
                + " AngelJackpot:" + UserModel.Instance.UserProfileVo.AngelJackpot
                + " MiniJackpotList: {" + angelMiniJackpotGetListS + "} ");
            // Both components are reinitialised so they show the values the simulation left in the
            // profile.
            AngelJackpotComponent.Init();
            AngelLineCounterComponent.Init();
        }

        [ShowAsButton]
        public void VymazTutorialPocitadla()
        {
            // Resetting both counters makes the tutorial boost in ProcessWin available again.
            ProfileHelper.GetSlotsStats(SlotsDefinitions.SlotDefAngel).Spins = 0;
            GameModel.Instance._GameState.AngelSlotTutorialHelpCount = 0;
        }

        [ShowAsButton]
        public void VelkyTestOtacavosti2()
        {
            // Runs POCET_POKUSOV_TESTU simulations of up to 10,000 spins each, with the same
            // per-spin steps as VelkyTestOtacavosti. Each run starts from a zero jackpot, no
            // collected jackpot symbols and POCIATOCNE_COINS_TESTU coins. It logs one row per run,
            // with spins, final balance, jackpot and mini jackpot counts separated by semicolons.
            UnityEngine.Debug.Log("VelkyTestOtacavosti2 START");

            string resultus = "TEST END:\npocetSpinov; creditEnd; AngelJackpot; MiniJackpotList \n";
            for (int spustenieNovehoTestu = 0; spustenieNovehoTestu < POCET_POKUSOV_TESTU; spustenieNovehoTestu++)
            {
                UserModel.Instance.UserProfileVo.AngelJackpot = 0;
                UserModel.Instance.UserProfileVo.AngelJackpotCollectedSymbols = new List<int>();
                int pocetSpinov = 0;
                List<int> angelMiniJackpotGetList = new List<int>() { 0, 0, 0, 0, 0, 0, 0, 0 };

                UserModel.Instance.UserProfileVo.SoftCurrency = POCIATOCNE_COINS_TESTU;
                for (int j = 0; j < 10000; j++)
                {
                    if (UserModel.Instance.UserProfileVo.SoftCurrency < Bet)
                    {
                        // The top-up adds the starting amount again, without a log.
                        ProfileHelper.AddSoftCurrency(POCIATOCNE_COINS_TESTU);
                    }
                    ProfileHelper.AddSoftCurrency(-Bet);

                    LastPrototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(
                   Bet,
                   WinPrototypesPath.AngelSlot,
                   ProfileHelper.GetSoftCurrency(),
                   ProfileHelper.GetPlayerLevel());
                    var vyhra = LastPrototype;

                    pocetSpinov++;
                    if (LastPrototype.BetWinMultiplier > 0)
                    {
                        ProfileHelper.AddSoftCurrency((long)(Bet * LastPrototype.BetWinMultiplier));
                    }
                    UserModel.Instance.UserProfileVo.AngelJackpot += AngelJackpotComponent.GetCoinsToJackpotFromBet(Bet);

                    NaplnValceDebug();
                    if (LastPrototype != null && LastPrototype.SymbolTypes.Count >= 9)
                    {
                        Valec1._rotateItemsTypes[1] = vyhra.SymbolTypes[0];
                        Valec1._rotateItemsTypes[2] = vyhra.SymbolTypes[1];
                        Valec1._rotateItemsTypes[3] = vyhra.SymbolTypes[2];

                        Valec2._rotateItemsTypes[1] = vyhra.SymbolTypes[3];
                        Valec2._rotateItemsTypes[2] = vyhra.SymbolTypes[4];
                        Valec2._rotateItemsTypes[3] = vyhra.SymbolTypes[5];

                        Valec3._rotateItemsTypes[1] = vyhra.SymbolTypes[6];
                        Valec3._rotateItemsTypes[2] = vyhra.SymbolTypes[7];
                        Valec3._rotateItemsTypes[3] = vyhra.SymbolTypes[8];
                    }
                    InitValce();

                    _vyherneKombinacie = new List<AngelWinLineVo>();
                    SpocitajLines();
                    FixAndRecountMultipliers();
                    foreach (var winline in _vyherneKombinacie)
                    {
                        AngelLineVo angelLine = AngelLineCounterComponent.GetAngelLineBySymbolType(winline._symbolType);
                        if (angelLine.CollectedLines.Contains(winline._lineNumber) == false)
                        {
                            angelLine.CollectedLines.Add(winline._lineNumber);
                        }
                    }

                    foreach (var item in UserModel.Instance.UserProfileVo.AngelCollectedLines)
                    {
                        if (item.CollectedLines.Count == 5)
                        {
                            if (UserModel.Instance.UserProfileVo.AngelJackpotCollectedSymbols.Contains(item.SymbolType) == false)
                            {
                                UserModel.Instance.UserProfileVo.AngelJackpotCollectedSymbols.Add(item.SymbolType);
                            }

                            item.CollectedLines = new List<int>();
                            angelMiniJackpotGetList[item.SymbolType - 1]++;
                            long coinsToAddOnMiniJackpot = 0;

                            switch (item.SymbolType)
                            {
                                case 1:
                                    coinsToAddOnMiniJackpot = Bet * 5;
                                    break;
                                case 2:
                                    coinsToAddOnMiniJackpot = Bet * 2 * 5;
                                    break;
                                case 3:
                                    coinsToAddOnMiniJackpot = Bet * 3 * 5;
                                    break;
                                case 4:
                                    coinsToAddOnMiniJackpot = Bet * 4 * 5;
                                    break;
                                case 5:
                                    coinsToAddOnMiniJackpot = Bet * 5 * 5;
                                    break;
                                case 6:
                                    coinsToAddOnMiniJackpot = Bet * 8 * 5;
                                    break;
                                case 7:
                                    coinsToAddOnMiniJackpot = Bet * 12 * 5;
                                    break;
                                case 8:
                                    coinsToAddOnMiniJackpot = Bet * 25 * 5;
                                    break;
                            }

                            ProfileHelper.AddSoftCurrency(coinsToAddOnMiniJackpot);
                        }
                    }

                    // A collectable jackpot ends only this run; the next run starts from fresh
                    // jackpot and coin values.
                    if (AngelJackpotComponent.CanCollectJackpot())
                    {
                        break;
                    }
                }

                string angelMiniJackpotGetListS = String.Join("; ", angelMiniJackpotGetList.Select(x => x.ToString()).ToArray());
                // Appends one row per run under the header line.
                resultus += pocetSpinov + "; " + ProfileHelper.GetSoftCurrency() + "; " + UserModel.Instance.UserProfileVo.AngelJackpot + "; " + angelMiniJackpotGetListS + " \n";
            }

            UnityEngine.Debug.Log(resultus);
            AngelJackpotComponent.Init();
            AngelLineCounterComponent.Init();
        }

        [ShowAsButton]
        public void TestZaokruhlovaniaJackpotu()
        {
            // Rounds the stored jackpot to the nearest multiple of MinBet. With MinBet 100, a
            // jackpot of 1,234 gives 12.34, which rounds to 12 and is stored as 1,200. Mathf.Round
            // sends exact halves to the even number, so 1,250 also becomes 1,200 and 1,350 becomes
            // 1,400.
            long jackpot = UserModel.Instance.UserProfileVo.AngelJackpot;
            UnityEngine.Debug.Log("TestZaokruhlovaniaJackpotu START jackpot:" + jackpot);

            long minBet = ProfileHelper.BetInfo.MinBet;

            float howMuch = Mathf.Round((float)jackpot / minBet);

            jackpot = (long)howMuch * minBet;

            UserModel.Instance.UserProfileVo.AngelJackpot = jackpot;

            UnityEngine.Debug.Log("TestZaokruhlovaniaJackpotu END jackpot:" + jackpot);
        }

        /// <summary>
        /// Returns the same clip that Init starts playing.
        /// </summary>
        public override AudioClip GetSoundtrack()
        {
            return SoundModel.Instance.Soundtrack.SoundtrackHeaven;
        }
    }
}
