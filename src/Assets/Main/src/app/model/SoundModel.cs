/*
 * Holds the game's sound clips in serializable structs and swaps listed clips for silent
 * placeholders that are loaded from Resources only when asked for. Awake walks the public fields
 * by reflection and, for each key in m_AudioPropertyName of the form "Field/Member" or
 * "Field/Member[i]", puts a one-sample silent clip into that member and records its URL from the
 * parallel m_AudioUrl list. Inicialize later takes such a placeholder, loads the real clip or clip
 * array and writes it back. The two setters push mute flags to SoundManager and persist them
 * through GameModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.External_Assets.Utils.extensions;
using UnityEngine;

namespace Assets.Main.src.app.model
{
    public class SoundModel : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so the last SoundModel to wake overwrites it. Awake's reflection loop
        /// also visits this field, because GetFields returns public static fields too.
        /// </summary>
        public static SoundModel Instance;
        public List<AudioClip> _IgnoreListOnBuild;

        public bool _Release;

        [Header("Settings groups")] public List<AudioGroup> Groups;

        /// <summary>
        /// The name of each struct-typed field below, joined with a member name, forms the lookup
        /// key, as in "SlotSizzling/SizzlingSpinStop". Renaming a field or struct member without
        /// updating m_AudioPropertyName means that member keeps its Inspector clip and gets no
        /// placeholder.
        /// </summary>
        [Header("Sounds")] public SoundtrackSounds Soundtrack;
        public CommonSounds01 CommonSounds;

        
        public JackpotSlot SlotJackpot;
        public SizzlingSlot SlotSizzling;
        public BooksOfRa SlotBooksOfRa;
        public ChipChance SlotChipChance;
        public Social SlotSocial;
        public Multiplay SlotMultiplay;
        public Unicorn SlotUnicorn;
        public Joker SlotJoker;
        public Tiger SlotTiger;
        public Hunter SlotHunter;
        public MegaJoker SlotMegaJoker;
        public RiskGame SlotRiskGame;
        public Hell SlotHell;
        public Heaven SlotHeaven;
        public City BuildingCity;
        public RouleteSounds rouleteSounds;
        
        

        /// <summary>
        /// m_AudioPropertyName and m_AudioUrl are parallel: the key at index i is loaded from the
        /// Resources path at the same index i. Both lists must stay the same length and in the same
        /// order. For example, if "SlotSizzling/SizzlingSpin[0]" sits at index 3, then
        /// m_AudioUrl[3] supplies that clip.
        /// </summary>
        public List<string> m_AudioPropertyName = new List<string>();
        public List<string> m_AudioUrl = new List<string>();
        /// <summary>
        /// GetAudioSetting searches this list by ClipName, and the first matching entry wins.
        /// </summary>
        public List<AudioSettings> m_AudioCustomSettings = new List<AudioSettings>();
        /// <summary>
        /// Maps each placeholder clip made in Awake to its Resources path; Inicialize reads it.
        /// Entries are never removed, so after loading, the old placeholder can still be passed in
        /// and will trigger another load.
        /// </summary>
        private readonly Dictionary<AudioClip, string> m_EmptyAudioAndUrl = new Dictionary<AudioClip, string>();

        /// <summary>
        /// The mute flag is the inverse of the enabled flag. The new value is stored in the game
        /// state and saved at once, so it survives a restart.
        /// </summary>
        public void SetIsSoundEnabled(bool isSoundEnabled)
        {
            SoundManager.MuteSFX(!isSoundEnabled);
            GameModel.Instance._GameState.IsSoundEnabled = isSoundEnabled;
            GameModel.Instance.Save(false);
        }

        public void SetIsMusicEnabled(bool isMusicEnabled)
        {
            SoundManager.MuteMusic(!isMusicEnabled);
            GameModel.Instance._GameState.IsMusicEnabled = isMusicEnabled;
            GameModel.Instance.Save(false);
        }

        /// <summary>
        /// Runs once per instance. It must run before any caller uses the slot structs, because it
        /// is what swaps in the placeholders.
        /// </summary>
        void Awake()
        {
            Instance = this;
            // Keeps the object, and with it the placeholder-to-URL map, alive across scene loads.
            DontDestroyOnLoad(this);

            var clazz = GetType();
            // Without binding flags, GetFields returns only public fields, both instance and
            // static. Private fields such as m_EmptyAudioAndUrl are never visited.
            FieldInfo[] infos = clazz.GetFields();

            foreach (FieldInfo info in infos)
            {
                // For a struct-typed field, this is a boxed copy. Edits made through
                // structField.SetValue change only the box until it is assigned back.
                object field = info.GetValue(this);

                if (field.IsNullOrDestroyed())
                {
                    continue;
                }

                Type structType = field.GetType();
                FieldInfo[] structFields = structType.GetFields();
                bool changed = false;

                foreach (FieldInfo structField in structFields)
                {
                    // Builds the plain key, for example "SlotHell" + "/" + "Fireball1" gives
                    // "SlotHell/Fireball1".
                    string check = info.Name + "/" + structField.Name;
                    int index = m_AudioPropertyName.IndexOf(check);

                    if (index != -1)
                    {
                        // The placeholder has 1 sample, 1 channel and 1000 Hz and is not streamed.
                        // SetData writes one zero sample, so the clip is silent if it is ever
                        // played before loading.
                        AudioClip emptyAudio = AudioClip.Create("empty", 1, 1, 1000, false);
                        float[] samples = new float[1];
                        emptyAudio.SetData(samples, 0);
                        // Keyed by the new clip object, so every placeholder gets its own entry
                        // even when several share a URL.
                        m_EmptyAudioAndUrl[emptyAudio] = m_AudioUrl[index];
                        structField.SetValue(field, emptyAudio);
                        changed = true;
                    }
                    else
                    {
                        // The indexed form is used only when the plain key is absent. Indices are
                        // probed from [0] upward and stop at the first missing one. If the list
                        // holds [0], [1] and [3], only two placeholders are made and [3] is
                        // ignored.
                        int innerIndex = 0;
                        bool innerContains = m_AudioPropertyName.Contains(check + "[" + innerIndex + "]");
                        List<AudioClip> emptyAudios = new List<AudioClip>();
                        while (innerContains)
                        {
                            index = m_AudioPropertyName.IndexOf(check + "[" + innerIndex + "]");
                            if (index != -1)
                            {
                                AudioClip emptyAudio = AudioClip.Create("empty", 1, 1, 1000, false);
                                float[] samples = new float[1];
                                emptyAudio.SetData(samples, 0);
                                m_EmptyAudioAndUrl[emptyAudio] = m_AudioUrl[index];
                                emptyAudios.Add(emptyAudio);
                            }

                            innerIndex++;
                            innerContains = m_AudioPropertyName.Contains(check + "[" + innerIndex + "]");
                        }

                        if (emptyAudios.Count > 0)
                        {
                            // The whole array member is replaced, so a struct member reached this
                            // way must be declared AudioClip[]. The single-clip path above needs a
                            // plain AudioClip.
                            structField.SetValue(field, emptyAudios.ToArray());
                            changed = true;
                        }
                    }
                }

                if (changed)
                {
                    // Writing the modified box back into the field is required, because the
                    // structs are value types. Without this step every placeholder assignment
                    // would be lost.
                    info.SetValue(this, field);
                }

            }
        }

        /// <summary>
        /// Looks up ducking settings by clip name. When no entry matches, it returns a fresh
        /// default with DoNotDuck and volume 0.
        /// </summary>
        public AudioSettings GetAudioSetting(string targetName)
        {
            AudioSettings setting = m_AudioCustomSettings.Find(a => a.ClipName == targetName);

            if (setting.IsNullOrDestroyed())
            {
                // The default is not added to m_AudioCustomSettings, so each miss builds a new
                // object.
                setting = new AudioSettings
                {
                    ClipName = targetName,
                    ClipUrl = string.Empty,
                    Ducking = SoundDuckingSetting.DoNotDuck,
                    DuckingVolume = 0
                };
            }

            return setting;
        }

        /// <summary>
        /// Turns a placeholder made in Awake into the real clip and returns it. The URL stored for
        /// the placeholder leads to the first key with that URL, and the key is split into the
        /// field and the member names. The clip or array is loaded with Resources.Load and assigned
        /// back into the struct.
        /// </summary>
        public AudioClip Inicialize(AudioClip result)
        {
            // The dictionary indexer throws KeyNotFoundException when the clip did not come from
            // Awake, for example one that is already loaded.
            string name = m_EmptyAudioAndUrl[result];

            // IndexOf returns the first position holding this URL. If two keys share a URL, the
            // earlier key decides which member is reloaded.
            int index = m_AudioUrl.IndexOf(name);
            // For "SlotSizzling/SizzlingSpin[1]", keys is {"SlotSizzling", "SizzlingSpin[1]"}, and
            // splitting on '[' gives k2 = "SizzlingSpin".
            string[] keys = m_AudioPropertyName[index].Split('/');
            string[] key2 = keys[1].Split('[');
            string k1 = keys[0];
            string k2 = key2[0];
            int innerIndex = -1;

            if (key2.Length > 1)
            {
                if (key2[1].EndsWith("]"))
                {
                    string trimmed = key2[1].Replace(']', ' ');
                    int.TryParse(trimmed, out innerIndex);
                }
            }

            Type clazz = GetType();
            FieldInfo classInfo = clazz.GetField(k1);
            object classField = classInfo.GetValue(this);

            if (classField.IsNullOrDestroyed())
            {
                // A null or destroyed holder yields null, and nothing is logged.
                return null;
            }

            Type structType = classField.GetType();
            FieldInfo structField = structType.GetField(k2);
            bool changed = false;


            // This rebuilds the key without the index, so the same plain-or-indexed choice as in
            // Awake is made again.
            string check = classInfo.Name + "/" + structField.Name;
            int structIndex = m_AudioPropertyName.IndexOf(check);

            if (structIndex != -1)
            {
                // Resources.Load returns null when nothing exists at the path. The member is then
                // set to null and the error below is logged.
                AudioClip clip = Resources.Load<AudioClip>(m_AudioUrl[structIndex]);
                structField.SetValue(classField, clip);
                changed = true;
                result = clip;
            }
            else
            {
                // Every element of the array is loaded, not only the one asked for. One call
                // therefore replaces all placeholders of that member, while their dictionary
                // entries remain.
                int innerStructIndex = 0;
                bool innerContains = m_AudioPropertyName.Contains(check + "[" + innerStructIndex + "]");
                List<AudioClip> clips = new List<AudioClip>();
                while (innerContains)
                {
                    structIndex = m_AudioPropertyName.IndexOf(check + "[" + innerStructIndex + "]");
                    if (structIndex != -1)
                    {
                        clips.Add(Resources.Load<AudioClip>(m_AudioUrl[structIndex]));
                    }

                    // The element whose key index equals the requested index becomes the result.
                    // With keys [0] at index 5 and [1] at index 6, a placeholder for index 6
                    // returns the second loaded clip.
                    if (structIndex == index)
                    {
                        result = clips.Last();
                    }

                    innerStructIndex++;
                    innerContains = m_AudioPropertyName.Contains(check + "[" + innerStructIndex + "]");
                }

                if (clips.Count > 0)
                {
                    structField.SetValue(classField, clips.ToArray());
                    changed = true;
                }
            }


            if (changed)
            {
                // As in Awake, the boxed struct has to be assigned back for the loaded clips to
                // stick.
                classInfo.SetValue(this, classField);
            }


            // The log names the URL that failed, not the key. The (possibly null) result is still
            // returned.
            if (result.IsNullOrDestroyed())
            {
                Debug.LogError("Audio IsNullOrDestroyed ( " + name + " )");
            }

            return result;
        }

        // Use this for initialization
        void Start()
        {
            // These calls reapply the persisted flags to SoundManager and also save the game state
            // again as a side effect of the setters.
            SetIsSoundEnabled(GameModel.Instance._GameState.IsSoundEnabled);
            SetIsMusicEnabled(GameModel.Instance._GameState.IsMusicEnabled);
        }

        /// <summary>
        /// An Inspector group that applies one ducking behaviour to the listed clips.
        /// </summary>
        [Serializable]
        public class AudioGroup
        {
            public SoundDuckingSetting GroupDuckingBehaviour;
            public List<AudioEditorSettings> TargetAudios;
        }

        [Serializable]
        public class AudioEditorSettings
        {
            /// <summary>
            /// DuckVolume is kept per clip, so clips in one group can duck to different levels.
            /// </summary>
            public AudioClip Audio;
            public float DuckVolume;
        }

        /// <summary>
        /// Settings that GetAudioSetting matches by ClipName; the defaults it creates carry an
        /// empty ClipUrl.
        /// </summary>
        [Serializable]
        public class AudioSettings
        {
            public string ClipName;
            public string ClipUrl;
            public SoundDuckingSetting Ducking;
            public float DuckingVolume;
        }

        /// <summary>
        /// This struct and the others below are held by value in SoundModel fields. Awake and
        /// Inicialize edit boxed copies of them and then store those copies back.
        /// </summary>
        [Serializable]
        public struct BooksOfRa
        {
            [Header("Books Of Ra Slot")] public AudioClip BooksCollectMusic;
            public AudioClip BooksCollectSound;
            /// <summary>
            /// As an array, this member is addressed by indexed keys such as
            /// "SlotBooksOfRa/BooksSpin[0]" rather than by a plain key.
            /// </summary>
            public AudioClip[] BooksSpin;
            public AudioClip BooksSpinStop;
            public AudioClip Books10JQKA3;
            public AudioClip Books10JQKA4;
            public AudioClip Books10JQKA5;
            public AudioClip BooksSfingyChrobaciVtaci2;
            public AudioClip BooksSfingyChrobaciVtaci3;
            public AudioClip BooksSfingyChrobaciVtaci4;
            public AudioClip BooksSfingyChrobaciVtaci5;
            public AudioClip BooksPajac2;
            public AudioClip BooksPajac3;
            public AudioClip BooksPajac4;
            public AudioClip BooksPajac5;
            public AudioClip BooksKnihyUniverzal345;
            public AudioClip BooksAnimLosovanieSymbolu;
            public AudioClip BooksAnimFeatureDoplnSymbol;
            public AudioClip BooksAnimFeatureWin2;
            public AudioClip BooksAnimFeatureWin3;
            public AudioClip BooksAnimFeatureWin4;
            public AudioClip BooksAnimFeatureWin5;
            public AudioClip BooksPadlaKnihaLine1;
            public AudioClip BooksPadlaKnihaLine2;
            public AudioClip BooksPadlaKnihaLine3;
            public AudioClip BooksPadlaKnihaLine4;
            public AudioClip BooksPadlaKnihaLine5;
        }

        [Serializable]
        public struct ChipChance
        {
            [Header("Chip Chance Slot")] public AudioClip ChipChanceFeatureGame;
            public AudioClip ChipChanceCeresneSlivky3;
            public AudioClip ChipChanceZvonceHrusky3;
            public AudioClip ChipChanceMelonyBary3;
            public AudioClip ChipChanceSedma3;
            public AudioClip ChipChanceChips3;
        }

        [Serializable]
        public struct City
        {
            [Header("Building City")] public AudioClip BuildingCancel;
            public AudioClip BuildingUpgrade;
            public AudioClip BuildingUpgrade2;
            public AudioClip BuildingBuy;
            public AudioClip BuildingSell;
            public AudioClip BuildingClick2;
            public AudioClip BuildingPickUp;
            public AudioClip BuildingPutDown;
            public AudioClip UpgradeButton;
            public AudioClip CityStatusUpgrade;
            public AudioClip Jinggle;
            public AudioClip StatusSoundtrackLow;
            public AudioClip StatusSoundtrackHigh;
        }

        [Serializable]
        public struct CommonSounds01
        {
            [Header("Common Sounds")] public AudioClip WelcomeSound;
            public AudioClip ButtonClick;
            public AudioClip SpinButton;
            public AudioClip ValecStop;
            public AudioClip LevelUpFanfare;
            public AudioClip CoinsPick;
            public AudioClip BigWinFanfare;
            public AudioClip MegaWinStart;
            public AudioClip LuckyWheelSpin;
            public AudioClip HotWheelSpin;
            public AudioClip LuckyWheelSpinStop;
            public AudioClip LuckyWheelSpinMultiply;
            public AudioClip WheelSwitch;
            public AudioClip ChipRunnerClip;
            public AudioClip OpenCredits;
            public AudioClip PiggySleep;
            public AudioClip PiggyBreak;
            public AudioClip FireWin;
        }

        [Serializable]
        public struct Heaven
        {
            [Header("Heaven Slot")] public AudioClip AngelThunder;
        }

        [Serializable]
        public struct Hell
        {
            [Header("Hell Slot")] public AudioClip Fireball1;
            public AudioClip Fireball2;
            public AudioClip DevilHoHoHo;
            public AudioClip PadolJoker;
            public AudioClip DevilSmiech;
            public AudioClip BigWinMusic;
            public AudioClip BigWinVoiceover;
            public AudioClip BigWinStart;
            public AudioClip MegaWinMusic;
            public AudioClip MegaWinVoiceover;
            public AudioClip FeatureSoundtrack;
            public AudioClip Revenge;
            public AudioClip KockyThrow;
            public AudioClip KockyCount;
            public AudioClip KockyWin;
            public AudioClip KockyLoose;
            public AudioClip KockyDraw;
            public AudioClip LooseLife;
            public AudioClip DevilKilled;
        }

        [Serializable]
        public struct Hunter
        {
            [Header("Hunter Slot")] public AudioClip HuntersQJ109;
            public AudioClip HuntersAK;
            public AudioClip HuntersOrol;
            public AudioClip HuntersBizon;
            public AudioClip HuntersVlk;
            public AudioClip HuntersPolovnik;
            public AudioClip HuntersChata;
            public AudioClip HuntersWinX2;
        }

        [Serializable]
        public struct JackpotSlot
        {
            [Header("Jackpot Slot")] public AudioClip JackpotAnimCeresne2;
            public AudioClip JackpotAnimCeresne3;
            public AudioClip JackpotAnimCeresne4;
            public AudioClip JackpotAnimCeresne5;
            public AudioClip JackpotAnimMelon3;
            public AudioClip JackpotAnimMelon4;
            public AudioClip JackpotAnimMelon5;
            public AudioClip JackpotAnimSedma3;
            public AudioClip JackpotAnimSedma4;
            public AudioClip JackpotAnimSedma5;
        }

        [Serializable]
        public struct Joker
        {
            [Header("Joker Slot")] public AudioClip JokerPlus2PadolJoker;
            public AudioClip JokerPlus2CeresnaSPomarancSlivka;
            public AudioClip JokerPlus2BarHroznoZvonec;
            public AudioClip JokerPlus2Sedma;
            public AudioClip JokerPlus2ZelenyBar;
            public AudioClip JokerPlus2WinX2;
            public AudioClip JokerStrongPosuvanieBaru;
        }

        [Serializable]
        public struct MegaJoker
        {
            [Header("Mega Joker")] public AudioClip MinigameMegaJokerKosikTap;
            public AudioClip MinigameMegaJokerFruitWin;
        }

        [Serializable]
        public struct Multiplay
        {
            [Header("Multiplay Slot")] public AudioClip Multiplay81AnimGrid;
            public AudioClip MultiplaySlivkyPomaranceCitronCeresna3;
            public AudioClip MultiplaySlivkyPomaranceCitronCeresna4;
            public AudioClip MultiplayMelonHrozno3;
            public AudioClip MultiplayMelonHrozno4;
            public AudioClip MultiplaySedma3;
            public AudioClip MultiplaySedma4;
            public AudioClip MultiplayJokerMultipleAnim;
            public AudioClip MultiplayPadolJokerLine1;
            public AudioClip MultiplayPadolJokerLine2;
            public AudioClip MultiplayPadolJokerLine3;
            public AudioClip MultiplayPadolJokerLine4;
        }

        [Serializable]
        public struct RiskGame
        {
            [Header("Risk Game")] public AudioClip CollectOrGamble;
            public AudioClip DoubleUpCardAdd;
            public AudioClip DoubleUpCardFlip;
            public AudioClip DoubleUpCardWin;
            public AudioClip DoubleUpCardLoose;
        }

        /// <summary>
        /// Keys for these members use the field name exactly as spelled, for example
        /// "rouleteSounds/ballFall".
        /// </summary>
        [Serializable]
        public struct RouleteSounds
        {
            [Header("Roulette")] public AudioClip soundtrack;
            [Header("Roulette Clicks")] public AudioClip betIn;
            public AudioClip revertBet;
            public AudioClip lastBet;

            [Header("Chips Move")] public AudioClip chipsMovingOne;
            public AudioClip chipsMovingFew;
            public AudioClip chipsMovingLot;

            [Header("Ball")] public AudioClip ballThrowRolling;

            public AudioClip ballBouncing;

            public AudioClip ballFall;

            [Header("Final")] public AudioClip winNumber;

            public AudioClip win;

            public AudioClip loose;
        }

        [Serializable]
        public struct SizzlingSlot
        {
            [Header("Sizzling Slot")] public AudioClip SizzlingCollectMusic;
            public AudioClip SizzlingCollectSound;
            /// <summary>
            /// Addressed by indexed keys such as "SlotSizzling/SizzlingSpin[0]". Inicialize
            /// replaces the whole array whenever any one of its placeholders is loaded.
            /// </summary>
            public AudioClip[] SizzlingSpin;
            public AudioClip SizzlingSpinStop;
        }

        [Serializable]
        public struct Social
        {
            [Header("Social Slot")] public AudioClip SocialAnimGrid;
            public AudioClip SocialAJKQ3;
            public AudioClip SocialAJKQ4;
            public AudioClip SocialBluePinkDiamond3;
            public AudioClip SocialBluePinkDiamond4;
            public AudioClip SocialSedma3;
            public AudioClip SocialSedma4;
            public AudioClip SocialJokerMultipleAnim;
            public AudioClip SocialPadolJokerLine1;
            public AudioClip SocialPadolJokerLine2;
            public AudioClip SocialPadolJokerLine3;
            public AudioClip SocialPadolJokerLine4;
            public AudioClip SocialWinTable;
            public AudioClip SocialWinCollect;
        }

        /// <summary>
        /// Keys use the field name "Soundtrack", for example "Soundtrack/SoundtrackMenu".
        /// </summary>
        [Serializable]
        public struct SoundtrackSounds
        {
            [Header("Soundtack")] public AudioClip SoundtrackMenu;
            public AudioClip SoundtrackIngame;
            public AudioClip FeatureGameSoundtrack;
            public AudioClip SoundtrackSocial;
            public AudioClip SoundtrackBooks;
            public AudioClip SoundtrackUnicorn;
            public AudioClip SoundtrackDevil;
            public AudioClip SoundtrackHeaven;
            public AudioClip SoundtrackEmpty;
        }

        [Serializable]
        public struct Tiger
        {
            [Header("Tiger Slot")] public AudioClip TigersPadolBonus;
            public AudioClip TigersBonusWin;
            public AudioClip TigersWinLow;
            public AudioClip TigersWinHigh;
            public AudioClip TigersTigerSound;
            public AudioClip TigersWildSwitch;
        }

        /// <summary>
        /// Keys use the field name "SlotUnicorn". Each numbered clip is its own plain member with
        /// its own key, not an array entry.
        /// </summary>
        [Serializable]
        public struct Unicorn
        {
            [Header("Unicorn Slot")] public AudioClip LuckyLuckValecDotacanie;
            public AudioClip LuckyLuckScattre;
            public AudioClip LuckyLuckWinEnd1;
            public AudioClip LuckyLuckWinEnd2;
            public AudioClip LuckyLuckWinEnd3;
            public AudioClip LuckyLuckWinCink1;
            public AudioClip LuckyLuckWinCink2;
            public AudioClip LuckyLuckWinCink3;
            public AudioClip LuckyLuckWinCink4;
            public AudioClip LuckyLuckWinCink5;
            public AudioClip LuckyLuckWinCink6;
            public AudioClip LuckyLuckWinCink7;
            public AudioClip LuckyLuckWinCink8;
            public AudioClip LuckyLuckWinCink9;
            public AudioClip LuckyLuckWinCink10;
            public AudioClip LuckyLuckWinCink11;
            public AudioClip LuckyLuckWinCink12;
            public AudioClip LuckyLuckWinCink13;
            public AudioClip LuckyLuckWinCink14;
            public AudioClip LuckyLuckWinCink15;
            public AudioClip LuckyLuckWinCink16;
            public AudioClip LuckyLuckWinCink17;
            public AudioClip LuckyLuckWinCink18;
            public AudioClip LuckyLuckWinCink19;
            public AudioClip LuckyLuckWinCink20;
        }
    }
}
