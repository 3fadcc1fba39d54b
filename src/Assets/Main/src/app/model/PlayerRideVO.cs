using System;
using System.Collections.Generic;

namespace Assets.Main.src.app.model
{
    [Serializable]
    public class PlayerRideVO
    {
        /// <summary>
        /// Per-session counters and limits that drive payout tuning. The range notes are bounds the
        /// fields are meant to hold, not checks.
        /// </summary>
        public long SessionDuration;  // [0,...]
        //普通赢面
        public long CreditPaymentSum;  // [0,...]
        public long CreditPayment;  // [0,...]
        //免费赢面
        public long CreditFreeSum;  // [0,...]
        public long CreditFree;  // [0,...]
        //上限
        public long CreditMax;  // [0,...]
        public long CreditStart;  // [0,...]

        public long CreditStartTotal;  // [0,...]
        public double CreditBalance = 0 ;  // -PlayerRide.CreditMax <= R <= +PlayerRide.CreditMax

        public int PaymentCountGlobal;       // [0,...]
        public int PaymentCount;       // [0,...]
        public int SpinIndex;       // [0,...], Счётчик количества спинов
        public int SpinIndexReal;       // [0,...], Счётчик количества спинов

        public double SpinIndexRate;     // [0.0, 1.0], = PlayerRide.SpinIndex / PlayerRide.SpinCountTeor
        /// <summary>
        /// This maps the rate from [0, 1] onto [-1, 1]. A rate of 0.25 gives -0.5.
        /// </summary>
        public double SpinIndexCorr;     // [-1.0, 1.0], = 2 * PlayerRide.SpinIndexRate - 1
        /// <summary>
        /// For example, with N = 4, c = 3. A start of 1000 credits and BetRelative 10 give 3 * 450
        /// / 10 = 135 spins.
        /// </summary>
        public double SpinCountTeor;     // [0.0, *), Среднее / математическое ожидание количества спинов = c * (0.5 * 0.9 * PlayerRide.CreditStart) / PlayerRide.BetRelative, где c = 1 + sqrt(N)
        public double SpinCountIncomeSum;

        public double BetRelative;     // [DEFAULT_BET_STEP, *), Текущая ставка в зависимости от максимума или минимума
        public long BetSumExceptLast;     // [1, *), Сумма ставок за эту сессию не включая последнюю                       | PlayerRide.CreditStart - PlayerRide.CreditMax
        public double BetRelativeSum;     // [DEFAULT_BET_STEP, ...], Сумма ставок за эту сессию                              | 0
        public long BetPrevious;     // [1, *), Предыдущая ставка        | -1
        public double BetRelativeAvg;     // [DEFAULT_BET_STEP, *], Средняя ставка за сессию, = PlayerRide.BetSum / PlayerRide.SpinIndex        | 100

        // === Параметры выигрыша ===
        public double RTP = 0.9;    // RTP конфигурируемый, [0.0, 1.0], PlayerRide.RTP
        /// <summary>
        /// -1 means no measured RTP yet, as opposed to the configured RTP above.
        /// </summary>
        public double RealRTP = -1;

        // === Технический ===
        public string ConditionForRTP = string.Empty;
        public double LimitUpper;     // [2.0, 4.0], верхний лимит на отдачу игроку (provider2.realTotalRTP = 96% )
        public double LimitExtreme = -0.5;     // [-2.0, -0.5], нижний экстремальный лимит на отдачу игроку (provider2.realTotalRTP = 50% )
        public double LimitLower = -1;     //[-2, -1], RND(от -2 до -1) нижний обыкновенный лимит (provider2.realTotalRTP = 65% )

        public bool SuperRide;            // False ，Если всё ок, этот атрибут становится True и больше не изменяется в этой сессии
        public bool LimitDowngrade;      //Понижение отдачи игроку
        public bool LimitDowngradeEver; 
        public bool LimitUpgrade;       // True, Если игрок "заснул"
        /// <summary>
        /// This starts as true, unlike LimitDowngradeEver.
        /// </summary>
        public bool LimitUpgradeEver = true;
        public bool LimitMegaUpgrade;
        
        public ActivityStatsVO Stats = new ActivityStatsVO();
        public List<CreditExtraVo> CreditExtra = new List<CreditExtraVo>();
    }

    [Serializable]
    public class CreditExtraVo
    {
        public bool IsPayment;
        public int Index;
        public float Level;
        public long Credit;
    }
    
    [Serializable]
    public class ActivityStatsVO
    {
        public long DaysSinceFirstSession; // сколько дней прошло с первой сессии
        public long RetentionDelay;   // Количество дней прошедших с последней сессии
        public int GameSession;         // Количество игровых сессий
        public bool NewGameSession;    // True, Если сессия новая
        public int DaysActive;          // Количество дней активности
        public int DaysNonActive;       // Количество дней непрерывной неактивности
        /// <summary>
        /// This starts at 1, not 0, so ratios built on it avoid dividing by zero.
        /// </summary>
        public double PlayerActivity = 1;   // Количество секунд хорошей активности, Секунд в неделе = 7 * 24 * 60 * 60 = 604 800
        public double PlayerActivityLastWeek = 1;
        public bool RetentionDelayAction; // True, Если должны быть действия, если долго отсутствовал

        // RTP предыдущих сессий
        public List<double> RTPHistory = new List<double>();
        // статистика активности
        public List<uint> DaysActivityHistory = new List<uint>();

        /// <summary>
        /// -1 means no timestamp has been recorded yet.
        /// </summary>
        public long LastTimeStampInSecond = -1;
    }
}
