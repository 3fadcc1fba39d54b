/*
 * Sets up the spin wheel for the major jackpot popup. It passes the engine a slot order running
 * from 24 down to 1 and fixed tuning values, and turns on ShiftCount and the minimal speed check.
 * It then picks the tutorial definition list or the regular one from the user's major collected
 * count.
 */
using System.Collections.Generic;
using Assets.Main.src.app.model.user;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.definitions;
using DG.Tweening;
using Assets.Main.src.app.components;

namespace Assets.Main.src.app.screens.jackpot.popups
{
    [ScreenViewPath("JackpotMajorWheelPopUp")]
    public class JackpotMajorWheelPopUpView : AJackpotPopUpView
    {
        protected override void SetSettings()
        {
            _WheelEngine.SetSettings(new List<int>() { 24, 23, 22, 21, 20, 19, 18, 17, 16, 15, 14, 13, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1 }, 6, 0.015f, Ease.OutQuint);
            _WheelEngine.ShiftCount = true;
            _WheelEngine.CheckMinimalSpeedWheel = true;
            // A count of 0 or 1 selects the tutorial list, so the first major wheel plays the
            // tutorial set.
            if (UserModel.Instance.UserProfileVo.SizzlingJackpotMajorTotalCollectedCount <= 1)
            {
                _WheelEngine._DefitionList = AllDefinitions.JackpotSlot.GetJackpotMajorDefinitionListTutorial();
            }
            else
            {
                _WheelEngine._DefitionList = AllDefinitions.JackpotSlot.GetJackpotMajorDefinitionList();
            }
        }
    }
}
