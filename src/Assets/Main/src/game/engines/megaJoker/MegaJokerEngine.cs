/*
 * Runs a five-reel slot level: it fills each reel with a random strip, picks a win prototype to
 * set the final symbols, spins the reels, then scores paylines and scatters and plays the win
 * animations. SpinButtonClick either speeds up a running spin or win count, collects a finished
 * win, or calls Spin. ProcessWin must run before the reels stop, because the reels land on the
 * symbols it sets. Each reel's finish signal goes to SpinValecSequenceComplete; the fifth reel's
 * finish starts CalculateWin, which builds _vyherneKombinacie. ShowWinCombinations, AnimateWinLine
 * and ShowWinCombinationsComplete then read that list, and three or more type 12 symbols lead to
 * the feature game panel and popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.miniGames.kosiky;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.simulator;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.megaJoker
{
    /// <summary>
    /// Symbol types are ints from 1 to 12. In line scoring, type 11 matches any symbol. Type 12 is
    /// the type the random helpers call scatter; it is scored apart from lines and pays no credits
    /// itself.
    /// </summary>
    public class MegaJokerEngine : LevelEngine
    {
        public ValecScript Valec1;
        public ValecScript Valec2;
        public ValecScript Valec3;
        public ValecScript Valec4;
        public ValecScript Valec5;
        /// <summary>
        /// Item width in canvas units. AnimateWinLine uses half of it to extend a drawn payline
        /// past the outer items.
        /// </summary>
        private int _itemWidth = 150;
        private const int _itemHeight = 98;
        /// <summary>
        /// Rebuilt on every CalculateWin. Line wins are added first and a scatter entry is added
        /// last, so display order follows that. Fields in the win entries are read directly by the
        /// animation and scoring methods.
        /// </summary>
        public List<MegaJokerWinLineVo> _vyherneKombinacie = new List<MegaJokerWinLineVo>();
        public MegaJokerFGWindowScript FGWindowScript;
        /// <summary>
        /// Set during ShowWinCombinations when any win entry has line number -1 (the scatter
        /// entry). It decides between opening the feature panel and finishing normally, and it is
        /// passed on to AfterEverySpinActions.
        /// </summary>
        private bool _isFeatureGame = false;

        public override void Init()
        {
            // InitValce registers a listener on every entry of Cylinders, so the five reels must
            // be in this list before initialisation reaches it.
            Cylinders = new List<ValecScript>()
                {Valec1, Valec2, Valec3, Valec4, Valec5};
            // Moving the feature window to the last sibling makes the UI draw it over the reels.
            FGWindowScript.transform.SetAsLastSibling();
            base.Init();
        }

        public override void SpinButtonClick()
        {
            base.SpinButtonClick();
            // base.SpinButtonClick may disable the button; in that case the click does nothing
            // more here.
            if (ListaBot.SpinButtonScript.SpinButton.interactable == false) return;
            if (IsCountingWin)
            {
                // During the win count, a click after 0.21 s of the win sequence speeds it up, and
                // the click is used up either way.
                if (WinAnimationSequence != null &&
                    WinAnimationSequence.Elapsed() >= 0.21f)
                {
                    RefreshTimeScale(true);
                }
                return;
            }
            else
            {
                if (IsSpinning)
                {
                    // During a spin, a click speeds up the reels only while the stop sequence is
                    // still running.
                    if (SpinSequence.Elapsed() < SpinSequence.Duration())
                    {
                        RefreshTimeScale(true);
                    }
                    return;
                }
            }

            // A finished, uncollected win shows the win animation on this click instead of
            // starting a new spin.
            if (IsWin)
            {
                ListaBot.ShowWinAnimation();
                return;
            }

            Spin();
        }

        public override bool Spin()
        {
            // If the base refuses to spin, nothing here runs and no reel rotates.
            if (base.Spin() == false)
            {
                return false;
            }

            RefreshButtons();

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.SpinButton);

            // All reels get the same rotate time. They stop one after another through the
            // callbacks below: reel 1 at 0.8 s, then every 0.2 s, so reel 5 stops at 1.6 s.
            int time = 14;
            Valec1.Rotate(time);
            Valec2.Rotate(time);
            Valec3.Rotate(time);
            Valec4.Rotate(time);
            Valec5.Rotate(time);

            var t = 0f;

            SpinSequence = DOTween.Sequence();
            // Tagging the sequence with TweensId lets tweens be found and handled as a group by
            // that id.
            SpinSequence.SetId(TweensId);
            t += 0.8f;
            SpinSequence.InsertCallback(t, () => { Valec1.Stop(); });
            t += 0.2f;
            SpinSequence.InsertCallback(t, () => { Valec2.Stop(); });
            t += 0.2f;
            SpinSequence.InsertCallback(t, () => { Valec3.Stop(); });
            t += 0.2f;
            SpinSequence.InsertCallback(t, () => { Valec4.Stop(); });
            t += 0.2f;
            SpinSequence.InsertCallback(t, () => { Valec5.Stop(); });

            return true;
        }

        /// <summary>
        /// Handler for each reel's SignalRotationFinished, wired in InitValce. LastPrototype stores
        /// 4 symbols per reel in order, so indices 4-7, 8-11 and 12-15 belong to reels 2, 3 and 4.
        /// A type 12 landing on one of those reels plays that reel's sound. These indices come from
        /// the last prototype with at least 20 symbols, which may be an older one if ProcessWin got
        /// none this spin.
        /// </summary>
        private void SpinValecSequenceComplete(ValecScript valec)
        {
            OnValecSpinComplete(valec);
            if (valec == Valec2)
            {
                if (LastPrototype.SymbolTypes[4] == 12 ||
                    LastPrototype.SymbolTypes[5] == 12 ||
                    LastPrototype.SymbolTypes[6] == 12 ||
                    LastPrototype.SymbolTypes[7] == 12)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa
                        .BooksPadlaKnihaLine2);
                }
            }

            if (valec == Valec3)
            {
                if (LastPrototype.SymbolTypes[8] == 12 ||
                    LastPrototype.SymbolTypes[9] == 12 ||
                    LastPrototype.SymbolTypes[10] == 12 ||
                    LastPrototype.SymbolTypes[11] == 12)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa
                        .BooksPadlaKnihaLine3);
                }
            }

            if (valec == Valec4)
            {
                if (LastPrototype.SymbolTypes[12] == 12 ||
                    LastPrototype.SymbolTypes[13] == 12 ||
                    LastPrototype.SymbolTypes[14] == 12 ||
                    LastPrototype.SymbolTypes[15] == 12)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa
                        .BooksPadlaKnihaLine4);
                }
            }

            // Reel 5 is the last to stop, so its finish ends the spin and starts scoring.
            if (valec == Valec5)
            {
                OnSpinComplete();
            }
        }

        private void OnSpinComplete()
        {
            // Normal speed is restored before scoring, so the win animations start at normal
            // speed. IsSpinning is cleared only after CalculateWin has set the win state that
            // RefreshButtons reads.
            RefreshTimeScale(false);
            CalculateWin();
            IsSpinning = false;
            RefreshButtons();
        }


        private void NaplnValceDebug()
        {
            int countOfVisibleItems = 6;
            int debugCoveringPercentage = 10;

            List<int> rotationSymbol = new List<int>();
            _prewRandomType = GetRandomSelectedType(rotationSymbol, 90);
            for (int i = 0; i < countOfVisibleItems; i++)
            {
                rotationSymbol.Add(GetRandomSelectedType(rotationSymbol, debugCoveringPercentage));
            }

            Valec1._rotateItemsTypes = rotationSymbol;

            rotationSymbol = new List<int>();
            for (int i = 0; i < countOfVisibleItems; i++)
            {
                rotationSymbol.Add(GetRandomSelectedType(rotationSymbol, debugCoveringPercentage, true));
            }

            Valec2._rotateItemsTypes = rotationSymbol;

            rotationSymbol = new List<int>();
            for (int i = 0; i < countOfVisibleItems; i++)
            {
                rotationSymbol.Add(GetRandomSelectedType(rotationSymbol, debugCoveringPercentage, true));
            }

            Valec3._rotateItemsTypes = rotationSymbol;

            rotationSymbol = new List<int>();
            for (int i = 0; i < countOfVisibleItems; i++)
            {
                rotationSymbol.Add(GetRandomSelectedType(rotationSymbol, debugCoveringPercentage, true));
            }

            Valec4._rotateItemsTypes = rotationSymbol;

            rotationSymbol = new List<int>();
            for (int i = 0; i < countOfVisibleItems; i++)
            {
                rotationSymbol.Add(GetRandomSelectedType(rotationSymbol, debugCoveringPercentage));
            }

            Valec5._rotateItemsTypes = rotationSymbol;

            List<int> lastValue = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                lastValue.Add(GetRandomSelectedType(lastValue, 90));
            }

            Valec1.SetLastItems(lastValue);
            Valec2.SetLastItems(lastValue);
            Valec3.SetLastItems(lastValue);
            Valec4.SetLastItems(lastValue);
            Valec5.SetLastItems(lastValue);
        }

        protected override void InitValce(bool isGeneratorMode = false)
        {
            // Every reel uses the same item prefab path and item height.
            Valec1.Init("ValecItems/MegaJokerValecItem", _itemHeight);
            Valec2.Init("ValecItems/MegaJokerValecItem", _itemHeight);
            Valec3.Init("ValecItems/MegaJokerValecItem", _itemHeight);
            Valec4.Init("ValecItems/MegaJokerValecItem", _itemHeight);
            Valec5.Init("ValecItems/MegaJokerValecItem", _itemHeight);
            foreach (var v in Cylinders)
            {
                // Each reel reports its own stop here. SpinValecSequenceComplete tells the reels
                // apart by reference.
                v.SignalRotationFinished.AddListener(SpinValecSequenceComplete);
            }
        }


        /// <summary>
        /// Builds a 40-step strip for each reel to show while it rotates, then random final symbols
        /// (4 per reel). ProcessWin may overwrite those final symbols with a prototype.
        /// _prewRandomType is redrawn every 5 steps with a 90% change chance, and other steps keep
        /// the previous symbol 70% of the time (percentage 30), so the strips show runs of equal
        /// symbols. Reels 1 and 5 pass includeScatter false, so type 12 only appears on reels 2 to
        /// 4.
        /// </summary>
        protected override void NaplnValce()
        {
            int countOfHiddenSymbols = 40;
            int percentage = 30;


            List<int> rotationSymbol = new List<int>();
            for (int i = 0; i < countOfHiddenSymbols; i++)
            {
                if (i % 5 == 0)
                {
                    _prewRandomType = GetRandomSelectedType(rotationSymbol, 90);
                }

                rotationSymbol.Add(GetRandomSelectedType(rotationSymbol, percentage));
            }

            Valec1._rotateItemsTypes = rotationSymbol;

            rotationSymbol = new List<int>();
            for (int i = 0; i < countOfHiddenSymbols; i++)
            {
                if (i % 5 == 0)
                {
                    _prewRandomType = GetRandomSelectedType(rotationSymbol, 90, true);
                }

                // On reels 2 to 4, steps 0, 9, 18, 27 and 36 are forced to type 12, giving five
                // per strip. GetRandomSelectedType never adds another 12 to a list that already
                // holds one.
                if (i % 9 == 0)
                {
                    rotationSymbol.Add(12);
                }
                else
                {
                    rotationSymbol.Add(GetRandomSelectedType(rotationSymbol, percentage, true));
                }
            }

            Valec2._rotateItemsTypes = rotationSymbol;

            rotationSymbol = new List<int>();
            for (int i = 0; i < countOfHiddenSymbols; i++)
            {
                if (i % 5 == 0)
                {
                    _prewRandomType = GetRandomSelectedType(rotationSymbol, 90, true);
                }

                if (i % 9 == 0)
                {
                    rotationSymbol.Add(12);
                }
                else
                {
                    rotationSymbol.Add(GetRandomSelectedType(rotationSymbol, percentage, true));
                }
            }

            Valec3._rotateItemsTypes = rotationSymbol;

            rotationSymbol = new List<int>();
            for (int i = 0; i < countOfHiddenSymbols; i++)
            {
                if (i % 5 == 0)
                {
                    _prewRandomType = GetRandomSelectedType(rotationSymbol, 90, true);
                }

                if (i % 9 == 0)
                {
                    rotationSymbol.Add(12);
                }
                else
                {
                    rotationSymbol.Add(GetRandomSelectedType(rotationSymbol, percentage, true));
                }
            }

            Valec4._rotateItemsTypes = rotationSymbol;

            rotationSymbol = new List<int>();
            for (int i = 0; i < countOfHiddenSymbols; i++)
            {
                if (i % 5 == 0)
                {

                    _prewRandomType = GetRandomSelectedType(rotationSymbol, 90, false);
                }
                else
                {
                    rotationSymbol.Add(GetRandomSelectedType(rotationSymbol, percentage, false));
                }
            }

            Valec5._rotateItemsTypes = rotationSymbol;

            List<int> lastValue = new List<int>();
            // Each reel's final symbols start from a fresh seed symbol, so the 4 landing symbols
            // on different reels don't share one run.
            _prewRandomType = GetRandomSelectedType(rotationSymbol, 90);
            for (int i = 0; i < 4; i++)
            {
                lastValue.Add(GetRandomSelectedType(lastValue, percentage));
            }

            Valec1.SetLastItems(lastValue);
            lastValue = new List<int>();
            _prewRandomType = GetRandomSelectedType(rotationSymbol, 90, true);
            for (int i = 0; i < 4; i++)
            {
                lastValue.Add(GetRandomSelectedType(lastValue, percentage, true));
            }

            Valec2.SetLastItems(lastValue);

            lastValue = new List<int>();
            _prewRandomType = GetRandomSelectedType(rotationSymbol, 90, true);
            for (int i = 0; i < 4; i++)
            {
                lastValue.Add(GetRandomSelectedType(lastValue, percentage, true));
            }

            Valec3.SetLastItems(lastValue);
            lastValue = new List<int>();
            _prewRandomType = GetRandomSelectedType(rotationSymbol, 90, true);
            for (int i = 0; i < 4; i++)
            {
                lastValue.Add(GetRandomSelectedType(lastValue, percentage, true));
            }

            Valec4.SetLastItems(lastValue);
            lastValue = new List<int>();
            _prewRandomType = GetRandomSelectedType(rotationSymbol, 90, false);
            for (int i = 0; i < 4; i++)
            {
                lastValue.Add(GetRandomSelectedType(lastValue, percentage, false));
            }

            Valec5.SetLastItems(lastValue);
        }


        /// <summary>
        /// Decides the landing symbols for the coming spin. Random strips and final symbols are set
        /// first as a fallback. The prototype then comes from BrainScript, is overridden by
        /// LevelEngineBoss.WinPrototype when one is set, and then by the two test flags in that
        /// order, so a later source wins. Only a prototype with at least 20 symbols changes the
        /// reels and LastPrototype.
        /// </summary>
        public override void ProcessWin()
        {
            RideHelper.RecountGameSessionBeforeSpin();

            NaplnValce();
            
            
            WinPrototypeVo winProto =
                BrainScript.Instance.
                    GetWinPrototypeBeforeSpin(Bet, "Levels/MegaJoker",
                        ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());


            if (LevelEngineBoss.Instance.WinPrototype != null)
            {
                winProto = LevelEngineBoss.Instance.WinPrototype;
            }

            // špeciálna podmienka na overenie pobetovej hry. Nemalo by vadiť, nech zostane tu v engine
            if (LevelEngineBoss.Instance.TestZadelFeatureGame)
            {
                // Picks a random prototype that has the feature game parameter and sets its
                // feature multiplier to 50. If none exists, the first slot prototype is used.
                List<WinPrototypeVo> winsIsFeatureGame = SlotData.WinPrototypes
                    .Where(x => x.GetParameter(PrototypeConsts.IS_FEATURE_GAME) > 0).ToList();
                if (winsIsFeatureGame.Count > 0)
                {
                    winProto = winsIsFeatureGame[UnityEngine.Random.Range(0, winsIsFeatureGame.Count)];
                    if (winProto != null)
                        winProto.SetParameter(PrototypeConsts.FEATURE_MULTIPLIER, 50);
                }

                if (winProto == null)
                {
                    winProto = SlotData.WinPrototypes[0];
                }
            }

            if (LevelEngineBoss.Instance.TestZadelNasobok)
            {
                float selvinNasobok =
                    LevelEngineBoss.Instance._testNasobok;

                // overenie že existuje taký pobet
                List<float> definovaneNasobky =
                    WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId]
                        .SlotStettings.WantedMulitpliers;
                // A requested multiplier that is missing from the slot's list is replaced by the
                // first listed one, and the valid choices are logged. For example, asking for 7
                // when the list is 2;5;10 uses 2.
                if (definovaneNasobky.IndexOf(selvinNasobok) == -1)
                {
                    selvinNasobok = definovaneNasobky[0];
                    string nasobkyString = string.Join(";", definovaneNasobky.Select(x => x.ToString()).ToArray());
                    Debug.LogError(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId +
                                   " nema taky nasoobok definovany! su definovane tieto:" + nasobkyString);
                }

                winProto =
                    WinPrototypes.Instance.GetRandomByWinMultiplier(selvinNasobok, "Levels/MegaJoker");
            }


            // SymbolTypes is read as reel-major blocks of 4: entries 0-3 go to reel 1, 4-7 to reel
            // 2, and so on up to 16-19 for reel 5.
            if (winProto != null && winProto.SymbolTypes.Count >= 20)
            {
                Valec1.SetLastItems(winProto.SymbolTypes.GetRange(0, 4).ToList());
                Valec2.SetLastItems(winProto.SymbolTypes.GetRange(4, 4).ToList());
                Valec3.SetLastItems(winProto.SymbolTypes.GetRange(8, 4).ToList());
                Valec4.SetLastItems(winProto.SymbolTypes.GetRange(12, 4).ToList());
                Valec5.SetLastItems(winProto.SymbolTypes.GetRange(16, 4).ToList());
                LastPrototype = winProto;
            }
        }

        private int _prewRandomType = 1;

        /// <summary>
        /// Draws the next symbol for a list. With probability pravdepodobnostZmeny percent it picks
        /// a new random type, 1-12 with scatter or 1-11 without. Otherwise it repeats
        /// _prewRandomType, swapped for a non-scatter type if that was 12 and scatter is not
        /// allowed. A 12 chosen for a list that already holds a 12 is replaced by a type from 1 to
        /// 8, which ends the loop. The result is stored as _prewRandomType, so consecutive calls
        /// build runs.
        /// </summary>
        private int GetRandomSelectedType(List<int> valecSymbols, int pravdepodobnostZmeny = 90,
            bool includeScatter = false)
        {
            int vybranySymbol = _prewRandomType;
            // Range(0, 100) gives 0 to 99, so a value of 90 changes the symbol 90 times in 100 and
            // 30 changes it 30 times in 100.
            if (UnityEngine.Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                if (!includeScatter)
                {
                    vybranySymbol = GetRandomTypeNonScatter();
                }
                else
                {
                    vybranySymbol = GetRandomType();
                }
            }
            else
            {
                if (!includeScatter && vybranySymbol == 12)
                {
                    vybranySymbol = GetRandomTypeNonScatter();
                }
            }


            var all = true;

            while (all && vybranySymbol == 12)
            {
                all = false;
                foreach (var valecSymbol in valecSymbols)
                {
                    if (valecSymbol == 12)
                    {
                        all = true;
                        vybranySymbol = GetRandomLowType();
                    }
                }
            }

            _prewRandomType = vybranySymbol;

            return vybranySymbol;
        }


        private int GetRandomType()
        {
            // The upper bound of the int Range is exclusive: 1 to 12, including type 12.
            return UnityEngine.Random.Range(1, 13);
        }

        private int GetRandomTypeNonScatter()
        {
            // Gives 1 to 11, which leaves out type 12.
            return UnityEngine.Random.Range(1, 12);
        }

        private int GetRandomLowType()
        {
            // Gives 1 to 8, so the result is never 11 or 12.
            return UnityEngine.Random.Range(1, 9);
        }

        /// <summary>
        /// Scoring order matters. Lines and scatter are collected first, and
        /// FixAndRecountMultipliers may then turn a wild-led line into a type 11 line before its
        /// payout is set. Each non-scatter entry pays Bet times its multiplier, truncated to a
        /// whole number. The float goes through decimal first, which keeps about 7 significant
        /// digits, so 0.1f counts as 0.1. For example, Bet 100 with lines of 0.2 and 0.4 gives
        /// TotalWin 60 and TotalWinMultiplier 0.6.
        /// </summary>
        protected override void CalculateWin()
        {
            IsCountingWin = true;
            _vyherneKombinacie = new List<MegaJokerWinLineVo>();
            Spocitaj5Lines();
            SpocitajScatter();
            FixAndRecountMultipliers();
            TotalWin = 0;
            TotalWinMultiplier = 0;
            foreach (var winCombination in _vyherneKombinacie)
            {
                if (winCombination._symbolType != 12)
                {
                    TotalWin += (long) (Bet * (double) (decimal) winCombination._betWinMultiplier);
                    TotalWinMultiplier += winCombination._betWinMultiplier;
                }
            }

            IsWin = TotalWin > 0;
            base.CalculateWin();
        }

        protected override void ShowBigWinAnimationsOnItems()
        {
            foreach (var v in _vyherneKombinacie)
            {
                foreach (var mj in v._items)
                {
                    mj.AnimateBigFlare();
                    mj.AnimateCorner();
                }
            }
        }

        /// <summary>
        /// Counts type 12 on rows 1 to 4 of every reel, the same rows that paylines reach through
        /// their +1 offset. The position on a line does not matter. With fewer than 3 no entry is
        /// added. A scatter entry has line number -1, which the display code uses to detect the
        /// feature game.
        /// </summary>
        private void SpocitajScatter()
        {
            var scatter = new MegaJokerWinLineVo();
            scatter._lineNumber = -1;
            scatter._symbolType = 12;
            scatter._wildCountFromStart = 0;

            for (var i = 4; i >= 1; i--)
            {
                if (Valec1._valecItems[i]._type == 12)
                {
                    scatter._items.Add(Valec1._valecItems[i].Item.GetComponent<MegaJokerValecItemScript>());
                }

                if (Valec2._valecItems[i]._type == 12)
                {
                    scatter._items.Add(Valec2._valecItems[i].Item.GetComponent<MegaJokerValecItemScript>());
                }

                if (Valec3._valecItems[i]._type == 12)
                {
                    scatter._items.Add(Valec3._valecItems[i].Item.GetComponent<MegaJokerValecItemScript>());
                }

                if (Valec4._valecItems[i]._type == 12)
                {
                    scatter._items.Add(Valec4._valecItems[i].Item.GetComponent<MegaJokerValecItemScript>());
                }

                if (Valec5._valecItems[i]._type == 12)
                {
                    scatter._items.Add(Valec5._valecItems[i].Item.GetComponent<MegaJokerValecItemScript>());
                }
            }

            if (scatter._items.Count >= 3)
            {
                _vyherneKombinacie.Add(scatter);
            }
        }

        // na overenie, či existuje výherná 5 vodorovná línia
        private void Spocitaj5Lines()
        {
            // For each payline, the symbol is the first non-11 item from the left, and wildCount
            // is the number of 11s before it. A line of five 11s scores as type 11. Lines led by
            // type 12 are skipped. The longest match from reel 1 wins, checked as 5, then 4, then
            // 3 items. For example, 11,7,7,3,7 gives symbol 7 with wildCount 1, and the match
            // stops at the 3, so it is a 3-item line.
            for (var lineNumber = 0; lineNumber < Lines.Count; lineNumber++)
            {
                // Path entries are offset by one because _valecItems index 0 is not a payline row.
                // Row indices run from 1 to 4 as in SpocitajScatter.
                var c1 = Valec1._valecItems[Lines[lineNumber].Path[0] + 1].Item.GetComponent<MegaJokerValecItemScript>();
                var c2 = Valec2._valecItems[Lines[lineNumber].Path[1] + 1].Item.GetComponent<MegaJokerValecItemScript>();
                var c3 = Valec3._valecItems[Lines[lineNumber].Path[2] + 1].Item.GetComponent<MegaJokerValecItemScript>();
                var c4 = Valec4._valecItems[Lines[lineNumber].Path[3] + 1].Item.GetComponent<MegaJokerValecItemScript>();
                var c5 = Valec5._valecItems[Lines[lineNumber].Path[4] + 1].Item.GetComponent<MegaJokerValecItemScript>();
                var s = 0;
                var wildCount = 0;
                var winline = new MegaJokerWinLineVo();
                if (c1._type != 11)
                {
                    s = c1._type;
                    wildCount = 0;
                }
                else if (c2._type != 11)
                {
                    s = c2._type;
                    wildCount = 1;
                }
                else if (c3._type != 11)
                {
                    s = c3._type;
                    wildCount = 2;
                }
                else if (c4._type != 11)
                {
                    s = c4._type;
                    wildCount = 3;
                }
                else if (c5._type != 11)
                {
                    s = c5._type;
                    wildCount = 4;
                }
                else
                {
                    s = 11;
                    wildCount = 5;
                }

                // A type 12 does not count as a line symbol even when wilds come before it;
                // scatters are scored only in SpocitajScatter.
                if (s == 12) continue;


                winline._wildCountFromStart = wildCount;
                winline._symbolType = s;
                if (c1._type == s || c1._type == 11)
                {
                    if (c2._type == s || c2._type == 11)
                    {
                        if (c3._type == s || c3._type == 11)
                        {
                            if (c4._type == s || c4._type == 11)
                            {
                                if (c5._type == s || c5._type == 11)
                                {
                                    winline._lineNumber = lineNumber;
                                    winline._items.Add(c1);
                                    winline._items.Add(c2);
                                    winline._items.Add(c3);
                                    winline._items.Add(c4);
                                    winline._items.Add(c5);
                                    _vyherneKombinacie.Add(winline);
                                    continue;
                                }
                            }
                        }
                    }
                }

                if (c1._type == s || c1._type == 11)
                {
                    if (c2._type == s || c2._type == 11)
                    {
                        if (c3._type == s || c3._type == 11)
                        {
                            if (c4._type == s || c4._type == 11)
                            {
                                winline._lineNumber = lineNumber;
                                winline._items.Add(c1);
                                winline._items.Add(c2);
                                winline._items.Add(c3);
                                winline._items.Add(c4);
                                _vyherneKombinacie.Add(winline);
                                continue;
                            }
                        }
                    }
                }

                if (c1._type == s || c1._type == 11)
                {
                    if (c2._type == s || c2._type == 11)
                    {
                        if (c3._type == s || c3._type == 11)
                        {
                            winline._lineNumber = lineNumber;
                            winline._items.Add(c1);
                            winline._items.Add(c2);
                            winline._items.Add(c3);
                            _vyherneKombinacie.Add(winline);
                            continue;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Wild conversion must come before the multiplier lookup, because it can change both the
        /// symbol type and the item count used to set the payout.
        /// </summary>
        private void FixAndRecountMultipliers()
        {
            foreach (var winline in _vyherneKombinacie)
            {
                FixWildsFromStart(winline);
                CountBetMultiplierInWinline(winline);
            }
        }

        /// <summary>
        /// If all items but the last are 11s and the last is a symbol from 1 to 8, the line is paid
        /// as a shorter line of 11s. For example, 11,11,11,3 is a 4-item line of type 3 worth 0.2.
        /// It becomes three 11s, worth 2. Types 9 and 10 are kept because 4 of them pay at least as
        /// much as 3 wilds. The type 12 scatter entry is never changed.
        /// </summary>
        private void FixWildsFromStart(MegaJokerWinLineVo winline)
        {
            int countryType = 11;
            if (winline._items.Count == 4)
            {
                if (winline._wildCountFromStart == 3 && winline._symbolType != 11 && winline._symbolType != 12 &&
                    winline._symbolType != 9 && winline._symbolType != 10)
                {
                    winline._symbolType = countryType;
                    winline._items.RemoveAt(winline._items.Count - 1);
                }
            }
            else if (winline._items.Count == 5)
            {
                if (winline._wildCountFromStart == 4 && winline._symbolType != 11 && winline._symbolType != 12 &&
                    winline._symbolType != 9 && winline._symbolType != 10)
                {
                    winline._symbolType = countryType;
                    winline._items.RemoveAt(winline._items.Count - 1);
                }
            }
        }

        /// <summary>
        /// Payout per bet by symbol group and item count (3, 4 or 5): types 1-4 pay 0.1/0.2/0.5,
        /// 5-6 pay 0.2/0.5/1, 7-8 pay 0.4/1/2, 9-10 pay 1/2/4, and 11 pays 2/3/5. Type 12, and a
        /// scatter entry with more than 5 items, match no case and stay at 0.
        /// </summary>
        private void CountBetMultiplierInWinline(MegaJokerWinLineVo winline)
        {
            var multip = 0f;
            switch (winline._symbolType)
            {
                case 1:
                case 2:
                case 3:
                case 4:

                    if (winline._items.Count == 3)
                    {
                        multip = 0.1f;
                    }
                    else if (winline._items.Count == 4)
                    {
                        multip = 0.2f;
                    }
                    else if (winline._items.Count == 5)
                    {
                        multip = 0.5f;
                    }

                    break;

                case 5:
                case 6:

                    if (winline._items.Count == 3)
                    {
                        multip = 0.2f;
                    }
                    else if (winline._items.Count == 4)
                    {
                        multip = 0.5f;
                    }
                    else if (winline._items.Count == 5)
                    {
                        multip = 1f;
                    }

                    break;

                case 7:
                case 8:

                    if (winline._items.Count == 3)
                    {
                        multip = 0.4f;
                    }
                    else if (winline._items.Count == 4)
                    {
                        multip = 1f;
                    }
                    else if (winline._items.Count == 5)
                    {
                        multip = 2f;
                    }

                    break;
                case 9:
                case 10:

                    if (winline._items.Count == 3)
                    {
                        multip = 1f;
                    }
                    else if (winline._items.Count == 4)
                    {
                        multip = 2f;
                    }
                    else if (winline._items.Count == 5)
                    {
                        multip = 4f;
                    }

                    break;

                case 11:
                    if (winline._items.Count == 3)
                    {
                        multip = 2f;
                    }
                    else if (winline._items.Count == 4)
                    {
                        multip = 3f;
                    }
                    else if (winline._items.Count == 5)
                    {
                        multip = 5f;
                    }

                    break;
            }

            winline._betWinMultiplier = multip;
        }

        /// <summary>
        /// Schedules one AnimateWinLine call per entry, 0.5 s apart starting at 0.2 s, with 2 s
        /// extra after the scatter entry. For example, two lines and a scatter fire at 0.2, 0.7 and
        /// 1.2 s, so t reaches 3.7. Three entries add the short end sound at 3.7 and move t to 4.7,
        /// and the final step fires at 4.8.
        /// </summary>
        protected override void ShowWinCombinations()
        {
            HighlightWinItems();

            WinAnimationSequence = DOTween.Sequence();
            WinAnimationSequence.SetId(TweensId);
            var t = 0.2f;
            _isFeatureGame = false;
            for (var lineNumber = 0; lineNumber < _vyherneKombinacie.Count; lineNumber++)
            {
                // A local copy is taken so each callback gets its own index rather than the loop's
                // final value.
                var winline = lineNumber;
                WinAnimationSequence.InsertCallback(t, () => { AnimateWinLine(winline); });
                if (_vyherneKombinacie[lineNumber]._lineNumber == -1)
                {
                    _isFeatureGame = true;
                    t += 2f;
                }

                t += 0.5f;
            }

            // The number of win entries, not the amount won, chooses one of three end sounds and
            // how long to wait for it. Fewer than 3 entries play none.
            if (_vyherneKombinacie.Count >= 16)
            {
                WinAnimationSequence.InsertCallback(t, () =>
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinEnd3);
                });
                t += 3f;
            }
            else if (_vyherneKombinacie.Count >= 8)
            {
                WinAnimationSequence.InsertCallback(t, () =>
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn
                        .LuckyLuckWinEnd2);
                });
                t += 2f;
            }
            else if (_vyherneKombinacie.Count >= 3)
            {
                WinAnimationSequence.InsertCallback(t, () =>
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn
                        .LuckyLuckWinEnd1);
                });
                t += 1f;
            }

            t += 0.1f;

            // With a scatter win, autospin is stopped and the feature start panel replaces normal
            // completion. ShowFeatureGameComplete later runs ShowWinCombinationsComplete.
            if (_isFeatureGame)
            {
                StopAutoSpin(IsAutoSpin);
                WinAnimationSequence.InsertCallback(t, FGWindowScript.ShowPanelStart);
            }
            else
            {
                WinAnimationSequence.InsertCallback(t, () =>
                {
                    ShowWinCombinationsComplete();
                });
            }
        }

        private void ZobrazFeatureGame()
        {
            ScreenHolder.Instance.ShowScreen<MiniGameMegaJokerPopupView>(popup =>
            {
                // The multiplier is read from the last applied prototype and cut to an int, for
                // example 50 when the feature test flag set it.
                popup.SetParams((int) LastPrototype.GetParameter(PrototypeConsts.FEATURE_MULTIPLIER));
            });
        }


        private void HighlightWinItems()
        {
            // With no wins, no item is dimmed.
            if (_vyherneKombinacie.Count <= 0)
            {
                return;
            }

            // Every item is dimmed first, then only the items in win entries are lit again, so an
            // item in any win stays lit.
            foreach (var valec in Cylinders)
            {
                foreach (var i in valec._valecItems)
                {
                    i.Item.GetComponent<MegaJokerValecItemScript>().SetIsDisabled(true);
                }
            }

            for (var j = 0; j < _vyherneKombinacie.Count; j++)
            {
                foreach (var s in _vyherneKombinacie[j]._items)
                {
                    s.SetIsDisabled(false);
                }
            }
        }

        private void AnimateWinLine(int lineNumber)
        {
            // Stops the previous entry's item animations and drawn lines, so only one entry
            // animates at a time.
            ClearWinlines();
            var winline = _vyherneKombinacie[lineNumber];
            for (var i = 0; i < winline._items.Count; i++)
            {
                // Scatter items have no line colour, so they use yellow; line wins use their
                // payline's colour.
                var col = Color.yellow;
                if (winline._lineNumber >= 0)
                {
                    col = Lines[winline._lineNumber].Color;
                }

                winline._items[i].Animate(winline._symbolType, i, winline._items.Count, col, lineNumber);
            }

            // Only real paylines get a drawn line, because the scatter entry's line number of -1
            // cannot index Lines. The path runs from half an item width left of reel 1 to half a
            // width right of reel 5. The offset is scaled by the canvas scale, so _itemWidth 150
            // gives 75 times _CanvasScaleX.
            if (winline._symbolType != 12)
            {
                var lineCoords = new List<Vector3>();
                Vector3 c1 = Valec1._valecItems[Lines[winline._lineNumber].Path[0] + 1].Item.transform.position;
                Vector3 c2 = Valec2._valecItems[Lines[winline._lineNumber].Path[1] + 1].Item.transform.position;
                Vector3 c3 = Valec3._valecItems[Lines[winline._lineNumber].Path[2] + 1].Item.transform.position;
                Vector3 c4 = Valec4._valecItems[Lines[winline._lineNumber].Path[3] + 1].Item.transform.position;
                Vector3 c5 = Valec5._valecItems[Lines[winline._lineNumber].Path[4] + 1].Item.transform.position;
                Vector3 coordLineStart = c1 + Vector3.Scale(new Vector3(-_itemWidth / 2f, 0, 0), new Vector3(
                    CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY, 0));
                Vector3 coordLineEnd = c5 + Vector3.Scale(new Vector3(_itemWidth / 2f, 0, 0), new Vector3(
                    CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY, 0));
                lineCoords.Add(coordLineStart);
                lineCoords.Add(c1);
                lineCoords.Add(c2);
                lineCoords.Add(c3);
                lineCoords.Add(c4);
                lineCoords.Add(c5);
                lineCoords.Add(coordLineEnd);

                HighlightLine.AddLine(lineCoords, Lines[winline._lineNumber].Color);
            }

            // CurrentWin grows entry by entry as the animation shows each win, up to TotalWin.
            // When the sequence is sped up or killed, IsCountingWin guards against adding more
            // after counting ends.
            if (IsCountingWin)
            {
                if (winline._symbolType != 12)
                {
                    CurrentWin += (long) (Bet * (double) (decimal) winline._betWinMultiplier);
                }

                ListaBot.RefreshWin();
                ListaBot.AnimationWinPlay(lineNumber, _vyherneKombinacie.Count, TotalWinMultiplier);
            }
        }

        /// <summary>
        /// Ends the win display, whether it finished or was killed. IsCountingWin is cleared before
        /// the final clear, so that call turns every item back to normal instead of keeping them
        /// dimmed.
        /// </summary>
        protected override void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false)
        {
            base.ShowWinCombinationsComplete(winAnimationSequenceWasKilled);
            WinAnimationSequence = null;
            ListaBot.AnimationWinStop();
            AfterEverySpinActions(_isFeatureGame, _isFeatureGame, winAnimationSequenceWasKilled);
            // When no win popup is shown, the collect-or-gamble sound plays and the risk button
            // blinks.
            if (IsWin && WinPopupType == null)
            {
                SoundManager.PlaySFX(ListaBot.RiskButton.gameObject, SoundModel.Instance.SlotRiskGame.CollectOrGamble,
                    staticSound: true
                );
                ListaBot.RiskButton.CanBlink = true;
            }
            IsCountingWin = false;
            RefreshTimeScale(false);
            ZobrazVyherneKombinacieFinalClear();

            // Autospin chains the next spin through the normal click path. It does not when the
            // sequence was killed, which keeps a chain from being restarted by the kill.
            if (IsAutoSpin && winAnimationSequenceWasKilled == false)
            {
                SpinButtonClick();
            }
        }

        private void ZobrazVyherneKombinacieFinalClear()
        {
            ClearWinlines();
            foreach (var valec in Cylinders)
            {
                // Rows 0 to 5 cover every item on a reel, including the two outside the payline
                // rows.
                for (var i = 0; i < 6; i++)
                {
                    valec._valecItems[i].Item.GetComponent<MegaJokerValecItemScript>().SetIsDisabled(IsCountingWin);
                }
            }
        }

        private void ClearWinlines()
        {
            // Goes through the current win list, so it must run before _vyherneKombinacie is
            // replaced, or old animations would keep playing.
            foreach (var v in _vyherneKombinacie)
            {
                foreach (var mj in v._items)
                {
                    mj.StopAnimation();
                }
            }

            HighlightLine.ClearLines();
        }

        // Kontrola na Feature Game.
        public void ShowPanelStartBonusGameComplete()
        {
            // Public entry that opens the feature game popup with the prototype's feature
            // multiplier.
            ZobrazFeatureGame();
        }

        /// <summary>
        /// Adds the feature game's credits to both the counted and total win. It then turns the
        /// spin button to Collect unless autospin is on, and resumes an autospin that was waiting.
        /// It finishes through the same completion path as a normal win, which can start the next
        /// spin.
        /// </summary>
        public void ShowFeatureGameComplete(long winCredits)
        {
            CurrentWin += winCredits;
            TotalWin += winCredits;
            ListaBot.RefreshWin();
            if (TotalWin > 0)
            {
                IsWin = true;
                if (IsAutoSpin == false) ListaBot.SpinButtonScript.SetState(SpinButtonState.Collect);
                ListaBot.RiskButton.SetActiveRiskButton();
            }

            if (IsWaitingToStartAutoSpin)
            {
                IsWaitingToStartAutoSpin = false;
                IsAutoSpin = true;
            }

            ShowWinCombinationsComplete();
        }

        private void VygenerujPrototype()
        {
            WinPrototypeVo proto = new WinPrototypeVo();
            proto.BetWinMultiplier = 0;
            proto.IsWin = _vyherneKombinacie.Count >= 1;
            foreach (var combination in _vyherneKombinacie)
            {
                proto.BetWinMultiplier += combination._betWinMultiplier;
                if (combination._symbolType == 12)
                {
                    if (_vyherneKombinacie.Count > 1)
                    {
                        return;
                    }

                    proto.SetParameter(PrototypeConsts.IS_FEATURE_GAME, 1);
                }
            }

            for (var i = 0; i < Cylinders.Count; i++)
            {
                for (var s = 1; s < Cylinders[i]._valecItems.Count - 1; s++)
                {
                    proto.SymbolTypes.Add(Cylinders[i]._valecItems[s]._type);
                }
            }
        }
    }
}
