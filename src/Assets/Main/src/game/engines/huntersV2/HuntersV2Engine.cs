/*
 * Runs a five-reel, three-row slot level. Each spin picks a 15-symbol outcome prototype, writes it
 * into the reels' landing slots, lets the reels stop one after another, then scores paylines and
 * scatters and plays the win presentation. Three or more symbol 12 open a feature of ten free
 * spins whose outcomes come from a pre-built queue. During those spins a win pins its symbols in
 * place and re-spins the board until the count of winning symbols stops growing or all 15
 * positions are pinned. The main path is Spin, ProcessWin, the reel stops,
 * SpinValecSequenceComplete, OnSpinComplete, CalculateWin, ShowWinCombinations and
 * ShowWinCombinationsComplete, linked by the shared fields _vyherneKombinacie, _featureSpins and
 * _pocetVyhernychItemov; inspector-button methods at the end build and inspect prototypes from
 * random or forced boards.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.simulator;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.Main.src.game.engines.huntersV2
{
    /// <summary>
    /// Level engine that overrides LevelEngine hooks for reel setup, outcome selection, scoring and
    /// win presentation, and uses inherited spin state such as IsSpinning, TotalWin, CurrentWin,
    /// Bet and Lines.
    /// </summary>
    public class HuntersV2Engine : LevelEngine
    {
        /// <summary>
        /// The five reels, left to right; prototype symbol indices 0–2, 3–5, 6–8, 9–11 and 12–14
        /// belong to them in this order.
        /// </summary>
        public ValecScript Valec1, Valec2, Valec3, Valec4, Valec5;
        /// <summary>
        /// Pixel size of one symbol cell: the height goes to each reel's Init, and half the width
        /// (148 / 2 = 74, before canvas scaling) extends a drawn payline past the first and last
        /// reel.
        /// </summary>
        private const int _itemWidth = 148, _itemHeight = 130;
        /// <summary>
        /// Winning symbols on the last cascade step of a free spin, counted once per payline they
        /// sit on; a value above zero tells ProcessWin and OnSpinComplete that a re-spin is
        /// running, and it drops back to zero when the cascade ends.
        /// </summary>
        private int _pocetVyhernychItemov = 0;
        /// <summary>
        /// Combinations found on the current board by SpocitajLines and SpocitajScatters, rebuilt
        /// at each evaluation; ShowWinCombinations and AnimateWinLine address them by position in
        /// this list.
        /// </summary>
        public List<HuntersV2WinLineVo> _vyherneKombinacie = new List<HuntersV2WinLineVo>();
        /// <summary>
        /// Outcomes queued for free spins: VyGenerujBonusGamesList appends ten per trigger, and
        /// ProcessWin removes one at random for each free spin that is not a re-spin.
        /// </summary>
        private readonly List<WinPrototypeVo> _bonusGamesPrototypesList = new List<WinPrototypeVo>();
        /// <summary>
        /// Distinct winning items of the current board from paylines only, scatter items excluded;
        /// ProcessWin uses it to find rows not yet part of a win.
        /// </summary>
        private List<HuntersV2ValecItemScript> _zoznamVyhernychItemovCurrent = new List<HuntersV2ValecItemScript>();

        /// <summary>
        /// Symbol returned by the previous random pick; it is repeated when the change roll fails,
        /// which creates runs of equal symbols on the reel strips.
        /// </summary>
        private int _prewRandomType = 1;

        /// <summary>
        /// Set by ShowWinCombinations when the board holds a scatter combination, so the feature
        /// start panel replaces the normal finish; it also keeps the buttons disabled.
        /// </summary>
        private bool _padolScatterBonus;
        public HuntersV2FgWindowScript HuntersFGWindow;
        public HuntersV2FreeSpinScript FreeSpinScript;

        /// <summary>
        /// Generator option: when false, PridajDoZoznamuVyhier stops early on prototypes whose
        /// total multiplier is in its listed set.
        /// </summary>
        public bool MozemUkladatPlnkovenasobky = false;
        /// <summary>
        /// Index of the win prototype shown by ZobrazVyhruNaIndexe; the NEXT and PREW buttons move
        /// it with wrap-around.
        /// </summary>
        public int ZobrazVyhruIndex = 0;
        /// <summary>
        /// Number of random boards VygenerujPocet and GenerujMaleAOhne evaluate per button press.
        /// </summary>
        public int GeneratorPocet = 1;
        /// <summary>
        /// Sets of 1-based reel numbers, filled by YoloCombinations for GenerujPoStlpcoch.
        /// </summary>
        private List<List<int>> _combinations;
        /// <summary>
        /// Free spins left: Spin takes one per free spin and ShowPanelStartBonusGameComplete adds
        /// ten; while above zero, buttons stay disabled and level-up popups are held back.
        /// </summary>
        public int _featureSpins { get; set; }

        public override void Init()
        {
            // Cylinders is filled before base.Init runs; every reel loop in this class indexes it
            // in the order Valec1 to Valec5.
            Cylinders = new List<ValecScript> { Valec1, Valec2, Valec3, Valec4, Valec5 };
            // Each overlay is moved to the end of its parent's child list, which uGUI draws last,
            // above the earlier siblings.
            FreeSpinScript.transform.SetAsLastSibling();
            HuntersFGWindow.transform.SetAsLastSibling();

            base.Init();
        }

        protected override bool GetIsButtonsDisabled()
        {
            // Besides the usual spin and win states, buttons lock while free spins remain and
            // while a scatter trigger waits for its start panel.
            return IsSpinning || IsAutoSpin || IsWin || _featureSpins > 0 || _padolScatterBonus;
        }

        public override void SpinButtonClick()
        {
            // Base handling runs first; the interactable check then decides whether this press
            // does anything more here.
            base.SpinButtonClick();

            if (!ListaBot.SpinButtonScript.SpinButton.interactable) return;

            // A press while the win is being counted speeds up the presentation once at least 0.21
            // s of it has run; earlier presses change nothing.
            if (IsCountingWin)
            {
                if (WinAnimationSequence != null && WinAnimationSequence.Elapsed() >= 0.21f)
                {
                    RefreshTimeScale(true);
                }
            }
            else
            {
                // During a spin a press speeds things up only while the stop sequence still has
                // time left.
                if (IsSpinning)
                {
                    if (SpinSequence.Elapsed() < SpinSequence.Duration())
                    {
                        RefreshTimeScale(true);
                    }
                }
                else
                {
                    // A pending normal-game win is shown with the win animation instead of
                    // starting a spin; with free spins left the press goes to Spin.
                    if (IsWin && _featureSpins <= 0)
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
            // A free spin skips base.Spin: it clears TotalWin, picks its outcome through
            // ProcessWin with IsFeatureSpin already set, then takes one spin from the counter and
            // shows the new count.
            if (_featureSpins > 0)
            {
                IsFeatureSpin = true;
                IsSpinning = true;
                TotalWin = 0;
                ProcessWin();
                _featureSpins--;
                FreeSpinScript.SetSpins(_featureSpins);
                OnSpinStart.Dispatch(SpinType.FeaturedSpin);
            }
            else
            {
                IsFeatureSpin = false;
                // A normal spin goes through base.Spin; when that returns false, no reel turns and
                // false is returned.
                if (!base.Spin())
                {
                    return false;
                }
            }

            // All five reels start together at speed 15; only their stops are staggered.
            RefreshButtons();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.SpinButton);
            const int rotationSpeed = 15;
            Valec1.Rotate(rotationSpeed);
            Valec2.Rotate(rotationSpeed);
            Valec3.Rotate(rotationSpeed);
            Valec4.Rotate(rotationSpeed);
            Valec5.Rotate(rotationSpeed);

            // Stops are scheduled at 0.8, 1.0, 1.2, 1.4 and 1.6 s. Each reel reports its finish
            // through SignalRotationFinished, and the finish of Valec5 starts evaluation, so
            // Valec5 has to stay the last reel to stop.
            var delay = 0f;
            SpinSequence = DOTween.Sequence();
            // The TweensId tag lets DOTween find this sequence by the engine's id, together with
            // the engine's other tweens.
            SpinSequence.SetId(TweensId);

            delay += 0.8f;
            SpinSequence.InsertCallback(delay, () =>
            {
                Valec1.Stop();
            });

            delay += 0.2f;
            SpinSequence.InsertCallback(delay, () =>
            {
                Valec2.Stop();
            });

            delay += 0.2f;
            SpinSequence.InsertCallback(delay, () =>
            {
                Valec3.Stop();
            });

            delay += 0.2f;
            SpinSequence.InsertCallback(delay, () =>
            {
                Valec4.Stop();
            });

            delay += 0.2f;
            SpinSequence.InsertCallback(delay, () =>
            {
                Valec5.Stop();
            });
            return true;
        }

        /// <summary>
        /// Runs when any reel finishes rotating; InitValce wires it to every reel.
        /// </summary>
        private void SpinValecSequenceComplete(ValecScript valec)
        {
            OnValecSpinComplete(valec);
            // On normal spins, reels 2, 3 and 4 play a sound when they stop with a symbol 12 in
            // their slice of LastPrototype (indices 3–5, 6–8 and 9–11); free spins stay silent
            // here.
            if (!IsFeatureSpin)
            {
                if (valec == Valec2)
                {
                    if (LastPrototype.SymbolTypes[3] == 12 ||
                        LastPrototype.SymbolTypes[4] == 12 ||
                        LastPrototype.SymbolTypes[5] == 12)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);//padol scatter +2
                    }
                }

                if (valec == Valec3)
                {
                    if (LastPrototype.SymbolTypes[6] == 12 ||
                        LastPrototype.SymbolTypes[7] == 12 ||
                        LastPrototype.SymbolTypes[8] == 12)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);//padol scatter +2
                    }
                }

                if (valec == Valec4)
                {
                    if (LastPrototype.SymbolTypes[9] == 12 ||
                        LastPrototype.SymbolTypes[10] == 12 ||
                        LastPrototype.SymbolTypes[11] == 12)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);//padol scatter +2
                    }
                }
            }

            // Evaluation waits for the fifth reel, which is scheduled to stop last.
            if (valec == Valec5)
            {
                OnSpinComplete();
            }
        }

        private void OnSpinComplete()
        {
            // Any sped-up time scale from the spin is restored before scoring.
            RefreshTimeScale(false);
            CalculateWin();
            // A re-spin started from CalculateWin is still turning; its own stop completes the spin.
            if (_pocetVyhernychItemov > 0) return;

            // Reached only when no re-spin is pending; a free spin that used up the counter also
            // ends the feature here.
            IsSpinning = false;
            RefreshButtons();
            if (IsFeatureSpin && _featureSpins <= 0)
            {
                OnFeatureGameEnd();
            }
        }

        /// <summary>
        /// Every reel gets the same item prefab, row height and three visible rows; isGeneratorMode
        /// comes from the generator buttons.
        /// </summary>
        protected override void InitValce(bool isGeneratorMode = false)
        {
            Valec1.Init("ValecItems/HuntersV2ValecItem", _itemHeight, 3, true, isGeneratorMode);
            Valec2.Init("ValecItems/HuntersV2ValecItem", _itemHeight, 3, true, isGeneratorMode);
            Valec3.Init("ValecItems/HuntersV2ValecItem", _itemHeight, 3, true, isGeneratorMode);
            Valec4.Init("ValecItems/HuntersV2ValecItem", _itemHeight, 3, true, isGeneratorMode);
            Valec5.Init("ValecItems/HuntersV2ValecItem", _itemHeight, 3, true, isGeneratorMode);

            // Each reel's finish drives SpinValecSequenceComplete, and clicks on its items go to
            // SignalValecItemClick.
            foreach (var valec in Cylinders)
            {
                valec.SignalRotationFinished.AddListener(SpinValecSequenceComplete);
                valec.SignalValecItemClick.AddListener(SignalValecItemClick);
            }
        }

        /// <summary>
        /// A clicked item is changed to the symbol HuntersV2Symbols.GetNextSymbol returns for its
        /// current type.
        /// </summary>
        private void SignalValecItemClick(IValecItemScript valecItem)
        {
            valecItem.SetType(HuntersV2Symbols.GetNextSymbol(valecItem._type));
        }


        /// <summary>
        /// Builds the strips the reels show while turning and a random landing set for each reel;
        /// ProcessWin calls it first and then overwrites the landing sets when its chosen prototype
        /// has at least 15 symbols.
        /// </summary>
        protected override void NaplnValce()
        {
            // Each strip holds 40 symbols; the chance of 90 means 90 % of picks draw a new symbol
            // and 10 % repeat the previous one.
            int valecLenght = 40;
            int pravdepodobnostRandomuSymbolu = 90;

            var zoznamSymbolov = new List<int>();
            // Valec1
            for (var i = 0; i < valecLenght; i++)
            {
                zoznamSymbolov.Add(GetRandomSelectedType(zoznamSymbolov, pravdepodobnostRandomuSymbolu));
            }

            Valec1._rotateItemsTypes = zoznamSymbolov;

            // Valec2
            zoznamSymbolov = new List<int>();
            for (var i = 0; i < valecLenght; i++)
            {
                // Reels 2 to 4 carry symbol 12 at positions 0, 9, 18, 27 and 36, five per strip;
                // the other picks leave 12 out because includeScatter defaults to false.
                if (i % 9 == 0)
                {
                    zoznamSymbolov.Add(12);
                }
                else
                {
                    zoznamSymbolov.Add(GetRandomSelectedType(zoznamSymbolov, pravdepodobnostRandomuSymbolu));
                }
            }

            Valec2._rotateItemsTypes = zoznamSymbolov;

            // Valec3
            zoznamSymbolov = new List<int>();
            for (var i = 0; i < valecLenght; i++)
            {
                if (i % 9 == 0)
                {
                    zoznamSymbolov.Add(12);
                }
                else
                {
                    zoznamSymbolov.Add(GetRandomSelectedType(zoznamSymbolov, pravdepodobnostRandomuSymbolu));
                }
            }

            Valec3._rotateItemsTypes = zoznamSymbolov;

            // Valec4
            zoznamSymbolov = new List<int>();
            for (var i = 0; i < valecLenght; i++)
            {
                if (i % 9 == 0)
                {
                    zoznamSymbolov.Add(12);
                }
                else
                {
                    zoznamSymbolov.Add(GetRandomSelectedType(zoznamSymbolov, pravdepodobnostRandomuSymbolu));
                }
            }

            Valec4._rotateItemsTypes = zoznamSymbolov;

            // Valec5
            zoznamSymbolov = new List<int>();
            for (var i = 0; i < valecLenght; i++)
            {
                zoznamSymbolov.Add(GetRandomSelectedType(zoznamSymbolov, pravdepodobnostRandomuSymbolu));
            }

            Valec5._rotateItemsTypes = zoznamSymbolov;

            //koncove symboly
            zoznamSymbolov = new List<int>();

            // Landing symbols, three per reel, each list checked on its own: reels 2 to 4 allow
            // symbol 12 and land with at most one each, while reels 1 and 5 get none.
            for (var i = 0; i < 3; i++)
            {
                zoznamSymbolov.Add(GetRandomSelectedType(zoznamSymbolov, pravdepodobnostRandomuSymbolu));
            }

            Valec1.SetLastItems(zoznamSymbolov);

            zoznamSymbolov = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                zoznamSymbolov.Add(GetRandomSelectedType(zoznamSymbolov, pravdepodobnostRandomuSymbolu, true));
            }

            Valec2.SetLastItems(zoznamSymbolov);

            zoznamSymbolov = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                zoznamSymbolov.Add(GetRandomSelectedType(zoznamSymbolov, pravdepodobnostRandomuSymbolu, true));
            }

            Valec3.SetLastItems(zoznamSymbolov);

            zoznamSymbolov = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                zoznamSymbolov.Add(GetRandomSelectedType(zoznamSymbolov, pravdepodobnostRandomuSymbolu, true));
            }

            Valec4.SetLastItems(zoznamSymbolov);

            zoznamSymbolov = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                zoznamSymbolov.Add(GetRandomSelectedType(zoznamSymbolov, pravdepodobnostRandomuSymbolu));
            }

            Valec5.SetLastItems(zoznamSymbolov);
        }

        /// <summary>
        /// Chooses the 15-symbol outcome of the coming stop and writes it into the landing slots.
        /// The choice differs for a normal spin, a fresh free spin and a re-spin inside a free
        /// spin, and test overrides from LevelEngineBoss replace it last.
        /// </summary>
        public override void ProcessWin()
        {
            // Session bookkeeping and fresh random strips come first, so a prototype that is null
            // or too short still leaves a random landing set in place.
            RideHelper.RecountGameSessionBeforeSpin();
            NaplnValce();

            WinPrototypeVo prototype;
            if (IsFeatureSpin)
            {
                // The absolute FEATURE_MULTIPLIER of the spin that opened the feature is the
                // feature's win budget in bets; LastPrototype changes only on normal spins, so it
                // still holds that spin.
                float maxProcentDirtyWinCelkovo = Mathf.Abs(LastPrototype.GetParameter(PrototypeConsts.FEATURE_MULTIPLIER));
                float maxProcentDirtyWin = maxProcentDirtyWinCelkovo;
                // The budget for this step is the total divided by the winning prototypes still
                // queued plus one; a total of 60 with two wins queued gives 60 / 3 = 20 bets.
                var pocetFgVyher = (float)(_bonusGamesPrototypesList.Count(x => x.IsWin) + 1);
                maxProcentDirtyWin /= pocetFgVyher;

                // Win gathered so far in bets: CurrentWin plus TotalWin, the win of the board just
                // scored.
                float pridaneVyhryVsaBetu = (CurrentWin + TotalWin) / Bet;

                // A re-spin: the outcome is a loss prototype, with up to two symbols planted while
                // budget remains so that the pinned win can grow.
                if (_pocetVyhernychItemov > 0)
                {
                    // Symbol 11 is excluded by the filter anyway; with 3 bets or less of budget
                    // left, the symbol of the first winning combination is limited instead, so the
                    // new board carries it at most once.
                    var nechcenySymbol = 11;
                    if (_vyherneKombinacie.Any() && maxProcentDirtyWin - pridaneVyhryVsaBetu <= 3)
                    {
                        nechcenySymbol = _vyherneKombinacie[0]._symbolType;
                    }

                    var vyhryDirty = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
                    // Candidate losses carry no 11, 12 or 10, at most four of each symbol from 1
                    // to 9, and at most one of nechcenySymbol.
                    var filtered = vyhryDirty.Where(
                        x => x.SymbolTypes.Contains(11) == false &&
                            (x.SymbolTypes.Contains(12) == false) &&
                            (x.SymbolTypes.Count(y => y == 10) <= 0) &&
                            (x.SymbolTypes.Count(y => y == 1) <= 4) &&
                            (x.SymbolTypes.Count(y => y == 2) <= 4) &&
                            (x.SymbolTypes.Count(y => y == 3) <= 4) &&
                            (x.SymbolTypes.Count(y => y == 4) <= 4) &&
                            (x.SymbolTypes.Count(y => y == 5) <= 4) &&
                            (x.SymbolTypes.Count(y => y == 6) <= 4) &&
                            (x.SymbolTypes.Count(y => y == 7) <= 4) &&
                            (x.SymbolTypes.Count(y => y == 8) <= 4) &&
                            (x.SymbolTypes.Count(y => y == 9) <= 4) &&
                            (x.SymbolTypes.Count(y => y == nechcenySymbol) <= 1)
                        ).ToList();

                    // A copy of the chosen prototype is changed below, so the shared loss stays a loss.
                    prototype = filtered[Random.Range(0, filtered.Count())].DeepClone();


                    // Symbols are planted only while the gathered win is below this step's budget;
                    // otherwise the loss prototype is used as it is.
                    if (pridaneVyhryVsaBetu < maxProcentDirtyWin)
                    {
                        // Row order 1, 0, 2 makes the first reel try its middle row first; the
                        // later reels shuffle the rows.
                        List<int> indexyVZozname = new List<int>(){ 1, 0, 2 };
                        bool nasloSaNepouzite = false;
                        // The flag resets only for reels 0 and 1. So reel 0 gets at most one
                        // planted symbol, the first reel from 1 onward that has a free row gets
                        // one more, and then the loop stops. Example: if all three rows of reel 1
                        // already win, the second symbol goes to reel 2.
                        for (int i = 0; i < Cylinders.Count; i++)
                        {
                            if (i <= 1)
                            {
                                nasloSaNepouzite = false;
                            }
                            if (nasloSaNepouzite)
                                break;
                            if (i > 0)
                            {
                                Randomizer.ShuffleList(indexyVZozname);
                            }

                            for (int j = 0; j < indexyVZozname.Count; j++)
                            {
                                if (nasloSaNepouzite)
                                    break;
                                // A row is free when its visible item (rows sit at item index 1 to
                                // 3) is not among the current winning items; the planted symbol
                                // goes to prototype index reel * 3 + row, so reel 2, row 0 is
                                // index 6.
                                if (_zoznamVyhernychItemovCurrent.Contains(Cylinders[i]._valecItems[indexyVZozname[j]+1] as HuntersV2ValecItemScript) == false)
                                {
                                    prototype.SymbolTypes[i*3 + indexyVZozname[j]] = 11;
                                    // With 7 bets or less of budget left, the winning symbol
                                    // itself is planted instead of wild 11. Example: budget 20 and
                                    // gathered 15 leave a gap of 5, so the symbol is planted; 5 is
                                    // above 3, so nechcenySymbol stayed 11.
                                    if (maxProcentDirtyWin - pridaneVyhryVsaBetu <= 7)
                                    {
                                        if (_vyherneKombinacie.Any())
                                        {
                                            prototype.SymbolTypes[i*3 + indexyVZozname[j]] = _vyherneKombinacie[0]._symbolType;
                                        }
                                    }
                                    nasloSaNepouzite = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A fresh free spin draws one queued outcome at random and removes it whether
                    // or not it is used; TotalWin was cleared by Spin just before, so the check
                    // compares CurrentWin alone with the whole feature total and swaps in a random
                    // loss once it is reached.
                    prototype = _bonusGamesPrototypesList[Random.Range(0, _bonusGamesPrototypesList.Count)];
                    _bonusGamesPrototypesList.Remove(prototype);
                    if (pridaneVyhryVsaBetu >= maxProcentDirtyWinCelkovo)
                    {
                        // bonus prehra
                        prototype = WinPrototypes.Instance.GetRandomLoosePrototype("Levels/HuntersV2", false);
                    }
                }
            }
            else
            {
                // Normal spins get their outcome from BrainScript, based on the bet, the soft
                // currency and the player level.
                prototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet, "Levels/HuntersV2", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel(), null);
            }

            // Test overrides are checked in this order, each replacing the previous choice: a
            // fixed prototype, a random feature trigger, then a requested multiplier.
            if (LevelEngineBoss.Instance.WinPrototype != null)
            {
                prototype = LevelEngineBoss.Instance.WinPrototype;
            }

            if (LevelEngineBoss.Instance.TestZadelFeatureGame)
            {
                // A feature trigger takes a random negative multiplier from the chance list of win
                // expectation BrainType 1 and asks WinPrototypes for a prototype with it.
                var vyhryListSupernasob = SlotData.WinExpectations.Find(x => x.BrainType == 1);

                var feature = vyhryListSupernasob.MultiplierChanceList.Where(x => x.Multiplier < 0).ToList();
                var nahodnePoradie = Random.Range(0, feature.Count);
                float MultiplierNextWin = feature[nahodnePoradie].Multiplier;

                prototype = WinPrototypes.Instance.GetRandomByWinMultiplier(MultiplierNextWin, LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
            }

            if (LevelEngineBoss.Instance.TestZadelNasobok)
            {
                float nasobok = LevelEngineBoss.Instance._testNasobok;
                var vyhryListSupernasob = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SlotStettings.WantedMulitpliers;
                // A requested multiplier missing from WantedMulitpliers is replaced by the first
                // listed one, and the list is logged as an error; negative values pass unchanged.
                if (vyhryListSupernasob.IndexOf(nasobok) == -1 && nasobok >= 0.0f)
                {
                    nasobok = vyhryListSupernasob[0];
                    string zoradeneNasobkySUziatkom = string.Join(";", vyhryListSupernasob.Select(x => x.ToString()).ToArray());
                    Debug.LogError(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId + " nema taky nasoobok definovany! su definovane tieto:" + zoradeneNasobkySUziatkom);
                }

                prototype = WinPrototypes.Instance.GetRandomByWinMultiplier(nasobok, "Levels/HuntersV2");
            }

            // Prototype symbols are reel-major, three per reel: indices 0–2 go to Valec1, 3–5 to
            // Valec2, and so on up to 12–14.
            if (prototype != null && prototype.SymbolTypes.Count >= 15)
            {
                Valec1.SetLastItems(prototype.SymbolTypes.GetRange(0, 3).ToList());
                Valec2.SetLastItems(prototype.SymbolTypes.GetRange(3, 3).ToList());
                Valec3.SetLastItems(prototype.SymbolTypes.GetRange(6, 3).ToList());
                Valec4.SetLastItems(prototype.SymbolTypes.GetRange(9, 3).ToList());
                Valec5.SetLastItems(prototype.SymbolTypes.GetRange(12, 3).ToList());

                // During the feature LastPrototype stays on the triggering spin, which the budget
                // above and VyGenerujBonusGamesList read.
                if (IsFeatureSpin == false)
                {
                    LastPrototype = prototype;
                }
            }
        }

        /// <summary>
        /// Picks the win band and the number of winning outcomes for the feature from the absolute
        /// FEATURE_MULTIPLIER of the triggering spin; a value of 50 falls in the third band, two
        /// wins with multipliers from 1 to 4.
        /// </summary>
        void VyGenerujBonusGamesList()
        {
            float maxProcentDirtyWin = Mathf.Abs(LastPrototype.GetParameter(PrototypeConsts.FEATURE_MULTIPLIER));
            if (maxProcentDirtyWin <= 20)
            {
                VyGenerujBonusGamesList(1, 2, 2);
            }
            else if (maxProcentDirtyWin <= 40)
            {
                VyGenerujBonusGamesList(1, 2, 3);
            }
            else if (maxProcentDirtyWin <= 60)
            {
                VyGenerujBonusGamesList(1, 4, 2);
            }
            else if (maxProcentDirtyWin <= 80)
            {
                VyGenerujBonusGamesList(1, 4, 3);
            }
            else if (maxProcentDirtyWin <= 120)
            {
                VyGenerujBonusGamesList(1, 6, 3);
            }
            else if (maxProcentDirtyWin <= 200)
            {
                VyGenerujBonusGamesList(5, 10, 2);
            }
            else
            {
                VyGenerujBonusGamesList(5, 10, 3);
            }
        }

        /// <summary>
        /// Appends ten outcomes: the first pocetVyhernych are drawn from win prototypes whose
        /// BetWinMultiplier lies between min and max inclusive, the rest are random losses. The
        /// same prototype can be drawn twice, and ProcessWin draws from the list at random, so the
        /// wins do not fall on the first spins in order.
        /// </summary>
        void VyGenerujBonusGamesList(float minMultiplier, float maxMultiplier, int pocetVyhernych)
        {
            var vyhryList = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
            var vyfiltrovanePrototypy = vyhryList.Where(x => (x.BetWinMultiplier >= minMultiplier) && (x.BetWinMultiplier <= maxMultiplier)).ToList();
            for (int i = 0; i < 10; i++)
            {
                if (i < pocetVyhernych)
                {
                    _bonusGamesPrototypesList.Add(vyfiltrovanePrototypy[Random.Range(0, vyfiltrovanePrototypy.Count)]);
                }
                else
                {
                    _bonusGamesPrototypesList.Add(WinPrototypes.Instance.GetRandomLoosePrototype("Levels/HuntersV2", false));
                }
            }
        }

        /// <summary>
        /// Picks the next symbol for a list being built in valecSymbols: with pravdepodobnostZmeny
        /// percent it draws a new symbol (1–11, or 1–12 when includeScatter), otherwise it repeats
        /// the previous pick; a repeated 12 is redrawn where scatters are excluded.
        /// </summary>
        int GetRandomSelectedType(List<int> valecSymbols, int pravdepodobnostZmeny = 90, bool includeScatter = false)
        {
            var newSymbolType = _prewRandomType;
            if (Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                if (!includeScatter)
                {
                    newSymbolType = GetRandomTypeNonJoker();
                }
                else
                {
                    newSymbolType = GetRandomType();
                }
            }
            else if (!includeScatter && newSymbolType == 12)
            {
                newSymbolType = GetRandomTypeNonJoker();
            }

            // A 12 when the list already holds one is replaced by a low symbol 1–6, so each list
            // keeps at most one 12; a low symbol is never 12, so the loop runs at most twice.
            var opakovat = true;
            while (opakovat)
            {
                opakovat = false;
                if (newSymbolType == 12)
                {
                    foreach (var symbol in valecSymbols)
                    {
                        if (symbol == 12)
                        {
                            opakovat = true;
                            newSymbolType = GetRandomLowType();
                        }
                    }
                }

            }
            // The result becomes the symbol that the next call repeats on a failed roll.
            _prewRandomType = newSymbolType;
            return newSymbolType;
        }

        /// <summary>
        /// Same run logic limited to symbols 1–6 with no scatter handling; valecSymbols is not
        /// read.
        /// </summary>
        int GetRandomSelectedLowType(List<int> valecSymbols, int pravdepodobnostZmeny = 90)
        {
            var newSymbolType = _prewRandomType;
            if (Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                newSymbolType = GetRandomLowType();
            }

            _prewRandomType = newSymbolType;
            return newSymbolType;
        }

        /// <summary>
        /// Unity's integer Random.Range leaves out the upper bound: this returns 1–12,
        /// GetRandomTypeNonJoker 1–11 and GetRandomLowType 1–6.
        /// </summary>
        int GetRandomType()
        {
            return Random.Range(1, 13);
        }

        int GetRandomTypeNonJoker()
        {
            return Random.Range(1, 12);
        }

        int GetRandomLowType()
        {
            return Random.Range(1, 7);
        }

        /// <summary>
        /// Scores the board the reels show now and decides between finishing the spin and starting
        /// a re-spin.
        /// </summary>
        protected override void CalculateWin()
        {
            IsCountingWin = true;
            // On free spins, symbols pinned at the previous cascade step are copied back onto the
            // reel items first, so they count in this evaluation.
            if (IsFeatureSpin)
            {
                TakeFromStatic();
            }
            _vyherneKombinacie = new List<HuntersV2WinLineVo>();
            SpocitajLines();
            SpocitajScatters();
            // Multipliers are filled in after both searches, because CountBetMultiplierInWinline
            // needs each combination's final item and wild counts.
            FixAndRecountMultipliers();
            TotalWin = 0;
            TotalWinMultiplier = 0;
            int virneItemy = 0;
            _zoznamVyhernychItemovCurrent = new List<HuntersV2ValecItemScript>();
            foreach (var kombinacia in _vyherneKombinacie)
            {
                // Each combination pays Bet times its multiplier, truncated to a whole amount on
                // its own: a bet of 5 with multiplier 0.5 adds 2.
                TotalWin += (long)(Bet * (double)kombinacia._betWinMultiplier);
                TotalWinMultiplier += kombinacia._betWinMultiplier;
                // Scatter combinations (line -1) add no items here; virneItemy counts an item once
                // per line it sits on, while the list keeps each item once.
                if (kombinacia._lineNumber != -1)
                {
                    virneItemy += kombinacia._items.Count;
                    foreach (var huntersValecItemScript in kombinacia._items)
                    {
                        if (_zoznamVyhernychItemovCurrent.Contains(huntersValecItemScript) == false)
                        {
                            _zoznamVyhernychItemovCurrent.Add(huntersValecItemScript);
                        }
                    }
                }
            }

            // Free-spin wins never set IsWin; AnimateWinLine adds them to CurrentWin during the
            // presentation instead.
            IsWin = TotalWin > 0 && !IsFeatureSpin;
            if (WinPopupType == null || IsFeatureSpin)
            {
                // A free spin re-spins while the per-line item count grows and fewer than 15
                // distinct items win. Example: one 3-symbol line gives 3 > 0, so it re-spins; if
                // the next board still has only that line, 3 > 3 fails and the cascade ends.
                if (IsFeatureSpin && virneItemy > _pocetVyhernychItemov && _zoznamVyhernychItemovCurrent.Count < 15)
                {
                    _pocetVyhernychItemov = virneItemy;
                    Respin();
                    return;
                }
                // Reset so the next free spin starts its cascade from zero.
                _pocetVyhernychItemov = 0;
            }
            base.CalculateWin();
        }

        /// <summary>
        /// Big-win effects play on every item of every found combination, scatter items included.
        /// </summary>
        protected override void ShowBigWinAnimationsOnItems()
        {
            foreach (var vyherneKombinacie in _vyherneKombinacie)
            {
                foreach (var itemScript in vyherneKombinacie._items)
                {
                    itemScript.AnimateBigFlare();
                    itemScript.AnimateCorner();
                }
            }
        }

        /// <summary>
        /// Pins the current winning items, then ends the cascade when all 15 positions are pinned,
        /// or starts a re-spin of the board otherwise.
        /// </summary>
        private void Respin()
        {
            // With 15 positions pinned the board is full: pinned symbols go back onto the reels,
            // the cascade counter resets and the win is presented right away.
            bool isWinCustom = PinToStatic() >= 15;
            if (isWinCustom)
            {
                TakeFromStatic();
                _pocetVyhernychItemov = 0;
                ShowWinCombinations();
                PrepareRiskButton();
            }
            else
            {
                // The re-spin repeats Spin's reel work, but it neither takes a free spin nor
                // dispatches OnSpinStart, and ProcessWin sees _pocetVyhernychItemov above zero, so
                // it builds the planted-loss outcome.
                IsFeatureSpin = true;
                ProcessWin();
                IsSpinning = true;
                RefreshButtons();
                // The spin sound plays on Valec3's game object here.
                SoundManager.PlaySFX(Valec3.gameObject, SoundModel.Instance.CommonSounds.SpinButton);
                const int rotationSpeed = 15;
                Valec1.Rotate(rotationSpeed);
                Valec2.Rotate(rotationSpeed);
                Valec3.Rotate(rotationSpeed);
                Valec4.Rotate(rotationSpeed);
                Valec5.Rotate(rotationSpeed);

                var delay = 0f;
                SpinSequence = DOTween.Sequence();
                SpinSequence.SetId(TweensId);

                delay += 0.8f;
                SpinSequence.InsertCallback(delay, () =>
                {
                    Valec1.Stop();
                });

                delay += 0.2f;
                SpinSequence.InsertCallback(delay, () =>
                {
                    Valec2.Stop();
                });

                delay += 0.2f;
                SpinSequence.InsertCallback(delay, () =>
                {
                    Valec3.Stop();
                });

                delay += 0.2f;
                SpinSequence.InsertCallback(delay, () =>
                {
                    Valec4.Stop();
                });

                delay += 0.2f;
                SpinSequence.InsertCallback(delay, () =>
                {
                    Valec5.Stop();
                });
            }
        }

        /// <summary>
        /// Pins every visible item that belongs to any found combination, scatters included, and
        /// returns how many of the 15 static slots have an active item afterwards.
        /// </summary>
        int PinToStatic()
        {
            int pocetFixnutychItemov = 0;
            foreach (var valec in Cylinders)
            {
                for (int i = 0; i < 3; i++)
                {
                    bool isSpecific = false;
                    foreach (var kombinacia in _vyherneKombinacie)
                    {
                        // Items are matched by reference with the reel's visible item at row index
                        // i + 1.
                        if (kombinacia._items.Any(huntersValecItemScript => huntersValecItemScript == valec._valecItems[i + 1].Item.GetComponent<HuntersV2ValecItemScript>()))
                        {
                            isSpecific = true;
                        }
                    }
                    if (isSpecific)
                    {
                        valec.PinItemToStatic(valec._valecItems[i + 1]);
                    }

                    if (valec._staticItems[i].Item.activeSelf)
                    {
                        pocetFixnutychItemov++;
                    }
                }
            }

            return pocetFixnutychItemov;
        }

        /// <summary>
        /// Copies each pinned type (0 means empty) onto the reel item in the same row, then clears
        /// that reel's static slots, so the board then shows every pinned symbol as a normal item.
        /// </summary>
        void TakeFromStatic()
        {
            foreach (var valec in Cylinders)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (valec._staticItems[i]._type != 0)
                    {
                        valec._valecItems[i + 1].SetIsStatic(true);
                        valec._valecItems[i + 1].SetType(valec._staticItems[i]._type);
                        valec._valecItems[i + 1].SetIsStatic(false);
                    }
                }
                valec.ClearStaticItems();
            }
        }

        /// <summary>
        /// Checks every payline from reel 1: the line's symbol is its first symbol other than wild
        /// 11, and the line wins with the longest run of that symbol or wilds; runs of 5, 4 or 3
        /// pay for any symbol, runs of 2 only for 9 and 10.
        /// </summary>
        void SpocitajLines()
        {
            for (int line = 0; line < Lines.Count; line++)
            {
                // Path holds a row 0–2 per reel, and +1 maps it onto the visible items at indices
                // 1 to 3.
                var symbol1 = Valec1._valecItems[Lines[line].Path[0] + 1].Item.GetComponent<HuntersV2ValecItemScript>();
                var symbol2 = Valec2._valecItems[Lines[line].Path[1] + 1].Item.GetComponent<HuntersV2ValecItemScript>();
                var symbol3 = Valec3._valecItems[Lines[line].Path[2] + 1].Item.GetComponent<HuntersV2ValecItemScript>();
                var symbol4 = Valec4._valecItems[Lines[line].Path[3] + 1].Item.GetComponent<HuntersV2ValecItemScript>();
                var symbol5 = Valec5._valecItems[Lines[line].Path[4] + 1].Item.GetComponent<HuntersV2ValecItemScript>();

                // When all five are wild, the line's symbol is 11 itself, which
                // CountBetMultiplierInWinline pays as a fixed 20.
                int firstType = 0;
                var winKombinacia = new HuntersV2WinLineVo();
                if (symbol1._type != 11)
                {
                    firstType = symbol1._type;
                }
                else if (symbol2._type != 11)
                {
                    firstType = symbol2._type;
                }
                else if (symbol3._type != 11)
                {
                    firstType = symbol3._type;
                }
                else if (symbol4._type != 11)
                {
                    firstType = symbol4._type;
                }
                else if (symbol5._type != 11)
                {
                    firstType = symbol5._type;
                }
                else
                {
                    firstType = 11;
                }

                // A line led by scatter 12, even after wilds, is never a payline win; scatters are
                // scored only by SpocitajScatters.
                if (firstType == 12)
                {
                    continue;
                }
                winKombinacia._symbolType = firstType;
                // Example: 11, 7, 7, 3, 7 gives symbol 7 and breaks at the 3, a three-item run
                // with one wild.
                if ((symbol1._type == firstType || symbol1._type == 11) &&
                    (symbol2._type == firstType || symbol2._type == 11) &&
                    (symbol3._type == firstType || symbol3._type == 11) &&
                    (symbol4._type == firstType || symbol4._type == 11) &&
                    (symbol5._type == firstType || symbol5._type == 11))
                {
                    winKombinacia._lineNumber = line;
                    winKombinacia._items.Add(symbol1);
                    winKombinacia._items.Add(symbol2);
                    winKombinacia._items.Add(symbol3);
                    winKombinacia._items.Add(symbol4);
                    winKombinacia._items.Add(symbol5);
                }
                else
                    if ((symbol1._type == firstType || symbol1._type == 11) &&
                    (symbol2._type == firstType || symbol2._type == 11) &&
                    (symbol3._type == firstType || symbol3._type == 11) &&
                    (symbol4._type == firstType || symbol4._type == 11))
                {
                    winKombinacia._lineNumber = line;
                    winKombinacia._items.Add(symbol1);
                    winKombinacia._items.Add(symbol2);
                    winKombinacia._items.Add(symbol3);
                    winKombinacia._items.Add(symbol4);
                }
                else
                        if ((symbol1._type == firstType || symbol1._type == 11) &&
                        (symbol2._type == firstType || symbol2._type == 11) &&
                        (symbol3._type == firstType || symbol3._type == 11))
                {
                    winKombinacia._lineNumber = line;
                    winKombinacia._items.Add(symbol1);
                    winKombinacia._items.Add(symbol2);
                    winKombinacia._items.Add(symbol3);
                }
                else
                            if ((symbol1._type == firstType || symbol1._type == 11) &&
                            (symbol2._type == firstType || symbol2._type == 11) &&
                            (firstType == 9 || firstType == 10))
                {
                    winKombinacia._lineNumber = line;
                    winKombinacia._items.Add(symbol1);
                    winKombinacia._items.Add(symbol2);
                }
                // Lines without a run are dropped; the wild count of each kept line drives the
                // doubling of its multiplier.
                if (winKombinacia._items.Count > 0)
                {
                    foreach (var item in winKombinacia._items)
                    {
                        if (item._type == 11)
                            winKombinacia._wildCount++;
                    }
                    _vyherneKombinacie.Add(winKombinacia);
                }
            }
        }

        /// <summary>
        /// Collects symbol 12 from the visible rows of every reel; three or more form one
        /// combination with line -1 and symbol 12, which pays 0 in CountBetMultiplierInWinline but
        /// opens the feature in ShowWinCombinations.
        /// </summary>
        void SpocitajScatters()
        {
            var scatter = new HuntersV2WinLineVo();
            scatter._lineNumber = -1;
            scatter._symbolType = 12;

            foreach (var valec in Cylinders)
            {
                for (int i = 1; i < 4; i++)
                {
                    if (valec._valecItems[i]._type == 12)
                    {
                        scatter._items.Add(valec._valecItems[i] as HuntersV2ValecItemScript);
                    }
                }
            }

            if (scatter._items.Count >= 3)
            {
                _vyherneKombinacie.Add(scatter);
            }
        }

        void FixAndRecountMultipliers()
        {
            foreach (var winline in _vyherneKombinacie)
            {
                CountBetMultiplierInWinline(winline);
            }
        }

        /// <summary>
        /// Looks up the pay for the combination's symbol and length, then doubles it per wild.
        /// Example: symbol 10 over 4 items with 2 wilds gives 15 × 4 = 60 bets; symbol 5 over 3
        /// items without wilds gives 1.
        /// </summary>
        void CountBetMultiplierInWinline(HuntersV2WinLineVo winline)
        {
            float multiplier = 0;

            switch (winline._symbolType)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    if (winline._items.Count == 3)
                    {
                        multiplier = 0.5f;
                    }

                    if (winline._items.Count == 4)
                    {
                        multiplier = 1;
                    }

                    if (winline._items.Count == 5)
                    {
                        multiplier = 2f;
                    }

                    break;
                case 5:
                case 6:
                    if (winline._items.Count == 3)
                    {
                        multiplier = 1;
                    }

                    if (winline._items.Count == 4)
                    {
                        multiplier = 2;
                    }

                    if (winline._items.Count == 5)
                    {
                        multiplier = 3;
                    }

                    break;
                case 7:
                    if (winline._items.Count == 3)
                    {
                        multiplier = 2;
                    }

                    if (winline._items.Count == 4)
                    {
                        multiplier = 3;
                    }

                    if (winline._items.Count == 5)
                    {
                        multiplier = 4;
                    }

                    break;
                case 8:
                    if (winline._items.Count == 3)
                    {
                        multiplier = 3;
                    }

                    if (winline._items.Count == 4)
                    {
                        multiplier = 5;
                    }

                    if (winline._items.Count == 5)
                    {
                        multiplier = 6;
                    }

                    break;
                case 9:
                    if (winline._items.Count == 2)
                    {
                        multiplier = 3;
                    }

                    if (winline._items.Count == 3)
                    {
                        multiplier = 4;
                    }

                    if (winline._items.Count == 4)
                    {
                        multiplier = 6;
                    }

                    if (winline._items.Count == 5)
                    {
                        multiplier = 8;
                    }

                    break;
                case 10:
                    if (winline._items.Count == 2)
                    {
                        multiplier = 5;
                    }

                    if (winline._items.Count == 3)
                    {
                        multiplier = 10;
                    }

                    if (winline._items.Count == 4)
                    {
                        multiplier = 15;
                    }

                    if (winline._items.Count == 5)
                    {
                        multiplier = 20;
                    }

                    break;
            }

            // One to four wilds multiply by 2, 4, 8 or 16; five wilds set a fixed 20, which is
            // also the only pay an all-wild line gets, since symbol 11 has no case in the table.
            if (winline._wildCount == 1)
            {
                multiplier *= 2;
            }
            if (winline._wildCount == 2)
            {
                multiplier *= 4;
            }
            if (winline._wildCount == 3)
            {
                multiplier *= 8;
            }
            if (winline._wildCount == 4)
            {
                multiplier *= 16;
            }
            if (winline._wildCount == 5)
            {
                multiplier = 20;
            }

            winline._betWinMultiplier = multiplier;
        }

        /// <summary>
        /// Schedules one callback per combination on a single sequence and ends with one of three
        /// finishes: the feature start panel, the final feature window, or
        /// ShowWinCombinationsComplete.
        /// </summary>
        protected override void ShowWinCombinations()
        {
            HighlightWinItems();
            WinAnimationSequence = DOTween.Sequence();
            WinAnimationSequence.SetId(TweensId);
            _padolScatterBonus = false;
            // Each combination is shown for 0.5 s, plus 1 s with wilds, 0.5 s for symbols 7–9 and
            // 1 s for 10, and the next starts after the same time, plus 1 s after a scatter.
            // Example: symbol 8 with one wild starts at 0.2 s, runs 2.0 s, and the next starts at
            // 2.2 s.
            float delay = 0.2f;
            for (var i = 0; i < _vyherneKombinacie.Count; i++)
            {
                // Copied on each pass so every callback keeps its own index.
                var lineOrder = i;
                float animTime = 0.5f;
                if (_vyherneKombinacie[i]._wildCount > 0)
                {
                    animTime += 1;
                }

                if (_vyherneKombinacie[i]._symbolType == 7)
                {
                    animTime += 0.5f;
                }

                if (_vyherneKombinacie[i]._symbolType == 8)
                {
                    animTime += 0.5f;
                }

                if (_vyherneKombinacie[i]._symbolType == 9)
                {
                    animTime += 0.5f;
                }

                if (_vyherneKombinacie[i]._symbolType == 10)
                {
                    animTime += 1;
                }

                WinAnimationSequence.InsertCallback(delay, () =>
                {
                    AnimateWinLine(lineOrder, animTime);
                });

                delay += 0.5f;
                if (_vyherneKombinacie[i]._wildCount > 0)
                {
                    delay += 1;
                }

                if (_vyherneKombinacie[i]._lineNumber == -1)
                {
                    _padolScatterBonus = true;
                    delay += 1;
                }

                if (_vyherneKombinacie[i]._symbolType == 7)
                {
                    delay += 0.5f;
                }

                if (_vyherneKombinacie[i]._symbolType == 8)
                {
                    delay += 0.5f;
                }

                if (_vyherneKombinacie[i]._symbolType == 9)
                {
                    delay += 0.5f;
                }

                if (_vyherneKombinacie[i]._symbolType == 10)
                {
                    delay += 1;
                }
            }

            // With no combinations at all, the finish comes at 0.3 s.
            delay += 0.1f;
            // A scatter win opens the feature start panel instead of finishing the presentation
            // here.
            if (_padolScatterBonus)
            {
                WinAnimationSequence.InsertCallback(delay, () =>
                {
                    HuntersFGWindow.ShowPanelStart();
                });
            }
            else
            {
                // After the last free spin, the final feature window shows CurrentWin 0.2 s later.
                if (IsFeatureSpin && _featureSpins == 0)
                {
                    delay += 0.2f;
                    WinAnimationSequence.InsertCallback(delay, () =>
                    {
                        HuntersFGWindow.ShowFinalWinWindow(CurrentWin);
                    });
                }
                else
                {
                    WinAnimationSequence.InsertCallback(delay, () =>
                    {
                        ShowWinCombinationsComplete();
                    });
                }
            }
        }

        /// <summary>
        /// When any combination exists, every reel item is dimmed and the winning ones are lit
        /// again.
        /// </summary>
        void HighlightWinItems()
        {
            if (_vyherneKombinacie.Count > 0)
            {
                foreach (ValecScript valec in Cylinders)
                {
                    foreach (IValecItemScript item in valec._valecItems)
                    {
                        item.Item.GetComponent<HuntersV2ValecItemScript>().SetIsDisabled(true);
                    }
                }

                for (int i = 0; i < _vyherneKombinacie.Count; i++)
                {
                    foreach (var huntersItem in _vyherneKombinacie[i]._items)
                    {
                        huntersItem.SetIsDisabled(false);
                    }
                }
            }
        }

        /// <summary>
        /// Shows one combination: stops the previous animations and lines, animates its items in
        /// the line colour (yellow for a scatter), draws the payline for non-scatter wins and adds
        /// its pay to CurrentWin while counting.
        /// </summary>
        void AnimateWinLine(int lineOrder, float animTime = 0.4f)
        {
            ClearWinlines();

            var currentLine = _vyherneKombinacie[lineOrder];

            if (currentLine._items.Count > 1)
            {
                for (int i = 0; i < currentLine._items.Count; i++)
                {
                    Color winLineColor = Color.yellow;
                    if (currentLine._lineNumber >= 0)
                        winLineColor = Lines[currentLine._lineNumber].Color;

                    currentLine._items[i].Animate(currentLine._symbolType, i, currentLine._items.Count, winLineColor, lineOrder, currentLine._lineNumber, currentLine._wildCount);
                }
            }

            if (currentLine._symbolType != 12)
            {
                List<Vector3> points = new List<Vector3>();

                // The drawn path runs through the five item centres and is extended by half an
                // item width, 74 units times the canvas scale, past the first and last reel.
                var poradie1 = Valec1._valecItems[Lines[currentLine._lineNumber].Path[0] + 1].Item.transform.position;
                var poradie2 = Valec2._valecItems[Lines[currentLine._lineNumber].Path[1] + 1].Item.transform.position;
                var poradie3 = Valec3._valecItems[Lines[currentLine._lineNumber].Path[2] + 1].Item.transform.position;
                var poradie4 = Valec4._valecItems[Lines[currentLine._lineNumber].Path[3] + 1].Item.transform.position;
                var poradie5 = Valec5._valecItems[Lines[currentLine._lineNumber].Path[4] + 1].Item.transform.position;
                var poradi0 = poradie1 + Vector3.Scale(new Vector3(-_itemWidth / 2, 0, 0), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY, 0));
                var poradi6 = poradie5 + Vector3.Scale(new Vector3(_itemWidth / 2, 0, 0), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY, 0));
                points.Add(poradi0);
                points.Add(poradie1);
                points.Add(poradie2);
                points.Add(poradie3);
                points.Add(poradie4);
                points.Add(poradie5);
                points.Add(poradi6);

                HighlightLine.AddLine(points, Lines[currentLine._lineNumber].Color, 6);
            }

            if (IsCountingWin)
            {
                // CurrentWin grows one combination at a time, so it reaches the board's full sum
                // only after every scheduled callback has run.
                CurrentWin += (long)(Bet * (double)currentLine._betWinMultiplier);
                ListaBot.RefreshWin(true, animTime);
                if (TotalWinMultiplier > 0)
                {
                    ListaBot.AnimationWinPlay(lineOrder, _vyherneKombinacie.Count,TotalWinMultiplier);
                }
            }
        }

        /// <summary>
        /// No level-up popup while free spins remain.
        /// </summary>
        protected override bool TryShowLevelUp()
        {
            if (_featureSpins > 0)
            {
                return false;
            }
            return base.TryShowLevelUp();
        }

        /// <summary>
        /// Finishes a presentation: runs the shared after-spin actions, offers the risk button
        /// after a normal-game win without a popup or after a feature that ended with a win,
        /// re-enables items and continues autospin unless the sequence was killed.
        /// </summary>
        protected override void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false)
        {
            base.ShowWinCombinationsComplete(winAnimationSequenceWasKilled);
            WinAnimationSequence = null;

            ListaBot.AnimationWinStop();
            AfterEverySpinActions(IsFeatureSpin || _padolScatterBonus, IsFeatureSpin && !(_featureSpins > 0), winAnimationSequenceWasKilled);

            if ((TotalWin > 0 && !IsFeatureSpin && _featureSpins <= 0 && WinPopupType == null) || (CurrentWin > 0 && IsFeatureSpin && _featureSpins <= 0))
            {
                ListaBot.RiskButton.SetActiveRiskButton(true);
                SoundManager.PlaySFX(ListaBot.RiskButton.gameObject, SoundModel.Instance.SlotRiskGame.CollectOrGamble, true);
                ListaBot.RiskButton.CanBlink = true;
            }

            // IsCountingWin turns false before the final clear, so that clear enables every item
            // again.
            IsCountingWin = false;
            RefreshTimeScale(false);
            RefreshButtons();
            ZobrazVyherneKombinacieFinalClear();

            if (IsAutoSpin && !winAnimationSequenceWasKilled)
            {
                SpinButtonClick();
            }
        }

        /// <summary>
        /// Stops line animations and sets all five items of each reel, including indices 0 and 4
        /// that are never scored, to the IsCountingWin state.
        /// </summary>
        void ZobrazVyherneKombinacieFinalClear()
        {
            ClearWinlines();

            foreach (ValecScript valec in Cylinders)
            {
                for (int i = 0; i < 5; i++)
                {
                    valec._valecItems[i].Item.GetComponent<HuntersV2ValecItemScript>().SetIsDisabled(IsCountingWin);
                }
            }
        }

        void ClearWinlines()
        {
            foreach (HuntersV2WinLineVo currentLine in _vyherneKombinacie)
            {
                foreach (HuntersV2ValecItemScript item in currentLine._items)
                {
                    item.StopAnimation();
                }
            }

            HighlightLine.ClearLines();
        }

        /// <summary>
        /// Starts the feature: adds ten free spins, shows the counter, queues ten outcomes from the
        /// triggering spin's FEATURE_MULTIPLIER, hides the risk button and finishes the
        /// presentation.
        /// </summary>
        public void ShowPanelStartBonusGameComplete()
        {
            OnFeatureGameStart();
            _featureSpins += 10;
            FreeSpinScript.SetSpins(10);
            FreeSpinScript.Show();
            VyGenerujBonusGamesList();
            ListaBot.RiskButton.SetActiveRiskButton(false);
            ShowWinCombinationsComplete(false);
        }

        /// <summary>
        /// Closes the feature: a positive CurrentWin marks a win, sets spin button state 3 outside
        /// autospin and offers the risk button; the counter is then hidden and the presentation
        /// finishes.
        /// </summary>
        public void ShowPanelEndBonusGameComplete()
        {
            if (CurrentWin > 0)
            {
                IsWin = true;
                if (!IsAutoSpin)
                {
                    ListaBot.SpinButtonScript.SetState(3);
                }
                ListaBot.RiskButton.SetActiveRiskButton(true);

            }

            FreeSpinScript.Hide();
            ShowWinCombinationsComplete(false);
        }

        /// <summary>
        /// Generator: evaluates GeneratorPocet random boards, then sorts the level's prototypes by
        /// multiplier.
        /// </summary>
        [ShowAsButton]
        public void VygenerujPocet()
        {
            for (var i = 0; i < GeneratorPocet; i++)
            {
                NaplnValceDebug();
                InitValce(true);
                PridajDoZoznamuVyhier();
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/HuntersV2");
        }

        /// <summary>
        /// Builds one random board in generator mode and logs its result.
        /// </summary>
        [ShowAsButton]
        public void VygenerujNahodnuVyhru()
        {
            NaplnValceDebug();
            InitValce(true);
            LogniInformacieOVyhre();
        }

        /// <summary>
        /// Scores the reels as they stand and logs the resulting prototype, or a message when
        /// VygenerujPrototype rejects the board.
        /// </summary>
        [ShowAsButton]
        public void LogniInformacieOVyhre()
        {
            _vyherneKombinacie = new List<HuntersV2WinLineVo>();
            SpocitajLines();
            SpocitajScatters();
            FixAndRecountMultipliers();
            var prototype = VygenerujPrototype();
            if (prototype.IsNullOrDestroyed() == false)
            {
                Debug.Log("IsWin:" + prototype.IsWin + " BetWinMultiplier:" + prototype.BetWinMultiplier);
            }
            else
            {
                Debug.Log("nevhodny prototyp na vyhru");
            }
        }

        /// <summary>
        /// Scores the current board into a prototype; with MozemUkladatPlnkovenasobky off,
        /// multipliers 22, 33, 44, 66, 88 and 220 stop it early.
        /// </summary>
        [ShowAsButton]
        public void PridajDoZoznamuVyhier()
        {
            _vyherneKombinacie = new List<HuntersV2WinLineVo>();
            SpocitajLines();
            SpocitajScatters();
            FixAndRecountMultipliers();
            var prototype = VygenerujPrototype();
            List<float> zakazneNasobky = new List<float>(){22, 33, 44, 66, 88, 220};
            if (prototype != null)
            {
                if (MozemUkladatPlnkovenasobky == false)
                {
                    if (zakazneNasobky.IndexOf(prototype.BetWinMultiplier) != -1)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the win prototype at ZobrazVyhruIndex onto a random board and logs it.
        /// </summary>
        [ShowAsButton]
        public void ZobrazVyhruNaIndexe()
        {
            NaplnValceDebug(ZobrazVyhruIndex);
            InitValce(true);
            LogniInformacieOVyhre();
        }

        /// <summary>
        /// Steps to the next win prototype, wrapping from the last back to index 0.
        /// </summary>
        [ShowAsButton]
        public void ZobrazVyhruNaIndexeNEXT()
        {
            ZobrazVyhruIndex++;
            var vyhryList = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
            if (ZobrazVyhruIndex >= vyhryList.Count)
            {
                ZobrazVyhruIndex = 0;
            }

            ZobrazVyhruNaIndexe();
        }

        /// <summary>
        /// Steps back, wrapping from index 0 to the last win prototype.
        /// </summary>
        [ShowAsButton]
        public void ZobrazVyhruNaIndexePREW()
        {
            ZobrazVyhruIndex--;
            if (ZobrazVyhruIndex < 0)
            {
                var vyhryList = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
                ZobrazVyhruIndex = vyhryList.Count - 1;
            }

            ZobrazVyhruNaIndexe();
        }

        /// <summary>
        /// For symbols 1–10, every payline and run lengths 2–5, forces the symbol onto the first
        /// reels of that line over a random board and scores it; with L paylines that makes 10 × L
        /// × 4 boards.
        /// </summary>
        [ShowAsButton]
        public void GenerujPoVyhernychLiniach()
        {
            for (int vyherySymbol = 1; vyherySymbol <= 10; vyherySymbol++)
            {
                for (int lineNum = 0; lineNum < Lines.Count; lineNum++)
                {
                    for (int vyherCount = 2; vyherCount <= 5; vyherCount++)
                    {
                        NaplnValceDebug();
                        for (int i = 0; i < vyherCount; i++)
                        {
                            // Strip index Path + 1 is the row the line crosses on that reel,
                            // offset by one like _valecItems.
                            Cylinders[i]._rotateItemsTypes[Lines[lineNum].Path[i] + 1] = vyherySymbol;
                        }

                        InitValce(true);
                        PridajDoZoznamuVyhier();
                    }
                }
            }

            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/HuntersV2");
        }

        /// <summary>
        /// For symbols 1–10 and each of the 19 reel sets from YoloCombinations, fills all three
        /// visible rows of the listed reels with the symbol and scores the board, 190 boards in
        /// all.
        /// </summary>
        [ShowAsButton]
        public void GenerujPoStlpcoch()
        {
            YoloCombinations();

            for (int vyherySymbol = 1; vyherySymbol <= 10; vyherySymbol++)
            {
                for (int lineNum = 0; lineNum < _combinations.Count; lineNum++)
                {
                    NaplnValceDebug();
                    for (int i = 0; i < _combinations[lineNum].Count; i++)
                    {
                        // The nested loops write row 1, then rows 1–2, then rows 1–3, so every
                        // listed reel ends with rows 1 to 3 set; reel numbers are 1-based, hence
                        // the -1.
                        for (int rowI = 1; rowI < 4; rowI++)
                        {
                            for (int rowJ = 1; rowJ <= rowI; rowJ++)
                            {
                                Cylinders[_combinations[lineNum][i]-1]._rotateItemsTypes[rowJ] = vyherySymbol;
                            }
                        }
                    }

                    InitValce(true);
                    PridajDoZoznamuVyhier();
                }
            }

            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/HuntersV2");
        }

        /// <summary>
        /// 19 sets of 1-based reel numbers: five singles, five pairs, five triples, three sets of
        /// four and the full set.
        /// </summary>
        void YoloCombinations()
        {
            _combinations = new List<List<int>>();
            _combinations.Add(new List<int>(){1});
            _combinations.Add(new List<int>(){2});
            _combinations.Add(new List<int>(){3});
            _combinations.Add(new List<int>(){4});
            _combinations.Add(new List<int>(){5});
            _combinations.Add(new List<int>(){1,2});
            _combinations.Add(new List<int>(){1,5});
            _combinations.Add(new List<int>(){2,3});
            _combinations.Add(new List<int>(){3,4});
            _combinations.Add(new List<int>(){4,5});
            _combinations.Add(new List<int>(){1,2,3});
            _combinations.Add(new List<int>(){1,2,5});
            _combinations.Add(new List<int>(){1,3,4});
            _combinations.Add(new List<int>(){2,3,4});
            _combinations.Add(new List<int>(){3,4,5});
            _combinations.Add(new List<int>(){1,2,3,4});
            _combinations.Add(new List<int>(){1,3,4,5});
            _combinations.Add(new List<int>(){2,3,4,5});
            _combinations.Add(new List<int>(){1,2,3,4,5});
        }

        /// <summary>
        /// Builds boards of low symbols 1–6 with long runs, places wild 11 on random visible rows
        /// of random reels and scores each board.
        /// </summary>
        [ShowAsButton]
        public void GenerujMaleAOhne()
        {
            for (var i = 0; i < GeneratorPocet; i++)
            {
                NaplnValceDebugLow();

                // The same position can be picked more than once.
                for (int j = 0; j < UnityEngine.Random.Range(3, 16); j++)
                {
                    Cylinders[UnityEngine.Random.Range(0, 5)]._rotateItemsTypes[UnityEngine.Random.Range(1, 4)] = 11;
                }
                InitValce(true);
                PridajDoZoznamuVyhier();
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/HuntersV2");
        }

        /// <summary>
        /// Marks a loss prototype as NICE_LOOSE when at least one reel shows three equal symbols in
        /// rows 1 to 3; the flag is removed first, so each run rebuilds all marks.
        /// </summary>
        [ShowAsButton]
        public void OznacPeknePrehry()
        {
            var vyhryDirty = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
            for (var j = 0; j < vyhryDirty.Count; j++)
            {
                vyhryDirty[j].RemoveParameter(PrototypeConsts.NICE_LOOSE);

                NaplnValceDebug(j, false);

                InitValce(true);
                foreach (var valecScript in Cylinders)
                {
                    if (valecScript._rotateItemsTypes[1] == valecScript._rotateItemsTypes[2] && valecScript._rotateItemsTypes[2] == valecScript._rotateItemsTypes[3])
                    {
                        vyhryDirty[j].SetParameter(PrototypeConsts.NICE_LOOSE, 1);
                    }
                }

            }
        }

        /// <summary>
        /// Loads a random loss prototype marked NICE_LOOSE onto the reels.
        /// </summary>
        [ShowAsButton]
        public void DajPeknuPrehru()
        {
            var vyhryDirty = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
            var vyhryFiltered = vyhryDirty.Where(x => x.GetParameter(PrototypeConsts.NICE_LOOSE) > 0).ToList();
            var index = vyhryDirty.IndexOf(vyhryFiltered[Random.Range(0, vyhryFiltered.Count)]);

            NaplnValceDebug(index, false);
            InitValce(true);
        }


        /// <summary>
        /// Fills each reel with five symbols (indices 0–4) for generator mode, and reels 2–4 may
        /// hold one 12; with indexVyhry set, rows 1–3 of each reel are then overwritten from the
        /// chosen win or loss prototype in reel-major order.
        /// </summary>
        private void NaplnValceDebug(int indexVyhry = -1, bool isWin = true)
        {
            var zoznamSymbolov = new List<int>();
            // A fresh random start, so runs do not carry over from the previous board.
            _prewRandomType = GetRandomTypeNonJoker();
            int pravdepodobnostRandomuSymbolu = 90;
            // Valec1
            for (var i = 0; i < 5; i++)
            {
                zoznamSymbolov.Add(GetRandomSelectedType(zoznamSymbolov, pravdepodobnostRandomuSymbolu));
            }

            Valec1._rotateItemsTypes = zoznamSymbolov;

            // Valec2
            zoznamSymbolov = new List<int>();
            for (var i = 0; i < 5; i++)
            {
                zoznamSymbolov.Add(GetRandomSelectedType(zoznamSymbolov, pravdepodobnostRandomuSymbolu, true));
            }

            Valec2._rotateItemsTypes = zoznamSymbolov;

            // Valec3
            zoznamSymbolov = new List<int>();
            for (var i = 0; i < 5; i++)
            {
                zoznamSymbolov.Add(GetRandomSelectedType(zoznamSymbolov, pravdepodobnostRandomuSymbolu, true));
            }

            Valec3._rotateItemsTypes = zoznamSymbolov;

            // Valec4
            zoznamSymbolov = new List<int>();
            for (var i = 0; i < 5; i++)
            {
                zoznamSymbolov.Add(GetRandomSelectedType(zoznamSymbolov, pravdepodobnostRandomuSymbolu, true));
            }

            Valec4._rotateItemsTypes = zoznamSymbolov;

            // Valec5
            zoznamSymbolov = new List<int>();
            for (var i = 0; i < 5; i++)
            {
                zoznamSymbolov.Add(GetRandomSelectedType(zoznamSymbolov, pravdepodobnostRandomuSymbolu));
            }

            Valec5._rotateItemsTypes = zoznamSymbolov;

            if (indexVyhry >= 0)
            {
                var vyhryList = (isWin) ? WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes : WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
                // An index outside the list, a null entry or a prototype with fewer than 15
                // symbols leaves the random board as it is.
                if (indexVyhry < vyhryList.Count)
                {
                    var vyhra = vyhryList[indexVyhry];

                    if (vyhra != null)
                    {
                        if (vyhra.SymbolTypes.Count >= 15)
                        {
                            int poradie = 0;
                            foreach (var valecScript in Cylinders)
                            {
                                for (int i = 1; i < 4; i++)
                                {
                                    valecScript._rotateItemsTypes[i] = vyhra.SymbolTypes[poradie];
                                    poradie++;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like NaplnValceDebug, but with symbols 1–6 only and a 40 % chance to change, which gives
        /// longer runs of equal symbols.
        /// </summary>
        private void NaplnValceDebugLow()
        {
            var zoznamSymbolov = new List<int>();
            _prewRandomType = GetRandomLowType();
            int pravdepodobnostRandomuSymbolu = 40;
            // Valec1
            for (var i = 0; i < 5; i++)
            {
                zoznamSymbolov.Add(GetRandomSelectedLowType(zoznamSymbolov, pravdepodobnostRandomuSymbolu));
            }

            Valec1._rotateItemsTypes = zoznamSymbolov;

            // Valec2
            zoznamSymbolov = new List<int>();
            for (var i = 0; i < 5; i++)
            {
                zoznamSymbolov.Add(GetRandomSelectedLowType(zoznamSymbolov, pravdepodobnostRandomuSymbolu));
            }

            Valec2._rotateItemsTypes = zoznamSymbolov;

            // Valec3
            zoznamSymbolov = new List<int>();
            for (var i = 0; i < 5; i++)
            {
                zoznamSymbolov.Add(GetRandomSelectedLowType(zoznamSymbolov, pravdepodobnostRandomuSymbolu));
            }

            Valec3._rotateItemsTypes = zoznamSymbolov;

            // Valec4
            zoznamSymbolov = new List<int>();
            for (var i = 0; i < 5; i++)
            {
                zoznamSymbolov.Add(GetRandomSelectedLowType(zoznamSymbolov, pravdepodobnostRandomuSymbolu));
            }

            Valec4._rotateItemsTypes = zoznamSymbolov;

            // Valec5
            zoznamSymbolov = new List<int>();
            for (var i = 0; i < 5; i++)
            {
                zoznamSymbolov.Add(GetRandomSelectedLowType(zoznamSymbolov, pravdepodobnostRandomuSymbolu));
            }

            Valec5._rotateItemsTypes = zoznamSymbolov;
        }

        /// <summary>
        /// Turns the scored combinations into a prototype with summed multipliers and reel-major
        /// symbols from the visible rows. It returns null when a scatter win comes with any other
        /// win or when any line has five wilds; a lone scatter win is flagged IS_FEATURE_GAME.
        /// </summary>
        private WinPrototypeVo VygenerujPrototype()
        {
            var prototype = new WinPrototypeVo();
            foreach (var kombinacia in _vyherneKombinacie)
            {
                prototype.BetWinMultiplier += kombinacia._betWinMultiplier;
                if (kombinacia._symbolType == 12)
                {
                    if (_vyherneKombinacie.Count > 1)
                    {
                        return null;
                    }
                    prototype.SetParameter(PrototypeConsts.IS_FEATURE_GAME, 1);
                }
                if (kombinacia._wildCount >= 5)
                {
                    return null;
                }
            }

            for (var i = 0; i < Cylinders.Count; i++)
            {
                // Indices 1 to Count - 2 skip the first and last item, leaving the visible rows.
                for (var j = 1; j < Cylinders[i]._valecItems.Count - 1; j++)
                {
                    prototype.SymbolTypes.Add(Cylinders[i]._valecItems[j]._type);
                }
            }

            return prototype;
        }
    }
}
