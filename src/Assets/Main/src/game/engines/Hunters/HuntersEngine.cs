/*
 * Drives a five-reel, three-row slot game. For each spin it picks the outcome as a prototype of 15
 * symbol types and writes it onto the reels. When the last reel stops it evaluates paylines and
 * scatters, and ShowWinCombinations plays the win presentation. The call chain is Spin →
 * ProcessWin → staggered Valec.Stop callbacks → SpinValecSequenceComplete → OnSpinComplete →
 * CalculateWin, which hands over to base.CalculateWin or, in free games, to Respin; Respin pins
 * winning items and spins again. Free spins are counted in _featureSpins and take their outcomes
 * from _bonusGamesPrototypesList, while shared fields such as _vyherneKombinacie,
 * _pocetVyhernychItemov and _prewRandomType carry state between these steps.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.common;
using Assets.Main.src.game.engines.generic;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.game.engines.hunters;
using Assets.Scripts;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Assets.Main.src.app.components.ride;
using System;

namespace Assets.Main.src.game.engines.Hunters
{
public class HuntersEngine : LevelEngine
    {
        /// <summary>
        /// Free spins left in the current feature game. Any positive value keeps the buttons
        /// disabled, sends Spin into the feature branch and suppresses TryShowLevelUp.
        /// </summary>
        public int _featureSpins { get; set; }
        /// <summary>
        /// The five reels, left to right. Init puts them into Cylinders in this order, so reel
        /// index i owns prototype slots i*3 to i*3+2.
        /// </summary>
        public ValecScript Valec1;
        public ValecScript Valec2;
        public ValecScript Valec3;
        public ValecScript Valec4;
        public ValecScript Valec5;

        /// <summary>
        /// Item size in canvas units. The height goes to each reel's Init, and the 74-unit line
        /// overhang in AnimateWinLine equals half of the 148 width.
        /// </summary>
        private const int _itemWidth = 148;
        private const int _itemHeight = 130;
        

        /// <summary>
        /// Combinations found by the last evaluation: payline entries with their line number, plus
        /// at most one scatter entry with _lineNumber -1. CalculateWin and the debug evaluators
        /// rebuild it, and it is read by the presentation, the pinning and the respin outcome
        /// picking.
        /// </summary>
        public List<HuntersWinLineVo> _vyherneKombinacie = new List<HuntersWinLineVo>();
        /// <summary>
        /// Outcomes queued for the free spins by VyGenerujBonusGamesList. ProcessWin takes one
        /// random entry per non-respin feature spin and removes it.
        /// </summary>
        private List<WinPrototypeVo> _bonusGamesPrototypesList = new List<WinPrototypeVo>();
        /// <summary>
        /// Distinct payline items of the last evaluation. ProcessWin leaves these rows alone when
        /// it adds symbols to a respin outcome.
        /// </summary>
        private List<HuntersValecItemScript> _zoznamVyhernychItemovCurrent = new List<HuntersValecItemScript>();

        /// <summary>
        /// Winning item count, with repeats across lines, stored when a feature spin triggers a
        /// respin. A value above zero marks a running respin chain for ProcessWin and
        /// OnSpinComplete. CalculateWin or a full-grid Respin sets it back to 0.
        /// </summary>
        private int _pocetVyhernychItemov = 0;
        /// <summary>
        /// Set by ShowWinCombinations when a scatter entry is scheduled, and cleared at the start
        /// of the next presentation. While set, the buttons stay disabled and
        /// ShowWinCombinationsComplete passes true as the first flag of AfterEverySpinActions.
        /// </summary>
        private bool _padolScatterBonus = false;
        /// <summary>
        /// Last type handed out by GetRandomSelectedType or GetRandomSelectedLowType. It carries
        /// over between calls, lists and reels, so a failed change roll repeats it and forms runs
        /// of one symbol.
        /// </summary>
        private int _prewRandomType = 1;

        /// <summary>
        /// How many random grids VygenerujPocet and GenerujMaleAOhne build per button press.
        /// </summary>
        public int GeneratorPocet = 1;

        public HuntersFGWindowScript HuntersFGWindow;
        public HuntersFreeSpinScript FreeSpinScript;

        
        /// <summary>
        /// Cylinders is assigned before base.Init is called. InitValce and every evaluation loop
        /// index it, and position i matches prototype slots i*3..i*3+2.
        /// </summary>
        public override void Init()
        {
            Cylinders = new List<ValecScript>() {Valec1, Valec2, Valec3, Valec4, Valec5};

            // In Unity UI the last sibling draws on top, so both panels cover the reels. The
            // window is moved last so it also covers the free-spin counter.
            FreeSpinScript.transform.SetAsLastSibling();
            HuntersFGWindow.transform.SetAsLastSibling();

            base.Init();
        }

        /// <summary>
        /// The buttons stay disabled while anything is in flight: a spin, autospin, an unclaimed
        /// win, pending free spins or a scatter presentation.
        /// </summary>
        protected override bool GetIsButtonsDisabled()
        {
            return IsSpinning || IsAutoSpin || IsWin || _featureSpins > 0 ||_padolScatterBonus;
        }

       
        /// <summary>
        /// A press is handled in priority order: speed up a win count, speed up running reels, show
        /// a pending win, otherwise spin.
        /// </summary>
        public override void SpinButtonClick()
        {
            base.SpinButtonClick();
            // base.SpinButtonClick may already have changed the state. If the button is no longer
            // interactable, the press is ignored.
            if(!ListaBot.SpinButtonScript.SpinButton.interactable)return;
                    
            
            
            // During win counting a press only calls RefreshTimeScale(true), and only once the
            // sequence is at least 0.21 s in. It never starts a spin.
            if (IsCountingWin)
            {
                if (WinAnimationSequence != null && WinAnimationSequence.Elapsed(true) >= 0.21f)
                {
                    RefreshTimeScale(true);
                }
                return;
            }

            if (IsSpinning)
            {
                // The speed-up applies only while the stop sequence still has time left. After its
                // last callback, a press does nothing until OnSpinComplete clears IsSpinning.
                if (SpinSequence.Elapsed(true) < SpinSequence.Duration(true))
                {
                    this.RefreshTimeScale(true);
                }
                return;//tu nechoodit ak este behaju valce
            }

            // An unclaimed paid-game win shows its animation instead of spinning. In free games,
            // spins continue even with IsWin set.
            if (IsWin && _featureSpins <= 0)
            {
                this.ListaBot.ShowWinAnimation();
            }
            else
            {
                Spin();
            }
        }

        public bool MozemUkladatPlnkovenasobky = false;
        
        /// <summary>
        /// Starts a spin: it fixes the outcome, starts all reels, then stops them 0.8, 1.0, 1.2,
        /// 1.4 and 1.6 s later. The stop of Valec5 leads to OnSpinComplete. It returns false only
        /// when base.Spin refuses a paid spin.
        /// </summary>
        public override bool Spin()
        {
            // Free spin: IsFeatureSpin and TotalWin = 0 must be set before ProcessWin, which picks
            // a feature outcome and measures progress as (CurrentWin + TotalWin) / Bet. The
            // counter is decremented afterwards, so the last free spin runs with _featureSpins at
            // 0.
            if (_featureSpins > 0)
            {
                IsFeatureSpin = true;
                IsSpinning = true;
                TotalWin = 0;
                ProcessWin();
                _featureSpins--;
                // The counter shows the spins left after this one.
                FreeSpinScript.SetSpins(_featureSpins);
                OnSpinStart.Dispatch(SpinType.FeaturedSpin);
            }
                else
            {
                IsFeatureSpin = false;
                // Paid spin; base.Spin decides whether it may go ahead.
                if (!base.Spin()) return false;
            }
            
            // Refreshed after either branch has set the spin state, so GetIsButtonsDisabled sees
            // the running spin.
            RefreshButtons();
            
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.SpinButton);
            // Extra rotation given to every reel; Respin uses the same value.
            const int _rotateAdd = 15;
            Valec1.Rotate(_rotateAdd);
            Valec2.Rotate(_rotateAdd);
            Valec3.Rotate(_rotateAdd);
            Valec4.Rotate(_rotateAdd);
            Valec5.Rotate(_rotateAdd);

            float time = 0;

            // The callbacks stop one reel each, left to right, 0.2 s apart after a 0.8 s lead, so
            // Valec5 always stops last.
            SpinSequence = DOTween.Sequence().SetId(TweensId);
            time += 0.8f;
            SpinSequence.InsertCallback(time, () => { Valec1.Stop();});
            time += 0.2f;
            SpinSequence.InsertCallback(time, () => { Valec2.Stop();});
            time += 0.2f;
            SpinSequence.InsertCallback(time, () => { Valec3.Stop();});
            time += 0.2f;
            SpinSequence.InsertCallback(time, () => { Valec4.Stop();});
            time += 0.2f;
            SpinSequence.InsertCallback(time, () => { Valec5.Stop();});
            
            return true;
        }
        
        
        /// <summary>
        /// Listener for each reel's rotation finish. In paid spins it plays the joker sound when
        /// reel 2, 3 or 4 lands with type 12 in any of its three result slots of LastPrototype:
        /// slots 3–5, 6–8 or 9–11.
        /// </summary>
        private void SpinValecSequenceComplete(ValecScript valec)
        {
            OnValecSpinComplete(valec);
            if (!IsFeatureSpin)
            {
                //jokerove zastavenie
                if (valec == Valec2)
                {
                    if (LastPrototype.SymbolTypes[3] == 12 ||
                        (LastPrototype.SymbolTypes[4] == 12) ||
                        (LastPrototype.SymbolTypes[5] == 12))
                    {
                        SoundManager.PlaySFX(
                            SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);
                    }
                }

                if (valec == Valec3)
                {
                    if (LastPrototype.SymbolTypes[6] == 12 ||
                        (LastPrototype.SymbolTypes[7] == 12) ||
                        (LastPrototype.SymbolTypes[8] == 12))
                    {
                        SoundManager.PlaySFX(
                            SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);
                    }
                }

                if (valec == Valec4)
                {
                    if (LastPrototype.SymbolTypes[9] == 12 ||
                        (LastPrototype.SymbolTypes[10] == 12) ||
                        (LastPrototype.SymbolTypes[11] == 12))
                    {
                        SoundManager.PlaySFX(
                            SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);
                    }
                }
            }

            // Valec5 is the last reel in the stop sequence, so its finish marks the whole spin as
            // complete.
            if (valec == Valec5)
            {
                OnSpinComplete();
            }
        }

        /// <summary>
        /// Evaluates the landed grid. Unless CalculateWin started a respin, it ends the spin and,
        /// after the last free spin, closes the feature game.
        /// </summary>
        private void OnSpinComplete()
        {
            RefreshTimeScale(false);
            CalculateWin();
            // A re-spin started from CalculateWin is still turning; its own stop completes the spin.
            if (_pocetVyhernychItemov > 0) return;
            IsSpinning = false;
            RefreshButtons();
            
            // Reached only when no respin follows, so the feature game ends after the last spin's
            // respin chain is over.
            if(IsFeatureSpin && _featureSpins <=0){
                OnFeatureGameEnd();
            }
        }

        /// <summary>
        /// Each reel gets the item prefab path, item height 130 and 3 visible rows, and
        /// isGeneratorMode is passed through from the debug tools. The listeners route finished
        /// rotations to SpinValecSequenceComplete and item clicks to SignalValecItemClick.
        /// </summary>
        protected override void InitValce(bool isGeneratorMode = false)
        {
            Valec1.Init("ValecItems/HuntersValecItem", _itemHeight, 3, true, isGeneratorMode);
            Valec2.Init("ValecItems/HuntersValecItem", _itemHeight, 3, true, isGeneratorMode);
            Valec3.Init("ValecItems/HuntersValecItem", _itemHeight, 3, true, isGeneratorMode);
            Valec4.Init("ValecItems/HuntersValecItem", _itemHeight, 3, true, isGeneratorMode);
            Valec5.Init("ValecItems/HuntersValecItem", _itemHeight, 3, true, isGeneratorMode);
                        
            foreach (var valec in Cylinders)
            {
                valec.SignalRotationFinished.AddListener(SpinValecSequenceComplete);
                valec.SignalValecItemClick.AddListener(SignalValecItemClick);
            }
        }

        /// <summary>
        /// Clicking a reel item replaces its type with the one HuntersSymbols.GetNextSymbol returns
        /// for the current type.
        /// </summary>
        private void SignalValecItemClick(IValecItemScript valecItem)
        {
            valecItem.SetType(HuntersSymbols.GetNextSymbol(valecItem._type));
        }

        /// <summary>
        /// Builds the 40-type strip each reel shows while rotating, plus a random three-item result
        /// per reel. ProcessWin calls this first and then overwrites the results with the chosen
        /// prototype when that has at least 15 types.
        /// </summary>
        protected override void NaplnValce()
        {
            const int valecOffscreenCount = 40;
            const int chanceToChangeItem = 90;

            List<int> structure = new List<int>();
            for (int i = 0; i < valecOffscreenCount; i++)
            {
                structure.Add(GetRandomSelectedType(structure, chanceToChangeItem));
            }
            Valec1._rotateItemsTypes = structure;
            
            
            // Reels 2–4 carry type 12 at strip positions 0, 9, 18, 27 and 36. Position 0 already
            // holds 12, so GetRandomSelectedType replaces any further 12 with a low type, and
            // these five are the only ones.
            structure = new List<int>();
            //Scatter
            for (int i = 0; i < valecOffscreenCount; i++)
            {
                if (i%9 == 0)
                {
                    structure.Add(12);
                }else
                {
                    structure.Add(GetRandomSelectedType(structure, chanceToChangeItem));
                }
            }
            Valec2._rotateItemsTypes = structure;
            
            
            structure = new List<int>();
            for (int i = 0; i < valecOffscreenCount; i++)
            {
                //Scatter
                if (i%9 == 0)
                {
                    structure.Add(12);
                }else
                {
                    structure.Add(GetRandomSelectedType(structure, chanceToChangeItem));
                }
            }
            Valec3._rotateItemsTypes = structure;
            
            structure = new List<int>();
            for (int i = 0; i < valecOffscreenCount; i++)
            {
                //Scatter
                if (i%9 == 0)
                {
                    structure.Add(12);
                }else
                {
                    structure.Add(GetRandomSelectedType(structure, chanceToChangeItem));
                }
            }
            Valec4._rotateItemsTypes = structure;

            structure = new List<int>();

            for (int i = 0; i < valecOffscreenCount; i++)
            {
                structure.Add(GetRandomSelectedType(structure, chanceToChangeItem));
            }
            Valec5._rotateItemsTypes = structure;

            //------------ podla vysledku -------------

            List<int> resultItems = new List<int>();

            // Placeholder results, three types per reel. Only reels 2–4 pass includeScatter, and
            // the list check allows at most one type 12 per reel.
            for (int i = 0; i < 3; i++)
            {
                resultItems.Add(GetRandomSelectedType(resultItems, chanceToChangeItem));
            }
            Valec1.SetLastItems(resultItems);

            resultItems = new List<int>();

            for (int i = 0; i < 3; i++)
            {
                resultItems.Add(GetRandomSelectedType(resultItems, chanceToChangeItem, true));
            }
            Valec2.SetLastItems(resultItems);

            resultItems = new List<int>();

            for (int i = 0; i < 3; i++)
            {
                resultItems.Add(GetRandomSelectedType(resultItems, chanceToChangeItem, true));
            }
            Valec3.SetLastItems(resultItems);

            resultItems = new List<int>();

            for (int i = 0; i < 3; i++)
            {
                resultItems.Add(GetRandomSelectedType(resultItems, chanceToChangeItem, true));
            }
            Valec4.SetLastItems(resultItems);

            resultItems = new List<int>();

            for (int i = 0; i < 3; i++)
            {
                resultItems.Add(GetRandomSelectedType(resultItems, chanceToChangeItem));
            }
            Valec5.SetLastItems(resultItems);

        }

        /// <summary>
        /// Chooses the 15-type outcome of the coming spin and writes it onto the reels, three types
        /// per reel. Paid spins ask BrainScript. Feature spins either draw from the bonus queue or,
        /// in a respin chain, build a losing grid with added symbols. LevelEngineBoss test settings
        /// can override any of these.
        /// </summary>
        public override void ProcessWin()
        {
            RideHelper.RecountGameSessionBeforeSpin();
            NaplnValce();
            
            WinPrototypeVo finalWinPrototype;
                        
            // LastPrototype is only replaced outside feature spins, so here it is still the
            // paid-spin prototype that started the feature game. Its FEATURE_MULTIPLIER, with the
            // sign dropped, is the feature's target in bet multiples.
            if (IsFeatureSpin)
            {
                float totalWin = LastPrototype.GetParameter(PrototypeConsts.FEATURE_MULTIPLIER);
                float totalWinAbs = Mathf.Abs(totalWin);

                float neededWin = totalWinAbs;
                // Target for this stage: the total divided by the number of winning entries still
                // queued, plus one. Example: a target of 40 with 2 winning entries left gives 40 /
                // 3 ≈ 13.3.
                neededWin /= _bonusGamesPrototypesList.Count(x => x.IsWin)+1;

                // Progress in bet multiples, including the win of the spin just evaluated.
                float currentWin = (CurrentWin + TotalWin)/Bet;
                

                // Respin branch: a losing prototype is filtered, and only single symbols are then
                // added to it.
                if (_pocetVyhernychItemov > 0)
                {
                    // Defaults to type 11, which the filter below already excludes. Once the
                    // remaining gap is 3 or less, it becomes the first winning line's symbol,
                    // which the filter then allows at most once.
                    int nechcenySymbol = 11; 

                    if (_vyherneKombinacie.Any())
                    {
                        if (neededWin - currentWin <= 3)
                        {
                            nechcenySymbol = _vyherneKombinacie[0]._symbolType;
                        }
                    }
                    
                    
                    // Losing grids without types 10, 11 or 12, with each of types 1–9 at most four
                    // times and nechcenySymbol at most once.
                    List<WinPrototypeVo> possibleResults = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes
                        .Where(x =>
                            !x.SymbolTypes.Contains(11) &&
                            !x.SymbolTypes.Contains(12) &&
                            x.SymbolTypes.Count(y => y == 10) <= 0 &&
                            x.SymbolTypes.Count(y => y == 1) <= 4 &&
                            x.SymbolTypes.Count(y => y == 2) <= 4 &&
                            x.SymbolTypes.Count(y => y == 3) <= 4 &&
                            x.SymbolTypes.Count(y => y == 4) <= 4 &&
                            x.SymbolTypes.Count(y => y == 5) <= 4 &&
                            x.SymbolTypes.Count(y => y == 6) <= 4 &&
                            x.SymbolTypes.Count(y => y == 9) <= 4 &&
                            x.SymbolTypes.Count(y => y == 8) <= 4 &&
                            x.SymbolTypes.Count(y => y == 7) <= 4 &&
                            x.SymbolTypes.Count(y => y == nechcenySymbol) <= 1
                    ).ToList();

                    // DeepClone keeps the edits below out of the shared lose-prototype list.
                    finalWinPrototype = possibleResults[Random.Range(0, possibleResults.Count)].DeepClone();
                    
                    
                    // When progress is still short of the target, at most two types are written:
                    // one on reel index 0 and one on the first reel from index 1 on that has a
                    // free row. pridal is reset at i == 0 and i == 1 and only checked at the top
                    // of each reel, so the loop breaks at i == 2 once reel index 1 has added.
                    if(currentWin < neededWin)
                    {
                        // Row order for reel index 0 is middle, top, bottom. From index 1 on, the
                        // list is shuffled in place before each reel.
                        List<int> zoznamPolikPridavania = new List<int>
                        {
                            1,
                            0,
                            2
                        };

                        bool pridal = false;

                        for (int i = 0; i < Cylinders.Count; i++)
                        {
                            if(i == 0 || i == 1)
                            {
                                pridal = false;
                            }
                            if (pridal)break;
                            
                            if (i > 0)
                                Randomizer.ShuffleList(zoznamPolikPridavania);
                            
                            for (int j = 0; j < zoznamPolikPridavania.Count; j++)
                            {
                                if(pridal)break;
                                // Row r maps to reel item r + 1, since items 1–3 are the visible
                                // rows. Rows whose item is among the current payline winners are
                                // skipped.
                                if(_zoznamVyhernychItemovCurrent.Contains(Cylinders[i]._valecItems[zoznamPolikPridavania[j]+1]  as HuntersValecItemScript))continue;
                                
                                // Slot index is reel * 3 + row, the same reel-by-reel layout used
                                // at the end of ProcessWin. Example: reel index 2, row 0 writes
                                // slot 6.
                                finalWinPrototype.SymbolTypes[(i * 3) + zoznamPolikPridavania[j]] = 11;
                                
                                // Close to the target (gap of 7 or less), the added type becomes
                                // the first winning line's symbol instead of 11.
                                if (neededWin - currentWin <= 7)
                                {
                                    if (_vyherneKombinacie.Any())
                                    {
                                        finalWinPrototype.SymbolTypes[(i * 3) + zoznamPolikPridavania[j]] = _vyherneKombinacie[0]._symbolType;
                                    }
                                }

                                pridal = true;
                            }
                            
                        }
                    }
                }else
                {
                   
                   // Non-respin feature spin: a random queued outcome is taken and removed, so ten
                   // entries last ten spins. Once progress has reached the full target, the spin
                   // gets a random losing prototype instead, and the drawn entry is still used up.
                   finalWinPrototype = _bonusGamesPrototypesList[Random.Range(0,_bonusGamesPrototypesList.Count)];
                   _bonusGamesPrototypesList.Remove(finalWinPrototype);
                   
                   if (currentWin >= totalWinAbs)
                   {
                       finalWinPrototype =
                           WinPrototypes.Instance.GetRandomLoosePrototype("Levels/Hunters");
                   }
                }
            }else
            {
                // Paid spin: BrainScript chooses the outcome from the bet, the soft currency and
                // the player level.
                finalWinPrototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet,"Levels/Hunters",ProfileHelper.GetSoftCurrency(),ProfileHelper.GetPlayerLevel());
            }

            // The LevelEngineBoss test overrides come last and win over the outcomes chosen above.
            if (LevelEngineBoss.Instance.WinPrototype!=null)
            {
                finalWinPrototype = LevelEngineBoss.Instance.WinPrototype;
            }
            
            if (LevelEngineBoss.Instance.TestZadelFeatureGame)
            {
                // A random negative multiplier from the FeatureMultiplierBrain expectation selects
                // the prototype.
                var expectation = SlotData.WinExpectations.Find(x => x.BrainType == WinPrototypeVo.BreinType.FeatureMultiplierBrain);
                var possibilities = expectation.MultiplierChanceList.Where(x => x.Multiplier < 0).ToList();
                var index = UnityEngine.Random.Range(0, possibilities.Count);
                var multiplier = possibilities[index].Multiplier;
                finalWinPrototype = WinPrototypes.Instance.GetRandomByWinMultiplier((float)multiplier, LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
            }

            if (LevelEngineBoss.Instance.TestZadelNasobok)
            {
                var neededMultiplier = LevelEngineBoss.Instance._testNasobok;
                var multipliers = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SlotStettings.WantedMulitpliers;

                // A non-negative multiplier missing from WantedMulitpliers falls back to the first
                // listed one and logs the defined ones. Negative values are used unchecked.
                if (multipliers.IndexOf(neededMultiplier) == -1 && neededMultiplier >= 0)
                {
                    neededMultiplier = multipliers[0];
                    string slotMultipliers = string.Join(";",multipliers.Select(x => x.ToString()).ToArray());
                    UnityEngine.Debug.LogError(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId + " nema taky nasoobok definovany! su definovane tieto:" + slotMultipliers);
                }
                finalWinPrototype = WinPrototypes.Instance.GetRandomByWinMultiplier(neededMultiplier,"Levels/Hunters");
            }
            
            // Prototypes are stored reel by reel: slots 0–2 go to Valec1, 3–5 to Valec2, and so
            // on. A null outcome, or one with fewer than 15 types, leaves the random results from
            // NaplnValce in place.
            if (finalWinPrototype != null && finalWinPrototype.SymbolTypes.Count >= 15)
            {
                Valec1.SetLastItems(finalWinPrototype.SymbolTypes.GetRange(0, 3).ToList());
                Valec2.SetLastItems(finalWinPrototype.SymbolTypes.GetRange(3, 3).ToList());
                Valec3.SetLastItems(finalWinPrototype.SymbolTypes.GetRange(6, 3).ToList());
                Valec4.SetLastItems(finalWinPrototype.SymbolTypes.GetRange(9, 3).ToList());
                Valec5.SetLastItems(finalWinPrototype.SymbolTypes.GetRange(12, 3).ToList());
                
                // Feature outcomes do not replace LastPrototype, so the FEATURE_MULTIPLIER of the
                // starting prototype stays in force for the whole feature game.
                if(!IsFeatureSpin)
                    LastPrototype = finalWinPrototype;
            }
        }

        /// <summary>
        /// Fills the free-game queue from the FEATURE_MULTIPLIER of LastPrototype. A larger
        /// absolute value widens the multiplier range and raises the number of winning entries.
        /// Example: 50 falls in the band up to 60, giving two winners with BetWinMultiplier from 1
        /// to 4.
        /// </summary>
        private void VyGenerujBonusGamesList()
        {
            float totalWin = LastPrototype.GetParameter(PrototypeConsts.FEATURE_MULTIPLIER);
            float totalWinAbs = Mathf.Abs(totalWin);
            

            
            if (totalWinAbs <= 20)
            {
                VyGenerujBonusGamesList(1, 2, 2);
            }else if (totalWinAbs <= 40)
            {
                VyGenerujBonusGamesList(1, 2, 3);
            }else if (totalWinAbs <= 60)
            {
                VyGenerujBonusGamesList(1, 4, 2);
            }else if (totalWinAbs <= 80)
            {
                VyGenerujBonusGamesList(1, 4, 3);
            }else if (totalWinAbs <= 120)
            {
                VyGenerujBonusGamesList(1, 6, 3);
            }else if (totalWinAbs <= 200)
            {
                VyGenerujBonusGamesList(5, 10, 2);
            }else
            {
                VyGenerujBonusGamesList(5, 10, 3);
            }
        }

        /// <summary>
        /// Appends ten outcomes: pocetVyhernych random win prototypes of this level with
        /// BetWinMultiplier in [minMultiplier, maxMultiplier], then random losing ones. The same
        /// win prototype may be picked twice, and order does not matter because ProcessWin draws
        /// entries at random.
        /// </summary>
        private void VyGenerujBonusGamesList(float minMultiplier, float maxMultiplier, int pocetVyhernych)
        {
            string levelPrefabId = LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId;
            List<WinPrototypeVo> winPrototypesListNex = WinPrototypes.Instance.SlotsData[levelPrefabId].WinPrototypes;
            

            List<WinPrototypeVo> winPrototypesList = winPrototypesListNex.Where(x =>
                x.BetWinMultiplier >= minMultiplier &&
                x.BetWinMultiplier <= maxMultiplier).ToList();

            for (int i = 0; i < 10; i++)
            {
                if (i < pocetVyhernych)
                {
                    _bonusGamesPrototypesList.Add(winPrototypesList[Random.Range(0,winPrototypesList.Count)]);
                }else
                {
                    _bonusGamesPrototypesList.Add(WinPrototypes.Instance.GetRandomLoosePrototype(levelPrefabId));
                }
            }
        }

        /// <summary>
        /// Returns the next random type for a strip or result list. With probability
        /// pravdepodobnostZmeny percent it rolls a new type: 1–12 with includeScatter, otherwise
        /// below BONUS. Otherwise it repeats _prewRandomType. Example: 90 leaves a 10 % chance of
        /// repeating the previous type.
        /// </summary>
        private int GetRandomSelectedType(List<int> valecSymbols, int pravdepodobnostZmeny = 90, bool includeScatter = false)
        {
            int vratenyTyp = _prewRandomType;

            if (Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                if(!includeScatter)
                {
                    vratenyTyp = GetRandomTypeNonJoker();
                }
                else
                {
                    vratenyTyp = GetRandomType();
                }
            }else
            {
                // A repeated 12 is not allowed when includeScatter is false.
                if (!includeScatter && vratenyTyp == 12)
                {
                    vratenyTyp = GetRandomTypeNonJoker();
                }
            }

            bool repeat = true;
            // Type 12 is accepted only if valecSymbols holds none yet. Each pass that finds a 12
            // in the list draws a low type instead, and the loop runs until the result is not 12.
            while (repeat == true && vratenyTyp == 12)
            {
                repeat = false;
                foreach (var valecSymbol in valecSymbols)
                {
                    if (valecSymbol == 12)
                    {
                        repeat = true;
                        vratenyTyp = GetRandomLowType();
                    }
                }
            }

            // Stored after all replacements, so a replaced 12 is not carried into the next call.
            _prewRandomType = vratenyTyp;
            
            return vratenyTyp;
        }
        
        /// <summary>
        /// Same change roll as GetRandomSelectedType, but low types only and without the type 12
        /// check; valecSymbols is not read.
        /// </summary>
        private int GetRandomSelectedLowType(List<int> valecSymbols, int pravdepodobnostZmeny = 90)
        {
            int vratenyTyp = _prewRandomType;

            if (Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                vratenyTyp = GetRandomLowType();
            }

            _prewRandomType = vratenyTyp;

            return vratenyTyp;
        }

        /// <summary>
        /// Unity's integer Random.Range excludes the upper bound, so this yields 1–12, and the next
        /// two methods stop just below BONUS and WATERMELON.
        /// </summary>
        private int GetRandomType()
        {
            return UnityEngine.Random.Range(1, 13);

        }

        private int GetRandomTypeNonJoker()
        {
            return UnityEngine.Random.Range(1, (int)HuntersValecItemTypes.BONUS);
        }
        private int GetRandomLowType()
        {
            return UnityEngine.Random.Range(1, (int)HuntersValecItemTypes.WATERMELON);
        }

        /// <summary>
        /// Evaluates the visible grid, totals the win, and chooses between a respin and the normal
        /// flow through base.CalculateWin. In free games the pinned items are written back first so
        /// they count.
        /// </summary>
        protected override void CalculateWin()
        {
            IsCountingWin = true;
            
            if(IsFeatureSpin)
                TakeFromStatic();

            _vyherneKombinacie = new List<HuntersWinLineVo>();


            
            // Lines are evaluated before scatters, so the scatter entry, if any, comes last in
            // _vyherneKombinacie.
            SpocitajLines();
            SpocitajScatters();

            FixAndRecountMultipliers();

            // Totals are rebuilt from scratch, so in a respin chain they again include the lines
            // formed by pinned items.
            TotalWin = 0;
            TotalWinMultiplier = 0;

            int pocetVyhernychItemov = 0;
            _zoznamVyhernychItemovCurrent = new List<HuntersValecItemScript>();
            
            foreach (var vyhernaLinia in _vyherneKombinacie)
            {
                // Each combination adds Bet × multiplier, truncated to long. The float passes
                // through decimal, which keeps about seven significant digits. Example: Bet 25
                // with multiplier 0.5 gives 12.5, which is truncated to 12.
                TotalWin += (long) (Bet * (double) (decimal) vyhernaLinia._betWinMultiplier);
                TotalWinMultiplier += vyhernaLinia._betWinMultiplier;
                // Only payline entries feed the respin count. pocetVyhernychItemov counts an item
                // once per line it is on, while the list keeps each item once.
                if (vyhernaLinia._lineNumber != -1)
                {
                    pocetVyhernychItemov += vyhernaLinia._items.Count;
                    foreach (var valecItem in vyhernaLinia._items)
                    {
                        if (!_zoznamVyhernychItemovCurrent.Contains(valecItem))
                        {
                            _zoznamVyhernychItemovCurrent.Add(valecItem);
                        }
                    }
                }
            }
            
            // IsWin stays false in free games; their wins feed CurrentWin through AnimateWinLine.
            IsWin = TotalWin > 0 && !IsFeatureSpin;

            
            if (WinPopupType == null || IsFeatureSpin)
            {
                // A free spin respins when it has more winning items than the stored value of the
                // chain and fewer than 15 distinct winning items. Example: 6 items after a stored
                // 3 respins, while 6 again after a stored 6 ends the chain.
                if (IsFeatureSpin && pocetVyhernychItemov > _pocetVyhernychItemov && _zoznamVyhernychItemovCurrent.Count < 15)
                {
                    _pocetVyhernychItemov = pocetVyhernychItemov;
                    Respin();
                    return;
                }
                
                // The reset tells OnSpinComplete that no respin is running.
                _pocetVyhernychItemov = 0;
            }
            
            base.CalculateWin();
        }

        /// <summary>
        /// Plays the big-win flare and corner animations on every item of every combination.
        /// </summary>
        protected override void ShowBigWinAnimationsOnItems()
        {
            foreach (var winLine in _vyherneKombinacie)
            {
                
                foreach (var valec in winLine._items)
                {
                    valec.AnimateBigFlare();
                    valec.AnimateCorner();
                }
            }
        }

        /// <summary>
        /// Pins the current winners into static slots and spins again without using a free spin. If
        /// all 15 slots are pinned, the grid is written back and the presentation starts directly,
        /// skipping base.CalculateWin.
        /// </summary>
        private void Respin()
        {
            int kolkoJePripnutych = PinToStatic();
            
            if (kolkoJePripnutych >= 15)
            {
                TakeFromStatic();
                _pocetVyhernychItemov = 0;
                ShowWinCombinations();
                PrepareRiskButton();
            }
            else
            {
                // ProcessWin runs with _pocetVyhernychItemov above zero, so it builds the respin
                // grid; the stop timing matches Spin.
                IsFeatureSpin = true;
                ProcessWin();
                IsSpinning = true;
                RefreshButtons();
                SoundManager.PlaySFX(Valec3.gameObject, 
                    SoundModel.Instance.CommonSounds.SpinButton,
                    false,0,float.MaxValue,float.MaxValue,
                    null, SoundDuckingSetting.DoNotDuck);
                const int _rotateAdd = 15;
                Valec1.Rotate(_rotateAdd);
                Valec2.Rotate(_rotateAdd);
                Valec3.Rotate(_rotateAdd);
                Valec4.Rotate(_rotateAdd);
                Valec5.Rotate(_rotateAdd);
                
                
                float time = 0;
                SpinSequence = DOTween.Sequence().SetId(TweensId);

                time += 0.8f;
                SpinSequence.InsertCallback(time, () => { Valec1.Stop();});
                time += 0.2f;
                SpinSequence.InsertCallback(time, () => { Valec2.Stop();});
                time += 0.2f;
                SpinSequence.InsertCallback(time, () => { Valec3.Stop();});
                time += 0.2f;
                SpinSequence.InsertCallback(time, () => { Valec4.Stop();});
                time += 0.2f;
                SpinSequence.InsertCallback(time, () => { Valec5.Stop();});
            }
        }
        
        /// <summary>
        /// Pins every visible item that belongs to any combination, the scatter entry included, and
        /// returns how many of the 15 static slots are occupied.
        /// </summary>
        private int PinToStatic()
        {
            int kolkoJePripnutych = 0;
            foreach (var valec in Cylinders)
            {
                for (int i = 0; i < 3; i++)
                {
                    bool pinnuj = false;

                    foreach (var _vyhernaLinia in _vyherneKombinacie)
                    {
                        // Items are compared as the HuntersValecItemScript component of item i +
                        // 1, the same objects SpocitajLines collected.
                        if (_vyhernaLinia._items.Any(
                            huntersValecItemScript => huntersValecItemScript == valec._valecItems[i+1].Item.GetComponent<HuntersValecItemScript>() ))
                        {
                            pinnuj = true;
                        }
                    }

                    if (pinnuj)
                    {
                        valec.PinItemToStatic(valec._valecItems[i + 1]);
                    }

                    // Counts occupied static slots, pinned earlier or now; 15 means the whole
                    // grid is pinned.
                    if (valec._staticItems[i].Item.activeSelf)
                    {
                        kolkoJePripnutych += 1;
                    }
                }
            }

            return kolkoJePripnutych;
        }
        
        /// <summary>
        /// Copies each occupied static slot back onto the reel item of the same row, then empties
        /// the static slots of every reel. CalculateWin calls this in free games before evaluating,
        /// and Respin calls it after a full pin.
        /// </summary>
        private void TakeFromStatic()
        {
            foreach (var valec in Cylinders)
            {
                for (int i = 0; i < 3; i++)
                {
                    // Type 0 marks an empty static slot.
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
        /// For each payline, reads the item at Path[r] + 1 on each reel and takes the first
        /// non-joker type from the left as the line symbol, or JOKER if all five are jokers. It
        /// records the longest run from reel 1 that matches that symbol or is a joker: 5, 4 or 3
        /// items, or 2 for types 9 and 10.
        /// </summary>
        private void SpocitajLines()
        {
            for (int i = 0; i < Lines.Count; i++)
            {
                HuntersValecItemScript valec1 = Valec1._valecItems[Lines[i].Path[0] + 1].Item.GetComponent<HuntersValecItemScript>();
                HuntersValecItemScript valec2 = Valec2._valecItems[Lines[i].Path[1] + 1].Item.GetComponent<HuntersValecItemScript>();
                HuntersValecItemScript valec3 = Valec3._valecItems[Lines[i].Path[2] + 1].Item.GetComponent<HuntersValecItemScript>();
                HuntersValecItemScript valec4 = Valec4._valecItems[Lines[i].Path[3] + 1].Item.GetComponent<HuntersValecItemScript>();
                HuntersValecItemScript valec5 = Valec5._valecItems[Lines[i].Path[4] + 1].Item.GetComponent<HuntersValecItemScript>();

                int symbolType = 0;

                HuntersWinLineVo winline = new HuntersWinLineVo();
                
                if(valec1._type != (int)HuntersValecItemTypes.JOKER)
                {
                    symbolType = valec1._type;
                }else
                if(valec2._type != (int)HuntersValecItemTypes.JOKER)
                {
                    symbolType = valec2._type;
                }
                else
                    if (valec3._type != (int) HuntersValecItemTypes.JOKER)
                {
                    symbolType = valec3._type;
                }
                else
                    if (valec4._type != (int) HuntersValecItemTypes.JOKER)
                {
                    symbolType = valec4._type;
                }
                else
                    if (valec5._type != (int) HuntersValecItemTypes.JOKER)
                {
                    symbolType = valec5._type;
                }
                else
                {
                    symbolType = (int)HuntersValecItemTypes.JOKER;
                }
                
                // Lines whose first non-joker is BONUS are left to SpocitajScatters.
                if(symbolType == (int)HuntersValecItemTypes.BONUS) continue;

                winline._symbolType = symbolType;
                
                if ((valec1._type == symbolType || valec1._type == (int)HuntersValecItemTypes.JOKER) &&
                    (valec2._type == symbolType || valec2._type == (int)HuntersValecItemTypes.JOKER) && 
                    (valec3._type == symbolType || valec3._type == (int)HuntersValecItemTypes.JOKER) &&
                    (valec4._type == symbolType || valec4._type == (int)HuntersValecItemTypes.JOKER) &&
                    (valec5._type == symbolType || valec5._type == (int)HuntersValecItemTypes.JOKER))
                {
                    winline._lineNumber = i;
                    winline._items.Add(valec1);
                    winline._items.Add(valec2);
                    winline._items.Add(valec3);
                    winline._items.Add(valec4);
                    winline._items.Add(valec5); 
                }else if ((valec1._type == symbolType || valec1._type == (int)HuntersValecItemTypes.JOKER) &&
                          (valec2._type == symbolType || valec2._type == (int)HuntersValecItemTypes.JOKER) && 
                          (valec3._type == symbolType || valec3._type == (int)HuntersValecItemTypes.JOKER) &&
                          (valec4._type == symbolType || valec4._type == (int)HuntersValecItemTypes.JOKER))
                {
                    winline._lineNumber = i;
                    winline._items.Add(valec1);
                    winline._items.Add(valec2);
                    winline._items.Add(valec3);
                    winline._items.Add(valec4); 
                }else if ((valec1._type == symbolType || valec1._type == (int)HuntersValecItemTypes.JOKER) &&
                          (valec2._type == symbolType || valec2._type == (int)HuntersValecItemTypes.JOKER) && 
                          (valec3._type == symbolType || valec3._type == (int)HuntersValecItemTypes.JOKER))
                {
                    winline._lineNumber = i;
                    winline._items.Add(valec1);
                    winline._items.Add(valec2);
                    winline._items.Add(valec3);
                }else if ((valec1._type == symbolType || valec1._type == (int)HuntersValecItemTypes.JOKER) &&
                          (valec2._type == symbolType || valec2._type == (int)HuntersValecItemTypes.JOKER) &&
                          (symbolType == 9 || symbolType == 10))
                {
                    winline._lineNumber = i;
                    winline._items.Add(valec1);
                    winline._items.Add(valec2);
                }
                
                // Only matched items count toward _wildCount, which scales the pay in
                // CountBetMultiplierInWinline.
                if (winline._items.Count > 0)
                {
                    foreach (var winlineValec in winline._items)
                    {
                        if (winlineValec._type == (int) HuntersValecItemTypes.JOKER)
                        {
                            winline._wildCount++;
                        }
                    }
                        
                    _vyherneKombinacie.Add(winline);
                }
            }
        }

        /// <summary>
        /// Collects every visible BONUS item on all reels into one entry with _lineNumber -1. Three
        /// or more form a combination, wherever they sit.
        /// </summary>
        private void SpocitajScatters()
        {
            HuntersWinLineVo winline = new HuntersWinLineVo();
                winline._lineNumber = -1;
                winline._symbolType = (int)HuntersValecItemTypes.BONUS;
                
                foreach (var valec in Cylinders)
                {
                    for (int i = 1; i < 4; i++)
                    {
                        if (valec._valecItems[i]._type == (int) HuntersValecItemTypes.BONUS)
                        {
                            winline._items.Add(valec._valecItems[i]  as HuntersValecItemScript);
                        }
                    }
                }

                if (winline._items.Count >= 3)
                {
                    _vyherneKombinacie.Add(winline);
                }

        }
        
        /// <summary>
        /// Sets _betWinMultiplier on each combination found.
        /// </summary>
        private void FixAndRecountMultipliers()
        {
            foreach (var winline in _vyherneKombinacie)
            {
                CountBetMultiplierInWinline(winline);
            }
        }
        
        
        /// <summary>
        /// Looks up the pay by symbol and item count, then scales it by the jokers in the line: 1
        /// joker ×2, 2 ×4, 3 ×8, 4 ×16, and 5 fixes the pay at 20. Counts without a table entry,
        /// and BONUS, start at 0. Example: SEVEN with three items and one wild gives 10 × 2 = 20.
        /// </summary>
        private void CountBetMultiplierInWinline(HuntersWinLineVo winline)
        {
            float betMultiplier = 0;
            switch (winline._symbolType)
            {
                case (int)HuntersValecItemTypes.LEMON:
                case (int)HuntersValecItemTypes.CHERRY:
                case (int)HuntersValecItemTypes.PLUM:
                case (int)HuntersValecItemTypes.GRAPE:
                    if (winline._items.Count == 3) betMultiplier = 0.5f;
                    if (winline._items.Count == 4) betMultiplier = 1;
                    if (winline._items.Count == 5) betMultiplier = 2;
                    break;
                case (int)HuntersValecItemTypes.ORANGE:
                case (int)HuntersValecItemTypes.BELL:
                    if (winline._items.Count == 3) betMultiplier = 1;
                    if (winline._items.Count == 4) betMultiplier = 2;
                    if (winline._items.Count == 5) betMultiplier = 3;
                    break;
                case (int)HuntersValecItemTypes.WATERMELON:
                    if (winline._items.Count == 3) betMultiplier = 2;
                    if (winline._items.Count == 4) betMultiplier = 3;
                    if (winline._items.Count == 5) betMultiplier = 4;
                    break;
                case (int)HuntersValecItemTypes.GREEN_HORSE:
                    if (winline._items.Count == 3) betMultiplier = 3;
                    if (winline._items.Count == 4) betMultiplier = 5;
                    if (winline._items.Count == 5) betMultiplier = 6;
                    break;
                case (int)HuntersValecItemTypes.DIAMOND:
                    if (winline._items.Count == 2) betMultiplier = 3;
                    if (winline._items.Count == 3) betMultiplier = 4;
                    if (winline._items.Count == 4) betMultiplier = 6;
                    if (winline._items.Count == 5) betMultiplier = 8;
                    break;
                case (int)HuntersValecItemTypes.SEVEN:
                    if (winline._items.Count == 2) betMultiplier = 5;
                    if (winline._items.Count == 3) betMultiplier = 10;
                    if (winline._items.Count == 4) betMultiplier = 15;
                    if (winline._items.Count == 5) betMultiplier = 20;
                    break;
            }

            if (winline._wildCount == 1)
            {
                betMultiplier = betMultiplier*2;
            }

            if (winline._wildCount == 2)
            {
                betMultiplier = betMultiplier*4;
            }
            
            if (winline._wildCount == 3)
            {
                betMultiplier = betMultiplier*8;
            }

            if (winline._wildCount == 4)
            {
                betMultiplier = betMultiplier*16;
            }

            if (winline._wildCount == 5)
            {
                betMultiplier = 20;
            }

            winline._betWinMultiplier = betMultiplier;
        }
        
        /// <summary>
        /// Schedules one AnimateWinLine call per combination, then the closing step. Each call
        /// starts 0.5 s after the previous one, plus 1 s for lines with jokers, 1 s for the scatter
        /// entry, 0.5 s for WATERMELON, GREEN_HORSE or DIAMOND, and 1 s for SEVEN. Example: a SEVEN
        /// line with a joker runs at 0.2 s, a following LEMON line at 2.7 s, and the closing
        /// callback at 3.3 s.
        /// </summary>
        protected override void ShowWinCombinations()
        {            
            HighlightWinItems();

            WinAnimationSequence = DOTween.Sequence();
            WinAnimationSequence.SetId(TweensId);

            _padolScatterBonus = false;
            float time = 0.2f;            
            for (int i = 0; i < _vyherneKombinacie.Count; i++)
            {
                var lineOrder = i; // If you don't use temp var it will appear all features in one line
                // animTime is how long the win counter runs for this line. It gets the same symbol
                // and joker extras as the gap, but not the scatter one.
                var animTime = 0.5f;
                

                if (_vyherneKombinacie[i]._wildCount > 0)
                {
                    animTime += 1;
                }
                
                if (_vyherneKombinacie[i]._symbolType == (int)HuntersValecItemTypes.WATERMELON)
                {
                    animTime += 0.5f;
                }

                if (_vyherneKombinacie[i]._symbolType == (int)HuntersValecItemTypes.GREEN_HORSE)
                {
                    animTime += 0.5f;
                }
                                
                if (_vyherneKombinacie[i]._symbolType == (int)HuntersValecItemTypes.DIAMOND)
                {
                    animTime += 0.5f;
                }

                if (_vyherneKombinacie[i]._symbolType == (int)HuntersValecItemTypes.SEVEN)
                {
                    animTime += 1f;
                }
                WinAnimationSequence.InsertCallback(time, () => { AnimateWinLine(lineOrder, animTime); });
                time += 0.5f;
                
                if (_vyherneKombinacie[i]._wildCount > 0)
                {
                    time += 1f;
                }

                if (_vyherneKombinacie[i]._lineNumber == -1)
                {
                    _padolScatterBonus = true;
                    time += 1f;
                }

                if (_vyherneKombinacie[i]._symbolType == (int)HuntersValecItemTypes.WATERMELON)
                {
                    time += 0.5f;
                }

                if (_vyherneKombinacie[i]._symbolType == (int)HuntersValecItemTypes.GREEN_HORSE)
                {
                    time += 0.5f;
                }
                                
                if (_vyherneKombinacie[i]._symbolType == (int)HuntersValecItemTypes.DIAMOND)
                {
                    time += 0.5f;
                }
                
                if (_vyherneKombinacie[i]._symbolType == (int)HuntersValecItemTypes.SEVEN)
                {
                    time += 1f;
                }
            }
                      
            time += 0.1f;

            // The closing step is the free-game start panel after a scatter, the final-win window
            // with CurrentWin 0.2 s later after the last free spin, or otherwise
            // ShowWinCombinationsComplete.
            if (_padolScatterBonus)
            {
                WinAnimationSequence.InsertCallback(time,
                    HuntersFGWindow.ShowPanelStart);
            }else if (IsFeatureSpin && _featureSpins == 0)
            {
                time += 0.2f;
                WinAnimationSequence.InsertCallback(time, () =>
                {
                    HuntersFGWindow.ShowFinalWinWindow(CurrentWin);
                });
            }else
            {
                WinAnimationSequence.InsertCallback(time, () =>
                {
                    ShowWinCombinationsComplete();
                });
            }
        }

        /// <summary>
        /// With at least one combination, disables every item on all reels and re-enables those in
        /// combinations, so only winners stay enabled; ZobrazVyherneKombinacieFinalClear undoes
        /// this.
        /// </summary>
        private void HighlightWinItems()
        {
            if (_vyherneKombinacie.Count > 0)
            {
                foreach (var valec in Cylinders)
                {
                    foreach (var item in valec._valecItems)
                    {
                        item.Item.GetComponent<HuntersValecItemScript>().SetIsDisabled(true);
                    }
                }

                for (int i = 0; i < _vyherneKombinacie.Count; i++)
                {
                    var valecItemScripts = _vyherneKombinacie[i]._items;
                    foreach (var HuntersValecItemScript in valecItemScripts)
                    {
                        HuntersValecItemScript.SetIsDisabled(false);
                    }
                }
            }
        }

        /// <summary>
        /// Shows one combination: stops the previous animations, animates its items in the line's
        /// color (yellow for the scatter) and draws the payline. While counting, it also adds the
        /// combination's pay to CurrentWin.
        /// </summary>
        private void AnimateWinLine(int lineOrder, float animTime = 0.4f)
        {
            ClearWinlines();
            var lineData = _vyherneKombinacie[lineOrder];
            if (lineData._items.Count > 1)
            {
                for (int i = 0; i < lineData._items.Count; i++)
                {
                    Color color = Color.yellow;
                    if (lineData._lineNumber >= 0)
                    {
                        color = Lines[lineData._lineNumber].Color;
                    }
                    
                    lineData._items[i].Animate(lineData._symbolType, i, lineData._items.Count, color, lineOrder,
                        lineData._lineNumber,
                        lineData._wildCount);
                }
            }

            // The scatter entry has _lineNumber -1 and no path, so only paylines get a drawn line;
            // indexing Lines with -1 would throw.
            if (lineData._symbolType != (int) HuntersValecItemTypes.BONUS)
            {
                var lineXy = new List<Vector3>();
                var valec1Pos = Valec1._valecItems[Lines[lineData._lineNumber].Path[0] + 1].Item.transform.position;
                var valec2Pos = Valec2._valecItems[Lines[lineData._lineNumber].Path[1] + 1].Item.transform.position;
                var valec3Pos = Valec3._valecItems[Lines[lineData._lineNumber].Path[2] + 1].Item.transform.position;
                var valec4Pos = Valec4._valecItems[Lines[lineData._lineNumber].Path[3] + 1].Item.transform.position;
                var valec5Pos = Valec5._valecItems[Lines[lineData._lineNumber].Path[4] + 1].Item.transform.position;
                
                // The line ends are pushed 74 units (half of the 148 item width) left of reel 1
                // and right of reel 5, scaled by the canvas scale so the offset follows the screen
                // size.
                var valecPosLeft = valec1Pos + Vector3.Scale(new Vector3(-74, 0), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX,CanvasScalerCustom.Instance._CanvasScaleY,0));
                var valecPosRight = valec5Pos + Vector3.Scale(new Vector3(74, 0), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX,CanvasScalerCustom.Instance._CanvasScaleY,0));

                lineXy.Add(valecPosLeft);
                
                lineXy.Add(valec1Pos);
                lineXy.Add(valec2Pos);
                lineXy.Add(valec3Pos);
                lineXy.Add(valec4Pos);
                lineXy.Add(valec5Pos);
                
                lineXy.Add(valecPosRight);

                HighlightLine.AddLine(lineXy,Lines[lineData._lineNumber].Color,6);
            }
            
            if (IsCountingWin)
            {
                // Uses the same conversion and truncation as CalculateWin, so CurrentWin grows by
                // the same per-line amounts.
                CurrentWin += (long) (Bet * (double) (decimal) lineData._betWinMultiplier);
                ListaBot.RefreshWin(true,animTime);
                
                if (TotalWinMultiplier > 0.00f)
                {
                    ListaBot.AnimationWinPlay(lineOrder, _vyherneKombinacie.Count, TotalWinMultiplier);
                }
            }

        }

        /// <summary>
        /// No level-up popup is shown while free spins remain.
        /// </summary>
        protected override bool TryShowLevelUp()
        {
            if (_featureSpins > 0)
            {
                return false;
            }else
            {
                return base.TryShowLevelUp();
            }
        }

        /// <summary>
        /// Closes a presentation: runs the shared after-spin actions, offers the risk button,
        /// re-enables the items and continues autospin. IsCountingWin is cleared before
        /// ZobrazVyherneKombinacieFinalClear, which uses it to enable every item again.
        /// </summary>
        protected override void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false)
        {
            base.ShowWinCombinationsComplete(winAnimationSequenceWasKilled);
            
            WinAnimationSequence = null;
            ListaBot.AnimationWinStop();

            // The first flag covers free spins and a scatter just shown; the second is true only
            // when the feature game has no spins left.
            AfterEverySpinActions(IsFeatureSpin || _padolScatterBonus,
                IsFeatureSpin && _featureSpins <= 0, winAnimationSequenceWasKilled);
            
            // Risk is offered after a paid win with no free spins pending and no popup, or after
            // the last free spin when CurrentWin is positive.
            if ((TotalWin > 0 && !IsFeatureSpin && _featureSpins <= 0 &&
                 WinPopupType == null) || (CurrentWin > 0 && IsFeatureSpin && _featureSpins <= 0))
            {
                ListaBot.RiskButton.SetActiveRiskButton();
                SoundManager.PlaySFX(ListaBot.RiskButton.gameObject,
                    SoundModel.Instance.SlotRiskGame.CollectOrGamble,
                    true,0,float.MaxValue,float.MaxValue,
                    null, SoundDuckingSetting.DoNotDuck);
                ListaBot.RiskButton.CanBlink = true;
            }

            IsCountingWin = false;
            RefreshTimeScale(false);
            RefreshButtons();

            ZobrazVyherneKombinacieFinalClear();

            // A killed presentation does not restart autospin.
            if (IsAutoSpin && !winAnimationSequenceWasKilled)
            {
                SpinButtonClick();
            }
        }

        /// <summary>
        /// Stops the line animations and sets all five items of every reel to the IsCountingWin
        /// state, which is false when called from ShowWinCombinationsComplete.
        /// </summary>
        private void ZobrazVyherneKombinacieFinalClear()
        {
            ClearWinlines();
            foreach (var valec in Cylinders)
            {
                for (int i = 0; i < 5; i++)
                {
                    valec._valecItems[i].Item.GetComponent<HuntersValecItemScript>().SetIsDisabled(IsCountingWin);
                }
            }
        }
        
        /// <summary>
        /// Must run while _vyherneKombinacie still holds the animated combinations, since only
        /// their items are stopped.
        /// </summary>
        private void ClearWinlines()
        {
            foreach (var winLine in _vyherneKombinacie)
            {
                foreach (var valec in winLine._items)
                {
                    valec.StopAnimation();
                }
            }
            
            HighlightLine.ClearLines();
            
        }

        /// <summary>
        /// Starts the free game. _featureSpins grows by 10 while the counter is set to 10. The
        /// queue is built from LastPrototype, which is still the paid-spin prototype.
        /// </summary>
        public void ShowPanelStartBonusGameComplete()
        {
            OnFeatureGameStart();
            this._featureSpins += 10;
            FreeSpinScript.SetSpins(10);
            FreeSpinScript.Show();
            VyGenerujBonusGamesList();
            ListaBot.RiskButton.SetActiveRiskButton(false);
            ShowWinCombinationsComplete();
        }

        /// <summary>
        /// Ends the free game. A positive CurrentWin becomes a pending win with the risk button,
        /// and the spin button gets state 3 unless autospin is on.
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

                ListaBot.RiskButton.SetActiveRiskButton();
            }
            
            FreeSpinScript.Hide();
            ShowWinCombinationsComplete();
        }

        /// <summary>
        /// Builds GeneratorPocet random grids in generator mode, evaluates each one, then sorts the
        /// level's prototypes by BetWinMultiplier.
        /// </summary>
        [ShowAsButton]
        public void VygenerujPocet()
        {
            for (int i = 0; i < GeneratorPocet; i++)
            {
                NaplnValceDebug();
                InitValce(true);
                PridajDoZoznamuVyhier();
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier(new string[] {"Levels/Hunters"});
        }

        /// <summary>
        /// Builds one random grid in generator mode and evaluates it.
        /// </summary>
        [ShowAsButton]
        public void VygenerujNahodnuVyhru()
        {
            NaplnValceDebug();
            InitValce(true);
            
            LogniInformacieOVyhre();
        }

        /// <summary>
        /// Evaluates the current grid (lines, scatters and multipliers) without touching wins,
        /// buttons or animations.
        /// </summary>
        [ShowAsButton]
        public void LogniInformacieOVyhre()
        {
            _vyherneKombinacie = new List<HuntersWinLineVo>();
            SpocitajLines();
            SpocitajScatters();

            FixAndRecountMultipliers();
        }
        

        /// <summary>
        /// Runs the same evaluation as LogniInformacieOVyhre.
        /// </summary>
        [ShowAsButton]
        public void PridajDoZoznamuVyhier()
        {
            _vyherneKombinacie = new List<HuntersWinLineVo>();
            SpocitajLines();
            SpocitajScatters();

            FixAndRecountMultipliers();
        }

        /// <summary>
        /// Loads the win prototype at ZobrazVyhruIndex into the visible rows and evaluates it. An
        /// index past the end leaves the random grid.
        /// </summary>
        [ShowAsButton]
        public void ZobrazVyhruNaIndexe()
        {
            NaplnValceDebug(ZobrazVyhruIndex);
            InitValce(true);
            LogniInformacieOVyhre();
        }

        /// <summary>
        /// Steps to the next win prototype, wrapping to 0 after the last.
        /// </summary>
        [ShowAsButton]
        public void ZobrazVyhruNaIndexeNEXT()
        {
            ZobrazVyhruIndex++;
            List<WinPrototypeVo> prototypesList =
                WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
            if (ZobrazVyhruIndex >= prototypesList.Count)
            {
                ZobrazVyhruIndex = 0;
            }
            ZobrazVyhruNaIndexe();
        }
        
        /// <summary>
        /// Steps back, wrapping from 0 to the last index.
        /// </summary>
        [ShowAsButton]
        public void ZobrazVyhruNaIndexePREW()
        {
            ZobrazVyhruIndex--;
            if (ZobrazVyhruIndex < 0)
            {
                List<WinPrototypeVo> prototypesList =
                    WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
                ZobrazVyhruIndex = prototypesList.Count-1;
            }
            ZobrazVyhruNaIndexe();
        }
        
        /// <summary>
        /// Index into the level's WinPrototypes, used by the three ZobrazVyhruNaIndexe tools.
        /// </summary>
        public int ZobrazVyhruIndex = 0;

        /// <summary>
        /// For each type 1–10, each payline and each run length k from 2 to 5, writes the type on
        /// the first k reels along the line over a random grid, then evaluates it. That makes 10 ×
        /// Lines.Count × 4 grids.
        /// </summary>
        [ShowAsButton]
        public void GenerujPoVyhernychLiniach()
        {
            for (int i = 1; i <= 10; i++)
            {
                for (int j = 0; j < Lines.Count; j++)
                {
                    for (int k = 2; k <= 5; k++)
                    {
                        // A fresh random grid per case, so earlier writes do not carry over.
                        NaplnValceDebug(-1, true);
                        for (int l = 0; l < k; l++)
                        {
                            // Path row + 1 because strip positions 1–3 are the visible rows.
                            Cylinders[l]._rotateItemsTypes[Lines[j].Path[l] + 1] = i;
                        }
                        InitValce(true);
                        PridajDoZoznamuVyhier();
                    }
                }
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier(new string[] {"Levels/Hunters"});
        }
        
        /// <summary>
        /// Reel sets used by GenerujPoStlpcoch, with reels numbered 1–5.
        /// </summary>
        private List<List<int>> _combinations;
        
        /// <summary>
        /// For each type 1–10 and each of the 19 reel sets, fills the visible rows of those reels
        /// with the type over a random grid, then evaluates it: 190 grids.
        /// </summary>
        [ShowAsButton]
        public void GenerujPoStlpcoch()
        {
            YoloCombinations();
            
            for (int i = 1; i <= 10; i++)
            {
                for (int j = 0; j < _combinations.Count; j++)
                {
                    NaplnValceDebug(-1, true);
                    for (int k = 0; k < _combinations[j].Count; k++)
                    {
                        // The nested loops rewrite rows 1 to l for l = 1..3, so rows 1–3 all end
                        // up set to i.
                        for (int l = 1; l < 4; l++)
                        {
                            for (int m = 1; m <= l; m++)
                            {
                                // Reel numbers start at 1, hence the -1.
                                Cylinders[_combinations[j][k] - 1]._rotateItemsTypes[m] = i;
                            }
                        }
                    }
                    InitValce(true);
                    PridajDoZoznamuVyhier();
                }
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier(new string[] {"Levels/Hunters"});
        }

        /// <summary>
        /// 19 sets: five single reels, five pairs, five triples, three sets of four, and all five
        /// reels.
        /// </summary>
        private void YoloCombinations()
        {
            _combinations = new List<List<int>>();
            _combinations.Add(new List<int>{1});
            _combinations.Add(new List<int>{2});
            _combinations.Add(new List<int>{3});
            _combinations.Add(new List<int>{4});
            _combinations.Add(new List<int>{5});
            _combinations.Add(new List<int>{1,2});
            _combinations.Add(new List<int>{1,5});
            _combinations.Add(new List<int>{2,3});
            _combinations.Add(new List<int>{3,4});
            _combinations.Add(new List<int>{4,5});
            _combinations.Add(new List<int>{1,2,3});
            _combinations.Add(new List<int>{1,2,5});
            _combinations.Add(new List<int>{1,3,4});
            _combinations.Add(new List<int>{2,3,4});
            _combinations.Add(new List<int>{3,4,5});
            _combinations.Add(new List<int>{1,2,3,4});
            _combinations.Add(new List<int>{1,3,4,5});
            _combinations.Add(new List<int>{2,3,4,5});
            _combinations.Add(new List<int>{1,2,3,4,5});
        }

        /// <summary>
        /// Builds GeneratorPocet low-type grids, places type 11 on random visible cells, then
        /// evaluates each grid. The loop bound is re-drawn from 3–15 on every check, so there are
        /// at least three writes and at most fifteen, and cells may repeat.
        /// </summary>
        [ShowAsButton]
        public void GenerujMaleAOhne()
        {
            for (int i = 0; i < GeneratorPocet; i++)
            {
                NaplnValceDebugLow();

                for (int j = 0; j < Random.Range(3, 16); j++)
                {
                    // Random.Range(0, 5) picks any reel, and Random.Range(1, 4) picks one of strip
                    // positions 1–3.
                    Cylinders[UnityEngine.Random.Range(0, 5)]._rotateItemsTypes[UnityEngine.Random.Range(1, 4)] = 11;
                }
                
                InitValce(true);
                PridajDoZoznamuVyhier();
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier(new string[] {"Levels/Hunters"});
        }

        /// <summary>
        /// For each lose prototype, clears NICE_LOOSE, then sets it to 1 if any reel shows the same
        /// type in all three visible rows.
        /// </summary>
        [ShowAsButton]
        public void OznacPeknePrehry()
        {
            List<WinPrototypeVo> prototypesList =
                WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
            
            for (int i = 0; i < prototypesList.Count; i++)
            {
                prototypesList[i].RemoveParameter(PrototypeConsts.NICE_LOOSE);
                NaplnValceDebug(i, false);
                InitValce(true);
                foreach (var valecScript in Cylinders)
                {
                    if (valecScript._rotateItemsTypes[1] == valecScript._rotateItemsTypes[2] && 
                        valecScript._rotateItemsTypes[2] == valecScript._rotateItemsTypes[3])
                    {
                        prototypesList[i].SetParameter(PrototypeConsts.NICE_LOOSE,1f);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a five-type strip per reel, with positions 1–3 visible, starting from a fresh
        /// _prewRandomType; reels 2–4 may hold one type 12. With indexVyhry ≥ 0, the visible rows
        /// take that win or lose prototype.
        /// </summary>
        private void NaplnValceDebug(int indexVyhry = -1, bool isWin = true)
        {
            List<int> structure = new List<int>();
            _prewRandomType = GetRandomTypeNonJoker();
            const int chanceToChangeItem = 90;
            
            for (int i = 0; i < 5; i++)
            {

                structure.Add(GetRandomSelectedType(structure, chanceToChangeItem));
            }
            Valec1._rotateItemsTypes = structure;


            structure = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                structure.Add(GetRandomSelectedType(structure, chanceToChangeItem,true));
            }
            Valec2._rotateItemsTypes = structure;
            
            
            structure = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                structure.Add(GetRandomSelectedType(structure, chanceToChangeItem,true));
            }
            Valec3._rotateItemsTypes = structure;

            structure = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                structure.Add(GetRandomSelectedType(structure, chanceToChangeItem,true));
            }
            Valec4._rotateItemsTypes = structure;

            structure = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                structure.Add(GetRandomSelectedType(structure, chanceToChangeItem));
            }
            Valec5._rotateItemsTypes = structure;
            
            
            if (indexVyhry >= 0)
            {
                List<WinPrototypeVo> prototypesList = isWin ?
                    WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes :
                    WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes.ToList();
                
                if (indexVyhry < prototypesList.Count)
                {
                    var winPrototypeVo = prototypesList[indexVyhry];
                    if (winPrototypeVo != null && winPrototypeVo.SymbolTypes.Count >= 15)
                    {
                        // i runs over the 15 prototype slots across reels, so reel r, row j takes
                        // slot r * 3 + j - 1.
                        int i = 0;
                        foreach (var valecScript in Cylinders)
                        {
                            for (int j = 1; j < 4; j++)
                            {
                                valecScript._rotateItemsTypes[j] = winPrototypeVo.SymbolTypes[i];
                                i++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like NaplnValceDebug but with low types only and a 40 % change chance. Each position
        /// repeats the previous type with 60 % probability, so runs of one type are longer.
        /// </summary>
        private void NaplnValceDebugLow()
        {
            List<int> structure = new List<int>();
            _prewRandomType = GetRandomLowType();
            const int chanceToChangeItem = 40;

            for (int i = 0; i < 5; i++)
            {
                structure.Add(GetRandomSelectedLowType(structure, chanceToChangeItem));
            }

            Valec1._rotateItemsTypes = structure;


            structure = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                structure.Add(GetRandomSelectedLowType(structure, chanceToChangeItem));
            }

            Valec2._rotateItemsTypes = structure;


            structure = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                structure.Add(GetRandomSelectedLowType(structure, chanceToChangeItem));
            }

            Valec3._rotateItemsTypes = structure;

            structure = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                structure.Add(GetRandomSelectedLowType(structure, chanceToChangeItem));
            }

            Valec4._rotateItemsTypes = structure;

            structure = new List<int>();

            for (int i = 0; i < 5; i++)
            {
                structure.Add(GetRandomSelectedLowType(structure, chanceToChangeItem));
            }

            Valec5._rotateItemsTypes = structure;
        }
    }
}
