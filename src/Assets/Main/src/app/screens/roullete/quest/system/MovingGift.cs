/*
 * Flies a gift icon toward the reward icons of the roulette quest UI and hides it once it has no
 * further target. Each frame it eases toward the first active icon in list order, and when that
 * icon is the last one, or none is active, the object deactivates in that same frame.
 */
namespace Assets.Main.src.app.screens.roullete.quest.system
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class MovingGift : MonoBehaviour
    {
        private List<Image> rewardImages;
        private int rewardsCount;
        private Transform tran;

        private void Start()
        {
            rewardImages = RouletteEngine.Roulette.rouletteQuestSystem.questSystemUI.rewardIcons;
            rewardsCount = rewardImages.Count;
            tran = GetComponent<Transform>();
            // Placed last among its siblings so it draws over them.
            tran.SetAsLastSibling();
        }

        private void Update()
        {
            var moveToWinPopup = true;

            for (int i = 0; i < rewardsCount; i++)
            {
                var rewardImage = rewardImages[i];
                if (rewardImage.gameObject.activeSelf)
                {
                    // Lerping by deltaTime × 5 closes about a twelfth of the gap per frame at 60
                    // fps, giving an ease-out rather than a fixed speed.
                    tran.position = Vector3.Lerp(tran.position, rewardImage.transform.position, Time.deltaTime * 5);

                    if (i < rewardsCount - 1)
                    {
                        moveToWinPopup = false;
                    }
                    break;
                }
            }

            if (moveToWinPopup)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
