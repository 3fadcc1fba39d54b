/*
 * Drives a four-reel slot round in which each reel shows three result symbols. ProcessWin fills
 * each reel's spin strip with random symbols and, when a win prototype of at least 12 symbols is
 * available, places its symbols as the reels' final three, block by block. Spin starts all reels
 * and stops them on a staggered DOTween timeline. When the fourth reel reports that its rotation
 * has finished, the win is calculated from the items on screen along each configured line. Winning
 * lines pay by symbol and by length (three or four), doubled for each joker, and are then animated
 * one after another on a second timeline, whose end resets the counting state and may continue
 * autospin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.simulator;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.Main.src.game.engines.multiplay81
{
    /// <summary>
    /// Extends LevelEngine, using its shared state such as Bet, Lines, LastPrototype, the win flags
    /// and both tween sequences, and overriding its spin, reel-fill and win hooks.
    /// </summary>
    public class Multiplay81Engine : LevelEngine
    {	
        /// <summary>
        /// Reels in pay order: line paths index them as Path[0] to Path[3], and prototype symbols
        /// 0–2, 3–5, 6–8 and 9–11 go to them in turn.
        /// </summary>
        public ValecScript Valec1;
        public ValecScript Valec2;
        public ValecScript Valec3;
        public ValecScript Valec4;

        /// <summary>
        /// Passed unchanged to each reel's Init in InitValce.
        /// </summary>
        private readonly int _itemHeight = 126;

        /// <summary>
        /// Rebuilt on every CalculateWin and kept sorted by line number; animation callbacks index
        /// into this list, not into Lines.
        /// </summary>
        public List<Multiplay81WinLineVo> _vyherneKombinacie = new List<Multiplay81WinLineVo>();
        /// <summary>
        /// Last symbol produced by GetRandomSelectedType, carried across calls and across reels so
        /// that runs of equal symbols can continue; starts at Ceresna.
        /// </summary>
        private int _prewRandomType = Multiplay81Symbols.Ceresna;

        public override void Init()
        {
            // Cylinders must list the reels in this order, because InitValce and ClearWinlines
            // iterate it and VygenerujPrototype reads it by index; it is set before base.Init()
            // runs.
            this.Cylinders = new List<ValecScript> { this.Valec1, this.Valec2, this.Valec3, this.Valec4 };
            base.Init();
        }

        public override void SpinButtonClick()
        {
            base.SpinButtonClick();
            // A disabled spin button turns every later branch into a no-op, even after the base
            // handler has run.
            if (this.ListaBot.SpinButtonScript.SpinButton.interactable == false)
            {
                return;
            }

            // While wins are being counted, a press after the first 0.21 s of the win timeline
            // (just after the first line animation, which is scheduled at 0.2 s) speeds up
            // playback instead of spinning. The null check covers the time before
            // ShowWinCombinations creates the sequence and after ShowWinCombinationsComplete
            // clears it.
            if (this.IsCountingWin)
            {
                if (this.WinAnimationSequence != null && this.WinAnimationSequence.Elapsed() >= 0.21f)
                {
                    this.RefreshTimeScale(true);
                }

                return;
            }

            // During a spin, a press speeds up the remaining reel stops; once the sequence has
            // reached its duration, the press does nothing and the engine waits for the last reel.
            if (this.IsSpinning)
            {
                if (this.SpinSequence.Elapsed() < this.SpinSequence.Duration())
                {
                    this.RefreshTimeScale(true);
                }

                return;
            }

            // A pending win is shown again rather than starting a new spin.
            if (this.IsWin)
            {
                this.ListaBot.ShowWinAnimation();
                return;
            }

            this.Spin();
        }

        public override bool Spin()
        {
            // The base decides whether a spin may start; on false nothing below runs, so no reel
            // moves.
            if (!base.Spin())
            {
                return false;
            }

            this.RefreshButtons();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.SpinButton);
            
            // All four reels start together with the same argument; the sequence below stops them
            // one by one.
            this.Valec1.Rotate(13);
            this.Valec2.Rotate(13);
            this.Valec3.Rotate(13);
            this.Valec4.Rotate(13);

            float delay = 0;
            // The stops share one sequence tagged with TweensId; SpinButtonClick reads this
            // sequence's elapsed time to decide whether a press still speeds it up.
            this.SpinSequence = DOTween.Sequence();
            this.SpinSequence.SetId(TweensId);

            // Stop times accumulate: Valec1 at 0.8 s, Valec2 at 0.95 s, Valec3 at 1.1 s and Valec4
            // at 1.25 s. Valec4 must stay last, because only its completion triggers
            // OnSpinComplete.
            delay += 0.8f;
            this.SpinSequence.InsertCallback(delay, () =>
            {
                this.Valec1.Stop();
            });

            delay += 0.15f;
            this.SpinSequence.InsertCallback(delay, () =>
            {
                this.Valec2.Stop();
            });
            
            delay += 0.15f;
            this.SpinSequence.InsertCallback(delay, () =>
            {
                this.Valec3.Stop();
            });

            delay += 0.15f;
            this.SpinSequence.InsertCallback(delay, () =>
            {
                this.Valec4.Stop();
            });

            return true;
        }

        /// <summary>
        /// Listener for each reel's SignalRotationFinished. For the reel that finished, it checks
        /// that reel's three prototype symbols (Valec1: 0–2, Valec2: 3–5, Valec3: 6–8, Valec4:
        /// 9–11) and plays that reel's joker sound if any of them is Joker. LastPrototype must hold
        /// at least 12 symbols, which ProcessWin checks before assigning it.
        /// </summary>
        private void SpinValecSequenceComplete(ValecScript valec)
        {
            this.OnValecSpinComplete(valec);
            if (valec == this.Valec1)
            {
                if (this.LastPrototype.SymbolTypes[0] == Multiplay81Symbols.Joker || this.LastPrototype.SymbolTypes[1] == Multiplay81Symbols.Joker || this.LastPrototype.SymbolTypes[2] == Multiplay81Symbols.Joker)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplayPadolJokerLine1);
                }
            }

            if (valec == this.Valec2)
            {
                if (this.LastPrototype.SymbolTypes[3] == Multiplay81Symbols.Joker || this.LastPrototype.SymbolTypes[4] == Multiplay81Symbols.Joker || this.LastPrototype.SymbolTypes[5] == Multiplay81Symbols.Joker)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplayPadolJokerLine2);
                }
            }

            if (valec == this.Valec3)
            {
                if (this.LastPrototype.SymbolTypes[6] == Multiplay81Symbols.Joker || this.LastPrototype.SymbolTypes[7] == Multiplay81Symbols.Joker || this.LastPrototype.SymbolTypes[8] == Multiplay81Symbols.Joker)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplayPadolJokerLine3);
                }
            }

            if (valec == this.Valec4)
            {
                if (this.LastPrototype.SymbolTypes[9] == Multiplay81Symbols.Joker || this.LastPrototype.SymbolTypes[10] == Multiplay81Symbols.Joker || this.LastPrototype.SymbolTypes[11] == Multiplay81Symbols.Joker)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplayPadolJokerLine4);
                }

                // Win evaluation is tied to Valec4 alone, which Spin stops last; the other reels
                // are not waited for.
                this.OnSpinComplete();
            }
        }

        /// <summary>
        /// Resets playback speed, then CalculateWin sets IsCountingWin and IsWin before IsSpinning
        /// is cleared, so the engine never looks idle before the win is known and RefreshButtons
        /// sees the final state.
        /// </summary>
        private void OnSpinComplete()
        {
            this.RefreshTimeScale(false);
            this.CalculateWin();
            this.IsSpinning = false;
            this.RefreshButtons();
        }

        /// <summary>
        /// Sets up every reel with the same item prefab path, item height and arguments, then
        /// subscribes SpinValecSequenceComplete to each reel in Cylinders, so Init must have built
        /// Cylinders first.
        /// </summary>
        protected override void InitValce(bool isGeneratorMode = false)
        {
            this.Valec1.Init("ValecItems/Multiplay81ValecItem", this._itemHeight, 3, false, false);
            this.Valec2.Init("ValecItems/Multiplay81ValecItem", this._itemHeight, 3, false, false);
            this.Valec3.Init("ValecItems/Multiplay81ValecItem", this._itemHeight, 3, false, false);
            this.Valec4.Init("ValecItems/Multiplay81ValecItem", this._itemHeight, 3, false, false);

            foreach (ValecScript valec in this.Cylinders)
            {
                valec.SignalRotationFinished.AddListener(this.SpinValecSequenceComplete);
            }
        }

        /// <summary>
        /// Builds a fresh 40-symbol spin strip and a random set of three final symbols for each
        /// reel. All calls share _prewRandomType, so a run of equal symbols can carry over from the
        /// end of one list into the start of the next.
        /// </summary>
        protected override void NaplnValce()
        {
            int delkaTocenia = 40;         // Koľko typov symbolov je namleté vo valci pred
            int pravdepodobnostZmeny = 90; // (od 0 do 100) - čim vyššiu hodnotu dám, tým sa budú na valci generovať viac rôznych symbolov - tým nižšiu, tým sa budú opakovať
            
            // Valec 1
            List<int> napolnenyValec = new List<int>();
            // Each pick sees the list built so far, which keeps each strip to at most one Joker.
            for (int i = 0; i < delkaTocenia; i++)
            {
                napolnenyValec.Add(this.GetRandomSelectedType(napolnenyValec, pravdepodobnostZmeny));
            }
            this.Valec1._rotateItemsTypes = napolnenyValec;

            // Valec 2
            napolnenyValec = new List<int>();
            for (int i = 0; i < delkaTocenia; i++)
            {
                napolnenyValec.Add(this.GetRandomSelectedType(napolnenyValec, pravdepodobnostZmeny));
            }
            this.Valec2._rotateItemsTypes = napolnenyValec;

            // Valec 3
            napolnenyValec = new List<int>();
            for (int i = 0; i < delkaTocenia; i++)
            {
                napolnenyValec.Add(this.GetRandomSelectedType(napolnenyValec, pravdepodobnostZmeny));
            }
            this.Valec3._rotateItemsTypes = napolnenyValec;

            // Valec 4
            napolnenyValec = new List<int>();
            for (int i = 0; i < delkaTocenia; i++)
            {
                napolnenyValec.Add(this.GetRandomSelectedType(napolnenyValec, pravdepodobnostZmeny));
            }
            this.Valec4._rotateItemsTypes = napolnenyValec;

            
            // Inicializácia valcov
            List<int> napolnenySpodok = new List<int>();
            // These final symbols are a fallback: ProcessWin overwrites them whenever it finds a
            // usable prototype.
            for (int i = 0; i < 3; i++)
            {
                napolnenySpodok.Add(this.GetRandomSelectedType(napolnenySpodok, pravdepodobnostZmeny));
            }
            this.Valec1.SetLastItems(napolnenySpodok);
            
            napolnenySpodok = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                napolnenySpodok.Add(this.GetRandomSelectedType(napolnenySpodok, pravdepodobnostZmeny));
            }
            this.Valec2.SetLastItems(napolnenySpodok);
            
            napolnenySpodok = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                napolnenySpodok.Add(this.GetRandomSelectedType(napolnenySpodok, pravdepodobnostZmeny));
            }
            this.Valec3.SetLastItems(napolnenySpodok);
            
            napolnenySpodok = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                napolnenySpodok.Add(this.GetRandomSelectedType(napolnenySpodok, pravdepodobnostZmeny));
            }
            this.Valec4.SetLastItems(napolnenySpodok);
        }

        /// <summary>
        /// Prepares the outcome of the next spin: refreshes the session, refills the strips, then
        /// chooses a prototype. Each later source replaces the earlier one, in the order brain
        /// prototype, forced LevelEngineBoss.WinPrototype, feature-game test, then multiplier test.
        /// </summary>
        public override void ProcessWin()
        {
            RideHelper.RecountGameSessionBeforeSpin();

            this.NaplnValce();

            WinPrototypeVo prototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(this.Bet, "Levels/Multiplay81", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());
            if (LevelEngineBoss.Instance.WinPrototype != null)
            {
                prototype = LevelEngineBoss.Instance.WinPrototype;
            }
            if (LevelEngineBoss.Instance.TestZadelFeatureGame)
            {
                // This level has no feature game, so the feature test only takes the level's
                // feature prototype and logs an error.
                prototype = BrainScript.Instance.GetFeatureGamePrototypeByLevelPrefabId(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
                Debug.LogError("Multiplay nema Fíčurovku - davam megawin");
            }
            if (LevelEngineBoss.Instance.TestZadelNasobok)
            {
                float testNasobok = LevelEngineBoss.Instance._testNasobok;

                // The test multiplier must be one of the level's WantedMulitpliers; otherwise the
                // first entry is used and the defined values are logged, joined by semicolons. The
                // list must not be empty, since entry 0 is read.
                List<float> definovaneNasobky = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SlotStettings.WantedMulitpliers;
                if (definovaneNasobky.IndexOf(testNasobok) == -1)
                {
                    testNasobok = definovaneNasobky[0];

                    string definovaneNasobkyString = string.Join(";", definovaneNasobky.Select(x => x.ToString()).ToArray());
                    Debug.LogError(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId + " nema taky nasoobok definovany! su definovane tieto:" + definovaneNasobkyString);
                }
                prototype = WinPrototypes.Instance.GetRandomByWinMultiplier(testNasobok, "Levels/Multiplay81");
            }

            // A null or shorter prototype leaves the random final symbols from NaplnValce in place
            // and keeps the previous LastPrototype. Symbols are split by reel in blocks of three;
            // anything past index 11 is ignored.
            if (prototype != null && prototype.SymbolTypes.Count >= 12)
            {
                this.Valec1.SetLastItems(prototype.SymbolTypes.GetRange(0, 3).ToList());
                this.Valec2.SetLastItems(prototype.SymbolTypes.GetRange(3, 3).ToList());
                this.Valec3.SetLastItems(prototype.SymbolTypes.GetRange(6, 3).ToList());
                this.Valec4.SetLastItems(prototype.SymbolTypes.GetRange(9, 3).ToList());
                this.LastPrototype = prototype;
            }
        }

        /// <summary>
        /// Random.Range with int bounds excludes the maximum, hence the +1: results run from
        /// Ceresna to Joker inclusive, 1 to 8.
        /// </summary>
        private int GetRandomType()
        {
            return UnityEngine.Random.Range(Multiplay81Symbols.Ceresna, Multiplay81Symbols.Joker + 1);
        }
        /// <summary>
        /// Draws from Ceresna to Melon, 1 to 6, which leaves out Sedma as well as Joker.
        /// </summary>
        private int GetRandomFruitType()
        {
            return UnityEngine.Random.Range(Multiplay81Symbols.Ceresna, Multiplay81Symbols.Melon + 1);
        }
        /// <summary>
        /// Returns the previous symbol again unless a roll of 0–99 falls below
        /// pravdepodobnostZmeny, in which case any symbol is drawn; with 90, nine picks in ten are
        /// redrawn, and a redraw can still repeat the previous symbol. A Joker is replaced by a
        /// fruit when valecSymbols already holds one.
        /// </summary>
        private int GetRandomSelectedType(List<int> valecSymbols, int pravdepodobnostZmeny = 50)
        {
            int newType = this._prewRandomType;

            if (UnityEngine.Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                newType = this.GetRandomType();
            }

            bool jeTamJoker = true;
            // The body runs at most once: a replacement fruit is never Joker, so the condition
            // then fails.
            while (jeTamJoker && newType == Multiplay81Symbols.Joker)
            {
                jeTamJoker = false;
                foreach (int item in valecSymbols)
                {
                    if (item == Multiplay81Symbols.Joker)
                    {
                        jeTamJoker = true;
                        newType = this.GetRandomFruitType();
                    }
                }
            }

            // The final value is stored, so a replaced Joker is not repeated by the next call.
            this._prewRandomType = newType;

            return newType;
        }

        /// <summary>
        /// Rebuilds the winning lines from the items now on the reels, assigns joker and bet
        /// multipliers, then totals them. Each line adds Bet times its multiplier, truncated to a
        /// whole number; for Bet 100 and lines paying 2 and 5, TotalWin is 700 and
        /// TotalWinMultiplier is 7. base.CalculateWin() runs last, after IsWin is set.
        /// </summary>
        protected override void CalculateWin()
        {
            IsCountingWin = true;
            this._vyherneKombinacie = new List<Multiplay81WinLineVo>();
            this.SpocitajLines();
            this.RecountMultipliers();
            this.TotalWin = 0;
            this.TotalWinMultiplier = 0;

            foreach (Multiplay81WinLineVo winline in this._vyherneKombinacie)
            {
                this.TotalWin += (long)(this.Bet * (double)(decimal)winline._betWinMultiplier);
                this.TotalWinMultiplier += winline._betWinMultiplier;
            }

            this.IsWin = this.TotalWin > 0;

            base.CalculateWin();
        }

        /// <summary>
        /// Plays the flare and corner animations on every item of every winning line; an item that
        /// lies on several lines is animated once per line.
        /// </summary>
        protected override void ShowBigWinAnimationsOnItems()
        {
            foreach (Multiplay81WinLineVo winline in this._vyherneKombinacie)
            {
                foreach (Multiplay81ValecItemScript valecItem in winline._items)
                {
                    valecItem.AnimateBigFlare(); 
                    valecItem.AnimateCorner();
                }
            }
        }

        /// <summary>
        /// Finds winning lines in two passes over Lines. Each path entry picks a row on its reel,
        /// offset by one into _valecItems, so row 0 reads item 1. A line's symbol is the first
        /// non-Joker from the left. Pass one records lines where all four items equal that symbol
        /// or are Joker; pass two records three-item lines. Example: Joker, Joker, Citron, Melon
        /// gives a three-item Citron line.
        /// </summary>
        private void SpocitajLines()
        {
            for (int i = 0; i < this.Lines.Count; i++)
            {
                Multiplay81ValecItemScript item1 = this.Valec1._valecItems[this.Lines[i].Path[0] + 1].Item.GetComponent<Multiplay81ValecItemScript>();
                Multiplay81ValecItemScript item2 = this.Valec2._valecItems[this.Lines[i].Path[1] + 1].Item.GetComponent<Multiplay81ValecItemScript>();
                Multiplay81ValecItemScript item3 = this.Valec3._valecItems[this.Lines[i].Path[2] + 1].Item.GetComponent<Multiplay81ValecItemScript>();
                Multiplay81ValecItemScript item4 = this.Valec4._valecItems[this.Lines[i].Path[3] + 1].Item.GetComponent<Multiplay81ValecItemScript>();

                int definovaneTypy = 0;
                Multiplay81WinLineVo line = new Multiplay81WinLineVo();
                
                if (item1._type != Multiplay81Symbols.Joker)
                {
                    definovaneTypy = item1._type;
                }
                else if (item2._type != Multiplay81Symbols.Joker)
                {
                    definovaneTypy = item2._type;
                }
                else if (item3._type != Multiplay81Symbols.Joker)
                {
                    definovaneTypy = item3._type;
                }
                else
                {
                    // Reached when the first three items are Jokers: Joker, Joker, Joker, Citron
                    // wins as four Citrons with three jokers, and four Jokers make a Joker-type
                    // line.
                    definovaneTypy = item4._type;
                }

                if (item1._type == definovaneTypy || item1._type == Multiplay81Symbols.Joker)
                {
                    if (item2._type == definovaneTypy || item2._type == Multiplay81Symbols.Joker)
                    {
                        if (item3._type == definovaneTypy || item3._type == Multiplay81Symbols.Joker)
                        {
                            if (item4._type == definovaneTypy || item4._type == Multiplay81Symbols.Joker)
                            {
                                line._lineNumber = i;
                                line._items.Add(item1);
                                line._items.Add(item2);
                                line._items.Add(item3);
                                line._items.Add(item4);
                                line._symbolType = definovaneTypy;

                                this._vyherneKombinacie.Add(line);
                            }
                        }
                    }
                }
            }

            // Second pass: lines that already matched on all four reels hit the continue, so no
            // line is listed twice; a mismatch on reel 4 produces a three-item line.
            for (int i = 0; i < this.Lines.Count; i++)
            {
                Multiplay81ValecItemScript item1 = this.Valec1._valecItems[this.Lines[i].Path[0] + 1].Item.GetComponent<Multiplay81ValecItemScript>();
                Multiplay81ValecItemScript item2 = this.Valec2._valecItems[this.Lines[i].Path[1] + 1].Item.GetComponent<Multiplay81ValecItemScript>();
                Multiplay81ValecItemScript item3 = this.Valec3._valecItems[this.Lines[i].Path[2] + 1].Item.GetComponent<Multiplay81ValecItemScript>();
                Multiplay81ValecItemScript item4 = this.Valec4._valecItems[this.Lines[i].Path[3] + 1].Item.GetComponent<Multiplay81ValecItemScript>();

                int definovaneTypy = 0;
                Multiplay81WinLineVo line = new Multiplay81WinLineVo();

                if (item1._type != Multiplay81Symbols.Joker)
                {
                    definovaneTypy = item1._type;
                }
                else if (item2._type != Multiplay81Symbols.Joker)
                {
                    definovaneTypy = item2._type;
                }
                else if (item3._type != Multiplay81Symbols.Joker)
                {
                    definovaneTypy = item3._type;
                }
                else
                {
                    definovaneTypy = item4._type;
                }

                if (item1._type == definovaneTypy || item1._type == Multiplay81Symbols.Joker)
                {
                    if (item2._type == definovaneTypy || item2._type == Multiplay81Symbols.Joker)
                    {
                        if (item3._type == definovaneTypy || item3._type == Multiplay81Symbols.Joker)
                        {
                            if (item4._type == definovaneTypy || item4._type == Multiplay81Symbols.Joker)
                            {
                                continue;
                            }
                            line._lineNumber = i;
                            line._items.Add(item1);
                            line._items.Add(item2);
                            line._items.Add(item3);
                            line._symbolType = definovaneTypy;

                            // Goes through AddWinLineToList, which drops the line if a listed line
                            // already uses the same first three items.
                            this.AddWinLineToList(line);

                        }
                    }
                }
            }

            // Pass two appends after pass one, so sorting restores line order for the animations;
            // each line number occurs at most once, so ties cannot arise.
            this._vyherneKombinacie.Sort((x, y) => x._lineNumber.CompareTo(y._lineNumber));
        }

        /// <summary>
        /// Rejects a three-item line whose three item objects equal the first three items of any
        /// line already listed, four-item lines included; two paths sharing the same rows on reels
        /// 1 to 3 therefore yield only one line through those cells. Four-item lines are always
        /// added.
        /// </summary>
        private void AddWinLineToList(Multiplay81WinLineVo winline)
        {
            if (winline._items.Count == 3)
            {
                foreach (Multiplay81WinLineVo existingWinLine in this._vyherneKombinacie)
                {
                    if (existingWinLine._items[0] == winline._items[0] && existingWinLine._items[1] == winline._items[1] && existingWinLine._items[2] == winline._items[2])
                    {
                        return;
                    }
                }
            }

            this._vyherneKombinacie.Add(winline);
        }

        /// <summary>
        /// Sets each line's joker multiplier to 2 raised to its number of Joker items, from 1 for
        /// none up to 16 for four, then computes its bet multiplier from it.
        /// </summary>
        private void RecountMultipliers()
        {
            foreach (Multiplay81WinLineVo line in this._vyherneKombinacie)
            {
                line._jokerMultiplier = 1;
                foreach (Multiplay81ValecItemScript valecItem in line._items)
                {
                    if (valecItem._type == Multiplay81Symbols.Joker)
                    {
                        line._jokerMultiplier *= 2;
                    }
                }

                this.CountBetMultiplierInWinline(line);
            }
        }

        /// <summary>
        /// Builds the win timeline. Each line's animation starts at 0.2 s plus the time used by
        /// earlier lines; a line takes 1 s, 1.8 s more if it has jokers, plus an extra that depends
        /// on symbol and length, and a Joker-type line gets no extra. Example: a single four-Sedma
        /// line with one Joker starts at 0.2 s, and completion runs at 0.2 + 1 + 1.8 + 2.1 = 5.1 s.
        /// </summary>
        protected override void ShowWinCombinations()
        {
            this.WinAnimationSequence = DOTween.Sequence();
            this.WinAnimationSequence.SetId(TweensId);
            float delay = 0.2f;
            
            for (int i = 0; i < this._vyherneKombinacie.Count; i++)
            {
                // Copied to a local so that each callback keeps its own index; the loop variable
                // is shared by all iterations.
                int lineNumber = i;
                this.WinAnimationSequence.InsertCallback(delay, () =>
                {
                    this.AnimateWinLine(lineNumber);
                });

                delay += 1f;

                if (this._vyherneKombinacie[i]._jokerMultiplier > 1)
                {
                    delay += 1.8f;
                }

                if (this._vyherneKombinacie[i]._items.Count == 3)
                {
                    switch (this._vyherneKombinacie[i]._symbolType)
                    {
                        case Multiplay81Symbols.Ceresna:
                        case Multiplay81Symbols.Citron:
                        case Multiplay81Symbols.Pomaranc:
                        case Multiplay81Symbols.Slivka:
                            delay += 0.6f;
                            break;
                        case Multiplay81Symbols.Hrozno:
                        case Multiplay81Symbols.Melon:
                            delay += 0.6f;
                            break;
                        case Multiplay81Symbols.Sedma:
                            delay += 2.1f;
                            break;
                    }
                }
                else if (this._vyherneKombinacie[i]._items.Count == 4)
                {
                    switch (this._vyherneKombinacie[i]._symbolType)
                    {
                        case Multiplay81Symbols.Ceresna:
                        case Multiplay81Symbols.Citron:
                        case Multiplay81Symbols.Pomaranc:
                        case Multiplay81Symbols.Slivka:
                            delay += 1.2f;
                            break;
                        case Multiplay81Symbols.Hrozno:
                        case Multiplay81Symbols.Melon:
                            delay += 1.6f;
                            break;
                        case Multiplay81Symbols.Sedma:
                            delay += 2.1f;
                            break;
                    }
                }
            }

            // Scheduled after the last line, and at 0.2 s when there are no winning lines.
            this.WinAnimationSequence.InsertCallback(delay, () =>
            {
                this.ShowWinCombinationsComplete();
            });
        }

        /// <summary>
        /// ClearWinlines() with its default dims every item first, then the line's items are
        /// animated with their position and the line length. While counting, CurrentWin grows by
        /// this line's share, computed as in CalculateWin, so by the last line it has grown by
        /// TotalWin.
        /// </summary>
        private void AnimateWinLine(int lineNumber)
        {
            this.ClearWinlines();
            Multiplay81WinLineVo line = this._vyherneKombinacie[lineNumber];
            for (int i = 0; i < line._items.Count; i++)
            {
                line._items[i].Animate(line._symbolType, (int)line._jokerMultiplier, i, line._items.Count);
            }
            
            if (this.IsCountingWin)
            {
                this.CurrentWin += (long)(this.Bet * (double)(decimal)line._betWinMultiplier);
                this.ListaBot.RefreshWin();
                this.ListaBot.AnimationWinPlay(lineNumber, this._vyherneKombinacie.Count, this.TotalWinMultiplier);
            }
        }

        /// <summary>
        /// Pay table, multiplied by the joker multiplier: Ceresna, Citron, Pomaranc and Slivka pay
        /// 1 for three and 2 for four; Hrozno and Melon pay 2 and 4; Sedma pays 5 and 10. Example:
        /// three Hrozno including one Joker pay 2 × 2 = 4. A Joker-type line or an unlisted type
        /// pays 1, with no joker factor.
        /// </summary>
        private void CountBetMultiplierInWinline(Multiplay81WinLineVo winline)
        {
            float betMultiplier = 1;

            switch (winline._symbolType)
            {
                case Multiplay81Symbols.Ceresna:
                case Multiplay81Symbols.Citron:
                case Multiplay81Symbols.Pomaranc:
                case Multiplay81Symbols.Slivka:
                    if (winline._items.Count == 3)
                    {
                        betMultiplier = 1 * winline._jokerMultiplier;
                    }
                    else if (winline._items.Count == 4)
                    {
                        betMultiplier = 2 * winline._jokerMultiplier;
                    }
                    break;
                case Multiplay81Symbols.Hrozno:
                case Multiplay81Symbols.Melon:
                    if (winline._items.Count == 3)
                    {
                        betMultiplier = 2 * winline._jokerMultiplier;
                    }
                    else if (winline._items.Count == 4)
                    {
                        betMultiplier = 4 * winline._jokerMultiplier;
                    }
                    break;
                case Multiplay81Symbols.Sedma:
                    if (winline._items.Count == 3)
                    {
                        betMultiplier = 5 * winline._jokerMultiplier;
                    }
                    else if (winline._items.Count == 4)
                    {
                        betMultiplier = 10 * winline._jokerMultiplier;
                    }
                    break;
                case Multiplay81Symbols.Joker:
                    break;
            }

            winline._betWinMultiplier = betMultiplier;
        }
        
        /// <summary>
        /// Ends the win timeline, whether it ran out or was killed. The sequence is nulled so
        /// SpinButtonClick stops treating it as running. With a win and no popup, the risk button
        /// blinks and plays its sound. Counting ends, speed resets and all items are re-enabled;
        /// autospin continues only when the timeline completed rather than being killed.
        /// </summary>
        protected override void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false)
        {
            base.ShowWinCombinationsComplete(winAnimationSequenceWasKilled);
            this.WinAnimationSequence = null;
            this.ListaBot.AnimationWinStop();
            this.AfterEverySpinActions(false, false, winAnimationSequenceWasKilled);
            if (IsWin)
            {
                if (WinPopupType == null)
                {
                    SoundManager.PlaySFX(ListaBot.RiskButton.gameObject, SoundModel.Instance.SlotRiskGame.CollectOrGamble, true);
                    this.ListaBot.RiskButton.CanBlink = true;
                }
            }
            this.IsCountingWin = false;
            this.RefreshTimeScale(false);
            this.ClearWinlines(true);
            
            if (this.IsAutoSpin && !winAnimationSequenceWasKilled)
            {
                this.SpinButtonClick();
            }
        }

        /// <summary>
        /// Stops item animations on the current winning lines, then sets the disabled state of
        /// items 0 to 4 on every reel: dimmed when isTotalClear is false, as between line
        /// animations, and re-enabled when it is true. Each reel must hold at least five items.
        /// </summary>
        private void ClearWinlines(bool isTotalClear = false)
        {
            foreach (Multiplay81WinLineVo line in this._vyherneKombinacie)
            {
                foreach (Multiplay81ValecItemScript item in line._items)
                {
                    item.StopAnimation();
                }
            }

            foreach (ValecScript valec in this.Cylinders)
            {
                for (int i = 0; i < 5; i++)
                {
                    valec._valecItems[i].Item.GetComponent<Multiplay81ValecItemScript>().SetIsDisabled(!isTotalClear);
                }
            }

            this.HighlightLine.ClearLines();
        }

        /// <summary>
        /// Variant of NaplnValce with 5-symbol strips seeded by a random previous type; all four
        /// reels get the same three final symbols, drawn with the default change chance of 50.
        /// </summary>
        private void NaplnValceDebug()
        {
            // Aj funkcia GetRandomSelectedType sa ovplyvňuje aktuálnym _prewRandomType, čiže tu sa nedá dať ako default parameter prewRandomFromPrew
            
            // Valec 1
            List<int> napolnenyValec = new List<int>();
            this._prewRandomType = this.GetRandomType();
            int pravdepodobnostZmeny = 90;
            for (int i = 0; i < 5; i++)
            {
                napolnenyValec.Add(this.GetRandomSelectedType(napolnenyValec, pravdepodobnostZmeny));
            }
            this.Valec1._rotateItemsTypes = napolnenyValec;

            // Valec 2
            napolnenyValec = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                napolnenyValec.Add(this.GetRandomSelectedType(napolnenyValec, pravdepodobnostZmeny));
            }
            this.Valec2._rotateItemsTypes = napolnenyValec;

            // Valec 3
            napolnenyValec = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                napolnenyValec.Add(this.GetRandomSelectedType(napolnenyValec, pravdepodobnostZmeny));
            }
            this.Valec3._rotateItemsTypes = napolnenyValec;

            // Valec 4
            napolnenyValec = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                napolnenyValec.Add(this.GetRandomSelectedType(napolnenyValec, pravdepodobnostZmeny));
            }
            this.Valec4._rotateItemsTypes = napolnenyValec;

            // Inicializácia valcov
            List<int> napolnenySpodok = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                napolnenySpodok.Add(this.GetRandomSelectedType(napolnenySpodok));
            }
            this.Valec1.SetLastItems(napolnenySpodok);
            this.Valec2.SetLastItems(napolnenySpodok);
            this.Valec3.SetLastItems(napolnenySpodok);
            this.Valec4.SetLastItems(napolnenySpodok);
        }

        /// <summary>
        /// Builds a prototype from the current result: IsWin is set when any line was found,
        /// BetWinMultiplier is the sum of the line multipliers, and SymbolTypes comes from each
        /// reel's items between its first and last, in reel order. This matches the 0–2, 3–5, 6–8,
        /// 9–11 layout that ProcessWin reads when reels hold five items. It returns early, without
        /// symbols, if any line is of Joker type.
        /// </summary>
        private void VygenerujPrototype()
        {
            WinPrototypeVo prototype = new WinPrototypeVo();
            prototype.BetWinMultiplier = 0;
            prototype.IsWin = this._vyherneKombinacie.Count >= 1;
            foreach (Multiplay81WinLineVo winline in this._vyherneKombinacie)
            {
                prototype.BetWinMultiplier += winline._betWinMultiplier;
                if (winline._symbolType == Multiplay81Symbols.Joker)
                {
                    return;
                }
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
}
