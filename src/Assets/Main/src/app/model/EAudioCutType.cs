/*
 * Two audio enums with explicit values: cut behaviour None, CutOthers, CutMyself (0 to 2) and
 * group Sfx, SfxRandom, Music, MusicRandom (0 to 3).
 */
namespace Assets.Main.src.app.model
{
    public enum EAudioCutType
    {
        None = 0,
        CutOthers = 1,
        CutMyself = 2
    }

    public enum EAudioGroupType
    {
        Sfx = 0,
        SfxRandom = 1,
        Music = 2,
        MusicRandom = 3
    }
}
