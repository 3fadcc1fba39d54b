/*
 * Binds the major jackpot win screen path to the shared win popup. It adds nothing of its own, so
 * all count-up, notification and collect behavior comes from JackpotWinPopUpView.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.inGameNotification;
using static Assets.Main.src.app.screens.inGameNotification.NotificationVo;
using Assets.External_Assets.Utils.EditorAtributes;
using DG.Tweening;
using Assets.Main.src.game;
using UnityEngine;

namespace Assets.Main.src.app.screens.jackpot.popups
{
    [ScreenViewPath("JackpotMajorWinPopUp")]
    public class JackpotMajorWinPopUp : JackpotWinPopUpView
    {

    }
}
