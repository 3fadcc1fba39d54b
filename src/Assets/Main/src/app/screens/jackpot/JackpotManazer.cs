/*
 * Keeps three progressive jackpots, minor, major and grand, whose values grow with real time and
 * are stored in the user profile. A lazily created singleton builds the fixed definitions, makes
 * sure each one has a saved JackpotVO, catches its value up to the current time and registers
 * Update with CallBackManager. Each frame, Update advances every jackpot. A jackpot that reaches
 * its end value is rerolled through CreateJackPot and announced as expired. Popups read the
 * bet-scaled value through GetJackpot, report a win through JackpotWin, and stop growth with Pause
 * and Continue.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.inGameNotification;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Main.src.app.screens.jackpot
{
    public class JackpotManazer
    {
        /// <summary>
        /// Definitions keyed by jackpot id. The Dictionary indexer used throughout throws
        /// KeyNotFoundException for any id other than the three added in the constructor.
        /// </summary>
        private Dictionary<string, JackpotDefinition> m_Definition = new Dictionary<string, JackpotDefinition>();

        /// <summary>
        /// Values stored in _JackpotType. The wheel popup compares them to choose which win popup
        /// to show.
        /// </summary>
        public static int TYPE_MINOR = 0;
        public static int TYPE_MAJOR = 1;
        public static int TYPE_GRAND = 2;

        public const string JACKPOT_MINOR = "JackpotMinor";
        public const string JACKPOT_MAJOR = "JackpotMajor";
        public const string JACKPOT_GRAND = "JackpotGrand";

        /// <summary>
        /// When true, Update skips all growth. The wheel popup sets it in SetParams and clears it
        /// in FadeOut.
        /// </summary>
        private bool m_Pause;

        #region Singleton

        private static JackpotManazer m_Instance;

        public JackpotManazer()
        {
            m_Pause = false;

            // The arguments are a start range of 72..82, an end range of 100..146, and the seconds
            // it takes to climb from the lowest start to the highest end. That is 540 here, 2160
            // for major and 28800 for grand. Minor multipliers vary by bet on one slot.
            m_Definition[JACKPOT_MINOR] = new JackpotDefinition(JACKPOT_MINOR, 72, 82, 100, 146, 540, TYPE_MINOR, new List<JackpotSlotBetMultiplier>
            {
                new JackpotSlotBetMultiplier("SlotDefSizzlingJackpot", 10000, 3),
                new JackpotSlotBetMultiplier("SlotDefSizzlingJackpot", 100000, 2),
                new JackpotSlotBetMultiplier("SlotDefSizzlingJackpot", 1000000,1.1),
            });
            m_Definition[JACKPOT_MAJOR] = new JackpotDefinition(JACKPOT_MAJOR, 72, 82, 100, 146, 60*36, TYPE_MAJOR, new List<JackpotSlotBetMultiplier>
            {
                new JackpotSlotBetMultiplier("SlotDefSizzlingJackpot", 100000, 5),
                new JackpotSlotBetMultiplier("SlotDefSizzlingJackpot", 1000000,2.5f),
            });
            m_Definition[JACKPOT_GRAND] = new JackpotDefinition(JACKPOT_GRAND, 72, 82, 100, 146, 60*60*8, TYPE_GRAND, new List<JackpotSlotBetMultiplier>
            {
                new JackpotSlotBetMultiplier("SlotDefSizzlingJackpot", 1000000,14)
            });
            // Loads or creates each saved jackpot, then catches it up with initUpdate true. A
            // jackpot that ran past its end while the game was closed is rerolled without a
            // notification.
            foreach( KeyValuePair<string,JackpotDefinition> t in m_Definition)
            {
                JackpotVO jackpotVO = GetJackpotVO(t.Value._JackpotId);
                if(jackpotVO == null )
                {
                    CreateJackPot(t.Value._JackpotId);
                }
                UpdateCurrenJackPot(t.Value._JackpotId,true);
            }
            // Hooks growth into the per-frame callback. This happens once, because the constructor
            // runs only when the singleton is first requested.
            CallBackManager.Instance.AddUpdate(this.Update);
        }

        /// <summary>
        /// Created on first access, which runs the constructor's setup and profile save.
        /// </summary>
        public static JackpotManazer Instance { get {
                if (m_Instance == null)
                {
                    return m_Instance = new JackpotManazer();
                }
                return m_Instance;
            }
        }
        #endregion

        #region Private

        /// <summary>
        /// Adds the value earned since the stored timestamp: elapsed seconds divided by _UpdateTime
        /// (always 1), times _UpdateValue. For minor, _UpdateValue is (146-72)/540 ≈ 0.137, so 3 s
        /// adds about 0.41. The timestamp moves only when more than _UpdateTime has passed, so
        /// shorter frame gaps accumulate instead of being dropped.
        /// </summary>
        private void UpdateCurrenJackPot(string jackpotId, bool initUpdate)
        {
            JackpotVO jackpotVO = GetJackpotVO(jackpotId);
            JackpotDefinition jackpotDefinition = m_Definition[jackpotId];
            double diff = TimeManager.Instance.GetCurrentTime().Subtract(jackpotVO.UpdateTimeJackpot).TotalSeconds;

            if (diff > jackpotDefinition._UpdateTime)
            {
                double difCurrent = (diff / jackpotDefinition._UpdateTime);
                jackpotVO.UpdateTimeJackpot = TimeManager.Instance.GetCurrentTime();
                jackpotVO.CurrentJackpot += difCurrent * jackpotDefinition._UpdateValue;
            }

            // A jackpot at or past its end value is rerolled. Outside start-up, an expired
            // notification carrying the end value is also queued for the listed level screens and
            // LevelScreenView.
            if (jackpotVO.CurrentJackpot >= jackpotVO.EndJackpot)
            {
                if (!initUpdate)
                {
                    NotificationManager manager = NotificationManager.Instance();
                    Assets.Main.src.app.screens.inGameNotification.NotificationVo.JackpotNotificationVo p = new Assets.Main.src.app.screens.inGameNotification.NotificationVo.JackpotNotificationVo
                    {
                        JackpotID = jackpotDefinition._JackpotId,
                        WinBase = jackpotVO.EndJackpot,
                        IsExpired = true
                    };
                    List<String> types = new List<String>()
                    {
                        "Levels/Social",
                        "Levels/Devil",
                        "Levels/Angel"
                    };
                    manager.QueueNotification(p, types, new List<Type> { typeof(LevelScreenView) });
                }
                CreateJackPot(jackpotId);
            }
        }

        /// <summary>
        /// The current value is read before CreateJackPot overwrites it. A non-expired notification
        /// then carries that unscaled base value, not the bet-scaled payout.
        /// </summary>
        public void JackpotWin(string jackpotId)
        {
            JackpotDefinition jackpotDefinition = m_Definition[jackpotId];
            double CurrentJackpot = GetJackpotVO(jackpotId).CurrentJackpot;
            CreateJackPot(jackpotId);

            NotificationManager manager = NotificationManager.Instance();
            Assets.Main.src.app.screens.inGameNotification.NotificationVo.JackpotNotificationVo p = new Assets.Main.src.app.screens.inGameNotification.NotificationVo.JackpotNotificationVo
            {
                JackpotID = jackpotDefinition._JackpotId,
                WinBase = CurrentJackpot,
                IsExpired = false
            };
            List<String> types = new List<String>()
                    {
                        "Levels/Social",
                        "Levels/Devil",
                        "Levels/Angel"
                    };
            manager.QueueNotification(p, types, new List<Type> { typeof(LevelScreenView) });
        }

        /// <summary>
        /// Rerolls a jackpot, appending a new JackpotVO to the profile if none exists. It draws a
        /// random start between the current-credit bounds and a random end between the end bounds,
        /// stamps the current time and saves the profile.
        /// </summary>
        public void CreateJackPot(string jackpotId)
        {
            JackpotVO jackpotVO = UserModel.Instance.UserProfileVo.Jackpots.Find(x => x.JackpotId == jackpotId);
            JackpotDefinition jackpotDefinition = m_Definition[jackpotId];
            if (jackpotVO == null)
            {
                jackpotVO = new JackpotVO();
                UserModel.Instance.UserProfileVo.Jackpots.Add(jackpotVO);
            }

            double randomCredit = Randomizer.DoubleRandom(jackpotDefinition._MinCurrentCredit, jackpotDefinition._MaxCurrentCredit);
            double randomCreditEnd = Randomizer.DoubleRandom(jackpotDefinition._MinEndCredit, jackpotDefinition._MaxEndCredit);

            jackpotVO.JackpotId = jackpotId;
            jackpotVO.CurrentJackpot = randomCredit;
            jackpotVO.EndJackpot = randomCreditEnd;
            jackpotVO.UpdateTimeJackpot = TimeManager.Instance.GetCurrentTime();
            UserModel.Instance.UserProfileVo.Save();
        }
        #endregion

        #region Public

        /// <summary>
        /// Bet-scaled value: current value × bet multiplier × bet, or 0 when the profile has no
        /// entry. Minor at 80 with a bet of 100000 on SlotDefSizzlingJackpot gives 80 × 2 × 100000
        /// = 16,000,000.
        /// </summary>
        public double GetJackpot(string jackpotId, string slotId, long bet)
        {
            JackpotVO jackpotVO = GetJackpotVO(jackpotId);
            if (jackpotVO != null)
            {
                return jackpotVO.CurrentJackpot * GetMultiplier(jackpotId, slotId, bet) * bet;
            }
            return 0;
        }

        /// <summary>
        /// An exact slot-and-bet match gives its own multiplier. An unlisted bet on a listed slot
        /// falls back to the entry with the largest bet, and an unlisted slot gives 1. For example,
        /// a minor bet of 50000 has no entry, so the 1000000 entry gives 1.1.
        /// </summary>
        public double GetMultiplier(string jackpotId, string slotId, long bet)
        {
            JackpotDefinition jackpotDefinition = m_Definition[jackpotId];
            List<JackpotSlotBetMultiplier> p = jackpotDefinition._JackpotSlotBetMultiplierList.FindAll(x => x.SlotDefinitionId == slotId);
            double multiplier = 1;
            if (p != null && p.Count > 0)
            {
                p = p.OrderByDescending(x => x.Bet).ToList();

                JackpotSlotBetMultiplier result = p.Find(x => x.Bet == bet);
                if (result != null)
                {
                    multiplier = result.Multiplier;
                }
                else
                {
                    multiplier = p[0].Multiplier;
                    Log.Debug("pre tento bet nieje zadefinovany muliplier, davam navacsi najdeny", bet);
                }
            }

            return multiplier;
        }

        public JackpotVO GetJackpotVO(string jackpotId)
        {
            return UserModel.Instance.UserProfileVo.Jackpots.Find(x => x.JackpotId == jackpotId);
        }

        public JackpotDefinition GetJackpotDefinition(string jackpotId)
        {
            return m_Definition[jackpotId];
        }
        #endregion
        void Update()
        {
            if (m_Pause)
            {
                return;
            }
            // Nothing to advance before any jackpot exists in the profile.
            if (UserModel.Instance.UserProfileVo.Jackpots.Count == 0)
            {
                return;
            }
            foreach (KeyValuePair<string, JackpotDefinition> t in m_Definition)
            {
                UpdateCurrenJackPot(t.Value._JackpotId, false);
            }
        }

        public void Pause()
        {
            m_Pause = true;
        }

        public void Continue()
        {
            m_Pause = false;
        }
    }

    [Serializable]
    public class JackpotDefinition
    {
        public string _JackpotId;
        public double _MinCurrentCredit;

        public double _MaxCurrentCredit;
        public double _MinEndCredit;
        public double _MaxEndCredit;
        public float _UpdateTime;
        public double _UpdateValue;
        public int _JackpotType;

        public List<JackpotSlotBetMultiplier> _JackpotSlotBetMultiplierList = new List<JackpotSlotBetMultiplier>();
        /// <summary>
        /// _UpdateTime is fixed at 1 second. _UpdateValue is the per-second growth that carries the
        /// lowest start to the highest end in maxDuration seconds.
        /// </summary>
        public JackpotDefinition(string jackpotId, double minCurrentCredit, double maxCurrentCredit, double minEndCredit, double maxEndCredit, float maxDuration, int jackpotType, List<JackpotSlotBetMultiplier> jackpotSlotBetMultiplierList)
        {
            this._JackpotId = jackpotId;
            this._MinCurrentCredit = minCurrentCredit;
            this._MaxCurrentCredit = maxCurrentCredit;
            this._MinEndCredit = minEndCredit;
            this._MaxEndCredit = maxEndCredit;
            this._UpdateTime = 1;
            this._UpdateValue = (_MaxEndCredit - _MinCurrentCredit) / maxDuration;
            this._JackpotType = jackpotType;
            this._JackpotSlotBetMultiplierList = jackpotSlotBetMultiplierList;
        }
    }

    /// <summary>
    /// One multiplier for one slot at one bet. GetMultiplier matches on both fields.
    /// </summary>
    [Serializable]
    public class JackpotSlotBetMultiplier
    {
        public string SlotDefinitionId;
        public long Bet;
        public double Multiplier;

        public JackpotSlotBetMultiplier(string slotDefinitionId, long bet, double multiplier)
        {
            SlotDefinitionId = slotDefinitionId;
            Bet = bet;
            Multiplier = multiplier;
        }
    }
}
