/// <summary>
/// Negative dialog button codes -1 to -3, slot categories with DontShow as 0 and the default, and
/// interfaces for SetConfig and Enable.
/// </summary>
public enum DialogInterface
{
    Positive = -1,
    Negative = -2,
    Neutral = -3
}

public enum ESlotCategory
{
    DontShow = 0,
    Classic = 1,
    LiveOps = 2
}

public interface IConfigurable
{
    bool SetConfig(ScriptableData dataSo);
}

public interface ISwitchable
{
    void Enable(bool enable);
}
