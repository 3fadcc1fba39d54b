/*
 * Serializable design data for audio. A GroupSetup names a group, holds its type and ducking
 * settings, and owns a list of AudioData entries. Each AudioData describes one clip or clip URL
 * with volume, pitch, delay, looping and cut behaviour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Main.src.app.model
{
    [System.Serializable]
    public class GroupSetup
    {
        // design
        public string Name;
        public EAudioGroupType Type;
        public SoundDuckingSetting Ducking;
        public float DuckingVolume;

        public List<AudioData> Audios = new List<AudioData>();
    }

    [System.Serializable]
    public class AudioData
    {
        // serializable - design
        public string Id = string.Empty;
        public string Name = string.Empty;        
        public AudioClip Audio;
        public string AudioUrl = string.Empty;
        public float Volume = 1;
        public float Pitch = 1;
        public float Delay;
        public bool Looping;
        public EAudioCutType CutType;

        public AudioData()
        {
        }

        /// <summary>
        /// Copies all nine fields from target, Id included, and returns this so calls can be
        /// chained. The AudioClip is shared by reference, not duplicated.
        /// </summary>
        public AudioData CopyFrom(AudioData target)
        {
            Name = target.Name;
            Audio = target.Audio;
            AudioUrl = target.AudioUrl;
            Volume = target.Volume;
            Pitch = target.Pitch;
            Delay = target.Delay;
            Looping = target.Looping;
            CutType = target.CutType;
            Id = target.Id;

            return this;
        }

        /// <summary>
        /// Sets only Id and returns this, so it chains after CopyFrom, as in new
        /// AudioData().CopyFrom(src).Setup(newId).
        /// </summary>
        public AudioData Setup(string guid)
        {
            Id = guid;

            return this;
        }
    }
}
