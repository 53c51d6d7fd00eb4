/*
 * ObstacleParam adds a prefab name, defaulting to "obs001", and a weight to the shared record
 * fields. ParamManager.GetObstacleParamName matches that prefab name by substring.
 * ObstacleParameter looks up an obstacle by numeric id, returning the first match or null, and
 * keeps a static index shared by every instance.
 */
using UnityEngine;

[System.Serializable]
public class ObstacleParam : ParamBase
{
    public string prefabName = "obs001";

    public float weight = 1f;
}
public class ObstacleParameter : ParameterBase<ObstacleParameter, ObstacleParam>
{
    public override ObstacleParam GetParamFromId (int id)
    {
        foreach (ObstacleParam param in list)
        {
            if (param.id.CompareTo(id) == 0)
            {
                return param;
            }
        }
       
        return null;
    }

    private static int sIndex = 0;

    public static void SetIndex(int iIndex)
    {
        sIndex = iIndex;
    }
    public static int GetIndex()
    {
        return sIndex;
    }
}
