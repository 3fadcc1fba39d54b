/*
 * Runs a three-reel, three-row slot level in which symbol type 9 does not pay but starts a
 * separate mini-game against a devil with hit points and a jackpot. For each spin, ProcessWin
 * fills the reel strips at random and lands the reels on a prototype picked by BrainScript, by
 * debug overrides or by spin-index rules. Spin then stops the reels one after another, adding
 * suspense delays when 9s show. When the third reel finishes, CalculateWin scores three-of-a-kind
 * lines and any three or more visible 9s. ShowWinCombinations animates each combination in turn
 * while adding up the win; on completion a scored 9 combination saves a flag and the bet to the
 * profile and opens DevilPlayView. DevilGameComplete either lowers the devil's HP, with KillDevil
 * resetting the devil state at zero, or reports the loss; the remaining editor buttons build reel
 * layouts, browse stored prototypes and simulate thousands of spins against the profile currency.
 */
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.levleUpPopup;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.simulator;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.devil
{
    /// <summary>
    /// Overrides the LevelEngine hooks for init, spin, outcome choice, scoring and win display, and
    /// keeps the three reels in Cylinders for code that walks every reel.
    /// </summary>
    public class DevilEngine : LevelEngine
    {
        /// <summary>
        /// First reel; its three visible symbols correspond to prototype SymbolTypes 0–2, Valec2 to
        /// 3–5 and Valec3 to 6–8, as ProcessWin splits them.
        /// </summary>
        public ValecScript Valec1;

        public ValecScript Valec2;

        public ValecScript Valec3;

        /// <summary>
        /// Combinations found by the latest evaluation, replaced by a new list in CalculateWin and
        /// LogniInformacieOVyhre. Line entries carry their index in Lines; the scattered-9 entry
        /// carries -1.
        /// </summary>
        public List<DevilWinLineVo> _vyherneKombinacie = new List<DevilWinLineVo>();

        /// <summary>
        /// AnimateWinLine extends the drawn line by half of this width (105) beyond the outer
        /// items.
        /// </summary>
        private const int _itemWidth = 210;

        /// <summary>
        /// Same value InitValce passes as the item height.
        /// </summary>
        private const int _itemHeight = 122;

        /// <summary>
        /// Same length as each suspense delay Spin adds before a later reel stops.
        /// </summary>
        private const float RESPIN_TIME = 2f;

        /// <summary>
        /// Set by CountBetMultiplierInWinline when a 9 combination is scored, and cleared at the
        /// start of SpocitajDevilov and in DevilGameComplete. While it is set, the level-up and
        /// piggy-bank popups are suppressed and ShowWinCombinationsComplete opens the mini-game.
        /// </summary>
        public bool _padolDevilSymbol;

        public DevilJackpotComponentScript DevilJackpotComponent;

        public LifeComponentScript DevilLifeComponent;

        public DevilCharacterAnimation DevilCharacterAnimation;

        public Button DevilButton;

        /// <summary>
        /// Index into the current slot's WinPrototypes list, used by the browsing buttons; it wraps
        /// at both ends.
        /// </summary>
        public int ZobrazVyhruIndex;

        /// <summary>
        /// Last symbol returned by GetRandomSelectedType. It is the value kept when no new draw
        /// happens, and it carries over between reels and between calls.
        /// </summary>
        private int _prewRandomType = 1;

        /// <summary>
        /// Iteration count for VygenerujPocet and VygenerujDvojice.
        /// </summary>
        public int GeneratorPocet = 1;

        public override void Init()
        {
            // Cylinders is filled before base.Init so that any code reached from it that walks
            // Cylinders, such as the listener loop in InitValce, sees all three reels.
            Cylinders = new List<ValecScript> ()
            {
                Valec1,
                Valec2,
                Valec3
            };
            base.Init();
            DevilJackpotComponent.Init();
            DevilLifeComponent.Init();
            DevilLifeComponent.RefreshLife(UserModel.Instance.UserProfileVo.DevilHPCurrent, true, true);
            // The check is deferred by 0.1 s. If the profile says a mini-game was left open, its
            // screen is reopened in load mode and Bet is restored to the bet saved when it began,
            // so DevilGameComplete reports that stake.
            CallBackManager.Instance.AddCallBack(0.1f, delegate
            {
                if (UserModel.Instance.UserProfileVo.DevilBankrotMiniGame)
                {
                    ScreenHolder.Instance.ShowScreen(delegate (DevilPlayView popup)
                    {
                        popup.SetParams(loadGame: true);
                    });
                    Bet = UserModel.Instance.UserProfileVo.DevilBankrotBet;
                }
            });
            DevilJackpotComponent._DevilCharacterAnimation.HideFinalFlare();
            DevilCharacterAnimation.DevilFace.gameObject.SetActive(true);
            ListaTopScript.Instace.SetSkinNone();
            // Opens automatically only on the first open of this session, and only while
            // OpenGameOnceInSession is at most 3; DevilButton opens the same popup at any time.
            if (ProfileHelper.GetSlotsStats("SlotDefDevil").OpenGameOnceInSession <= 3 && ProfileHelper.GetSessionOpens("SlotDefDevil") == 1)
            {
                CallBackManager.Instance.AddCallBack(0.01f, OpenInfoPopUp);
            }
            DevilButton.onClick.AddListener(OpenInfoPopUp);
            SoundManager.Play(SoundModel.Instance.Soundtrack.SoundtrackDevil, loop: true, 1.5f);
        }

        private void OpenInfoPopUp()
        {
            ScreenHolder.Instance.ShowScreen<EnterToDevilView>();
        }

        /// <summary>
        /// One button with four meanings, tested in this order: speed up the win count (only after
        /// 0.21 s of its sequence), speed up reels that are still spinning, replay the win
        /// animation after counting ended with IsWin set, or start a new spin.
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
                if (WinAnimationSequence != null && (float)WinAnimationSequence.Elapsed(includeLoops: true) >= 0.21f)
                {
                    RefreshTimeScale(true);
                }
            }
            else if (IsSpinning)
            {
                // Once the sequence has run its full length, every stop callback has already
                // fired, so there is nothing left to speed up.
                if (SpinSequence.Elapsed(includeLoops: true) < SpinSequence.Duration(includeLoops: true))
                {
                    RefreshTimeScale(true);
                }
            }
            else if (IsWin)
            {
                ListaBot.ShowWinAnimation();
            }
            else
            {
                Spin();
            }
        }

        public override bool Spin()
        {
            if (!base.Spin())
            {
                return false;
            }
            // Runs only after base.Spin accepted the spin, so a refused spin is never reported to
            // the jackpot component.
            DevilJackpotComponent.ReportSpin(Bet);
            RefreshButtons();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.SpinButton);
            // All three reels start together at speed 14; SpinValecBeforeComplete may raise Valec2
            // or Valec3 by one for the suspense phase.
            int speed = 14;
            Valec1.Rotate(speed);
            Valec2.Rotate(speed);
            Valec3.Rotate(speed);
            float beginTime = 0f;
            SpinSequence = DOTween.Sequence();
            SpinSequence.SetId(TweensId);
            // Reel 1 stops at 0.6 s, and each later reel stops 0.2 s after the previous one, plus
            // 2 s per suspense step. With no 9 on the first two reels, the stops fall at 0.6, 0.8
            // and 1.0 s. One 9 on reel 1 moves reel 2 to 2.8 s and reel 3 to 3.0 s, and a second 9
            // on reel 2 moves reel 3 to 5.0 s.
            beginTime += 0.6f;
            SpinSequence.InsertCallback(beginTime, delegate
            {
                Valec1.Stop();
            });
            // Each reel's before-complete callback fires 0.2 s after its Stop call; without a
            // delay, this is the same moment the next reel's Stop fires.
            SpinSequence.InsertCallback(beginTime + 0.2f, delegate
            {
                SpinValecBeforeComplete(Valec1);
            });
            beginTime += 0.2f;
            // This reads LastPrototype, so it must already hold this spin's landing symbols;
            // ProcessWin assigns it when it lands a usable prototype.
            if (LastPrototype.SymbolTypes.GetRange(0, 3).Count((int x) => x == 9) >= 1)
            {
                beginTime += 2f;
            }
            SpinSequence.InsertCallback(beginTime, delegate
            {
                Valec2.Stop();
            });
            SpinSequence.InsertCallback(beginTime + 0.2f, delegate
            {
                SpinValecBeforeComplete(Valec2);
            });
            beginTime += 0.2f;
            // Counts 9s over the first two reels (indices 0–5). Two or more delay reel 3, matching
            // the check in SpinValecBeforeComplete that plays the laugh and speeds up Valec3.
            if (LastPrototype.SymbolTypes.GetRange(0, 6).Count((int x) => x == 9) >= 2)
            {
                beginTime += 2f;
            }
            SpinSequence.InsertCallback(beginTime, delegate
            {
                Valec3.Stop();
            });
            SpinSequence.InsertCallback(beginTime + 0.2f, delegate
            {
                SpinValecBeforeComplete(Valec3);
            });
            return true;
        }

        /// <summary>
        /// Reacts to the reel just stopped. It plays a landing sound if that reel's own three
        /// symbols include a 9. For reels 1 and 2, it also plays a laugh and speeds up the next
        /// reel by one under the same 9-count thresholds that made Spin lengthen that reel's wait.
        /// </summary>
        private void SpinValecBeforeComplete(ValecScript valec)
        {
            if (valec == Valec1)
            {
                if (LastPrototype.SymbolTypes[0] == 9 || LastPrototype.SymbolTypes[1] == 9 || LastPrototype.SymbolTypes[2] == 9)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotHell.PadolJoker);
                }
                if (LastPrototype.SymbolTypes.GetRange(0, 3).Count((int x) => x == 9) >= 1)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotHell.DevilHoHoHo);
                    Valec2._speed++;
                }
            }
            if (valec == Valec2)
            {
                if (LastPrototype.SymbolTypes[3] == 9 || LastPrototype.SymbolTypes[4] == 9 || LastPrototype.SymbolTypes[5] == 9)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotHell.PadolJoker);
                }
                if (LastPrototype.SymbolTypes.GetRange(0, 6).Count((int x) => x == 9) >= 2)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotHell.DevilHoHoHo);
                    Valec3._speed++;
                }
            }
            if (valec == Valec3 && (LastPrototype.SymbolTypes[6] == 9 || LastPrototype.SymbolTypes[7] == 9 || LastPrototype.SymbolTypes[8] == 9))
            {
                SoundManager.PlaySFX(SoundModel.Instance.SlotHell.PadolJoker);
            }
        }

        /// <summary>
        /// Receives every reel's SignalRotationFinished, but only the third reel finishes the spin;
        /// Spin always stops Valec3 last.
        /// </summary>
        private void SpinValecSequenceComplete(ValecScript valec)
        {
            OnValecSpinComplete(valec);
            if (valec == Valec3)
            {
                OnSpinComplete();
            }
        }

        /// <summary>
        /// The time scale is reset before scoring. IsSpinning turns false only after CalculateWin,
        /// so RefreshButtons sees the new IsWin and IsCountingWin state.
        /// </summary>
        private void OnSpinComplete()
        {
            RefreshTimeScale(false);
            CalculateWin();
            IsSpinning = false;
            RefreshButtons();
        }

        protected override void InitValce(bool isGeneratorMode = false)
        {
            // Arguments are the item prefab path, the item height of 122, three visible items and
            // no clipping bar; generator mode is passed through.
            Valec1.Init("ValecItems/DevilValecItem", 122, 3, showClipingBar: false, isGeneratorMode);
            Valec2.Init("ValecItems/DevilValecItem", 122, 3, showClipingBar: false, isGeneratorMode);
            Valec3.Init("ValecItems/DevilValecItem", 122, 3, showClipingBar: false, isGeneratorMode);
            foreach (ValecScript cylinder in Cylinders)
            {
                cylinder.SignalRotationFinished.AddListener(SpinValecSequenceComplete);
                cylinder.SignalValecItemClick.AddListener(SignalValecItemClick);
            }
        }

        /// <summary>
        /// Clicking an item steps its symbol to the next one given by DevilSymbols, which changes
        /// what the next evaluation reads.
        /// </summary>
        private void SignalValecItemClick(IValecItemScript valecItem)
        {
            int newType = DevilSymbols.GetNextSymbol(valecItem._type);
            valecItem.SetType(newType);
        }

        /// <summary>
        /// Builds a fresh 40-symbol rotation strip for each reel and three random landing symbols
        /// per reel, all through GetRandomSelectedType with a 90% chance of a new draw. As a
        /// result, each strip and each landing set holds at most one 9. ProcessWin overwrites the
        /// landing symbols when it has a usable prototype.
        /// </summary>
        protected override void NaplnValce()
        {
            List<int> valecSymbols = new List<int>();
            int nastaveniePocet = 40;
            int nastaveniePravdepodobnost = 90;
            for (int o = 0; o < nastaveniePocet; o++)
            {
                valecSymbols.Add(GetRandomSelectedType(valecSymbols, nastaveniePravdepodobnost));
            }
            Valec1._rotateItemsTypes = valecSymbols;
            valecSymbols = new List<int>();
            for (int l = 0; l < nastaveniePocet; l++)
            {
                valecSymbols.Add(GetRandomSelectedType(valecSymbols, nastaveniePravdepodobnost));
            }
            Valec2._rotateItemsTypes = valecSymbols;
            valecSymbols = new List<int>();
            for (int j = 0; j < nastaveniePocet; j++)
            {
                valecSymbols.Add(GetRandomSelectedType(valecSymbols, nastaveniePravdepodobnost));
            }
            Valec3._rotateItemsTypes = valecSymbols;
            List<int> lastItems = new List<int>();
            for (int k = 0; k < 3; k++)
            {
                lastItems.Add(GetRandomSelectedType(lastItems, nastaveniePravdepodobnost));
            }
            Valec1.SetLastItems(lastItems);
            lastItems = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                lastItems.Add(GetRandomSelectedType(lastItems, nastaveniePravdepodobnost));
            }
            Valec2.SetLastItems(lastItems);
            lastItems = new List<int>();
            for (int n = 0; n < 3; n++)
            {
                lastItems.Add(GetRandomSelectedType(lastItems, nastaveniePravdepodobnost));
            }
            Valec3.SetLastItems(lastItems);
        }

        public override void ProcessWin()
        {
            RideHelper.RecountGameSessionBeforeSpin();
            NaplnValce();
            // The default outcome comes from BrainScript for this bet, the current soft currency
            // and the player level. The LevelEngineBoss overrides below (fixed prototype, forced
            // feature game, forced multiplier) are applied in order, so a later one wins.
            WinPrototypeVo WinPrototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet, "Levels/Devil", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());
            if (LevelEngineBoss.Instance.WinPrototype != null)
            {
                WinPrototype = LevelEngineBoss.Instance.WinPrototype;
            }
            if (LevelEngineBoss.Instance.TestZadelFeatureGame)
            {
                WinPrototype = BrainScript.Instance.GetFeatureGamePrototypeByLevelPrefabId(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
            }
            if (LevelEngineBoss.Instance.TestZadelNasobok)
            {
                float nasobok = LevelEngineBoss.Instance._testNasobok;
                List<float> uCastiNasobkov = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SlotStettings.WantedMulitpliers;
                // A forced multiplier must be one of the slot's WantedMulitpliers; otherwise the
                // first listed value is used and all valid values are logged, joined by ';'.
                if (uCastiNasobkov.IndexOf(nasobok) == -1)
                {
                    nasobok = uCastiNasobkov[0];
                    string castiNasobkov = string.Join(";", uCastiNasobkov.Select((float x) => x.ToString()).ToArray());
                    Debug.LogError(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId + " nema taky nasoobok definovany! su definovane tieto:" + castiNasobkov);
                }
                WinPrototype = WinPrototypes.Instance.GetRandomByWinMultiplier(nasobok, "Levels/Devil");
            }
            // One-based number of the spin being prepared: the stored count plus one.
            long spiny = ProfileHelper.GetSlotsStats("SlotDefDevil").Spins + 1;
            List<int> DEVIL_FEATURE_GAME_SPIN_INDEX_LIST = AllDefinitions.DevilSlot.DEVIL_FEATURE_GAME_SPIN_INDEX_LIST.ToList();
            // Applies only while this spin number is at most the list's last entry. A listed spin
            // number gets a -1-multiplier prototype, the value VygenerujPrototype gives a
            // scattered-9-only result. Any other spin whose prototype holds three or more 9s is
            // swapped for a losing one. With entries {5, 12}, spins 5 and 12 get the feature, the
            // other spins up to 12 cannot, and from spin 13 this block does nothing.
            if (DEVIL_FEATURE_GAME_SPIN_INDEX_LIST.Count > 0 && spiny <= DEVIL_FEATURE_GAME_SPIN_INDEX_LIST[DEVIL_FEATURE_GAME_SPIN_INDEX_LIST.Count - 1])
            {
                if (DEVIL_FEATURE_GAME_SPIN_INDEX_LIST.IndexOf((int)spiny) != -1)
                {
                    WinPrototype = WinPrototypes.Instance.GetRandomByWinMultiplier(-1f, "Levels/Devil");
                }
                else if (WinPrototype != null && WinPrototype.SymbolTypes.Count((int x) => x == 9) >= 3)
                {
                    WinPrototype = WinPrototypes.Instance.GetRandomLoosePrototype("Levels/Devil");
                }
            }
            // A null or short prototype leaves NaplnValce's random landing symbols and keeps the
            // previous LastPrototype. Otherwise its nine symbols are split three per reel, in reel
            // order.
            if (WinPrototype != null && WinPrototype.SymbolTypes.Count >= 9)
            {
                Valec1.SetLastItems(WinPrototype.SymbolTypes.GetRange(0, 3).ToList());
                Valec2.SetLastItems(WinPrototype.SymbolTypes.GetRange(3, 3).ToList());
                Valec3.SetLastItems(WinPrototype.SymbolTypes.GetRange(6, 3).ToList());
                LastPrototype = WinPrototype;
            }
        }

        /// <summary>
        /// Returns the previous symbol unless Range(0,100), which gives 0–99, falls below the
        /// percentage, in which case a new draw from 1–9 is made. A 9 is kept only if valecSymbols
        /// has no 9 yet; otherwise it is replaced by a symbol from 1–4, which ends the loop. For
        /// example, valecSymbols [3, 9, 5] with a drawn 9 yields a value from 1 to 4.
        /// </summary>
        private int GetRandomSelectedType(List<int> valecSymbols, int pravdepodobnostZmeny = 90)
        {
            int selectedType = _prewRandomType;
            if (UnityEngine.Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                selectedType = GetRandomType();
            }
            bool spatneVylosovano = true;
            while (spatneVylosovano && selectedType == 9)
            {
                spatneVylosovano = false;
                foreach (int valecSymbol in valecSymbols)
                {
                    if (valecSymbol == 9)
                    {
                        spatneVylosovano = true;
                        selectedType = GetRandomLowType();
                    }
                }
            }
            _prewRandomType = selectedType;
            return selectedType;
        }

        private int GetRandomType()
        {
            // Integer Range excludes the upper bound, so this gives 1–9, including 9.
            return UnityEngine.Random.Range(1, 10);
        }

        private int GetRandomTypeNonJoker()
        {
            // Gives 1–8, never 9.
            return UnityEngine.Random.Range(1, 9);
        }

        private int GetRandomLowType()
        {
            // Gives 1–4, the symbols that pay at most 2×.
            return UnityEngine.Random.Range(1, 5);
        }

        /// <summary>
        /// Rebuilds the combinations (lines first, then scattered 9s), sets each multiplier, then
        /// totals them. Each combination pays Bet × multiplier truncated to a whole number, and
        /// these are summed. The 9 combination pays 0, so a result containing only that combination
        /// leaves IsWin false.
        /// </summary>
        protected override void CalculateWin()
        {
            IsCountingWin = true;
            _vyherneKombinacie = new List<DevilWinLineVo>();
            SpocitajLines();
            SpocitajDevilov();
            FixAndRecountMultipliers();
            TotalWin = 0L;
            TotalWinMultiplier = 0f;
            foreach (DevilWinLineVo vyhernaKombinacia in _vyherneKombinacie)
            {
                // The float multiplier passes through decimal first, which keeps about seven
                // significant digits. For example, 0.7f becomes exactly 0.7, so Bet 10 yields 7
                // rather than 6 from 6.9999999.
                TotalWin += (long)(Bet * (double)(decimal)vyhernaKombinacia._betWinMultiplier);
                TotalWinMultiplier += vyhernaKombinacia._betWinMultiplier;
            }
            IsWin = TotalWin > 0;
            base.CalculateWin();
        }

        /// <summary>
        /// Plays the big-win flare and corner animations on every item of every scored combination.
        /// </summary>
        protected override void ShowBigWinAnimationsOnItems()
        {
            foreach (DevilWinLineVo vyhernaKombinacia in _vyherneKombinacie)
            {
                foreach (DevilValecItemScript item in vyhernaKombinacia._items)
                {
                    item.AnimateBigFlare();
                    item.AnimateCorner();
                }
            }
        }

        /// <summary>
        /// For each entry in Lines, Path gives the row (0–2) on each reel, and the +1 skips item 0,
        /// so the visible rows are items 1–3. For example, Path {0,1,2} reads Valec1 item 1, Valec2
        /// item 2 and Valec3 item 3. A line scores only when all three types match and the first
        /// one is not 9.
        /// </summary>
        private void SpocitajLines()
        {
            for (int i = 0; i < Lines.Count; i++)
            {
                var item2 = Valec1._valecItems[Lines[i].Path[0] + 1].Item.GetComponent<DevilValecItemScript>();
                var item3 = Valec2._valecItems[Lines[i].Path[1] + 1].Item.GetComponent<DevilValecItemScript>();
                var item4 = Valec3._valecItems[Lines[i].Path[2] + 1].Item.GetComponent<DevilValecItemScript>();
                if (item2._type == 9)
                {
                    continue;
                }
                DevilWinLineVo vyhernaKombinacia = new DevilWinLineVo();
                vyhernaKombinacia._symbolType = item2._type;
                if (item2._type == vyhernaKombinacia._symbolType && item3._type == vyhernaKombinacia._symbolType && item4._type == vyhernaKombinacia._symbolType)
                {
                    vyhernaKombinacia._lineNumber = i;
                    vyhernaKombinacia._items.Add(item2);
                    vyhernaKombinacia._items.Add(item3);
                    vyhernaKombinacia._items.Add(item4);
                    _vyherneKombinacie.Add(vyhernaKombinacia);
                }
            }
        }

        /// <summary>
        /// Counts 9s anywhere in the visible rows of all reels, regardless of Lines; three or more
        /// become one combination with line number -1. The flag is cleared first and set again by
        /// CountBetMultiplierInWinline only if that combination exists, so it reflects only the
        /// current evaluation.
        /// </summary>
        private void SpocitajDevilov()
        {
            _padolDevilSymbol = false;
            DevilWinLineVo vyhernaKombinacia = new DevilWinLineVo();
            vyhernaKombinacia._lineNumber = -1;
            vyhernaKombinacia._symbolType = 9;
            foreach (ValecScript cylinder in Cylinders)
            {
                for (int j = 1; j < 4; j++)
                {
                    if (cylinder._valecItems[j]._type == 9)
                    {
                        vyhernaKombinacia._items.Add(cylinder._valecItems[j] as DevilValecItemScript);
                    }
                }
            }
            if (vyhernaKombinacia._items.Count >= 3)
            {
                _vyherneKombinacie.Add(vyhernaKombinacia);
            }
        }

        private void FixAndRecountMultipliers()
        {
            foreach (DevilWinLineVo vyhernaKombinacia in _vyherneKombinacie)
            {
                CountBetMultiplierInWinline(vyhernaKombinacia);
            }
        }

        /// <summary>
        /// Pay table for three of a kind: types 1–2 pay 1×, 3–4 pay 2×, 5 pays 3×, 6 pays 4×, 7
        /// pays 5× and 8 pays 10×; any other type or item count pays 0. Type 9 pays nothing and
        /// marks the mini-game instead. For example, Bet 50 with three 8s on one line and three 1s
        /// on another gives 500 + 50 = 550.
        /// </summary>
        private void CountBetMultiplierInWinline(DevilWinLineVo winline)
        {
            float betMult = 0f;
            switch (winline._symbolType)
            {
                case 1:
                case 2:
                    if (winline._items.Count == 3)
                    {
                        betMult = 1f;
                    }
                    break;
                case 3:
                case 4:
                    if (winline._items.Count == 3)
                    {
                        betMult = 2f;
                    }
                    break;
                case 5:
                    if (winline._items.Count == 3)
                    {
                        betMult = 3f;
                    }
                    break;
                case 6:
                    if (winline._items.Count == 3)
                    {
                        betMult = 4f;
                    }
                    break;
                case 7:
                    if (winline._items.Count == 3)
                    {
                        betMult = 5f;
                    }
                    break;
                case 8:
                    if (winline._items.Count == 3)
                    {
                        betMult = 10f;
                    }
                    break;
                case 9:
                    _padolDevilSymbol = true;
                    break;
            }
            winline._betWinMultiplier = betMult;
        }

        /// <summary>
        /// Schedules one callback per combination: the first at 0.2 s, each next one 3 s later,
        /// with 1.5 s extra after the 9 combination. Completion follows 0.1 s after the last slot.
        /// For example, one line plus the 9 combination animate at 0.2 s and 3.2 s and complete at
        /// 7.8 s.
        /// </summary>
        protected override void ShowWinCombinations()
        {
            HighlightWinItems();
            WinAnimationSequence = DOTween.Sequence();
            WinAnimationSequence.SetId(TweensId);
            float beginTime = 0.2f;
            for (int i = 0; i < _vyherneKombinacie.Count; i++)
            {
                // Copied into a local on each pass because a lambda capturing the for variable
                // would see its final value.
                int lineOrder = i;
                float animTime = 1.5f;
                WinAnimationSequence.InsertCallback(beginTime, delegate
                {
                    AnimateWinLine(lineOrder, animTime);
                });
                beginTime += 3f;
                if (_vyherneKombinacie[i]._lineNumber == -1)
                {
                    beginTime += 1.5f;
                }
            }
            beginTime += 0.1f;
            WinAnimationSequence.InsertCallback(beginTime, delegate
            {
                ShowWinCombinationsComplete();
            });
        }

        /// <summary>
        /// Greys out every item on every reel when there is at least one combination;
        /// ZobrazVyherneKombinacieFinalClear restores them.
        /// </summary>
        private void HighlightWinItems()
        {
            if (_vyherneKombinacie.Count > 0)
            {
                foreach (ValecScript cylinder in Cylinders)
                {
                    foreach (IValecItemScript valecItem in cylinder._valecItems)
                    {
                        valecItem.Item.GetComponent<DevilValecItemScript>().SetIsDisabled(isDisabled: true);
                    }
                }
            }
        }

        /// <summary>
        /// Shows one combination. It clears the previous one and animates this combination's items
        /// in the line colour, or yellow for the 9 combination. For real lines, it draws a
        /// five-point path from 105 units left of the first item, through the three items, to 105
        /// units right of the last, scaled by the canvas scale.
        /// </summary>
        private void AnimateWinLine(int lineOrder, float animTime = 0.4f)
        {
            ClearWinlines();
            DevilWinLineVo winLine = _vyherneKombinacie[lineOrder];
            for (int i = 0; i < winLine._items.Count; i++)
            {
                Color color = Color.yellow;
                if (winLine._lineNumber >= 0)
                {
                    color = Lines[winLine._lineNumber].Color;
                }
                winLine._items[i].Animate(winLine._symbolType, i, winLine._items.Count, color, lineOrder, winLine._lineNumber);
            }
            if (winLine._lineNumber != -1)
            {
                List<Vector3> pathLines = new List<Vector3>();
                Vector3 item1Pos = Valec1._valecItems[Lines[winLine._lineNumber].Path[0] + 1].Item.transform.position;
                Vector3 item2Pos = Valec2._valecItems[Lines[winLine._lineNumber].Path[1] + 1].Item.transform.position;
                Vector3 item3Pos = Valec3._valecItems[Lines[winLine._lineNumber].Path[2] + 1].Item.transform.position;
                Vector3 leftLinePoint = item1Pos + Vector3.Scale(new Vector3(-105f, 0f, 0f), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY));
                Vector3 rightLinePoint = item3Pos + Vector3.Scale(new Vector3(105f, 0f, 0f), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY));
                pathLines.Add(leftLinePoint);
                pathLines.Add(item1Pos);
                pathLines.Add(item2Pos);
                pathLines.Add(item3Pos);
                pathLines.Add(rightLinePoint);
                HighlightLine.AddLine(pathLines, Lines[winLine._lineNumber].Color, 6);
            }
            // While counting, each combination adds its own payout using the same formula as
            // CalculateWin, so the increments over all combinations add up to TotalWin.
            if (IsCountingWin)
            {
                CurrentWin += (long)(Bet * (double)(decimal)winLine._betWinMultiplier);
                ListaBot.RefreshWin(true, animTime);
                // The progress animation runs only for a positive total multiplier, so it is
                // skipped when only the 9 combination scored.
                if (TotalWinMultiplier > 0f)
                {
                    ListaBot.AnimationWinPlay(lineOrder, _vyherneKombinacie.Count, TotalWinMultiplier);
                }
            }
        }

        protected override void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false)
        {
            base.ShowWinCombinationsComplete(winAnimationSequenceWasKilled);
            WinAnimationSequence = null;
            ListaBot.AnimationWinStop();
            AfterEverySpinActions(false, false, winAnimationSequenceWasKilled);
            // The collect-or-gamble sound and the blinking risk button appear only for a win with
            // no win popup type pending.
            if (IsWin && WinPopupType == null)
            {
                SoundManager.PlaySFX(ListaBot.RiskButton.gameObject, SoundModel.Instance.SlotRiskGame.CollectOrGamble, true);
                ListaBot.RiskButton.CanBlink = true;
            }
            // Must be false before ZobrazVyherneKombinacieFinalClear, which passes it to
            // SetIsDisabled, so every item is re-enabled.
            IsCountingWin = false;
            RefreshTimeScale(false);
            // The mini-game flag and its bet are saved to the profile before the screen opens. If
            // the level loads again before DevilGameComplete clears the flag, Init reopens the
            // mini-game with that bet.
            if (_padolDevilSymbol)
            {
                StopAutoSpin(false);
                UserModel.Instance.UserProfileVo.DevilBankrotMiniGame = true;
                UserModel.Instance.UserProfileVo.DevilBankrotBet = Bet;
                UserModel.Instance.UserProfileVo.Save();
                ScreenHolder.Instance.ShowScreen(delegate (DevilPlayView popup)
                {
                    popup.SetParams(loadGame: false);
                });
            }
            ZobrazVyherneKombinacieFinalClear();
            // Autospin continues only when the sequence ended normally, not when it was killed.
            if (IsAutoSpin && !winAnimationSequenceWasKilled)
            {
                SpinButtonClick();
            }
        }

        /// <summary>
        /// Covers five items per reel: the three visible rows and the items above and below them.
        /// </summary>
        private void ZobrazVyherneKombinacieFinalClear()
        {
            ClearWinlines();
            foreach (ValecScript cylinder in Cylinders)
            {
                for (int i = 0; i < 5; i++)
                {
                    cylinder._valecItems[i].Item.GetComponent<DevilValecItemScript>().SetIsDisabled(IsCountingWin);
                }
            }
        }

        /// <summary>
        /// Stops the item animations of the combinations currently listed and removes every drawn
        /// line.
        /// </summary>
        private void ClearWinlines()
        {
            foreach (DevilWinLineVo vyhernaKombinacia in _vyherneKombinacie)
            {
                foreach (DevilValecItemScript item in vyhernaKombinacia._items)
                {
                    item.StopAnimation();
                }
            }
            HighlightLine.ClearLines();
        }

        /// <summary>
        /// Editor button that settles the mini-game as a player win.
        /// </summary>
        [ShowAsButton]
        public void KillDevilA()
        {
            DevilGameComplete(isWin: true);
        }

        /// <summary>
        /// Ends the mini-game and clears the flag in memory and in the profile. On a player win,
        /// input and the back button are blocked, HP drops by one and is saved, and the life bar
        /// animates. Its callback unblocks input and kills the devil at 0 or below. Otherwise the
        /// current Bet is passed to ReportBankrot.
        /// </summary>
        public void DevilGameComplete(bool isWin)
        {
            _padolDevilSymbol = false;
            UserModel.Instance.UserProfileVo.DevilBankrotMiniGame = false;
            UserModel.Instance.UserProfileVo.Save();
            if (isWin)
            {
                CanvasScalerCustom.Instance.DisableMouseEvents(isDisabled: true);
                ScreenHolder.Instance.DisableBackButton(disableBackButton: true);
                UserModel.Instance.UserProfileVo.DevilHPCurrent--;
                UserModel.Instance.UserProfileVo.Save();
                DevilCharacterAnimation.ShowHitAnimation();
                SoundManager.PlaySFX(SoundModel.Instance.SlotHell.LooseLife);
                DevilLifeComponent.Set(UserModel.Instance.UserProfileVo.DevilHPCurrent, delegate
                {
                    CanvasScalerCustom.Instance.DisableMouseEvents(isDisabled: false);
                    ScreenHolder.Instance.DisableBackButton(disableBackButton: false);
                    if (UserModel.Instance.UserProfileVo.DevilHPCurrent <= 0)
                    {
                        KillDevil();
                    }
                });
            }
            else
            {
                DevilJackpotComponent.ReportBankrot(Bet);
            }
        }

        /// <summary>
        /// Tracks the jackpot value before it is reset. After the jackpot animation finishes, it
        /// resets the devil totals, the jackpot and HP to the maximum, clears the current slot
        /// definition and returns to the main menu with all popups closed.
        /// </summary>
        private void KillDevil()
        {
            SoundManager.PlaySFX(SoundModel.Instance.SlotHell.DevilKilled);
            AnalyticsWrapper.TrackDevilJackpot(UserModel.Instance.UserProfileVo.DevilJackpot);
            AnalyticsWrapper.TrackSpinEnd("kill_devil");
            DevilJackpotComponent.ShowJackpotAnimation(UserModel.Instance.UserProfileVo.DevilJackpot, delegate
            {
                UserModel.Instance.UserProfileVo.DevilTotalBankrotCoins = 0L;
                UserModel.Instance.UserProfileVo.DevilTotalBetCoins = 0L;
                UserModel.Instance.UserProfileVo.DevilJackpot = 0L;
                UserModel.Instance.UserProfileVo.DevilHPCurrent = AllDefinitions.DevilSlot.DEVIL_SLOT_DEVIL_HP_MAX;
                LevelScreenView.Instance._CurrentSlotsDefinition = null;
                ScreenHolder.Instance.CloseAllPopups();
                ScreenHolder.Instance.ShowScreen<MainMenuScreenView>();
            });
        }

        /// <summary>
        /// Returns false while a mini-game is pending, so the level-up popup is not shown alongside
        /// it.
        /// </summary>
        protected override bool TryShowLevelUp()
        {
            if (_padolDevilSymbol)
            {
                return false;
            }
            return base.TryShowLevelUp();
        }

        /// <summary>
        /// Returns false while a mini-game is pending, so the piggy-bank popup is not shown
        /// alongside it.
        /// </summary>
        protected override bool TryShowPiggyBankFull()
        {
            if (_padolDevilSymbol)
            {
                return false;
            }
            return base.TryShowPiggyBankFull();
        }

        [ShowAsButton]
        public void VygenerujNahodnuVyhru()
        {
            NaplnValceDebug();
            InitValce(isGeneratorMode: true);
            LogniInformacieOVyhre();
        }

        [ShowAsButton]
        public void VygenerujPocet()
        {
            for (int i = 0; i < GeneratorPocet; i++)
            {
                NaplnValceDebug();
                InitValce(isGeneratorMode: true);
                PridajDoZoznamuVyhier();
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/Devil");
        }

        [ShowAsButton]
        public void VygenerujPlnky()
        {
            for (int i = 1; i <= 8; i++)
            {
                NaplnValceDebugLow();
                foreach (ValecScript cylinder in Cylinders)
                {
                    cylinder._rotateItemsTypes[1] = i;
                    cylinder._rotateItemsTypes[2] = i;
                    cylinder._rotateItemsTypes[3] = i;
                }
                InitValce(isGeneratorMode: true);
                PridajDoZoznamuVyhier();
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/Devil");
        }

        [ShowAsButton]
        public void VygenerujDvojice()
        {
            for (int k = 0; k < GeneratorPocet; k++)
            {
                NaplnValceDebugLow();
                int randType1 = UnityEngine.Random.Range(1, 9);
                int randType2 = UnityEngine.Random.Range(1, 9);
                foreach (ValecScript cylinder in Cylinders)
                {
                    for (int j = 1; j <= 3; j++)
                    {
                        if ((double)UnityEngine.Random.value < 0.33)
                        {
                            cylinder._rotateItemsTypes[j] = randType1;
                        }
                        else if ((double)UnityEngine.Random.value < 0.66)
                        {
                            cylinder._rotateItemsTypes[j] = randType2;
                        }
                    }
                }
                InitValce(isGeneratorMode: true);
                PridajDoZoznamuVyhier();
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/Devil");
        }

        [ShowAsButton]
        public void LogniInformacieOVyhre()
        {
            _vyherneKombinacie = new List<DevilWinLineVo>();
            SpocitajLines();
            SpocitajDevilov();
            FixAndRecountMultipliers();
            WinPrototypeVo winPrototype = VygenerujPrototype();
            if (!winPrototype.IsNullOrDestroyed())
            {
                Debug.Log("IsWin:" + winPrototype.IsWin + " BetWinMultiplier:" + winPrototype.BetWinMultiplier);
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
            NaplnValceDebug(ZobrazVyhruIndex);
            InitValce(isGeneratorMode: true);
            LogniInformacieOVyhre();
        }

        [ShowAsButton]
        public void ZobrazVyhruNaIndexeNEXT()
        {
            ZobrazVyhruIndex++;
            List<WinPrototypeVo> winPrototypes = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
            if (ZobrazVyhruIndex >= winPrototypes.Count)
            {
                ZobrazVyhruIndex = 0;
            }
            ZobrazVyhruNaIndexe();
        }

        [ShowAsButton]
        public void ZobrazVyhruNaIndexePREW()
        {
            ZobrazVyhruIndex--;
            if (ZobrazVyhruIndex < 0)
            {
                List<WinPrototypeVo> winPrototypes = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
                ZobrazVyhruIndex = winPrototypes.Count - 1;
            }
            ZobrazVyhruNaIndexe();
        }

        /// <summary>
        /// Makes five symbols per reel (items 0–4), with a per-reel new-draw chance of 45–79%.
        /// Given a valid index into the win list, or the lose list when isWin is false, it
        /// overwrites rows 1–3 of each reel with the prototype's nine symbols in reel order. This
        /// is the reverse of how VygenerujPrototype reads them.
        /// </summary>
        private void NaplnValceDebug(int indexVyhry = -1, bool isWin = true)
        {
            List<int> valecSymbols = new List<int>();
            // Reseeds the repeat candidate so the first symbol is not carried over from earlier
            // calls.
            _prewRandomType = GetRandomType();
            int randValue = UnityEngine.Random.Range(45, 80);
            for (int l = 0; l < 5; l++)
            {
                valecSymbols.Add(GetRandomSelectedType(valecSymbols, randValue));
            }
            Valec1._rotateItemsTypes = valecSymbols;
            randValue = UnityEngine.Random.Range(45, 80);
            valecSymbols = new List<int>();
            for (int k = 0; k < 5; k++)
            {
                valecSymbols.Add(GetRandomSelectedType(valecSymbols, randValue));
            }
            Valec2._rotateItemsTypes = valecSymbols;
            randValue = UnityEngine.Random.Range(45, 80);
            valecSymbols = new List<int>();
            for (int j = 0; j < 5; j++)
            {
                valecSymbols.Add(GetRandomSelectedType(valecSymbols, randValue));
            }
            Valec3._rotateItemsTypes = valecSymbols;
            if (indexVyhry < 0)
            {
                return;
            }
            List<WinPrototypeVo> winPrototypes = (isWin ? WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes : WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes);
            if (indexVyhry < winPrototypes.Count)
            {
                WinPrototypeVo winPrototype = winPrototypes[indexVyhry];
                if (winPrototype != null && winPrototype.SymbolTypes.Count >= 9)
                {
                    int symbolIndex = 0;
                    foreach (ValecScript cylinder in Cylinders)
                    {
                        for (int i = 1; i < 4; i++)
                        {
                            cylinder._rotateItemsTypes[i] = winPrototype.SymbolTypes[symbolIndex];
                            symbolIndex++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes five symbols per reel from 1–4 only, so no 9 and no payout above 2× appears unless
        /// callers overwrite cells. It also reseeds _prewRandomType, which only later
        /// GetRandomSelectedType calls use.
        /// </summary>
        private void NaplnValceDebugLow()
        {
            List<int> valecSymbols = new List<int>();
            _prewRandomType = GetRandomType();
            for (int l = 0; l < 5; l++)
            {
                valecSymbols.Add(GetRandomLowType());
            }
            Valec1._rotateItemsTypes = valecSymbols;
            valecSymbols = new List<int>();
            for (int k = 0; k < 5; k++)
            {
                valecSymbols.Add(GetRandomLowType());
            }
            Valec2._rotateItemsTypes = valecSymbols;
            valecSymbols = new List<int>();
            for (int j = 0; j < 5; j++)
            {
                valecSymbols.Add(GetRandomLowType());
            }
            Valec3._rotateItemsTypes = valecSymbols;
        }

        /// <summary>
        /// IsWin is true for any combination, and the multiplier is their sum. A 9 combination
        /// together with any other combination rejects the layout with null. Alone, it sets the
        /// multiplier to -1, the value ProcessWin asks for on feature spins. Symbols are read from
        /// items 1 to Count-2 of each reel, which is nine values for five-item reels, in the order
        /// ProcessWin splits them.
        /// </summary>
        private WinPrototypeVo VygenerujPrototype()
        {
            WinPrototypeVo winPrototype = new WinPrototypeVo();
            winPrototype.BetWinMultiplier = 0f;
            winPrototype.IsWin = _vyherneKombinacie.Count >= 1;
            foreach (DevilWinLineVo vyhernaKombinacia in _vyherneKombinacie)
            {
                winPrototype.BetWinMultiplier += vyhernaKombinacia._betWinMultiplier;
                if (vyhernaKombinacia._lineNumber == -1)
                {
                    if (_vyherneKombinacie.Count > 1)
                    {
                        return null;
                    }
                    winPrototype.BetWinMultiplier = -1f;
                }
            }
            for (int i = 0; i < Cylinders.Count; i++)
            {
                for (int j = 1; j < Cylinders[i]._valecItems.Count - 1; j++)
                {
                    winPrototype.SymbolTypes.Add(Cylinders[i]._valecItems[j]._type);
                }
            }
            return winPrototype;
        }

        [ShowAsButton]
        public void VelkyTestOtacavostiVunulujHodnoty()
        {
            UserModel.Instance.UserProfileVo.DevilHPCurrent = AllDefinitions.DevilSlot.DEVIL_SLOT_DEVIL_HP_MAX;
            UserModel.Instance.UserProfileVo.DevilJackpot = 0L;
            UserModel.Instance.UserProfileVo.DevilTotalBankrotCoins = 0L;
            UserModel.Instance.UserProfileVo.DevilTotalBetCoins = 0L;
            DevilLifeComponent.RefreshLife(0, false, true);
            DevilJackpotComponent.Text.SetNumber(0L);
            UserModel.Instance.UserProfileVo.DevilBalanceWinNumber = 0;
        }

        [ShowAsButton]
        public void VelkyTestOtacavosti()
        {
            Debug.Log("VelkyTestOtacavosti START");
            Debug.Log("startCredit: " + UserModel.Instance.UserProfileVo.SoftCurrency);
            int spinCounter = 0;
            int pridajBaku = 100000;
            int devilWinCounter = 0;
            int playerWinCounter = 0;
            long sucetBankrotov = 0L;
            for (int i = 0; i < 3000; i++)
            {
                if (UserModel.Instance.UserProfileVo.SoftCurrency < Bet)
                {
                    Debug.LogError("Nemam peniaze na bet dokupujem +" + pridajBaku);
                    ProfileHelper.AddSoftCurrency(pridajBaku);
                }
                ProfileHelper.AddSoftCurrency(-Bet);
                LastPrototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet, "Levels/Devil", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());
                spinCounter++;
                UserModel.Instance.UserProfileVo.DevilTotalBetCoins += Bet;
                UserModel.Instance.UserProfileVo.DevilJackpot += DevilJackpotComponent.GetCoinstoJackpotFromBet(Bet);
                if (LastPrototype.SymbolTypes.Count((int x) => x == 9) >= 3)
                {
                    // The numbers drawn here are replaced in every branch below.
                    int randNumber = UnityEngine.Random.Range(3, 17);
                    int nahodneCisloHraca = randNumber;
                    int limitNaBalanceDevil = 3;
                    // DevilBalanceWinNumber counts devil wins minus player wins. Once its absolute
                    // value reaches 3, the round is forced toward the side that is behind. With
                    // the devil ahead, the player's number is 8–17 and the devil's is 3 up to one
                    // below it, so the player wins; with the player ahead, the roles swap. For
                    // example, a balance of 3 gives a player win and a new balance of 2. Otherwise
                    // both numbers come from 3–16.
                    if (Mathf.Abs(UserModel.Instance.UserProfileVo.DevilBalanceWinNumber) >= limitNaBalanceDevil)
                    {
                        if (UserModel.Instance.UserProfileVo.DevilBalanceWinNumber > 0)
                        {
                            nahodneCisloHraca = UnityEngine.Random.Range(8, 18);
                            randNumber = UnityEngine.Random.Range(3, nahodneCisloHraca);
                        }
                        else
                        {
                            randNumber = UnityEngine.Random.Range(8, 18);
                            nahodneCisloHraca = UnityEngine.Random.Range(3, randNumber);
                        }
                    }
                    else
                    {
                        nahodneCisloHraca = UnityEngine.Random.Range(3, 17);
                        randNumber = UnityEngine.Random.Range(3, 17);
                    }
                    // Ties are redrawn for the player, so every round has a winner.
                    while (nahodneCisloHraca == randNumber)
                    {
                        nahodneCisloHraca = UnityEngine.Random.Range(3, 17);
                    }
                    if (randNumber > nahodneCisloHraca)
                    {
                        UserModel.Instance.UserProfileVo.DevilBalanceWinNumber++;
                        Debug.Log("DICE GAME Devil Win");
                        devilWinCounter++;
                        long bankrotValue = DevilJackpotComponent.GetBankrotCreditsFromBet(Bet);
                        UserModel.Instance.UserProfileVo.DevilTotalBankrotCoins += bankrotValue;
                        // The theoretical total records the full amount, while the amount actually
                        // taken, its jackpot share and sucetBankrotov are capped at the current
                        // balance.
                        if (bankrotValue >= ProfileHelper.GetSoftCurrency())
                        {
                            bankrotValue = ProfileHelper.GetSoftCurrency();
                        }
                        long coinsToJackpot = (long)((double)bankrotValue * AllDefinitions.DevilSlot.DEVIL_KOEF_Z_BANKROTU_DO_JACKPOTU);
                        sucetBankrotov += bankrotValue;
                        UserModel.Instance.UserProfileVo.SoftCurrency += -bankrotValue;
                        UserModel.Instance.UserProfileVo.DevilJackpot += coinsToJackpot;
                    }
                    else
                    {
                        UserModel.Instance.UserProfileVo.DevilBalanceWinNumber--;
                        Debug.Log("DICE GAME Player Win");
                        playerWinCounter++;
                        UserModel.Instance.UserProfileVo.DevilHPCurrent--;
                    }
                }
                else
                {
                    // Credits non-9 results using the same decimal conversion as CalculateWin, so
                    // a -1 multiplier is never paid here; those prototypes hold three 9s and go to
                    // the dice round.
                    ProfileHelper.AddSoftCurrency((long)(Bet * (double)(decimal)LastPrototype.BetWinMultiplier));
                }
                if (UserModel.Instance.UserProfileVo.DevilHPCurrent <= 0)
                {
                    Debug.Log("DEVIL DEAD");
                    break;
                }
            }
            Debug.Log("END credit: " + UserModel.Instance.UserProfileVo.SoftCurrency);
            Debug.Log("VelkyTestOtacavosti END : pocetSpinov:" + spinCounter + " DevilJackpot: " + UserModel.Instance.UserProfileVo.DevilJackpot + " kolkokratVyhralPlayer: " + playerWinCounter + " kolkokratVyhralDevil: " + devilWinCounter + " sucetBankrotovTeoretickych: " + UserModel.Instance.UserProfileVo.DevilTotalBankrotCoins + " sucetBankrotovSkutocnych " + sucetBankrotov + " DEVIL HP current: " + UserModel.Instance.UserProfileVo.DevilHPCurrent);
            DevilLifeComponent.RefreshLife(UserModel.Instance.UserProfileVo.DevilHPCurrent, false, true);
        }

        [ShowAsButton]
        public void VynulujSpinIndex()
        {
            ProfileHelper.GetSlotsStats("SlotDefDevil").Spins = 0L;
        }

        public override AudioClip GetSoundtrack()
        {
            // Same clip Init starts as looping music.
            return SoundModel.Instance.Soundtrack.SoundtrackDevil;
        }
    }
}
