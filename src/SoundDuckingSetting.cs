/// <summary>
/// SoundDuckingSetting can be set to enable ducking behavior.
/// DoNotDuck >        SFX audio does NOT force background music to duck.
/// OnlyDuckSFX >        SFX audio DOES force background music to duck.
/// OnlyDuckMusic >    Music audio DOES force SFX to duck.
/// DuckAll  >        All audio forces all all other audio to duck.
/// </summary>
public enum SoundDuckingSetting
{
    /// <summary>
    /// DoNotDuck is first, value 0, so it is the default setting.
    /// </summary>
    DoNotDuck,
    OnlyDuckSFX,
    OnlyDuckMusic,
    DuckAll,
} // SoundDuckingSetting
