/*
 * BallParam adds ball-specific settings to the shared record fields. BallParameter finds a ball by
 * numeric id with a linear scan that returns the first match or null. Its static index is shared
 * by every BallParameter and is set and read through SetIndex and GetIndex.
 */
using UnityEngine;

[System.Serializable]
public class BallParam : ParamBase
{
	public int amountMoney;

    public BALL_EFF effKind;

    public bool isCupsule;

    public float capsuleHeight;
    public float capsuleRadius;

    public float weight = 1f;

    public float curvePowRate = 1f;
}

public class BallParameter : ParameterBase<BallParameter, BallParam>
{
	public override BallParam GetParamFromId (int id) {
        foreach (BallParam param in list)
        {
            // CompareTo returning zero is plain integer equality here.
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
