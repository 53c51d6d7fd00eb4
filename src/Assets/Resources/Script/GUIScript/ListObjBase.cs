/*
 * Unity component that stores a list index, with -1 meaning unassigned.
 */
using UnityEngine;

public class ListObjBase : MonoBehaviour
{
    private int m_Index = -1;
    public int Index { 
        get {
            return m_Index;
        }
        set {
            // Negative assignments are ignored, so the previous index is kept.
            if (value < 0) return;
            m_Index = value;
        }
    }

	// Use this for initialization
	void Awake()
    {
        m_Index = -1;	
	}
	
}
