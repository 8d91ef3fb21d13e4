using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle rank table: the stages of each BattleStage in order, each taking starCount wins.
/// </summary>
public class BattleStageManager : MonoBehaviour
{
    public List<BattleStage> battleStages = new List<BattleStage>();

    /// <summary>
    /// Returns the stage that winCount falls in and sets stageIconIndex to the wins into it. With
    /// stages of 3 and 3 stars, 4 wins give the second stage and 1. A stage with starCount 0 takes
    /// all wins left; past the last stage, the last one is returned with starCount - 1.
    /// </summary>
    public BattleStage.Stage GetStage(int winCount, ref int stageIconIndex)
    {
        int stageStart = 0;
        int lastStageStart = 0;
        BattleStage.Stage lastStage = null;

        for (int i = 0; i < battleStages.Count; i++)
        {
            BattleStage battleStage = battleStages[i];
            for (int j = 0; j < battleStage.stageCount; j++)
            {
                BattleStage.Stage stage = battleStage.GetStage(j);
                if (stage.starCount <= 0 || winCount < stageStart + stage.starCount)
                {
                    stageIconIndex = winCount - stageStart;
                    return stage;
                }
                lastStage = stage;
                lastStageStart = stageStart;
                stageStart += stage.starCount;
            }
        }

        if (lastStage != null)
        {
            stageIconIndex = Mathf.Min(winCount - lastStageStart, lastStage.starCount - 1);
        }
        return lastStage;
    }
}
