/*
 * LevelParameter keeps the player experience table as a plain int array. GetParamFromId indexes
 * that array directly, so id must lie between 0 and its length minus one.
 */
using UnityEngine;

[System.Serializable]
public class LevelParam : ParamBase {
	public int exp;
}
public class LevelParameter : MonoBehaviour
{
    public int[] playerExpList;

    public int[] GetParamList()
    {
        return playerExpList;
    }
    public int GetParamFromId(int id)
    {
        return playerExpList[id];
    }
}
