/*
 * Runs a five-column, three-row tiger slot level on top of LevelEngine, from the spin button to
 * the win display and the free-spin feature. A spin fills every Valec with random strips, then
 * lays a chosen WinPrototypeVo onto the visible rows. It then stops the columns one after another
 * on a DOTween sequence, and Valec5 finishing triggers win evaluation. CalculateWin builds
 * _vyherneKombinacie from the tiger-eye, payline and bonus passes and prices each entry.
 * ShowWinCombinations plays the entries back as one timed sequence that ends in
 * ShowWinCombinationsComplete, either directly or through a feature window's public *Complete
 * method. Feature spins take their outcomes from _bonusGamesPrototypesList, which is built to hold
 * one prototype per awarded spin, and turn paw symbols into wilds before the win is counted.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.common;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.game.components.simulator;
using UnityEngine;

namespace Assets.Main.src.game.engines.tigers
{
    /// <summary>
    /// Holds the per-spin state (the _vyherneKombinacie list, the two last-prototype fields, the
    /// remaining feature spins) that the spin, evaluation and display methods pass between them
    /// through fields.
    /// </summary>
    public class TigersEngine : LevelEngine
    {
        /// <summary>
        /// The five columns in left-to-right order; Init copies them into Cylinders in this order,
        /// and the prototype layout, the stop timing and the payline lookups all assume column k is
        /// ValecK.
        /// </summary>
        public ValecScript Valec1;
        public ValecScript Valec2;
        public ValecScript Valec3;
        public ValecScript Valec4;
        public ValecScript Valec5;

        /// <summary>
        /// Rebuilt by every CalculateWin; each entry is a paying line, the bonus entry or the
        /// tiger-eye entry, told apart by _lineNumber, and the display and clear methods read it
        /// afterwards.
        /// </summary>
        public List<TigersWinLineVo> _vyherneKombinacie = new List<TigersWinLineVo>();

        /// <summary>
        /// Passed to each Valec's Init as the item height.
        /// </summary>
        private const int _itemHeight = 130;

        /// <summary>
        /// Set on every ProcessWin, including feature spins, unlike LastPrototype;
        /// SpinValecSequenceComplete reads its SymbolTypes to decide on the tiger landing sound.
        /// </summary>
        private WinPrototypeVo LastPrototypeEvery = new WinPrototypeVo();
        /// <summary>
        /// Feature variant chosen in ShowBonusStartWindowComplete: 1, 2 or 3. It selects which paw
        /// symbols become wild, how many spins are awarded (20, 10 or 5) and which prototype
        /// parameter and range feed the spin list.
        /// </summary>
        private int _bonusGameType;
        /// <summary>
        /// Feature spins still to play; Spin decrements it, and while it is above zero the buttons
        /// stay disabled and TryShowLevelUp is suppressed.
        /// </summary>
        private int _bonusSpinsCount;
        /// <summary>
        /// Outcomes queued for the feature spins; ProcessWin takes a random entry and removes it,
        /// so each entry is played once.
        /// </summary>
        private List<WinPrototypeVo> _bonusGamesPrototypesList = new List<WinPrototypeVo>();
        /// <summary>
        /// Last symbol GetRandomSelectedType returned, kept across calls and across columns, so a
        /// run of one symbol can carry from one strip into the next.
        /// </summary>
        private int _prewRandomType = LevelSymbolType.SEVEN;

        /// <summary>
        /// True when the last evaluated spin held three or more TIGER symbols; it blocks the
        /// buttons and keeps IsWin false until the feature start is handled.
        /// </summary>
        private bool _podliBonusy;
        public TigerEyeScript TigerEye;
        public TigersFgWindowsScript FeatureGameScript;
        public TigersFeatureSpinsScript FeatureSpinsScript;

        public override void Init()
        {
            // Cylinders must be filled before base.Init runs, because InitValce subscribes to
            // every entry of this list.
            this.Cylinders = new List<ValecScript>()
                {
                    Valec1,
                    Valec2,
                    Valec3,
                    Valec4,
                    Valec5
                };
            //---------------------------------------------------------PRE TIGER EYE

            UserModel.Instance.UserProfileVo.TigersEyeNextCounter = Random.Range(7, 12);

            // Moving both overlays to the end of their parent's children makes Unity draw them
            // above the columns; the feature game window ends up last, on top of the spin counter.
            FeatureSpinsScript.transform.SetAsLastSibling();
            FeatureGameScript.transform.SetAsLastSibling();
            base.Init();
        }

        /// <summary>
        /// Adds the feature state to the base checks, so the player cannot act while free spins
        /// remain or a bonus trigger is pending.
        /// </summary>
        protected override bool GetIsButtonsDisabled()
        {
            return IsSpinning || IsAutoSpin || IsWin || _bonusSpinsCount > 0 || _podliBonusy;
        }

        public override void SpinButtonClick()
        {
            // The base handler runs first and may change the button state, so interactability is
            // checked only after it.
            base.SpinButtonClick();
            if (!ListaBot.SpinButtonScript.SpinButton.interactable)
                return;

            // The click does different things by phase. While a win is counted it calls
            // RefreshTimeScale only after 0.21 s of the win animation have passed. While the
            // columns spin it calls it only while the spin sequence is unfinished. With a pending
            // win it replays the win animation. Only when idle does it start a new spin.
            if (IsCountingWin)
            {
                if (WinAnimationSequence != null && WinAnimationSequence.Elapsed(true) >= 0.21f)
                    RefreshTimeScale();
            }
            else if (IsSpinning)
            {
                if (SpinSequence.Elapsed(true) < SpinSequence.Duration(true))
                    RefreshTimeScale();
            }
            else if (IsWin)
            {
                this.ListaBot.ShowWinAnimation();
            }
            else
                Spin();
        }

        private void AddToJackpot()
        {
            // Each paid spin adds a tenth of the bet to the stored tiger jackpot, for example 10
            // for a bet of 100, and the tiger-eye display is refreshed to show it.
            UserModel.Instance.UserProfileVo.TigersJackpot += Bet / 10;
            TigerEye.RefreshJackpot();
        }

        public override void SpinBeforeProcessWin()
        {
            AddToJackpot();
            // Counts down the spins until the next tiger eye; SpinAfterProcessWin restarts the
            // countdown once it reaches zero.
            UserModel.Instance.UserProfileVo.TigersEyeNextCounter--;
        }

        public override void SpinAfterProcessWin()
        {
            // Resets only on an exact zero, again to a value from 7 to 11.
            if (UserModel.Instance.UserProfileVo.TigersEyeNextCounter == 0)
                UserModel.Instance.UserProfileVo.TigersEyeNextCounter = Random.Range(7, 12);
        }

        //--------------------------
        public override bool Spin()
        {
            // A feature spin draws its own outcome through ProcessWin and bypasses base.Spin
            // entirely. It uses up one of the remaining spins, shows the counter with the new
            // remainder and announces the spin as SpinType.FeaturedSpin.
            if (_bonusSpinsCount > 0)
            {
                IsFeatureSpin = true;
                IsSpinning = true;
                ProcessWin();
                _bonusSpinsCount--;
                FeatureSpinsScript.gameObject.SetActive(true);
                FeatureSpinsScript.RefreshSpin(_bonusSpinsCount);
                OnSpinStart.Dispatch(SpinType.FeaturedSpin);
            }
            else
            {
                IsFeatureSpin = false;

                // A paid spin is left to base.Spin, and when that refuses the spin nothing is
                // rotated or scheduled.
                if (!base.Spin())
                    return false;
            }

            RefreshButtons();

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.SpinButton);

            // Both paths reach here; every column starts with the same rotation amount, and only
            // the stop times below differ.
            const int rotateRuneSum = 12;
            Valec1.Rotate(rotateRuneSum);
            Valec2.Rotate(rotateRuneSum);
            Valec3.Rotate(rotateRuneSum);
            Valec4.Rotate(rotateRuneSum);
            Valec5.Rotate(rotateRuneSum);

            var time = 0f;
            // The sequence carries TweensId, so anything that kills tweens by that id also cancels
            // the pending column stops.
            SpinSequence = DOTween.Sequence();
            SpinSequence.SetId(TweensId);

            // Stops are staggered: Valec1 at 0.8 s, then one more every 0.2 s, so Valec5 stops
            // last at 1.6 s and its completion is the one that starts evaluation.
            time += 0.8f;
            SpinSequence.InsertCallback(time,
                delegate
                {
                    Valec1.Stop();
                });

            time += 0.2f;
            SpinSequence.InsertCallback(time,
                delegate
                {
                    Valec2.Stop();
                });

            time += 0.2f;
            SpinSequence.InsertCallback(time,
                delegate
                {
                    Valec3.Stop();
                });

            time += 0.2f;
            SpinSequence.InsertCallback(time,
                delegate
                {
                    Valec4.Stop();
                });

            time += 0.2f;
            SpinSequence.InsertCallback(time,
                delegate
                {
                    Valec5.Stop();
                });

            return true;
        }

        private void SpinValecSequenceComplete(ValecScript valec)
        {
            // Runs for each column as it finishes rotating, through the SignalRotationFinished
            // listener added in InitValce.
            this.OnValecSpinComplete(valec);


            // ProcessWin lays the prototype out three symbols per column, so indices 0-2 belong to
            // Valec1, 3-5 to Valec2 and 6-8 to Valec3. The landing sound plays when a TIGER sits
            // in a just-stopped column; only the first three columns are checked.
            if (valec == Valec1)
            {
                if (LastPrototypeEvery.SymbolTypes[0] == LevelSymbolType.TIGER
                    || LastPrototypeEvery.SymbolTypes[1] == LevelSymbolType.TIGER
                    || LastPrototypeEvery.SymbolTypes[2] == LevelSymbolType.TIGER)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotTiger.TigersPadolBonus);
                }
            }
            if (valec == Valec2)
            {
                if (LastPrototypeEvery.SymbolTypes[3] == LevelSymbolType.TIGER
                    || LastPrototypeEvery.SymbolTypes[4] == LevelSymbolType.TIGER
                    || LastPrototypeEvery.SymbolTypes[5] == LevelSymbolType.TIGER)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotTiger.TigersPadolBonus);
                }
            }
            if (valec == Valec3)
            {
                if (LastPrototypeEvery.SymbolTypes[6] == LevelSymbolType.TIGER
                    || LastPrototypeEvery.SymbolTypes[7] == LevelSymbolType.TIGER
                    || LastPrototypeEvery.SymbolTypes[8] == LevelSymbolType.TIGER)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotTiger.TigersPadolBonus);
                }
            }
           
            // Evaluation waits for Valec5, which the spin sequence stops last.
            if (valec == Valec5)
                OnSpinComplete();
        }

        private void OnSpinComplete()
        {
            RefreshTimeScale(false);
            if (IsFeatureSpin)
            {
                // On feature spins the paw-to-wild swap has to finish before the win is counted,
                // so ReplaceFeatureTigers calls OnSpinCompleteFinal itself once its animation is
                // done.
                ReplaceFeatureTigers();
            }
            else
            {
                OnSpinCompleteFinal();
            }
        }

        private void OnSpinCompleteFinal()
        {
            RefreshTimeScale(false);
            // The win is counted on the final symbols, and IsSpinning is cleared only after that,
            // so the buttons refresh with the evaluated state.
            CalculateWin();
            IsSpinning = false;
            RefreshButtons();
            // The feature ends right after the win of its last spin is counted.
            if (IsFeatureSpin && _bonusSpinsCount <= 0)
                OnFeatureGameEnd();
        }

        private void ReplaceFeatureTigers()
        {
            // Swaps paw symbols for WILD one at a time, 0.2 s apart, each swap paired with a sound
            // at the same moment.
            var seq = DOTween.Sequence();
            seq.SetId(TweensId);
            var showTime = 0.1f;

            // The column loop starts at 1, so Valec1 keeps its paws; rows 1 to 3 are the visible
            // items of each column.
            for (var c = 1; c < Cylinders.Count; c++)
            {
                for (var i = 1; i < 4; i++)
                {
                    if (_bonusGameType == 1 && Cylinders[c]._valecItems[i]._type == LevelSymbolType.TIGER_PAW)
                    {
                        // The for-loop variables are shared across iterations, so copies are
                        // taken; without them every callback would see the final values of c and i
                        // when it runs.
                        var c1 = c;
                        var i1 = i;
                        seq.InsertCallback(showTime, () =>
                        {
                            SoundManager.PlaySFX(SoundModel.Instance.SlotTiger.TigersWildSwitch);
                        });
                        seq.InsertCallback(showTime, () =>
                        {
                            Cylinders[c1]._valecItems[i1].SetType(LevelSymbolType.WILD, true);
                        });
                        showTime += 0.2f;
                    }
                    // Type 2 also converts TIGER_PAW_ON_FIRE, and type 3 further adds
                    // TIGER_PAW_SCATTER_3; each higher type converts a superset of the lower one.
                    if (_bonusGameType == 2)
                    {
                        if (Cylinders[c]._valecItems[i]._type == LevelSymbolType.TIGER_PAW ||
                            Cylinders[c]._valecItems[i]._type == LevelSymbolType.TIGER_PAW_ON_FIRE)
                        {
                            var c1 = c;
                            var i1 = i;
                            seq.InsertCallback(showTime, () =>
                            {
                                SoundManager.PlaySFX(SoundModel.Instance.SlotTiger.TigersWildSwitch);
                            });
                            seq.InsertCallback(showTime, () =>
                            {
                                Cylinders[c1]._valecItems[i1].SetType(LevelSymbolType.WILD, true);
                            });
                            showTime += 0.2f;
                        }
                    }
                    if (_bonusGameType == 3)
                    {
                        if (Cylinders[c]._valecItems[i]._type == LevelSymbolType.TIGER_PAW ||
                            Cylinders[c]._valecItems[i]._type == LevelSymbolType.TIGER_PAW_ON_FIRE ||
                            Cylinders[c]._valecItems[i]._type == LevelSymbolType.TIGER_PAW_SCATTER_3)
                        {
                            var c1 = c;
                            var i1 = i;
                            seq.InsertCallback(showTime, () =>
                            {
                                SoundManager.PlaySFX(SoundModel.Instance.SlotTiger.TigersWildSwitch);
                            });
                            seq.InsertCallback(showTime, () =>
                            {
                                Cylinders[c1]._valecItems[i1].SetType(LevelSymbolType.WILD, true);
                            });
                            showTime += 0.2f;
                        }
                    }
                }
            }

            // A half-second pause follows the last swap only if any swap happened. With two paws
            // the swaps fire at 0.1 s and 0.3 s, and showTime ends at 0.5 + 0.5 = 1.0 s for the
            // final call. With no paws the final call runs at 0.1 s.
            if (showTime > 0.1f)
                showTime += 0.5f;
            seq.InsertCallback(showTime, OnSpinCompleteFinal);
        }

        protected override void InitValce(bool isGeneratorMode = false)
        {
            // Every column gets the same item prefab path, the item height and 3.
            Valec1.Init("ValecItems/TigersValecItem", _itemHeight, 3);
            Valec2.Init("ValecItems/TigersValecItem", _itemHeight, 3);
            Valec3.Init("ValecItems/TigersValecItem", _itemHeight, 3);
            Valec4.Init("ValecItems/TigersValecItem", _itemHeight, 3);
            Valec5.Init("ValecItems/TigersValecItem", _itemHeight, 3);


            // Cylinders is filled in Init, so this loop covers all five columns only when Init has
            // already run.
            foreach (var item in Cylinders)
            {
                // Each column reports back to SpinValecSequenceComplete when it stops.
                item.SignalRotationFinished.AddListener(SpinValecSequenceComplete);
            }
        }

        /// <summary>
        /// Builds a fresh 40-symbol strip for each column, plus three random end symbols as a
        /// fallback when no usable prototype is found. Valec1 never gets WILD, Valec2 and Valec3
        /// may get anything, and Valec4 and Valec5 never get TIGER. With pravdepodobnostZmeny at
        /// 70, about 70 percent of picks draw a new symbol and the rest repeat the previous one.
        /// </summary>
        protected override void NaplnValce()
        {
            const int koncovaVelkostZoffsetu = 40;
            const int pravdepodobnostZmeny = 70;
            var defVelkostPola = new List<int>();

            for (var i = 0; i < koncovaVelkostZoffsetu; i++)
            {
                defVelkostPola.Add(GetRandomSelectedType(defVelkostPola, pravdepodobnostZmeny, false));
            }
            // Each column gets its own new list; the list is not reused after being assigned.
            Valec1._rotateItemsTypes = defVelkostPola;

            defVelkostPola = new List<int>();

            for (var i = 0; i < koncovaVelkostZoffsetu; i++)
            {
                defVelkostPola.Add(GetRandomSelectedType(defVelkostPola, pravdepodobnostZmeny));
            }
            Valec2._rotateItemsTypes = defVelkostPola;

            defVelkostPola = new List<int>();

            for (var i = 0; i < koncovaVelkostZoffsetu; i++)
            {
                defVelkostPola.Add(GetRandomSelectedType(defVelkostPola, pravdepodobnostZmeny));
            }
            Valec3._rotateItemsTypes = defVelkostPola;

            defVelkostPola = new List<int>();

            for (var i = 0; i < koncovaVelkostZoffsetu; i++)
            {
                defVelkostPola.Add(GetRandomSelectedType(defVelkostPola, pravdepodobnostZmeny, true, false));
            }
            Valec4._rotateItemsTypes = defVelkostPola;

            defVelkostPola = new List<int>();

            for (var i = 0; i < koncovaVelkostZoffsetu; i++)
            {
                defVelkostPola.Add(GetRandomSelectedType(defVelkostPola, pravdepodobnostZmeny, true, false));
            }
            Valec5._rotateItemsTypes = defVelkostPola;

            // These end symbols follow the same per-column limits as the strips, and ProcessWin
            // overwrites them whenever it finds a usable prototype.
            var lastItems = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                lastItems.Add(GetRandomSelectedType(lastItems, pravdepodobnostZmeny, false));
            }
            Valec1.SetLastItems(lastItems);

            lastItems = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                lastItems.Add(GetRandomSelectedType(lastItems, pravdepodobnostZmeny));
            }
            Valec2.SetLastItems(lastItems);

            lastItems = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                lastItems.Add(GetRandomSelectedType(lastItems, pravdepodobnostZmeny));
            }
            Valec3.SetLastItems(lastItems);

            lastItems = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                lastItems.Add(GetRandomSelectedType(lastItems, pravdepodobnostZmeny, true, false));
            }
            Valec4.SetLastItems(lastItems);

            lastItems = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                lastItems.Add(GetRandomSelectedType(lastItems, pravdepodobnostZmeny, true, false));
            }
            Valec5.SetLastItems(lastItems);
        }

        public override void ProcessWin()
        {
            // Session bookkeeping runs before the strips are refilled and before any outcome is
            // chosen.
            RideHelper.RecountGameSessionBeforeSpin();
            NaplnValce();
            WinPrototypeVo prototype;

            // A feature spin takes a random queued outcome and removes it, so the list shrinks by
            // one per spin, matching _bonusSpinsCount.
            if (IsFeatureSpin)
            {
                prototype = _bonusGamesPrototypesList[Random.Range(0, _bonusGamesPrototypesList.Count)];
                _bonusGamesPrototypesList.Remove(prototype);
            }
            else
            {
                // For paid spins the outcome comes from BrainScript for the bet, level path, soft
                // currency and player level. The LevelEngineBoss checks that follow can each
                // replace it, and the last one that applies wins: a fixed WinPrototype, then a
                // feature-game prototype, then a prototype for a chosen multiplier.
                prototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet, SlotPaths.TIGERS,
                    ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());
                if (LevelEngineBoss.Instance.WinPrototype != null)
                {
                    prototype = LevelEngineBoss.Instance.WinPrototype;
                }
                if (LevelEngineBoss.Instance.TestZadelFeatureGame)
                {
                    prototype = BrainScript.Instance.GetFeatureGamePrototypeByLevelPrefabId(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
                }
                if (LevelEngineBoss.Instance.TestZadelNasobok)
                {
                    var nasobok = LevelEngineBoss.Instance._testNasobok;
                    var nasobky = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SlotStettings.WantedMulitpliers;
                    // A test multiplier missing from the level's WantedMulitpliers falls back to
                    // the first listed one and logs the defined values joined by ';'.
                    if (nasobky.IndexOf(nasobok) == -1)
                    {
                        nasobok = nasobky[0];
                        string nasobkyString = string.Join(";", nasobky.Select(x => x.ToString()).ToArray());
                        Debug.LogError(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId + " nema taky nasoobok definovany! su definovane tieto:" + nasobkyString);
                    }
                    prototype = WinPrototypes.Instance.GetRandomByWinMultiplier(nasobok, SlotPaths.TIGERS);
                }

            }

            // SymbolTypes is column-major: column k, counted from 0, takes indices 3k to 3k+2, so
            // the five ranges cover indices 0 to 14. A null or shorter prototype leaves the random
            // end symbols from NaplnValce in place.
            if (prototype != null && prototype.SymbolTypes.Count >= LevelPrototypeParameterType.RECEL_COUNT_3_X_5)
            {
                Valec1.SetLastItems(prototype.SymbolTypes.GetRange(0, 3).ToList());
                Valec2.SetLastItems(prototype.SymbolTypes.GetRange(3, 3).ToList());
                Valec3.SetLastItems(prototype.SymbolTypes.GetRange(6, 3).ToList());
                Valec4.SetLastItems(prototype.SymbolTypes.GetRange(9, 3).ToList());
                Valec5.SetLastItems(prototype.SymbolTypes.GetRange(12, 3).ToList());
                // LastPrototype keeps the paid spin that led into the feature, which
                // VyGenerujBonusGamesList reads, so feature spins must not overwrite it.
                if (!IsFeatureSpin)
                    LastPrototype = prototype;
                LastPrototypeEvery = prototype;
            }
        }

        /// <summary>
        /// Fills the feature queue with exactly as many outcomes as the spins just awarded. For
        /// type 1, jackpot gives 5 winners plus 15 losers and no jackpot gives 6 plus 14, both 20.
        /// Type 2 gives 4 plus 6, both 10. Type 3 gives 2 plus 3 or 3 plus 2, both 5. Retriggers in
        /// ShowBonus call it again, adding a second batch of the same size.
        /// </summary>
        private void VyGenerujBonusGamesList()
        {
            // The jackpot flag comes from the paid spin that triggered the feature, not from any
            // feature spin.
            var jackpot = LastPrototype.GetParameter(LevelPrototypeParameterType.JACKPOT) > 0f;
            // The jackpot flag is passed on as isLow, so a true value selects the lower ranges in
            // GetBonusGameWinPrototypes.
            _bonusGamesPrototypesList.AddRange(GetBonusGameWinPrototypes(_bonusGameType, jackpot));
            if (jackpot)
            {
                if (_bonusGameType == 1)
                {
                    for (var i = 0; i < 15; i++)
                        _bonusGamesPrototypesList.Add(GetBonuseGameLoosePrototype(_bonusGameType));
                }
                else if (_bonusGameType == 2)
                {
                    for (var i = 0; i < 6; i++)
                        _bonusGamesPrototypesList.Add(GetBonuseGameLoosePrototype(_bonusGameType));
                }
                else
                {
                    for (var i = 0; i < 3; i++)
                        _bonusGamesPrototypesList.Add(GetBonuseGameLoosePrototype(_bonusGameType));
                }
            }
            else
            {
                if (_bonusGameType == 1)
                {
                    for (var i = 0; i < 14; i++)
                        _bonusGamesPrototypesList.Add(GetBonuseGameLoosePrototype(_bonusGameType));
                }
                else if (_bonusGameType == 2)
                {
                    for (var i = 0; i < 6; i++)
                        _bonusGamesPrototypesList.Add(GetBonuseGameLoosePrototype(_bonusGameType));
                }
                else
                {
                    for (var i = 0; i < 2; i++)
                        _bonusGamesPrototypesList.Add(GetBonuseGameLoosePrototype(_bonusGameType));
                }
            }
        }

        /// <summary>
        /// Collects every win and lose prototype of the current level whose bonus parameter for the
        /// given type lies inside an inclusive range, then draws a fixed number of them with
        /// replacement, so duplicates can occur. When isLow is true the ranges are 1-3, 2-4 and
        /// 3-7.5 with 5, 4 and 2 draws. Otherwise they are 7-10, 10-15 and 12-20 with 6, 4 and 3
        /// draws.
        /// </summary>
        private List<WinPrototypeVo> GetBonusGameWinPrototypes(int bonusGameType, bool isLow)
        {
            var _prototypy = new List<WinPrototypeVo>();

            if (isLow)
            {
                if (bonusGameType == 1)
                {
                    var prototypy = WinPrototypes.Instance.SlotsData[
                        LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
                    var losePrototypy = WinPrototypes.Instance.SlotsData[
                                LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
                    // Type 1 is judged by TYGR_LOW_ODMENA, type 2 by TYGR_MEDIUM_ODMENA and any
                    // other type by TYGR_HIGH_ODMENA; win and lose prototypes are merged before
                    // the draw.
                    var _prototypyList = prototypy.Where(x => x.GetParameter(LevelPrototypeParameterType.TYGR_LOW_ODMENA) >= 1f
                    && x.GetParameter(LevelPrototypeParameterType.TYGR_LOW_ODMENA) <= 3f)
                        .Concat(losePrototypy.Where(x => x.GetParameter(LevelPrototypeParameterType.TYGR_LOW_ODMENA) >= 1f
                    && x.GetParameter(LevelPrototypeParameterType.TYGR_LOW_ODMENA) <= 3f)).ToList();
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                }
                else if (bonusGameType == 2)
                {
                    var prototypy = WinPrototypes.Instance.SlotsData[
                        LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
                    var losePrototypy = WinPrototypes.Instance.SlotsData[
                                LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
                    var _prototypyList = prototypy.Where(x => x.GetParameter(LevelPrototypeParameterType.TYGR_MEDIUM_ODMENA) >= 2f
                    && x.GetParameter(LevelPrototypeParameterType.TYGR_MEDIUM_ODMENA) <= 4f)
                        .Concat(losePrototypy.Where(x => x.GetParameter(LevelPrototypeParameterType.TYGR_MEDIUM_ODMENA) >= 2f
                    && x.GetParameter(LevelPrototypeParameterType.TYGR_MEDIUM_ODMENA) <= 4f)).ToList();
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                }
                else
                {
                    var prototypy = WinPrototypes.Instance.SlotsData[
                        LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
                    var losePrototypy = WinPrototypes.Instance.SlotsData[
                                LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
                    var _prototypyList = prototypy.Where(x => x.GetParameter(LevelPrototypeParameterType.TYGR_HIGH_ODMENA) >= 3f
                    && x.GetParameter(LevelPrototypeParameterType.TYGR_HIGH_ODMENA) <= 7.5f)
                        .Concat(losePrototypy.Where(x => x.GetParameter(LevelPrototypeParameterType.TYGR_HIGH_ODMENA) >= 3f
                    && x.GetParameter(LevelPrototypeParameterType.TYGR_HIGH_ODMENA) <= 7.5f)).ToList();
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                }
            }
            else
            {
                if (bonusGameType == 1)
                {
                    var prototypy = WinPrototypes.Instance.SlotsData[
                        LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
                    var losePrototypy = WinPrototypes.Instance.SlotsData[
                                LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
                    var _prototypyList = prototypy.Where(x => x.GetParameter(LevelPrototypeParameterType.TYGR_LOW_ODMENA) >= 7f
                    && x.GetParameter(LevelPrototypeParameterType.TYGR_LOW_ODMENA) <= 10f)
                        .Concat(losePrototypy.Where(x => x.GetParameter(LevelPrototypeParameterType.TYGR_LOW_ODMENA) >= 7f
                    && x.GetParameter(LevelPrototypeParameterType.TYGR_LOW_ODMENA) <= 10f)).ToList();
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                }
                else if (bonusGameType == 2)
                {
                    var prototypy = WinPrototypes.Instance.SlotsData[
                        LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
                    var losePrototypy = WinPrototypes.Instance.SlotsData[
                                LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
                    var _prototypyList = prototypy.Where(x => x.GetParameter(LevelPrototypeParameterType.TYGR_MEDIUM_ODMENA) >= 10f
                    && x.GetParameter(LevelPrototypeParameterType.TYGR_MEDIUM_ODMENA) <= 15f)
                        .Concat(losePrototypy.Where(x => x.GetParameter(LevelPrototypeParameterType.TYGR_MEDIUM_ODMENA) >= 10f
                    && x.GetParameter(LevelPrototypeParameterType.TYGR_MEDIUM_ODMENA) <= 15f)).ToList();
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                }
                else
                {
                    var prototypy = WinPrototypes.Instance.SlotsData[
                        LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
                    var losePrototypy = WinPrototypes.Instance.SlotsData[
                                LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
                    var _prototypyList = prototypy.Where(x => x.GetParameter(LevelPrototypeParameterType.TYGR_HIGH_ODMENA) >= 12f && x.GetParameter(LevelPrototypeParameterType.TYGR_HIGH_ODMENA) <= 20f)
                        .Concat(losePrototypy.Where(x => x.GetParameter(LevelPrototypeParameterType.TYGR_HIGH_ODMENA) >= 12f && x.GetParameter(LevelPrototypeParameterType.TYGR_HIGH_ODMENA) <= 20f)).ToList();
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                    _prototypy.Add(_prototypyList[Random.Range(0, _prototypyList.Count)]);
                }
            }

            return _prototypy;
        }

        /// <summary>
        /// Picks a lose prototype whose bonus parameter for the given type is approximately zero.
        /// When the level has none, it falls back to any random lose prototype of the TIGERS path.
        /// </summary>
        private WinPrototypeVo GetBonuseGameLoosePrototype(int bonusGameType)
        {
            WinPrototypeVo prototype;
            var losePrototypy = WinPrototypes.Instance.SlotsData[
                        LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
            if (bonusGameType == 1)
            {
                // Mathf.Approximately is used rather than ==, so float rounding in the stored
                // parameter still counts as zero.
                var prototypyList = losePrototypy.Where(x => Mathf.Approximately(x.GetParameter(LevelPrototypeParameterType.TYGR_LOW_ODMENA), 0f)).ToList();
                if (prototypyList.Count > 0)
                {
                    prototype = prototypyList[Random.Range(0, prototypyList.Count)];
                }
                else
                {
                    prototype = WinPrototypes.Instance.GetRandomLoosePrototype(SlotPaths.TIGERS);
                }
            }
            else if (bonusGameType == 2)
            {
                var prototypyList = losePrototypy.Where(x => Mathf.Approximately(x.GetParameter(LevelPrototypeParameterType.TYGR_MEDIUM_ODMENA), 0f)).ToList();
                if (prototypyList.Count > 0)
                {
                    prototype = prototypyList[Random.Range(0, prototypyList.Count)];
                }
                else
                {
                    prototype = WinPrototypes.Instance.GetRandomLoosePrototype(SlotPaths.TIGERS);
                }
            }
            else
            {
                var prototypyList = losePrototypy.Where(x => Mathf.Approximately(x.GetParameter(LevelPrototypeParameterType.TYGR_HIGH_ODMENA), 0f)).ToList();
                if (prototypyList.Count > 0)
                {
                    prototype = prototypyList[Random.Range(0, prototypyList.Count)];
                }
                else
                {
                    prototype = WinPrototypes.Instance.GetRandomLoosePrototype(SlotPaths.TIGERS);
                }
            }

            return prototype;
        }

        /// <summary>
        /// Random.Range(0, 100) yields 0 to 99, so a pravdepodobnostZmeny of 70 draws a new symbol
        /// on 70 of 100 values and otherwise repeats _prewRandomType. The loop rerolls to a low
        /// type while the pick is TIGER and the list already holds a TIGER. The last two checks
        /// reroll a WILD when includeWild is false and a TIGER when includeBonus is false.
        /// </summary>
        private int GetRandomSelectedType(List<int> valecSymbols, int pravdepodobnostZmeny = 90,
    bool includeWild = true, bool includeBonus = true)
        {
            var prewTyp = _prewRandomType;
            if (Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                prewTyp = GetRandomType();
            }

            var stale = true;
            while (stale && prewTyp == LevelSymbolType.TIGER)
            {
                stale = false;
                foreach (var item in valecSymbols)
                {
                    if (item == LevelSymbolType.TIGER)
                    {
                        stale = true;
                        prewTyp = GetRandomLowType();
                    }
                }
            }
            if (!includeWild && prewTyp == LevelSymbolType.WILD)
            {
                prewTyp = GetRandomLowType();
            }
            if (!includeBonus && prewTyp == LevelSymbolType.TIGER)
            {
                prewTyp = GetRandomLowType();
            }

            // The final choice, after all rerolls, becomes the basis for the next call, which may
            // belong to another column.
            _prewRandomType = prewTyp;

            return prewTyp;
        }

        private int GetRandomType()
        {
            // The int overload excludes its maximum, so the +1 makes TIGER_SCATTER_3 reachable;
            // every symbol value from SEVEN to TIGER_SCATTER_3 can be drawn.
            return Random.Range(LevelSymbolType.SEVEN, LevelSymbolType.TIGER_SCATTER_3 + 1);
        }

        private int GetRandomLowType()
        {
            // Values from SEVEN up to but not including WILD.
            return Random.Range(LevelSymbolType.SEVEN, LevelSymbolType.WILD);
        }

        protected override void CalculateWin()
        {
            // The passes run in a fixed order: tiger eye, paylines, bonus, then pricing, which
            // prices every collected entry at once. Worked example: Bet 100 with lines worth 0.5
            // and 2 gives 50 + 200 = 250, with TotalWinMultiplier 2.5; each term is truncated to
            // long.
            IsCountingWin = true;
            _vyherneKombinacie = new List<TigersWinLineVo>();
            SpocitajTigerEye();
            SpocitajLines();
            SpocitajBonuses();
            FixAndRecountMultipliers();
            TotalWin = 0;
            TotalWinMultiplier = 0;
            _podliBonusy = false;
            foreach (var item in _vyherneKombinacie)
            {
                TotalWin += (long)(Bet * (double)item._betWinMultiplier);
                TotalWinMultiplier += item._betWinMultiplier;
                if (item._lineNumber == SlotPaths.BONUS_PATH_NUMBER)
                    _podliBonusy = true;
            }

            // A win is left pending for collection only on a paid spin without a bonus trigger.
            IsWin = TotalWin > 0 && !IsFeatureSpin && !_podliBonusy;
            base.CalculateWin();
        }

        /// <summary>
        /// Plays both highlight effects on every item of every collected entry, including lines
        /// whose multiplier is zero.
        /// </summary>
        protected override void ShowBigWinAnimationsOnItems()
        {
            foreach (var item in _vyherneKombinacie)
            {
                foreach (var itemScript in item._items)
                {
                    itemScript.AnimateBigFlare();
                    itemScript.AnimateCorner();
                }
            }
        }

        #region BULK SPOCITAJ SPIN

        private void SpocitajTigerEye()
        {
            // Feature spins never award a tiger eye.
            if (IsFeatureSpin)
                return;

            var tiger = false;
            var eyeTiger = false;
            var pawTiger = false;
            // Only rows 1 to 3 are checked, and position does not matter: all three scatter kinds
            // must be visible anywhere on the grid.
            foreach (var cylinder in Cylinders)
                for (var i = 1; i < 4; i++)
                {
                    if (cylinder._valecItems[i]._type == LevelSymbolType.TIGER_SCATTER_1)
                        tiger = true;
                    if (cylinder._valecItems[i]._type == LevelSymbolType.TIGER_SCATTER_2)
                        eyeTiger = true;
                    if (cylinder._valecItems[i]._type == LevelSymbolType.TIGER_SCATTER_3)
                        pawTiger = true;
                }
            if (tiger && eyeTiger && pawTiger)
            {
                // The entry carries no items and prices at zero, since the table needs two or more
                // items. It only marks the spin for ShowTigerEye in the display.
                var line = new TigersWinLineVo();
                line._betWinMultiplier = 0f;
                line._lineNumber = SlotPaths.TIGER_EYE_PATH_NUMBER;
                line._symbolType = LevelSymbolType.TIGER_SCATTER_1;
                _vyherneKombinacie.Add(line);
            }
        }

        private void SpocitajLines()
        {
            for (var i = 0; i < Lines.Count; i++)
            {
                // Path values are visible rows 0-2, and the +1 maps them onto item slots 1-3.
                var position1 = Valec1._valecItems[Lines[i].Path[0] + 1].Item.GetComponent<TigersValecItemScript>();
                var position2 = Valec2._valecItems[Lines[i].Path[1] + 1].Item.GetComponent<TigersValecItemScript>();
                var position3 = Valec3._valecItems[Lines[i].Path[2] + 1].Item.GetComponent<TigersValecItemScript>();
                var position4 = Valec4._valecItems[Lines[i].Path[3] + 1].Item.GetComponent<TigersValecItemScript>();
                var position5 = Valec5._valecItems[Lines[i].Path[4] + 1].Item.GetComponent<TigersValecItemScript>();

                var symbolType = 0;

                var vyhernaLine = new TigersWinLineVo();

                // The line's symbol is the first non-WILD from the left, so WILD, WILD, BELL, ...
                // is a BELL line. A line made only of WILD gets WILD, which the table does not
                // price.
                if (position1._type != LevelSymbolType.WILD)
                    symbolType = position1._type;
                else if (position2._type != LevelSymbolType.WILD)
                    symbolType = position2._type;
                else if (position3._type != LevelSymbolType.WILD)
                    symbolType = position3._type;
                else if (position4._type != LevelSymbolType.WILD)
                    symbolType = position4._type;
                else if (position5._type != LevelSymbolType.WILD)
                    symbolType = position5._type;
                else
                    symbolType = LevelSymbolType.WILD;

                // TIGER is the bonus symbol and is counted by SpocitajBonuses, not on lines.
                if (symbolType == LevelSymbolType.TIGER)
                    continue;

                vyhernaLine._symbolType = symbolType;


                // Checks for the longest run from the left, trying 5, then 4, then 3 matching or
                // WILD positions. Only the longest run is recorded, for example SEVEN, WILD,
                // SEVEN, BELL, ORANGE records 3 items. The continue statements stop shorter runs
                // from adding the line again.
                if (position1._type == symbolType || position1._type == LevelSymbolType.WILD)
                {
                    if (position2._type == symbolType || position2._type == LevelSymbolType.WILD)
                    {
                        if (position3._type == symbolType || position3._type == LevelSymbolType.WILD)
                        {
                            if (position4._type == symbolType || position4._type == LevelSymbolType.WILD)
                            {
                                if (position5._type == symbolType || position5._type == LevelSymbolType.WILD)
                                {
                                    vyhernaLine._lineNumber = i;
                                    vyhernaLine._items.Add(position1);
                                    vyhernaLine._items.Add(position2);
                                    vyhernaLine._items.Add(position3);
                                    vyhernaLine._items.Add(position4);
                                    vyhernaLine._items.Add(position5);
                                    _vyherneKombinacie.Add(vyhernaLine);
                                    continue;
                                }
                            }
                        }
                    }
                }
                if (position1._type == symbolType || position1._type == LevelSymbolType.WILD)
                {
                    if (position2._type == symbolType || position2._type == LevelSymbolType.WILD)
                    {
                        if (position3._type == symbolType || position3._type == LevelSymbolType.WILD)
                        {
                            if (position4._type == symbolType || position4._type == LevelSymbolType.WILD)
                            {
                                vyhernaLine._lineNumber = i;
                                vyhernaLine._items.Add(position1);
                                vyhernaLine._items.Add(position2);
                                vyhernaLine._items.Add(position3);
                                vyhernaLine._items.Add(position4);
                                _vyherneKombinacie.Add(vyhernaLine);
                                continue;
                            }
                        }
                    }
                }
                if (position1._type == symbolType || position1._type == LevelSymbolType.WILD)
                {
                    if (position2._type == symbolType || position2._type == LevelSymbolType.WILD)
                    {
                        if (position3._type == symbolType || position3._type == LevelSymbolType.WILD)
                        {
                            vyhernaLine._lineNumber = i;
                            vyhernaLine._items.Add(position1);
                            vyhernaLine._items.Add(position2);
                            vyhernaLine._items.Add(position3);
                            _vyherneKombinacie.Add(vyhernaLine);
                            continue;
                        }
                    }
                }
                // A 2-item run counts only when position1 is itself a tiger scatter; a leading
                // WILD before a scatter does not qualify.
                if (position1._type == symbolType || position1._type == LevelSymbolType.WILD)
                {
                    if (position2._type == symbolType || position2._type == LevelSymbolType.WILD)
                    {
                        if (position1._type == LevelSymbolType.TIGER_SCATTER_1
                            || position1._type == LevelSymbolType.TIGER_SCATTER_2
                            || position1._type == LevelSymbolType.TIGER_SCATTER_3)
                        {
                            vyhernaLine._lineNumber = i;
                            vyhernaLine._items.Add(position1);
                            vyhernaLine._items.Add(position2);
                            _vyherneKombinacie.Add(vyhernaLine);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects every visible TIGER across all columns, regardless of lines, and records a
        /// bonus entry only when there are three or more. The entry prices at zero but sets
        /// _podliBonusy in CalculateWin.
        /// </summary>
        private void SpocitajBonuses()
        {
            var vyhernaLine = new TigersWinLineVo();
            vyhernaLine._lineNumber = SlotPaths.BONUS_PATH_NUMBER;
            vyhernaLine._symbolType = LevelSymbolType.TIGER;
            foreach (var cylinder in Cylinders)
                for (var i = 1; i < 4; i++)
                {
                    if (cylinder._valecItems[i]._type == LevelSymbolType.TIGER)
                        vyhernaLine._items.Add(cylinder._valecItems[i].Item.GetComponent<TigersValecItemScript>());
                }
            if (vyhernaLine._items.Count >= 3)
                _vyherneKombinacie.Add(vyhernaLine);
        }

        /// <summary>
        /// Must run after all passes, since it overwrites _betWinMultiplier on every entry,
        /// including the tiger-eye entry created with 0.
        /// </summary>
        private void FixAndRecountMultipliers()
        {
            foreach (var item in _vyherneKombinacie)
            {
                CountBetMultiplierInWinline(item);
            }
        }

        /// <summary>
        /// Prices an entry from its symbol and item count. Any pair not in the table, such as WILD
        /// or TIGER symbols, 2-item runs of ordinary symbols, or entries with no items, stays at 0.
        /// Worked example: a 4-item GLASSES line gives 2; a 5-item TIGER_SCATTER_3 line gives 8.
        /// </summary>
        private void CountBetMultiplierInWinline(TigersWinLineVo winline)
        {
            float mul = 0f;
            switch (winline._symbolType)
            {
                case LevelSymbolType.SEVEN:
                case LevelSymbolType.LUCK_OR_BAR:
                case LevelSymbolType.WINE:
                case LevelSymbolType.ORANGE:
                case LevelSymbolType.CHERRY:
                case LevelSymbolType.BELL:
                    if (winline._items.Count == 3)
                    {
                        mul = 0.5f;
                    }

                    if (winline._items.Count == 4)
                    {
                        mul = 1f;
                    }

                    if (winline._items.Count == 5)
                    {
                        mul = 2f;
                    }
                    break;
                case LevelSymbolType.GLASSES:
                case LevelSymbolType.RING:
                    if (winline._items.Count == 3)
                    {
                        mul = 1f;
                    }

                    if (winline._items.Count == 4)
                    {
                        mul = 2f;
                    }

                    if (winline._items.Count == 5)
                    {
                        mul = 3f;
                    }
                    break;
                case LevelSymbolType.TIGER_SCATTER_1:
                    if (winline._items.Count == 2)
                    {
                        mul = 1f;
                    }

                    if (winline._items.Count == 3)
                    {
                        mul = 2f;
                    }

                    if (winline._items.Count == 4)
                    {
                        mul = 3f;
                    }

                    if (winline._items.Count == 5)
                    {
                        mul = 4f;
                    }
                    break;
                case LevelSymbolType.TIGER_SCATTER_2:
                    if (winline._items.Count == 2)
                    {
                        mul = 1f;
                    }

                    if (winline._items.Count == 3)
                    {
                        mul = 2.5f;
                    }

                    if (winline._items.Count == 4)
                    {
                        mul = 4f;
                    }

                    if (winline._items.Count == 5)
                    {
                        mul = 6f;
                    }
                    break;
                case LevelSymbolType.TIGER_SCATTER_3:
                    if (winline._items.Count == 2)
                    {
                        mul = 1f;
                    }

                    if (winline._items.Count == 3)
                    {
                        mul = 3f;
                    }

                    if (winline._items.Count == 4)
                    {
                        mul = 6f;
                    }

                    if (winline._items.Count == 5)
                    {
                        mul = 8f;
                    }
                    break;
            }

            winline._betWinMultiplier = mul;
        }
        #endregion

        #region BULK ZOBRAZ VYHERNE KOMBINACIE
        protected override void ShowWinCombinations()
        {
            // Builds the win presentation as one timed sequence starting at 0.2 s. Each tiger eye
            // adds 1.5 s, the merged win 2 s, then a 0.1 s gap before the closing step. Example
            // with a tiger eye, a win and a bonus: eye at 0.2 s, win at 1.7 s, bonus line at 3.8 s
            // and ShowBonus at 5.3 s.
            WinAnimationSequence = DOTween.Sequence();
            WinAnimationSequence.SetId(TweensId);
            float time = 0.2f;
            var showTigerEye = false;
            var showBonus = false;
            var bonusLine = new TigersWinLineVo();
            var allLines = new TigersWinLineVo();
            for (var i = 0; i < _vyherneKombinacie.Count; i++)
            {
                if (_vyherneKombinacie[i]._lineNumber == SlotPaths.TIGER_EYE_PATH_NUMBER)
                {
                    WinAnimationSequence.InsertCallback(time, ShowTigerEye);
                    time += 1.5f;
                }

                // The jackpot window is only scheduled once the stored jackpot counter has reached
                // 19 on a tiger-eye spin.
                if (_vyherneKombinacie[i]._lineNumber == SlotPaths.TIGER_EYE_PATH_NUMBER
                    && UserModel.Instance.UserProfileVo.TigersJackpotCounter >= 19)
                    showTigerEye = true;

                if (_vyherneKombinacie[i]._lineNumber == SlotPaths.BONUS_PATH_NUMBER)
                {
                    showBonus = true;
                    bonusLine = _vyherneKombinacie[i];
                }
                // All paying lines are merged into one highlight: items are added once even when
                // shared by several lines, and the multipliers are summed for the sound choice.
                if (_vyherneKombinacie[i]._betWinMultiplier > 0f)
                {
                    foreach (var item in _vyherneKombinacie[i]._items)
                    {
                        if (allLines._items.IndexOf(item) == -1)
                        {
                            allLines._items.Add(item);
                        }
                    }
                    allLines._lineNumber = SlotPaths.WIN_ALL_LINES_PATH_NUMBER;
                    allLines._symbolType = SlotPaths.PATH_ALL_LINES;
                    allLines._betWinMultiplier += _vyherneKombinacie[i]._betWinMultiplier;
                }
            }

            
            if (allLines._betWinMultiplier > 0f)
            {
                WinAnimationSequence.InsertCallback(time, () => AnimateWinLine(allLines, 2f));
                time += 2f;
            }

            time += 0.1f;

            // Exactly one closing step is scheduled, in priority order: bonus trigger, feature end
            // window, jackpot window, or direct completion. In the window cases, completion comes
            // through the matching public *Complete method of this class.
            if (showBonus)
            {
                WinAnimationSequence.InsertCallback(time, () => AnimateWinLine(bonusLine, 1f));

                time += 1.5f;
                WinAnimationSequence.InsertCallback(time, ShowBonus);
            }
            else if (IsFeatureSpin && _bonusSpinsCount == 0)
            {
                time += 0.2f;
                WinAnimationSequence.InsertCallback(time, FeatureGameScript.ShowBonusEndWindow);
            }
            else if (showTigerEye)
            {
                time += 1f;
                WinAnimationSequence.InsertCallback(time, FeatureGameScript.ShowTigerEyeJackpotWindow);
            }
            else
            {
                WinAnimationSequence.InsertCallback(time, () => ShowWinCombinationsComplete());
            }
        }

        private void ShowBonus()
        {
            // A trigger during the feature adds spins of the current type and queues as many new
            // outcomes, then completes at once without any window.
            if (IsFeatureSpin)
            {
                if (_bonusGameType == 1)
                    _bonusSpinsCount += 20;

                if (_bonusGameType == 2)
                    _bonusSpinsCount += 10;

                if (_bonusGameType == 3)
                    _bonusSpinsCount += 5;

                VyGenerujBonusGamesList();
                FeatureSpinsScript.RefreshSpin(_bonusSpinsCount);
                ShowWinCombinationsComplete();
            }
            else
            {
                // On a paid spin the start window is shown; ShowBonusStartWindowComplete takes the
                // chosen type and sets up the spins.
                FeatureGameScript.ShowBonusStartWindow();
                OnFeatureGameStart();
            }
        }

        private void ShowTigerEye()
        {
            TigerEye.AddTigerEye();
        }
        #endregion

        private void AnimateWinLine(TigersWinLineVo winline, float animTime)
        {
            // Everything is dimmed first, then only the entry's items are animated; entries with
            // zero or one item, such as the tiger eye, animate nothing.
            FadeAllItems();
            if (winline._items.Count > 1)
            {
                for (var i = 0; i < winline._items.Count; i++)
                {
                    winline._items[i].Animate(winline._symbolType, i, winline._items.Count, ColorDef.COLOR_WHITE, winline._lineNumber);
                }

                if (winline._lineNumber == SlotPaths.BONUS_PATH_NUMBER)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotTiger.TigersBonusWin);
                }

                if (winline._lineNumber == SlotPaths.WIN_ALL_LINES_PATH_NUMBER)
                {
                    // A merged win worth 9 times the bet or less uses the low sound; anything
                    // above uses the high one.
                    SoundManager.PlaySFX(winline._betWinMultiplier <= 9f ? SoundModel.Instance.SlotTiger.TigersWinLow : SoundModel.Instance.SlotTiger.TigersWinHigh);
                }
            }

            if (IsCountingWin)
            {
                // While counting, the displayed win grows by this entry's share of the bet, so the
                // merged line adds the whole line win at once and the bonus entry adds nothing.
                CurrentWin += (long)(Bet * (double)winline._betWinMultiplier);
                ListaBot.RefreshWin(true, animTime);
                if (TotalWinMultiplier > 0f)
                {
                    ListaBot.AnimationWinPlay(0, 1, TotalWinMultiplier);
                }
            }
        }

        private void FadeAllItems()
        {
            foreach (var item in Cylinders)
            {
                // Covers all five item slots per column, including the two outside the visible
                // rows 1 to 3.
                for (var i = 0; i < 5; i++)
                {
                    item._valecItems[i].Item.GetComponent<TigersValecItemScript>().SetIsDisabled(true);
                }
            }
        }

        protected override bool TryShowLevelUp()
        {
            // A level-up is not shown while feature spins remain.
            if (_bonusSpinsCount > 0)
                return false;
            return base.TryShowLevelUp();
        }

        protected override void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false)
        {
            base.ShowWinCombinationsComplete(winAnimationSequenceWasKilled);
            WinAnimationSequence = null;
            ListaBot.AnimationWinStop();
            // The flags treat feature spins and bonus triggers as special spins, and mark the last
            // feature spin as the feature's end unless it retriggered.
            AfterEverySpinActions(IsFeatureSpin || _podliBonusy, IsFeatureSpin && _bonusSpinsCount <= 0 && !_podliBonusy, winAnimationSequenceWasKilled);

            // The risk button appears after a paid win with no win popup, or after the last
            // feature spin once CurrentWin is above zero.
            if (((TotalWin > 0 && !IsFeatureSpin && _bonusSpinsCount <= 0 && WinPopupType == null)
                 || (CurrentWin > 0 && IsFeatureSpin && _bonusSpinsCount <= 0)))
            {
                ListaBot.RiskButton.SetActiveRiskButton(true);
                SoundManager.PlaySFX(ListaBot.RiskButton.gameObject, SoundModel.Instance.SlotRiskGame.CollectOrGamble, true);
                ListaBot.RiskButton.CanBlink = true;
            }

            // IsCountingWin must be false before ZobrazVyherneKombinacieFinalClear runs, since
            // that method uses it to re-enable every item.
            IsCountingWin = false;
            RefreshTimeScale(false);
            RefreshButtons();
            ZobrazVyherneKombinacieFinalClear();

            // Autospin goes on only when the win display ran to its end rather than being killed.
            if (IsAutoSpin && !winAnimationSequenceWasKilled)
                SpinButtonClick();
        }

        #region ZOBRAZ VYHERNE KOMBINACIE FINAL

        private void ZobrazVyherneKombinacieFinalClear()
        {
            // Win items are stopped and dimmed first, then every item's state is set from
            // IsCountingWin, which is false by this point, so all items end enabled.
            ClearWinlines();
            foreach (var item in Cylinders)
            {
                for (var i = 0; i < 5; i++)
                {
                    item._valecItems[i].Item.GetComponent<TigersValecItemScript>().SetIsDisabled(IsCountingWin);
                }
            }
        }

        private void ClearWinlines()
        {
            foreach (var item in _vyherneKombinacie)
            {
                foreach (var itemScript in item._items)
                {
                    itemScript.StopAnimation();
                    itemScript.SetIsDisabled(true);
                }
            }
            // Clears the HighlightLine lines as well as the item animations.
            HighlightLine.ClearLines();
        }
        #endregion

        public void ShowBonusStartWindowComplete(int bonusGameType)
        {
            // Stores the chosen type and awards 20, 10 or 5 spins for types 1, 2 or 3. It then
            // builds a queue of the same size and shows the counter before finishing the spin's
            // display.
            _bonusGameType = bonusGameType;
            if (bonusGameType == 1)
                _bonusSpinsCount += 20;

            if (bonusGameType == 2)
                _bonusSpinsCount += 10;

            if (bonusGameType == 3)
                _bonusSpinsCount += 5;

            VyGenerujBonusGamesList();
            FeatureSpinsScript.SetBonusGameType(bonusGameType);
            FeatureSpinsScript.RefreshSpin(_bonusSpinsCount);
            FeatureSpinsScript.gameObject.SetActive(true);
            ShowWinCombinationsComplete();
        }

        public void ShowTigerEyeJackpotWindowComplete()
        {
            // Updates the win display first if the win is still being counted, then clears the
            // stored jackpot and its counter and saves the profile.
            if (IsCountingWin)
                ListaBot.RefreshWin(true, 0.4f);

            UserModel.Instance.UserProfileVo.TigersJackpot = 0;
            UserModel.Instance.UserProfileVo.TigersJackpotCounter = 0;
            UserModel.Instance.UserProfileVo.Save();

            TigerEye.RefreshClear();
            ShowWinCombinationsComplete();
        }

        public void ShowBonusEndWindowComplete()
        {
            // A feature that earned anything leaves a pending win: the spin button switches to
            // Collect unless autospin is on, and the risk button is offered.
            if (CurrentWin > 0)
            {
                IsWin = true;
                if (!IsAutoSpin)
                    ListaBot.SpinButtonScript.SetState(SpinButtonState.Collect);
                ListaBot.RiskButton.SetActiveRiskButton(true);
            }

            FeatureSpinsScript.gameObject.SetActive(false);
            ShowWinCombinationsComplete();
        }

        /// <summary>
        /// Builds 5-symbol strips with a 10 percent change chance under the same per-column limits.
        /// It then gives all five columns one shared list of three end symbols.
        /// </summary>
        private void NaplnValceDebug()
        {
            var defVelkostPola = new List<int>();

            for (var i = 0; i < 5; i++)
            {
                defVelkostPola.Add(GetRandomSelectedType(defVelkostPola, 10, false));
            }
            Valec1._rotateItemsTypes = defVelkostPola;

            defVelkostPola = new List<int>();

            for (var i = 0; i < 5; i++)
            {
                defVelkostPola.Add(GetRandomSelectedType(defVelkostPola, 10));
            }
            Valec2._rotateItemsTypes = defVelkostPola;

            defVelkostPola = new List<int>();

            for (var i = 0; i < 5; i++)
            {
                defVelkostPola.Add(GetRandomSelectedType(defVelkostPola, 10));
            }
            Valec3._rotateItemsTypes = defVelkostPola;

            defVelkostPola = new List<int>();

            for (var i = 0; i < 5; i++)
            {
                defVelkostPola.Add(GetRandomSelectedType(defVelkostPola, 10, true, false));
            }
            Valec4._rotateItemsTypes = defVelkostPola;

            defVelkostPola = new List<int>();

            for (var i = 0; i < 5; i++)
            {
                defVelkostPola.Add(GetRandomSelectedType(defVelkostPola, 10, true, false));
            }
            Valec5._rotateItemsTypes = defVelkostPola;

            var lastItems = new List<int>();
            for (var i = 0; i < 3; i++)
            {
                lastItems.Add(GetRandomSelectedType(lastItems, 90));
            }
            Valec1.SetLastItems(lastItems);
            Valec2.SetLastItems(lastItems);
            Valec3.SetLastItems(lastItems);
            Valec4.SetLastItems(lastItems);
            Valec5.SetLastItems(lastItems);
        }

        /// <summary>
        /// Evaluates the paylines on the current grid as if paws were already wild: type 1 converts
        /// TIGER_PAW, type 2 adds TIGER_PAW_ON_FIRE and type 3 adds TIGER_PAW_SCATTER_3. Only
        /// columns 2 to 5 are converted, matching ReplaceFeatureTigers. The item types are left
        /// untouched; only local copies change.
        /// </summary>
        private void RecountBonusGameMultipliers(WinPrototypeVo prototype, int bonusGameType)
        {

            var _vyherneKombinacieBonus = new List<TigersWinLineVo>();
            for (var i = 0; i < Lines.Count; i++)
            {
                var position1 = Valec1._valecItems[Lines[i].Path[0] + 1].Item.GetComponent<TigersValecItemScript>();
                var position2 = Valec2._valecItems[Lines[i].Path[1] + 1].Item.GetComponent<TigersValecItemScript>();
                var position3 = Valec3._valecItems[Lines[i].Path[2] + 1].Item.GetComponent<TigersValecItemScript>();
                var position4 = Valec4._valecItems[Lines[i].Path[3] + 1].Item.GetComponent<TigersValecItemScript>();
                var position5 = Valec5._valecItems[Lines[i].Path[4] + 1].Item.GetComponent<TigersValecItemScript>();


                var position1Type = position1._type;
                var position2Type = position2._type;
                var position3Type = position3._type;
                var position4Type = position4._type;
                var position5Type = position5._type;

                if (bonusGameType == 1)
                {
                    if (position2Type == LevelSymbolType.TIGER_PAW)
                        position2Type = LevelSymbolType.WILD;
                    if (position3Type == LevelSymbolType.TIGER_PAW)
                        position3Type = LevelSymbolType.WILD;
                    if (position4Type == LevelSymbolType.TIGER_PAW)
                        position4Type = LevelSymbolType.WILD;
                    if (position5Type == LevelSymbolType.TIGER_PAW)
                        position5Type = LevelSymbolType.WILD;
                }
                if (bonusGameType == 2)
                {
                    if (position2Type == LevelSymbolType.TIGER_PAW || position2Type == LevelSymbolType.TIGER_PAW_ON_FIRE)
                        position2Type = LevelSymbolType.WILD;
                    if (position3Type == LevelSymbolType.TIGER_PAW || position3Type == LevelSymbolType.TIGER_PAW_ON_FIRE)
                        position3Type = LevelSymbolType.WILD;
                    if (position4Type == LevelSymbolType.TIGER_PAW || position4Type == LevelSymbolType.TIGER_PAW_ON_FIRE)
                        position4Type = LevelSymbolType.WILD;
                    if (position5Type == LevelSymbolType.TIGER_PAW || position5Type == LevelSymbolType.TIGER_PAW_ON_FIRE)
                        position5Type = LevelSymbolType.WILD;
                }
                if (bonusGameType == 3)
                {
                    if (position2Type == LevelSymbolType.TIGER_PAW || position2Type == LevelSymbolType.TIGER_PAW_ON_FIRE || position2Type == LevelSymbolType.TIGER_PAW_SCATTER_3)
                        position2Type = LevelSymbolType.WILD;
                    if (position3Type == LevelSymbolType.TIGER_PAW || position3Type == LevelSymbolType.TIGER_PAW_ON_FIRE || position3Type == LevelSymbolType.TIGER_PAW_SCATTER_3)
                        position3Type = LevelSymbolType.WILD;
                    if (position4Type == LevelSymbolType.TIGER_PAW || position4Type == LevelSymbolType.TIGER_PAW_ON_FIRE || position4Type == LevelSymbolType.TIGER_PAW_SCATTER_3)
                        position4Type = LevelSymbolType.WILD;
                    if (position5Type == LevelSymbolType.TIGER_PAW || position5Type == LevelSymbolType.TIGER_PAW_ON_FIRE || position5Type == LevelSymbolType.TIGER_PAW_SCATTER_3)
                        position5Type = LevelSymbolType.WILD;
                }

                var symbolType = 0;

                var vyhernaLine = new TigersWinLineVo();

                // Uses the same left-first symbol choice and longest-run rules as SpocitajLines,
                // applied to the converted types.
                if (position1Type != LevelSymbolType.WILD)
                    symbolType = position1Type;
                else if (position2Type != LevelSymbolType.WILD)
                    symbolType = position2Type;
                else if (position3Type != LevelSymbolType.WILD)
                    symbolType = position3Type;
                else if (position4Type != LevelSymbolType.WILD)
                    symbolType = position4Type;
                else if (position5Type != LevelSymbolType.WILD)
                    symbolType = position5Type;
                else
                    symbolType = LevelSymbolType.WILD;

                if (symbolType == LevelSymbolType.TIGER)
                    continue;

                vyhernaLine._symbolType = symbolType;


                if (position1Type == symbolType || position1Type == LevelSymbolType.WILD)
                {
                    if (position2Type == symbolType || position2Type == LevelSymbolType.WILD)
                    {
                        if (position3Type == symbolType || position3Type == LevelSymbolType.WILD)
                        {
                            if (position4Type == symbolType || position4Type == LevelSymbolType.WILD)
                            {
                                if (position5Type == symbolType || position5Type == LevelSymbolType.WILD)
                                {
                                    vyhernaLine._lineNumber = i;
                                    vyhernaLine._items.Add(position1);
                                    vyhernaLine._items.Add(position2);
                                    vyhernaLine._items.Add(position3);
                                    vyhernaLine._items.Add(position4);
                                    vyhernaLine._items.Add(position5);
                                    _vyherneKombinacieBonus.Add(vyhernaLine);
                                    continue;
                                }
                            }
                        }
                    }
                }
                if (position1Type == symbolType || position1Type == LevelSymbolType.WILD)
                {
                    if (position2Type == symbolType || position2Type == LevelSymbolType.WILD)
                    {
                        if (position3Type == symbolType || position3Type == LevelSymbolType.WILD)
                        {
                            if (position4Type == symbolType || position4Type == LevelSymbolType.WILD)
                            {
                                vyhernaLine._lineNumber = i;
                                vyhernaLine._items.Add(position1);
                                vyhernaLine._items.Add(position2);
                                vyhernaLine._items.Add(position3);
                                vyhernaLine._items.Add(position4);
                                _vyherneKombinacieBonus.Add(vyhernaLine);
                                continue;
                            }
                        }
                    }
                }
                if (position1Type == symbolType || position1Type == LevelSymbolType.WILD)
                {
                    if (position2Type == symbolType || position2Type == LevelSymbolType.WILD)
                    {
                        if (position3Type == symbolType || position3Type == LevelSymbolType.WILD)
                        {
                            vyhernaLine._lineNumber = i;
                            vyhernaLine._items.Add(position1);
                            vyhernaLine._items.Add(position2);
                            vyhernaLine._items.Add(position3);
                            _vyherneKombinacieBonus.Add(vyhernaLine);
                            continue;
                        }
                    }
                }
                if (position1Type == symbolType || position1Type == LevelSymbolType.WILD)
                {
                    if (position2Type == symbolType || position2Type == LevelSymbolType.WILD)
                    {
                        if (position1Type == LevelSymbolType.TIGER_SCATTER_1
                            ||position1Type == LevelSymbolType.TIGER_SCATTER_2
                            ||position1Type == LevelSymbolType.TIGER_SCATTER_3)
                        {
                            vyhernaLine._lineNumber = i;
                            vyhernaLine._items.Add(position1);
                            vyhernaLine._items.Add(position2);
                            _vyherneKombinacieBonus.Add(vyhernaLine);
                        }
                    }
                }
            }


            // Each priced line adds its multiplier to the prototype's parameter for this type, so
            // the stored value grows with every call. For example, a stored 1 plus lines of 0.5
            // and 2 leaves 3.5.
            foreach (var item in _vyherneKombinacieBonus)
            {
                CountBetMultiplierInWinline(item);
                if (bonusGameType == 1)
                {
                    var prew = prototype.GetParameter(LevelPrototypeParameterType.TYGR_LOW_ODMENA);
                    prew += item._betWinMultiplier;
                    prototype.SetParameter(LevelPrototypeParameterType.TYGR_LOW_ODMENA, prew);
                }
                if (bonusGameType == 2)
                {
                    var prew = prototype.GetParameter(LevelPrototypeParameterType.TYGR_MEDIUM_ODMENA);
                    prew += item._betWinMultiplier;
                    prototype.SetParameter(LevelPrototypeParameterType.TYGR_MEDIUM_ODMENA, prew);
                }
                if (bonusGameType == 3)
                {
                    var prew = prototype.GetParameter(LevelPrototypeParameterType.TYGR_HIGH_ODMENA);
                    prew += item._betWinMultiplier;
                    prototype.SetParameter(LevelPrototypeParameterType.TYGR_HIGH_ODMENA, prew);
                }
            }
        }
    }
}
