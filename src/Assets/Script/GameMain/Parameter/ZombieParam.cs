/*
 * ZombieParam holds spawn chance, point value, money range and weight for one zombie.
 * ZombieParameter looks zombies up by id, can build an id-keyed dictionary once, and checks
 * whether a page of eight zombie ids is fully collected according to Data.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ZombieParam : ParamBase
{
	public int appearPer;

	public int zombiePoint;
	public int moneyMin;
    public int moneyMax;

    public float weight = 1f;


	/// <summary>
	/// Sets defaults of 1. Values loaded from serialized data afterwards replace them.
	/// </summary>
	public ZombieParam()
	{
		this.weight = 1f;

		zombiePoint = 1;
		moneyMin = 1;
		moneyMax = 1;
	}
}

public class ZombieParameter : ParameterBase<ZombieParameter, ZombieParam>
{
    public const int pageMaxId = 8;

    public override ZombieParam GetParamFromId(int id)
    {
        foreach (ZombieParam param in list)
        {
            if (param.id.CompareTo(id) == 0)
            {
                return param;
            }
        }

        return null;
    }

    private Dictionary<int, ZombieParam> m_sortList;
    /// <summary>
    /// Builds the dictionary only on the first call. Later calls return at once even if list has
    /// changed. Ids must be unique, because Dictionary.Add throws on a repeated key.
    /// </summary>
    public void SortList(int level, int stage)
    {
        if (null != m_sortList)
        {
            return;
        }

        m_sortList = new Dictionary<int,ZombieParam>();
        for (int i = 0; i < list.Length; i++)
        {
            m_sortList.Add (list[i].id, list[i]);
        }
    }

    /// <summary>
    /// The page here is 0-based, unlike the 1-based page in StageParentParam, so page 1 covers ids
    /// 8 to 15. The id equal to desableId is skipped and counts as collected. A value outside the
    /// page makes all eight ids count.
    /// </summary>
    public bool IsCompletePage(int page, int desableId)
    {
        for (int i = 0; i < pageMaxId; i++)
        {
            int currentId = (i + (page * pageMaxId));
            if (desableId == currentId)
            {
                continue;
            }

            if (Data.GetZombieCount(currentId) <= 0)
            {
                return false;
            }
        }

        return true;
    }

    #region static

    /// <summary>
    /// This index is static, so it is shared by every ZombieParameter instance.
    /// </summary>
    private static int sIndex = 0;

    public static void SetIndex(int iIndex)
    {
        sIndex = iIndex;
    }
    public static int GetIndex()
    {
        return sIndex;
    }
    #endregion
}
