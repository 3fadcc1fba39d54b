/*
 * Serializable record per tournament type of float histories for last positions, onboarding
 * positions and difficulty.
 */
using System;
using System.Collections.Generic;
using Assets.Main.src.game.engines.Social;

[Serializable]
public class TournamentHistoryDataVO
{
    public SocialDefinitions.ETournamentType TournamentType;
    public List<float> LastPositionsHistory = new List<float>();
    public List<float> OnBoardingPositions = new List<float>();
    public List<float> DifficultyHistory = new List<float>();
}
