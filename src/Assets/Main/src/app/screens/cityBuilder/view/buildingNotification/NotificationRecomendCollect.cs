/*
 * Shows a single collect-income button over one building during onboarding, animating it in and
 * out with DOTween scale tweens. CreateReady asks BuildingNotificationManazer for an
 * INCOME_READY_COLLECT button and grows it open. Clicking the button calls RemoveReady, which
 * stops the open tween, shrinks the button and then has the manager remove it. _count allows only
 * one creation until Defaults resets it.
 */
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.startScreen;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Main.src.app.screens.cityBuilder.view.buildingNotification
{
    public class NotificationRecomendCollect : ANotificationBuildingCustom
    {
        private const float NotificationShowSpeed = 0.75f;
        /// <summary>
        /// Number of CreateReady calls that passed the onboarding check; reset only by Defaults.
        /// </summary>
        private int _count;
        /// <summary>
        /// Open tween, kept so RemoveReady can stop it part-way.
        /// </summary>
        private Sequence _openSequence;

        public NotificationRecomendCollect(BuildingNotificationManazer.Category category) : base(category)
        {

        }

        public void Defaults()
        {
            _count = 0;
        }

        public void CreateReady(string uniqId)
        {
            // Runs only while the player level is at or below the onboarding collect level.
            bool process = UserModel.Instance.UserProfileVo.PlayerLevel <= AllDefinitions.Onboarding.ONBOARDING_COLLECT;
            if (!process)
            {
                return;
            }
            if (_count > 0)
            {
                return;
            }
            // Counted before the button is requested, so a null result (button already present or
            // building not found) still blocks later calls until Defaults.
            _count++;
            var lI = BuildingNotificationManazer.Instance.CreateButtonIfNotExist(BuildingNotificationManazer.Category.INCOME_READY_COLLECT, uniqId,
            () =>
            {
                RemoveReady(uniqId);
            });
            if (lI == null) return;

            // Remembers the prefab scale, starts from zero and grows back to it with OutBack over
            // 0.75 s. Following the building is turned off during the tween and turned back on
            // when it completes.
            var lIScale = lI.transform.localScale;
            lI.transform.localScale = Vector3.zero;
            lI._MovingWithObject.enabled = false;
            _openSequence = DOTween.Sequence().Append(lI.transform.DOScale(lIScale, NotificationShowSpeed).SetEase(Ease.OutBack))
               .OnComplete(() =>
               {
                   lI._MovingWithObject.enabled = true;
               });
        }

        public void RemoveReady(string uniqId)
        {

            var just = BuildingNotificationManazer.Instance.GetButton(BuildingNotificationManazer.Category.INCOME_READY_COLLECT, uniqId);
            if (just == null)
            {
                return;
            }


            // Following is disabled and the open tween is killed without completing, so its
            // OnComplete cannot turn following back on during the shrink.
            just._MovingWithObject.enabled = false;
            if (_openSequence != null)
            {
                _openSequence.Kill(false);
                _openSequence = null;
            }

            // The button stays registered until the 0.375 s shrink finishes. Then the manager
            // removes it, which for this category deactivates the object instead of destroying it.
            DOTween.Sequence().Append(just.transform.DOScale(Vector3.zero, 0.375f).SetEase(Ease.OutQuart)).
            OnComplete(() =>
            {
                BuildingNotificationManazer.Instance.Remove(BuildingNotificationManazer.Category.INCOME_READY_COLLECT, uniqId);
            });
        }


        public override void Update()
        {

        }
    }
}
