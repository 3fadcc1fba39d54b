/*
 * Runs a five-reel, three-row slot level. A spin fills each reel with a random strip, replaces the
 * three landing symbols with a win prototype chosen by the brain, a boss override or test
 * switches, and stops the reels one after another. When reel five reports that its rotation has
 * finished, the visible grid is scored: paylines are matched from the leftmost reel, and scatters
 * are counted anywhere on the grid. Each combination gets a multiplier from a fixed pay table and
 * is played back in turn in a DOTween sequence that adds its amount to the shown win. Three or
 * more scatters end the playback in the free-spin start panel, and feature spins pay double and
 * draw from the feature-game pool. _vyherneKombinacie, _padolScatterBonus and _featureSpins are
 * shared by scoring, playback and button logic, and editor buttons at the end generate boards and
 * score them into prototypes.
 */
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.simulator;
using Assets.Scripts.Core.EditorUtils;
using EditorAtributes = Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.External_Assets.Utils;

namespace Assets.Main.src.game.engines.deepSea
{


    /// <summary>
    /// The reel fields must be assigned left to right. Scoring, stop timing, scatter sounds and
    /// prototype slicing all treat Valec1 as the first column and Valec5 as the last.
    /// </summary>
    public class DeepSeaEngine : LevelEngine
    {
        public ValecScript Valec1;
        public ValecScript Valec2;
        public ValecScript Valec3;
        public ValecScript Valec4;
        /// <summary>
        /// Reel five must be the last to stop, because its rotation-finished signal is what starts
        /// scoring.
        /// </summary>
        public ValecScript Valec5;

        /// <summary>
        /// Item size in canvas units. The width only extends the drawn payline half an item past
        /// the outer reels (148 / 2 = 74). The height is passed to every reel's Init.
        /// </summary>
        private const int _itemWidth = 148;
        private const int _itemHeight = 130;


        /// <summary>
        /// Last symbol produced by the random pickers, shared across calls and reels. A new symbol
        /// is drawn only with the given change probability, so runs of equal symbols form along a
        /// strip.
        /// </summary>
        private int _prewRandomType = (int)DeepSeaSymbols.Type.LowItem1;
        /// <summary>
        /// How many random boards VygenerujPocet generates per press.
        /// </summary>
        public int GeneratorPocet = 1;
        /// <summary>
        /// Winning combinations of the last scored grid, with paylines first and scatters after. It
        /// is rebuilt by CalculateWin and LogniInformacieOVyhre and read by playback, highlighting
        /// and prototype creation.
        /// </summary>
        public List<DeepSeaWinLineVo> _vyherneKombinacie = new List<DeepSeaWinLineVo>();
        /// <summary>
        /// Set when a scored grid holds three or more scatters. It disables the buttons, keeps
        /// IsWin false and routes playback to the free-spin start panel.
        /// </summary>
        private bool _padolScatterBonus = false;
        public DeepSeaFgWindowScript DeepSeaFgWindowScript;
        public DeepSeaFreeSpinScript FreeSpinScript;
        /// <summary>
        /// Cylinders is built before base.Init because InitValce subscribes to reel signals through
        /// that list. SetAsLastSibling moves the two free-spin views to the end of their parent's
        /// children, so they render above the reels.
        /// </summary>
        public override void Init()
        {
            Cylinders = new List<ValecScript>()
            {
                Valec1,
                Valec2,
                Valec3,
                Valec4,
                Valec5
            };

            FreeSpinScript.transform.SetAsLastSibling();


            DeepSeaFgWindowScript.transform.SetAsLastSibling();
            base.Init();

            ListaTopScript.Instace.SetSkinNone();
            ListaBot.SetSkinNone();

        }

        protected override bool GetIsButtonsDisabled()
        {
            // Any one of these keeps the buttons off. Remaining free spins count too, so the
            // buttons stay disabled for the whole feature game.
            return IsSpinning || IsAutoSpin || IsWin || _featureSpins > 0 || _padolScatterBonus;
        }

        /// <summary>
        /// One press serves several roles depending on state. During win playback after 0.21 s, or
        /// while stop callbacks are still pending, it only speeds things up through
        /// RefreshTimeScale(true). After a regular win it replays the win animation, and otherwise
        /// it starts a spin.
        /// </summary>
        public override void SpinButtonClick()
        {
            base.SpinButtonClick();

            if (!ListaBot.SpinButtonScript.SpinButton.interactable)
            {
                return;
            }

            if (IsCountingWin)
            {
                if (WinAnimationSequence != null)
                {
                    if (WinAnimationSequence.Elapsed(true) >= 0.21f)
                    {
                        RefreshTimeScale(true);
                    }
                }
            }
            else if (IsSpinning)
            {
                // Elapsed below Duration means some reel stop callbacks have not fired yet.
                if (SpinSequence.Elapsed(true) < SpinSequence.Duration(true))
                {
                    RefreshTimeScale(true);
                }
            }
            else if (IsWin && _featureSpins <= 0)
            {
                // After a regular win the press shows the win animation instead of spinning again.
                ListaBot.ShowWinAnimation();
            }
            else
            {
                Spin();
            }
        }


        /// <summary>
        /// Free spins left in the feature game. Each feature spin uses one, and
        /// ShowPanelStartBonusGameComplete adds ten.
        /// </summary>
        public int _featureSpins { get; set; }

        /// <summary>
        /// A feature spin skips base.Spin and does its own bookkeeping, while a regular spin defers
        /// to base.Spin and aborts if that returns false. Both paths then play the spin sound,
        /// start all five reels and schedule their staggered stops.
        /// </summary>
        public override bool Spin()
        {
            if (_featureSpins > 0)
            {
                // IsFeatureSpin is set before ProcessWin so that ProcessWin takes its prototype
                // from the feature-game pool.
                IsFeatureSpin = true;
                IsSpinning = true;
                // TotalWin is reset per feature spin. The final feature window is given
                // CurrentWin, which AnimateWinLine accumulates.
                TotalWin = 0;

                ProcessWin();
                _featureSpins--;
                FreeSpinScript.SetSpins(_featureSpins);
                OnSpinStart.Dispatch(LevelEngine.SpinType.FeaturedSpin);
            }
            else
            {
                IsFeatureSpin = false;
                if (!base.Spin())
                {
                    return false;
                }
            }

            RefreshButtons();

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.SpinButton);

            // Every reel is started with the same value; the actual stop moments come from the
            // sequence below.
            int maxRotationTime = 15;

            Valec1.Rotate(maxRotationTime);
            Valec2.Rotate(maxRotationTime);
            Valec3.Rotate(maxRotationTime);
            Valec4.Rotate(maxRotationTime);
            Valec5.Rotate(maxRotationTime);



            float spinDuration = 0f;
            SpinSequence = DOTween.Sequence();
            SpinSequence.SetId(TweensId);

            // Stops are staggered: reel 1 at 0.8 s, then one more every 0.2 s, so reel 5 stops at
            // 1.6 s. SpinValecSequenceComplete relies on reel 5 finishing last to start scoring.
            spinDuration += 0.8f;
            SpinSequence.InsertCallback(spinDuration, () => { Valec1.Stop(); });
            spinDuration += 0.2f;
            SpinSequence.InsertCallback(spinDuration, () => { Valec2.Stop(); });
            spinDuration += 0.2f;
            SpinSequence.InsertCallback(spinDuration, () => { Valec3.Stop(); });
            spinDuration += 0.2f;
            SpinSequence.InsertCallback(spinDuration, () => { Valec4.Stop(); });
            spinDuration += 0.2f;
            SpinSequence.InsertCallback(spinDuration, () => { Valec5.Stop(); });

