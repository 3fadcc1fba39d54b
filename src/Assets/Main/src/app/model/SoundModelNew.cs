/*
 * Keeps a singleton registry of audio groups, loads their clips lazily from Resources into a
 * name-keyed cache, and starts playback through SoundManager according to each group's type. Play
 * finds the group that owns the clip and applies the clip's cut rule for effect groups. It then
 * hands a clip to SoundManager with a completion callback and records the started source under the
 * group name. The callback runs the caller's onPlayed and then OnAudioEnded, which drops the
 * matching entry. GroupPlaying therefore holds the effect sources still sounding and feeds
 * CountPlaying, IsPlaying, IsAnyPlaying and StopAllGroups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils.extensions;
using UnityEngine;

namespace Assets.Main.src.app.model
{
    public class SoundModelNew : MonoBehaviour
    {
        /// <summary>
        /// Set by Init to the first instance seen while it is unset or destroyed; later instances
        /// do not replace it.
        /// </summary>
        public static SoundModelNew Instance;

        /// <summary>
        /// Groups in inspector order; lookups by id scan them in this order and return the first
        /// match.
        /// </summary>
        public List<GroupSetup> AudioGroups = new List<GroupSetup>();

        /// <summary>
        /// Clip cache keyed by AudioData.Name, not Id, so entries sharing a name share one clip; a
        /// failed load is cached as null as well.
        /// </summary>
        private Dictionary<string, AudioClip> AudioCache = new Dictionary<string, AudioClip>();

        /// <summary>
        /// Entries per group name; only Sfx and SfxRandom groups get items added, while other types
        /// leave an empty list.
        /// </summary>
        private Dictionary<string, List<PlayingSourceVo>> GroupPlaying = new Dictionary<string, List<PlayingSourceVo>>();

        private void Awake()
        {
            Init();
            // Keeps the object, and with it the cache and playing lists, alive across scene loads.
            DontDestroyOnLoad(this);
        }

        private void OnValidate()
        {
            // Also runs in the editor when inspector values change, so Instance can be set before
            // play starts.
            Init();
        }

        private void Init()
        {
            if (Instance.IsNullOrDestroyed())
            {
                Instance = this;
            }
        }

        public bool HasAnyAudio()
        {
            if (AudioGroups.IsNullOrDestroyed() || AudioGroups.Count == 0)
            {
                return false;
            }
            // Only the first group is checked: if it has no audios the result is false even when
            // later groups have some.
            GroupSetup groupSetup = AudioGroups[0];
            if (groupSetup.IsNullOrDestroyed() || groupSetup.Audios.IsNullOrDestroyed() || groupSetup.Audios.Count == 0)
            {
                return false;
            }
            return true;
        }

        public AudioData GetAudio(string audioId)
        {
            foreach (GroupSetup audioGroup in AudioGroups)
            {
                foreach (AudioData audio in audioGroup.Audios)
                {
                    if (audio.Id == audioId)
                    {
                        return audio;
                    }
                }
            }
            return null;
        }

        public List<string> GetAudioIds()
        {
            List<string> list = new List<string>();
            foreach (GroupSetup audioGroup in AudioGroups)
            {
                list.AddRange(GetAudioIds(audioGroup));
            }
            return list;
        }

        public List<string> GetAudioIds(GroupSetup audioGroup)
        {
            // Ids in list order; duplicates are kept.
            return audioGroup.Audios.Select((AudioData a) => a.Id).ToList();
        }

        public AudioClip PreloadAudio(AudioData audioData)
        {
            // A clip already assigned on the data wins over loading by AudioUrl.
            if (!audioData.Audio.IsNullOrDestroyed())
            {
                return audioData.Audio;
            }
            // AudioUrl must be a path relative to a Resources folder without the file extension,
            // as Resources.Load expects.
            AudioClip audioClip = Resources.Load<AudioClip>(audioData.AudioUrl);
            if (!audioClip.IsNullOrDestroyed())
            {
                // Stores the loaded clip on the data so later calls return it directly.
                audioData.Audio = audioClip;
                return audioClip;
            }
            // Load failed: logs the name, url and id, and returns null.
            Log("NELZE NACIST " + audioData.Name + " (URL: " + audioData.AudioUrl + " | GUID: " + audioData.Id + ")");
            return null;
        }

        public int CountPlaying(GroupSetup grup = null)
        {
            int num = 0;
            foreach (KeyValuePair<string, List<PlayingSourceVo>> item in GroupPlaying)
            {
                string key = item.Key;
                // A null grup counts every group; otherwise only the entry whose key equals
                // grup.Name counts, e.g. lists of 2 and 3 entries give 5 for null.
                if (grup == null || grup.Name == key)
                {
                    num += item.Value.Count;
                }
            }
            return num;
        }

        public void StopAllGroups()
        {
            foreach (List<PlayingSourceVo> value in GroupPlaying.Values)
            {
                foreach (PlayingSourceVo item in value)
                {
                    // Entries are not removed here; they leave the lists only through
                    // OnAudioEnded.
                    SoundManager.StopSFXObject(item.Source);
                }
            }
        }

        public bool IsPlaying(string audioId)
        {
            foreach (List<PlayingSourceVo> value in GroupPlaying.Values)
            {
                foreach (PlayingSourceVo item in value)
                {
                    if (audioId == item.Id)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsAnyPlaying(GroupSetup grup)
        {
            // Matches by reference, so only a group object held in AudioGroups counts; the check
            // then goes by its name.
            GroupSetup groupSetup = AudioGroups.Find((GroupSetup g) => g == grup);
            if (!groupSetup.IsNullOrDestroyed())
            {
                return IsAnyPlaying(groupSetup.Name);
            }
            return false;
        }

        public bool IsAnyPlaying(string groupName)
        {
            if (GroupPlaying.ContainsKey(groupName))
            {
                return GroupPlaying[groupName].Count > 0;
            }
            return false;
        }

        public void Log(string message)
        {
            Debug.LogError("[SoundModel]: " + message);
        }

        public void Play(string audioGuid, Action<AudioData> onPlayed = null)
        {
            AudioData audioData = GetAudio(audioGuid);
            // Unknown id: logs and returns without calling onPlayed.
            if (audioData.IsNullOrDestroyed())
            {
                Log("NEMAM DATA PRO " + audioGuid);
            }
            else
            {
                Play(audioData, onPlayed);
            }
        }

        public void Play(AudioData data, Action<AudioData> onPlayed = null)
        {
            // The group is found by data.Id, so data must belong to one of AudioGroups.
            GroupSetup audioGroup = GetAudioGroup(data);
            AudioSource audioSource = null;
            if (audioGroup.Type == EAudioGroupType.SfxRandom)
            {
                if (!PrePlayCheck(audioGroup, data))
                {
                    return;
                }
                // Picks a random clip from the group, index 0 to Count-1 (e.g. 0, 1 or 2 for three
                // audios), but looping, delay, volume, pitch and the recorded id all come from
                // data.
                audioSource = SoundManager.PlaySFXnew(GetAudioClip(audioGroup.Audios[UnityEngine.Random.Range(0, audioGroup.Audios.Count)]), data.Looping, data.Delay, data.Volume, data.Pitch, audioGroup.Ducking, audioGroup.DuckingVolume, delegate
                {
                    if (!onPlayed.IsNullOrDestroyed())
                    {
                        onPlayed(data);
                    }
                    // Runs after onPlayed so the playing entry is removed once the caller has been
                    // told.
                    OnAudioEnded(data);
                });
            }
            if (audioGroup.Type == EAudioGroupType.Sfx)
            {
                if (!PrePlayCheck(audioGroup, data))
                {
                    return;
                }
                audioSource = SoundManager.PlaySFXnew(GetAudioClip(data), data.Looping, data.Delay, data.Volume, data.Pitch, audioGroup.Ducking, audioGroup.DuckingVolume, delegate
                {
                    if (!onPlayed.IsNullOrDestroyed())
                    {
                        onPlayed(data);
                    }
                    OnAudioEnded(data);
                });
            }
            else if (audioGroup.Type == EAudioGroupType.MusicRandom)
            {
                // Music types skip the cut check and yield no source, so audioSource stays null.
                SoundManager.Play(GetAudioClip(audioGroup.Audios[UnityEngine.Random.Range(0, audioGroup.Audios.Count)]), data.Volume, data.Looping, delegate
                {
                    if (!onPlayed.IsNullOrDestroyed())
                    {
                        onPlayed(data);
                    }
                    OnAudioEnded(data);
                });
            }
            else if (audioGroup.Type == EAudioGroupType.Music)
            {
                SoundManager.Play(GetAudioClip(data), data.Volume, data.Looping, delegate
                {
                    if (!onPlayed.IsNullOrDestroyed())
                    {
                        onPlayed(data);
                    }
                    OnAudioEnded(data);
                });
            }
            // Reached for every type that passed the cut checks; OnAudioStarted records only
            // effect types.
            OnAudioStarted(data, audioSource);
        }

        private bool PrePlayCheck(GroupSetup myGroup, AudioData data)
        {
            // None always allows playback.
            if (data.CutType == EAudioCutType.None)
            {
                return true;
            }
            if (data.CutType == EAudioCutType.CutMyself)
            {
                // CutMyself plays only when nothing in the group is playing; otherwise it falls
                // through to false and the request is dropped.
                if (!GroupPlaying.ContainsKey(myGroup.Name) || GroupPlaying[myGroup.Name].Count == 0)
                {
                    return true;
                }
            }
            if (data.CutType == EAudioCutType.CutOthers)
            {
                // CutOthers stops every source playing in the group, then allows the new one.
                if (GroupPlaying.ContainsKey(myGroup.Name))
                {
                    foreach (PlayingSourceVo item in GroupPlaying[myGroup.Name])
                    {
                        SoundManager.StopSFXObject(item.Source);
                    }
                }
                return true;
            }
            // Reached for CutMyself with something playing, or for any other cut type.
            return false;
        }

        private void OnAudioStarted(AudioData data, AudioSource source)
        {
            GroupSetup audioGroup = GetAudioGroup(data);
            // The list is created on the first start of any group type, so later lookups by group
            // name find the key.
            if (!GroupPlaying.ContainsKey(audioGroup.Name))
            {
                GroupPlaying.Add(audioGroup.Name, new List<PlayingSourceVo>());
            }
            if (audioGroup.Type == EAudioGroupType.Sfx || audioGroup.Type == EAudioGroupType.SfxRandom)
            {
                GroupPlaying[audioGroup.Name].Add(new PlayingSourceVo
                {
                    Id = data.Id,
                    Source = source
                });
            }
        }

        private void OnAudioEnded(AudioData data)
        {
            GroupSetup audioGroup = GetAudioGroup(data);
            if (audioGroup.Type == EAudioGroupType.Sfx || audioGroup.Type == EAudioGroupType.SfxRandom)
            {
                // Removes the first entry with the same Id; when the same audio plays twice, the
                // first listed entry goes.
                PlayingSourceVo playingSourceVo = GroupPlaying[audioGroup.Name].Find((PlayingSourceVo d) => d.Id == data.Id);
                if (!playingSourceVo.IsNullOrDestroyed())
                {
                    GroupPlaying[audioGroup.Name].Remove(playingSourceVo);
                }
            }
        }

        public bool ReducedOptions(AudioData data)
        {
            GroupSetup audioGroup = GetAudioGroup(data);
            return ReducedOptions(audioGroup);
        }

        public bool ReducedOptions(GroupSetup grup)
        {
            if (grup == null)
            {
                return false;
            }
            // True only for Music and MusicRandom.
            if (grup.Type != EAudioGroupType.Music)
            {
                return grup.Type == EAudioGroupType.MusicRandom;
            }
            return true;
        }

        public GroupSetup GetAudioGroup(AudioData data)
        {
            foreach (GroupSetup audioGroup in AudioGroups)
            {
                // The first group containing the id wins.
                if (audioGroup.Audios.Exists((AudioData a) => a.Id == data.Id))
                {
                    return audioGroup;
                }
            }
            return null;
        }

        public AudioClip GetAudioClip(AudioData data)
        {
            // The first request loads via PreloadAudio; later requests hit the cache, even when
            // the load returned null.
            if (!AudioCache.ContainsKey(data.Name))
            {
                AudioCache[data.Name] = PreloadAudio(data);
            }
            return AudioCache[data.Name];
        }

        private string GetUrlAsset(string url)
        {
            // Cuts at the first dot, then removes everything through "Resources/", e.g.
            // "Assets/Resources/Sfx/hit.wav" becomes "Sfx/hit". If "Resources/" is absent, IndexOf
            // gives -1 and the first 9 characters are removed; a shorter string throws and the cut
            // url is returned.
            url = url.Split('.')[0];
            int num = url.IndexOf("Resources/");
            try
            {
                url = url.Remove(0, num + "Resources/".Length);
                return url;
            }
            catch (Exception ex)
            {
                Log("co sa deje pice " + ex);
                return url;
            }
        }
    }
}
