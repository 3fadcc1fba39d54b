/*
 * Holds the fixed description of one slot game: the resources it loads, price, unlock level, size,
 * category, and optional jackpot and timer requirements. SlotsFactory builds these through the
 * constructor and keeps them in a list. SetSoundTrack and SuperBet return the same instance, so
 * they can be chained after construction.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Groups the three jackpot keys of a slot. SlotsFactory fills them from JackpotManazer constants,
/// and a slot without a jackpot keeps null instead.
/// </summary>
public class JackpotDefinition
{
    public string _MinorJackpot;
    public string _MajorJackpot;
    public string _GrantJackpot;
}

public class TimerPrerequesite
{
    public string _TimerId;
    public bool _IsTimerRunning;

    /// <summary>
    /// Pairs a timer id with the running state that timer is expected to have; the constructor only
    /// copies both values.
    /// </summary>
    public TimerPrerequesite(string timerId,bool isTimerRunning)
    {
        _TimerId = timerId;
        _IsTimerRunning = isTimerRunning;
    }
}

namespace Assets.Main.src.app.screens.cityBuilder.defSlots
{
    public class SlotsDefinition
    {
        public string _SlotId;
        public string _LevelPrefabId;
        public string _PayTablePrefabId;
        public int _Price;
        public string _SpriteIconURL;
        public string _SpriteUnlockedIconUrl;
        public string _Tittle;
        public string _Description;
        public int _LevelNeed;
        public string _Size;
        public int _Ordering;
        public int _CurrencyId;
        public bool _CanPromo;
        public AudioClip _Soundtrack;
        public ESlotCategory _Category;
      
        public JackpotDefinition _JackpotDefinitionId;
        public TimerPrerequesite _TimerPrerequesite;
        public bool _SuperBetEnabled;

        /// <summary>
        /// Copies every argument into its field. The last three parameters are optional, so
        /// canPromo defaults to true and the jackpot and timer entries default to null. _Soundtrack
        /// stays null until SetSoundTrack is called, and _SuperBetEnabled always starts true.
        /// </summary>
        public SlotsDefinition(string slotId, string levelPrefabId, string payTablePrefabId, int price, string spriteIconUrl, string spriteUnlockedIconUrl, string tittle, string description, int levelNeed, string size, int Ordering, int currencyId, ESlotCategory category, bool canPromo = true, JackpotDefinition jackpotDefinition = null,TimerPrerequesite timerPrerequesite = null)
        {
            _SlotId = slotId;
            _LevelPrefabId = levelPrefabId;
            _PayTablePrefabId = payTablePrefabId;
            _Price = price;
            _SpriteIconURL = spriteIconUrl;
            _SpriteUnlockedIconUrl = spriteUnlockedIconUrl;
            _Tittle = tittle;
            _Description = description;
            _LevelNeed = levelNeed;
            _Size = size;
            _Ordering = Ordering;
            _CurrencyId = currencyId;
            _CanPromo = canPromo;
            _JackpotDefinitionId = jackpotDefinition;
            _TimerPrerequesite = timerPrerequesite;
            _Category = category;
            _SuperBetEnabled = true;
        }

        /// <summary>
        /// These are the size values stored in _Size; every definition built by SlotsFactory uses
        /// SIZE_2x4.
        /// </summary>
        public static string SIZE_2x2 = "Size2x2";
        public static string SIZE_2x4 = "Size2x4";
        public static string SIZE_3x4 = "Size3x4";

        public SlotsDefinition SetSoundTrack(AudioClip targetAudio)
        {
            _Soundtrack = targetAudio;
            return this;
        }

        public SlotsDefinition SuperBet(bool enable)
        {
            _SuperBetEnabled = enable;
            return this;
        }
    }
}
