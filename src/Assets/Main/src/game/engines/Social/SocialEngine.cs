/*
 * Runs a four-reel slot level tied to a tournament kept by SocialManager. Spin starts all reels,
 * reports the bet, and schedules staggered stops on a DOTween sequence. ProcessWin fills the reel
 * strips with random symbols and, when it gets a prototype of at least 12 symbols, forces the
 * three final symbols of each reel from it. When Valec4 signals that its rotation finished,
 * OnSpinComplete runs CalculateWin, which finds three- and four-symbol line wins and sums their
 * bet-scaled payouts. ShowWinCombinations then plays each win on a timed sequence, and
 * ShowWinCombinationsComplete resets state and may chain the next autospin. _vyherneKombinacie is
 * shared by the calculation, animation and clearing steps and is rebuilt on every CalculateWin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ride;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.Main.src.game.engines.Social
{
    public class SocialEngine : LevelEngine
    {
        /// <summary>
        /// Reels in left-to-right order. Prototype SymbolTypes indices 0-2 belong to Valec1, 3-5 to
        /// Valec2, 6-8 to Valec3 and 9-11 to Valec4.
        /// </summary>
        public ValecScript Valec1;
        public ValecScript Valec2;
        public ValecScript Valec3;
        public ValecScript Valec4;
        
        /// <summary>
        /// Row height passed to every reel's Init.
        /// </summary>
        private int _itemHeight = 126;

        /// <summary>
        /// Win lines found by the last CalculateWin. The list is replaced on each calculation and
        /// read later by the animation, big-win and clearing methods.
        /// </summary>
        public List<SocialWinLineVo> _vyherneKombinacie =  new List<SocialWinLineVo>();
        /// <summary>
        /// Last symbol returned by GetRandomSelectedType. It carries over between calls and between
        /// reels, so a new strip can start by repeating the previous strip's last symbol.
        /// </summary>
        private int _prewRandomType = 1;
        
        /// <summary>
        /// Bets start at the JUNIOR tier until OnTournamentActivated sets another tier. Cylinders
        /// is built here from the four inspector references because InitValce and ClearWinlines
        /// iterate it.
        /// </summary>
        public override void Init()
        {
            LevelScreenView.Instance.SignalFadeInComplete.AddListener(OnFadeInComplete);
            SetupBets(SocialDefinitions.ETournamentType.JUNIOR);
            Cylinders =new List<ValecScript>() {Valec1, Valec2, Valec3, Valec4};
            SoundManager.Play(SoundModel.Instance.Soundtrack.SoundtrackSocial);
            
            base.Init();
        }
        
        /// <summary>
        /// Runs once: it unsubscribes itself. It moves the tournament to SELECTING only when the
        /// manager is idle, so a tournament already in progress keeps its state.
        /// </summary>
        private void OnFadeInComplete()
        {
            if (SocialManager.Instance().IsIdle())
            {
                SocialManager.Instance().SwitchState(SocialDefinitions.ETournamentsState.SELECTING);
            }
            LevelScreenView.Instance.SignalFadeInComplete.RemoveListener(OnFadeInComplete);
        }

        /// <summary>
        /// Besides the base conditions, buttons are disabled whenever the tournament is neither
        /// running nor idle.
        /// </summary>
        protected override bool GetIsButtonsDisabled()
        {
            return base.GetIsButtonsDisabled() || (!SocialManager.Instance().IsRunning() && !SocialManager.Instance().IsIdle());
        }
        
        /// <summary>
        /// Only one branch runs, in priority order. During win counting it speeds up once the win
        /// sequence has run 0.21 s. During a spin it speeds up only while the spin sequence is
        /// unfinished. A pending win shows the win animation. A finished tournament with no current
        /// win returns to selecting. A running tournament starts a new spin.
        /// </summary>
        public override void SpinButtonClick()
        {
            base.SpinButtonClick();
            
            // base.SpinButtonClick may change interactability, so this check comes after it.
            if (!ListaBot.SpinButtonScript.SpinButton.interactable)
            {
                return;
            }
            
            if (IsCountingWin)
            {
                if ((WinAnimationSequence != null) && (WinAnimationSequence.Elapsed(true) >= 0.21f))
                {
                    RefreshTimeScale();
                }
            }
            else if (IsSpinning)
            {
                if (SpinSequence.Elapsed(true) < SpinSequence.Duration(true))
                {
                    RefreshTimeScale();
                }
            }
            else if (IsWin)
            {
                ListaBot.ShowWinAnimation();
            }
            else if (SocialManager.Instance().IsFinished() && CurrentWin == 0)
            {
                SocialManager.Instance().SwitchState(SocialDefinitions.ETournamentsState.SELECTING);
            }
            else if (SocialManager.Instance().IsRunning())
            {
                Spin();
            }
        }

        /// <summary>
        /// The credits are reported to SocialManager only after the base handling has run.
        /// </summary>
        public override void ShowWinAnimationComplete(long lastWinCredits)
        {
            base.ShowWinAnimationComplete(lastWinCredits);
            SocialManager.Instance().AddPlayerValue(lastWinCredits);
        }

        /// <summary>
        /// Runs its work only when base.Spin accepts the spin, and then returns true; otherwise it
        /// returns false with nothing changed here.
        /// </summary>
        public override bool Spin()
        {
            if (base.Spin())
            {
                RefreshButtons();
                SocialManager.Instance().AddPlayerBet(Bet);
                SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.SpinButton, false, 0f);

                // Every reel gets the same Rotate argument, so the stagger between reels comes
                // only from the stop times below.
                Valec1.Rotate(13);
                Valec2.Rotate(13);
                Valec3.Rotate(13);
                Valec4.Rotate(13);
                
                float time = 0;
                
                // The sequence is tagged with TweensId, the same id used for the win sequence.
                SpinSequence = DOTween.Sequence();
                SpinSequence.SetId(TweensId);
                
                // The stops fall at 0.8, 0.95, 1.1 and 1.25 s, so the reels stop left to right.
                time += 0.8f;
                
                SpinSequence.InsertCallback(time, () =>
                {
                    Valec1.Stop();
                });
                
                time += 0.15f;
                
                SpinSequence.InsertCallback(time, () =>
                {
                    Valec2.Stop();
                });
                
                time += 0.15f;
                
                SpinSequence.InsertCallback(time, () =>
                {
                    Valec3.Stop();
                });
                
                time += 0.15f;
                
                SpinSequence.InsertCallback(time, () =>
                {
                    Valec4.Stop();
                });
                
                var gameData = SocialManager.Instance().GetCurrentTournament();
                gameData.spinsCount++;
                // Remaining time is floored and clamped at zero: 12.7 gives 12 and -0.3 gives 0.
                gameData.left = Mathf.Max(0, Mathf.FloorToInt(gameData.GetRemainingTime()));

                return true;
            }
            
            return false;
        }
        
        
        /// <summary>
        /// Called for each reel through SignalRotationFinished. It plays that reel's sound when any
        /// of its three slots in LastPrototype holds type 8. LastPrototype changes only when
        /// ProcessWin got a prototype of at least 12 symbols; otherwise the earlier one is read.
        /// Only Valec4's signal ends the spin through OnSpinComplete.
        /// </summary>
        private void SpinValecSequenceComplete(ValecScript valec)
        {
            OnValecSpinComplete(valec);

            if (valec == Valec1)
            {
                if (LastPrototype.SymbolTypes[0] == 8 || LastPrototype.SymbolTypes[1] == 8 || LastPrototype.SymbolTypes[2] == 8)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotSocial.SocialPadolJokerLine1, false, 0f);
                }
            }
            
            if (valec == Valec2)
            {
                if (LastPrototype.SymbolTypes[3] == 8 || LastPrototype.SymbolTypes[4] == 8 || LastPrototype.SymbolTypes[5] == 8)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotSocial.SocialPadolJokerLine2, false, 0f);
                }
            }
            
            if (valec == Valec3)
            {
                if (LastPrototype.SymbolTypes[6] == 8 || LastPrototype.SymbolTypes[7] == 8 || LastPrototype.SymbolTypes[8] == 8)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotSocial.SocialPadolJokerLine3, false, 0f);
                }
            }
            
            if (valec == Valec4)
            {
                if (LastPrototype.SymbolTypes[9] == 8 || LastPrototype.SymbolTypes[10] == 8 || LastPrototype.SymbolTypes[11] == 8)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotSocial.SocialPadolJokerLine4, false, 0f);
                }
                
                OnSpinComplete();
            }
        }
        
        // ***********************************************

        private void SetupBets(SocialDefinitions.ETournamentType tournamentType)
        {
            var minBet = SocialManager.Instance().GetMinBet(tournamentType);
            var maxBet = SocialManager.Instance().GetMaxBet(tournamentType);
            var betList = SocialManager.Instance().GetBetList(tournamentType);
          
            ProfileHelper.BetInfo.BetListSuperBet = betList;
            ProfileHelper.BetInfo.BetListByLevel = betList;
            ProfileHelper.BetInfo.BetListAll = betList;

            ProfileHelper.BetInfo.MinBet = minBet;
            ProfileHelper.BetInfo.MaxBet = maxBet;
            ProfileHelper.BetInfo.MaxSuperBet = maxBet;
            
            BetAutoPercent(AllDefinitions.Economy.BET_PERCENT_ON_START, false);
        }
        
        /// <summary>
        /// Entry point when a tournament tier becomes active. It reloads the bet limits and
        /// refreshes the buttons so they reflect them.
        /// </summary>
        public void OnTournamentActivated(SocialDefinitions.ETournamentType tournamentType)
        {
            SetupBets(tournamentType);
            RefreshButtons();
        }
        
        /// <summary>
        /// The time scale is reset and the win is calculated while IsSpinning is still true.
        /// IsSpinning is cleared only before the buttons are refreshed.
        /// </summary>
        private void OnSpinComplete()
        {
            RefreshTimeScale(false);
            CalculateWin();
            IsSpinning = false;
            RefreshButtons();
        }
        
        /// <summary>
        /// Each reel is built from the same item prefab path, the 126 row height and the value 3.
        /// SpinValecSequenceComplete is subscribed on every reel in Cylinders.
        /// </summary>
        protected override void InitValce(bool isGeneratorMode = false)
        {
            Valec1.Init("ValecItems/SocialValecItem", _itemHeight, 3);
            Valec2.Init("ValecItems/SocialValecItem", _itemHeight, 3);
            Valec3.Init("ValecItems/SocialValecItem", _itemHeight, 3);
            Valec4.Init("ValecItems/SocialValecItem", _itemHeight, 3);
            
            foreach (ValecScript valec in Cylinders)
            {
                valec.SignalRotationFinished.AddListener(SpinValecSequenceComplete);
            }
        }
        
        /// <summary>
        /// Gives each reel its own 40-symbol strip and three random final symbols. ProcessWin calls
        /// this first and then overwrites the final symbols when a usable prototype exists. Each
        /// list is new, so the limit of one type 8 per list that GetRandomSelectedType applies is
        /// per reel.
        /// </summary>
        protected override  void NaplnValce()
        {
            int length = 40;
            // Passed as a percentage: about 90% of draws pick a new type, and the rest repeat the
            // previous symbol.
            int pravdepodobnost_zmeneny_symbol = 90;
            
            List<int> randomsym =  new List<int>();
            for (int i = 0; i < length; i++)
            {
                randomsym.Add(GetRandomSelectedType(randomsym, pravdepodobnost_zmeneny_symbol));
            }

            Valec1._rotateItemsTypes = randomsym;
            
            randomsym = new List<int>();
            for (int i = 0; i < length; i++)
            {
                randomsym.Add(GetRandomSelectedType(randomsym, pravdepodobnost_zmeneny_symbol));
            }
            Valec2._rotateItemsTypes = randomsym;
            
            randomsym = new List<int>();
            for (int i = 0; i < length; i++)
            {
                randomsym.Add(GetRandomSelectedType(randomsym, pravdepodobnost_zmeneny_symbol));
            }
            Valec3._rotateItemsTypes = randomsym;
            
            randomsym = new List<int>();
            for (int i = 0; i < length; i++)
            {
                randomsym.Add(GetRandomSelectedType(randomsym, pravdepodobnost_zmeneny_symbol));
            }
            Valec4._rotateItemsTypes = randomsym;

            List<int> lastitems = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                lastitems.Add(GetRandomSelectedType(lastitems, pravdepodobnost_zmeneny_symbol));
            }
            Valec1.SetLastItems(lastitems);

            lastitems = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                lastitems.Add(GetRandomSelectedType(lastitems, pravdepodobnost_zmeneny_symbol));
            }
            Valec2.SetLastItems(lastitems);

            lastitems = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                lastitems.Add(GetRandomSelectedType(lastitems, pravdepodobnost_zmeneny_symbol));
            }
            Valec3.SetLastItems(lastitems);

            lastitems = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                lastitems.Add(GetRandomSelectedType(lastitems, pravdepodobnost_zmeneny_symbol));
            }
            Valec4.SetLastItems(lastitems);


        }

        /// <summary>
        /// Sources for the prototype are applied in order, each replacing the last: the brain's
        /// prototype, the LevelEngineBoss override, the feature test, and then the multiplier test.
        /// </summary>
        public override void ProcessWin()
        {
            RideHelper.RecountGameSessionBeforeSpin();
            NaplnValce();
            
            WinPrototypeVo winPrototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(
                Bet, 
                "Levels/Social", 
                ProfileHelper.GetSoftCurrency(),
                ProfileHelper.GetPlayerLevel(), 
                null);

            // override simulator prototype
            if (LevelEngineBoss.Instance.WinPrototype != null)
            {
                winPrototype = LevelEngineBoss.Instance.WinPrototype;
            }
            
            // tese zadel featuru:
            if (LevelEngineBoss.Instance.TestZadelFeatureGame)
            {
                winPrototype = BrainScript.Instance.GetFeatureGamePrototypeByLevelPrefabId(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
                Debug.LogError("Multiplay nema Fíčurovku - davam megawin");
            }

            // test zadel nasobok: 
            if (LevelEngineBoss.Instance.TestZadelNasobok)
            {
                float zadel_nasobok = LevelEngineBoss.Instance._testNasobok;
                List<float> dostupeNasobky = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SlotStettings.WantedMulitpliers;

                // An unlisted test multiplier falls back to the first listed one. For example, a
                // requested 3 with [0.5, 1, 2] available uses 0.5.
                if (dostupeNasobky.IndexOf(zadel_nasobok) == -1)
                {
                    zadel_nasobok = dostupeNasobky[0];
                    
                    String allAvalilabelMulpts = String.Join(";", dostupeNasobky.Select(x => x.ToString()).ToArray());
                    
                    Debug.LogError(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId + " nema taky nasoobok definovany! su definovane tieto:" + allAvalilabelMulpts);
                }
                
                winPrototype = WinPrototypes.Instance.GetRandomByWinMultiplier(zadel_nasobok, "Levels/Social");
            }
                
            // The count check guards GetRange(9, 3), which needs 12 symbols. With fewer symbols or
            // no prototype, the random final symbols from NaplnValce stay and LastPrototype is
            // unchanged.
            if (winPrototype != null && winPrototype.SymbolTypes.Count >= 12)
            {
                Valec1.SetLastItems(winPrototype.SymbolTypes.GetRange(0, 3).ToList());
                Valec2.SetLastItems(winPrototype.SymbolTypes.GetRange(3, 3).ToList());
                Valec3.SetLastItems(winPrototype.SymbolTypes.GetRange(6, 3).ToList());
                Valec4.SetLastItems(winPrototype.SymbolTypes.GetRange(9, 3).ToList());
                LastPrototype = winPrototype;
            }
           
        }

        /// <summary>
        /// UnityEngine's integer Random.Range excludes its upper bound, so this returns 1 to 8.
        /// </summary>
        private int GetRandomType()
        {
            return Random.Range(1, 9);
        }
        
        /// <summary>
        /// Returns 1 to 6; type 7 and type 8 are never produced here.
        /// </summary>
        private int GetRandomFruitType()
        {
            return Random.Range(1, 7);
        }


        
        /// <summary>
        /// With probability pravdepodobnostZmeny percent it draws a new type from 1 to 8; otherwise
        /// it repeats _prewRandomType. For example, 90 accepts rolls 0-89. A result of 8 is
        /// replaced by a 1-6 type if valecSymbols already holds an 8, so each list gets at most one
        /// 8. An empty list keeps the 8.
        /// </summary>
        private int GetRandomSelectedType(List<int> valecSymbols, int pravdepodobnostZmeny = 50)
        {
            int new_random =  _prewRandomType;
            if (Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                new_random = GetRandomType(); // toto je generovanie randomovych typov
            }
            
            bool prehladavam = true;
            // After a replacement new_random is 1-6, so the loop ends after at most one
            // replacement.
            while (prehladavam && new_random == 8)
            {
                prehladavam = false; //nenasiel som duplicitu
                foreach (var symbol in valecSymbols)
                {
                    if (symbol == 8)
                    {
                        //nasiel som duplicitu
                        prehladavam = true;
                        new_random = GetRandomFruitType();
                    }
                }
            }
            
            _prewRandomType = new_random;
            return new_random;
        }

      
        /// <summary>
        /// Totals are rebuilt from scratch. Each line pays Bet times its multiplier, truncated to
        /// long per line. For example, bet 100 with line multipliers 2 and 1 gives TotalWin 300 and
        /// TotalWinMultiplier 3.
        /// </summary>
        protected override void CalculateWin()
        {
            // IsCountingWin is set before base.CalculateWin so later win animation steps see
            // counting as active.
            IsCountingWin = true;

            _vyherneKombinacie = new List<SocialWinLineVo>();
            
            SpocitajLines();
            RecountMultipliers();

            TotalWin = 0;
            TotalWinMultiplier = 0;
            foreach (SocialWinLineVo winLine in _vyherneKombinacie)
            {
                TotalWin += (long)(Bet * (double)winLine._betWinMultiplier);
                TotalWinMultiplier += winLine._betWinMultiplier;
            }
            
            IsWin = TotalWin > 0;

            base.CalculateWin();
        }

        /// <summary>
        /// Plays the big-win effects on every item of every found line; an item shared by two lines
        /// is animated twice.
        /// </summary>
        protected override void ShowBigWinAnimationsOnItems()
        {
            foreach (var winLine in _vyherneKombinacie)
            {
               foreach (var item in winLine._items)
                {
                    item.AnimateBigFlare();
                    item.AnimateCorner();
                }
            }
        }

        /// <summary>
        /// Makes two passes over the paylines. For each line, the target symbol is the first non-8
        /// symbol from the left. If all four symbols are 8, the target is 8. A slot matches when it
        /// equals the target or is 8. The first pass records full four-reel matches: 8,3,3,8
        /// becomes a four-item win of type 3. The second pass records three-reel matches from the
        /// left for the remaining lines: 5,5,5,2 becomes a three-item win of type 5. Results are
        /// finally sorted by payline index.
        /// </summary>
        void SpocitajLines()
        {

            for (var i = 0; i < Lines.Count; i++)
            {
                // Path values are row offsets; the +1 skips _valecItems index 0 to reach the row.
                SocialValecItemScript item0 = Valec1._valecItems[Lines[i].Path[0] + 1].Item.GetComponent<SocialValecItemScript>();
                SocialValecItemScript item1 = Valec2._valecItems[Lines[i].Path[1] + 1].Item.GetComponent<SocialValecItemScript>();
                SocialValecItemScript item2 = Valec3._valecItems[Lines[i].Path[2] + 1].Item.GetComponent<SocialValecItemScript>();
                SocialValecItemScript item3 = Valec4._valecItems[Lines[i].Path[3] + 1].Item.GetComponent<SocialValecItemScript>();
                
                int ofLikeValue = 0;
                SocialWinLineVo wl = new SocialWinLineVo();
                
                //00
                if (item0._type != 8)
                {
                    ofLikeValue = item0._type;
                }
                else if (item1._type != 8)
                {
                    ofLikeValue = item1._type;
                }
                else if (item2._type != 8)
                {
                    ofLikeValue = item2._type;
                }
                else
                {
                    ofLikeValue = item3._type;
                }

                //01
                if ((item0._type == ofLikeValue || item0._type == 8))
                {
                    if ((item1._type == ofLikeValue || item1._type == 8))
                    {
                        if ((item2._type == ofLikeValue || item2._type == 8))
                        {
                            if ((item3._type == ofLikeValue || item3._type == 8))
                            {
                                wl._lineNumber = i;
                                wl._items.Add(item0);
                                wl._items.Add(item1);
                                wl._items.Add(item2);
                                wl._items.Add(item3);
                                wl._symbolType = ofLikeValue;
                                _vyherneKombinacie.Add(wl);
                            }
                        }
                    }
                }
            }
            



            for (var i = 0; i < Lines.Count; i++)
            {
                SocialValecItemScript item0 = Valec1._valecItems[Lines[i].Path[0] + 1].Item.GetComponent<SocialValecItemScript>();
                SocialValecItemScript item1 = Valec2._valecItems[Lines[i].Path[1] + 1].Item.GetComponent<SocialValecItemScript>();
                SocialValecItemScript item2 = Valec3._valecItems[Lines[i].Path[2] + 1].Item.GetComponent<SocialValecItemScript>();
                SocialValecItemScript item3 = Valec4._valecItems[Lines[i].Path[3] + 1].Item.GetComponent<SocialValecItemScript>();
                
                int ofLikeValue = 0;
                SocialWinLineVo wl = new SocialWinLineVo();
                
                //00
                if (item0._type != 8)
                {
                    ofLikeValue = item0._type;
                }
                else if (item1._type != 8)
                {
                    ofLikeValue = item1._type;
                }
                else if (item2._type != 8)
                {
                    ofLikeValue = item2._type;
                }
                else
                {
                    ofLikeValue = item3._type;
                }
                
                //00
                if ((item0._type == ofLikeValue || item0._type == 8) &&
                    (item1._type == ofLikeValue || item1._type == 8) && 
                    (item2._type == ofLikeValue || item2._type == 8) &&
                    (item3._type == ofLikeValue || item3._type == 8)) 
                {
                    // Lines already paid as four-of-a-kind in the first pass are skipped, so one
                    // line never pays both ways.
                    continue;
                }
                    //10
                    if ((item0._type == ofLikeValue || item0._type == 8))
                    {
                        //11
                        if ((item1._type == ofLikeValue || item1._type == 8))
                        {
                            //12
                            if ((item2._type == ofLikeValue || item2._type == 8))
                            {
                                wl._lineNumber = i;
                                wl._items.Add(item0);
                                wl._items.Add(item1);
                                wl._items.Add(item2);
                                wl._symbolType = ofLikeValue;
                                AddWinLineToList(wl);
                            }
                        }
                    }
            }

            // Restores payline order, since three-item wins were appended after all four-item
            // wins.
            _vyherneKombinacie.Sort((x, y) => x._lineNumber.CompareTo(y._lineNumber));
        }

        /// <summary>
        /// A three-item line is dropped when any recorded line has the same first three item
        /// objects, compared by reference, including four-item lines. This keeps the same cells
        /// from paying twice through different paylines.
        /// </summary>
        private void AddWinLineToList(SocialWinLineVo winline)
        {
            if (winline._items.Count == 3)
            {
                //nechcem sa opakovat
                foreach (var line in _vyherneKombinacie)
                {
                    if (line._items[0] == winline._items[0] &&
                        line._items[1] == winline._items[1] &&
                        line._items[2] == winline._items[2])
                    {
                        return;
                    }
                }
            }
            
            _vyherneKombinacie.Add(winline);
        }

        /// <summary>
        /// The joker multiplier is 2 to the power of the number of type-8 items on the line. For
        /// example, two 8s give 4. The bet multiplier is then derived from it.
        /// </summary>
        void RecountMultipliers()
        {
            foreach (var win_sequence in _vyherneKombinacie)
            {
                win_sequence._jokerMultiplier = 1;
                
                foreach (var item in win_sequence._items)
                {
                    if (item._type == 8)
                    {
                        win_sequence._jokerMultiplier *= 2;
                    }
                }

                CountBetMultiplierInWinline(win_sequence);
            }
        }

        /// <summary>
        /// Schedules each win line one after another on the tween timeline, starting at 0.2 s. Each
        /// line adds 1.0 s, plus 1.8 s if its joker multiplier is above 1, plus an extra by item
        /// count and type. For example, a first four-item type-5 line with one 8 starts at 0.2 s,
        /// and the next starts at 4.6 s. Lines of type 8 get no type-based extra. The completion
        /// callback fires after the last slot.
        /// </summary>
        protected override void ShowWinCombinations()
        {
            WinAnimationSequence = DOTween.Sequence().SetId(TweensId);
            float pauza = 0.2f;

            for (int i = 0; i < _vyherneKombinacie.Count; i++)
            {
                // A for-loop variable is shared by all closures, so each callback needs its own
                // copy. Without it, every callback would see the final i, which is out of range.
                int lineNumber = i;
                
                WinAnimationSequence.InsertCallback(pauza, () =>
                {
                    AnimateWinLine(lineNumber);
                });
                pauza += 1.0f;
                
                if (_vyherneKombinacie[i]._jokerMultiplier > 1)
                {
                    pauza += 1.8f;
                }
                
                if (_vyherneKombinacie[i]._items.Count == 3)
                {
                    switch (_vyherneKombinacie[i]._symbolType)
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                            pauza += 0.6f;
                            break;
                        
                        case 5:
                        case 6:
                            pauza += 0.6f;
                            break;
                        
                        case 7:
                            pauza += 2.1f;
                            break;
                    }
                }
                else if (_vyherneKombinacie[i]._items.Count == 4)
                {
                    switch (_vyherneKombinacie[i]._symbolType)
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                            pauza += 1.2f;
                            break;
                        
                        case 5:
                        case 6:
                            pauza += 1.6f;
                            break;
                        
                        case 7:
                            pauza += 2.1f;
                            break;
                    }
                    
                }
                
            }
            WinAnimationSequence.InsertCallback(pauza, () =>
            {
                ShowWinCombinationsComplete();
            });
        }

        /// <summary>
        /// lineNumber is an index into _vyherneKombinacie, not a payline number. Earlier
        /// highlighting is cleared first, then each item is animated with its position and the line
        /// length. CurrentWin grows by this line's payout only while counting is still active.
        /// </summary>
        private void AnimateWinLine(int lineNumber)
        {
            
            ClearWinlines();

            SocialWinLineVo line = _vyherneKombinacie[lineNumber];

            for (int i = 0; i < line._items.Count; i++)
            {
                line._items[i].Animate(line._symbolType, (int)line._jokerMultiplier, i, line._items.Count);
            }

            if (IsCountingWin)
            {
                CurrentWin += (long)(Bet * (double)line._betWinMultiplier);
                ListaBot.RefreshWin(true);
                
                ListaBot.AnimationWinPlay(lineNumber, _vyherneKombinacie.Count, TotalWinMultiplier);
            }
        }

        /// <summary>
        /// Pays 1 or 2 for types 1-4, 2 or 4 for types 5-6, and 5 or 10 for type 7, for three or
        /// four items. The result is multiplied by the joker multiplier. For example, a four-item
        /// type-7 line with one 8 gives 10 × 2 = 20. Type 8 and any other type keep 1.
        /// </summary>
        private void CountBetMultiplierInWinline(SocialWinLineVo winline)
        {
            float betMultiplier = 1;
            
            switch (winline._symbolType)
            {
                case 1: //Cherry
                case 2: //lemon
                case 3: //orange
                case 4: //grape
                    if (winline._items.Count == 3)
                    {
                        betMultiplier = 1 * winline._jokerMultiplier;
                    }
                    else if (winline._items.Count == 4)
                    {
                        betMultiplier = 2 * winline._jokerMultiplier;
                    }
                    break;
                
                case 5: //strawbery
                case 6:  // watermelon
                    
                    
                    if (winline._items.Count == 3)
                    {
                        betMultiplier = 2 * winline._jokerMultiplier;
                    }
                    else if (winline._items.Count == 4)
                    {
                        betMultiplier = 4 * winline._jokerMultiplier;
                    }
                    break;
                
                case 7: //sratch
                    
                    if (winline._items.Count == 3)
                    {
                        betMultiplier = 5 * winline._jokerMultiplier;
                    }
                    else if (winline._items.Count == 4)
                    {
                        betMultiplier = 10 * winline._jokerMultiplier;
                    }
                        
                    break;
                
                case 8: //joker
                    
                    break;
                    
            }

            winline._betWinMultiplier = betMultiplier;
        }

        /// <summary>
        /// Order matters: the base runs first, and the sequence reference is dropped. After the
        /// end-of-spin actions, a win with no popup prompts the risk button. Counting then ends and
        /// the reels are fully re-enabled. Autospin continues only if the sequence ran to its end
        /// rather than being killed.
        /// </summary>
        protected override void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false)
        {
            base.ShowWinCombinationsComplete(winAnimationSequenceWasKilled);
            
            WinAnimationSequence = null;
            ListaBot.AnimationWinStop();

            AfterEverySpinActions(false, false, winAnimationSequenceWasKilled);
            
            if (IsWin && WinPopupType == null)
            {
                SoundManager.PlaySFX(ListaBot.RiskButton.gameObject, SoundModel.Instance.SlotRiskGame.CollectOrGamble, true);
                
                ListaBot.RiskButton.CanBlink = true;
            }
            
            IsCountingWin = false;
            RefreshTimeScale(false);
            ClearWinlines(true);
            
            if (IsAutoSpin && !winAnimationSequenceWasKilled)
            {
                SpinButtonClick();
            }
        }
        
        /// <summary>
        /// Stops the animation of every item in the current win lines, then sets the disabled state
        /// on the first five items of each reel. The default call disables them, and isTotalClear
        /// re-enables them. Each reel must hold at least five items for the index loop.
        /// </summary>
        private void ClearWinlines(bool isTotalClear = false)
        {
            foreach (var win in _vyherneKombinacie)
            {
                foreach (var item in win._items)
                {
                    item.StopAnimation();
                }
            }
            
            foreach (ValecScript valec in Cylinders)
            {
                for (int j = 0; j < 5; j++)
                {
                    valec._valecItems[j].Item.GetComponent<SocialValecItemScript>().SetIsDisabled(!isTotalClear);
                }
            }

            HighlightLine.ClearLines();
        }

        #region DEBUG
        
        /// <summary>
        /// Builds 5-symbol strips after reseeding _prewRandomType. It gives all four reels the same
        /// final symbols, drawn at 50%, so the reels show one shared list.
        /// </summary>
        private void NaplnValceDebug()
        {
            List<int> randomsym = new List<int>();
            _prewRandomType = GetRandomType();

            int pravdepodobnost_zmeneny_symbol = 90;
            
            for (int i = 0; i < 5; i++) // 5 symbols in valec
            {
                randomsym.Add(GetRandomSelectedType(randomsym, pravdepodobnost_zmeneny_symbol));
            }

            Valec1._rotateItemsTypes = randomsym;

            randomsym = new List<int>();
            for (int i = 0; i < 5; i++) // 5 symbols in valec
            {
                randomsym.Add(GetRandomSelectedType(randomsym, pravdepodobnost_zmeneny_symbol));
            }

            Valec2._rotateItemsTypes = randomsym;

            randomsym = new List<int>();
            for (int i = 0; i < 5; i++) // 5 symbols in valec
            {
                randomsym.Add(GetRandomSelectedType(randomsym, pravdepodobnost_zmeneny_symbol));
            }

            Valec3._rotateItemsTypes = randomsym;

            randomsym = new List<int>();
            for (int i = 0; i < 5; i++) // 5 symbols in valec
            {
                randomsym.Add(GetRandomSelectedType(randomsym, pravdepodobnost_zmeneny_symbol));
            }

            Valec4._rotateItemsTypes = randomsym;

            
            List<int> lastitems = new List<int>();
            for (int i = 0; i < 3; i++) // 3 visible symbols in valec
            {
                lastitems.Add(GetRandomSelectedType(lastitems, 50));
            }

            Valec1.SetLastItems(lastitems);
            Valec2.SetLastItems(lastitems);
            Valec3.SetLastItems(lastitems);
            Valec4.SetLastItems(lastitems);
        }
        
        
        /// <summary>
        /// Toto by som preniesol do logiky. Pre ucely LogGeneratoru, kedy tu netreba importovat cely vizual komponent.
        /// </summary>
        private void VygenerujPrototype()
        {
            WinPrototypeVo prototype = new WinPrototypeVo();
            prototype.BetWinMultiplier = 0;
            prototype.IsWin = _vyherneKombinacie.Count >= 1;
            foreach (var winLinesMulti in _vyherneKombinacie)
            {
                prototype.BetWinMultiplier += winLinesMulti._betWinMultiplier;
                
                if (winLinesMulti._symbolType == 8) // joker
                {
                    return;
                }
            }
            
            for (int i = 0; i < Cylinders.Count; i++)
            {
                for (int j = 1; j < Cylinders[i]._valecItems.Count - 1; j++)
                {
                    prototype.SymbolTypes.Add(Cylinders[i]._valecItems[j]._type);
                }
            }
        }

        /// <summary>
        /// Returns the same clip that Init starts playing.
        /// </summary>
        public override AudioClip GetSoundtrack()
        {
            return SoundModel.Instance.Soundtrack.SoundtrackSocial;
        }

        #endregion
    }
}
