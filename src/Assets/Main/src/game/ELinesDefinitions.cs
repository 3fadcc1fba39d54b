/*
 * Supported payline counts, where each member's value equals its count, so
 * (int)ELinesDefinitions.Lines81 gives 81.
 */
namespace Assets.Main.src.game
{
    public enum ELinesDefinitions { None = 0, Lines5 = 5, Lines10 = 10, Lines11 = 11, Lines20 = 20, Lines21 = 21, Lines27 = 27, Lines81 = 81 }
}
