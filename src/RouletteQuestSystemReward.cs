/*
 * One reward milestone: percentage is the fraction of completed quests that unlocks it.
 */
using System;

[Serializable]
public struct RouletteQuestSystemReward
{
    public float percentageReward;
    public bool collected;
    public float percentage;

    public RouletteQuestSystemReward(float percentage, float percentageReward, bool collected = false)
    {
        this.percentageReward = percentageReward;
        this.collected = collected;
        this.percentage = percentage;
    }

    /// <summary>
    /// Being a struct, this changes only the copy it is called on.
    /// </summary>
    public void SetCollected()
    {
        collected = true;
    }
}
