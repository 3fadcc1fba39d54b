/*
 * Grand-jackpot win popup with its own screen path; all behaviour is inherited from
 * JackpotWinPopUpView.
 */
using Assets.External_Assets.Utils.EditorAtributes;

namespace Assets.Main.src.app.screens.jackpot.popups
{
    [ScreenViewPath("JackpotGrandWinPopUp")]
    public class JackpotGrandWinPopUp : JackpotWinPopUpView
    {
        
    }
}
