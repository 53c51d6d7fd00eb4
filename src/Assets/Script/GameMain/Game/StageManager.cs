/*
 * Keeps the lane's setup for one game. SetStageNumber shows one background child. CreateObstacles
 * places a random pattern's prefabs under this object and keeps them in a list so that
 * DestroyObstacles can remove them. GuardUp and GuardDown start a slide that Update advances each
 * frame. The slide shares three fields: MoveGuard sets the start point and resets the timer, and
 * Update only runs while the timer is below GuardMoveTime.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// レーンとステージ: 背景、障害物、ガター無しアイテム(アイテム0)のガード.
/// 背景: 子 "Stage0".."Stage4" のうち今のステージのものだけを出す.
/// 障害物: StageParam.obstacles はそのゲームで使える配置パターン名(ObstaclePosition の子の名前)の候補.
/// obstacleEmptyPer % の確率で障害物なし、それ以外は候補から1つを選び、パターンの配置点ごとに、
/// 配置点の名前を prefabName に持つ ObstacleParam の障害物(Resources "Obj/Obstacle/" + prefabName)を置く.
/// ガード: Guard を GuardMoveTime 秒かけて GuardDownPosition と GuardUpPosition (localPosition) の間で動かす.
/// </summary>
public class StageManager : MonoBehaviour
{
    public Transform Guard;
    public Vector3 GuardDownPosition;
    public Vector3 GuardUpPosition;
    public float GuardMoveTime = 0.5f;

    bool m_IsUpGuard = false;
    Vector3 m_GuardFrom;
    /// <summary>
    /// Starting at float.MaxValue makes IsMoveGuard false, so the guard stays still until the first
    /// MoveGuard call.
    /// </summary>
    float m_GuardTimer = float.MaxValue;

    List<GameObject> m_Obstacles = new List<GameObject>();

    void Update()
    {
        if (!IsMoveGuard())
        {
            return;
        }
        m_GuardTimer += Time.deltaTime;
        // Lerp clamps its fraction to 1, so if the last frame's timer passes GuardMoveTime, the
        // guard still stops exactly on the target.
        Guard.localPosition = Vector3.Lerp(m_GuardFrom, m_IsUpGuard ? GuardUpPosition : GuardDownPosition, m_GuardTimer / GuardMoveTime);
    }

    GameObject GetStageObj(int stage)
    {
        Transform stage_tr = transform.FindChild("Stage" + stage);
        return (stage_tr == null) ? null : stage_tr.gameObject;
    }

    public void ClearStage()
    {
        SetStageNumber(-1);
    }

    public void SetStageNumber(int stage)
    {
        // A stage outside 0..StageMax-1, such as the -1 from ClearStage, matches no index, so
        // every background is hidden.
        for (int i = 0; i < StageParameter.StageMax; i++)
        {
            ObjectUtil.SetActive(GetStageObj(i), i == stage);
        }
    }

    public void CreateObstacles(int gameId)
    {
        StageParam param = ParamManager.GetStageParamId(gameId);
        if (param.obstacles.Length <= 0)
        {
            return;
        }
        // With obstacleEmptyPer 30, the roll is 0..99, and values 0..29 skip obstacles: 30 chances
        // in 100.
        if (Random.Range(0, 100) < param.obstacleEmptyPer)
        {
            return;
        }

        // The integer Random.Range excludes its upper bound, so every candidate can be drawn and
        // the index stays in range.
        string pattern = param.obstacles[Random.Range(0, param.obstacles.Length)];
        Transform[] points = null;
        ObstaclePosition.sGetObsTrans(pattern, ref points);
        foreach (Transform point in points)
        {
            ObstacleParam obs = ParamManager.GetObstacleParamName(point.name);
            GameObject prefab = (GameObject)Resources.Load("Obj/Obstacle/" + obs.prefabName);
            GameObject obj = (GameObject)Instantiate(prefab, point.position, point.rotation);
            obj.transform.parent = transform;
            m_Obstacles.Add(obj);
        }
    }

    public void DestroyObstacles()
    {
        foreach (GameObject obj in m_Obstacles)
        {
            Destroy(obj);
        }
        m_Obstacles.Clear();
    }

    public void GuardUp()
    {
        MoveGuard(true);
    }

    public void GuardDown()
    {
        MoveGuard(false);
    }

    void MoveGuard(bool up)
    {
        m_IsUpGuard = up;
        // Starting from the current localPosition means a reversal mid-slide turns back from where
        // the guard is, without a jump.
        m_GuardFrom = Guard.localPosition;
        m_GuardTimer = 0f;
    }

    public bool IsUpGuard()
    {
        return m_IsUpGuard;
    }

    public bool IsMoveGuard()
    {
        return m_GuardTimer < GuardMoveTime;
    }
}
