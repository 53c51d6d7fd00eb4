/*
 * Gives static access to the five parameter components that sit under a scene object named
 * "Parameter", in children named ZombieParam, ObstacleParam, GameParam, BallParam and LevelParam.
 * Each getter searches once and caches the component in a static field. When the search fails, the
 * getter returns null and searches again on the next call. The wrapper methods pass through to the
 * cached component and return null, or -1 for levels, when it is missing. Awake calls every getter
 * so later calls skip the scene search.
 */
using UnityEngine;

public class ParamManager : MonoBehaviour
{
    /// <summary>
    /// These static caches are shared by every ParamManager and outlive the instance.
    /// </summary>
    static ObstacleParameter m_ObstacleParameter;
    static StageParameter m_StageParameter;
    static BallParameter m_BallParameter;
    static LevelParameter m_LevelParameter;

    static ZombieParameter m_ZombieParameter = null;
    /// <summary>
    /// The cache is set only after a successful find. A destroyed Unity object compares equal to
    /// null, so the search also runs again after the cached component is destroyed, for example
    /// after a scene change.
    /// </summary>
    public static ZombieParameter GetZombieParameter()
    {
        if (null == m_ZombieParameter)
        {
            GameObject pParam = GameObject.Find("Parameter");
            if (null != pParam)
            {
                ZombieParameter pZombieP = pParam.transform.FindChild("ZombieParam").GetComponent<ZombieParameter>();
                if (null != pZombieP)
                {
                    m_ZombieParameter = pZombieP;
                }
                else
                {
                    Debug.LogWarning("ZombieParameter is Not Found.");
                }
            }
        }
        return m_ZombieParameter;
    }
    /// <summary>
    /// Returns the component's own list array, so changes made by callers alter the shared table.
    /// </summary>
    public static ZombieParam[] GetZombieList()
    {
        ZombieParameter param = GetZombieParameter();
        if (null == param)
        {
            return null;
        }
        return param.GetParamList();
    }
    public static ZombieParam GetZombieParamId(int id)
    {
        ZombieParameter param = GetZombieParameter();
        if (null == param)
        {
            return null;
        }
        return param.GetParamFromId(id);
    }

    public static ObstacleParameter GetObstacleParameter()
	{
        if (null == m_ObstacleParameter)
        {
            GameObject pParam = GameObject.Find("Parameter");
            if (null != pParam)
            {
                ObstacleParameter pObstacleP = pParam.transform.FindChild("ObstacleParam").GetComponent<ObstacleParameter>();
                if (null != pObstacleP)
                {
                    m_ObstacleParameter = pObstacleP;
                }
                else
                {
                    Debug.LogWarning("ObstacleParameter is Not Found.");
                }
            }
        }
        return m_ObstacleParameter;
	}
	public static ObstacleParam[] GetObstacleList()
	{
		ObstacleParameter param = GetObstacleParameter();
		if (null == param)
		{
			return null;
		}
		return param.GetParamList();
	}
	public static ObstacleParam GetObstacleParamId(int id)
	{
		ObstacleParameter param = GetObstacleParameter();
		if (null == param)
		{
			return null;
		}
		return param.GetParamFromId(id);
	}
    /// <summary>
    /// Matches by substring, not equality, and returns the first hit in list order. For example,
    /// "obs00" matches an entry whose prefab name is "obs001" if that entry comes first.
    /// </summary>
    public static ObstacleParam GetObstacleParamName(string name)
    {
        ObstacleParameter param = GetObstacleParameter();
        if (null == param)
        {
            return null;
        }

        for (int i = 0; i < param.list.Length; i++)
        {
            if (param.list[i].prefabName.Contains(name))
            {
                return param.list[i];
            }
        }

        return null;
    }

    public static StageParameter GetStageParameter()
    {
        if (null == m_StageParameter)
        {
            GameObject pParam = GameObject.Find("Parameter");
            if (null != pParam)
            {
                StageParameter pStageP = pParam.transform.FindChild("GameParam").GetComponent<StageParameter>();
                if (null != pStageP)
                {
                    m_StageParameter = pStageP;
                }
                else
                {
                    Debug.LogWarning("StageParameter is Not Found.");
                }
            }
        }
        return m_StageParameter;
    }