            return true;
        }


        /// <summary>
        /// Handler for every reel's rotation-finished signal. In regular spins it plays a sound
        /// when reel 2, 3 or 4 lands a scatter, reading that reel's three entries of LastPrototype.
        /// Reel n owns indices 3(n-1) to 3(n-1)+2, so reel 3 checks 6, 7 and 8. Feature spins skip
        /// this check because ProcessWin does not update LastPrototype for them.
        /// </summary>
        private void SpinValecSequenceComplete(ValecScript valec)
        {
            OnValecSpinComplete(valec);
            if (!IsFeatureSpin)
            {
                if (valec == Valec2)
                {
                    if (LastPrototype.SymbolTypes[3] == (int)DeepSeaSymbols.Type.ScatterItem || LastPrototype.SymbolTypes[4] == (int)DeepSeaSymbols.Type.ScatterItem || LastPrototype.SymbolTypes[5] == (int)DeepSeaSymbols.Type.ScatterItem)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);
                    }
                }

                if (valec == Valec3)
                {
                    if (LastPrototype.SymbolTypes[6] == (int)DeepSeaSymbols.Type.ScatterItem || LastPrototype.SymbolTypes[7] == (int)DeepSeaSymbols.Type.ScatterItem || LastPrototype.SymbolTypes[8] == (int)DeepSeaSymbols.Type.ScatterItem)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);
                    }
                }

                if (valec == Valec4)
                {
                    if (LastPrototype.SymbolTypes[9] == (int)DeepSeaSymbols.Type.ScatterItem || LastPrototype.SymbolTypes[10] == (int)DeepSeaSymbols.Type.ScatterItem || LastPrototype.SymbolTypes[11] == (int)DeepSeaSymbols.Type.ScatterItem)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);
                    }
                }
            }

            // Reel 5 is the last stop in the sequence, so its finish means the whole grid has
            // settled and can be scored.
            if (valec == Valec5)
            {
                OnSpinComplete();
            }
        }


        /// <summary>
        /// Scoring runs before IsSpinning is cleared, so the button refresh already sees
        /// IsCountingWin and any win or bonus state. The feature game ends here only when this was
        /// its last spin.
        /// </summary>
        private void OnSpinComplete()
        {
            RefreshTimeScale(false);
            CalculateWin();
            IsSpinning = false;
            RefreshButtons();
            if (IsFeatureSpin && _featureSpins <= 0)
            {
                OnFeatureGameEnd();
            }
        }

        /// <summary>
        /// Each reel shows three rows of DeepSeaValecItem prefabs spaced by _itemHeight. The editor
        /// generators pass isGeneratorMode true.
        /// </summary>
        protected override void InitValce(bool isGeneratorMode = false)
        {
            Valec1.Init("ValecItems/DeepSeaValecItem", _itemHeight, 3, false, isGeneratorMode);
            Valec2.Init("ValecItems/DeepSeaValecItem", _itemHeight, 3, false, isGeneratorMode);
            Valec3.Init("ValecItems/DeepSeaValecItem", _itemHeight, 3, false, isGeneratorMode);
            Valec4.Init("ValecItems/DeepSeaValecItem", _itemHeight, 3, false, isGeneratorMode);
            Valec5.Init("ValecItems/DeepSeaValecItem", _itemHeight, 3, false, isGeneratorMode);
            foreach (ValecScript cylinder in Cylinders)
            {
                // All reels report to the same handlers; SpinValecSequenceComplete tells them
                // apart by reference.
                cylinder.SignalRotationFinished.AddListener(new System.Action<ValecScript>(SpinValecSequenceComplete));
                cylinder.SignalValecItemClick.AddListener(SignalValecItemClick);
            }
        }


        /// <summary>
        /// Clicking an item steps it to the symbol returned by DeepSeaSymbols.GetNextSymbol for its
        /// current type.
        /// </summary>
        private void SignalValecItemClick(IValecItemScript valecItem)
        {
            valecItem.SetType(DeepSeaSymbols.GetNextSymbol(valecItem._type));
        }


        /// <summary>
        /// Gives each reel a 40-symbol strip to show while rotating, plus three landing symbols.
        /// The change probability is drawn per reel as an integer from 40 to 89, because
        /// Random.Range excludes its upper bound. Lower values give longer runs of repeated
        /// symbols. The landing symbols all reuse the last drawn probability, and ProcessWin may
        /// overwrite them with a prototype.
        /// </summary>
        protected override void NaplnValce()
        {

            int regularItemCount = 40;
            int affectedItems = UnityEngine.Random.Range(40, 90);      // pravdepodobnostZmeny

            List<int> randomItems = new List<int>();

            //Valec 1
            for (int i = 0; i < regularItemCount; i++)
            {
                // Passing the growing list lets GetRandomSelectedType keep at most one scatter per
                // strip.
                randomItems.Add(GetRandomSelectedType(randomItems, affectedItems, includeScatter: true));
            }

            Valec1._rotateItemsTypes = randomItems;
            affectedItems = UnityEngine.Random.Range(40, 90);

            //Valec 2
            randomItems = new List<int>();
            for (int i = 0; i < regularItemCount; i++)
            {
                randomItems.Add(GetRandomSelectedType(randomItems, affectedItems, includeScatter: true));
            }

            Valec2._rotateItemsTypes = randomItems;
            affectedItems = UnityEngine.Random.Range(40, 90);

            //Valec 3
            randomItems = new List<int>();
            for (int i = 0; i < regularItemCount; i++)
            {
                randomItems.Add(GetRandomSelectedType(randomItems, affectedItems, includeScatter: true));
            }

            Valec3._rotateItemsTypes = randomItems;
            affectedItems = UnityEngine.Random.Range(40, 90);

            //Valec 4
            randomItems = new List<int>();
            for (int i = 0; i < regularItemCount; i++)
            {
                randomItems.Add(GetRandomSelectedType(randomItems, affectedItems, includeScatter: true));
            }

            Valec4._rotateItemsTypes = randomItems;
            affectedItems = UnityEngine.Random.Range(40, 90);

            //Valec 5
            randomItems = new List<int>();
            for (int i = 0; i < regularItemCount; i++)
            {
                randomItems.Add(GetRandomSelectedType(randomItems, affectedItems, includeScatter: true));
            }
            Valec5._rotateItemsTypes = randomItems;

            // A fresh list per reel, so the one-scatter limit applies within each reel, not across
            // the grid.
            List<int> lastItems = new List<int>();


            //valec 1
            for (int i = 0; i < 3; i++)
            {
                lastItems.Add(GetRandomSelectedType(lastItems, affectedItems, includeScatter: true));
            }

            Valec1.SetLastItems(lastItems);

            lastItems = new List<int>();

            //valec2
            for (int i = 0; i < 3; i++)
            {
                lastItems.Add(GetRandomSelectedType(lastItems, affectedItems, includeScatter: true));
            }
            Valec2.SetLastItems(lastItems);

            lastItems = new List<int>();

            //valec3
            for (int i = 0; i < 3; i++)
            {
                lastItems.Add(GetRandomSelectedType(lastItems, affectedItems, includeScatter: true));
            }
            Valec3.SetLastItems(lastItems);

            lastItems = new List<int>();


            //valec4
            for (int i = 0; i < 3; i++)
            {
                lastItems.Add(GetRandomSelectedType(lastItems, affectedItems, includeScatter: true));
            }
            Valec4.SetLastItems(lastItems);

            lastItems = new List<int>();


            //valec5
            for (int i = 0; i < 3; i++)
            {
                lastItems.Add(GetRandomSelectedType(lastItems, affectedItems, includeScatter: true));
            }
            Valec5.SetLastItems(lastItems);
        }

        /// <summary>
        /// Index of the stored win prototype shown by the ZobrazVyhruNaIndexe editor buttons.
        /// </summary>
        public int ZobrazVyhruIndex;
        /// <summary>
        /// Prepares the next outcome: random strips first, then a prototype that fixes the 15
        /// landing symbols. Later sources override earlier ones in this order: the normal choice
        /// (feature pool, or the brain by bet, currency and level), the boss WinPrototype, the test
        /// feature game, and the test multiplier. If the result is null or has fewer than 15
        /// symbols, the random landing symbols from NaplnValce stay.
        /// </summary>
        public override void ProcessWin()
        {
            RideHelper.RecountGameSessionBeforeSpin();
            NaplnValce();
            WinPrototypeVo prototype;
            if (IsFeatureSpin)
            {
                prototype = WinPrototypes.Instance.GetPrototypeByBrainType((int)WinPrototypes.WinBrainType.FeatureGame, "Levels/DeepSea");
            }
            else
            {
                prototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet, "Levels/DeepSea", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());
            }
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
                float nasobok = LevelEngineBoss.Instance._testNasobok;

                List<float> WantedMultipliers = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SlotStettings.WantedMulitpliers;

                // A requested multiplier missing from the level's wanted list falls back to the
                // list's first entry and logs the defined ones. Negative values are passed on
                // unchanged.
                if (WantedMultipliers.IndexOf(nasobok) == -1 && nasobok >= 0)
                {
                    nasobok = WantedMultipliers[0];

                    var definedMulti = string.Join(";", WantedMultipliers.Select(x => x.ToString()).ToArray());
                    Debug.LogError(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId + " nema taky nasoobok definovany! su definovane tieto:" + definedMulti);
                }

                prototype = WinPrototypes.Instance.GetRandomByWinMultiplier(nasobok, "Levels/DeepSea");
            }


            // Symbols are stored column by column: 0-2 go to reel 1, 3-5 to reel 2, and so on up
            // to 12-14 for reel 5.
            if (prototype != null && prototype.SymbolTypes.Count >= 15)
            {
                Valec1.SetLastItems(prototype.SymbolTypes.GetRange(0, 3).ToList());
                Valec2.SetLastItems(prototype.SymbolTypes.GetRange(3, 3).ToList());
                Valec3.SetLastItems(prototype.SymbolTypes.GetRange(6, 3).ToList());
                Valec4.SetLastItems(prototype.SymbolTypes.GetRange(9, 3).ToList());
                Valec5.SetLastItems(prototype.SymbolTypes.GetRange(12, 3).ToList());

                // Only regular spins record LastPrototype, which drives the scatter landing
                // sounds.
                if (!IsFeatureSpin)
                {
                    LastPrototype = prototype;
                }
            }
        }


        /// <summary>
        /// Starts from the previous symbol and replaces it with a new random one when an integer
        /// from 0 to 99 falls below pravdepodobnostZmeny. With 60, for example, there is a 60%
        /// chance of change and a 40% chance of repeating. Without includeScatter, a repeated
        /// scatter is redrawn from the non-scatter range. The result becomes the new previous
        /// symbol.
        /// </summary>
        int GetRandomSelectedType(List<int> valecSymbols, int pravdepodobnostZmeny = 90, bool includeScatter = false)
        {
            int result = _prewRandomType;

            if (Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                if (!includeScatter)
                {
                    result = GetRandomTypeNonScatter();
                }
                else
                {
                    result = GetRandomType();
                }
            }
            else if (!includeScatter && result == (int)DeepSeaSymbols.Type.ScatterItem)
            {
                result = GetRandomTypeNonScatter();
            }

            //ak by sa mali na tejto party 2 scattery tak nedovolime nic take
            bool notPossible = true;
            // If the list already holds a scatter, a second one is swapped for a low symbol. The
            // body runs at most once: after a swap the result is a low symbol from
            // GetRandomLowType, so the condition fails.
            while (notPossible && result == (int)DeepSeaSymbols.Type.ScatterItem)
            {
                notPossible = false;
                foreach (int symbol in valecSymbols)
                {
                    if (symbol == (int)DeepSeaSymbols.Type.ScatterItem)
                    {
                        notPossible = true;
                        result = GetRandomLowType();
                    }
                }
            }
            _prewRandomType = result;

            return result;
        }

        /// <summary>
        /// Same change rule as GetRandomSelectedType, but new symbols come only from the low range
        /// and there is no scatter check.
        /// </summary>
        int GetRandomSelectedLowType(List<int> valecSymbols, int pravdepodobnostZmeny = 90)
        {
            int result = _prewRandomType;

            if (Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                result = GetRandomLowType();
            }
            _prewRandomType = result;

            return result;
        }

        private int GetRandomType()
        {
            // Random.Range with ints excludes the maximum, so this returns 1 to 10.
            return Random.Range(1, 11);
        }

        private int GetRandomTypeNonScatter()
        {
            // Any value from Empty + 1 up to, but not including, ScatterItem.
            return Random.Range((int)DeepSeaSymbols.Type.Empty + 1, (int)DeepSeaSymbols.Type.ScatterItem);
        }

        private int GetRandomLowType()
        {
            // Any value from Empty + 1 up to, but not including, BigItem1.
            return Random.Range((int)DeepSeaSymbols.Type.Empty + 1, (int)DeepSeaSymbols.Type.BigItem1);
        }

        /// <summary>
        /// Rebuilds _vyherneKombinacie from the stopped reels and sums the payout. Each combination
        /// pays Bet times its multiplier, doubled in feature spins. For example, Bet 100 and four
        /// MiddleItem1 on a line give 100 × 2 = 200, or 400 in a feature spin. A scatter bonus
        /// bypasses base.CalculateWin and starts playback here.
        /// </summary>
        protected override void CalculateWin()
        {
            IsCountingWin = true;
            _padolScatterBonus = false;
            _vyherneKombinacie = new List<DeepSeaWinLineVo>();

            SpocitajLines();
            SpocitajScatters();
            // Multipliers are assigned only after both the line and scatter combinations exist.
            FixAndRecountMultipliers();

            TotalWin = 0;
            TotalWinMultiplier = 0;
            foreach (DeepSeaWinLineVo winLine in _vyherneKombinacie)
            {
                if (IsFeatureSpin)
                {
                    // The float multiplier is converted through decimal to double, multiplied by
                    // Bet, and truncated toward zero to a long.
                    TotalWin += (long)(Bet * (double)(decimal)winLine._betWinMultiplier * FEATURE_GAME_MULTIPLIER);
                    TotalWinMultiplier += winLine._betWinMultiplier * FEATURE_GAME_MULTIPLIER;
                }
                else
                {
                    TotalWin += (long)(Bet * (double)(decimal)winLine._betWinMultiplier);
                    TotalWinMultiplier += winLine._betWinMultiplier;
                }

                // Only three or more scatters trigger the bonus; two scatters pay as an ordinary
                // combination.
                if (winLine._symbolType == (int)DeepSeaSymbols.Type.ScatterItem && winLine._items.Count >= 3)
                {
                    _padolScatterBonus = true;
                }
            }

            // IsWin marks only regular wins that wait to be collected. Feature spins and scatter
            // bonuses go through the free-spin flow instead.
            IsWin = TotalWin > 0 && !IsFeatureSpin && !_padolScatterBonus;

            if (_padolScatterBonus)
            {
                ShowWinCombinations();
                PrepareRiskButton();
                OnWin.Dispatch(new WinInfo(TotalWin, TotalWinMultiplier, IsFeatureSpin ? WinInfo.Type.Feature : WinInfo.Type.Normal));
                return;
            }
            
            base.CalculateWin();
        }


        /// <summary>
        /// Plays the big-win flare and corner on every item of every scored combination; an item on
        /// several lines is animated once per line.
        /// </summary>
        protected override void ShowBigWinAnimationsOnItems()
        {
            foreach (DeepSeaWinLineVo winLine in _vyherneKombinacie)
            {
                foreach (DeepSeaValecItemScript item in winLine._items)
                {
                    item.AnimateBigFlare();
                    item.AnimateCorner();
                }
            }
        }


        /// <summary>
        /// Scores each payline from the left. The symbol on reel 1 sets the type, and the line pays
        /// for 5, 4 or 3 matching reels in a row, or for 2 only with ShellTresure. Matches must be
        /// consecutive, so A A B A A counts as 2 and pays only when A is ShellTresure. Lines that
        /// start with a scatter are skipped, since SpocitajScatters scores scatters.
        /// </summary>
        private void SpocitajLines()
        {
            for (int i = 0; i < Lines.Count; i++)
            {
                // Path holds row indices 0-2. Adding 1 reaches the visible rows, which sit at
                // indices 1-3 of _valecItems, as SpocitajScatters also reads them.
                DeepSeaValecItemScript item1 = Valec1._valecItems[Lines[i].Path[0] + 1].Item.GetComponent<DeepSeaValecItemScript>();
                DeepSeaValecItemScript item2 = Valec2._valecItems[Lines[i].Path[1] + 1].Item.GetComponent<DeepSeaValecItemScript>();
                DeepSeaValecItemScript item3 = Valec3._valecItems[Lines[i].Path[2] + 1].Item.GetComponent<DeepSeaValecItemScript>();
                DeepSeaValecItemScript item4 = Valec4._valecItems[Lines[i].Path[3] + 1].Item.GetComponent<DeepSeaValecItemScript>();
                DeepSeaValecItemScript item5 = Valec5._valecItems[Lines[i].Path[4] + 1].Item.GetComponent<DeepSeaValecItemScript>();

                int symbolType = item1._type;

                DeepSeaWinLineVo winLine = new DeepSeaWinLineVo();
                if (symbolType == (int)DeepSeaSymbols.Type.ScatterItem)
                {
                    continue;
                }

                // Only the match branches below assign _lineNumber and items; a line without a
                // match is not added.
                winLine._symbolType = symbolType;
                if (item1._type == symbolType && item2._type == symbolType && item3._type == symbolType && item4._type == symbolType && item5._type == symbolType)
                {
                    winLine._lineNumber = i;
                    winLine._items.Add(item1);
                    winLine._items.Add(item2);
                    winLine._items.Add(item3);
                    winLine._items.Add(item4);
                    winLine._items.Add(item5);
                }
                else if (item1._type == symbolType && item2._type == symbolType && item3._type == symbolType && item4._type == symbolType)
                {
                    winLine._lineNumber = i;
                    winLine._items.Add(item1);
                    winLine._items.Add(item2);
                    winLine._items.Add(item3);
                    winLine._items.Add(item4);
                }
                else if (item1._type == symbolType && item2._type == symbolType && item3._type == symbolType)
                {
                    winLine._lineNumber = i;
                    winLine._items.Add(item1);
                    winLine._items.Add(item2);
                    winLine._items.Add(item3);
                }
                else if (item1._type == symbolType && item2._type == symbolType && symbolType == (int)DeepSeaSymbols.Type.ShellTresure)
                {
                    winLine._lineNumber = i;
                    winLine._items.Add(item1);
                    winLine._items.Add(item2);
                }

                if (winLine._items.Count > 0)
                {
                    _vyherneKombinacie.Add(winLine);
                }
            }
        }


        /// <summary>
        /// Counts scatters in the three visible rows of every reel, ignoring paylines. Two or more
        /// form a single combination whose _lineNumber is never set here. Three or more later
        /// trigger the bonus in CalculateWin.
        /// </summary>
        private void SpocitajScatters()
        {
            DeepSeaWinLineVo winLine = new DeepSeaWinLineVo();
            winLine._symbolType = (int)DeepSeaSymbols.Type.ScatterItem;
            foreach (ValecScript valecScript in Cylinders)
            {
                for (int i = 1; i < 3 + 1; i++)
                {
                    if (valecScript._valecItems[i]._type == (int)DeepSeaSymbols.Type.ScatterItem)
                    {
                        winLine._items.Add(valecScript._valecItems[i] as DeepSeaValecItemScript);
                    }
                }
            }

            if (winLine._items.Count >= 2)
            {
                _vyherneKombinacie.Add(winLine);
            }
        }


        /// <summary>
        /// Replaces each combination's multiplier with its pay-table value.
        /// </summary>
        private void FixAndRecountMultipliers()
        {
            foreach (DeepSeaWinLineVo winLine in _vyherneKombinacie)
            {
                CountBetMultiplierInWinline(winLine);
            }
        }

        /// <summary>
        /// Pay table by symbol and combination size. Counts with no entry pay 0, such as two of a
        /// LowItem, which SpocitajLines never produces. Scatters pay 2, 5, 20 or 30 for two to five
        /// scatters, and CalculateWin doubles these in a feature spin.
        /// </summary>
        void CountBetMultiplierInWinline(DeepSeaWinLineVo winline)
        {
            float multiplier = 0;
            switch (winline._symbolType)
            {
                case (int)DeepSeaSymbols.Type.LowItem1:
                case (int)DeepSeaSymbols.Type.LowItem2:
                case (int)DeepSeaSymbols.Type.LowItem3:
                    if (winline._items.Count == 3) multiplier = 0.5f;
                    if (winline._items.Count == 4) multiplier = 1;
                    if (winline._items.Count == 5) multiplier = 3;
                    break;
                case (int)DeepSeaSymbols.Type.MiddleItem1:
                case (int)DeepSeaSymbols.Type.MiddleItem2:
                    if (winline._items.Count == 3) multiplier = 0.5f;
                    if (winline._items.Count == 4) multiplier = 2;
                    if (winline._items.Count == 5) multiplier = 5;
                    break;
                case (int)DeepSeaSymbols.Type.MiddleItem3:
                    if (winline._items.Count == 3) multiplier = 1;
                    if (winline._items.Count == 4) multiplier = 3;
                    if (winline._items.Count == 5) multiplier = 10;
                    break;
                case (int)DeepSeaSymbols.Type.BigItem1:
                    if (winline._items.Count == 3) multiplier = 1;
                    if (winline._items.Count == 4) multiplier = 3;
                    if (winline._items.Count == 5) multiplier = 10;
                    break;
                case (int)DeepSeaSymbols.Type.Viper:
                    if (winline._items.Count == 3) multiplier = 2;
                    if (winline._items.Count == 4) multiplier = 5;
                    if (winline._items.Count == 5) multiplier = 15;
                    break;
                case (int)DeepSeaSymbols.Type.ShellTresure:
                    if (winline._items.Count == 2) multiplier = 1;
                    if (winline._items.Count == 3) multiplier = 3;
                    if (winline._items.Count == 4) multiplier = 10;
                    if (winline._items.Count == 5) multiplier = 20;
                    break;
                case (int)DeepSeaSymbols.Type.ScatterItem:
                    if (winline._items.Count == 2) multiplier = 2;
                    if (winline._items.Count == 3) multiplier = 5;
                    if (winline._items.Count == 4) multiplier = 20;
                    if (winline._items.Count == 5) multiplier = 30;
                    break;
            }
            winline._betWinMultiplier = multiplier;
        }


        /// <summary>
        /// Dims non-winning items, then schedules one AnimateWinLine per combination in a DOTween
        /// sequence starting at 0.2 s. Each slot lasts 1.8 s, with extra time for higher symbols
        /// (0.5 s for MiddleItem3, BigItem1 and Viper, 1 s for ShellTresure and for a scatter
        /// bonus) and a further 1.8 s in feature spins. Example for a regular spin with MiddleItem1
        /// then Viper: the first callback fires at 0.2 s, the second at 2.0 s, and the closing
        /// callback at 2.0 + 1.8 + 0.5 + 0.1 = 4.4 s.
        /// </summary>
        protected override void ShowWinCombinations()
        {
            HighlightWinItems();

            WinAnimationSequence = DOTween.Sequence();
            WinAnimationSequence.SetId(TweensId);

            float time = 0.2f;

            for (int i = 0; i < _vyherneKombinacie.Count; i++)
            {
                // Copied per iteration so that each callback animates its own combination.
                int lineOrder = i;

                // Duration handed to the win counter for this combination; higher symbols and
                // feature spins count up for longer.
                float animTime = 0.5f;

                if (_vyherneKombinacie[i]._symbolType == (int)DeepSeaSymbols.Type.MiddleItem3)
                {
                    animTime += 0.5f;
                }
                if (_vyherneKombinacie[i]._symbolType == (int)DeepSeaSymbols.Type.BigItem1)
                {
                    animTime += 0.5f;
                }
                if (_vyherneKombinacie[i]._symbolType == (int)DeepSeaSymbols.Type.Viper)
                {
                    animTime += 0.5f;
                }
                if (_vyherneKombinacie[i]._symbolType == (int)DeepSeaSymbols.Type.ShellTresure)
                {
                    animTime += 1f;
                }

                if (IsFeatureSpin)
                {
                    animTime += 2;
                    WinAnimationSequence.InsertCallback(time, () => AnimateWinLine(lineOrder, animTime));
                    time += 1.8f;
                }
                else
                {
                    WinAnimationSequence.InsertCallback(time, () => AnimateWinLine(lineOrder, animTime));
                }

                time += 1.8f;
                if (_vyherneKombinacie[i]._symbolType == (int)DeepSeaSymbols.Type.ScatterItem)
                {
                    if (_vyherneKombinacie[i]._items.Count >= 3)
                    {
                        time += 1f;
                    }
                }
                if (_vyherneKombinacie[i]._symbolType == (int)DeepSeaSymbols.Type.MiddleItem3)
                {
                    time += 0.5f;
                }
                if (_vyherneKombinacie[i]._symbolType == (int)DeepSeaSymbols.Type.BigItem1)
                {
                    time += 0.5f;
                }
                if (_vyherneKombinacie[i]._symbolType == (int)DeepSeaSymbols.Type.Viper)
                {
                    time += 0.5f;
                }
                if (_vyherneKombinacie[i]._symbolType == (int)DeepSeaSymbols.Type.ShellTresure)
                {
                    time += 1f;
                }
            }

            time += 0.1f;
            // The closing step chooses the flow. A scatter bonus opens the free-spin start panel,
            // the last feature spin shows the final win window with CurrentWin, and anything else
            // completes the playback.
            if (_padolScatterBonus)
            {
                WinAnimationSequence.InsertCallback(time, () => ClearWinlines());
                WinAnimationSequence.InsertCallback(time, DeepSeaFgWindowScript.ShowPanelStart);
            }
            else if (IsFeatureSpin && _featureSpins == 0)
            {
                time += 0.2f;
                WinAnimationSequence.InsertCallback(time, () => DeepSeaFgWindowScript.ShowFinalWinWindow(CurrentWin));
            }
            else
            {
                WinAnimationSequence.InsertCallback(time, () => ShowWinCombinationsComplete());
            }
        }


        void HighlightWinItems()
        {
            // With no combinations nothing is dimmed. Otherwise every item is dimmed first and
            // those in any combination are then undimmed.
            if (_vyherneKombinacie.Count <= 0)
            {
                return;
            }

            foreach (ValecScript cylinder in Cylinders)
            {
                foreach (IValecItemScript valecItem in cylinder._valecItems)
                {
                    valecItem.Item.GetComponent<DeepSeaValecItemScript>().SetIsDisabled(true);
                }
            }

            for (int i = 0; i < _vyherneKombinacie.Count; i++)
            {
                foreach (DeepSeaValecItemScript item in _vyherneKombinacie[i]._items)
                {
                    item.SetIsDisabled(false);
                }
            }
        }


        /// <summary>
        /// Shows one combination. It clears the previous one and animates the items in the line
        /// colour, or yellow when the combination has no line number, as with scatters. For
        /// paylines it draws a 6-wide polyline through the five reel positions, extended half an
        /// item beyond each end. While counting, it adds this combination's payout to CurrentWin
        /// with the same formula CalculateWin uses, so the counter grows by one combination per
        /// callback.
        /// </summary>
        void AnimateWinLine(int lineOrder, float animTime = 0.4f)
        {
            ClearWinlines();

            DeepSeaWinLineVo winLine = _vyherneKombinacie[lineOrder];

            // Every combination from the scorers has at least two items, so this always animates
            // them.
            if (winLine._items.Count > 1)
            {
                for (int i = 0; i < winLine._items.Count; i++)
                {
                    Color lineColor = Color.yellow;
                    if (winLine._lineNumber >= 0)
                    {
                        lineColor = Lines[winLine._lineNumber].Color;
                    }
                    winLine._items[i].Animate(winLine._symbolType, i, winLine._items.Count, lineColor, lineOrder, winLine._lineNumber, IsFeatureSpin);
                }
            }

            if (winLine._symbolType != (int)DeepSeaSymbols.Type.ScatterItem)
            {
                List<Vector3> points = new List<Vector3>();
                Vector3 item1 = Valec1._valecItems[Lines[winLine._lineNumber].Path[0] + 1].Item.transform.position;
                Vector3 item2 = Valec2._valecItems[Lines[winLine._lineNumber].Path[1] + 1].Item.transform.position;
                Vector3 item3 = Valec3._valecItems[Lines[winLine._lineNumber].Path[2] + 1].Item.transform.position;
                Vector3 item4 = Valec4._valecItems[Lines[winLine._lineNumber].Path[3] + 1].Item.transform.position;
                Vector3 item5 = Valec5._valecItems[Lines[winLine._lineNumber].Path[4] + 1].Item.transform.position;
                // The half-width offset is in canvas units, so it is scaled by the canvas scale to
                // match world positions.
                Vector3 leftPoint = item1 + Vector3.Scale(new Vector3(-_itemWidth / 2, 0, 0), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY, 0));
                Vector3 rightPoint = item5 + Vector3.Scale(new Vector3(_itemWidth / 2, 0, 0), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY, 0));
                points.Add(leftPoint);
                points.Add(item1);
                points.Add(item2);
                points.Add(item3);
                points.Add(item4);
                points.Add(item5);
                points.Add(rightPoint);
                HighlightLine.AddLine(points, Lines[winLine._lineNumber].Color, 6);
            }

            if (IsCountingWin)
            {
                if (IsFeatureSpin)
                {
                    CurrentWin += (long)(Bet * (double)(decimal)winLine._betWinMultiplier * FEATURE_GAME_MULTIPLIER);
                }
                else
                {
                    CurrentWin += (long)(Bet * (double)(decimal)winLine._betWinMultiplier);
                }

                ListaBot.RefreshWin(withAnimation: true, timeAnim: animTime);

                // lineOrder and the combination count tell the win animation how far playback has
                // progressed.
                if (TotalWinMultiplier > 0f)
                {
                    ListaBot.AnimationWinPlay(lineOrder, _vyherneKombinacie.Count, TotalWinMultiplier);
                }
            }
        }


        protected override bool TryShowLevelUp()
        {
            // Level-up popups wait until no free spins remain.
            if (_featureSpins > 0)
            {
                return false;
            }

            return base.TryShowLevelUp();
        }


        /// <summary>
        /// Closes a spin's playback, whether it ran to the end or was killed. It stops the win
        /// animation, runs the after-spin actions, clears the counting state and restores all
        /// items. Auto spin continues only when the sequence ended normally.
        /// </summary>
        protected override void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false)
        {
            base.ShowWinCombinationsComplete(winAnimationSequenceWasKilled);
            WinAnimationSequence = null;

            ListaBot.AnimationWinStop();

            // The first flag is true for feature spins and scatter bonuses; the second only on the
            // last feature spin.
            AfterEverySpinActions(IsFeatureSpin || _padolScatterBonus, IsFeatureSpin && !(_featureSpins > 0), winAnimationSequenceWasKilled);

            // A regular win gets the risk offer only when no win popup is pending. After the last
            // feature spin, any positive CurrentWin qualifies.
            if ((TotalWin > 0 && IsFeatureSpin == false && _featureSpins <= 0 && WinPopupType == null) || (CurrentWin > 0 && IsFeatureSpin && _featureSpins <= 0))
            {
                ListaBot.RiskButton.SetActiveRiskButton(true);
                SoundManager.PlaySFX(ListaBot.RiskButton.gameObject, SoundModel.Instance.SlotRiskGame.CollectOrGamble, true);
                ListaBot.RiskButton.CanBlink = true;
            }
            IsCountingWin = false;

            RefreshTimeScale(false);
            RefreshButtons();
            // Runs after IsCountingWin is cleared, so every item ends up undimmed.
            ZobrazVyherneKombinacieFinalClear();

            if (IsAutoSpin && !winAnimationSequenceWasKilled)
            {
                SpinButtonClick();
            }
        }


        /// <summary>
        /// Removes the line graphics and sets all five items of each reel, including those outside
        /// rows 1-3, to the dimmed state given by IsCountingWin.
        /// </summary>
        private void ZobrazVyherneKombinacieFinalClear()
        {
            ClearWinlines();
            foreach (ValecScript cylinder in Cylinders)
            {
                for (int l = 0; l < 5; l++)
                {
                    DeepSeaValecItemScript item2 = cylinder._valecItems[l].Item.GetComponent<DeepSeaValecItemScript>();
                    item2.SetIsDisabled(IsCountingWin);
                }
            }
        }


        /// <summary>
        /// Stops the item animations of all current combinations and removes every drawn line.
        /// AnimateWinLine calls it first, so only one combination shows at a time.
        /// </summary>
        void ClearWinlines()
        {
            foreach (DeepSeaWinLineVo winLine in _vyherneKombinacie)
            {
                foreach (DeepSeaValecItemScript item in winLine._items)
                {
                    item.StopAnimation();
                }
            }
            HighlightLine.ClearLines();
        }


        /// <summary>
        /// Starts the feature game and adds ten spins; += keeps any spins still left. The risk
        /// button is hidden before playback completes.
        /// </summary>
        public void ShowPanelStartBonusGameComplete()
        {
            OnFeatureGameStart();
            _featureSpins += 10;
            FreeSpinScript.SetSpins(_featureSpins);
            FreeSpinScript.Show();
           
            ListaBot.RiskButton.SetActiveRiskButton(false);

            ShowWinCombinationsComplete();
        }

        /// <summary>
        /// Ends the feature game. A positive CurrentWin becomes a collectable win, with the spin
        /// button in collect state unless auto spin is on. The spin counter is hidden in every case
        /// before playback completes.
        /// </summary>
        public void ShowPanelEndBonusGameComplete()
        {
            if (CurrentWin > 0)
            {
                IsWin = true;
                if (!IsAutoSpin)
                {
                    ListaBot.SpinButtonScript.SetState(SpinButtonState.Collect);
                }
               
                ListaBot.RiskButton.SetActiveRiskButton(true);
            }

            FreeSpinScript.Hide();
            ShowWinCombinationsComplete();
        }


        //---------- DEBUG FUNCTIONS
        [EditorAtributes.ShowAsButton]
        public void VygenerujPocet()
        {
            // Generates GeneratorPocet random boards, each built in generator mode and passed to
            // PridajDoZoznamuVyhier, then sorts the level's prototypes by bet multiplier.
            for (int vygeneruj = 0; vygeneruj < GeneratorPocet; vygeneruj++)
            {
                NaplnValceDebug();
                InitValce(true);
                PridajDoZoznamuVyhier();
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier(new string[] { "Levels/DeepSea" });

        }

        [EditorAtributes.ShowAsButton]
        public void VygenerujNahodnuVyhru()
        {
            // Builds one random board in generator mode, then scores and logs it without storing
            // it.
            NaplnValceDebug();
            InitValce(true);
            LogniInformacieOVyhre();
        }


        [EditorAtributes.ShowAsButton]
        public void LogniInformacieOVyhre()
        {
            // Scores the current reels like the first steps of CalculateWin, but leaves TotalWin,
            // flags and animations untouched, then logs the prototype built from them. A null
            // prototype means a scatter combination appeared together with another combination.
            _vyherneKombinacie = new List<DeepSeaWinLineVo>();

            SpocitajLines();
            SpocitajScatters();
            FixAndRecountMultipliers();
            WinPrototypeVo proto = VygenerujPrototype();

            if (proto != null && !proto.IsNullOrDestroyed())
            {
                Debug.Log("IsWin:" + proto.IsWin + " BetWinMultiplier:" + proto.BetWinMultiplier);
            }
            else
            {
                Debug.Log("nevhodny prototyp na vyhru");
            }
        }
        [EditorAtributes.ShowAsButton]

        public void PridajDoZoznamuVyhier()
        {
        }

        [EditorAtributes.ShowAsButton]
        public void ZobrazVyhruNaIndexe()
        {

            // Replaces the random visible rows with the stored win prototype at ZobrazVyhruIndex,
            // then scores and logs it. An index past the list leaves the random board.
            NaplnValceDebug(ZobrazVyhruIndex);
            InitValce(true);
            LogniInformacieOVyhre();
        }

        [EditorAtributes.ShowAsButton]
        public void ZobrazVyhruNaIndexeNEXT()
        {

            // Steps forward, wrapping to 0 after the last stored win prototype.
            ZobrazVyhruIndex++;
            var winArray = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;

            if (ZobrazVyhruIndex >= winArray.Count)
                ZobrazVyhruIndex = 0;

            ZobrazVyhruNaIndexe();
        }

        [EditorAtributes.ShowAsButton]
        public void ZobrazVyhruNaIndexePREW()
        {
            // Steps back, wrapping below 0 to the last stored win prototype.
            ZobrazVyhruIndex--;
            if (ZobrazVyhruIndex < 0)
            {
                var winArray = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
                ZobrazVyhruIndex = winArray.Count - 1;
            }


            ZobrazVyhruNaIndexe();
        }

        [EditorAtributes.ShowAsButton]
        public void GenerujPoVyhernychLiniach()
        {
            // For every non-scatter symbol, every payline and every length from 2 to 5, places the
            // symbol on that line's first reels of a random board, giving symbols × lines × 4
            // boards. Each write goes to strip index Path + 1, the same offset SpocitajLines uses.
            for (int symbol = (int)DeepSeaSymbols.Type.Empty + 1; symbol < (int)DeepSeaSymbols.Type.ScatterItem; symbol++)
            {
                for (int lineNumber = 0; lineNumber < Lines.Count; lineNumber++)
                {
                    for (int lineComponensNum = 2; lineComponensNum <= 5; lineComponensNum++)
                    {
                        NaplnValceDebug();
                        for (int valecNumber = 0; valecNumber < lineComponensNum; valecNumber++)
                        {
                            Cylinders[valecNumber]._rotateItemsTypes[Lines[lineNumber].Path[valecNumber] + 1] = symbol;
                        }
                        InitValce(true);
                        PridajDoZoznamuVyhier();
                    }
                }
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier(new string[] { "Levels/DeepSea" });
        }

        /// <summary>
        /// Reel orderings built by YoloCombinations and read by the bulk generators.
        /// </summary>
        private List<List<int>> _combinations;

        [EditorAtributes.ShowAsButton]
        public void GenerujPoStlpcoch()
        {
            // For every non-scatter symbol and every reel combination, fills all three visible
            // rows of each listed reel with the symbol. The nested col and len loops write indices
            // 1 to 3, some of them more than once. The order within a combination does not change
            // the resulting board.
            YoloCombinations();

            for (int symbol = (int)DeepSeaSymbols.Type.Empty + 1; symbol < (int)DeepSeaSymbols.Type.ScatterItem; symbol++)
            {

                for (int r = 0; r < _combinations.Count; r++)
                {
                    NaplnValceDebug();
                    for (int valecC = 0; valecC < _combinations[r].Count; valecC++)
                    {
                        for (int col = 1; col < 3 + 1; col++)
                        {
                            for (int len = 1; len <= col; len++)
                            {

                                Cylinders[_combinations[r][valecC] - 1]._rotateItemsTypes[len] = symbol;
                            }
                        }
                    }
                    InitValce(true);
                    PridajDoZoznamuVyhier();
                }

            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier(new string[] { "Levels/DeepSea" });
        }

        /// <summary>
        /// Lists every ordered sequence of distinct reel numbers 1 to 5 with length 1 to 5: 5 + 20
        /// + 60 + 120 + 120 = 325 entries. Longer sequences are added before the shorter prefix
        /// they extend, so {1,2,3,4,5} comes before {1,2,3,4}.
        /// </summary>
        private void YoloCombinations()
        {
            _combinations = new List<List<int>>();
            for (int i = 1; i <= 5; i++)
            {
                for (int j = 1; j <= 5; j++)
                {
                    if (j == i) continue;
                    for (int k = 1; k <= 5; k++)
                    {
                        if (k == i || k == j) continue;
                        for (int l = 1; l <= 5; l++)
                        {
                            if (l == i || l == j || l == k) continue;
                            for (int m = 1; m <= 5; m++)
                            {
                                if (m == i || m == j || m == k || m == l) continue;
                                _combinations.Add(new List<int>() { i,j,k,l,m });
                            }
                            _combinations.Add(new List<int>() { i, j, k, l });
                        }
                        _combinations.Add(new List<int>() { i, j, k });
                    }
                    _combinations.Add(new List<int>() { i, j});
                }
                _combinations.Add(new List<int>() {i});
            }
        }



        /// <summary>
        /// Builds five-symbol strips per reel with a 90% change chance. When indexVyhry is at least
        /// 0, it copies a stored win or lose prototype into indices 1 to 3 of each reel, in
        /// Cylinders order. That is the layout VygenerujPrototype reads back. A prototype that is
        /// null, short or out of range leaves the random board.
        /// </summary>
        private void NaplnValceDebug(int indexVyhry = -1,bool isWin = true)
        {
            int regularItemCount = 5;

            int affectedItems = 90;      // pravdepodobnostZmeny

            List<int> randomItems = new List<int>();
            // Seeding with a non-scatter means the first symbol's 10% repeat case cannot copy a
            // scatter left over from earlier calls.
            _prewRandomType = GetRandomTypeNonScatter();

            //Valec 1
            for (int i = 0; i < regularItemCount; i++)
            {
                randomItems.Add(GetRandomSelectedType(randomItems, affectedItems, includeScatter: true));
            }

            Valec1._rotateItemsTypes = randomItems;

            //Valec 2
            randomItems = new List<int>();
            for (int i = 0; i < regularItemCount; i++)
            {
                randomItems.Add(GetRandomSelectedType(randomItems, affectedItems, includeScatter: true));
            }

            Valec2._rotateItemsTypes = randomItems;

            //Valec 3
            randomItems = new List<int>();
            for (int i = 0; i < regularItemCount; i++)
            {
                randomItems.Add(GetRandomSelectedType(randomItems, affectedItems, includeScatter: true));
            }

            Valec3._rotateItemsTypes = randomItems;

            //Valec 4
            randomItems = new List<int>();
            for (int i = 0; i < regularItemCount; i++)
            {
                randomItems.Add(GetRandomSelectedType(randomItems, affectedItems, includeScatter: true));
            }

            Valec4._rotateItemsTypes = randomItems;

            //Valec 5
            randomItems = new List<int>();
            for (int i = 0; i < regularItemCount; i++)
            {
                randomItems.Add(GetRandomSelectedType(randomItems, affectedItems, includeScatter: true));
            }
            Valec5._rotateItemsTypes = randomItems;

            if (indexVyhry >= 0)
            {

                List<WinPrototypeVo> winProto;

                if (isWin)
                {
                    winProto = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
                }
                else
                {
                    winProto = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
                }
                if (indexVyhry < winProto.Count)
                {
                    var win = winProto[indexVyhry];

                    if (win != null && win.SymbolTypes.Count >= 15)
                    {
                        int symbolIndex = 0;
                        foreach (ValecScript cylinder in Cylinders)
                        {
                            // i from 1 to 3 covers the visible rows of the five-item strip.
                            for (int i = 1; i < regularItemCount - 1; i++)
                            {
                                cylinder._rotateItemsTypes[i] = win.SymbolTypes[symbolIndex];
                                symbolIndex ++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Low-symbol variant with a 40% change chance, so strips hold long runs of the same low
        /// symbol.
        /// </summary>
        private void NaplnValceDebugLow()
        {
            int regularItemCount = 5;

            int affectedItems = 40;      // pravdepodobnostZmeny

            List<int> randomItems = new List<int>();
            _prewRandomType = GetRandomLowType();
            //Valec 1
            for (int i = 0; i < regularItemCount; i++)
            {
                randomItems.Add(GetRandomSelectedLowType(randomItems, affectedItems));
            }
            Valec1._rotateItemsTypes = randomItems;

            //Valec 2
            randomItems = new List<int>();
            for (int i = 0; i < regularItemCount; i++)
            {
                randomItems.Add(GetRandomSelectedLowType(randomItems, affectedItems));
            }
            Valec2._rotateItemsTypes = randomItems;

            //Valec 3
            randomItems = new List<int>();
            for (int i = 0; i < regularItemCount; i++)
            {
                randomItems.Add(GetRandomSelectedLowType(randomItems, affectedItems));
            }
            Valec3._rotateItemsTypes = randomItems;

            //Valec 4
            randomItems = new List<int>();
            for (int i = 0; i < regularItemCount; i++)
            {
                randomItems.Add(GetRandomSelectedLowType(randomItems, affectedItems));
            }
            Valec4._rotateItemsTypes = randomItems;

            //Valec 5
            randomItems = new List<int>();
            for (int i = 0; i < regularItemCount; i++)
            {
                randomItems.Add(GetRandomSelectedLowType(randomItems, affectedItems));
            }
            Valec5._rotateItemsTypes = randomItems;
        }

        [EditorAtributes.ShowAsButton]
        public void GenerateYOLOEverything()
        {
            // For symbols 1 to 9 and each reel combination, sets a random 0 to 3 of the visible
            // rows of each listed reel to the symbol. The rows are picked by shuffling {1, 2, 3}.
            // The i < 3 check always holds, since amountRow is at most 3.
            YoloCombinations();

            List<int> regularItems = new List<int>() { 1, 2, 3 };
            for (int symbol = 1; symbol <= 9; symbol++)
            {
                for (int r = 0; r < _combinations.Count; r++)
                {
                    NaplnValceDebug();

                    for (int valecC = 0; valecC < _combinations[r].Count; valecC++)
                    {
                        int amountRow = UnityEngine.Random.Range(0, 4);
                        Randomizer.ShuffleList<int>(regularItems);
                        for (int i = 0; i < amountRow; i++)
                        {
                            if (i < 3)
                                Cylinders[_combinations[r][valecC] - 1]._rotateItemsTypes[regularItems[i]] = symbol;
                        }
                    }
                    InitValce(true);
                    PridajDoZoznamuVyhier();
                }
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier(new string[] { "Levels/DeepSea" });

        }
        [EditorAtributes.ShowAsButton]
        public void GenerateYOLOEverything2Farby()
        {
            // Like GenerateYOLOEverything, with a second symbol, drug, drawn from 1 to 9 per
            // board. For each reel, up to two rows take drug, counted from the end of the shuffled
            // list. With amountRow 3, shuffled positions 2 and 1 are overwritten; with 2, only
            // position 2; with 1 or 0, none. These writes can replace rows just set to symbol.
            YoloCombinations();

            List<int> regularItems = new List<int>() { 1, 2, 3 };

            for (int symbol = 1; symbol <= 9; symbol++)
            {
                for (int r = 0; r < _combinations.Count; r++)
                {
                    NaplnValceDebug();
                    int drug = UnityEngine.Random.Range(1, 10);
                    for (int valecC = 0; valecC < _combinations[r].Count; valecC++)
                    {
                        int amountRow = UnityEngine.Random.Range(0, 4);
                        Randomizer.ShuffleList<int>(regularItems);
                        for (int i = 0; i < amountRow; i++)
                        {
                            if (i < 3)
                                Cylinders[_combinations[r][valecC] - 1]._rotateItemsTypes[regularItems[i]] = symbol;
                        }

                         amountRow = UnityEngine.Random.Range(0, 4);
                        
                        for (int i = 0; i < amountRow; i++)
                        {
                            if (i > 0)
                                Cylinders[_combinations[r][valecC] - 1]._rotateItemsTypes[regularItems[regularItems.Count-i]] = drug;
                        }


                        // Here InitValce and PridajDoZoznamuVyhier run once per listed reel rather
                        // than once per board.
                        InitValce(true);
                        PridajDoZoznamuVyhier();
                    }
                }
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier(new string[] { "Levels/DeepSea" });


        }

        /// <summary>
        /// Feature-spin payout factor used by CalculateWin and AnimateWinLine; a 3× line pays 6×
        /// the bet.
        /// </summary>
        private const float FEATURE_GAME_MULTIPLIER = 2f;

        /// <summary>
        /// Turns the scored grid into a prototype whose BetWinMultiplier is the sum of all
        /// combinations. A scatter combination must stand alone, otherwise the board is rejected
        /// with null. Alone, it sets FREE_SPINS to 1 and encodes 3, 4 or 5+ scatters as -1, -2 or
        /// -3, while two scatters keep their paid 2. SymbolTypes then gets items 1 to Count - 2 of
        /// each reel; with five items that is the 15 visible symbols column by column, as
        /// ProcessWin expects.
        /// </summary>
        private WinPrototypeVo VygenerujPrototype()
        {
            WinPrototypeVo proto = new WinPrototypeVo();

            foreach (DeepSeaWinLineVo winLine in _vyherneKombinacie)
            {
                proto.BetWinMultiplier += winLine._betWinMultiplier;

                if (winLine._symbolType == (int)DeepSeaSymbols.Type.ScatterItem && winLine._items.Count >= 2)
                {
                    //scattery nemozu byt
                    if (_vyherneKombinacie.Count > 1)
                    {
                        return null;
                    }

                    proto.SetParameter(WinPrototypes.REGULAR_GAME_MODS.FREE_SPINS, 1);

                    if (winLine._items.Count == 3) proto.BetWinMultiplier = -1;
                    if (winLine._items.Count == 4) proto.BetWinMultiplier = -2;
                    if (winLine._items.Count >= 5) proto.BetWinMultiplier = -3;
                }
            }

            for (int valecIndex = 0; valecIndex < Cylinders.Count; valecIndex++)
            {
                for (int iteIndex = 1; iteIndex < Cylinders[valecIndex]._valecItems.Count - 1; iteIndex++)
                {
                    proto.SymbolTypes.Add(Cylinders[valecIndex]._valecItems[iteIndex]._type);
                }
            }

            return proto;
        }
    }
}
