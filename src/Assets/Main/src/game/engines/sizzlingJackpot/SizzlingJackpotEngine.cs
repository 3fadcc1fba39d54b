/*
 * Runs a five-reel, three-row line slot whose bet unlocks Minor, Major and Grand jackpots.
 * ProcessWin, which Spin calls directly on free spins, writes a chosen prototype's 15 symbols into
 * the reels' final rows and, on paid spins, adds jackpot symbols -1, -2 and -3 with FGR2 chances.
 * The reels stop on a DOTween timeline, and the finish of Valec5 starts CalculateWin. After the
 * win animations, TryShowJackpot opens a wheel popup once a counter is full and its symbol landed,
 * and JackpotWinComplete then grants free spins. Counters, spin indexes, the last bet and the
 * free-spin state persist in the user profile.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.jackpot;
using Assets.Main.src.app.screens.jackpot.popups;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.simulator;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.Main.src.game.engines.sizzlingJackpot
{
    /// <summary>
    /// Subclass of LevelEngine that supplies reel setup, symbol generation, line evaluation,
    /// jackpot bookkeeping and the win and jackpot animations. Bet, Lines, Cylinders,
    /// LastPrototype, the sequences, the win bar and the spin flags it uses are inherited.
    /// </summary>
    public class SizzlingJackpotEngine : LevelEngine
    {
        /// <summary>
        /// The five reels from left to right. Init packs them into Cylinders in this order, so
        /// Cylinders[0..4], the prototype's three-symbol groups (0–2 for Valec1 up to 12–14 for
        /// Valec5) and the line Path entries all refer to the same reel order.
        /// </summary>
        public ValecScript Valec1;
        public ValecScript Valec2;
        public ValecScript Valec3;
        public ValecScript Valec4;
        public ValecScript Valec5;

        /// <summary>
        /// Holds the three jackpot counters and three containers. RefreshJackpotView and
        /// RefreshJackpotContainers configure them for the current bet, and CollectJackpotSymbols
        /// and TryShowJackpot animate them.
        /// </summary>
        public JackpotInGameView JackpotView;

        /// <summary>
        /// Set at every Spin from the persisted free-spin count and restored in Init. While it is
        /// true, ProcessWin uses brain type 7 prototypes and skips jackpot drops, Spin gives reels
        /// 2 and 4 a negated rotation value, NaplnValce adds no jackpot symbols to the strips, and
        /// CalculateWin leaves IsWin false.
        /// </summary>
        [HideInInspector]
        public bool _isFreeSpin;

        /// <summary>
        /// Half of _itemWidth extends the drawn win line beyond the outer reels in AnimateWinLine;
        /// _itemHeight is handed to every reel's Init.
        /// </summary>
        [HideInInspector]
        private int _itemWidth = 118;
        [HideInInspector]
        private int _itemHeight = 119;

        /// <summary>
        /// Shows the final free-spin win window after the last free spin's lines; Init lifts it
        /// above every other sibling.
        /// </summary>
        public SizzlingJackpotFGWindowScript FGWindow;

        /// <summary>
        /// Shows the remaining free spins. Init, Spin and JackpotWinComplete keep it in step with
        /// SizzlingJackpotFreeSpins, and ShowPanelEndFreeSpinsComplete hides it.
        /// </summary>
        public SizzlingJackpotFreeSpinScript FreeSpinsPanel;

        /// <summary>
        /// Winning lines of the last evaluation, rebuilt from scratch by CalculateWin and by the
        /// generator tools. The animation methods, ClearWinlines and VygenerujPrototype all read
        /// it.
        /// </summary>
        [HideInInspector]
        public List<SizzlingJackpotWinLineVo> _vyherneKombinacie = new List<SizzlingJackpotWinLineVo>();
        /// <summary>
        /// Distinct reel items taken from every winning line. VygenerujPrototype flags each visible
        /// position missing from this list as free for jackpot symbols.
        /// </summary>
        private List<SizzlingJackpotValecItemScript> _zoznamVyhernychItemovCurrent = new List<SizzlingJackpotValecItemScript>();


        /// <summary> testovaci boolean </summary>
        public bool MozemUkladatPlnkovenasobky;

        /// <summary>
        /// Jackpot symbol types that DoplnJackpotSymbol actually placed into this spin's result;
        /// ProcessWin clears it on every spin. IsJackpotReady and TryShowJackpot pay a tier only
        /// when its type is in here, and ShowWinCombinations plays the collect step only when the
        /// list is not empty.
        /// </summary>
        private List<int> LastJackpotSymbols = new List<int>();

        /// <summary> current jackpot symbols for remove due FG </summary>
        public List<int> FreeJackpotIndexes = new List<int>();

        /// <summary> bool ci prave prebieha jackpotova animacia </summary>
        private bool _isJackpotANimationInProgress;

        /// <summary>minuly lucky random</summary>
        private int _prewRandomType = 1;

        /// <summary>
        /// Iteration count for VygenerujPocet and VygenerujPocetVersion2.
        /// </summary>
        public int GeneratorPocet = 1;

        /// <summary>
        /// Number of simulated rounds in VelkyTestPoctuOtocov and of simulated spins in
        /// TestHouseEdge.
        /// </summary>
        public int pocetOtocovTest = 10;

        /// <summary>
        /// Reel sets filled by YoloCombinations and read by GenerujPoStlpcoch and
        /// GenerujPoStlpcochAWildy. The entries are 1-based reel numbers.
        /// </summary>
        private List<List<int>> _combinations;

        /// <summary>
        /// Empty; setup happens in Awake and Init.
        /// </summary>
        public SizzlingJackpotEngine()
        {
        }

        

        #region Init

        /// <summary>
        /// Startup order: build Cylinders, run base.Init, raise the overlay panels, configure the
        /// jackpot displays for the current Bet, then restore an unfinished free-spin session from
        /// the profile. Cylinders is filled first, so every later loop over it, including the one
        /// in InitValce, sees all five reels.
        /// </summary>
        public override void Init()
        {
            Cylinders = new List<ValecScript>
            {
                Valec1,
                Valec2,
                Valec3,
                Valec4,
                Valec5
            };

            // Cleared before base.Init runs; the flag is read outside this class.
            GameModel.Instance._GameState.CanAutoSetbetOnStart = false;

            // Runs after Cylinders exists and before any jackpot view refresh, so the refresh
            // below works with the Bet that the base setup leaves.
            base.Init();

            //vrstva free spinov jackpotu je najvyssie
            FreeSpinsPanel.transform.SetAsLastSibling();
            // In Unity UI the last sibling renders on top, so after these two calls FGWindow sits
            // above FreeSpinsPanel, and both sit above the other children of their parent.
            FGWindow.transform.SetAsLastSibling();

            // Configures counters and containers for the starting Bet. It reads
            // SizzlingJackpotLastBet, so a starting bet that differs from the stored one can play
            // the growing animation and recount spin indexes right away.
            RefreshJackpotView();

            //osefujem free spiny
            if (UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins > 0)
            {
                // Restores a free-spin session still running when the level was last left: the
                // panel and remaining count, the win collected so far, and the bet the spins were
                // granted at, which replaces the current Bet. RefreshButtons then stores that bet
                // as the last bet if it differs, and GetIsButtonsDisabled keeps the buttons off
                // while spins remain.
                FreeSpinsPanel.Show();
                FreeSpinsPanel.SetSpins(UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins);
                CurrentWin = UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpinsCurrentWin;
                ListaBot.RefreshWin(false, 0.4f);
                _isFreeSpin = true;
                Bet = UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpinsBet;
                RefreshButtons();
            }

            // Both bars switch to the red skin for this level.
            ListaTopScript.Instace.SetSkinRed();
            ListaBot.SetSkinRed();
        }

        #endregion

        #region Bet

        /// <summary>
        /// The jackpot view must refresh before SizzlingJackpotLastBet is overwritten.
        /// RefreshJackpotContainers compares the old value with Bet to decide on the growing
        /// animation, and RefreshSpinIndex converts spin indexes from the old tier to the new one.
        /// The profile is saved only when the bet really changed.
        /// </summary>
        public override void RefreshButtons()
        {
            if (UserModel.Instance.UserProfileVo.SizzlingJackpotLastBet != Bet)
            {
                RefreshJackpotView();

                //ulozim si novu bet
                UserModel.Instance.UserProfileVo.SizzlingJackpotLastBet = Bet;
                UserModel.Instance.UserProfileVo.Save();
            }
            base.RefreshButtons();
        }

        /// <summary>
        /// Points each tier counter at the jackpot for a bet. Tiers the current Bet unlocks use
        /// Bet. Locked tiers use a fixed bet from the economy config: entry 0's MaxBet for Major
        /// and entry 1's MaxBet for Grand. Afterwards it refreshes all three counters, the
        /// containers and the persisted spin indexes.
        /// </summary>
        private void RefreshJackpotView()
        {
            //naplnim kontainery jacpotu
            if (GetJackpotIdByBet(Bet) == "JackpotMinor")
            {
                JackpotView._JackpotMinorCounter.SetJackpotId("JackpotMinor", "SlotDefSizzlingJackpot", Bet);
                // Minor tier: Major and Grand counters use config bets instead of Bet;
                // GetJackpotIdByBet maps entry 0's MaxBet to the Major tier.
                JackpotView._JackpotMajorCounter.SetJackpotId("JackpotMajor", "SlotDefSizzlingJackpot", AllDefinitions.Economy.GetBetsConfigList("SlotDefSizzlingJackpot")[0].MaxBet);
                JackpotView._JackpotGrandCounter.SetJackpotId("JackpotGrand","SlotDefSizzlingJackpot", AllDefinitions.Economy.GetBetsConfigList("SlotDefSizzlingJackpot")[1].MaxBet);
            }
            else if (GetJackpotIdByBet(Bet) == "JackpotMajor")
            {
                JackpotView._JackpotMinorCounter.SetJackpotId("JackpotMinor", "SlotDefSizzlingJackpot", Bet);
                // Major tier: Minor and Major follow Bet, and Grand still uses entry 1's MaxBet.
                JackpotView._JackpotMajorCounter.SetJackpotId("JackpotMajor","SlotDefSizzlingJackpot", Bet);
                JackpotView._JackpotGrandCounter.SetJackpotId("JackpotGrand", "SlotDefSizzlingJackpot", AllDefinitions.Economy.GetBetsConfigList("SlotDefSizzlingJackpot")[1].MaxBet);
            }
            else
            {
                // Grand tier: every counter follows Bet. Any bet that equals neither entry 0's
                // MinBet nor its MaxBet lands here.
                JackpotView._JackpotMinorCounter.SetJackpotId("JackpotMinor", "SlotDefSizzlingJackpot", Bet);
                JackpotView._JackpotMajorCounter.SetJackpotId("JackpotMajor", "SlotDefSizzlingJackpot", Bet);
                JackpotView._JackpotGrandCounter.SetJackpotId("JackpotGrand", "SlotDefSizzlingJackpot", Bet);
            }

            // Called after all three ids are set, so each counter refreshes with its new jackpot
            // id and bet.
            JackpotView._JackpotMinorCounter.TrySpeedRefresh();
            JackpotView._JackpotMajorCounter.TrySpeedRefresh();
            JackpotView._JackpotGrandCounter.TrySpeedRefresh();

            // Both calls below still see the old SizzlingJackpotLastBet, which RefreshButtons
            // replaces only after this method returns.
            RefreshJackpotContainers();

            RefreshSpinIndex();
        }

        /// <summary>
        /// Rescales the persisted spins-since-last-jackpot indexes when the tier changes, so FGR2's
        /// spin ratio fits the constants the new bet uses. Each recomputed index comes from that
        /// tier's current counter, the capacity the tier has at the new bet, and the reciprocal of
        /// the matching FGR constant. Staying in the same tier changes nothing; each branch lists
        /// which indexes it touches.
        /// </summary>
        private void RefreshSpinIndex()
        {
            if (GetJackpotIdByBet(Bet) == "JackpotMinor") //switchol som na najmensi bet
            {
                if (GetJackpotIdByBet(UserModel.Instance.UserProfileVo.SizzlingJackpotLastBet) == "JackpotMinor")
                {
                    //nie je tu nic treba
                }
                else if (GetJackpotIdByBet(UserModel.Instance.UserProfileVo.SizzlingJackpotLastBet) == "JackpotMajor")
                {
                    // From the Major tier down to Minor, only the Minor index is rescaled, with
                    // min-bet constants.
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot =
                        RecountSpinIndex(UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter,
                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MIN_BET,
                            (1 / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_MIN_BET_MINOR));
                }
                else if (GetJackpotIdByBet(UserModel.Instance.UserProfileVo.SizzlingJackpotLastBet) == "JackpotGrand")
                {
                    // From Grand down to Minor, Minor gets min-bet constants and Major gets the
                    // mid-bet ones, which RefreshJackpotContainers and TryShowJackpot also use for
                    // Major at the Minor tier.
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot =
                        RecountSpinIndex(UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter,
                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MIN_BET,
                            (1 / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_MIN_BET_MINOR));
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMajorSpinIndexSiceLastJackpot =
                        RecountSpinIndex(UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter,
                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET,
                            (1 / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_MID_BET_MAJOR));
                }
            }
            else if (GetJackpotIdByBet(Bet) == "JackpotMajor") //switchol som na srednj bet
            {
                if (GetJackpotIdByBet(UserModel.Instance.UserProfileVo.SizzlingJackpotLastBet) == "JackpotMinor")
                {
                    // From Minor up to Major, the Minor index moves to mid-bet constants; the
                    // Major index is kept as stored.
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot =
                        RecountSpinIndex(UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter,
                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MID_BET,
                            (1 / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_MID_BET_MINOR));
                }
                else if (GetJackpotIdByBet(UserModel.Instance.UserProfileVo.SizzlingJackpotLastBet) == "JackpotMajor")
                {
                    //nie je tu nic treba
                }
                else if (GetJackpotIdByBet(UserModel.Instance.UserProfileVo.SizzlingJackpotLastBet) == "JackpotGrand")
                {
                    // From Grand down to Major, both lower tiers move to mid-bet constants.
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot =
                        RecountSpinIndex(UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter,
                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MID_BET,
                            (1 / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_MID_BET_MINOR));
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMajorSpinIndexSiceLastJackpot =
                        RecountSpinIndex(UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter,
                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET,
                            (1 / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_MID_BET_MAJOR));
                }
            }
            else if (GetJackpotIdByBet(Bet) == "JackpotGrand") //switchol som na najvyssi bet
            {
                if (GetJackpotIdByBet(UserModel.Instance.UserProfileVo.SizzlingJackpotLastBet) == "JackpotMinor")
                {
                    // From Minor up to Grand, Minor and Major move to max-bet constants; the Grand
                    // index is kept as stored.
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot =
                        RecountSpinIndex(UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter,
                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MAX_BET,
                            (1/ AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_MAX_BET_MINOR));
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMajorSpinIndexSiceLastJackpot =
                        RecountSpinIndex(UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter,
                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MAX_BET,
                            (1/AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_MAX_BET_MAJOR));
                }
                else if (GetJackpotIdByBet(UserModel.Instance.UserProfileVo.SizzlingJackpotLastBet) == "JackpotMajor")
                {
                    // From Major up to Grand, the same rescaling as from Minor applies.
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot =
                        RecountSpinIndex(UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter,
                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MAX_BET,
                            (1 / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_MAX_BET_MINOR));
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMajorSpinIndexSiceLastJackpot =
                        RecountSpinIndex(UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter,
                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MAX_BET,
                            (1 / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_MAX_BET_MAJOR));
                }
                else if (GetJackpotIdByBet(UserModel.Instance.UserProfileVo.SizzlingJackpotLastBet) == "JackpotGrand")
                {
                    //nie je tu nic treba
                }
            }
        }

        //ak nove kolecko bude plne, kolkokrat by som ju mohol roztiect
        private int RecountSpinIndex(float capacityCurrent, float capacityTotalNew, float spinsTotalNew)
        {
            // Maps a counter onto the spin scale: the fill fraction under the new capacity, times
            // the new spin count, rounded. Example: counter 6, new capacity 12 and 10 spins give
            // 0.5 × 10 = 5. Mathf.RoundToInt sends exact halves to the even integer, so 2.5
            // becomes 2.
            return Mathf.RoundToInt(capacityCurrent / capacityTotalNew * spinsTotalNew);
        }

        /// <summary>
        /// Locks container graphics above the current tier and plays the growing animation on
        /// unlocked containers when the bet went up. It then sizes each container from its
        /// persisted counter, the capacity and symbol scale that tier has at this bet, and a third
        /// value of 1/3, 2/3 or 1 chosen by tier and container.
        /// </summary>
        private void RefreshJackpotContainers()
        {
            //odomknem vsetkym kontaynerom graphiku
            JackpotView._JackpotMinorContainer.SetIsGraphicsLocked(false);
            // Major is locked only at the Minor tier; Grand is locked at the Minor and Major
            // tiers; Minor is never locked.
            JackpotView._JackpotMajorContainer.SetIsGraphicsLocked(GetJackpotIdByBet(Bet) == "JackpotMinor");
            JackpotView._JackpotGrandContainer.SetIsGraphicsLocked(
                GetJackpotIdByBet(Bet) == "JackpotMinor" || GetJackpotIdByBet(Bet) == "JackpotMajor");

            //upravim daco aj rastuci efekt
            if (UserModel.Instance.UserProfileVo.SizzlingJackpotLastBet < Bet) //switchol som na väčší bet, treba animovat
            {
                // Reached only when the stored last bet is below Bet. The lock states were set
                // above, before these IsLocked checks run.
                if (!JackpotView._JackpotMinorContainer.IsLocked())
                {
                    JackpotView._JackpotMinorContainer.AnimateGrowing();
                }
                if (!JackpotView._JackpotMajorContainer.IsLocked())
                {
                    JackpotView._JackpotMajorContainer.AnimateGrowing();
                }
                if (!JackpotView._JackpotGrandContainer.IsLocked())
                {
                    JackpotView._JackpotGrandContainer.AnimateGrowing();
                }
            }

                // Minor tier sizing: Minor uses min-bet constants, Major the mid-bet ones and
                // Grand the max-bet ones, the same capacities TryShowJackpot checks at this tier.
                if (GetJackpotIdByBet(Bet) == "JackpotMinor")
                {
                    JackpotView._JackpotMinorContainer.SetSize(UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MIN_BET,
                        0.33333334f,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MIN_BET_SCALE);

                    JackpotView._JackpotMajorContainer.SetSize(UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET,
                        0.6666667f,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MID_BET_SCALE);

                    JackpotView._JackpotGrandContainer.SetSize(UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET,
                        1f,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE);
                }
                else if (GetJackpotIdByBet(Bet) == "JackpotMajor")
                {
                    // Major tier sizing: Minor and Major use mid-bet constants, and Grand uses
                    // max-bet constants.
                    JackpotView._JackpotMinorContainer.SetSize(UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MID_BET,
                        0.6666667f,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MID_BET_SCALE);

                    JackpotView._JackpotMajorContainer.SetSize(UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET,
                        0.6666667f,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MID_BET_SCALE);

                    JackpotView._JackpotGrandContainer.SetSize(UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET,
                        1f,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE);
                }
                else
                {
                    // Grand tier sizing: every container uses max-bet constants.
                    JackpotView._JackpotMinorContainer.SetSize(UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MAX_BET,
                        1f,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MAX_BET_SCALE);

                    JackpotView._JackpotMajorContainer.SetSize(UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MAX_BET,
                        1f,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MAX_BET_SCALE);

                    JackpotView._JackpotGrandContainer.SetSize(UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET,
                        1f,
                        AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE);
                }
            


        }

        /// <summary>
        /// Maps a bet to its highest unlocked tier by exact comparison with economy config entry 0.
        /// Its MinBet gives Minor, its MaxBet gives Major, and every other value, including an
        /// unlisted bet, gives Grand. The returned strings are compared directly throughout the
        /// class, so all three ids must stay spelled this way.
        /// </summary>
        private string GetJackpotIdByBet(long bet)
        {
            if (bet == AllDefinitions.Economy.GetBetsConfigList("SlotDefSizzlingJackpot")[0].MinBet)
            {
                return "JackpotMinor";
            }
            if (bet == AllDefinitions.Economy.GetBetsConfigList("SlotDefSizzlingJackpot")[0].MaxBet)
            {
                return "JackpotMajor";
            }
            return "JackpotGrand";


        }

        #endregion

        #region Spin

        /// <summary>
        /// Adds two conditions to the base checks: a running jackpot sequence and any pending free
        /// spins. The buttons therefore stay disabled while a jackpot plays and until the last free
        /// spin has started, because the count drops at the start of that spin.
        /// </summary>
        protected override bool GetIsButtonsDisabled()
        {
            return IsSpinning || IsAutoSpin || IsWin || _isJackpotANimationInProgress || UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins > 0;
        }

        /// <summary>
        /// The spin button acts on the current phase, checked in this order: jackpot sequence, win
        /// counting, spinning reels, an unclaimed paid win, and only otherwise a new spin.
        /// base.SpinButtonClick runs first, and the rest is skipped when the button is not
        /// interactable.
        /// </summary>
        public override void SpinButtonClick()
        {
            base.SpinButtonClick();

            if (!ListaBot.SpinButtonScript.SpinButton.interactable)
            {
                return;
            }

            // During a jackpot sequence, a press only resets the time scale and never starts a
            // spin.
            if (_isJackpotANimationInProgress)
            {
                RefreshTimeScale(false);
                return;
            }
            if (IsCountingWin)
            {
                // RefreshTimeScale(true) is requested only once the win sequence has run 0.21 s;
                // earlier presses do nothing.
                if (WinAnimationSequence != null && WinAnimationSequence.Elapsed(true) >= 0.21f)
                {
                    RefreshTimeScale(true);
                }
                return;
            }
            if (IsSpinning)
            {
                // RefreshTimeScale(true) is requested only while the stop timeline still has time
                // left. After its last callback, presses do nothing until OnSpinComplete clears
                // IsSpinning.
                if (SpinSequence.Elapsed(true) < SpinSequence.Duration(true))
                {
                    RefreshTimeScale(true);
                }
                return;
            }
            // A paid win still on screen (IsWin, which CalculateWin never sets on free spins)
            // makes the press show the win animation instead of spinning.
            if (IsWin && UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins <= 0)
            {
                ListaBot.ShowWinAnimation();
                return;
            }

            // Reached only when none of the phases above holds.
            Spin();
        }

        /// <summary>
        /// Only recounts the game session; ProcessWin does the same at its start.
        /// </summary>
        public override void SpinBeforeProcessWin()
        {
            RideHelper.RecountGameSessionBeforeSpin();
        }

        /// <summary>
        /// Two start paths. With free spins pending, base.Spin is not called: flags are set,
        /// TotalWin is cleared, ProcessWin picks the result, and the persisted count drops by one
        /// and is saved before the reels move. On the last free spin the count is therefore already
        /// 0, which later steps use to spot the final spin. Otherwise base.Spin decides, and a
        /// false result returns before anything rotates.
        /// </summary>
        public override bool Spin()
        {
            if (UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins > 0) //tak ak je FG neklada sa bet a neodchadza penazenka tam kde by mala
            {
                _isFreeSpin = true;

                IsSpinning = true;

                RideHelper.RecountGameSessionBeforeSpin();

                TotalWin = 0;

                ProcessWin();

                UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins--;
                FreeSpinsPanel.SetSpins(UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins);

                UserModel.Instance.UserProfileVo.Save();

                // Free spins dispatch SpinType.FeaturedSpin from here.
                OnSpinStart.Dispatch(SpinType.FeaturedSpin);
            }
            else
            {
                _isFreeSpin = false;

                if (!base.Spin())
                {
                    return false;
                }
            }
            // Refreshes the buttons now that IsSpinning, and on free spins the lower count, is in
            // place.
            RefreshButtons();

            SoundManager.PlaySFX(SoundModel.Instance.SlotSizzling.SizzlingSpin);
            // Each reel gets a rotation value of 13. On free spins, reels 2 and 4 get -13, so
            // neighbouring reels receive opposite signs.
            int k1 = 13;
            int k2 = 13;

            if (_isFreeSpin)
            {
                k2 = k2 * -1;
            }

            Valec1.Rotate(k1);
            Valec2.Rotate(k2);
            Valec3.Rotate(k1);
            Valec4.Rotate(k2);
            Valec5.Rotate(k1);

            float tempTime = 0;

            // Stop timeline: Valec1 stops at 0.8 s, then one more reel every 0.2 s, and Valec5 at
            // 1.6 s. Its duration is therefore 1.6 s, which SpinButtonClick compares with the
            // elapsed time. The win is evaluated from Valec5's rotation-finished signal, not from
            // the end of this sequence.
            SpinSequence = DOTween.Sequence();
            // Tagged with TweensId like every other sequence in this class, so anything acting on
            // that id covers all of them.
            SpinSequence.SetId(TweensId);

            tempTime += 0.8f;
            SpinSequence.InsertCallback(tempTime, () =>
            {
                Valec1.Stop();
            });

            tempTime += 0.2f;
            SpinSequence.InsertCallback(tempTime, () =>
            {
                Valec2.Stop();
            });

            tempTime += 0.2f;
            SpinSequence.InsertCallback(tempTime, () =>
            {
                Valec3.Stop();
            });

            tempTime += 0.2f;
            SpinSequence.InsertCallback(tempTime, () =>
            {
                Valec4.Stop();
            });

            tempTime += 0.2f;
            SpinSequence.InsertCallback(tempTime, () =>
            {
                Valec5.Stop();
            });
            return true;
        }

        /// <summary>
        /// Handler for every reel's SignalRotationFinished. Valec5 is the last reel the stop
        /// timeline stops, so its signal is taken as the end of the spin.
        /// </summary>
        private void SpinValecSequenceComplete(ValecScript valec)
        {
            OnValecSpinComplete(valec);
            if (valec == Valec5)
            {
                OnSpinComplete();
            }
        }

        private void OnSpinComplete()
        {
            // The time scale is reset before the win is evaluated and its animations start.
            RefreshTimeScale(false);

            // Evaluated while IsSpinning is still true; the buttons are refreshed only after it is
            // cleared.
            CalculateWin();

            IsSpinning = false;
            RefreshButtons();

            // The count reaches 0 when the last free spin starts, so this branch runs once, at the
            // end of that spin.
            if (_isFreeSpin && UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins <= 0)
            {
                OnFeatureGameEnd();
            }
        }

        /// <summary>
        /// Initialises every reel with the same item prefab path, _itemHeight, a rotation step
        /// limit of 3 and no clipping bar, then subscribes the rotation-finished and item-click
        /// handlers. The generator tools call this with isGeneratorMode true after writing
        /// _rotateItemsTypes, and then read the reels' items.
        /// </summary>
        protected override void InitValce(bool isGeneratorMode = false)
        {
            Valec1.Init("ValecItems/SizzlingJackpotValecItem", _itemHeight, maximumRotationStep: 3, showClipingBar: false, isGeneratorMode: isGeneratorMode);
            Valec2.Init("ValecItems/SizzlingJackpotValecItem", _itemHeight, maximumRotationStep: 3, showClipingBar: false, isGeneratorMode: isGeneratorMode);
            Valec3.Init("ValecItems/SizzlingJackpotValecItem", _itemHeight, maximumRotationStep: 3, showClipingBar: false, isGeneratorMode: isGeneratorMode);
            Valec4.Init("ValecItems/SizzlingJackpotValecItem", _itemHeight, maximumRotationStep: 3, showClipingBar: false, isGeneratorMode: isGeneratorMode);
            Valec5.Init("ValecItems/SizzlingJackpotValecItem", _itemHeight, maximumRotationStep: 3, showClipingBar: false, isGeneratorMode: isGeneratorMode);

            foreach (ValecScript valec in Cylinders)
            {
                valec.SignalRotationFinished.AddListener(SpinValecSequenceComplete);
                valec.SignalValecItemClick.AddListener(SignalValecItemClick);
            }
        }

        private void SignalValecItemClick(IValecItemScript valecItem)
        {
            // Clicking a reel item replaces its type with the next one from
            // SizzlingJackpotSymbols.
            valecItem.SetType(SizzlingJackpotSymbols.GetNextSymbol(valecItem._type));
        }

        /// <summary>
        /// Builds each reel's spinning strip from 20 types produced by GetRandomSelectedType, with
        /// a per-reel change chance of 45–79 percent, so strips show runs of repeated symbols. Paid
        /// spins also scatter 0–3 jackpot symbols of the unlocked tiers over random strip slots.
        /// Last, every reel gets three random final items, which ProcessWin overwrites when it
        /// finds a prototype with at least 15 symbols.
        /// </summary>
        protected override void NaplnValce()
        {
            int valecItemsCount = 20;
            // Random.Range on ints excludes the upper bound, so the chance is 45 to 79.
            // _prewRandomType is not reset between reels, so each strip continues from the type
            // the previous one ended on.
            var chancyNaZmenu = Random.Range(45, 80);
            List<int> _rotateItemsTypesTemp = new List<int>();
            for (int i = 0; i < valecItemsCount; i++)
            {
                _rotateItemsTypesTemp.Add(GetRandomSelectedType(_rotateItemsTypesTemp, chancyNaZmenu));
            }
            Valec1._rotateItemsTypes = _rotateItemsTypesTemp;


            chancyNaZmenu = Random.Range(45, 80);
            _rotateItemsTypesTemp = new List<int>();
            for (int i = 0; i < valecItemsCount; i++)
            {
                _rotateItemsTypesTemp.Add(GetRandomSelectedType(_rotateItemsTypesTemp, chancyNaZmenu));
            }
            Valec2._rotateItemsTypes = _rotateItemsTypesTemp;


            chancyNaZmenu = Random.Range(45, 80);
            _rotateItemsTypesTemp = new List<int>();
            for (int i = 0; i < valecItemsCount; i++)
            {
                _rotateItemsTypesTemp.Add(GetRandomSelectedType(_rotateItemsTypesTemp, chancyNaZmenu));
            }
            Valec3._rotateItemsTypes = _rotateItemsTypesTemp;

            chancyNaZmenu = Random.Range(45, 80);
            _rotateItemsTypesTemp = new List<int>();
            for (int i = 0; i < valecItemsCount; i++)
            {
                _rotateItemsTypesTemp.Add(GetRandomSelectedType(_rotateItemsTypesTemp, chancyNaZmenu));
            }
            Valec4._rotateItemsTypes = _rotateItemsTypesTemp;

            chancyNaZmenu = Random.Range(45, 80);
            _rotateItemsTypesTemp = new List<int>();
            for (int i = 0; i < valecItemsCount; i++)
            {
                _rotateItemsTypesTemp.Add(GetRandomSelectedType(_rotateItemsTypesTemp, chancyNaZmenu));
            }
            Valec5._rotateItemsTypes = _rotateItemsTypesTemp;

            //zmiesam jackpotove symboly
            if (!_isFreeSpin)
            {
                // Random.Range(0, 4) gives 0 to 3 symbols. Each lands on a random slot of a random
                // reel and may overwrite an earlier one.
                var jackpotSymbolsCount = Random.Range(0, 4);
                for (int i = 0; i < jackpotSymbolsCount; i++)
                {
                    int jackpotSymbolToAdd;
                    // Only symbols of tiers the bet unlocks are drawn: Grand draws any of -1, -2
                    // and -3, Major draws -1 or -2, and Minor draws only -1.
                    switch (GetJackpotIdByBet(Bet))
                    {
                        case "JackpotGrand":
                            jackpotSymbolToAdd = Randomizer.RandomObject(-1, -2, -3);
                            break;
                        case "JackpotMajor":
                            jackpotSymbolToAdd = Randomizer.RandomObject(-1, -2);
                            break;
                        default:
                            jackpotSymbolToAdd = -1;
                            break;
                    }

                    // Reel index 0 to 4, since the upper bound 5 is excluded.
                    int jackpotSymbolToAddWhichLine = Random.Range(0, 5);
                    Cylinders[jackpotSymbolToAddWhichLine]._rotateItemsTypes[Random.Range(0, Cylinders[jackpotSymbolToAddWhichLine]._rotateItemsTypes.Count)] = jackpotSymbolToAdd;
                }
            }


            //Treba doplnit zoznam posledných 3 v liste pretoze nehraju sa efekty symbolov vyhernych kombinacii
            var _lastItemsTypesTemp = new List<int>{ };
            // The final-item lists reuse the change chance rolled for the last reel.
            for (int i = 0; i < 3; i++)
            {
                _lastItemsTypesTemp.Add(GetRandomSelectedType(_lastItemsTypesTemp, chancyNaZmenu));
            }
            Valec1.SetLastItems(_lastItemsTypesTemp);

            _lastItemsTypesTemp = new List<int> { };
            for (int i = 0; i < 3; i++)
            {
                _lastItemsTypesTemp.Add(GetRandomSelectedType(_lastItemsTypesTemp, chancyNaZmenu));
            }
            Valec2.SetLastItems(_lastItemsTypesTemp);

            _lastItemsTypesTemp = new List<int> { };
            for (int i = 0; i < 3; i++)
            {
                _lastItemsTypesTemp.Add(GetRandomSelectedType(_lastItemsTypesTemp, chancyNaZmenu));
            }
            Valec3.SetLastItems(_lastItemsTypesTemp);

            _lastItemsTypesTemp = new List<int> { };
            for (int i = 0; i < 3; i++)
            {
                _lastItemsTypesTemp.Add(GetRandomSelectedType(_lastItemsTypesTemp, chancyNaZmenu));
            }
            Valec4.SetLastItems(_lastItemsTypesTemp);

            _lastItemsTypesTemp = new List<int> { };
            for (int i = 0; i < 3; i++)
            {
                _lastItemsTypesTemp.Add(GetRandomSelectedType(_lastItemsTypesTemp, chancyNaZmenu));
            }
            Valec5.SetLastItems(_lastItemsTypesTemp);
        }

        #endregion

        #region WIN

        /// <summary>
        /// Picks this spin's result, with later steps overriding earlier ones: the brain prototype,
        /// then LevelEngineBoss.WinPrototype, then the feature-game and multiplier test switches.
        /// On free spins, a brain type 7 prototype replaces all of these. A result with at least 15
        /// symbols becomes the reels' final rows and, as a clone, LastPrototype. Otherwise the
        /// random rows from NaplnValce stay, and LastPrototype and FreeJackpotIndexes keep their
        /// earlier values.
        /// </summary>
        public override void ProcessWin()
        {
            RideHelper.RecountGameSessionBeforeSpin();

            // The strips are rebuilt first because NaplnValce also writes random final rows, which
            // the prototype below must replace.
            NaplnValce();

            
          // The brain chooses from the bet, the level's prototype set, the current soft currency
          // and the player level.
          WinPrototypeVo loginWinPrototypeVo = BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet, "Levels/SizzlingJackpot", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());

            //GetWinPrototypeBeforeSpin testovacia logika
            if (LevelEngineBoss.Instance.WinPrototype != null)
            {
                loginWinPrototypeVo = LevelEngineBoss.Instance.WinPrototype;
            }
        

            //pokial je zaseknutý FG dám tam náhodný megawin brain
            if (LevelEngineBoss.Instance.TestZadelFeatureGame)
            {
                // The feature-game test switch takes a prototype by the level's prefab id and logs
                // an error.
                loginWinPrototypeVo = BrainScript.Instance.GetFeatureGamePrototypeByLevelPrefabId(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
                Debug.LogError("Sizzling nema Fíčurovku - davam megawin");
            }
            if (LevelEngineBoss.Instance.TestZadelNasobok)
            {
                float wantedMultiplier = LevelEngineBoss.Instance._testNasobok;

                List<float> wantedMultiplierList = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SlotStettings.WantedMulitpliers;
                // A multiplier missing from the level settings falls back to the first configured
                // one, and the configured list is logged joined by ';'.
                if (wantedMultiplierList.IndexOf(wantedMultiplier) == -1)//ak taký násobok nebol v settingoch namiesto neho dám tam dajaky existujuci
                {
                    wantedMultiplier = wantedMultiplierList[0];
                    var wantedMultiplierListPrint = string.Join(";", wantedMultiplierList.Select(x => x.ToString()).ToArray());
                    Debug.LogError(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId + " nema taky nasoobok definovany! su definovane tieto:" + wantedMultiplierListPrint);
                }

                // A random prototype with that multiplier then replaces the earlier choice.
                loginWinPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(wantedMultiplier, "Levels/SizzlingJackpot");
            }

            //free games --> tp 7 - random vyhra
            if (_isFreeSpin)
            {
                // Free spins ignore every choice above.
                loginWinPrototypeVo = WinPrototypes.Instance.GetPrototypeByBrainType(7, LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);

                if (loginWinPrototypeVo != null && loginWinPrototypeVo.SymbolTypes.Count >= 15)
                {
                    // The swap goes on a copy: the shared prototype must not change.
                    loginWinPrototypeVo = loginWinPrototypeVo.DeepClone();
                    // Swaps positions 3 and 5, then 9 and 11: the first and third symbols of reels
                    // 2 and 4, the same reels that Spin gives a negated rotation value on free
                    // spins.
                    loginWinPrototypeVo.SymbolTypes.Swap(3, 5);
                    loginWinPrototypeVo.SymbolTypes.Swap(9, 11);
                }
            }

            if (loginWinPrototypeVo != null && loginWinPrototypeVo.SymbolTypes.Count >= 15)
            {
                // The prototype layout is reel by reel, three symbols each: 0–2 for Valec1, 3–5
                // Valec2, 6–8 Valec3, 9–11 Valec4, 12–14 Valec5. GetRange returns a new list, so a
                // later change to the prototype needs another SetLastItems, as DoplnJackpotSymbol
                // does.
                Valec1.SetLastItems(loginWinPrototypeVo.SymbolTypes.GetRange(0, 3).ToList());
                Valec2.SetLastItems(loginWinPrototypeVo.SymbolTypes.GetRange(3, 3).ToList());
                Valec3.SetLastItems(loginWinPrototypeVo.SymbolTypes.GetRange(6, 3).ToList());
                Valec4.SetLastItems(loginWinPrototypeVo.SymbolTypes.GetRange(9, 3).ToList());
                Valec5.SetLastItems(loginWinPrototypeVo.SymbolTypes.GetRange(12, 3).ToList());

                // Cloned again, so DoplnJackpotSymbol can write jackpot symbols into LastPrototype
                // without touching the chosen prototype.
                LastPrototype = loginWinPrototypeVo.DeepClone();

                // Free positions are those whose per-index parameter is non-zero.
                // VygenerujPrototype sets that parameter to 1 on each visible position outside
                // every winning line.
                FreeJackpotIndexes.Clear();
                for (int i = 0; i < LastPrototype.SymbolTypes.Count; i++)
                {
                    if (LastPrototype.GetParameter(i) == 0)
                    {
                        continue;
                    }
                    FreeJackpotIndexes.Add(i);
                }
            }

            // Reset for every spin, paid or free, before any jackpot symbol can be placed.
            LastJackpotSymbols = new List<int>();

            // Free spins get no jackpot drops, and their spin indexes do not advance.
            if (!_isFreeSpin)
            {
                OsefujJackpot();
            }
        }

        /// <summary>
        /// Paid-spin jackpot step. It advances the spins-since-last-jackpot index of every tier the
        /// bet unlocks, saves, then drops Minor, Major and Grand symbols in that order. Each drop
        /// uses up a free position and raises that tier's counter, which changes the chance on the
        /// next check.
        /// </summary>
        private void OsefujJackpot()
        {
            //pripocitam counter v suctovacom
            switch (GetJackpotIdByBet(Bet))
            {
                // The Minor tier advances only the Minor index; Major advances Minor and Major;
                // Grand advances all three.
                case "JackpotMinor":
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot++;
                    break;
                case "JackpotMajor":
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot++;
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMajorSpinIndexSiceLastJackpot++;
                    break;
                case "JackpotGrand":
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot++;
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMajorSpinIndexSiceLastJackpot++;
                    UserModel.Instance.UserProfileVo.SizzlingJackpotGrandSpinIndexSiceLastJackpot++;
                    break;
            }
            UserModel.Instance.UserProfileVo.Save();

            //a dopíšem symboly
            for (int i = 0; i < GetMinorJackpotSymbolsToAddCount(); i++)
            {
                // The loop condition calls GetMinorJackpotSymbolsToAddCount again before every
                // pass, with fresh rolls over the positions still free. The loop ends at the first
                // check whose new count is not above the pass number i.
                DoplnJackpotSymbol(-1);
            }
            // Major and Grand drop after Minor and see only the positions Minor left free. At
            // tiers that lock them, their probability methods return 0.
            for (int i = 0; i < GetMajorJackpotSymbolsToAddCount(); i++)
            {
                DoplnJackpotSymbol(-2);
            }
            for (int i = 0; i < GetGrandJackpotSymbolsToAddCount(); i++)
            {
                DoplnJackpotSymbol(-3);
            }
        }

        /// <summary>
        /// Linear weight of the counter's fill ratio: it equals fgrShiftDefined at ratio 0 and 1 at
        /// ratio 0.5, and keeps rising beyond that. Example with shift 0.4: ratio 0 gives 0.4, 0.5
        /// gives 1.0, and 0.999 gives about 1.6.
        /// </summary>
        float FGR(float fgrShiftDefined, float ratio)
        {
            return 2 * (1 - fgrShiftDefined) * ratio + fgrShiftDefined;
        }

        /// <summary>
        /// Per-spin chance for a tier's symbol. The fill ratio and the spin ratio (the spin index
        /// over 1/fgrDefined spins) are each capped at 0.999, so 1 minus either stays positive. The
        /// result is FGR(fill) × fgrDefined × beta, where beta = (1 − fill) / (1 − spin ratio) is
        /// clamped to the configured bounds. A counter filling ahead of the spin count lowers the
        /// chance; one lagging behind raises it.
        /// </summary>
        float FGR2(float fgrDefined, float fgrShiftDefined, float currentCapacity, float maxCapacity, float currentSpinIndex)
        {
            //stanovit hranicne hodnoty capcity:
            float ratioCapacity = currentCapacity / maxCapacity;

            //stanovit hranicne hodnoty index spinu
            // Fc len pre totalny stav akonstantu = 0.3 => 1/0.3333 = 3.333333333333333333333333333333 spinov moze kolesiko vydrzat bez jackpot symbolu
            float ratioSpin = currentSpinIndex / (1 / fgrDefined);

            //vynolovanie hranicnych prippadov (1.1->0.9 && 1.001->0.999)
            if (ratioCapacity >= 0.999f)
            {
                // Counters over capacity, for example 15 of 12 giving 1.25, are cut here.
                ratioCapacity = 0.999f;
            }
            if (ratioSpin >= 0.999f)
            {
                // Likewise, a spin index past 1/fgrDefined spins, for example 12 spins with
                // fgrDefined 0.1 giving 1.2, is cut to 0.999.
                ratioSpin = 0.999f;
            }
            //korekcia

            float fgr = FGR(fgrShiftDefined, ratioCapacity);
            // Worked example with fgrDefined 0.1, shift 0.5, counter 3 of 12 and index 5: fill
            // 0.25, spin ratio 0.5, FGR 0.75, beta 0.75 / 0.5 = 1.5. If 1.5 lies inside the
            // bounds, the result is 0.75 × 0.1 × 1.5 = 0.1125.
            float betaNasobic = (1 - ratioCapacity) / (1 - ratioSpin);
            betaNasobic = Mathf.Clamp(betaNasobic, AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_BETA_NASOBIC_DOLNA_HRANICA_MIN, AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_BETA_NASOBIC_HORNA_HRANICA_MAX);
            // A beta at or below the lower bound, including one just raised to it by the clamp,
            // turns the chance off completely.
            if (betaNasobic <= AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_BETA_NASOBIC_DOLNA_HRANICA_MIN)
            {
                betaNasobic = 0;
            }
            return fgr * fgrDefined * betaNasobic;
        }

        /// <summary>pravdepodobnost padnutia symbolu</summary>
        private int GetMinorJackpotSymbolsToAddCount()
        {
            // Splits the tier's chance over the free positions: each of the n positions is rolled
            // once with chance p/n, so the expected count is p while p ≤ n. Example: p = 0.3 and n
            // = 10 give ten rolls at 0.03 each. With no free positions, the loop does not run and
            // the count is 0.
            int symbolsCountFreeSpaces = FreeJackpotIndexes.Count;
            int addedSymbols = 0;

            float probability = GetMinorJackpotSymbolProbability();
            for (int i = 0; i < symbolsCountFreeSpaces; i++)
            {
                float rolledValue = UnityEngine.Random.value;
                if (rolledValue <= probability / symbolsCountFreeSpaces)
                {
                    addedSymbols++;
                }
            }

            return addedSymbols;
        }

        /// <summary>pravdepodobnost padnutia symbolu</summary>
        private float GetMinorJackpotSymbolProbability()
        {
            // Chance for the Minor symbol at the current tier. FGR2 gets that tier's FGR constant,
            // the Minor shift, the persisted Minor counter and index, and the tier's capacity. The
            // result is multiplied by capacity / symbol scale, the number of symbols needed to
            // fill the counter, since DoplnJackpotSymbol adds one scale per symbol. Example:
            // capacity 12 and scale 2 multiply the chance by 6.
            float symbolsProbability = 0;

            switch (GetJackpotIdByBet(Bet))
            {
                case "JackpotMinor":
                    symbolsProbability = FGR2(AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_MIN_BET_MINOR,
                                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_SHIFT_MINOR,
                                            UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter,
                                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MIN_BET,
                                            UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot) * (AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MIN_BET / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MIN_BET_SCALE);
                    break;
                case "JackpotMajor":
                    symbolsProbability = FGR2(AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_MID_BET_MINOR,
                                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_SHIFT_MINOR,
                                            UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter,
                                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MID_BET,
                                            UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot) * (AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MID_BET / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MID_BET_SCALE);
                    break;
                case "JackpotGrand":
                    symbolsProbability = FGR2(AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_MAX_BET_MINOR,
                                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_SHIFT_MINOR,
                                            UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter,
                                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MAX_BET,
                                            UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot) * (AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MAX_BET / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MAX_BET_SCALE);
                    break;
            }
            return symbolsProbability;
        }

        /// <summary>pravdepodobnost padnutia symbolu</summary>
        private int GetMajorJackpotSymbolsToAddCount()
        {
            // Same splitting as the Minor count, using the Major chance.
            int symbolsCountFreeSpaces = FreeJackpotIndexes.Count;
            int addedSymbols = 0;

            float probability = GetMajorJackpotSymbolProbability();
            for (int i = 0; i < symbolsCountFreeSpaces; i++)
            {
                float rolledValue = UnityEngine.Random.value;
                if (rolledValue <= probability / symbolsCountFreeSpaces)
                {
                    addedSymbols++;
                }
            }

            return addedSymbols;
        }

        /// <summary>pravdepodobnost padnutia symbolu</summary>
        private float GetMajorJackpotSymbolProbability()
        {
            // Major has no case for the Minor tier, so there this stays 0.
            float symbolsProbability = 0;

            switch (GetJackpotIdByBet(Bet))
            {
                case "JackpotMajor":
                    symbolsProbability = FGR2(AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_MID_BET_MAJOR,
                                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_SHIFT_MAJOR,
                                            UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter,
                                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET,
                                            UserModel.Instance.UserProfileVo.SizzlingJackpotMajorSpinIndexSiceLastJackpot) * (AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MID_BET_SCALE);
                    break;
                case "JackpotGrand":
                    symbolsProbability = FGR2(AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_MAX_BET_MAJOR,
                                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_SHIFT_MAJOR,
                                            UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter,
                                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MAX_BET,
                                            UserModel.Instance.UserProfileVo.SizzlingJackpotMajorSpinIndexSiceLastJackpot) * (AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MAX_BET / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MAX_BET_SCALE);
                    break;
            }
            return symbolsProbability;
        }

        /// <summary>pravdepodobnost padnutia symbolu</summary>
        private int GetGrandJackpotSymbolsToAddCount()
        {
            // Same splitting as the Minor count, using the Grand chance.
            int symbolsCountFreeSpaces = FreeJackpotIndexes.Count;
            int addedSymbols = 0;

            float probability = GetGrandJackpotSymbolProbability();
            for (int i = 0; i < symbolsCountFreeSpaces; i++)
            {
                float rolledValue = UnityEngine.Random.value;
                if (rolledValue <= probability / symbolsCountFreeSpaces)
                {
                    addedSymbols++;
                }
            }

            return addedSymbols;
        }

        /// <summary>pravdepodobnost padnutia symbolu</summary>
        private float GetGrandJackpotSymbolProbability()
        {
            // Non-zero only at the Grand tier.
            float symbolsProbability = 0;

            switch (GetJackpotIdByBet(Bet))
            {
                case "JackpotGrand":
                    symbolsProbability = FGR2(AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_MAX_BET_GRAND,
                                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_SHIFT_GRAND,
                                            UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter,
                                            AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET,
                                            UserModel.Instance.UserProfileVo.SizzlingJackpotGrandSpinIndexSiceLastJackpot) * (AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE);
                    break;
            }

            return symbolsProbability;
        }

        /// <summary>
        /// Places one jackpot symbol into the spin's result. A random free index of LastPrototype
        /// takes the symbol and leaves FreeJackpotIndexes, and all five reels' final rows are
        /// rewritten. The tier's counter grows by its symbol scale for this bet, the type is
        /// recorded in LastJackpotSymbols, and the profile is saved. Whether or not a position was
        /// found, the same type is also written into a random slot of one reel's strip.
        /// </summary>
        private void DoplnJackpotSymbol(int jackpotSymbolType)
        {
            WinPrototypeVo winPrototypeVo = LastPrototype;
            int symbolIndex = 0;

            if (winPrototypeVo != null && winPrototypeVo.SymbolTypes.Count >= 15)
            {
                if (FreeJackpotIndexes.Count > 0)
                {
                    // Random.Range on ints excludes the upper bound, so any listed index can be
                    // drawn.
                    int indexSymbolToChange = FreeJackpotIndexes[UnityEngine.Random.Range(0, FreeJackpotIndexes.Count)];
                    winPrototypeVo.SymbolTypes[indexSymbolToChange] = jackpotSymbolType;
                    // Remove drops that value from the list, so a position takes at most one
                    // jackpot symbol per spin.
                    FreeJackpotIndexes.Remove(indexSymbolToChange);
                    // Reel of the position: indexes 0–2 give 0, 3–5 give 1, up to 12–14 giving 4;
                    // for example 7 / 3 = 2.33 becomes 2.
                    symbolIndex = (int)(indexSymbolToChange / 3f);

                    // All five reels are rewritten from the updated prototype, even though only
                    // one changed.
                    Valec1.SetLastItems(winPrototypeVo.SymbolTypes.GetRange(0, 3).ToList());
                    Valec2.SetLastItems(winPrototypeVo.SymbolTypes.GetRange(3, 3).ToList());
                    Valec3.SetLastItems(winPrototypeVo.SymbolTypes.GetRange(6, 3).ToList());
                    Valec4.SetLastItems(winPrototypeVo.SymbolTypes.GetRange(9, 3).ToList());
                    Valec5.SetLastItems(winPrototypeVo.SymbolTypes.GetRange(12, 3).ToList());

                    LastPrototype = winPrototypeVo;

                    switch (jackpotSymbolType)
                    {
                        case -1:
                            LastJackpotSymbols.Add(jackpotSymbolType);
                            // Minor counter growth depends on the tier: the min-, mid- or max-bet
                            // symbol scale.
                            if (GetJackpotIdByBet(Bet) == "JackpotMinor")
                            {
                                UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter += AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MIN_BET_SCALE;
                            }
                            else if (GetJackpotIdByBet(Bet) == "JackpotMajor")
                            {
                                UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter += AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MID_BET_SCALE;
                            }
                            else
                            {
                                UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter += AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MAX_BET_SCALE;
                            }
                            break;

                        case -2:
                            LastJackpotSymbols.Add(jackpotSymbolType);
                            // Major uses the mid-bet scale at the Major tier and the max-bet scale
                            // otherwise.
                            if (GetJackpotIdByBet(Bet) == "JackpotMajor")
                            {
                                UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter += AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MID_BET_SCALE;
                            }
                            else
                            {
                                UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter += AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MAX_BET_SCALE;
                            }
                            break;

                        case -3:
                            LastJackpotSymbols.Add(jackpotSymbolType);
                            // Grand always uses the max-bet scale.
                            UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter += AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE;
                            break;
                    }
                    UserModel.Instance.UserProfileVo.Save();

                }
            }

            // The strip reel is the one before the result's reel, wrapping from the first reel to
            // Valec5: position 7 (reel index 2) marks Cylinders[1]. When no position was taken,
            // symbolIndex is still 0 and becomes 4, so Valec5's strip gets the symbol without any
            // counter change.
            symbolIndex--;
            if (symbolIndex < 0)
            {
                symbolIndex = 4;
            }
            Cylinders[symbolIndex]._rotateItemsTypes[UnityEngine.Random.Range(0, Cylinders[symbolIndex]._rotateItemsTypes.Count)] = jackpotSymbolType;

        }

        private int GetRandomType()
        {
            // Random.Range(1, 9) on ints gives any type from 1 to 8, including 7 and the wild 8.
            return Random.Range(1, 9);
        }

        private int GetRandomFruitType()
        {
            // Types 1 to 6 only, never 7 or 8.
            return Random.Range(1, 7);
        }

        /// <summary>
        /// Strip generator with memory. It normally repeats _prewRandomType, but after a 7 or 8 it
        /// switches to a random 1–6, and with pravdepodobnostZmeny percent chance the value is
        /// replaced by any 1–8. Example with 60: a 3 is followed by another 3 at least 40 percent
        /// of the time. The result becomes the previous type for the next call, across reels and
        /// calls.
        /// </summary>
        private int GetRandomSelectedType(List<int> valecSymbols, int pravdepodobnostZmeny = 50)
        {
            //predchadzajuci je previous
            int vlozenyTyp = _prewRandomType;
            if (_prewRandomType == 8) //previous WILD
            {
                vlozenyTyp = GetRandomFruitType();
            }
            if (_prewRandomType == 7) //previous SEVEN
            {
                vlozenyTyp = GetRandomFruitType();
            }

            // Random.Range(0, 100) yields 0 to 99, so the chance is exactly pravdepodobnostZmeny
            // percent.
            if (Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                vlozenyTyp = GetRandomType();
            }
            _prewRandomType = vlozenyTyp;

            return vlozenyTyp;
        }

        /// <summary>
        /// Low variant for the generator fills: it keeps the previous type or, with the given
        /// chance, takes a random 1–6. It does not replace a previous 7 or 8 on its own, so it
        /// stays within 1–6 when seeded with such a type, as NaplnValceDebugLow does.
        /// </summary>
        private int GetRandomSelectedLowType(List<int> valecSymbols, int pravdepodobnostZmeny = 50)
        {
            //predchadzajuci je previous
            int vlozenyTyp = _prewRandomType;
            if (Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                vlozenyTyp = GetRandomFruitType();
            }
            _prewRandomType = vlozenyTyp;
            return vlozenyTyp;
        }

        /// <summary>
        /// Evaluates the stopped reels. It collects winning lines, gives each a multiplier, builds
        /// the item list, and converts the multipliers into credits at the current Bet.
        /// IsCountingWin is set first and stays on through the line animations.
        /// </summary>
        protected override void CalculateWin()
        {
            IsCountingWin = true;

            _vyherneKombinacie = new List<SizzlingJackpotWinLineVo>();
            SpocitajLines();

            FixAndRecountMultipliers();

            //musim si spravit current stav
            RegenZoznamVyhernychItemovCurrent();

            //sucet vyhernych multiplierov za linie a prepocet do kreditov.
            TotalWin = 0;
            TotalWinMultiplier = 0;
            foreach (SizzlingJackpotWinLineVo t in _vyherneKombinacie)
            {
                // The float multiplier goes through decimal, which keeps at most 7 significant
                // digits, then through double, and the long cast truncates. Example: Bet 100 with
                // lines of 2 and 5 gives TotalWin 700 and TotalWinMultiplier 7.
                TotalWin += (long)(Bet * (double)(decimal)t._betWinMultiplier);
                TotalWinMultiplier += t._betWinMultiplier;
            }
            // CalculateWin never sets IsWin on free spins, so SpinButtonClick does not stop on
            // those wins; they add up through CurrentWin in AnimateWinLine instead.
            IsWin = TotalWin > 0 && !_isFreeSpin;
            base.CalculateWin();
        }

        private void RegenZoznamVyhernychItemovCurrent()
        {
            // One item can lie on several lines; the Contains check keeps each item once.
            _zoznamVyhernychItemovCurrent = new List<SizzlingJackpotValecItemScript>();
            foreach (SizzlingJackpotWinLineVo t in _vyherneKombinacie)
            {
                foreach (SizzlingJackpotValecItemScript t1 in t._items)
                {
                    if (!_zoznamVyhernychItemovCurrent.Contains(t1))
                    {
                        _zoznamVyhernychItemovCurrent.Add(t1);
                    }
                }
            }
        }

        protected override void ShowBigWinAnimationsOnItems()
        {
            // Items shared by several lines get the flare and corner animation once per line.
            foreach (SizzlingJackpotWinLineVo t in _vyherneKombinacie)
            {
                foreach (SizzlingJackpotValecItemScript t1 in t._items)
                {
                    t1.AnimateBigFlare();
                    t1.AnimateCorner();
                }
            }
        }

        /// <summary>
        /// Line evaluation, paying left to right from Valec1. Each line reads the item at Path[r] +
        /// 1 on every reel, the same rows 1 to 3 that CollectJackpotSymbols and VygenerujPrototype
        /// treat as visible. The line's symbol is the first non-wild (8) from the left, or 8 when
        /// all five are wild. The longest run of that symbol or wilds from reel 1 wins if it is 5,
        /// 4 or 3 long, or 2 long for symbol 1 only.
        /// </summary>
        private void SpocitajLines()
        {
            for (int i = 0; i < Lines.Count; i++)
            {
                SizzlingJackpotValecItemScript itemValec1 = Valec1._valecItems[Lines[i].Path[0] + 1].Item.GetComponent<SizzlingJackpotValecItemScript>();
                SizzlingJackpotValecItemScript itemValec2 = Valec2._valecItems[Lines[i].Path[1] + 1].Item.GetComponent<SizzlingJackpotValecItemScript>();
                SizzlingJackpotValecItemScript itemValec3 = Valec3._valecItems[Lines[i].Path[2] + 1].Item.GetComponent<SizzlingJackpotValecItemScript>();
                SizzlingJackpotValecItemScript itemValec4 = Valec4._valecItems[Lines[i].Path[3] + 1].Item.GetComponent<SizzlingJackpotValecItemScript>();
                SizzlingJackpotValecItemScript itemValec5 = Valec5._valecItems[Lines[i].Path[4] + 1].Item.GetComponent<SizzlingJackpotValecItemScript>();

                // Example: 8, 8, 3, 3, 5 gives symbol 3. The five-check fails at reel 5 and the
                // four-check wins with 4 items and 2 wilds. Likewise, 8, 8, 8, 8, 5 gives symbol 5
                // with all five items.
                int kombinaciaInt = 0;
                SizzlingJackpotWinLineVo winData = new SizzlingJackpotWinLineVo();

                //vyhra moze byt zlozena z WILD a jednej iny typu -> Ak je na prvej pozicii WILD musim hladat prve iba stastia naliavo
                if (itemValec1._type != 8)
                {
                    kombinaciaInt = itemValec1._type;
                }
                else
                {
                    if (itemValec2._type != 8)
                    {
                        kombinaciaInt = itemValec2._type;
                    }
                    else if (itemValec3._type != 8)
                    {
                        kombinaciaInt = itemValec3._type;
                    }
                    else if (itemValec4._type != 8)
                    {
                        kombinaciaInt = itemValec4._type;
                    }
                    else if (itemValec5._type != 8)
                    {
                        kombinaciaInt = itemValec5._type;
                    }
                    else
                    {
                        kombinaciaInt = 8; //WILD je na vsetkych poziciach
                    }
                }

                winData._symbolType = kombinaciaInt; //important

                // A jackpot symbol at the front, or after only wilds, ends the evaluation of this
                // line. One further right just breaks the run, because it matches neither the
                // symbol nor 8.
                if (winData._symbolType == -1 || winData._symbolType == -2 || winData._symbolType == -3)
                {
                    continue;
                }

                //ak je kombinacia zo 5
                if (itemValec1._type == kombinaciaInt || itemValec1._type == 8)
                {
                    if (itemValec2._type == kombinaciaInt || itemValec2._type == 8)
                    {
                        if (itemValec3._type == kombinaciaInt || itemValec3._type == 8)
                        {
                            if (itemValec4._type == kombinaciaInt || itemValec4._type == 8)
                            {
                                if (itemValec5._type == kombinaciaInt || itemValec5._type == 8)
                                {
                                    //vyhra
                                    winData._lineNumber = i;
                                    winData._items.Add(itemValec1);
                                    winData._items.Add(itemValec2);
                                    winData._items.Add(itemValec3);
                                    winData._items.Add(itemValec4);
                                    winData._items.Add(itemValec5);
                                }
                            }
                        }
                    }
                }

                //ak je kombinacia zo 4
                if (winData._items.Count == 0 && (itemValec1._type == kombinaciaInt || itemValec1._type == 8))
                {
                    if (itemValec2._type == kombinaciaInt || itemValec2._type == 8)
                    {
                        if (itemValec3._type == kombinaciaInt || itemValec3._type == 8)
                        {
                            if (itemValec4._type == kombinaciaInt || itemValec4._type == 8)
                            {
                                //vyhra
                                winData._lineNumber = i;
                                winData._items.Add(itemValec1);
                                winData._items.Add(itemValec2);
                                winData._items.Add(itemValec3);
                                winData._items.Add(itemValec4);
                            }
                        }
                    }
                }

                //ak je kombinacia zo 3
                if (winData._items.Count == 0 && (itemValec1._type == kombinaciaInt || itemValec1._type == 8))
                {
                    if (itemValec2._type == kombinaciaInt || itemValec2._type == 8)
                    {
                        if (itemValec3._type == kombinaciaInt || itemValec3._type == 8)
                        {
                            //vyhra
                            winData._lineNumber = i;
                            winData._items.Add(itemValec1);
                            winData._items.Add(itemValec2);
                            winData._items.Add(itemValec3);
                        }
                    }
                }

                //ak je kombinacia zo 2
                if (winData._items.Count == 0 && (itemValec1._type == kombinaciaInt || itemValec1._type == 8))
                {
                    if (itemValec2._type == kombinaciaInt || itemValec2._type == 8)
                    {
                        // Two of a kind pays only for symbol 1; a two-long run of any other symbol
                        // leaves the line without a win.
                        if (kombinaciaInt == 1)
                        {
                            //vyhra
                            winData._lineNumber = i;
                            winData._items.Add(itemValec1);
                            winData._items.Add(itemValec2);
                        }
                    }
                }

                // Wilds are counted only among the items in the run, not on the rest of the line.
                if (winData._items.Count > 0)
                {
                    foreach (SizzlingJackpotValecItemScript itemScript in winData._items)
                    {
                        if (itemScript._type == 8)
                        {
                            winData._wildCount++;
                        }
                    }
                    _vyherneKombinacie.Add(winData);
                }
            }
        }

        private void FixAndRecountMultipliers()
        {
            foreach (SizzlingJackpotWinLineVo item in _vyherneKombinacie)
            {
                CountBetMultiplierInWinline(item);
            }
        }

        /// <summary>
        /// Pay table by symbol and run length, then a wild bonus that doubles per wild: 1 wild ×2,
        /// 2 ×4, 3 ×8, 4 ×16, and five wilds pay a flat 100. Examples: symbol 5 with four items and
        /// one wild gives 10 × 2 = 20; 8, 8, 8, 8, 7 gives 100 × 16 = 1600. Any combination not
        /// listed keeps the starting value 1.
        /// </summary>
        private void CountBetMultiplierInWinline(SizzlingJackpotWinLineVo winline)
        {
            float multiplier = 1;
            switch (winline._symbolType)
            {
                case 1:
                    if (winline._items.Count == 2)
                    {
                        multiplier = 1;
                    }
                    else if (winline._items.Count == 3)
                    {
                        multiplier = 2;
                    }
                    else if (winline._items.Count == 4)
                    {
                        multiplier = 5;
                    }
                    else if (winline._items.Count == 5)
                    {
                        multiplier = 10;
                    }
                    break;
                case 2:
                case 3:
                case 4:
                    if (winline._items.Count == 3)
                    {
                        multiplier = 2;
                    }
                    else if (winline._items.Count == 4)
                    {
                        multiplier = 5;
                    }
                    else if (winline._items.Count == 5)
                    {
                        multiplier = 10;
                    }
                    break;
                case 5:
                case 6:
                    if (winline._items.Count == 3)
                    {
                        multiplier = 5;
                    }
                    else if (winline._items.Count == 4)
                    {
                        multiplier = 10;
                    }
                    else if (winline._items.Count == 5)
                    {
                        multiplier = 20;
                    }
                    break;
                case 7:
                    if (winline._items.Count == 3)
                    {
                        multiplier = 10;
                    }
                    else if (winline._items.Count == 4)
                    {
                        multiplier = 40;
                    }
                    else if (winline._items.Count == 5)
                    {
                        multiplier = 100;
                    }
                    break;
                // An all-wild line has symbol 8 and lands here. It logs and is then set to 100 by
                // the five-wild rule below.
                case 8:
                    //toto by nemalo nastat, uz vyssie je vyhra kombinacii len s jedným WILD-om
                    Debug.Log("CountBetMultiplierInWinline - invalid winline._symbolType");
                    break;
            }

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
                multiplier = 100;
            }

            winline._betWinMultiplier = multiplier;
        }

        /// <summary>
        /// Builds the win presentation on WinAnimationSequence. If jackpot symbols landed, a 1 s
        /// collect step starts at 0.2 s. Then comes one callback per winning line, and finally
        /// either the free-spin final window, 0.4 s later, or ShowWinCombinationsComplete. With no
        /// lines and no jackpot symbols, completion fires at 0.2 s.
        /// </summary>
        protected override void ShowWinCombinations()
        {
            WinAnimationSequence = DOTween.Sequence();
            WinAnimationSequence.SetId(TweensId);

            float tempTime = 0.2f;
            //animacia symbolov do fakty
            if (LastJackpotSymbols.Count > 0)
            {
                CollectJackpotSymbols();
                tempTime += 1.0f;
            }

            //animacia v celej dlzke
            for (int i = 0; i < _vyherneKombinacie.Count; i++)
            {
                // Copied on every pass because a C# for-loop variable is one variable shared by
                // all lambdas; without the copy, every callback would see the final i.
                int lineOrder = i;
                // Line duration: 0.7 s, plus 1 s with any wild, minus 0.2 s for two items, plus
                // extra time by length and symbol (for example three 5s or 6s add 0.4 s, four 7s
                // add 6 s). Three 5s without a wild last 1.1 s.
                float animTime = 0.7f;
                if (_vyherneKombinacie[i]._wildCount > 0)
                {
                    animTime += 1;
                }
                if (_vyherneKombinacie[i]._items.Count == 2)
                {
                    animTime -= 0.2f;
                }
                else if (_vyherneKombinacie[i]._items.Count == 3)
                {
                    switch (_vyherneKombinacie[i]._symbolType)
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                            animTime += 0.2f;
                            break;
                        case 5:
                        case 6:
                            animTime += 0.4f;
                            break;
                        case 7:
                            animTime += 1.3f;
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
                            animTime += 0.4f;
                            break;
                        case 5:
                        case 6:
                            animTime += 1f;
                            break;
                        case 7:
                            animTime += 6f;
                            break;
                    }
                }
                else if (_vyherneKombinacie[i]._items.Count == 5)
                {
                    switch (_vyherneKombinacie[i]._symbolType)
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                            animTime += 1.2f;
                            break;
                        case 5:
                        case 6:
                            animTime += 1.2f;
                            break;
                        case 7:
                            animTime += 6f;
                            break;
                    }
                }

                // AnimateWinLine both shows the line and adds its credits, so the displayed win
                // grows line by line in this timeline's order.
                WinAnimationSequence.InsertCallback(tempTime, () =>
                {
                    AnimateWinLine(lineOrder, animTime);
                });

                tempTime += 1.2f;
                if (_vyherneKombinacie[i]._wildCount > 0)
                {
                    tempTime += 1;
                }
                if (_vyherneKombinacie[i]._items.Count == 2)
                {
                    tempTime -= 0.2f;
                }
                else if (_vyherneKombinacie[i]._items.Count == 3)
                {
                    switch (_vyherneKombinacie[i]._symbolType)
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                            tempTime += 0.2f;
                            break;
                        case 5:
                        case 6:
                            tempTime += 0.4f;
                            break;
                        case 7:
                            tempTime += 1.3f;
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
                            tempTime += 0.4f;
                            break;
                        case 5:
                        case 6:
                            tempTime += 1f;
                            break;
                        case 7:
                            tempTime += 6f;
                            break;
                    }
                }
                else if (_vyherneKombinacie[i]._items.Count == 5)
                {
                    switch (_vyherneKombinacie[i]._symbolType)
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                            tempTime += 1.2f;
                            break;
                        case 5:
                        case 6:
                            tempTime += 1.2f;
                            break;
                        case 7:
                            tempTime += 6f;
                            break;
                    }
                }
            }


            // On the final free spin, the closing window shows the total CurrentWin instead of
            // completing here; ShowPanelEndFreeSpinsComplete ends with the same
            // ShowWinCombinationsComplete call.
            if (_isFreeSpin && UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins <= 0)
            {
                tempTime += 0.4f;//toto je tu aby finalne okno sa zobrazilo po odcitani vyhry.
                WinAnimationSequence.InsertCallback(tempTime, () =>
                {
                    FGWindow.ShowFinalWinWindow(CurrentWin);
                });
            }
            else
            {
                // Otherwise the presentation completes once the last line's slot has passed.
                WinAnimationSequence.InsertCallback(tempTime, () =>
                {
                    ShowWinCombinationsComplete();
                });
            }
        }

        /// <summary>
        /// Shows one winning line. It stops every line's item animations and highlights, animates
        /// each item with its place in the run and the line colour, and draws the line through all
        /// five reels with a half-item extension at each end. While IsCountingWin holds, it also
        /// adds the line's credits to CurrentWin and saves them as the free-spin running total.
        /// </summary>
        private void AnimateWinLine(int lineOrder, float animTime = 0.4f)
        {
            ClearWinlines();

            SizzlingJackpotWinLineVo vyhernaKombinacie = _vyherneKombinacie[lineOrder];

            for (int i = 0; i < vyhernaKombinacie._items.Count; i++)
            {
                // animacia  vyhernej kombinacie
                Color lineColor = Color.yellow;

                //linka (ak je WYN tak vynulujem cislo aby to spravne odbavilo)
                if (vyhernaKombinacie._lineNumber >= 0)
                {
                    // Yellow remains only for a negative line number.
                    lineColor = Lines[vyhernaKombinacie._lineNumber].Color;
                }

                // Each item gets the symbol, its place in the run, the run length, the colour and
                // the wild count.
                vyhernaKombinacie._items[i].Animate(vyhernaKombinacie._symbolType, i, vyhernaKombinacie._items.Count, lineColor, vyhernaKombinacie._wildCount);
            }

            List<Vector3> _positions = new List<Vector3>();

            // The drawn path always spans all five reels along the line's Path, even for shorter
            // runs.
            Vector3 item1 = Valec1._valecItems[Lines[vyhernaKombinacie._lineNumber].Path[0] + 1].Item.transform.position;
            Vector3 item2 = Valec2._valecItems[Lines[vyhernaKombinacie._lineNumber].Path[1] + 1].Item.transform.position;
            Vector3 item3 = Valec3._valecItems[Lines[vyhernaKombinacie._lineNumber].Path[2] + 1].Item.transform.position;
            Vector3 item4 = Valec4._valecItems[Lines[vyhernaKombinacie._lineNumber].Path[3] + 1].Item.transform.position;
            Vector3 item5 = Valec5._valecItems[Lines[vyhernaKombinacie._lineNumber].Path[4] + 1].Item.transform.position;

            // The outer end points sit half an item width (59 units) left of Valec1's item and
            // right of Valec5's, multiplied by the canvas scale; with scale 0.5 that is 29.5.
            Vector3 item0 = item1 + Vector3.Scale(new Vector3 { x = -_itemWidth / 2f, y = 0, z = 0 }, new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY));
            Vector3 item6 = item5 + Vector3.Scale(new Vector3 { x = _itemWidth / 2f, y = 0, z = 0 }, new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY));

            _positions.Add(item0);
            _positions.Add(item1);
            _positions.Add(item2);
            _positions.Add(item3);
            _positions.Add(item4);
            _positions.Add(item5);
            _positions.Add(item6);
            HighlightLine.AddLine(_positions, Lines[vyhernaKombinacie._lineNumber].Color, 6);


            // Credits are added only while IsCountingWin is set; ShowWinCombinationsComplete
            // clears it.
            if (IsCountingWin)
            {
                // Same Bet × multiplier conversion as in CalculateWin, so the line amounts add up
                // to TotalWin once every callback has run.
                CurrentWin += (long)(Bet * (double)(decimal)vyhernaKombinacie._betWinMultiplier);
                // Written for every line, paid or free; Init reads it back when it restores a
                // free-spin session.
                UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpinsCurrentWin = CurrentWin;
                ListaBot.RefreshWin(true, animTime);

                if (TotalWinMultiplier > 0)
                {
                  ListaBot.AnimationWinPlay(lineOrder, _vyherneKombinacie.Count, TotalWinMultiplier);
                }
                UserModel.Instance.UserProfileVo.Save();
            }
        }

        /// <summary>
        /// Plays the jackpot pickup. Every visible item (rows 1 to Count − 2) with a jackpot type
        /// breaks at once, and 1 s later it flies from its position into the matching container: -1
        /// to Minor, -2 to Major, -3 to Grand. positionFrom is a new local on every pass, so each
        /// callback keeps its own start point.
        /// </summary>
        private void CollectJackpotSymbols()
        {
            //animacia
            Sequence jackpotSymbolsCollectSequence = DOTween.Sequence();
            // Shares TweensId with the other sequences but is separate from WinAnimationSequence,
            // which only shifts its own line callbacks by 1 s for this step.
            jackpotSymbolsCollectSequence.SetId(TweensId);

            float tempTime = 1f;
            foreach (ValecScript valec in Cylinders)
            {
                for (int i = 1; i < valec._valecItems.Count - 1; i++)
                {
                    if (valec._valecItems[i]._type == -1)
                    {
                        ((SizzlingJackpotValecItemScript)valec._valecItems[i]).AnimationBreakJackpotSymbol();
                        Vector3 positionFrom = valec._valecItems[i].Item.transform.position;

                        // All three tier branches send -1 symbols to the Minor container.
                        if (GetJackpotIdByBet(Bet) == "JackpotMinor")
                        {
                            jackpotSymbolsCollectSequence.InsertCallback(tempTime, () =>
                            {
                                JackpotView._JackpotMinorContainer.CollectElementWithAnimation(positionFrom);
                            });
                        }
                        else if (GetJackpotIdByBet(Bet) == "JackpotMajor")
                        {
                            jackpotSymbolsCollectSequence.InsertCallback(tempTime, () =>
                            {
                                JackpotView._JackpotMinorContainer.CollectElementWithAnimation(positionFrom);
                            });
                        }
                        else
                        {
                            jackpotSymbolsCollectSequence.InsertCallback(tempTime, () =>
                            {
                                JackpotView._JackpotMinorContainer.CollectElementWithAnimation(positionFrom);
                            });
                        }
                    }
                    else if (valec._valecItems[i]._type == -2)
                    {
                        ((SizzlingJackpotValecItemScript)valec._valecItems[i]).AnimationBreakJackpotSymbol();
                        Vector3 positionFrom = valec._valecItems[i].Item.transform.position;

                        // Both branches send -2 symbols to the Major container.
                        if (GetJackpotIdByBet(Bet) == "JackpotMajor")
                        {
                            jackpotSymbolsCollectSequence.InsertCallback(tempTime, () =>
                            {
                                JackpotView._JackpotMajorContainer.CollectElementWithAnimation(positionFrom);
                            });
                        }
                        else
                        {
                            jackpotSymbolsCollectSequence.InsertCallback(tempTime, () =>
                            {
                                JackpotView._JackpotMajorContainer.CollectElementWithAnimation(positionFrom);
                            });
                        }
                    }
                    else if (valec._valecItems[i]._type == -3)
                    {
                        ((SizzlingJackpotValecItemScript)valec._valecItems[i]).AnimationBreakJackpotSymbol();
                        Vector3 positionFrom = valec._valecItems[i].Item.transform.position;

                        jackpotSymbolsCollectSequence.InsertCallback(tempTime, () =>
                        {
                            JackpotView._JackpotGrandContainer.CollectElementWithAnimation(positionFrom);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Ends a spin's presentation. After the base completion, AfterEverySpinActions runs the
        /// analytics and follow-up checks. The risk button blinks for a paid win with no
        /// WinPopupType, or for a finished free-spin session with a collected win. Then
        /// IsCountingWin goes off, the highlights clear, and under auto-spin the next spin starts
        /// unless the sequence was killed.
        /// </summary>
        protected override void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false)
        {
            base.ShowWinCombinationsComplete(winAnimationSequenceWasKilled);
            WinAnimationSequence = null;
            ListaBot.AnimationWinStop();

            // The second argument is true only on the final free spin, whose start already brought
            // the count to 0.
            AfterEverySpinActions(_isFreeSpin, _isFreeSpin && UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins <= 0, winAnimationSequenceWasKilled);

            //RiskButton if win
            if (((TotalWin > 0 && !_isFreeSpin && UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins <= 0) && WinPopupType == null) || (CurrentWin > 0 && _isFreeSpin && UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins <= 0))
            {
                //riskbutton blink 1
                ListaBot.RiskButton.CanBlink = true;
            }

            // Must be cleared before ZobrazVyherneKombinacieFinalClear, which passes it to every
            // item's SetIsDisabled.
            IsCountingWin = false;
            RefreshTimeScale(false);

            ZobrazVyherneKombinacieFinalClear();

            // A killed sequence stops the auto-spin chain from continuing here.
            if (IsAutoSpin && !winAnimationSequenceWasKilled)
            {
                SpinButtonClick();
            }
        }

        /// <summary>
        /// Clears the highlights and sets the disabled state of the first five items of every reel
        /// from IsCountingWin.
        /// </summary>
        private void ZobrazVyherneKombinacieFinalClear()
        {
            ClearWinlines();

            foreach (ValecScript valec in Cylinders)
            {
                for (int j = 0; j < 5; j++)
                {
                    SizzlingJackpotValecItemScript itemCurrent = valec._valecItems[j].Item.GetComponent<SizzlingJackpotValecItemScript>();
                    itemCurrent.SetIsDisabled(IsCountingWin);
                }
            }
        }

        /// <summary>
        /// Stops every item of every winning line, not only the line shown last, then removes all
        /// drawn lines.
        /// </summary>
        private void ClearWinlines()
        {
            foreach (SizzlingJackpotWinLineVo t in _vyherneKombinacie)
            {
                foreach (SizzlingJackpotValecItemScript t1 in t._items)
                {
                    t1.StopAnimation();
                }
            }

            HighlightLine.ClearLines();
        }

        /// <summary>
        /// Level-up is held back until the free spins are used up.
        /// </summary>
        protected override bool TryShowLevelUp()
        {
            if (UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins > 0)
            {
                return false;
            }
            return base.TryShowLevelUp();
        }

        /// <summary>
        /// After a win, at most one follow-up runs, in this priority: jackpot, level-up, full piggy
        /// bank, rate dialog (only when credits were won). Every one except level-up stops a
        /// running auto-spin.
        /// </summary>
        protected override void AfterWinSpinActions(long lastWinCredits)
        {
            if (TryShowJackpot())
            {
                StopAutoSpin(IsAutoSpin);
            }            
            else if (TryShowLevelUp())
            {
            }
            else if (TryShowPiggyBankFull())
            {
                StopAutoSpin(IsAutoSpin);
            }
            else if (lastWinCredits > 0 && RateUsMediator.Instance.TryShowRateDialog())
            {
                StopAutoSpin(IsAutoSpin);
            }
        }

        /// <summary>
        /// Reports the spin end for paid spins and for the final free spin, not for the free spins
        /// before it. When the win sequence was killed, the reported balance excludes TotalWin.
        /// Without a current win, it runs the jackpot, level-up and piggy-bank chain itself; with a
        /// win this chain is skipped here, and AfterWinSpinActions holds the same chain.
        /// </summary>
        protected override void AfterEverySpinActions(bool isFeatureSpin, bool featuregameEnd, bool winAnimationSequenceWasKilled)
        {
            if (!isFeatureSpin || featuregameEnd)
            {
                if (winAnimationSequenceWasKilled)
                {
                    AnalyticsWrapper.ReportSpinEnd(ProfileHelper.GetSoftCurrency() - TotalWin, TotalWin, TotalWinMultiplier, featuregameEnd);
                }
                else
                {
                    AnalyticsWrapper.ReportSpinEnd(ProfileHelper.GetSoftCurrency(), TotalWin, TotalWinMultiplier, featuregameEnd);
                }
            }
            if (CurrentWin <= 0)
            {
                if (TryShowJackpot())
                {
                    StopAutoSpin(IsAutoSpin);
                }
                else if (TryShowLevelUp())
                {
                }
                else if (TryShowPiggyBankFull())
                {
                    StopAutoSpin(IsAutoSpin);
                }
            }
        }

        /// <summary>
        /// A tier is ready only when its persisted counter has reached the capacity for the current
        /// bet and this spin dropped that tier's symbol. Only tiers the bet unlocks are checked,
        /// with the same capacities TryShowJackpot and RefreshJackpotContainers use.
        /// </summary>
        private bool IsJackpotReady()
        {
            if (GetJackpotIdByBet(Bet) == "JackpotMinor")
            {
                return UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter >= AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MIN_BET &&
                       LastJackpotSymbols.Any(x => x == -1);
            }
            else if (GetJackpotIdByBet(Bet) == "JackpotMajor")
            {
                return (UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter >= AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MID_BET &&
                        LastJackpotSymbols.Any(x => x == -1)) || (UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter >= AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET &&
                        LastJackpotSymbols.Any(x => x == -2));
            }
            else
            {
                return (UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter >= AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MAX_BET &&
                        LastJackpotSymbols.Any(x => x == -1)) || (UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter >= AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MAX_BET &&
                        LastJackpotSymbols.Any(x => x == -2)) || (UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter >= AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET &&
                        LastJackpotSymbols.Any(x => x == -3));
            }
        }

        /// <summary>
        /// Pays at most one tier per call, checking Minor, then Major, then Grand. The paid counter
        /// keeps only what extra symbols of that tier in this spin added above capacity. The
        /// collected total rises, the spin index resets and the profile is saved at once. The
        /// container breaks 1 s later and the tier's wheel popup opens at 4 s;
        /// _isJackpotANimationInProgress stays set until JackpotWinComplete clears it.
        /// </summary>
        private bool TryShowJackpot()
        {
            if (IsJackpotReady())
            {
                // Blocks spins and buttons through GetIsButtonsDisabled and SpinButtonClick.
                _isJackpotANimationInProgress = true;
                RefreshButtons();

                Sequence jackpotShowSequence = DOTween.Sequence();
                jackpotShowSequence.SetId(TweensId);

                float showTime = 1;
                float waitTime = 3;

                float minorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MAX_BET;
                float majorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MAX_BET;
                float grandJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;
                float minorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MAX_BET_SCALE;
                float majorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MAX_BET_SCALE;
                float grandJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE;

                // Same tier capacities and scales as IsJackpotReady and RefreshJackpotContainers.
                if (GetJackpotIdByBet(Bet) == "JackpotMinor")
                {
                    minorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MIN_BET;
                    majorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET;
                    grandJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;
                    minorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MIN_BET_SCALE;
                    majorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MID_BET_SCALE;
                    grandJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE;
                }
                else if (GetJackpotIdByBet(Bet) == "JackpotMajor")
                {
                    minorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MID_BET;
                    majorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET;
                    grandJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;
                    minorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MID_BET_SCALE;
                    majorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MID_BET_SCALE;
                    grandJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE;
                }
                else
                {
                    minorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MAX_BET;
                    majorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MAX_BET;
                    grandJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;
                    minorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MAX_BET_SCALE;
                    majorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MAX_BET_SCALE;
                    grandJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE;
                }


                if (UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter >= minorJackpotSymbolsForJackpotCapacityMultiplier)
                {
                    if (LastJackpotSymbols.Any(x => x == -1))
                    {
                        // The amount taken is the counter minus one symbol scale per extra -1 of
                        // this spin, but at least the capacity. Example with capacity 12 and scale
                        // 2: counter 14 after two symbols takes 14 − 2 = 12 and leaves 2; counter
                        // 13 with two symbols gives 11, raised to 12, leaving 1.
                        float minorJackpotTotalWinned = UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter - ((LastJackpotSymbols.Count(x => x == -1) - 1) * minorJackpotSymbolProbabilityMultiplier);
                        if (minorJackpotTotalWinned < minorJackpotSymbolsForJackpotCapacityMultiplier)
                        {
                            minorJackpotTotalWinned = minorJackpotSymbolsForJackpotCapacityMultiplier;
                        }
                        UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter -= minorJackpotTotalWinned;
                        if (UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter < 0)
                        {
                            UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter = 0;
                        }

                        UserModel.Instance.UserProfileVo.SizzlingJackpotMinorTotalCollectedCount += 1;

                        // The spin index restarts, so FGR2's spin ratio begins again from 0 for
                        // this tier.
                        UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot = 0;
                        UserModel.Instance.UserProfileVo.Save();

                        jackpotShowSequence.InsertCallback(showTime, () =>
                        {
                            JackpotView._JackpotMinorContainer.AnimationBreak();
                        });

                        // The popup opens 3 s after the break animation starts and gets Bet and
                        // the slot definition id.
                        jackpotShowSequence.InsertCallback(showTime + waitTime, () =>
                        {
                            //display jackpot popup with ID
                            ScreenHolder.Instance.ShowScreen<JackpotMinorWheelPopUpView>(popup =>
                            {
                                popup.SetParams(Bet, "SlotDefSizzlingJackpot");
                             });
                        });
                        return true;
                    }
                }

                // Major and Grand follow the same rules with their own counters, capacities and
                // scales, and are reached only when Minor did not pay.
                if (UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter >= majorJackpotSymbolsForJackpotCapacityMultiplier)
                {
                    if (LastJackpotSymbols.Any(x => x == -2))
                    {
                        float majorJackpotTotalWinned = UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter - ((LastJackpotSymbols.Count(x => x == -2) - 1) * majorJackpotSymbolProbabilityMultiplier);
                        if (majorJackpotTotalWinned < majorJackpotSymbolsForJackpotCapacityMultiplier)
                        {
                            majorJackpotTotalWinned = majorJackpotSymbolsForJackpotCapacityMultiplier;
                        }
                        UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter -= majorJackpotTotalWinned;
                        if (UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter < 0)
                        {
                            UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter = 0;
                        }

                        UserModel.Instance.UserProfileVo.SizzlingJackpotMajorTotalCollectedCount += 1;

                        UserModel.Instance.UserProfileVo.SizzlingJackpotMajorSpinIndexSiceLastJackpot = 0;
                        UserModel.Instance.UserProfileVo.Save();

                        jackpotShowSequence.InsertCallback(showTime, () =>
                        {
                            JackpotView._JackpotMajorContainer.AnimationBreak();
                        });
                        jackpotShowSequence.InsertCallback(showTime + waitTime, () =>
                        {
                            //display jackpot popup with ID
                            ScreenHolder.Instance.ShowScreen<JackpotMajorWheelPopUpView>(popup =>
                            {
                                popup.SetParams(Bet, "SlotDefSizzlingJackpot");
                            });
                        });
                        return true;
                    }
                }



                if (UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter >= grandJackpotSymbolsForJackpotCapacityMultiplier)
                {
                    if (LastJackpotSymbols.Any(x => x == -3))
                    {
                        float grandJackpotTotalWinned = UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter - ((LastJackpotSymbols.Count(x => x == -3) - 1) * grandJackpotSymbolProbabilityMultiplier);
                        if (grandJackpotTotalWinned < grandJackpotSymbolsForJackpotCapacityMultiplier)
                        {
                            grandJackpotTotalWinned = grandJackpotSymbolsForJackpotCapacityMultiplier;
                        }
                        UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter -= grandJackpotTotalWinned;
                        if (UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter < 0)
                        {
                            UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter = 0;
                        }

                        UserModel.Instance.UserProfileVo.SizzlingJackpotGrandTotalCollectedCount += 1;

                        UserModel.Instance.UserProfileVo.SizzlingJackpotGrandSpinIndexSiceLastJackpot = 0;
                        UserModel.Instance.UserProfileVo.Save();

                        jackpotShowSequence.InsertCallback(showTime, () =>
                        {
                            JackpotView._JackpotGrandContainer.AnimationBreak();
                        });
                        jackpotShowSequence.InsertCallback(showTime + waitTime, () =>
                        {
                            //display jackpot popup with ID
                            ScreenHolder.Instance.ShowScreen<JackpotGrantWheelPopUpView>(popup =>
                            {
                                popup.SetParams(Bet, "SlotDefSizzlingJackpot");
                            });
                        });
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Receives winCredits and winFreeSpins. It starts the feature game, resizes the containers
        /// for the reduced counter, adds the spins at the current Bet and resets the free-spin
        /// running win. If another tier is also ready, that tier's sequence starts and this returns
        /// with the buttons still blocked. Only after the last tier does it unblock, run
        /// AfterWinSpinActions, save and resume a waiting auto-spin.
        /// </summary>
        public override void JackpotWinComplete(long winCredits, int winFreeSpins)
        {
            OnFeatureGameStart();

            RefreshJackpotContainers();

            UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins += winFreeSpins;
            // Free spins are played at this bet; Init restores it from here.
            UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpinsBet = Bet;
            UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpinsCurrentWin = 0;

            FreeSpinsPanel.SetSpins(UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins);
            if (UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins > 0)
            {
                FreeSpinsPanel.Show();
            }

            // Lets several tiers won on the same spin pay one after another.
            if (TryShowJackpot())
            {
                return;
            }
            _isJackpotANimationInProgress = false;
            RefreshButtons();

            AfterWinSpinActions(winCredits);

            UserModel.Instance.UserProfileVo.Save();

            if (IsWaitingToStartAutoSpin)
            {
                StartAutoSpin();
            }
        }

        /// <summary>
        /// Closes a free-spin session after the final window. It stops auto-spin, turns a collected
        /// win into a normal win state with the risk button active, hides the panel and runs
        /// ShowWinCombinationsComplete, which sees the final free spin and reports it.
        /// </summary>
        public void ShowPanelEndFreeSpinsComplete()
        {
            StopAutoSpin();

            if (CurrentWin > 0)
            {
                IsWin = true;
                if (!IsAutoSpin)
                {
                    // Spin button state 3 is set only outside auto-spin.
                    ListaBot.SpinButtonScript.SetState(3);
                }
                 ListaBot.RiskButton.SetActiveRiskButton(true);
            }

            FreeSpinsPanel.Hide();
            ShowWinCombinationsComplete();
        }

        /// <summary>
        /// Generator tool: fills random final rows on five-item strips, re-initialises the reels in
        /// generator mode, then evaluates and logs the result.
        /// </summary>
        [ShowAsButton]
        public void VygenerujNahodnuVyhru()
        {
            NaplnValceDebug();
            InitValce(true);

            LogniInformacieOVyhre();
        }
        /// <summary>
        /// Repeats the random fill and evaluation GeneratorPocet times, then sorts the level's
        /// prototypes by bet-win multiplier.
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
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/SizzlingJackpot");
        }

        /// <summary>
        /// Low variant: fruit-only rows with an 88 percent change chance, then random 7s and wilds,
        /// before re-initialising and logging.
        /// </summary>
        [ShowAsButton]
        public void VygenerujNahodnuVyhruVersion2()
        {
            NaplnValceDebugLow();

            //pridavam nahodne dva 7
            DoplnNahodneSedmy();

            DoplnNahodneWildy();

            InitValce(true);

            LogniInformacieOVyhre();
        }
        /// <summary>
        /// Runs the Version2 fill GeneratorPocet times, then applies the same sort.
        /// </summary>
        [ShowAsButton]
        public void VygenerujPocetVersion2()
        {
            for (int i = 0; i < GeneratorPocet; i++)
            {
                NaplnValceDebugLow();

                //pridavam nahodne dva 7
                DoplnNahodneSedmy();

                DoplnNahodneWildy();

                InitValce(true);

                PridajDoZoznamuVyhier();
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/SizzlingJackpot");
        }

        /// <summary>
        /// Runs CalculateWin's evaluation steps on the current reels without touching credits,
        /// builds a prototype, and logs IsWin and its multiplier, or a rejection message when
        /// VygenerujPrototype returns null.
        /// </summary>
        [ShowAsButton]
        public void LogniInformacieOVyhre()
        {
            _vyherneKombinacie = new List<SizzlingJackpotWinLineVo>();
            SpocitajLines();

            FixAndRecountMultipliers();

            //musim si spravit current stav
            RegenZoznamVyhernychItemovCurrent();

            WinPrototypeVo winPrototypeVo = VygenerujPrototype();
            if (!winPrototypeVo.IsNullOrDestroyed())
            {
                Debug.Log("IsWin:" + winPrototypeVo.IsWin + " BetWinMultiplier:" + winPrototypeVo.BetWinMultiplier);
            }
            else
            {
                Debug.Log("nevhodny prototyp na vyhru");
            }
        }

        /// <summary>
        /// Evaluates the current reels and builds a prototype with VygenerujPrototype, using the
        /// same steps as LogniInformacieOVyhre.
        /// </summary>
        [ShowAsButton]
        public void PridajDoZoznamuVyhier()
        {
            _vyherneKombinacie = new List<SizzlingJackpotWinLineVo>();
            SpocitajLines();

            FixAndRecountMultipliers();

            //musim si spravit current stav
            RegenZoznamVyhernychItemovCurrent();

            WinPrototypeVo winPrototypeVo = VygenerujPrototype();

            List<float> wantedMultipliers = new List<float>();

            if (winPrototypeVo != null && !MozemUkladatPlnkovenasobky && wantedMultipliers.IndexOf(winPrototypeVo.BetWinMultiplier) != -1)
            {
                return;
            }
        }

        
        /// <summary>
        /// Loads the level's win prototype at ZobrazVyhruIndex into the visible rows,
        /// re-initialises the reels and logs the evaluation.
        /// </summary>
        [ShowAsButton]
        public void ZobrazVyhruNaIndexe()
        {
           NaplnValceDebug(ZobrazVyhruIndex, true);
           InitValce(true);
           LogniInformacieOVyhre();
        }

        /// <summary>
        /// Index into the level's WinPrototypes; the NEXT and PREW tools wrap it around at both
        /// ends.
        /// </summary>
        public int ZobrazVyhruIndex;

        /// <summary>
        /// Past the last prototype, the index wraps to 0.
        /// </summary>
        [ShowAsButton]
        public void ZobrazVyhruNaIndexeNEXT()
        {
            ZobrazVyhruIndex += 1;
            List<WinPrototypeVo> _prototypy = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
            if (ZobrazVyhruIndex >= _prototypy.Count)
            {
                ZobrazVyhruIndex = 0;
            }
            ZobrazVyhruNaIndexe();
        }

        /// <summary>
        /// Below 0, the index wraps to the last prototype.
        /// </summary>
        [ShowAsButton]
        public void ZobrazVyhruNaIndexePREW()
        {
            ZobrazVyhruIndex -= 1;
            if (ZobrazVyhruIndex < 0)
            {
                List<WinPrototypeVo> _prototypy = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes;
                ZobrazVyhruIndex = _prototypy.Count - 1;
            }
            ZobrazVyhruNaIndexe();
        }

        /// <summary>
        /// For every symbol 1–7, every line and every run length 2–5, writes that symbol along the
        /// line on the first l reels over a low random fill, then evaluates: 7 × Lines.Count × 4
        /// layouts. Strip index Path[j] + 1 is the row the line reads, the same offset
        /// SpocitajLines uses.
        /// </summary>
        [ShowAsButton]
        public void GenerujPoVyhernychLiniach()
        {
            //iteracia symbolami
            for (int i = 1; i <= 7; i++)
            {
                //iterracia liniami vyhercnych kombinacii
                for (int k = 0; k < Lines.Count; k++)
                {
                    //iteracia pokial je cislo alebo WYN
                    for (int l = 2; l <= 5; l++)
                    {
                        NaplnValceDebugLow();
                        DoplnNahodneSedmy();

                        for (int j = 0; j < l; j++)
                        {
                            Cylinders[j]._rotateItemsTypes[Lines[k].Path[j] + 1] = i;
                        }
                        InitValce(true);

                        PridajDoZoznamuVyhier();
                    }
                }
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/SizzlingJackpot");
        }

        /// <summary>
        /// Same sweep as GenerujPoVyhernychLiniach, with random wilds added after the line is
        /// written, so a wild may replace one of its symbols.
        /// </summary>
        [ShowAsButton]
        public void GenerujPoVyhernychLiniachPridajZolikov()
        {
            //iteracia symbolami
            for (int i = 1; i <= 7; i++)
            {
                //iterracia liniami vyhercnych kombinacii
                for (int k = 0; k < Lines.Count; k++)
                {
                    //iteracia pokial je cislo alebo WYN
                    for (int l = 2; l <= 5; l++)
                    {
                        NaplnValceDebugLow();
                        DoplnNahodneSedmy();

                        for (int j = 0; j < l; j++)
                        {
                            Cylinders[j]._rotateItemsTypes[Lines[k].Path[j] + 1] = i;
                        }

                        DoplnNahodneWildy();
                        InitValce(true);

                        PridajDoZoznamuVyhier();
                    }
                }
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/SizzlingJackpot");
        }

        /// <summary>nasadim do 1 az 3 wildov na random pozicie</summary>
        private void DoplnNahodneWildy()
        {
            // The loop bound is rolled again on each check, and Random.Range(1, 3) on ints gives 1
            // or 2. The first wild is therefore always placed and a second with chance one half,
            // possibly on the same slot. Targets are strip indexes 1–3 of a random reel.
            for (int r = 0; r < Random.Range(1, 3); r++)
            {
                Cylinders[Random.Range(0, Cylinders.Count)]._rotateItemsTypes[Random.Range(1, 4)] = 8;
            }
        }

        /// <summary>20% šanca na dva sedmy plus ak uspejem ešte dvakát ich prehodím, 60% šanca na jeden sedmy a ešte raz sa snažím o random</summary>
        private void DoplnNahodneSedmy()
        {
            // One roll picks the mode: up to 0.2, each reel independently gets a 7 with chance
            // 0.5; above 0.2 and up to 0.6, with chance 0.3; otherwise no 7 is added. The expected
            // count is 0.2 × 2.5 + 0.4 × 1.5 = 1.1 sevens, each on a random row 1–3.
            float random = UnityEngine.Random.value;
            if (random <= 0.2)
            {
                foreach (ValecScript valec in Cylinders)
                {
                    if (UnityEngine.Random.value <= 0.5)
                    {
                        valec._rotateItemsTypes[Random.Range(1, 4)] = 7;
                    }
                }
            }
            else if (random <= 0.6)
            {
                foreach (ValecScript valec in Cylinders)
                {
                    if (UnityEngine.Random.value <= 0.3)
                    {
                        valec._rotateItemsTypes[Random.Range(1, 4)] = 7;
                    }
                }
            }
        }

        /// <summary>
        /// For symbols 1–7 and each reel set from YoloCombinations, it makes a low random fill plus
        /// 7s. For symbol 7, each listed reel then gets one 7 on a random row; for other symbols,
        /// all three visible rows of each listed reel take the symbol. Each layout is then
        /// evaluated. Reel numbers are 1-based, hence the −1.
        /// </summary>
        [ShowAsButton]
        public void GenerujPoStlpcoch()
        {
            YoloCombinations();

            //iteracia symbolami
            for (int i = 1; i <= 7; i++)
            {
                for (int k = 0; k < _combinations.Count; k++)
                {
                    NaplnValceDebugLow();
                    DoplnNahodneSedmy();

                    for (int j = 0; j < _combinations[k].Count; j++)
                    {
                        if (i == 7)
                        {
                            Cylinders[(_combinations[k][j] - 1)]._rotateItemsTypes[UnityEngine.Random.Range(1, 4)] = i;
                        }
                        else
                        {
                            // By the last pass (j2 = 3), rows 1, 2 and 3 have all been set to i.
                            for (int j2 = 1; j2 < 4; j2++)
                            {
                                for (int l = 1; l <= j2; l++)
                                {
                                    Cylinders[(_combinations[k][j] - 1)]._rotateItemsTypes[l] = i;
                                }
                            }
                        }
                    }
                    InitValce(true);
                    PridajDoZoznamuVyhier();
                }
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/SizzlingJackpot");
        }

        /// <summary>
        /// Same column fills as GenerujPoStlpcoch for symbols 1 to 6, each followed by random
        /// wilds.
        /// </summary>
        [ShowAsButton]
        public void GenerujPoStlpcochAWildy()
        {
            YoloCombinations();

            //iteracia symbolami
            for (int i = 1; i < 7; i++)
            {
                for (int k = 0; k < _combinations.Count; k++)
                {
                    NaplnValceDebugLow();
                    DoplnNahodneSedmy();

                    for (int j = 0; j < _combinations[k].Count; j++)
                    {
                        if (i == 7)
                        {
                            Cylinders[(_combinations[k][j] - 1)]._rotateItemsTypes[UnityEngine.Random.Range(1, 4)] = i;
                        }
                        else
                        {
                            for (int j2 = 1; j2 < 4; j2++)
                            {
                                for (int l = 1; l <= j2; l++)
                                {
                                    Cylinders[(_combinations[k][j] - 1)]._rotateItemsTypes[l] = i;
                                }
                            }
                        }
                    }
                    DoplnNahodneWildy();
                    InitValce(true);
                    PridajDoZoznamuVyhier();
                }
            }
            WinPrototypes.Instance.SortPrototypesByBetWinMultiplier("Levels/SizzlingJackpot");
        }

        /// <summary>
        /// Fixed list of 24 reel sets: five single reels, seven pairs, six triples, five quadruples
        /// and all five reels.
        /// </summary>
        private void YoloCombinations()
        {
            _combinations = new List<List<int>>
            {
                new List<int>{ 1 },
                new List<int>{ 2 },
                new List<int>{ 3 },
                new List<int>{ 4 },
                new List<int>{ 5 },

                new List<int>{ 1, 2 },
                new List<int>{ 1, 3 },
                new List<int>{ 1, 4 },
                new List<int>{ 1, 5 },
                new List<int>{ 2, 3 },
                new List<int>{ 3, 4 },
                new List<int>{ 4, 5 },

                new List<int>{ 1, 2, 3 },
                new List<int>{ 1, 2, 5 },
                new List<int>{ 1, 3, 4 },
                new List<int>{ 1, 4, 5 },
                new List<int>{ 2, 3, 4 },
                new List<int>{ 3, 4, 5 },

                new List<int>{ 1, 2, 3, 4 },
                new List<int>{ 1, 2, 3, 5 },
                new List<int>{ 1, 2, 4, 5 },
                new List<int>{ 1, 3, 4, 5 },
                new List<int>{ 2, 3, 4, 5 },

                new List<int>{ 1, 2, 3, 4, 5 },
            };


        }

        /// <summary>
        /// Marks lose prototypes. Each one's NICE_LOOSE parameter is removed, its symbols are
        /// loaded onto the reels, and the parameter is set to 1 when any reel shows the same type
        /// in all three visible rows.
        /// </summary>
        [ShowAsButton]
        public void OznacPeknePrehry()
        {
            List<WinPrototypeVo> _prehry = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
            for (int i = 0; i < _prehry.Count; i++)
            {
                //musim vymazat staré parametre aby mi to odznacilo staré peknejsie prehry
                _prehry[i].RemoveParameter(PrototypeConsts.NICE_LOOSE);
                NaplnValceDebug(i, false);

                InitValce(true);

                //zistim ci je v strede rovnake

                foreach (ValecScript valec in Cylinders)
                {
                    if (valec._rotateItemsTypes[1] == valec._rotateItemsTypes[2]
                        && valec._rotateItemsTypes[2] == valec._rotateItemsTypes[3]
                    )
                    {
                        _prehry[i].SetParameter(PrototypeConsts.NICE_LOOSE, 1f);
                    }
                }
            }
        }

        /// <summary>
        /// Loads a random lose prototype marked by OznacPeknePrehry. At least one must be marked:
        /// with none, the filtered list is empty and indexing it throws.
        /// </summary>
        [ShowAsButton]
        public void DajPeknuPrehru()
        {
            List<WinPrototypeVo> _prehry = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
            List<WinPrototypeVo> _vybraneprehry = _prehry.Where(x => x.GetParameter(PrototypeConsts.NICE_LOOSE) > 0).ToList();

            var index = _prehry.IndexOf(_vybraneprehry[Random.Range(0, _vybraneprehry.Count)]);

            NaplnValceDebug(index, false);
            InitValce(true);
        }

        /// <summary>
        /// Debug fill: five-item strips per reel with a per-reel change chance of 45–79 percent.
        /// With a valid indexVyhry, rows 1–3 take the win or lose prototype's first 15 symbols reel
        /// by reel, the same layout ProcessWin uses. An index past the list keeps the random fill.
        /// </summary>
        private void NaplnValceDebug(int indexVyhry = -1, bool isWin = true)
        {
            List<int> _rotateItemsTypesTemp = new List<int>();
            _prewRandomType = GetRandomType(); // zmenim lebo aj tak neviem v kotorom poradi je prvych 5 cisiel ma tam nula
            //valec1
            var chancyNaZmenu = Random.Range(45, 80);
            for (int i = 0; i < 5; i++)
            {
                _rotateItemsTypesTemp.Add(GetRandomSelectedType(_rotateItemsTypesTemp, chancyNaZmenu));
            }
            Valec1._rotateItemsTypes = _rotateItemsTypesTemp;

            //valec 2
            chancyNaZmenu = Random.Range(45, 80);
            _rotateItemsTypesTemp = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                _rotateItemsTypesTemp.Add(GetRandomSelectedType(_rotateItemsTypesTemp, chancyNaZmenu));
            }
            Valec2._rotateItemsTypes = _rotateItemsTypesTemp;

            //valec 3
            chancyNaZmenu = Random.Range(45, 80);
            _rotateItemsTypesTemp = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                _rotateItemsTypesTemp.Add(GetRandomSelectedType(_rotateItemsTypesTemp, chancyNaZmenu));
            }
            Valec3._rotateItemsTypes = _rotateItemsTypesTemp;

            //valec 4
            chancyNaZmenu = Random.Range(45, 80);
            _rotateItemsTypesTemp = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                _rotateItemsTypesTemp.Add(GetRandomSelectedType(_rotateItemsTypesTemp, chancyNaZmenu));
            }
            Valec4._rotateItemsTypes = _rotateItemsTypesTemp;

            //valec 5
            chancyNaZmenu = Random.Range(45, 80);
            _rotateItemsTypesTemp = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                _rotateItemsTypesTemp.Add(GetRandomSelectedType(_rotateItemsTypesTemp, chancyNaZmenu));
            }
            Valec5._rotateItemsTypes = _rotateItemsTypesTemp;


            if (indexVyhry >= 0)
            {
                // isWin picks the level's WinPrototypes, otherwise its LosePrototypes.
                List<WinPrototypeVo> _prehry = isWin ? WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].WinPrototypes : WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].LosePrototypes;
                if (indexVyhry < _prehry.Count)
                {
                    WinPrototypeVo prehra = _prehry[indexVyhry];
                    if (prehra != null && prehra.SymbolTypes.Count >= 15)
                    {
                        // Runs from 0 to 14 in step with the reel order and rows 1 to 3.
                        var _license = 0;
                        foreach (ValecScript valec in Cylinders)
                        {
                            for (int i = 1; i < 4; i++)
                            {
                                valec._rotateItemsTypes[i] = prehra.SymbolTypes[_license];
                                _license++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fruit-only debug fill, seeded with a 1–6 type and a fixed 88 percent change chance, so
        /// every strip holds types 1–6 only.
        /// </summary>
        private void NaplnValceDebugLow()
        {
            List<int> _rotateItemsTypesTemp = new List<int>();
            _prewRandomType = GetRandomFruitType(); // zmenim lebo aj tak neviem v kotorom poradi je prvych 5 cisiel ma tam nula

            //valec1
            var chancyNaZmenu = 88;
            for (int i = 0; i < 5; i++)
            {
                _rotateItemsTypesTemp.Add(GetRandomSelectedLowType(_rotateItemsTypesTemp, chancyNaZmenu));
            }
            Valec1._rotateItemsTypes = _rotateItemsTypesTemp;

            //valec 2
            _rotateItemsTypesTemp = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                _rotateItemsTypesTemp.Add(GetRandomSelectedLowType(_rotateItemsTypesTemp, chancyNaZmenu));
            }
            Valec2._rotateItemsTypes = _rotateItemsTypesTemp;

            //valec 3
            _rotateItemsTypesTemp = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                _rotateItemsTypesTemp.Add(GetRandomSelectedLowType(_rotateItemsTypesTemp, chancyNaZmenu));
            }
            Valec3._rotateItemsTypes = _rotateItemsTypesTemp;

            //valec 4
            _rotateItemsTypesTemp = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                _rotateItemsTypesTemp.Add(GetRandomSelectedLowType(_rotateItemsTypesTemp, chancyNaZmenu));
            }
            Valec4._rotateItemsTypes = _rotateItemsTypesTemp;

            //valec 5
            _rotateItemsTypesTemp = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                _rotateItemsTypesTemp.Add(GetRandomSelectedLowType(_rotateItemsTypesTemp, chancyNaZmenu));
            }
            Valec5._rotateItemsTypes = _rotateItemsTypesTemp;
        }

          /// <summary>
          /// Turns the evaluated reels into a prototype, or returns null for layouts it refuses:
          /// any line with three or more wilds, any 5, 6 or 7 line alongside other lines, or any
          /// line with wilds on both of its first two reels. Kept layouts store the visible types
          /// reel by reel and mark each position outside every winning line with parameter 1, which
          /// ProcessWin reads as free. Losses also get NICE_LOOSE when a reel shows one type in all
          /// three rows.
          /// </summary>
          private WinPrototypeVo VygenerujPrototype()
        {
            WinPrototypeVo winPrototypeVo = new WinPrototypeVo();
            winPrototypeVo.BetWinMultiplier = 0;
            winPrototypeVo.IsWin = _vyherneKombinacie.Count >= 1;

            foreach (SizzlingJackpotWinLineVo item in _vyherneKombinacie)
            {
                winPrototypeVo.BetWinMultiplier += item._betWinMultiplier;

                // Returning mid-loop discards the partial multiplier sum together with the
                // prototype.
                if (item._wildCount >= 3)
                {
                    return null;
                }

                if (item._symbolType == 7 && _vyherneKombinacie.Count > 1)
                {
                    return null;
                }
                if (item._symbolType == 6 && _vyherneKombinacie.Count > 1)
                {
                    return null;
                }
                if (item._symbolType == 5 && _vyherneKombinacie.Count > 1)
                {
                    return null;
                }
            }


            for (int i = 0; i < Lines.Count; i++)
            {
                SizzlingJackpotValecItemScript itemValec1 = Valec1._valecItems[Lines[i].Path[0] + 1].Item.GetComponent<SizzlingJackpotValecItemScript>();
                SizzlingJackpotValecItemScript itemValec2 = Valec2._valecItems[Lines[i].Path[1] + 1].Item.GetComponent<SizzlingJackpotValecItemScript>();

                if (itemValec1._type == 8 && itemValec2._type == 8)
                {
                    return null;
                }
            }


            for (int i = 0; i < Cylinders.Count; i++)
            {
                // Rows 1 to Count − 2, which are 1–3 for the five-item strips the debug fills
                // build, giving 15 symbols.
                for (int j = 1; j < Cylinders[i]._valecItems.Count - 1; j++)
                {
                    winPrototypeVo.SymbolTypes.Add(Cylinders[i]._valecItems[j]._type);
                    // The parameter key is the symbol's index in SymbolTypes.
                    if (_zoznamVyhernychItemovCurrent.IndexOf(Cylinders[i]._valecItems[j] as SizzlingJackpotValecItemScript) == -1)
                    {
                        winPrototypeVo.SetParameter(winPrototypeVo.SymbolTypes.Count - 1, 1f);
                    }
                }
            }


            if (!winPrototypeVo.IsWin)
            {
                winPrototypeVo.RemoveParameter(PrototypeConsts.NICE_LOOSE);

                foreach (ValecScript valec in Cylinders)
                {
                    if (valec._rotateItemsTypes[1] == valec._rotateItemsTypes[2]
                        && valec._rotateItemsTypes[2] == valec._rotateItemsTypes[3]
                    )
                    {
                        winPrototypeVo.SetParameter(PrototypeConsts.NICE_LOOSE, 1f);
                    }
                }
            }
            
            return winPrototypeVo;
        }

        /// <summary>
        /// Simulation helper: draws a wheel slice weighted by _Probability and returns its credit
        /// multiplier, the sum of _FreeSpin and _BaseCreditsMultiplicator. For a jackpot slice, it
        /// returns that tier's current jackpot divided by Bet instead. The drawn _Id is used as a
        /// 1-based index, so slice ids must run 1 to n in list order.
        /// </summary>
        private float GetTestRandomCreditMultiplierFromWheel(List<JackpotWheelDefinition> wheelDefinitions)
        {
            List<ProbabilityItem<int>> items = new List<ProbabilityItem<int>>();
            for (int i = 0; i < wheelDefinitions.Count; i++)
            {
                JackpotWheelDefinition tempJackpotWheelDefinition = wheelDefinitions[i];
                items.Add(new ProbabilityItem<int>
                {
                    Probability = tempJackpotWheelDefinition._Probability,
                    Value = tempJackpotWheelDefinition._Id
                });
            }

            ProbabilityItem<int> item = Randomizer.RandomWithProbability(items.ToArray());

            float multiplier = wheelDefinitions[item.Value - 1]._FreeSpin + wheelDefinitions[item.Value - 1]._BaseCreditsMultiplicator;
            if (wheelDefinitions[item.Value - 1]._JackpotId == "JackpotMinor") //minor dame jackpot
            {
                //dame mu aktualny jackpot
                multiplier = (float)(JackpotManazer.Instance.GetJackpot("JackpotMinor", "SlotDefSizzlingJackpot", Bet) / Bet);
            }
            if (wheelDefinitions[item.Value - 1]._JackpotId == "JackpotMajor") //major dame jackpot
            {
                //dame mu aktualny jackpot
                multiplier = (float)(JackpotManazer.Instance.GetJackpot("JackpotMajor", "SlotDefSizzlingJackpot", Bet) / Bet);
            }
            if (wheelDefinitions[item.Value - 1]._JackpotId == "JackpotGrand") //grand dame jackpot
            {
                //dame mu aktualny jackpot
                multiplier = (float)(JackpotManazer.Instance.GetJackpot("JackpotGrand", "SlotDefSizzlingJackpot", Bet) / Bet);
            }
            return multiplier;
        }

        /// <summary>
        /// Fill-time simulation over pocetOtocovTest rounds. Each round resets all counters and
        /// spin indexes, then spins Minor, Major and Grand in turn until the counter reaches the
        /// tier's capacity or 3000 spins pass. The spin counts are logged per tier; Major is
        /// skipped at the Minor tier and Grand below the Grand tier. It overwrites the profile's
        /// counters and indexes in memory.
        /// </summary>
        [ShowAsButton]
        public void VelkyTestPoctuOtocov()
        {
            Debug.Log("VelkyTestPoctuOtocov() START");

            float minorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MAX_BET;
            float majorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MAX_BET;
            float grandJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;
            float minorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MAX_BET_SCALE;
            float majorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MAX_BET_SCALE;
            float grandJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE;

            if (GetJackpotIdByBet(Bet) == "JackpotMinor")
            {
                minorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MIN_BET;
                majorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET;
                grandJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;
                minorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MIN_BET_SCALE;
                majorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MID_BET_SCALE;
                grandJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE;
            }
            else if (GetJackpotIdByBet(Bet) == "JackpotMajor")
            {
                minorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MID_BET;
                majorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET;
                grandJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;
                minorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MID_BET_SCALE;
                majorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MID_BET_SCALE;
                grandJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE;
            }
            else
            {
                minorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MAX_BET;
                majorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MAX_BET;
                grandJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;
                minorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MAX_BET_SCALE;
                majorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MAX_BET_SCALE;
                grandJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE;
            }



            //minor
            List<int> minorList = new List<int>();
            List<int> majorList = new List<int>();
            List<int> grandList = new List<int>();

            List<float> stavJackportuPoSND = new List<float>();

            for (int j = 0; j < pocetOtocovTest; j++)
            {
                UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter = 0;
                UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot = 0;

                UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter = 0;
                UserModel.Instance.UserProfileVo.SizzlingJackpotMajorSpinIndexSiceLastJackpot = 0;

                UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter = 0;
                UserModel.Instance.UserProfileVo.SizzlingJackpotGrandSpinIndexSiceLastJackpot = 0;



                //minor
                for (int i = 0; i < 3000; i++)
                {
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot++;

                    LastPrototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet, "Levels/SizzlingJackpot", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());

                    // The number of rolls in GetMinorJackpotSymbolsToAddCount is
                    // FreeJackpotIndexes.Count.
                    float minorJackpotSymbolsToAddCount = GetMinorJackpotSymbolsToAddCount();


                    // Simulated counters grow by count × symbol scale, as DoplnJackpotSymbol adds
                    // per symbol.
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter += (minorJackpotSymbolsToAddCount * minorJackpotSymbolProbabilityMultiplier); //mame jeden spin navyse

                    stavJackportuPoSND.Add(UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter);
                    if (UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter >= minorJackpotSymbolsForJackpotCapacityMultiplier)
                    {
                        break;
                    }
                }


                // The spin index at the break is the number of spins the fill took, or 3000.
                minorList.Add(UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot);

                for (int i = 0; i < 3000; i++)
                {

                    if (GetJackpotIdByBet(Bet) == "JackpotMinor")
                    {
                        break;
                    }
                    
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMajorSpinIndexSiceLastJackpot++;

                    LastPrototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet, "Levels/SizzlingJackpot", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());

                    float majorJackpotSymbolsToAddCount = GetMajorJackpotSymbolsToAddCount();

                    UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter += (majorJackpotSymbolsToAddCount * majorJackpotSymbolProbabilityMultiplier); //mame jeden spin navyse
                    if (UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter >= majorJackpotSymbolsForJackpotCapacityMultiplier)
                    {
                        break;
                    }
                }

                majorList.Add(UserModel.Instance.UserProfileVo.SizzlingJackpotMajorSpinIndexSiceLastJackpot);


                for (int i = 0; i < 3000; i++)
                {

                    if (GetJackpotIdByBet(Bet) == "JackpotMinor")
                    {
                        break;
                    }
                    if (GetJackpotIdByBet(Bet) == "JackpotMajor")
                    {
                        break;
                    }

                    UserModel.Instance.UserProfileVo.SizzlingJackpotGrandSpinIndexSiceLastJackpot++;

                    LastPrototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet, "Levels/SizzlingJackpot", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());

                    float grandJackpotSymbolsToAddCount = GetGrandJackpotSymbolsToAddCount();

                    UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter += (grandJackpotSymbolsToAddCount * grandJackpotSymbolProbabilityMultiplier); //mame jeden spin navyse
                    if (UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter >= grandJackpotSymbolsForJackpotCapacityMultiplier)
                    {
                        break;
                    }
                }

                grandList.Add(UserModel.Instance.UserProfileVo.SizzlingJackpotGrandSpinIndexSiceLastJackpot);
            }


            Debug.Log("minorList: {" + string.Join(";", minorList.Select(x => x.ToString()).ToArray()) + "}");
            Debug.Log("majorList: {" + string.Join(";", majorList.Select(x => x.ToString()).ToArray()) + "}");
            Debug.Log("grandList: {" + string.Join(";", grandList.Select(x => x.ToString()).ToArray()) + "}");

            Debug.Log("VelkyTestPoctuOtocov() END");
        }


        /// <summary>
        /// Single-round variant that records the counter after every simulated spin and logs only
        /// the spins where it changed, as 'spin;value' lines.
        /// </summary>
        [ShowAsButton]
        public void MalyTestPoctuOtocov()
        {
            Debug.Log("MalyTestPoctuOtocov() START");

            float minorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MAX_BET;
            float majorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MAX_BET;
            float grandJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;
            float minorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MAX_BET_SCALE;
            float majorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MAX_BET_SCALE;
            float grandJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE;

            if (GetJackpotIdByBet(Bet) == "JackpotMinor")
            {
                minorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MIN_BET;
                majorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET;
                grandJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;
                minorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MIN_BET_SCALE;
                majorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MID_BET_SCALE;
                grandJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE;
            }
            else if (GetJackpotIdByBet(Bet) == "JackpotMajor")
            {
                minorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MID_BET;
                majorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET;
                grandJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;
                minorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MID_BET_SCALE;
                majorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MID_BET_SCALE;
                grandJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE;
            }
            else
            {
                minorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MAX_BET;
                majorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MAX_BET;
                grandJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;
                minorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MAX_BET_SCALE;
                majorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MAX_BET_SCALE;
                grandJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE;
            }


            //minor
            List<float> minorList = new List<float> { 0 };
            List<float> majorList = new List<float> { 0 };
            List<float> grandList = new List<float> { 0 };

            UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter = 0;
            UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot = 0;

            UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter = 0;
            UserModel.Instance.UserProfileVo.SizzlingJackpotMajorSpinIndexSiceLastJackpot = 0;

            UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter = 0;
            UserModel.Instance.UserProfileVo.SizzlingJackpotGrandSpinIndexSiceLastJackpot = 0;


            for (int i = 0; i < 3000; i++)
            {
                UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot++;

                LastPrototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet, "Levels/SizzlingJackpot", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());

                float minorJackpotSymbolsToAddCount = GetMinorJackpotSymbolsToAddCount();

                UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter += (minorJackpotSymbolsToAddCount * minorJackpotSymbolProbabilityMultiplier); //mame jeden spin navyse

                minorList.Add(UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter);
                if (UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter >= minorJackpotSymbolsForJackpotCapacityMultiplier)
                {
                    break;
                }
            }

            for (int i = 0; i < 3000; i++)
            {

                if (GetJackpotIdByBet(Bet) == "JackpotMinor")
                {
                    break;
                }
               
                UserModel.Instance.UserProfileVo.SizzlingJackpotMajorSpinIndexSiceLastJackpot++;

                LastPrototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet, "Levels/SizzlingJackpot", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());

                float majorJackpotSymbolsToAddCount = GetMajorJackpotSymbolsToAddCount();

                UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter += (majorJackpotSymbolsToAddCount * majorJackpotSymbolProbabilityMultiplier); //mame jeden spin navyse

                majorList.Add(UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter);
                if (UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter >= majorJackpotSymbolsForJackpotCapacityMultiplier)
                {
                    break;
                }
            }


            for (int i = 0; i < 3000; i++)
            {

                if (GetJackpotIdByBet(Bet) == "JackpotMinor")
                {
                    break;
                }
                if (GetJackpotIdByBet(Bet) == "JackpotMajor")
                {
                    break;
                }

                UserModel.Instance.UserProfileVo.SizzlingJackpotGrandSpinIndexSiceLastJackpot++;

                LastPrototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet, "Levels/SizzlingJackpot", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());

                float grandJackpotSymbolsToAddCount = GetGrandJackpotSymbolsToAddCount();

                UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter += (grandJackpotSymbolsToAddCount * grandJackpotSymbolProbabilityMultiplier); //mame jeden spin navyse

                grandList.Add(UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter);
                if (UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter >= grandJackpotSymbolsForJackpotCapacityMultiplier)
                {
                    break;
                }
            }

            // Entry 0 is the starting 0; later lines appear only when the value differs from the
            // one a spin earlier.
            string log = "0" + ";" + minorList[0].ToString("N", System.Globalization.CultureInfo.CreateSpecificCulture("sk-SK")) + "\n";
            for (int i = 1; i < minorList.Count; i++)
            {
                if (minorList[i] != minorList[i - 1])
                {
                    log += i + ";" + minorList[i].ToString("N", System.Globalization.CultureInfo.CreateSpecificCulture("sk-SK")) + "\n";
                }
            }
            Debug.Log("minorList: \n" + log);

            string log2 = "0" + ";" + majorList[0].ToString("N", System.Globalization.CultureInfo.CreateSpecificCulture("sk-SK")) + "\n";
            for (int i = 1; i < majorList.Count; i++)
            {
                if (majorList[i] != majorList[i - 1])
                {
                    log2 += i + ";" + majorList[i].ToString("N", System.Globalization.CultureInfo.CreateSpecificCulture("sk-SK")) + "\n";
                }
            }
            Debug.Log("majorList: \n" + log2);


            string log3 = "0" + ";" + grandList[0].ToString("N", System.Globalization.CultureInfo.CreateSpecificCulture("sk-SK")) + "\n";
            for (int i = 1; i < grandList.Count; i++)
            {
                if (grandList[i] != grandList[i - 1])
                {
                    log3 += i + ";" + grandList[i].ToString("N", System.Globalization.CultureInfo.CreateSpecificCulture("sk-SK")) + "\n";
                }
            }
            Debug.Log("grandrList: \n" + log3);

            Debug.Log("MalyTestPoctuOtocov() END");
        }

        /// <summary>
        /// House-edge run against the real profile balance. For up to pocetOtocovTest spins, it
        /// pays Bet, draws a brain prototype, advances all three spin indexes, adds jackpot symbols
        /// and pays Bet × the prototype's multiplier. Each tier that reaches capacity has its
        /// counter reset to 0 and pays a simulated wheel result × Bet. It stops early when the
        /// balance drops below Bet, and logs the start and end balances and the jackpot counts.
        /// </summary>
        [ShowAsButton]
        public void TestHouseEdge()
        {
            float minorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MAX_BET;
            float majorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MAX_BET;
            float grandJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;
            float minorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MAX_BET_SCALE;
            float majorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MAX_BET_SCALE;
            float grandJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE;

            if (GetJackpotIdByBet(Bet) == "JackpotMinor")
            {
                minorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MIN_BET;
                majorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET;
                grandJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;
                minorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MIN_BET_SCALE;
                majorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MID_BET_SCALE;
                grandJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE;
            }
            else if (GetJackpotIdByBet(Bet) == "JackpotMajor")
            {
                minorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MID_BET;
                majorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET;
                grandJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;
                minorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MID_BET_SCALE;
                majorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MID_BET_SCALE;
                grandJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE;
            }
            else
            {
                minorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MAX_BET;
                majorJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MAX_BET;
                grandJackpotSymbolsForJackpotCapacityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;
                minorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MAX_BET_SCALE;
                majorJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MAX_BET_SCALE;
                grandJackpotSymbolProbabilityMultiplier = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE;
            }


            int testCountSpins = 0, testCountJackpotMinor = 0, testCountJackpotMajor = 0, testCountJackpotGrant = 0;
            Debug.Log("startCredit: " + UserModel.Instance.UserProfileVo.SoftCurrency);
            for (int j = 0; j < pocetOtocovTest; j++)
            {
                if (UserModel.Instance.UserProfileVo.SoftCurrency < Bet)
                {
                    Debug.LogError("Nemam penazie na bet");
                    break;
                }
                ProfileHelper.AddSoftCurrency(-Bet, "DEFAULT", false);

                LastPrototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet, "Levels/SizzlingJackpot", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());

                testCountSpins++;

                UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot++;
                UserModel.Instance.UserProfileVo.SizzlingJackpotMajorSpinIndexSiceLastJackpot++;
                UserModel.Instance.UserProfileVo.SizzlingJackpotGrandSpinIndexSiceLastJackpot++;

                // Locked tiers have probability 0 here.
                UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter += (GetMinorJackpotSymbolsToAddCount() * minorJackpotSymbolProbabilityMultiplier);
                UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter += (GetMajorJackpotSymbolsToAddCount() * majorJackpotSymbolProbabilityMultiplier);
                UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter += (GetGrandJackpotSymbolsToAddCount() * grandJackpotSymbolProbabilityMultiplier);

                ProfileHelper.AddSoftCurrency((long)(Bet * (double)(decimal)LastPrototype.BetWinMultiplier), "DEFAULT", false);

                // Unlike TryShowJackpot, a full counter resets to 0 with no carry-over and needs
                // no symbol from this spin.
                if (UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter >= minorJackpotSymbolsForJackpotCapacityMultiplier)
                {
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter = 0;

                    UserModel.Instance.UserProfileVo.SizzlingJackpotMinorSpinIndexSiceLastJackpot = 0;
                    long multTemp = (long)(GetTestRandomCreditMultiplierFromWheel(AllDefinitions.JackpotSlot.GetJackpotMinorDefinitionList()) * Bet);
                    ProfileHelper.AddSoftCurrency(multTemp, "DEFAULT", false);
                    testCountJackpotMinor++;
                    Debug.Log("padol MINOR  credit z kolesa: " + multTemp);
                }
                if (UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter >= majorJackpotSymbolsForJackpotCapacityMultiplier)
                {
                    UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter = 0;

                    UserModel.Instance.UserProfileVo.SizzlingJackpotMajorSpinIndexSiceLastJackpot = 0;
                    long multTemp = (long)(GetTestRandomCreditMultiplierFromWheel(AllDefinitions.JackpotSlot.GetJackpotMajorDefinitionList()) * Bet);
                    ProfileHelper.AddSoftCurrency(multTemp, "DEFAULT", false);
                    testCountJackpotMajor++;
                    Debug.Log("padol MAJOR  credit z kolesa: " + multTemp);
                }
                if (UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter >= grandJackpotSymbolsForJackpotCapacityMultiplier)
                {
                    UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter = 0;

                    UserModel.Instance.UserProfileVo.SizzlingJackpotGrandSpinIndexSiceLastJackpot = 0;
                    long multTemp = (long)(GetTestRandomCreditMultiplierFromWheel(AllDefinitions.JackpotSlot.GetJackpotGrantDefinitionList()) * Bet);
                    ProfileHelper.AddSoftCurrency(multTemp, "DEFAULT", false);
                    testCountJackpotGrant++;
                    Debug.Log("padol GRAND  credit z kolesa: " + multTemp);
                }
            }
            Debug.Log("END credit: " + UserModel.Instance.UserProfileVo.SoftCurrency);

            Debug.Log("ProbabilityTest stavZberu:" + UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter+  "jackpotMinorCapacity:" + minorJackpotSymbolsForJackpotCapacityMultiplier + "pocetSpinov: " + testCountSpins
                                         + " pocetMinorov: " + testCountJackpotMinor + " pocetMajorov: " + testCountJackpotMajor + " pocetGrandov:" + testCountJackpotGrant);
            // With the stored bet set to 0, RefreshButtons sees the bet as changed, reruns
            // RefreshJackpotView and saves Bet as the last bet.
            UserModel.Instance.UserProfileVo.SizzlingJackpotLastBet = 0;
            RefreshButtons();
        }

        //FGR helpers

        protected override void Awake()
        {
            // Seeds the TestFGR2 inputs with the Minor tier's min-bet constants, a zero counter
            // and a zero spin index. Because this runs in Awake, it replaces any values set on
            // these public fields in the inspector.
            base.Awake();
            Pomocna_fgrDefined = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_MIN_BET_MINOR;
            Pomocna_fgrShiftDefined = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_FGR_SHIFT_MINOR;
            Pomocna_currentCapacity = 0;
            Pomocna_maxCapacity = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MIN_BET;
            Pomocna_currentSpinIndex = 0;
            Pomocna_symbol_scale = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MIN_BET_SCALE;
        }

        /// <summary>
        /// Inputs for TestFGR2, in the order FGR2 takes them, plus the symbol scale used for the
        /// final multiplication.
        /// </summary>
        public float Pomocna_fgrDefined;
        public float Pomocna_fgrShiftDefined;
        public float Pomocna_currentCapacity;
        public float Pomocna_maxCapacity;
        public float Pomocna_currentSpinIndex;
        public float Pomocna_symbol_scale;

        /// <summary>
        /// Logs FGR2 for the Pomocna inputs, then the chance scaled by capacity / symbol scale, the
        /// same product GetMinorJackpotSymbolProbability forms.
        /// </summary>
        [ShowAsButton]
        public void TestFGR2()
        {
            float symbolsProbability = FGR2(Pomocna_fgrDefined, Pomocna_fgrShiftDefined, Pomocna_currentCapacity, Pomocna_maxCapacity, Pomocna_currentSpinIndex);
            Debug.Log("FGR2: " + symbolsProbability);

            symbolsProbability *= Pomocna_maxCapacity / Pomocna_symbol_scale;
            Debug.Log("pravdepodobnost ze padne symbol: " + symbolsProbability);
        }

        #endregion
    }
}
