/*
 * Keeps the RECOMEND_POINTER buttons in step with the storage list _NewPointerShiftBuildingOnScene
 * each time Update runs. Buttons whose ids are no longer listed are removed, and a button is
 * created for each listed id that lacks one. Clicking a button plays the click sound and opens
 * UpgradeBuildingPopUpView for that building.
 */
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Main.src.app.screens.startScreen
{
    public class NotificationRecomendPointer : ANotificationBuildingCustom
    {
        public NotificationRecomendPointer(BuildingNotificationManazer.Category category) : base(category)
        {
        }

        public override void Update()
        {
            var newIncomeBuildingRecomendOffset = BuildingFactory.GetStorage()._NewPointerShiftBuildingOnScene;
            var lButtons = GetButtonsInCategory();
            // Walks backwards because Remove deletes from this same cached list while the loop
            // runs.
            for (int i = lButtons.Count - 1; i >= 0; i--)
            {
                var button = lButtons[i];
                var find = newIncomeBuildingRecomendOffset.Find(x => x == button._UniqId);
                if (find == null)
                {
                    BuildingNotificationManazer.Instance.Remove(BuildingNotificationManazer.Category.RECOMEND_POINTER, button._UniqId);
                }
            }

            // CreateButtonIfNotExist skips ids that already have a button, so repeating this on
            // every update creates no duplicates.
            newIncomeBuildingRecomendOffset.ForEach(delegate (string buildingUniqId)
            {
                BuildingNotificationManazer.Instance.CreateButtonIfNotExist(BuildingNotificationManazer.Category.RECOMEND_POINTER, buildingUniqId,
                () =>
                {
                    SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
                    ScreenHolder.Instance.ShowScreen<UpgradeBuildingPopUpView>((popup) =>
                    {
                        popup.SetParams(buildingUniqId);

                    });
                });
            });
        }
    }
}
