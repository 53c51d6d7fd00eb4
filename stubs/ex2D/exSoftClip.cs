// Stand-in for ex2D's exSoftClip (ex2D, a 2D sprite framework for Unity): a rectangle (width x height, centred on
// its object) outside which the planes under it do not show. Nothing is drawn here: a plane whose centre lies
// outside the rectangle is marked clipped.
using System.Collections.Generic;
using UnityEngine;

public class exSoftClip : exPlane
{
    List<exPlane> m_Planes = new List<exPlane>();

    /// <summary>Gathers the planes under this object, the ones it clips.</summary>
    public void UpdateClipList()
    {
        m_Planes.Clear();
        foreach (exPlane p in GetComponentsInChildren<exPlane>(true))
            if (p != this) m_Planes.Add(p);
        UpdateClipInfo();
    }

    /// <summary>Works out the rectangle where it is now and marks the gathered planes outside it as clipped.</summary>
    public void UpdateClipInfo()
    {
        Vector3 c = transform.position, s = transform.lossyScale;
        float hw = width * Mathf.Abs(s.x) / 2f, hh = height * Mathf.Abs(s.y) / 2f;
        foreach (exPlane p in m_Planes)
        {
            if (p == null) continue;
            Vector3 q = p.transform.position;
            p.clipped = Mathf.Abs(q.x - c.x) > hw || Mathf.Abs(q.y - c.y) > hh;
        }
    }
}
