/*
 * Shows a single timed bubble over an income building during onboarding. CreateReady gets a
 * REMINING_TIME_COLLECT_INFO button from the shared notification manager, passes the income data
 * to the button's ReminingTimeInfoBuildingNotification component and scales the button in.
 * RemoveReady is called by both a click and a five-second timeout; it scales the button out and
 * then removes it from the manager. The count field allows one creation until Defaults resets it.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.src.app.screens.cityBuilder.view.buildingNotification
{

    public class NotificationReminingTime : startScreen.ANotificationBuildingCustom
    {

        #region CONST

        private const float notificationShowSpeed = 0.75f;

        #endregion

        #region PRIVATE_MEMBERS

        private int count;

        #endregion


        #region PUBLIC_METHODS

        public NotificationReminingTime(startScreen.BuildingNotificationManazer.Category category) : base(category)
        {
        }

        public void Defaults()
        {
            count = 0;
        }

        public void CreateReady(string uniqId, storage.IncomeBuildingVO incomeVo)
        {
            bool tutorial = model.user.UserModel.Instance.UserProfileVo.PlayerLevel <= definitions.AllDefinitions.Onboarding.ONBOARDING_COLLECT;

            if (!tutorial)
                return;

            if (count > 0)
                return;

            // Raised before the button is requested, so even a null result from the manager uses
            // up the one allowed creation until Defaults is called.
            count++;

            var notifi = startScreen.BuildingNotificationManazer.Instance.CreateButtonIfNotExist(startScreen.BuildingNotificationManazer.Category.REMINING_TIME_COLLECT_INFO, uniqId, () =>
            {
                RemoveReady(uniqId);
            }, 0);

            if (notifi == null)
                return;

            notifi.GetComponent<ReminingTimeInfoBuildingNotification>().Init(incomeVo, 5f, () => RemoveReady(uniqId));

            Vector3 scale = notifi.transform.localScale;
            notifi.transform.localScale = Vector3.zero;

            // Following the target stays off during the 0.75 s grow from zero to the original
            // scale and is turned back on when the tween completes.
            notifi._MovingWithObject.enabled = false;
            DOTween.Sequence().Append(notifi.transform.DOScale(scale, notificationShowSpeed).SetEase(Ease.OutBack))
            .OnComplete(() =>
            {
                notifi._MovingWithObject.enabled = true;
            });
        }

        public void RemoveReady(string uniqId)
        {
            InGameButton notifi = startScreen.BuildingNotificationManazer.Instance.GetButton(startScreen.BuildingNotificationManazer.Category.REMINING_TIME_COLLECT_INFO, uniqId);

            if (notifi == null)
                return;

            notifi._MovingWithObject.enabled = false;
            DOTween.Sequence().Append(notifi.transform.DOScale(Vector3.zero, 0.375f).SetEase(Ease.OutQuart))
            .OnComplete(() =>
            {
                // The button leaves the manager only once the 0.375 s shrink has ended, and
                // following is switched off for that time.
                startScreen.BuildingNotificationManazer.Instance.Remove(startScreen.BuildingNotificationManazer.Category.REMINING_TIME_COLLECT_INFO, uniqId);
            });
        }

        #endregion

        #region SEALED_METHODS

        /// <summary>
        /// Does nothing per frame.
        /// </summary>
        public override void Update()
        {

        }

        #endregion

    }

}
