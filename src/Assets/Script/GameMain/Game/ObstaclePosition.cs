/*
 * At Start, turns each direct child of this object into a named position pattern. It strips
 * BoxCollider, MeshRenderer and MeshFilter from the child and its descendants, so they remain only
 * as transform markers. It then stores the child's direct children as an array keyed by the
 * child's name and deactivates the child. The static lookup forwards to the instance registered in
 * Awake, so lookups find data only after Start has filled the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstaclePosition : MonoBehaviour
{
    public ObsPtn[] list;

    [System.NonSerialized]
    public Dictionary<string, Transform[]> m_PositionList;

    static ObstaclePosition m_Instance;

    void Awake()
    {
        m_Instance = this;
    }
    void Start()
    {
        m_PositionList = new Dictionary<string, Transform[]>();

        m_PositionList.Clear();

        ObjectUtil.SetActive(gameObject, true);
        foreach (Transform child_tr in transform)
        {
            Transform[] set_objs = null;
            string pattern_name = child_tr.name;

            // 子供を配列で取得する.
            set_objs = child_tr.GetComponentsInChildren<Transform>();
            if ((set_objs == null) || (set_objs.Length <= 0))
            {
                if (!Property.release)
                {
                    Debug.LogError(child_tr.name + " Error.");
                    continue;
                }
            }

            // 子供の持つBoxCollider破棄
            foreach (Transform o in set_objs)
            {
                BoxCollider box_collider = o.GetComponent<BoxCollider>();
                if (box_collider != null)
                {
                    Destroy(box_collider);
                }

                MeshRenderer rendere = o.GetComponent<MeshRenderer>();
                if (rendere != null)
                {
                    Destroy(rendere);
                }

                MeshFilter filter = o.GetComponent<MeshFilter>();
                if (filter != null)
                {
                    Destroy(filter);
                }
            }

            // Only direct children are collected, in hierarchy order. The first pass counts them
            // so the array can be sized before the second pass fills it.
            Transform[] strans = null;
            int count = 0;
            int index = 0;
            foreach (Transform s in child_tr)
            {
                count++;
            }
            strans = new Transform[count];
            foreach (Transform s in child_tr)
            {
                strans[index] = s;
                index++;
            }

            // With duplicate child names, the first child's array is kept. Later duplicates are
            // still stripped and deactivated but cannot be looked up.
            if (!m_PositionList.ContainsKey(pattern_name))
            {
                Util.Log("Add list : " + pattern_name);
                m_PositionList.Add(pattern_name, strans);
            }

            // Deactivating the pattern root hides it, while the stored transforms stay readable.
            ObjectUtil.SetActive(child_tr.gameObject, false);
        }

        Util.Log("Set Pattern Count : " + m_PositionList.Count);
    }

    void Update()
    {

    }

    public static bool sGetObsTrans(string patternName, ref Transform[] value)
    {
        return m_Instance.GetObsTrans(patternName, ref value);
    }

    /// <summary>
    /// TryGetValue overwrites value in every case, so an unknown name returns false and leaves
    /// value null.
    /// </summary>
    public bool GetObsTrans(string patternName, ref Transform[] value)
    {
        return m_PositionList.TryGetValue(patternName, out value);
    }

    public ObsPtn GetList(int stage)
    {
        if (stage < 0 || stage >= list.Length)
        {
            return null;
        }

        return list[stage];
    }
}
