/*
 * Shows the roulette quest system. Each quest slot has an animated fill, a fading icon and a text
 * label, and a main progress bar carries reward icons placed by their percentage. Init builds the
 * reward icons, so it must run before UnlockReward, SetCollectedReward or GetRewardPosition. Every
 * tween is tagged with RouletteQuestSystem.TweenId so the system can kill them all at once.
 */
using Assets.Main.src.app.screens.components;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Main.src.app.components;

namespace Assets.Main.src.app.screens.roullete.quest.system
{
    [Serializable]
    public class RouletteQuestSystemUI
    {
        public QuestCollectPopup rewardPopupNew;
        public Image rewardIconTemplate;
        public Image bigChestTemplate;
        public RouletteProgressCointaner mainProgress;
        public RectTransform progressBar;

        /// <summary>
        /// Indexed the same way as the system's active quests.
        /// </summary>
        public Quest[] quests;

        [Serializable]
        public class Quest
        {
            public Transform spawnPoint;
            [SerializeField] private Image icon;
            [SerializeField] private Image progress;
            [SerializeField] private Text info;

            /// <summary>
            /// Tweens the fill over 0.5 s. Below full, the icon fades back in, which brings back
            /// the icon HideQuestIcon faded out once a replacement quest is shown.
            /// </summary>
            public void SetProgress(float value)
            {
                DOTween.To(() => progress.fillAmount, x => progress.fillAmount = x, value, 0.5f).SetId(RouletteQuestSystem.TweenId);

                if (value < 1)
                    icon.DOFade(1, 0.5f).SetId(RouletteQuestSystem.TweenId);
            }

            public void HideQuestIcon()
            {
                icon.DOFade(0, 1).SetId(RouletteQuestSystem.TweenId);
            }

            public void Setinfo(string value)
            {
                info.text = value;
            }
        }

        private RouletteQuestSystemReward[] rewards;
        public List<Image> rewardIcons;

        /// <summary>
        /// Rebuilds the rewardIcons list, and the progress bar is set to the processed completion
        /// count.
        /// </summary>
        public void Init(RouletteQuestSystemData data)
        {
            rewards = data.rewards;
            rewardIcons = new List<Image>();
            mainProgress.SetSize(data.questsCompleted, data.questsMax, 1f, 1f, false, false);

            ShowRewards(data);
            rewardPopupNew.Init();
        }

        public void ShowTotalProgressAnimation(Vector3 startPos)
        {
            mainProgress.CollectElementWithAnimation(startPos);
        }

        /// <summary>
        /// The last reward uses the big chest template, the others the normal icon. Each icon's x
        /// is the bar width times its percentage, e.g. 600 × 0.5 = 300. Icons strictly below
        /// processed progress start hidden, and one exactly at it is hidden later by
        /// SetCollectedReward.
        /// </summary>
        public void ShowRewards(RouletteQuestSystemData data)
        {
            rewardIconTemplate.gameObject.SetActive(false);
            bigChestTemplate.gameObject.SetActive(false);

            //Init for rewards within progressbar
            for (int i = 0; i < rewards.Length; i++)
            {
                var reward = rewards[i];

                Image rewardObj;
                if (i == rewards.Length - 1)
                    rewardObj = UnityEngine.Object.Instantiate(bigChestTemplate, mainProgress.transform);
                else
                    rewardObj = UnityEngine.Object.Instantiate(rewardIconTemplate, mainProgress.transform);

                rewardObj.gameObject.SetActive(true);

                var pos1 = new Vector2(progressBar.sizeDelta.x * reward.percentage, 0);
                ((RectTransform)rewardObj.transform).anchoredPosition = pos1;

                rewardIcons.Add(rewardObj);

                if (reward.percentage < data.ProgressPercentage)
                    rewardIcons[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Hides the icon and shows the popup at that icon's position, marking whether it is the
        /// final reward.
        /// </summary>
        public void UnlockReward(long totalBet, int index)
        {
            rewardIcons[index].gameObject.SetActive(false);
            var isLastReward = index == rewards.Length - 1;
            rewardPopupNew.ShowWin(totalBet, rewards[index], GetRewardPosition(index), null, isLastReward);
        }

        public void SetCollectedReward(int index)
        {
            rewardIcons[index].gameObject.SetActive(false);
        }

        /// <summary>
        /// Clamps the index into the icon list, e.g. -1 becomes 0, so at least one icon must exist.
        /// </summary>
        public Vector3 GetRewardPosition(int index)
        {
            if (index < 0)
                index = 0;
            if (index >= rewardIcons.Count)
                index = rewardIcons.Count - 1;

            return rewardIcons[index].transform.position;
        }
    }
}
