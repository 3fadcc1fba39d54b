/*
 * Runs a three-reel, three-row slot level. Spin starts the reels and schedules staggered stops,
 * and each reel's rotation-finished signal returns to SpinValecSequenceComplete; the third reel's
 * signal starts win calculation. ProcessWin fills the reel strips with random symbols, then
 * overwrites the final visible symbols with a win prototype and keeps it in LastPrototype.
 * CalculateWin reads the symbols actually shown, collects line wins and a full-screen win into
 * _vyherneKombinacie, prices them and sums TotalWin. ShowWinCombinations plays each entry on a
 * DOTween sequence, and ShowWinCombinationsComplete ends the round and may chain the next auto
 * spin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.common;
using UnityEngine;
using Assets.Main.src.game.components.simulator;
using DG.Tweening;

namespace Assets.Main.src.game.engines.jokerPlus2
{
    public class JokerPlus2Engine : LevelEngine
    {
        public ValecScript Valec1;
        public ValecScript Valec2;
        public ValecScript Valec3;

        /// <summary>
        /// Win entries for the current spin. CalculateWin replaces this list, and the highlighting,
        /// animation and clearing methods all index into it. AnimateWinLine receives positions in
        /// this list, so it must not be rebuilt while WinAnimationSequence is running.
        /// </summary>
        public List<JokerPlus2WinLineVo> _vyherneKombinacie = new List<JokerPlus2WinLineVo>();
        /// <summary>
        /// Half of this width (112.5) is the horizontal offset AnimateWinLine uses to extend a
        /// drawn win line past the outer reels.
        /// </summary>
        private const int _itemWidth = 225;

        /// <summary>
        /// Row height passed to each reel's Init along with the count of three visible rows.
        /// </summary>
        private const int _itemHeight = 127;
        public override void Init()
        {
            // Cylinders is filled before base.Init runs, so the list is ready for the base setup;
            // InitValce, HighlightWinItems and the clearing code also iterate it.
            this.Cylinders = new List<ValecScript>() { this.Valec1, this.Valec2, this.Valec3 };

            base.Init();
        }

        public override void SpinButtonClick()
        {
            // The base handler runs first, and the button's interactable state is checked only
            // after it returns.
            base.SpinButtonClick();

            if (!ListaBot.SpinButtonScript.SpinButton.interactable)
            {
                return;
            }
            // The button acts by state: it speeds up a running win count or spin, replays the win
            // animation once counting is done, and otherwise starts a new spin.
            if (this.IsCountingWin)
            {
                // The 0.21 s threshold lies just past the first AnimateWinLine callback at 0.2 s,
                // so a press cannot speed up the count before the first line has been shown.
                if (this.WinAnimationSequence != null && this.WinAnimationSequence.Elapsed() >= 0.21f)
                {
                    this.RefreshTimeScale(true);
                }
            }
            else if (this.IsSpinning)
            {
                // Speed-up is requested only while the stop callbacks are still pending; once the
                // sequence reaches its 1.0 s duration, the reels are already stopping on their
                // own.
                if (this.SpinSequence.Elapsed() < this.SpinSequence.Duration())
                {
                    this.RefreshTimeScale(true);
                }
            }
            else if (this.IsWin)
            {
                ListaBot.ShowWinAnimation();
            }
            else
            {
                this.Spin();
            }
        }

        /// <summary>
        /// Returns false without touching the reels when the base class refuses the spin. Otherwise
        /// it rotates all reels and queues their stops, and the result arrives later through
        /// SpinValecSequenceComplete.
        /// </summary>
        public override bool Spin()
        {
            if (!base.Spin())
            {
                return false;
            }
            this.RefreshButtons();

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.SpinButton);

            int step = 14;
            this.Valec1.Rotate(step);
            this.Valec2.Rotate(step);
            this.Valec3.Rotate(step);

            // The stops fall at 0.6, 0.8 and 1.0 s, so the reels halt left to right 0.2 s apart.
            // The spin only counts as complete when the third reel reports back.
            float timer = 0.0f;
            this.SpinSequence = DOTween.Sequence().SetId(TweensId);

            timer += 0.6f;
            this.SpinSequence.InsertCallback(timer, () => { this.Valec1.Stop(); });
            timer += 0.2f;
            this.SpinSequence.InsertCallback(timer, () => { this.Valec2.Stop(); });
            timer += 0.2f;
            this.SpinSequence.InsertCallback(timer, () => { this.Valec3.Stop(); });

            return true;
        }
        /// <summary>
        /// Listener for every reel's SignalRotationFinished. It plays the joker-landing sound for
        /// that reel and, for the third reel only, finishes the spin.
        /// </summary>
        private void SpinValecSequenceComplete(ValecScript valec)
        {
            this.OnValecSpinComplete(valec);

            if (valec == this.Valec1)
            {
                // LastPrototype.SymbolTypes is laid out reel by reel: indices 0–2 belong to
                // Valec1, 3–5 to Valec2 and 6–8 to Valec3, the same split ProcessWin uses.
                if (this.LastPrototype.SymbolTypes[0] == JokerPlus2Symbols.Joker
                    || this.LastPrototype.SymbolTypes[1] == JokerPlus2Symbols.Joker
                    || this.LastPrototype.SymbolTypes[2] == JokerPlus2Symbols.Joker)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);
                }
            }
            if (valec == this.Valec2)
            {
                if (this.LastPrototype.SymbolTypes[3] == JokerPlus2Symbols.Joker
                    || this.LastPrototype.SymbolTypes[4] == JokerPlus2Symbols.Joker
                    || this.LastPrototype.SymbolTypes[5] == JokerPlus2Symbols.Joker)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);
                }
            }
            if (valec == this.Valec3)
            {
                if (this.LastPrototype.SymbolTypes[6] == JokerPlus2Symbols.Joker
                    || this.LastPrototype.SymbolTypes[7] == JokerPlus2Symbols.Joker
                    || this.LastPrototype.SymbolTypes[8] == JokerPlus2Symbols.Joker)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);
                }

                // This relies on Valec3 finishing last, which the stop times in Spin arrange. If
                // the stop order changes, win calculation could run before the other reels settle.
                this.OnSpinComplete();
            }
        }
        private void OnSpinComplete()
        {
            // Time scale is reset before CalculateWin, because CalculateWin may immediately hand
            // off to win display through the base class.
            this.RefreshTimeScale(false);
            this.CalculateWin();
            this.IsSpinning = false;
            this.RefreshButtons();
        }

        /// <summary>
        /// Every reel uses the same item prefab and three visible rows, and this method attaches
        /// the shared completion listener. Calling it twice would register the listener twice and
        /// run the completion logic twice per reel.
        /// </summary>
        protected override void InitValce(bool isGeneratorMode = false)
        {
            this.Valec1.Init("ValecItems/JokerPlus2ValecItem", _itemHeight, 3);
            this.Valec2.Init("ValecItems/JokerPlus2ValecItem", _itemHeight, 3);
            this.Valec3.Init("ValecItems/JokerPlus2ValecItem", _itemHeight, 3);

            foreach (var cylinder in this.Cylinders)
            {
                cylinder.SignalRotationFinished.AddListener(this.SpinValecSequenceComplete);
            }
        }
        /// <summary>
        /// Builds a 40-symbol spinning strip for each reel and a random three-symbol final column
        /// for each reel. GetRandomSelectedType ensures no list gets more than one joker.
        /// ProcessWin may later overwrite these final columns with a prototype.
        /// </summary>
        protected override void NaplnValce()
        {
            var zoznam = new List<int>();
            // A 90 means each pick has a 90% chance to draw a fresh symbol and a 10% chance to
            // repeat the previous one, which creates short runs.
            int pravdepodobnostZmeny = 90;
            int pocet = 40;

            for (int i = 0; i < pocet; i++)
            {
                zoznam.Add(this.GetRandomSelectedType(zoznam, pravdepodobnostZmeny));
            }
            this.Valec1._rotateItemsTypes = zoznam;

            zoznam = new List<int>();
            for (int i = 0; i < pocet; i++)
            {
                zoznam.Add(this.GetRandomSelectedType(zoznam, pravdepodobnostZmeny));
            }
            this.Valec2._rotateItemsTypes = zoznam;

            zoznam = new List<int>();
            for (int i = 0; i < pocet; i++)
            {
                zoznam.Add(this.GetRandomSelectedType(zoznam, pravdepodobnostZmeny));
            }
            this.Valec3._rotateItemsTypes = zoznam;

            // Each final column gets its own list. The joker guard only looks at the list it is
            // given, so each reel may still show one joker.
            var zaverecnyList = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                zaverecnyList.Add(this.GetRandomSelectedType(zaverecnyList, pravdepodobnostZmeny));
            }
            this.Valec1.SetLastItems(zaverecnyList);

            zaverecnyList = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                zaverecnyList.Add(this.GetRandomSelectedType(zaverecnyList, pravdepodobnostZmeny));
            }
            this.Valec2.SetLastItems(zaverecnyList);

            zaverecnyList = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                zaverecnyList.Add(this.GetRandomSelectedType(zaverecnyList, pravdepodobnostZmeny));
            }
            this.Valec3.SetLastItems(zaverecnyList);
        }

        public override void ProcessWin()
        {
            // The order matters: the session is recounted, random strips and final columns are
            // filled, then a prototype (if any) replaces the final columns.
            RideHelper.RecountGameSessionBeforeSpin();

            this.NaplnValce();

            var winPrototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(this.Bet, "Levels/JokerPlus2", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());

            // Overrides apply in sequence, so the last enabled test setting wins. The nasobok test
            // beats the feature-game test, which beats a preset WinPrototype, which beats the
            // BrainScript choice.
            if (LevelEngineBoss.Instance.WinPrototype != null)
            {
                winPrototype = LevelEngineBoss.Instance.WinPrototype;
            }
            if (LevelEngineBoss.Instance.TestZadelFeatureGame)
            {
                winPrototype = BrainScript.Instance.GetFeatureGamePrototypeByLevelPrefabId(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
            }
            if (LevelEngineBoss.Instance.TestZadelNasobok)
            {
                float testWinMultiplier = LevelEngineBoss.Instance._testNasobok;
                var winMultiplierList = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SlotStettings.WantedMulitpliers;

                // If the requested test multiplier is not in the level's WantedMulitpliers, the
                // first listed value is used instead, and the valid values are logged joined by
                // ';'.
                if (winMultiplierList.IndexOf(testWinMultiplier) == -1)
                {
                    testWinMultiplier = winMultiplierList[0];

                    var minMulString = string.Join(";", winMultiplierList.Select(x => x.ToString()).ToArray());
                    Debug.LogError(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId + @" nema taky nasoobok definovany! su definovane tieto:" + minMulString);
                }

                winPrototype = WinPrototypes.Instance.GetRandomByWinMultiplier(testWinMultiplier, "Levels/JokerPlus2");
            }

            // A null prototype, or one with fewer than 9 symbols, leaves the random final columns
            // from NaplnValce in place and keeps the previous LastPrototype.
            if (winPrototype != null && winPrototype.SymbolTypes.Count >= 9)
            {
                Valec1.SetLastItems(winPrototype.SymbolTypes.GetRange(0, 3).ToList());
                Valec2.SetLastItems(winPrototype.SymbolTypes.GetRange(3, 3).ToList());
                Valec3.SetLastItems(winPrototype.SymbolTypes.GetRange(6, 3).ToList());

                this.LastPrototype = winPrototype;
            }
        }
        /// <summary>
        /// Carries the last picked symbol across calls, and even across different reels' lists, so
        /// the "no change" branch repeats it.
        /// </summary>
        private int _prewRandomType = JokerPlus2Symbols.Symbol1;
        /// <summary>
        /// Picks the next symbol for valecSymbols. With probability pravdepodobnostZmeny (out of
        /// 100) it draws from 1–9; otherwise it repeats _prewRandomType. If the pick is a joker and
        /// the list already holds one, it is replaced by a low symbol 1–4. Example: list [3, 9],
        /// repeat branch taken with previous 9, so the result becomes a random 1–4.
        /// </summary>
        private int GetRandomSelectedType(List<int> valecSymbols, int pravdepodobnostZmeny = 90)
        {
            var randomType = this._prewRandomType;

            if (UnityEngine.Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                randomType = this.GetRandomType();
            }

            bool repeatAgain = true;
            // A low symbol can never be a joker, so this loop runs at most one replacement pass.
            while (repeatAgain && randomType == JokerPlus2Symbols.Joker)
            {
                repeatAgain = false;
                foreach (var valecSymbol in valecSymbols)
                {
                    if (valecSymbol == JokerPlus2Symbols.Joker)
                    {
                        repeatAgain = true;
                        randomType = this.GetRandomLowType();
                    }
                }
            }

            this._prewRandomType = randomType;

            return randomType;
        }
        private int GetRandomType()
        {
            // Unity's integer Random.Range excludes the upper bound, so this gives 1–9, with the
            // joker included.
            return UnityEngine.Random.Range(1, 10);
        }
        private int GetRandomTypeNonJoker()
        {
            // Yields 1–8, every symbol except the joker.
            return UnityEngine.Random.Range(1, 9);
        }
        private int GetRandomLowType()
        {
            // Yields 1–4, the four lowest symbols, which are also the only ones eligible for the
            // full-screen win.
            return UnityEngine.Random.Range(1, 5);
        }

        /// <summary>
        /// Rebuilds the win list from the items now on the reels: line wins first, then the
        /// full-screen win. It prices each entry, then sums TotalWin and TotalWinMultiplier.
        /// </summary>
        protected override void CalculateWin()
        {
            this.IsCountingWin = true;
            this._vyherneKombinacie = new List<JokerPlus2WinLineVo>();

            this.SpocitajLines();
            this.SpocitajWinX2();

            this.FixAndRecountMultipliers();
            this.TotalWin = 0;
            this.TotalWinMultiplier = 0;
            foreach (JokerPlus2WinLineVo kombinaciaWin in this._vyherneKombinacie)
            {
                // Each entry's win is truncated to a whole number on its own. For example, with
                // Bet 5 and a 1.5 multiplier the entry pays 7, not 7.5.
                this.TotalWin += (long)(this.Bet * (double)kombinaciaWin._betWinMultiplier);
                this.TotalWinMultiplier += kombinaciaWin._betWinMultiplier;
            }

            this.IsWin = this.TotalWin > 0;
            base.CalculateWin();
        }

        protected override void ShowBigWinAnimationsOnItems()
        {
            foreach (JokerPlus2WinLineVo winLine in this._vyherneKombinacie)
            {
                foreach (JokerPlus2ValecItemScript item in winLine._items)
                {
                    item.AnimateBigFlare();
                    item.AnimateCorner();
                }
            }
        }

        /// <summary>
        /// For each payline, it reads the three items on the line's path and records a win when
        /// every item is either the line's main symbol or a joker.
        /// </summary>
        private void SpocitajLines()
        {
            for (int i = 0; i < this.Lines.Count; i++)
            {
                // Path rows 0–2 map to _valecItems 1–3, because index 0 sits outside the three
                // visible rows, as in SpocitajWinX2.
                var it1 = this.Valec1._valecItems[this.Lines[i].Path[0] + 1].Item.GetComponent<JokerPlus2ValecItemScript>();
                var it2 = this.Valec2._valecItems[this.Lines[i].Path[1] + 1].Item.GetComponent<JokerPlus2ValecItemScript>();
                var it3 = this.Valec3._valecItems[this.Lines[i].Path[2] + 1].Item.GetComponent<JokerPlus2ValecItemScript>();

                var mainSymbolType = 0;
                var vyherneKombinacie = new JokerPlus2WinLineVo();

                // The main symbol is the first non-joker from left to right. For example, Joker,
                // 7, 7 gives main symbol 7.
                if (it1._type != JokerPlus2Symbols.Joker)
                {
                    mainSymbolType = it1._type;
                }
                else if (it2._type != JokerPlus2Symbols.Joker)
                {
                    mainSymbolType = it2._type;
                }
                else if (it3._type != JokerPlus2Symbols.Joker)
                {
                    mainSymbolType = it3._type;
                }
                else
                {
                    mainSymbolType = JokerPlus2Symbols.Joker;
                }

                vyherneKombinacie._symbolType = mainSymbolType;

                vyherneKombinacie._jokerCount = 0;
                if (it1._type == JokerPlus2Symbols.Joker)
                {
                    vyherneKombinacie._jokerCount++;
                }
                if (it2._type == JokerPlus2Symbols.Joker)
                {
                    vyherneKombinacie._jokerCount++;
                }
                if (it3._type == JokerPlus2Symbols.Joker)
                {
                    vyherneKombinacie._jokerCount++;
                }

                // Three jokers on a line pay as every symbol 1–8 at once: eight entries, each with
                // _jokerCount 3. At the prices below this line totals 4×1.5 + 2×6 + 9 + 30 = 57
                // times the bet.
                if (vyherneKombinacie._jokerCount == 3)
                {
                    for (int j = 1; j < 9; j++)
                    {
                        vyherneKombinacie = new JokerPlus2WinLineVo();
                        vyherneKombinacie._symbolType = j;
                        vyherneKombinacie._lineNumber = i;
                        vyherneKombinacie._jokerCount = 3;

                        vyherneKombinacie._items.Add(it1);
                        vyherneKombinacie._items.Add(it2);
                        vyherneKombinacie._items.Add(it3);

                        this._vyherneKombinacie.Add(vyherneKombinacie);
                    }
                }
                else
                {
                    // For example, Joker, 7, 7 passes all three checks with _jokerCount 1, and
                    // Symbol7 with a joker is then priced at 9.
                    if (it1._type == mainSymbolType || it1._type == JokerPlus2Symbols.Joker)
                    {
                        if (it2._type == mainSymbolType || it2._type == JokerPlus2Symbols.Joker)
                        {
                            if (it3._type == mainSymbolType || it3._type == JokerPlus2Symbols.Joker)
                            {
                                vyherneKombinacie._lineNumber = i;

                                vyherneKombinacie._items.Add(it1);
                                vyherneKombinacie._items.Add(it2);
                                vyherneKombinacie._items.Add(it3);

                                this._vyherneKombinacie.Add(vyherneKombinacie);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds one full-screen entry when all nine visible items show the same symbol 1–4. Jokers
        /// do not count toward it. The paylines those items form are still paid separately by
        /// SpocitajLines.
        /// </summary>
        private void SpocitajWinX2()
        {
            var lvl_0_1 = this.Valec1._valecItems[1].Item.GetComponent<JokerPlus2ValecItemScript>();
            var lvl_1_1 = this.Valec1._valecItems[2].Item.GetComponent<JokerPlus2ValecItemScript>();
            var lvl_2_1 = this.Valec1._valecItems[3].Item.GetComponent<JokerPlus2ValecItemScript>();
            var lvl_0_2 = this.Valec2._valecItems[1].Item.GetComponent<JokerPlus2ValecItemScript>();
            var lvl_1_2 = this.Valec2._valecItems[2].Item.GetComponent<JokerPlus2ValecItemScript>();
            var lvl_2_2 = this.Valec2._valecItems[3].Item.GetComponent<JokerPlus2ValecItemScript>();
            var lvl_0_3 = this.Valec3._valecItems[1].Item.GetComponent<JokerPlus2ValecItemScript>();
            var lvl_1_3 = this.Valec3._valecItems[2].Item.GetComponent<JokerPlus2ValecItemScript>();
            var lvl_2_3 = this.Valec3._valecItems[3].Item.GetComponent<JokerPlus2ValecItemScript>();

            var vyherneKombinacie = new JokerPlus2WinLineVo();
            var symbolType = lvl_0_1._type;
            vyherneKombinacie._symbolType = symbolType;

            if (symbolType == JokerPlus2Symbols.Symbol1
                || symbolType == JokerPlus2Symbols.Symbol2
                || symbolType == JokerPlus2Symbols.Symbol3
                || symbolType == JokerPlus2Symbols.Symbol4)
            {
                bool win = lvl_0_1._type == symbolType
                    && lvl_1_1._type == symbolType
                    && lvl_2_1._type == symbolType
                    && lvl_0_2._type == symbolType
                    && lvl_1_2._type == symbolType
                    && lvl_2_2._type == symbolType
                    && lvl_0_3._type == symbolType
                    && lvl_1_3._type == symbolType
                    && lvl_2_3._type == symbolType;

                if (win)
                {
                    vyherneKombinacie._jokerCount = 0;
                    // _lineNumber -1 marks the full-screen entry. AnimateWinLine then skips
                    // drawing a line and colours it yellow, and ShowWinCombinations gives it extra
                    // time.
                    vyherneKombinacie._lineNumber = -1;

                    vyherneKombinacie._items.Add(lvl_0_1);
                    vyherneKombinacie._items.Add(lvl_1_1);
                    vyherneKombinacie._items.Add(lvl_2_1);
                    vyherneKombinacie._items.Add(lvl_0_2);
                    vyherneKombinacie._items.Add(lvl_1_2);
                    vyherneKombinacie._items.Add(lvl_2_2);
                    vyherneKombinacie._items.Add(lvl_0_3);
                    vyherneKombinacie._items.Add(lvl_1_3);
                    vyherneKombinacie._items.Add(lvl_2_3);

                    this._vyherneKombinacie.Add(vyherneKombinacie);
                }
            }
        }

        private void FixAndRecountMultipliers()
        {
            foreach (JokerPlus2WinLineVo kombinacia in this._vyherneKombinacie)
            {
                this.CountBetMultiplierInWinline(kombinacia);
            }
        }

        /// <summary>
        /// Prices one entry by symbol, with a higher price when the entry holds any joker. Symbols
        /// 1–4 pay 1 or 1.5 on a three-item line and 27 on the nine-item full screen. Symbols 5–6
        /// pay 4/6, symbol 7 pays 6/9 and symbol 8 pays 20/30. Any other symbol type falls through
        /// to 0.
        /// </summary>
        private void CountBetMultiplierInWinline(JokerPlus2WinLineVo winline)
        {
            float winMultiplier = 0.0f;
            switch (winline._symbolType)
            {
                case JokerPlus2Symbols.Symbol1:
                case JokerPlus2Symbols.Symbol2:
                case JokerPlus2Symbols.Symbol3:
                case JokerPlus2Symbols.Symbol4:

                    // The full-screen entry has no jokers and nine items, so it skips this branch
                    // and only gets 27.
                    if (winline._items.Count == 3)
                    {
                        if (winline._jokerCount > 0)
                        {
                            winMultiplier = 1.5f;
                        }
                        else
                        {
                            winMultiplier = 1;
                        }
                    }
                    if (winline._items.Count == 9)
                    {
                        winMultiplier = 27;
                    }
                    break;
                case JokerPlus2Symbols.Symbol5:
                case JokerPlus2Symbols.Symbol6:
                    if (winline._jokerCount > 0)
                    {
                        winMultiplier = 6;
                    }
                    else
                    {
                        winMultiplier = 4;
                    }
                    break;
                case JokerPlus2Symbols.Symbol7:
                    if (winline._jokerCount > 0)
                    {
                        winMultiplier = 9;
                    }
                    else
                    {
                        winMultiplier = 6;
                    }
                    break;
                case JokerPlus2Symbols.Symbol8:
                    if (winline._jokerCount > 0)
                    {
                        winMultiplier = 30;
                    }
                    else
                    {
                        winMultiplier = 20;
                    }
                    break;
            }
            winline._betWinMultiplier = winMultiplier;
        }


        /// <summary>
        /// Queues one AnimateWinLine callback per entry on WinAnimationSequence, spaced by how long
        /// each entry's animation needs, and ends with a completion callback.
        /// </summary>
        protected override void ShowWinCombinations()
        {
            this.HighlightWinItems();

            this.WinAnimationSequence = DOTween.Sequence().SetId(TweensId);

            float timer = 0.2f;
            for (int i = 0; i < this._vyherneKombinacie.Count; i++)
            {
                int lineOrder = i;
                // animTime is how long the win counter runs for this entry: 0.5 s, plus 0.7 s with
                // a joker, plus 1.5 s for the full-screen win.
                float animTime = 0.5f;

                if (this._vyherneKombinacie[i]._jokerCount > 0)
                {
                    animTime += 0.7f;
                }
                if (this._vyherneKombinacie[i]._lineNumber == -1)
                {
                    animTime += 1.5f;
                }
                this.WinAnimationSequence.InsertCallback(timer, () => { this.AnimateWinLine(lineOrder, animTime); });

                // Each gap is 0.8 s, plus 0.7 with a joker, 1.5 for the full screen, 1.0 for
                // symbols 5–7 and 5.0 for symbol 8. For example, a single line of 8s with a joker
                // fires at 0.2 s, and the completion follows at 0.2 + 0.8 + 0.7 + 5.0 + 0.1 = 6.8
                // s.
                timer += 0.8f;
                if (this._vyherneKombinacie[i]._jokerCount > 0)
                {
                    timer += 0.7f;
                }
                if (this._vyherneKombinacie[i]._lineNumber == -1)
                {
                    timer += 1.5f;
                }

                if (this._vyherneKombinacie[i]._symbolType == JokerPlus2Symbols.Symbol5
                    || this._vyherneKombinacie[i]._symbolType == JokerPlus2Symbols.Symbol6
                    || this._vyherneKombinacie[i]._symbolType == JokerPlus2Symbols.Symbol7)
                {
                    timer += 1.0f;
                }
                if (this._vyherneKombinacie[i]._symbolType == JokerPlus2Symbols.Symbol8)
                {
                    timer += 5.0f;
                }
            }

            timer += 0.1f;
            this.WinAnimationSequence.InsertCallback(timer, () => { this.ShowWinCombinationsComplete(false); });
        }
        /// <summary>
        /// Dims every reel item, then re-enables the items of every win entry. With no wins it
        /// returns before dimming, so the reels stay fully lit.
        /// </summary>
        private void HighlightWinItems()
        {
            if (this._vyherneKombinacie.Count <= 0)
            {
                return;
            }

            foreach (var cylinder in this.Cylinders)
            {
                foreach (IValecItemScript item in cylinder._valecItems)
                {
                    item.Item.GetComponent<JokerPlus2ValecItemScript>().SetIsDisabled(true);
                }
            }

            for (int j = 0; j < this._vyherneKombinacie.Count; j++)
            {
                foreach (var item in this._vyherneKombinacie[j]._items)
                {
                    item.SetIsDisabled(false);
                }
            }
        }
        /// <summary>
        /// Shows one win entry. It stops the previous entry's animations, animates its items, draws
        /// its payline, and while counting adds its payout to CurrentWin.
        /// </summary>
        private void AnimateWinLine(int lineOrder, float animTime = 0.4f)
        {
            this.ClearWinlines();
            var winLine = this._vyherneKombinacie[lineOrder];

            for (int i = 0; i < winLine._items.Count; i++)
            {
                // Entries with _lineNumber -1 (the full-screen win) use yellow; payline entries
                // use their line's colour.
                var winColor = Color.yellow;
                if (winLine._lineNumber >= 0)
                {
                    winColor = this.Lines[winLine._lineNumber].Color;
                }
                winLine._items[i].Animate(winLine._symbolType, i, winLine._items.Count, winColor, lineOrder, winLine._lineNumber, winLine._jokerCount);
            }

            if (winLine._lineNumber != -1)
            {
                var points = new List<Vector3>();

                var point1 = this.Valec1._valecItems[this.Lines[winLine._lineNumber].Path[0] + 1].Item.transform.position;
                var point2 = this.Valec2._valecItems[this.Lines[winLine._lineNumber].Path[1] + 1].Item.transform.position;
                var point3 = this.Valec3._valecItems[this.Lines[winLine._lineNumber].Path[2] + 1].Item.transform.position;

                // The line starts and ends half an item width (112.5) beyond the outer symbol
                // centres, scaled by the canvas scale so it matches the on-screen item size.
                var start = point1 + Vector3.Scale(new Vector3(-112.5f, 0, 0), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY, 0));
                var end = point3 + Vector3.Scale(new Vector3(112.5f, 0, 0), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY, 0));

                points.Add(start);
                points.Add(point1);
                points.Add(point2);
                points.Add(point3);
                points.Add(end);

                this.HighlightLine.AddLine(points, this.Lines[winLine._lineNumber].Color, 6);
            }

            // CurrentWin only grows while IsCountingWin is set. Replaying the animations after
            // counting has finished leaves the credited win unchanged.
            if (this.IsCountingWin)
            {
                this.CurrentWin += (long)(this.Bet * (double)winLine._betWinMultiplier);

                ListaBot.RefreshWin(true, animTime);
                ListaBot.AnimationWinPlay(lineOrder, this._vyherneKombinacie.Count, this.TotalWinMultiplier);
            }
        }
        protected override void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false)
        {
            base.ShowWinCombinationsComplete(winAnimationSequenceWasKilled);

            this.WinAnimationSequence = null;

            ListaBot.AnimationWinStop();

            // A total of 66 times the bet or more passes true for both flags to
            // AfterEverySpinActions.
            this.AfterEverySpinActions(this.TotalWinMultiplier >= 66f
                , this.TotalWinMultiplier >= 66f
                , winAnimationSequenceWasKilled);

            if (this.IsWin && this.WinPopupType == null)
            {
                //riskGame
                SoundManager.PlaySFX(ListaBot.RiskButton.gameObject, SoundModel.Instance.SlotRiskGame.CollectOrGamble, true);
                ListaBot.RiskButton.CanBlink = true;
            }

            // IsCountingWin is cleared before ZobrazVyherneKombinacieFinalClear, which uses it to
            // decide disabled state, so all items end up re-enabled.
            this.IsCountingWin = false;
            this.RefreshTimeScale(false);
            this.ZobrazVyherneKombinacieFinalClear();
            // Auto spin continues only when the sequence finished by itself, not when it was
            // killed.
            if (this.IsAutoSpin && !winAnimationSequenceWasKilled)
            {
                this.SpinButtonClick();
            }
        }
        /// <summary>
        /// Stops win animations and lines, then sets each reel's first five items to the current
        /// IsCountingWin state. Each reel must therefore hold at least five items: the three
        /// visible rows plus one on each side.
        /// </summary>
        private void ZobrazVyherneKombinacieFinalClear()
        {
            this.ClearWinlines();

            foreach (var cylinder in this.Cylinders)
            {
                for (int logic = 0; logic < 5; logic++)
                {
                    cylinder._valecItems[logic].Item.GetComponent<JokerPlus2ValecItemScript>().SetIsDisabled(this.IsCountingWin);
                }
            }
        }
        /// <summary>
        /// Stops the item animations of every entry in the current list and removes all drawn
        /// lines. Items from an earlier list are not reached.
        /// </summary>
        private void ClearWinlines()
        {
            foreach (JokerPlus2WinLineVo winLines in this._vyherneKombinacie)
            {
                foreach (JokerPlus2ValecItemScript item in winLines._items)
                {
                    item.StopAnimation();
                }
            }
            this.HighlightLine.ClearLines();
        }



        /// <summary>
        /// Fills each reel with a short five-symbol strip at a 60% change rate and gives all three
        /// reels the same final column. Resetting _prewRandomType to a non-joker first means the
        /// repeat branch cannot start on a joker.
        /// </summary>
        private void NaplnValceDebug()
        {
            var zoznam = new List<int>();
            this._prewRandomType = this.GetRandomTypeNonJoker();

            int pravdepodobnostZmeny = 60;

            for (int i = 0; i < 5; i++)
            {
                zoznam.Add(this.GetRandomSelectedType(zoznam, pravdepodobnostZmeny));
            }
            this.Valec1._rotateItemsTypes = zoznam;

            zoznam = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                zoznam.Add(this.GetRandomSelectedType(zoznam, pravdepodobnostZmeny));
            }
            this.Valec2._rotateItemsTypes = zoznam;

            zoznam = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                zoznam.Add(this.GetRandomSelectedType(zoznam, pravdepodobnostZmeny));
            }
            this.Valec3._rotateItemsTypes = zoznam;

            var zaverecnyList = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                // No probability is passed, so these picks use the default 90.
                zaverecnyList.Add(this.GetRandomSelectedType(zaverecnyList));
            }
            this.Valec1.SetLastItems(zaverecnyList);
            this.Valec2.SetLastItems(zaverecnyList);
            this.Valec3.SetLastItems(zaverecnyList);
        }
        /// <summary>
        /// Fills every strip with symbolType only, while the final column shared by all three reels
        /// is still drawn at random.
        /// </summary>
        private void NaplnValcePlnky(int symbolType)
        {
            var zoznam = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                zoznam.Add(symbolType);
            }
            this.Valec1._rotateItemsTypes = zoznam;

            zoznam = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                zoznam.Add(symbolType);
            }
            this.Valec2._rotateItemsTypes = zoznam;

            zoznam = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                zoznam.Add(symbolType);
            }
            this.Valec3._rotateItemsTypes = zoznam;

            var zaverecnyList = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                zaverecnyList.Add(this.GetRandomSelectedType(zaverecnyList));
            }
            this.Valec1.SetLastItems(zaverecnyList);
            this.Valec2.SetLastItems(zaverecnyList);
            this.Valec3.SetLastItems(zaverecnyList);
        }

        /// <summary>
        /// Each strip holds low symbols 1–4 with one joker (9) placed at index 1, 2 or 3, since
        /// Random.Range(1, 4) excludes 4. The final column is shared by all three reels.
        /// </summary>
        private void NaplnValceBary()
        {
            var zoznam = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                zoznam.Add(this.GetRandomLowType());
            }

            int index = UnityEngine.Random.Range(1, 4);
            zoznam[index] = 9;
            this.Valec1._rotateItemsTypes = zoznam;

            zoznam = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                zoznam.Add(this.GetRandomLowType());
            }
            index = UnityEngine.Random.Range(1, 4);
            zoznam[index] = 9;
            this.Valec2._rotateItemsTypes = zoznam;

            zoznam = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                zoznam.Add(this.GetRandomLowType());
            }
            index = UnityEngine.Random.Range(1, 4);
            zoznam[index] = 9;
            this.Valec3._rotateItemsTypes = zoznam;

            var zaverecnyList = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                zaverecnyList.Add(this.GetRandomSelectedType(zaverecnyList));
            }
            this.Valec1.SetLastItems(zaverecnyList);
            this.Valec2.SetLastItems(zaverecnyList);
            this.Valec3.SetLastItems(zaverecnyList);
        }

        /// <summary>
        /// Totals the current entries' multipliers and, only when the sum is about 66, records the
        /// visible symbols reel by reel. Indices 1 to Count-2 skip the first and last item of each
        /// reel, in the same order ProcessWin reads SymbolTypes.
        /// </summary>
        private void VygenerujPrototype()
        {
            WinPrototypeVo prototype = new WinPrototypeVo();
            prototype.BetWinMultiplier = 0;
            prototype.IsWin = this._vyherneKombinacie.Count >= 1;

            foreach (JokerPlus2WinLineVo kominacie in this._vyherneKombinacie)
            {
                prototype.BetWinMultiplier += kominacie._betWinMultiplier;
            }

            if (!Mathf.Approximately(prototype.BetWinMultiplier, 66))
            {
                return;
            }

            for (int i = 0; i < this.Cylinders.Count; i++)
            {
                for (int j = 1; j < this.Cylinders[i]._valecItems.Count - 1; j++)
                {
                    prototype.SymbolTypes.Add(this.Cylinders[i]._valecItems[j]._type);
                }
            }
        }
    }

    /// <summary>
    /// Integer codes for the reel symbols. Symbols 1–4 are the low tier used by GetRandomLowType
    /// and the full-screen win, and 9 is the joker that substitutes on paylines.
    /// </summary>
    public static class JokerPlus2Symbols
    {
        public const int Symbol1 = 1;
        public const int Symbol2 = 2;
        public const int Symbol3 = 3;
        public const int Symbol4 = 4;
        public const int Symbol5 = 5;
        public const int Symbol6 = 6;
        public const int Symbol7 = 7;
        public const int Symbol8 = 8;
        public const int Joker = 9;

        /// <summary>
        /// Returns the constant's name for a known code, and "invalid symbol" for anything else,
        /// including 0.
        /// </summary>
        public static string GetSymbolString(int symbol)
        {
            switch (symbol)
            {
                case Symbol1:
                    return "Symbol1";
                case Symbol2:
                    return "Symbol2";
                case Symbol3:
                    return "Symbol3";
                case Symbol4:
                    return "Symbol4";
                case Symbol5:
                    return "Symbol5";
                case Symbol6:
                    return "Symbol6";
                case Symbol7:
                    return "Symbol7";
                case Symbol8:
                    return "Symbol8";
                case Joker:
                    return "Joker";
                default:
                    return @"invalid symbol";
            }
        }
    }

}
