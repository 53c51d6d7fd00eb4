using UnityEngine;

public class ParamManager : MonoBehaviour
{
    static ObstacleParameter ObstacleParam;
    static StageParameter StageParam;
    static BallParameter BallParam;
    static LevelParameter LevelParam;

    static ZombieParameter ZombieParam = null;
    public static ZombieParameter GetZombieParameter()
    {
        if (null == ZombieParam)
        {
            GameObject pParam = GameObject.Find("Parameter");
            if (null != pParam)
            {
                ZombieParameter pZombieP = pParam.transform.FindChild("ZombieParam").GetComponent<ZombieParameter>();
                if (null != pZombieP)
                {
                    ZombieParam = pZombieP;
                }
                else
                {
                    Debug.LogWarning("ZombieParameter is Not Found.");
                }
            }
        }
        return ZombieParam;
    }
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
        if (null == ObstacleParam)
        {
            GameObject pParam = GameObject.Find("Parameter");
            if (null != pParam)
            {
                ObstacleParameter pObamP = pParam.transform.FindChild("ObstacleParam").GetComponent<ObstacleParameter>();
                if (null != pObamP)
                {
                    ObstacleParam = pObamP;
                }
                else
                {
                    Debug.LogWarning("ObstacleParameter is Not Found.");
                }
            }
        }
        return ObstacleParam;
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
        if (null == StageParam)
        {
            GameObject pParam = GameObject.Find("Parameter");
            if (null != pParam)
            {
                StageParameter pStageP = pParam.transform.FindChild("GameParam").GetComponent<StageParameter>();
                if (null != pStageP)
                {
                    StageParam = pStageP;
                }
                else
                {
                    Debug.LogWarning("StageParameter is Not Found.");
                }
            }
        }
        return StageParam;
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

    public static BallParameter GetBallParameter()
    {
        if (null == BallParam)
        {
            GameObject pParam = GameObject.Find("Parameter");
            if (null != pParam)
            {
                BallParameter pBallP = pParam.transform.FindChild("BallParam").GetComponent<BallParameter>();
                if (null != pBallP)
                {
                    BallParam = pBallP;
                }
                else
                {
                    Debug.LogWarning("BallParameter is Not Found.");
                }
            }
        }
        return BallParam;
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

    public static LevelParameter GetLevelParameter()
    {
        if (null == LevelParam)
        {
            GameObject pParam = GameObject.Find("Parameter");
            if (null != pParam)
            {
                LevelParameter pLevleP = pParam.transform.FindChild("LevelParam").GetComponent<LevelParameter>();
                if (null != pLevleP)
                {
                    LevelParam = pLevleP;
                }
                else
                {
                    Debug.LogWarning("LevelParameter is Not Found.");
                }
            }
        }
        return LevelParam;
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
    public static int GetLevelParamId(int id)
    {
        LevelParameter param = GetLevelParameter();
        if (null == param)
        {
            return -1;
        }
        return param.GetParamFromId(id);
    }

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