    public static StageParam[] GetStageList()
    {
        StageParameter param = GetStageParameter();
        if (null == param)
        {
            return null;
        }
        return param.GetParamList();
    }
    public static StageParam GetStageParamId(int id)
    {
        StageParameter param = GetStageParameter();
        if (null == param)
        {
            return null;
        }
        return param.GetParamFromId(id);
    }

    /// <summary>
    /// Returns 0 to 3 stars, or 0 when the game id is unknown. The second threshold is checked only
    /// after the clear threshold is met, and a score of at least 300 adds one star on its own.
    /// Example: with clearNorma 10 and secondNorma 20, total 25 and score 300 give 3 stars, while
    /// total 15 and score 100 give 1 star.
    /// </summary>
    public static int CheckStageNorma(int game, int score, int total)
    {
        StageParam param = GetStageParamId(game);
        if (null == param)
        {
            return 0;
        }

        int star = 0;

        if (total >= param.clearNorma)
        {
            star++;
            if (total >= param.secondNorma)
            {
                star++;
            }
        }

        if (score >= 300)
        {
            star++;
        }

        return star;
    }

    /// <summary>
    /// Stage-level (parent) records come from the same GameParam component as the per-game records.
    /// </summary>
    public static StageParentParam[] GetStageParentList()
    {
        StageParameter param = GetStageParameter();
        if (null == param)
        {
            return null;
        }
        return param.GetParentList();
    }
    public static StageParentParam GetStageParentParamId(int id)
    {
        StageParameter param = GetStageParameter();
        if (null == param)
        {
            return null;
        }
        return param.GetParentParam(id);
    }

    /// <summary>
    /// Uses the same search-and-cache pattern as the other getters, looking in the BallParam child.
    /// </summary>
    public static BallParameter GetBallParameter()
    {
        if (null == m_BallParameter)
        {
            GameObject pParam = GameObject.Find("Parameter");
            if (null != pParam)
            {
                BallParameter pBallP = pParam.transform.FindChild("BallParam").GetComponent<BallParameter>();
                if (null != pBallP)
                {
                    m_BallParameter = pBallP;
                }
                else
                {
                    Debug.LogWarning("BallParameter is Not Found.");
                }
            }
        }
        return m_BallParameter;
    }
    public static BallParam[] GetBallList()
    {
        BallParameter param = GetBallParameter();
        if (null == param)
        {
            return null;
        }
        return param.GetParamList();
    }
    public static BallParam GetBallParamId(int id)
    {
        BallParameter param = GetBallParameter();
        if (null == param)
        {
            return null;
        }
        return param.GetParamFromId(id);
    }

    /// <summary>
    /// Uses the same search-and-cache pattern, looking in the LevelParam child.
    /// </summary>
    public static LevelParameter GetLevelParameter()
    {
        if (null == m_LevelParameter)
        {
            GameObject pParam = GameObject.Find("Parameter");
            if (null != pParam)
            {
                LevelParameter pLevleP = pParam.transform.FindChild("LevelParam").GetComponent<LevelParameter>();
                if (null != pLevleP)
                {
                    m_LevelParameter = pLevleP;
                }
                else
                {
                    Debug.LogWarning("LevelParameter is Not Found.");
                }
            }
        }
        return m_LevelParameter;
    }
    public static int[] GetLevelList()
    {
        LevelParameter param = GetLevelParameter();
        if (null == param)
        {
            return null;
        }
        return param.GetParamList();
    }
    /// <summary>
    /// -1 signals a missing component. A valid id otherwise returns the table value, and an id
    /// outside the table throws.
    /// </summary>
    public static int GetLevelParamId(int id)
    {
        LevelParameter param = GetLevelParameter();
        if (null == param)
        {
            return -1;
        }
        return param.GetParamFromId(id);
    }

    /// <summary>
    /// Fills all five caches at startup. In non-release builds it logs each one, so a missing
    /// component shows up as a null entry.
    /// </summary>
    void Awake()
    {
        ZombieParameter zombieParam = GetZombieParameter();
        ObstacleParameter obstacleParam = GetObstacleParameter();
        StageParameter gameParam = GetStageParameter();
        BallParameter ballParam = GetBallParameter();
        LevelParameter levelParam = GetLevelParameter();

        if (!Property.release)
        {
            Debug.Log(zombieParam);
            Debug.Log(obstacleParam);
            Debug.Log(gameParam);
            Debug.Log(ballParam);
            Debug.Log(levelParam);
        }
    }
}
