/*
 * StageParam describes one game with two score thresholds, zombie ids and obstacle names.
 * StageParentParam describes a stage with its unlock conditions. StageParameter finds games by id
 * or by a stage and slot pair, and tests whether a stage is unlocked against saved progress in
 * Data.
 */
using UnityEngine;

[System.Serializable]
public class StageParam : ParamBase
{
    public int clearNorma;
    public int secondNorma;

    public int[] appearZombies;

    public int obstacleEmptyPer;
    public string[] obstacles;
}
[System.Serializable]
public class StageParentParam : ParamBase
{
    public int forUnlockZombieId;
    public int forUnlockZombiePage;

    public int forUnlockClearGameId;
}
public class StageParameter : ParameterBase<StageParameter, StageParam>
{
    /// <summary>
    /// These are static but not const, so changing them at run time changes both the range checks
    /// and the id mapping in GetParamFromSAI.
    /// </summary>
    public static int StageMax = 5;
    public static int StageGameMax = 10;
    public StageParentParam[] StageList;

    public override StageParam GetParamFromId(int id)
    {
        foreach (StageParam param in list)
        {
            if (param.id.CompareTo(id) == 0)
            {
                return param;
            }
        }

        return null;
    }

    // ページ、IDから取得。
    public StageParam GetParamFromSAI(int stage, int id)
    {
        // そんな取得はできないよ
        if (stage < 0 || stage >= StageMax)
        {
            return null;
        }
        if (id < 0 || id >= StageGameMax)
        {
            return null;
        }

        // The game id is stage times ten plus the slot. For example, stage 2, slot 3 maps to id
        // 23.
        return GetParamFromId(stage * StageGameMax + id);
    }

    public StageParentParam[] GetParentList()
    {
        return StageList;
    }
    public StageParentParam GetParentParam(int id)
    {
        foreach (StageParentParam param in StageList)
        {
            if (param.id.CompareTo(id) == 0)
            {
                return param;
            }
        }

        return null;
    }
    /// <summary>
    /// Returns false for an unknown stage id. Otherwise every enabled condition must pass, and a
    /// field of zero or less disables its condition.
    /// </summary>
    public bool IsUnlockStage(int id)
    {
        StageParentParam pram = GetParentParam(id);

        if (null == pram)
        {
            return false;
        }

        // The zombie id here is 1-based: a value of 5 requires a stored count above zero at index
        // 4.
        if (pram.forUnlockZombieId > 0)
        {
            if (Data.GetZombieCount(pram.forUnlockZombieId - 1) <= 0)
            { 
                return false;
            }
        }

        // The page here is 1-based: page 2 requires every zombie index from 8 to 15 to have a
        // count above zero.
        if (pram.forUnlockZombiePage > 0)
        {
            for (int i = 0; i < ZombieParameter.pageMaxId; i++)
            {
                if (Data.GetZombieCount(i + ((pram.forUnlockZombiePage - 1) * ZombieParameter.pageMaxId)) <= 0)
                {
                    return false;
                }
            }
        }

        // The same id keys both the saved game points and the game record. If no game record has
        // that id, this condition passes. With clearNorma 10 and 9 saved points, the stage stays
        // locked.
        if (pram.forUnlockClearGameId > 0)
        {
            int game_clear = Data.GetGamePoint(pram.forUnlockClearGameId);
            StageParam game_param = GetParamFromId(pram.forUnlockClearGameId);
           
            if (game_param != null)
            {
                if (game_clear < game_param.clearNorma)
                {
                    return false;
                }
            }
        }

        return true;
    }
}
