/*
 * Holds an inspector-set list of obstacle pattern entries. GetList returns the entry at a stage
 * index, or null when the index is outside the list.
 */
using UnityEngine;

[System.Serializable]
public class ObsPtn
{
    public string name;
    public bool[] obstacleEnable;
    public int coinRandomRange;
}
public class ObstaclePattern : MonoBehaviour
{
    public ObsPtn[] list;
    public bool FlipHorizontalEnable = true;

    public ObsPtn GetList(int stage)
    {
        if (stage < 0 || stage >= list.Length)
        {
            return null;
        }

        return list[stage];
    }

}
