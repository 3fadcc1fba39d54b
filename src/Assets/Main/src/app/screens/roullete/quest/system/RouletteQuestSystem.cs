/*
 * Runs the roulette quest loop. It keeps the active quests, replaces each completed one with a
 * random unused quest of the current difficulty, raises the difficulty every five completions, and
 * unlocks reward milestones as the fraction of completed quests grows. All state lives in
 * RouletteQuestSystemData; Init must come first, and ProcessQuestSystem is then called with each
 * bet. currentlyProcessing lets one completion run at a time, and each completion re-runs
 * CheckQuests to pick up the next. Delays, UI tweens and button locks are chained through DOTween
 * under one shared id, which OnDestroy kills.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Main.src.app.screens.roullete.quest.system
{
    [Serializable]
    public class RouletteQuestSystem
    {
        /// <summary>
        /// Shared with the UI tweens, so OnDestroy kills pending quest callbacks and animations
        /// together.
        /// </summary>
        public static string TweenId = "TWEEN_ID_ROULETTE_QUEST_SYSTEM";

        public RouletteQuestSystemUI questSystemUI;
        public bool IsInitialized { get; private set; }
        public RouletteQuestSystemData data;

        /// <summary>
        /// Non-null while a completion waits on its delay; CheckQuests starts no other completion
        /// until it is cleared.
        /// </summary>
        private RouletteQuest currentlyProcessing;

        /// <summary>
        /// Order matters here: the UI needs data.rewards in its Init, and the first
        /// ProcessQuestSystem call runs with no callback, so nothing is delayed or saved. The UI is
        /// refreshed once more after 0.1 seconds.
        /// </summary>
        public void Init(RouletteQuestSystemData data)
        {
            this.data = data;
            IsInitialized = true;
            InitQuests(data.firstTime);
            this.questSystemUI.Init(data);

            ProcessQuestSystem(0, null);
            CheckRewards(data.totalBet);

            Assets.External_Assets.Utils.time.CallBackManager.Instance.AddCallBack(0.1f, RefreshUI, 0);
        }

        /// <summary>
        /// On first use, one quest is drawn from each of index ranges 0–1, 2–4 and 5–7
        /// (Random.Range excludes its int maximum), so quests needs at least eight entries. Later
        /// loads only re-subscribe the saved active quests.
        /// </summary>
        private void InitQuests(bool isFirstTime)
        {
            if (!isFirstTime)
            {
                foreach (var quest in data.activeQuests)
                    quest.Init();

                return;
            }

            data.firstTime = false;

            var quest0 = data.quests[UnityEngine.Random.Range(0, 2)];
            quest0.Init();
            data.activeQuests.Add(quest0);

            var quest3 = data.quests[UnityEngine.Random.Range(2, 5)];
            quest3.Init();
            data.activeQuests.Add(quest3);

            var quest6 = data.quests[UnityEngine.Random.Range(5, 8)];
            quest6.Init();
            data.activeQuests.Add(quest6);
        }

        /// <summary>
        /// A null onComplete means quick mode: completions run with no delay or animation and
        /// nothing is saved. With a callback, buttons stay locked for 2 seconds per completed
        /// active quest, then the callback runs. The buttons unlock only if no reward was reached,
        /// because a reached reward keeps them locked.
        /// </summary>
        public void ProcessQuestSystem(long addTotalBet, Action onComplete)
        {
            data.totalBet += addTotalBet;

            bool quickProcess = onComplete == null;

            // Taken before CheckQuests changes any counters, so it includes quests that are
            // complete but not yet replaced.
            bool isRewardReached = IsRewardReached();

            CheckQuests(quickProcess, isRewardReached);
            RefreshUI();

            if (onComplete != null)
            {
                RouletteEngine.Roulette.BottomButtonsInteractable(false, true);
                Assets.Main.src.app.screens.components.ListaTopScript.Instace.SetButtonsInteractable(false);

                if (quickProcess)
                {
                    onComplete();

                    RouletteEngine.Roulette.BottomButtonsInteractable(true, true);
                    Assets.Main.src.app.screens.components.ListaTopScript.Instace.SetButtonsInteractable(true);
                }
                else
                {
                    DOTween.Sequence().SetId(TweenId)
                        .AppendInterval(GetCurrentlyCompletedActiveQuestsCount() * 2f)
                        .OnComplete(() =>
                        {
                            onComplete();

                            if (!isRewardReached)
                            {
                                RouletteEngine.Roulette.BottomButtonsInteractable(true, true);
                                Assets.Main.src.app.screens.components.ListaTopScript.Instace.SetButtonsInteractable(true);
                            }
                        });
                }
            }

            // A new reward milestone stops auto spin and keeps the buttons locked.
            if (isRewardReached)
            {
                RouletteEngine.Roulette.StopAutoSpin(false);
                RouletteEngine.Roulette.BottomButtonsInteractable(false, true);
                Assets.Main.src.app.screens.components.ListaTopScript.Instace.SetButtonsInteractable(false);
            }

            if(!quickProcess)
                RouletteDefinitions.SaveQuests(data);
        }

        /// <summary>
        /// The first completed active quest starts processing and sets currentlyProcessing, so
        /// later ones in the same pass wait for the re-check at the end of that completion.
        /// </summary>
        private void CheckQuests(bool quickProcess, bool isRewardReached)
        {
            for (int i = 0; i < data.activeQuests.Count; i++)
            {
                var quest = data.activeQuests[i];

                if (quest.IsCompleted() && quest.IsActive)
                {
                    if (currentlyProcessing == null)
                        OnQuestComplete(quest, i, quickProcess, isRewardReached);
                }
            }
        }

        /// <summary>
        /// Counts completed quests that are still active, meaning not yet replaced.
        /// </summary>
        public int GetCurrentlyCompletedActiveQuestsCount()
        {
            int count = 0;
            foreach (var quest in data.activeQuests)
                if (quest.IsCompleted() && quest.IsActive)
                    count++;

            return count;
        }

        /// <summary>
        /// Once the last reward is reached, isTotalWin is set and this and every later completion
        /// return before rotating quests. Otherwise, after the delay, the quest is counted, reset,
        /// unsubscribed and replaced. The replacement is appended, so the slots shift. Example:
        /// completing slot 0 moves the old slots 1 and 2 to 0 and 1, and the new quest takes slot
        /// 2.
        /// </summary>
        private void OnQuestComplete(RouletteQuest quest, int index, bool quickProcess, bool isRewardReached)
        {
            if (!isRewardReached)
            {
                Assets.Main.src.app.screens.components.ListaTopScript.Instace.SetButtonsInteractable(false);
                RouletteEngine.Roulette.BottomButtonsInteractable(false, true);
            }

            if (!data.isTotalWin && IsLastRewardReached())
            {
                data.isTotalWin = true;
                CheckRewards(data.totalBet);
            }

            if (data.isTotalWin)
                return;

            currentlyProcessing = quest;

            if (!quickProcess)
            {
                questSystemUI.ShowTotalProgressAnimation(questSystemUI.quests[index].spawnPoint.position);
                questSystemUI.quests[index].HideQuestIcon();
            }

            var delay = quickProcess ? 0 : 2;

            DOTween.Sequence().SetId(TweenId).AppendInterval(delay).OnComplete(delegate
            {
                data.questsCompleted += 1;
                data.completedQuestsInDifficulty += 1;
                // Example: the fifth completion at difficulty 2 moves to difficulty 3 and restarts
                // the count; difficulty never goes past 5.
                if (data.completedQuestsInDifficulty >= 5)
                {
                    if (data.currentDifficulty < 5)
                        data.currentDifficulty ++;

                    data.completedQuestsInDifficulty = 0;
                }

                // Built before the completed quest is removed, so its own type is also excluded
                // from the replacement pool. This reads indexes 0–2, so three active quests are
                // required.
                var remainingQuests = data.quests.ToArray().Where(
                    x =>
                        x.Type != data.activeQuests[0].Type &&
                        x.Type != data.activeQuests[1].Type &&
                        x.Type != data.activeQuests[2].Type).ToArray();

                quest.ResetProgress();
                quest.DeInit();
                data.activeQuests.Remove(quest);

                var remainingQuestsDiff = remainingQuests.ToArray().Where(x => x.Difficulty == data.currentDifficulty).ToArray();
                // An unused quest of the current difficulty must exist; for an empty pool
                // Random.Range(0, 0) returns 0 and the index throws.
                var initQuest = remainingQuestsDiff[UnityEngine.Random.Range(0, remainingQuestsDiff.Length)];
                initQuest.Init();
                if (!isRewardReached)
                {
                    Assets.Main.src.app.screens.components.ListaTopScript.Instace.SetButtonsInteractable(true);
                    RouletteEngine.Roulette.BottomButtonsInteractable(true, true);
                }

                data.activeQuests.Add(initQuest);

                currentlyProcessing = null;
                // Re-checks so that another quest that completed meanwhile is processed next.
                CheckQuests(quickProcess, isRewardReached);
                RefreshUI();
                CheckRewards(data.totalBet);

                if (!quickProcess)
                    RouletteDefinitions.SaveQuests(data);
            });
        }

        /// <summary>
        /// Clears the stored quests for the current slot, then starts again from fresh data and
        /// saves it.
        /// </summary>
        public void ResetToDefaults()
        {
            RouletteDefinitions.Clear(
                Assets.Main.src.app.screens.levelScreen.LevelScreenView.Instance
                ._CurrentSlotsDefinition._SlotId);

            this.Init(RouletteDefinitions.GetSystemNewData());
            RouletteDefinitions.SaveQuests(data);
        }

        /// <summary>
        /// Slot i of the UI shows activeQuests[i], so the UI needs at least as many slots as there
        /// are active quests.
        /// </summary>
        private void RefreshUI()
        {
            for (int i = 0; i < data.activeQuests.Count; i++)
            {
                var quest = data.activeQuests[i];
                RefreshQuestUI(i, quest);
            }
        }

        private void RefreshQuestUI(int index, RouletteQuest quest)
        {
            questSystemUI.quests[index].SetProgress(quest.Progress);
            questSystemUI.quests[index].Setinfo(quest.GetInfo());
        }

        /// <summary>
        /// A reward qualifies if it is at or below the processed progress, or about equal to the
        /// progress that also counts completed active quests. Example: questsMax 20 with 5
        /// processed gives 0.25. Qualifying rewards past currentReward are unlocked in order, each
        /// raising currentReward; earlier ones are only hidden as collected.
        /// </summary>
        private void CheckRewards(long totalBet)
        {
            var progressPercentage = (float)(data.questsCompleted + GetCurrentlyCompletedActiveQuestsCount()) / data.questsMax; ;

            for (int i = 0; i < data.rewards.Length; i++)
            {
                var reward = data.rewards[i];

                if (reward.percentage <= data.ProgressPercentage || Mathf.Approximately(reward.percentage, progressPercentage))
                {
                    if (data.currentReward < i)
                    {
                        data.currentReward = i;
                        questSystemUI.UnlockReward(totalBet, i);
                    }
                    else
                    {
                        questSystemUI.SetCollectedReward(i);
                    }
                }
            }
        }

        /// <summary>
        /// True only when the final reward qualifies, by the same test as CheckRewards, and has not
        /// yet been unlocked.
        /// </summary>
        private bool IsLastRewardReached()
        {
            var progressPercentage = (float)(data.questsCompleted + GetCurrentlyCompletedActiveQuestsCount()) / data.questsMax; ;
            bool isLastRewardReached = false;
            for (int i = 0; i < data.rewards.Length; i++)
            {
                var reward = data.rewards[i];

                if (reward.percentage <= data.ProgressPercentage || Mathf.Approximately(reward.percentage, progressPercentage))
                {
                    if (data.currentReward < i)
                    {
                        if(i == data.rewards.Length -1)
                            isLastRewardReached = true;
                    }
                }
            }

            return isLastRewardReached;
        }

        /// <summary>
        /// Unlike CheckRewards, both tests use the progress that includes completed active quests.
        /// Example: 4 processed plus 1 completed out of 20 gives 0.25, which reaches a 0.25 reward
        /// before it is processed.
        /// </summary>
        private bool IsRewardReached()
        {
            var progressPercentage = (float)(data.questsCompleted + GetCurrentlyCompletedActiveQuestsCount()) / data.questsMax; ;

            for (int i = 0; i < data.rewards.Length; i++)
            {
                var reward = data.rewards[i];

                if (reward.percentage <= progressPercentage || Mathf.Approximately(reward.percentage, progressPercentage))
                {
                    if (data.currentReward < i)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public void OnDestroy()
        {
            DOTween.Kill(TweenId);
        }
    }

    /// <summary>
    /// The quest system's persisted state, saved and loaded through RouletteDefinitions.
    /// </summary>
    [Serializable]
    public class RouletteQuestSystemData
    {
        public uint version = 1;

        public List<RouletteQuest> activeQuests;
        /// <summary>
        /// The full quest pool; active quests are entries taken from it, not copies.
        /// </summary>
        public RouletteQuest[] quests;
        public RouletteQuestSystemReward[] rewards;

        /// <summary>
        /// Divisor for every progress fraction.
        /// </summary>
        public int questsMax;
        public int questsCompleted;

        /// <summary>
        /// Runs from 1 to 5 and selects which quests can be drawn as replacements.
        /// </summary>
        public int currentDifficulty = 1;
        public int completedQuestsInDifficulty = 0;
        public float ProgressPercentage { get => (float)questsCompleted / questsMax; }

        /// <summary>
        /// Index of the highest unlocked reward; -1 means none yet.
        /// </summary>
        public int currentReward = -1;

        /// <summary>
        /// The sum of all bets passed to ProcessQuestSystem, handed to the reward popup.
        /// </summary>
        public long totalBet;
        /// <summary>
        /// Once true, quest completions no longer rotate quests.
        /// </summary>
        public bool isTotalWin;

        /// <summary>
        /// Cleared by InitQuests after the first three quests are drawn.
        /// </summary>
        public bool firstTime = true;

        public RouletteQuestSystemData()
        {
            activeQuests = new List<RouletteQuest>();
        }
    }
}
