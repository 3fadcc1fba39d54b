using Assets.Main.src.game.common;

namespace Assets.Main.src.oldGame.common
{
    /// <summary>
    /// Brain types of the old ride definition. On Sizzling Jackpot the minimum bet plays for the
    /// minor jackpot, the maximum bet for the grand one and any other bet for the major one.
    /// </summary>
    public enum SlotPlayerState
    {
        NeutralCold = WinExpectationVo.WIN_EXPECTATION_BRAIN_NORMAL,
        Loosing = WinExpectationVo.WIN_EXPECTATION_BRAIN_LOOSE,
        Waiting_Jackpot = WinExpectationVo.WIN_EXPECTATION_BRAIN_JACKPOT_MINOR,
        Finished_Jackpot = WinExpectationVo.WIN_EXPECTATION_BRAIN_JACKPOT_MAJOR,
        Finishing_Jackpot = WinExpectationVo.WIN_EXPECTATION_BRAIN_JACKPOT_GRAND
    }
}
