/*
 * Registers the minor jackpot win screen path, reusing JackpotWinPopUpView unchanged.
 */
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.game;

namespace Assets.Main.src.app.screens.jackpot.popups
{
    [ScreenViewPath("JackpotMinorWinPopUp")]
    public class JackpotMinorWinPopUp : JackpotWinPopUpView
    {

    }
}
