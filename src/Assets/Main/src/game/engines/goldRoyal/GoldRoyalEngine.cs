/*
 * Drives a three-reel, three-row slot machine: it picks the stopping symbols for a spin, runs the
 * reel-stop timeline, scores the result and plays back each winning combination in turn.
 * ProcessWin first fills the reels with random strips. When it finds a prototype with at least
 * nine symbols, it overwrites each reel's three final items with that prototype and keeps it as
 * LastPrototype, which Spin and SpinValecBeforeComplete read to delay and speed up later reels
 * when symbol 9 has appeared. When the third reel reports that its rotation finished, CalculateWin
 * rebuilds _vyherneKombinacie from the paylines and the full-screen check, gives each combination
 * a bet multiplier and sums TotalWin. ShowWinCombinations then schedules one AnimateWinLine call
 * per combination on a DOTween sequence and ends in ShowWinCombinationsComplete, which can start
 * the next auto spin. Editor buttons generate random or forced reel layouts, score them and turn
 * them into win prototypes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.simulator;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.src.game.engines.goldRoyal
{
    /// <summary>
    /// Symbol type 9 acts as a wild throughout the scoring: it matches any symbol on a payline and
    /// is counted in _jokerCount, while types 1 to 8 are the paying symbols.
    /// </summary>
    public class GoldRoyalEngine : LevelEngine
    {
        /// <summary>
        /// The three reels from left to right. Init puts them into Cylinders in this order, and
        /// prototype symbol lists follow the same order: indices 0-2 for Valec1, 3-5 for Valec2 and
        /// 6-8 for Valec3.
        /// </summary>
        public ValecScript Valec1;
        public ValecScript Valec2;
        public ValecScript Valec3;

        private const int _itemWidth = 225;
        /// <summary>
        /// Passed to every reel's Init together with the item prefab path and a row count of 3.
        /// </summary>
        private const int _itemHeight = 127;

        private const float RESPIN_TIME = 2f;

        //debug stuff
        public int ZobrazVyhruIndex;
        //end debug stuff

        public List<GoldRoyalWinLineVo> _vyherneKombinacie = new List<GoldRoyalWinLineVo>();

        /// <summary>
        /// Last type returned by GetRandomSelectedType. It is shared by all reels and all calls, so
        /// the first symbol of a new strip may repeat the last symbol of the previous strip.
        /// </summary>
        private int _prewRandomType = 1;
        /// <summary>
        /// Number of layouts that VygenerujPocet and VygenerujFeatureBary produce per button press.
        /// </summary>
        public int GeneratorPocet = 1;

        /// <summary>
        /// inicializuje slot
        /// </summary>
        public override void Init()
        {
            // Cylinders is filled before base.Init runs, so anything the base class does with the
            // reel list sees all three reels.
            Cylinders = new List<ValecScript>() {Valec1, Valec2, Valec3};
            base.Init();
            ListaTopScript.Instace.SetSkinNone();
        }
        
        
        /// <summary>
        /// volanie tocenia
        /// </summary>
        public override void SpinButtonClick()
        {
            // The base handler runs first; the checks below then decide between changing the time
            // scale, showing the win, or spinning.
            base.SpinButtonClick();
            
            // A non-interactable spin button means the click ends here, after the base handling.
            if (!ListaBot.SpinButtonScript.SpinButton.interactable)
            {
                return;
            }

            if (IsCountingWin)
            {
                // While wins are being counted, a click only calls RefreshTimeScale(true), and
                // only once the win sequence has run for at least 0.21 s including loops; earlier
                // clicks do nothing.
                if (WinAnimationSequence != null && WinAnimationSequence.Elapsed(true) >= 0.21f)
                {
                    RefreshTimeScale(true);
                }
            }
            else
            {
                if (IsSpinning)
                {
                    // During a spin, a click changes the time scale only while the spin timeline
                    // has not yet reached its full duration.
                    if (SpinSequence.Elapsed(true) < SpinSequence.Duration(true))
                    {
                        RefreshTimeScale(true);
                    }
                }
                else 
                {
                    // When idle with a pending win, the click shows the win animation instead of
                    // starting a new spin, so Spin is reached only when there is no win.
                    if(IsWin)
                    {
                        ListaBot.ShowWinAnimation();
                    }
                    else
                    {
                        Spin();
                    }
                        
                }
            }
        }

        public override bool Spin()
        {
            
            // If the base class refuses the spin, no reel is rotated and no timeline is built.
            if (!base.Spin())
            {
                return false;
            }
            RefreshButtons();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.SpinButton);

            // Every reel gets the same rotation count; the moment each reel actually stops is
            // decided by the callbacks scheduled below.
            var spins = 14;
            Valec1.Rotate(spins);
            Valec2.Rotate(spins);
            Valec3.Rotate(spins);
            
            var spintime = 0f;
            // Tagging the sequence with TweensId groups it with the engine's other tweens.
            SpinSequence = DOTween.Sequence();
            SpinSequence.SetId(TweensId);
            
            // Timeline with no symbol 9: Valec1 stops at 0.6 s, Valec2 at 0.8 s and Valec3 at 1.0
            // s, and each stop is followed 0.2 s later by SpinValecBeforeComplete for that reel.
            spintime += 0.6f;
            SpinSequence.InsertCallback(spintime, () =>
            {
                Valec1.Stop();
            });
            SpinSequence.InsertCallback(spintime + 0.2f, () =>
            {
                SpinValecBeforeComplete(Valec1);
            });
            spintime += 0.2f;

            // One or more 9s among Valec1's final symbols (LastPrototype indices 0-2) delay Valec2
            // by 2 s. For example, symbols starting [9,3,4] move Valec2 from 0.8 s to 2.8 s and
            // Valec3 from 1.0 s to 3.0 s. The same condition raises Valec2's _speed in
            // SpinValecBeforeComplete.
            if (LastPrototype.SymbolTypes.GetRange(0, 3).Count(x=>x==9)>=1)
            {
                spintime += 2f;
            }
            
            SpinSequence.InsertCallback(spintime, () =>
            {
                Valec2.Stop();
            });
            SpinSequence.InsertCallback(spintime + 0.2f, () =>
            {
                SpinValecBeforeComplete(Valec2);
            });
            spintime += 0.2f;
            
            // At least two 9s across the first two reels (indices 0-5) delay Valec3 by another 2
            // s; with one 9 on each of the first two reels, Valec3 stops at 5.0 s.
            if (LastPrototype.SymbolTypes.GetRange(0, 6).Count(x=>x==9)>=2)
            {
                spintime += 2f;
            }

            SpinSequence.InsertCallback(spintime, () =>
            {
                Valec3.Stop();
            });
            SpinSequence.InsertCallback(spintime + 0.2f, () =>
            {
                SpinValecBeforeComplete(Valec3);
            }); 
            // Returning true only means the stops are scheduled; scoring happens later, when
            // Valec3 raises SignalRotationFinished.
            return true;
        }

        /// <summary>
        /// Runs 0.2 s after a reel's Stop call and reacts to the symbols that reel lands on, using
        /// the same LastPrototype indices as Spin. It plays a sound when the reel shows a 9. Under
        /// the same conditions that lengthened the timeline, it plays a second sound and increments
        /// the next reel's _speed.
        /// </summary>
        private void SpinValecBeforeComplete(ValecScript valec)
        {
            if (valec == Valec1)
            {
                if (LastPrototype.SymbolTypes[0] == 9 || LastPrototype.SymbolTypes[1] == 9 || LastPrototype.SymbolTypes[2] == 9)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);
                }

                // This count is the same test Spin uses, so the 2 s delay for Valec2 and its speed
                // increase go together.
                if (LastPrototype.SymbolTypes.GetRange(0, 3).Count(x => x == 9) >= 1)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckValecDotacanie);
                    Valec2._speed++;
                }
            }

            if (valec == Valec2)
            {
                if (LastPrototype.SymbolTypes[3] == 9 || LastPrototype.SymbolTypes[4] == 9 || LastPrototype.SymbolTypes[5] == 9)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);
                }

                // Two or more 9s across both first reels speed up Valec3. A single 9 on Valec2
                // with none on Valec1 only plays the first sound.
                if (LastPrototype.SymbolTypes.GetRange(0, 6).Count(x => x == 9) >= 2)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckValecDotacanie);
                    Valec3._speed++;
                }
            }

            if (valec == Valec3)
            {
                if (LastPrototype.SymbolTypes[6] == 9 || LastPrototype.SymbolTypes[7] == 9 || LastPrototype.SymbolTypes[8] == 9)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);
                }
            }
        }

        /// <summary>
        /// Listener for each reel's SignalRotationFinished. Every reel is passed to
        /// OnValecSpinComplete, but the spin counts as finished only when Valec3 reports, since it
        /// is the last reel scheduled to stop.
        /// </summary>
        private void SpinValecSequenceComplete(ValecScript valec)
        {
            OnValecSpinComplete(valec);
            
            if (valec == Valec3)
            {
                OnSpinComplete();
            }
        }

        private void OnSpinComplete()
        {
            // The time scale is reset before scoring; then IsSpinning is cleared and the buttons
            // are refreshed, so the next click is handled as idle.
            RefreshTimeScale(false);
            CalculateWin();
            IsSpinning = false;
            RefreshButtons();
        }
        

        /// <summary>
        /// Each reel uses the GoldRoyalValecItem prefab with three rows; isGeneratorMode is passed
        /// through for the editor generators.
        /// </summary>
        protected override void InitValce(bool isGeneratorMode = false)
        {
            Valec1.Init("ValecItems/GoldRoyalValecItem", _itemHeight, 3, false, isGeneratorMode);
            Valec2.Init("ValecItems/GoldRoyalValecItem", _itemHeight, 3, false, isGeneratorMode);
            Valec3.Init("ValecItems/GoldRoyalValecItem", _itemHeight, 3, false, isGeneratorMode);

            // The rotation-finished signal attached here is what leads to OnSpinComplete and
            // scoring.
            foreach (var valecScript in Cylinders)
            {
                valecScript.SignalRotationFinished.AddListener(SpinValecSequenceComplete);
                valecScript.SignalValecItemClick.AddListener(SignalValecItemClick);
            }
        }
        
        /// <summary>
        /// Clicking a reel item replaces its symbol with the next one from GoldRoyalSymbols, so a
        /// layout can be edited by hand.
        /// </summary>
        private void SignalValecItemClick(IValecItemScript valecItem)
        {
            valecItem.SetType(GoldRoyalSymbols.GetNextSymbol(valecItem._type));
        }

        /// <summary>
        /// Builds a random rotation strip of 40 symbols per reel and three random final symbols per
        /// reel. All of them come from GetRandomSelectedType with a 90% chance of changing type, so
        /// no list holds more than one 9 or more than one 8.
        /// </summary>
        protected override void NaplnValce()
        {
            //rotacne 
            List<int> symbols = new List<int>();
            var itemsCount = 40;
            var pravdepodobnostZmeny = 90;
            for (var i = 0; i < itemsCount; i++)
            {
                symbols.Add(GetRandomSelectedType(symbols, pravdepodobnostZmeny));
            }

            Valec1._rotateItemsTypes = symbols;

            symbols = new List<int>();
            for (var i = 0; i < itemsCount; i++)
            {
                symbols.Add(GetRandomSelectedType(symbols, pravdepodobnostZmeny));
            }

            Valec2._rotateItemsTypes = symbols;

            symbols = new List<int>();
            for (var i = 0; i < itemsCount; i++)
            {
                symbols.Add(GetRandomSelectedType(symbols, pravdepodobnostZmeny));
            }

            Valec3._rotateItemsTypes = symbols;

            
            // The final symbols are random as well; ProcessWin replaces them when it finds a
            // usable prototype.
            symbols = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                symbols.Add(GetRandomSelectedType(symbols, pravdepodobnostZmeny));
            }

            // SetLastItems sets what the reel shows when it stops.
            Valec1.SetLastItems(symbols);

            symbols = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                symbols.Add(GetRandomSelectedType(symbols, pravdepodobnostZmeny));
            }

            Valec2.SetLastItems(symbols);

            symbols = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                symbols.Add(GetRandomSelectedType(symbols, pravdepodobnostZmeny));
            }

            Valec3.SetLastItems(symbols);
        }

        /// <summary>
        /// Chooses the outcome of the coming spin before the reels move. The prototype sources are
        /// checked in order and the last one that applies wins: the brain's pick for the bet,
        /// currency and player level, then a prototype forced by LevelEngineBoss, then the
        /// feature-game test, then the multiplier test.
        /// </summary>
        public override void ProcessWin()
        {
            RideHelper.RecountGameSessionBeforeSpin();
            // NaplnValce runs first, so the reels have random strips and fallback final symbols
            // even when no prototype is usable.
            NaplnValce();
            var winPrototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet, "Levels/GoldRoyal", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());

            if (LevelEngineBoss.Instance.WinPrototype != null)
            {
                winPrototype = LevelEngineBoss.Instance.WinPrototype;
            }
            
            if (LevelEngineBoss.Instance.TestZadelFeatureGame)
            {
                winPrototype = BrainScript.Instance.GetFeatureGamePrototypeByLevelPrefabId(
                    LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
            }

            if (LevelEngineBoss.Instance.TestZadelNasobok)
            {
                var nasobok = LevelEngineBoss.Instance._testNasobok;

                // The multiplier test accepts only multipliers listed in the level's
                // WantedMulitpliers. An unlisted value falls back to the first listed one and the
                // list is logged as an error; for example, wanted [2,5,10] with 7 requested uses
                // 2.
                var wNasobky = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SlotStettings.WantedMulitpliers;
                
                if (wNasobky.IndexOf(nasobok) == -1)
                {
                    nasobok = wNasobky[0];
                    var mess = string.Join(";", wNasobky.Select(x => x.ToString()).ToArray());
                    Debug.LogError(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId + " nema taky nasoobok definovany! su definovane tieto:" + mess);
                }

                winPrototype = WinPrototypes.Instance.GetRandomByWinMultiplier(nasobok, "Levels/GoldRoyal");
            }

            // A null prototype, or one with fewer than nine symbols, leaves NaplnValce's random
            // final symbols in place and does not update LastPrototype.
            if (winPrototype != null && winPrototype.SymbolTypes.Count >= 9)
            {
                // Symbols are split by reel: 0-2 go to Valec1, 3-5 to Valec2 and 6-8 to Valec3.
                Valec1.SetLastItems(winPrototype.SymbolTypes.GetRange(0, 3).ToList());
                Valec2.SetLastItems(winPrototype.SymbolTypes.GetRange(3, 3).ToList());
                Valec3.SetLastItems(winPrototype.SymbolTypes.GetRange(6, 3).ToList());
                LastPrototype = winPrototype;
            }
        }

        //pouzity na generovanie vyslednych symbolov na valcoch
        /// <summary>
        /// nahodne vygeneruje jeden typ na valci
        /// </summary>
        /// <param name="valecSymbols">List typov ktore uz boli nahodne vygenerovane pre valec zaisti ze
        ///koeficient je v tomto zonezname unikatny</param>
        /// <param name="pravdepodobnostZmeny">Number from 0 to 100</param>
        /// <returns></returns>
        private int GetRandomSelectedType(List<int> valecSymbols, int pravdepodobnostZmeny = 90)
        {
            // Starts from the previous type. Random.Range(0, 100) returns 0-99, so with
            // pravdepodobnostZmeny 90 a new type is drawn in 90 of 100 cases and the previous type
            // is repeated in the rest.
            var typ = _prewRandomType;
            if (UnityEngine.Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                typ = GetRandomType();
            }

            // again stays true when typ is not 9, so the 8 check below can run. If the 9 check did
            // run, again ends true only when a replacement was drawn, and that replacement is 1-4,
            // so the 8 check is skipped.
            var again = true;

            // A 9 is kept only if the list has no 9 yet; otherwise it becomes a low type 1-4.
            // Example: with list [3, 9], a drawn 9 becomes one of 1, 2, 3 or 4.
            while (again && typ == 9)
            {
                again = false;
                foreach (var item in valecSymbols)
                {

                    if (item == 9)
                    {
                        again = true;
                        typ = GetRandomLowType();
                    }
                }
            }

            // Same rule for 8: an 8 is replaced by a low type if the list already holds one.
            while (again && typ == 8)
            {
                again = false;
                foreach (var item in valecSymbols)
                {

                    if (item == 8)
                    {
                        again = true;
                        typ = GetRandomLowType();
                    }
                }
            }

            // Stored so that the next call can repeat this type.
            _prewRandomType = typ;

            return typ;
        }

        /// <summary>
        /// vrati nahodny typ
        /// </summary>
        /// <returns></returns>
        private int GetRandomType()
        {
            // Integer Random.Range excludes the upper bound, so this returns 1-9, including the
            // wild 9.
            return UnityEngine.Random.Range(1, 10);
        }

        private int GetRandomTypeNonJoker()
        {
            // Returns 1-8, every type except 9.
            return UnityEngine.Random.Range(1, 9);
        }

        private int GetRandomLowType()
        {
            // Returns 1-4, the low types that GetRandomSelectedType uses as replacements and
            // NaplnValceDebugLow fills reels with.
            return UnityEngine.Random.Range(
                1,
                5);
        }
        
        protected override void CalculateWin()
        {
            // Set before the combinations are built, so AnimateWinLine adds to CurrentWin while
            // the playback runs.
            IsCountingWin = true;

            // A fresh list for each spin. Paylines are scored first, then the full-screen win, and
            // multipliers are assigned only after both are in the list; the scoring reads the
            // items now on the reels, not LastPrototype.
            _vyherneKombinacie = new List<GoldRoyalWinLineVo>();
            SpocitajLines();
            SpocitajWinX2();
            FixAndRecountMultipliers();
            
            TotalWin = 0;
            TotalWinMultiplier = 0;
            foreach (var winline in _vyherneKombinacie)
            {
                // Each combination's win is truncated to a whole number separately: Bet 3 with
                // multiplier 1.5 adds 4, so two such lines give 8, not 9.
                TotalWin+=(long)(Bet * (double)(decimal)winline._betWinMultiplier);
                TotalWinMultiplier += winline._betWinMultiplier;
            }

            // IsWin depends on the truncated total, so a win that truncates to 0 counts as no win.
            IsWin = TotalWin > 0;
            base.CalculateWin();
        }

        /// <summary>
        /// Every item of every winning combination gets the flare and corner animations; an item
        /// shared by several combinations is animated once per combination.
        /// </summary>
        protected override void ShowBigWinAnimationsOnItems()
        {
            foreach (var winLineVo in _vyherneKombinacie)
            {
                foreach (var goldRoyalValecItemScript in winLineVo._items)
                {
                    goldRoyalValecItemScript.AnimateBigFlare();
                    goldRoyalValecItemScript.AnimateCorner();
                }
            }
        }

        /// <summary>
        /// Checks each payline in Lines. Path holds one row index (0-2) per reel, and the +1 skips
        /// each reel's item 0, so rows map to _valecItems 1-3.
        /// </summary>
        private void SpocitajLines()
        {
            for (int i = 0; i < Lines.Count; i++)
            {
                var item1 = Valec1._valecItems[Lines[i].Path[0] + 1].Item.GetComponent<GoldRoyalValecItemScript>();
                var item2 = Valec2._valecItems[Lines[i].Path[1] + 1].Item.GetComponent<GoldRoyalValecItemScript>();
                var item3 = Valec3._valecItems[Lines[i].Path[2] + 1].Item.GetComponent<GoldRoyalValecItemScript>();

                int zhodnyTyp = 0;
                var winLineVo = new GoldRoyalWinLineVo();
                //zistuje aky typ prevazuje na tejto linii
                if (item1._type != 9)
                {
                    zhodnyTyp = item1._type;
                }
                else if (item2._type != 9)
                {
                    zhodnyTyp = item2._type;
                }
                else if (item3._type != 9)
                {
                    zhodnyTyp = item3._type;
                }
                else
                {
                    // Only a line of three 9s reaches this branch.
                    zhodnyTyp = 9;
                }

                winLineVo._symbolType = zhodnyTyp;

                winLineVo._jokerCount = 0;
                if (item1._type == 9)
                {
                    winLineVo._jokerCount += 1;
                }

                if (item2._type == 9)
                {
                    winLineVo._jokerCount += 1;
                }

                if (item3._type == 9)
                {
                    winLineVo._jokerCount += 1;
                }

                // A line of three 9s pays as every type at once: eight combinations, types 1-8,
                // each with _jokerCount 3. With the multipliers in CountBetMultiplierInWinline,
                // one such line adds 4 × 1.5 + 2 × 6 + 9 + 30 = 57 to the total multiplier.
                if (winLineVo._jokerCount == 3)
                {
                    for (int j = 1; j < 9; j++)
                    {
                        winLineVo = new GoldRoyalWinLineVo();
                        winLineVo._symbolType = j;
                        winLineVo._lineNumber = i;
                        winLineVo._jokerCount = 3;
                        
                        winLineVo._items.Add(item1);
                        winLineVo._items.Add(item2);
                        winLineVo._items.Add(item3);

                        _vyherneKombinacie.Add(winLineVo);
                    }
                }
                else if ((item1._type == zhodnyTyp || item1._type == 9)
                         && (item2._type == zhodnyTyp || item2._type == 9)
                         && (item3._type == zhodnyTyp || item3._type == 9))
                {
                    // Reached only when each item is the line type or a 9. For example, 9,5,5
                    // gives type 5 with one wild and wins, while 5,9,6 gives type 5 but the 6
                    // breaks the match and nothing is added.
                    winLineVo._lineNumber = i;

                    winLineVo._items.Add(item1);
                    winLineVo._items.Add(item2);
                    winLineVo._items.Add(item3);

                    _vyherneKombinacie.Add(winLineVo);
                }
            }
        }

        /// <summary>
        /// Full-screen win: all nine visible items (rows 1-3 of each reel) must be the same low
        /// type 1-4, with no 9 substituting. It is added on top of the paylines those symbols also
        /// form.
        /// </summary>
        private void SpocitajWinX2()
        {
            var valec11 = Valec1._valecItems[1].Item.GetComponent<GoldRoyalValecItemScript>();
            var valec12 = Valec1._valecItems[2].Item.GetComponent<GoldRoyalValecItemScript>();
            var valec13 = Valec1._valecItems[3].Item.GetComponent<GoldRoyalValecItemScript>();
            var valec21 = Valec2._valecItems[1].Item.GetComponent<GoldRoyalValecItemScript>();
            var valec22 = Valec2._valecItems[2].Item.GetComponent<GoldRoyalValecItemScript>();
            var valec23 = Valec2._valecItems[3].Item.GetComponent<GoldRoyalValecItemScript>();
            var valec31 = Valec3._valecItems[1].Item.GetComponent<GoldRoyalValecItemScript>();
            var valec32 = Valec3._valecItems[2].Item.GetComponent<GoldRoyalValecItemScript>();
            var valec33 = Valec3._valecItems[3].Item.GetComponent<GoldRoyalValecItemScript>();

            var winLineVo = new GoldRoyalWinLineVo();
            // The type is taken from Valec1's top visible item; if that item is 5-9, no
            // full-screen check is made.
            winLineVo._symbolType = valec11._type;
            if ( 
                winLineVo._symbolType == 1 
                || winLineVo._symbolType == 2 
                || winLineVo._symbolType == 3
                || winLineVo._symbolType == 4
                )
            {

                if (valec11._type == winLineVo._symbolType
                    && valec12._type == winLineVo._symbolType
                    && valec13._type == winLineVo._symbolType
                    && valec21._type == winLineVo._symbolType
                    && valec22._type == winLineVo._symbolType
                    && valec23._type == winLineVo._symbolType
                    && valec31._type == winLineVo._symbolType
                    && valec32._type == winLineVo._symbolType
                    && valec33._type == winLineVo._symbolType)
                {
                    winLineVo._jokerCount = 0;
                    // _lineNumber -1 marks the full-screen combination. AnimateWinLine colours it
                    // yellow and draws no line for it, and ShowWinCombinations gives it extra
                    // time.
                    winLineVo._lineNumber = -1;
                        
                    winLineVo._items.Add(valec11);
                    winLineVo._items.Add(valec12);
                    winLineVo._items.Add(valec13);
                    winLineVo._items.Add(valec21);
                    winLineVo._items.Add(valec22);
                    winLineVo._items.Add(valec23);
                    winLineVo._items.Add(valec31);
                    winLineVo._items.Add(valec32);
                    winLineVo._items.Add(valec33);

                    _vyherneKombinacie.Add(winLineVo);
                }
            }
        }

       
        /// <summary>
        /// Runs after all combinations exist and sets _betWinMultiplier on each one in place.
        /// </summary>
        private void FixAndRecountMultipliers()
        {
            foreach (var winline in _vyherneKombinacie)
            {
                CountBetMultiplierInWinline(winline);
            }
        }
        
        /// <summary>
        /// Looks up the payout multiplier from the combination's type, item count and wilds. Any
        /// case not listed here, such as type 9 or a low type with a count other than 3 or 9,
        /// yields 0.
        /// </summary>
        private void CountBetMultiplierInWinline(GoldRoyalWinLineVo winline)
        {
            float multiplier = 0;
            switch (winline._symbolType)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    // Low types 1-4 on a payline pay 1, or 1.5 with at least one wild.
                    if (winline._items.Count == 3)
                    {
                        multiplier = winline._jokerCount > 0 ? 1.5f : 1f;
                    }

                    // Nine items mark the full-screen combination, which pays 27 and never
                    // contains a wild.
                    if (winline._items.Count == 9)
                    {
                        multiplier = 27f;
                    }
                    break;
                // Types 5-8 are priced by wilds alone, whatever the item count: types 5 and 6 pay
                // 4 or 6, type 7 pays 6 or 9, and type 8 pays 20 or 30.
                case 5:
                case 6:
                    multiplier = winline._jokerCount > 0 ? 6 : 4f;
                    break;
                case 7:
                    multiplier = winline._jokerCount > 0 ? 9f : 6f;
                    break;
                case 8:
                    multiplier = winline._jokerCount > 0 ? 30f : 20f;
                    break;
            }

            winline._betWinMultiplier = multiplier;
        }

        /// <summary>
        /// zobrazi vyherne kombinacie
        /// </summary>
        protected override void ShowWinCombinations()
        {
            // Builds the playback timeline. Each combination gets an AnimateWinLine callback, and
            // the gap before the next one grows with wilds, with the full-screen win and with
            // higher types.
            HighlightWinItems();
            WinAnimationSequence = DOTween.Sequence();
            WinAnimationSequence.SetId(TweensId);

            // Example: the first combination starts at 0.2 s; if it is type 8 with a wild, the
            // next one starts 0.8 + 0.7 + 5 = 6.5 s later, at 6.7 s.
            var animTime = 0.2f;
            for (int index = 0; index < _vyherneKombinacie.Count; index++)
            {
                // Copied into a loop-local variable so that each callback receives its own index,
                // not the final loop value.
                int lineOrder = index;
                // Passed to AnimateWinLine as the duration of the win counter refresh: 0.5 s base,
                // 1.2 s with a wild, 2.0 s for the full-screen win.
                var multiplikator = 0.5f;
                if (_vyherneKombinacie[index]._jokerCount > 0)
                {
                    multiplikator += 0.7f;
                }

                if (_vyherneKombinacie[index]._lineNumber == -1)
                {
                    multiplikator += 1.5f;
                }

                WinAnimationSequence.InsertCallback(animTime, () =>
                {
                    AnimateWinLine(
                        lineOrder,
                        multiplikator);
                });

                animTime += 0.8f;

                if (_vyherneKombinacie[index]._jokerCount > 0)
                {
                    animTime += 0.7f;
                }

                if (_vyherneKombinacie[index]._lineNumber == -1)
                {
                    animTime += 1.5f;
                }

                if(_vyherneKombinacie[index]._symbolType == 5
                   || _vyherneKombinacie[index]._symbolType == 6
                   || _vyherneKombinacie[index]._symbolType == 7)
                {
                    animTime += 1.0f;
                }

                if (_vyherneKombinacie[index]._symbolType == 8)
                {
                    animTime += 5f;
                }
            }

            // Completion runs 0.1 s after the last gap; with no combinations, that is at 0.3 s.
            animTime += 0.1f;
            WinAnimationSequence.InsertCallback(animTime, () =>
            {
                ShowWinCombinationsComplete();
            });
        }

        /// <summary>
        /// Dims every item on every reel, then re-enables those that belong to at least one
        /// combination; with no combinations, nothing changes.
        /// </summary>
        private void HighlightWinItems()
        {
            if (_vyherneKombinacie.Count > 0)
            {
                foreach (var valecScript in Cylinders)
                {
                    foreach (var valecItem in valecScript._valecItems)
                    {
                        valecItem.Item.GetComponent<GoldRoyalValecItemScript>().SetIsDisabled(true);
                    }                    
                }
            
                for (int j = 0; j < _vyherneKombinacie.Count; j++)
                {
                    foreach (var goldRoyalValecItemScript in _vyherneKombinacie[j]._items)
                    {
                        goldRoyalValecItemScript.SetIsDisabled(false);
                    }
                }
            }
        }

        /// <summary>
        /// Shows one combination: it stops the previous animations, animates this combination's
        /// items, draws its payline and, while counting, adds its win to CurrentWin. The animTime
        /// parameter only sets the duration passed to ListaBot.RefreshWin.
        /// </summary>
        private void AnimateWinLine(int lineOrder, float animTime = 0.4f)
        {
            ClearWinlines();

            var gmWin = _vyherneKombinacie[lineOrder];
            for (var i = 0; i < gmWin._items.Count; i++)
            {
                // Paylines use their own colour from Lines; the full-screen combination
                // (_lineNumber -1) stays yellow.
                var winColor = Color.yellow;
                if (gmWin._lineNumber >= 0)
                {
                    winColor = Lines[gmWin._lineNumber].Color;
                }
                
                gmWin._items[i].Animate(
                    gmWin._symbolType, 
                    i, 
                    gmWin._items.Count, 
                    winColor, 
                    lineOrder, 
                    gmWin._lineNumber,
                    gmWin._jokerCount);
            }

            //zvyraznit liniu
            if (gmWin._lineNumber != -1)
            {
                // Builds a five-point polyline from the three item centres plus points 112.5 units
                // left of the first and right of the third. These offsets are scaled by the canvas
                // scale, so the line reaches past the outer reels at any resolution.
                var line = new List<Vector3>();
                var item1Pos = Valec1._valecItems[Lines[gmWin._lineNumber].Path[0]+1].Item.transform.position;
                var item2Pos = Valec2._valecItems[Lines[gmWin._lineNumber].Path[1]+1].Item.transform.position;
                var item3Pos = Valec3._valecItems[Lines[gmWin._lineNumber].Path[2]+1].Item.transform.position;

                var item4Pos = item1Pos + Vector3.Scale(new Vector3(-112.5f, 0f, 0f), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX,CanvasScalerCustom.Instance._CanvasScaleY, 0f));
                var item5Pos = item3Pos + Vector3.Scale(new Vector3(112.5f, 0f, 0f), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX,CanvasScalerCustom.Instance._CanvasScaleY, 0f));

                line.Add(item4Pos);
                line.Add(item1Pos);
                line.Add(item2Pos);
                line.Add(item3Pos);
                line.Add(item5Pos);

                HighlightLine.AddLine(line, Lines[gmWin._lineNumber].Color, 6);
            }


            if (IsCountingWin)
            {
                // Uses the same truncated formula as CalculateWin, so once every combination has
                // played, CurrentWin has grown by TotalWin.
                CurrentWin += (long) (Bet * (double) (decimal) gmWin._betWinMultiplier);
                ListaBot.RefreshWin(true, animTime);
                ListaBot.AnimationWinPlay(lineOrder, _vyherneKombinacie.Count, TotalWinMultiplier);
            }
        }

        /// <summary>
        /// Ends the playback, whether it ran out or was killed. It informs the base class, stops
        /// the bottom-bar animation and runs the per-spin actions, with both flags set when
        /// TotalWinMultiplier is 66 or more.
        /// </summary>
        protected override void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false)
        {
            base.ShowWinCombinationsComplete(winAnimationSequenceWasKilled);
            
            // Cleared so that SpinButtonClick no longer sees a running win sequence.
            WinAnimationSequence = null;
            
            ListaBot.AnimationWinStop();
            AfterEverySpinActions(TotalWinMultiplier >= 66, TotalWinMultiplier >= 66, winAnimationSequenceWasKilled);
            // When a win remains and no win popup is set, a looping collect-or-gamble sound plays
            // on the risk button and the button is allowed to blink.
            if (IsWin && WinPopupType == null)
            {
                SoundManager.PlaySFX(ListaBot.RiskButton.gameObject, SoundModel.Instance.SlotRiskGame.CollectOrGamble, true, 0, float.MaxValue, float.MaxValue, null, SoundDuckingSetting.DoNotDuck);
                ListaBot.RiskButton.CanBlink = true;
            }
    
            // IsCountingWin must be false before the final clear, because that call uses it to set
            // the disabled state of the items.
            IsCountingWin = false;
            RefreshTimeScale(false);
            ZobrazVyherneKombinacieFinalClear();
            // Auto spin continues only when the playback finished on its own; a killed sequence
            // stops the chain.
            if (IsAutoSpin && !winAnimationSequenceWasKilled)
            {
                SpinButtonClick();
            }
        }

        /// <summary>
        /// Stops the animations and payline, then sets the disabled state of items 0-4 on each reel
        /// to IsCountingWin, which is false when called from ShowWinCombinationsComplete.
        /// </summary>
        private void ZobrazVyherneKombinacieFinalClear()
        {
            ClearWinlines();
            foreach (var valecScript in Cylinders)
            {
                for (int j = 0; j < 5; j++)
                {
                    valecScript._valecItems[j].Item.GetComponent<GoldRoyalValecItemScript>().SetIsDisabled(IsCountingWin);
                }
            }
        }

        /// <summary>
        /// Stops the animations on the items of every combination in the current list and removes
        /// all drawn lines.
        /// </summary>
        private void ClearWinlines()
        {
            foreach (var winLineVo in _vyherneKombinacie)
            {
                foreach (var goldRoyalValecItemScript in winLineVo._items)
                {
                    goldRoyalValecItemScript.StopAnimation();
                }
            }
            HighlightLine.ClearLines();
        }
        #region run only in editor BEHAVIOUR ==========================================================================


        /// <summary>
        /// nahodne vygeneruje typy na slote a vypise hlavnu vyhru x koeficient
        /// </summary>
        [ShowAsButton]
        public void VygenerujNahodnuVyhru()
        {
            // Random reels are rebuilt in generator mode and then scored and logged.
            NaplnValceDebug();
            InitValce(true);
            LogniInformacieOVyhre();
        }

        /// <summary>
        /// generuje podla pocet a da to do zoznamu
        /// </summary>
        [ShowAsButton]
        public void VygenerujPocet()
        {
            // Each pass builds a random layout; after the loop, the level's prototypes are sorted
            // by multiplier.
            for (var i = 0; i < GeneratorPocet; i++)
            {
                NaplnValceDebug();
                InitValce(true);
                PridajDoZoznamuVyhier();
            }

            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/GoldRoyal");
        }

        [ShowAsButton]
        public void VygenerujFeatureBary()
        {
            for (var i = 0; i < GeneratorPocet; i++)
            {
                NaplnValceDebugLow();
                foreach (var valec in Cylinders)
                {
                    // Random.Range(1, 4) picks row 1, 2 or 3, so each reel gets one 9 in its
                    // visible area over a background of low types 1-4.
                    valec._rotateItemsTypes[UnityEngine.Random.Range(1, 4)] = 9;
                }
                InitValce(true);
                PridajDoZoznamuVyhier();
            }

            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/GoldRoyal");
        }

        [ShowAsButton]
        public void VygenerujMalePlnky()
        {
            // Runs for types 1-4 and fills rows 1-3 of every reel with the same type, the layout
            // that triggers the full-screen win.
            for (var i = 1; i < 5; i++)
            {
                NaplnValceDebugLow();
                foreach (var valec in Cylinders)
                {
                    valec._rotateItemsTypes[1] = i;
                    valec._rotateItemsTypes[2] = i;
                    valec._rotateItemsTypes[3] = i;
                }
                InitValce(true);
                PridajDoZoznamuVyhier();
            }

            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/GoldRoyal");
        }

        /// <summary>
        /// logne informacie o vyhrach, vypise hlavnu vyhru x koeficient
        /// </summary>
        [ShowAsButton]
        public void LogniInformacieOVyhre()
        {
            // Scores the current reels the same way CalculateWin does, without touching TotalWin
            // or IsWin. It then logs the prototype that VygenerujPrototype accepts, or a message
            // when the layout is rejected.
            _vyherneKombinacie = new List<GoldRoyalWinLineVo>();
            SpocitajLines();
            SpocitajWinX2();
            FixAndRecountMultipliers();

            var winpro = VygenerujPrototype();

            if(!winpro.IsNullOrDestroyed())
            {
                Debug.Log("IsWin:" + winpro.IsWin + " BetWinMultiplier:" + winpro.BetWinMultiplier);
            }
            else
            {
                Debug.Log("nevhodny prototyp na vyhru");
            }
        }

        [ShowAsButton]
        public void PridajDoZoznamuVyhier()
        {
        }

        [ShowAsButton]
        public void ZobrazVyhruNaIndexe()
        {
            // Loads the prototype at ZobrazVyhruIndex onto the reels, rebuilds them and logs the
            // score.
            NaplnValceDebug(ZobrazVyhruIndex);
            InitValce(true);
            LogniInformacieOVyhre();
        }

        [ShowAsButton]
        public void ZobrazVyhruNaIndexeNEXT()
        {
            // Steps forward with wrap-around: with 10 prototypes, index 9 becomes 10 and is reset
            // to 0.
            ZobrazVyhruIndex += 1;
            var vyhryVstudio =
                WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].
                    WinPrototypes;
            if (ZobrazVyhruIndex >= vyhryVstudio.Count)
            {
                ZobrazVyhruIndex = 0;
            }

            ZobrazVyhruNaIndexe();
        }

        [ShowAsButton]
        public void ZobrazVyhruNaIndexePREW()
        {
            // Steps back with wrap-around: from 0 it goes to the last index, Count - 1.
            ZobrazVyhruIndex -= 1;
            if (ZobrazVyhruIndex < 0)
            {
                var vyhryVstudio =
                    WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId]
                        .WinPrototypes;
                ZobrazVyhruIndex = vyhryVstudio.Count - 1;
            }

            ZobrazVyhruNaIndexe();
        }

        /// <summary>
        /// nahodne vygeneruje typy na valcoch
        /// </summary>
        private void NaplnValceDebug(int indexVyhry = -1, bool isWin = true)
        {
            // Fills each reel with five random symbols (items 0-4), seeding _prewRandomType first.
            // When indexVyhry is a valid index into the level's win list, or into the lose list
            // when isWin is false, rows 1-3 are overwritten with that prototype's nine symbols.
            List<int> symbols = new List<int>();

            //rotacne 
            _prewRandomType = GetRandomType();
            // Each reel draws its own change chance from 45-79%, so these strips repeat symbols
            // more often than those from NaplnValce.
            var pravdepodobnostZmeny = UnityEngine.Random.Range(45, 80);
            for (var i = 0; i < 5; i++)
            {
                symbols.Add(GetRandomSelectedType(symbols, pravdepodobnostZmeny));
            }

            Valec1._rotateItemsTypes = symbols;

            pravdepodobnostZmeny = UnityEngine.Random.Range(45, 80);
            symbols = new List<int>();
            for (var i = 0; i < 5; i++)
            {
                symbols.Add(GetRandomSelectedType(symbols, pravdepodobnostZmeny));
            }

            Valec2._rotateItemsTypes = symbols;

            pravdepodobnostZmeny = UnityEngine.Random.Range(45, 80);
            symbols = new List<int>();
            for (var i = 0; i < 5; i++)
            {
                symbols.Add(GetRandomSelectedType(symbols, pravdepodobnostZmeny));
            }

            Valec3._rotateItemsTypes = symbols;

            if (indexVyhry >= 0)
            {
                var winPrototypes = isWin
                    ? WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId]
                        .WinPrototypes
                    : WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId]
                        .LosePrototypes;

                // An index past the end of the list leaves the random layout unchanged.
                if (indexVyhry < winPrototypes.Count)
                {
                    var winPrototype = winPrototypes[indexVyhry];

                    if (winPrototype != null && winPrototype.SymbolTypes.Count >= 9)
                    {
                        var index = 0;
                        foreach (var valec in Cylinders)
                        {
                            // Rows 1-3 receive the symbols reel by reel, consuming indices 0-8 in
                            // the order ProcessWin uses.
                            for (int i = 1; i < 4; i++)
                            {
                                valec._rotateItemsTypes[i] = winPrototype.SymbolTypes[index];
                                index++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like NaplnValceDebug without prototypes: five symbols per reel, each drawn independently
        /// from the low types 1-4, so the duplicate rules of GetRandomSelectedType do not apply.
        /// </summary>
        private void NaplnValceDebugLow()
        {
            List<int> symbols = new List<int>();

            //rotacne 
            _prewRandomType = GetRandomType();
            for (var i = 0; i < 5; i++)
            {
                symbols.Add(GetRandomLowType());
            }

            Valec1._rotateItemsTypes = symbols;

            symbols = new List<int>();
            for (var i = 0; i < 5; i++)
            {
                symbols.Add(GetRandomLowType());
            }

            Valec2._rotateItemsTypes = symbols;

            symbols = new List<int>();
            for (var i = 0; i < 5; i++)
            {
                symbols.Add(GetRandomLowType());
            }

            Valec3._rotateItemsTypes = symbols;
        }

        /// <summary>
        /// vygeneruje prototyp z aktualnych symbolov na valcoch
        /// </summary>
        /// <returns></returns>
        private WinPrototypeVo VygenerujPrototype()
        {
            // Turns the current _vyherneKombinacie into a prototype, or returns null when the
            // layout is not accepted.
            var prototype = new WinPrototypeVo();
            prototype.BetWinMultiplier = 0;
            prototype.IsWin = _vyherneKombinacie.Count >= 1;
            // Set when any combination comes from a line of three 9s.
            bool skipJackpot = false;
            foreach (var winLineVo in _vyherneKombinacie)
            {
                prototype.BetWinMultiplier += winLineVo._betWinMultiplier;
                if (winLineVo._jokerCount == 3)
                {
                    skipJackpot = true;
                }
            }

            // A layout with an all-9 line is accepted only if its total multiplier is 66, and a
            // total of 66 is accepted only when an all-9 line is present.
            if (skipJackpot && !Mathf.Approximately(prototype.BetWinMultiplier, 66f))
            {
                return null;
            }

            if (!skipJackpot && Mathf.Approximately(prototype.BetWinMultiplier, 66f))
            {
                return null;
            }

            // A total of 54 is accepted only with exactly 28 combinations.
            if (Mathf.Approximately(prototype.BetWinMultiplier, 54f) && _vyherneKombinacie.Count != 28)
            {
                return null;
            }

            // Symbols are collected from items 1 to Count - 2 of each reel, reel by reel. With
            // five items per reel, that gives rows 1-3, nine symbols in the order ProcessWin
            // splits them.
            for (int i = 0; i < Cylinders.Count; i++)
            {
                for (int j = 1; j < Cylinders[i]._valecItems.Count -1; j++)
                {
                    prototype.SymbolTypes.Add(Cylinders[i]._valecItems[j]._type);
                }
            }

            return prototype;
        }

        #endregion
    }

}
