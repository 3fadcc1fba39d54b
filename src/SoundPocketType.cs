/// <summary>
/// Sound pocket mode, either Additive (0, the default) or Subtractive (1).
/// </summary>
public enum SoundPocketType
{
    Additive,
    Subtractive,
}
