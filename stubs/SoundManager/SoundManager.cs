// Stand-in for the sound-manager asset (global SoundManager): only what the game calls. It keeps the song, the effects playing and the volumes, and plays nothing.
using System.Collections.Generic;
using Firebase;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public delegate void SongCallBack();

    class Playing
    {
        public AudioSource Source;
        public GameObject Owner;
        public SongCallBack OnEnd;
    }

    static SoundManager Instance { get; set; }

    public bool showDebug;

    static readonly List<Playing> effects = new List<Playing>();
    static readonly System.Random pick = new System.Random();
    static AudioClip currentSong;
    static float volumeMusic = 1f;
    static bool sfxMuted;

    void Awake()
    {
        Instance = this;
    }

    public static void Play(AudioClip clip2play, bool loop = false, float customCrossDuration = 0f, SongCallBack runOnEndFunction = null)
    {
        PlaySong(clip2play, loop, runOnEndFunction);
    }

    public static void Play(AudioClip clip2play, float volume, bool loop, SongCallBack runOnEndFunction)
    {
        PlaySong(clip2play, loop, runOnEndFunction);
    }

    /// <summary>A song that does not loop ends after its length, on a later frame, unless another song took its place.</summary>
    static void PlaySong(AudioClip clip, bool loop, SongCallBack onEnd)
    {
        currentSong = clip;
        if (!loop && onEnd != null)
        {
            After(Time.unscaledTime + (clip == null ? 0f : clip.length), () => currentSong == clip, () => onEnd());
        }
    }

    public static AudioClip GetCurrentSong()
    {
        return currentSong;
    }

    /// <summary>
    /// Empty in this stub: no crossfade length is kept, whereas the sound manager sets the duration
    /// of its song crossfades.
    /// </summary>
    public static void SetCrossDuration(float duration)
    {
    }

    public static void SetVolumeMusic(float setVolume)
    {
        volumeMusic = setVolume;
    }

    public static float GetVolumeMusic()
    {
        return volumeMusic;
    }

    /// <summary>
    /// Empty in this stub: music is not muted and the mute state is not kept, whereas the sound
    /// manager mutes its music.
    /// </summary>
    public static void MuteMusic(bool toggle)
    {
    }

    public static void MuteSFX(bool toggle)
    {
        sfxMuted = toggle;
        foreach (Playing effect in effects)
        {
            if (effect.Source != null) effect.Source.mute = toggle;
        }
    }

    /// <summary>
    /// Pitch and the ducking arguments are ignored here; the sound manager applies them to the
    /// effect.
    /// </summary>
    public static AudioSource PlaySFX(AudioClip clip, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3), SongCallBack runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck, float duckVolume = 0f, float duckPitch = 1f)
    {
        return StartEffect(null, clip, looping, delay, volume, runOnEndFunction);
    }

    /// <summary>Plays one of the clips, picked at random.</summary>
    public static AudioSource PlaySFX(AudioClip[] clips, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue)
    {
        AudioClip clip = clips == null || clips.Length == 0 ? null : clips[pick.Next(clips.Length)];
        return StartEffect(null, clip, looping, delay, volume, null);
    }

    public static AudioSource PlaySFX(GameObject gO, AudioClip clip, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue, SongCallBack runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck, float duckVolume = 0f, float duckPitch = 1f, bool staticSound = false)
    {
        return StartEffect(gO, clip, looping, delay, volume, runOnEndFunction);
    }

    public static AudioSource PlaySFXnew(AudioClip clip, bool looping, float delay, float volume, float pitch, SoundDuckingSetting duckingSetting, float duckVolume, SongCallBack runOnEndFunction)
    {
        return StartEffect(null, clip, looping, delay, volume, runOnEndFunction);
    }

    /// <summary>Stops every effect; each one's end callback runs on a later frame.</summary>
    public static void StopSFX()
    {
        Stop(effects.ToArray());
    }

    public static void StopSFXObject(GameObject gO)
    {
        Stop(effects.FindAll(e => gO != null && e.Owner == gO).ToArray());
    }

    public static void StopSFXObject(AudioSource source)
    {
        Stop(effects.FindAll(e => source != null && e.Source == source).ToArray());
    }

    /// <summary>The effect gets its own AudioSource on the given object or on the SoundManager's; one that does not loop ends after its delay and length, on a later frame.</summary>
    static AudioSource StartEffect(GameObject owner, AudioClip clip, bool looping, float delay, float volume, SongCallBack onEnd)
    {
        GameObject host = owner != null ? owner : (Instance != null ? Instance.gameObject : null);
        var effect = new Playing { Owner = owner, OnEnd = onEnd };
        if (host != null)
        {
            effect.Source = host.AddComponent<AudioSource>();
            effect.Source.clip = clip;
            effect.Source.loop = looping;
            effect.Source.mute = sfxMuted;
            effect.Source.volume = volume == float.MaxValue ? 1f : volume;
            effect.Source.Play();
        }
        effects.Add(effect);
        if (!looping)
        {
            After(Time.unscaledTime + delay + (clip == null ? 0f : clip.length), () => effects.Contains(effect), () => Stop(new[] { effect }));
        }
        return effect.Source;
    }

    static void After(float endsAt, System.Func<bool> stillOn, System.Action end)
    {
        StubFrames.Later(() =>
        {
            if (!stillOn()) return;
            if (Time.unscaledTime < endsAt) After(endsAt, stillOn, end); else end();
        });
    }

    static void Stop(Playing[] stopped)
    {
        foreach (Playing effect in stopped)
        {
            effects.Remove(effect);
            if (effect.Source != null) Destroy(effect.Source);
            if (effect.OnEnd != null) StubFrames.Later(() => effect.OnEnd());
        }
    }
}
