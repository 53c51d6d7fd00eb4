/*
 * Exposes the Position transforms of the most recently awakened instance through static lookups
 * indexed by a LOCPOS value. The static methods need Awake to have run first.
 */
using UnityEngine;

public class LocatorPosition : MonoBehaviour
{
	public Transform[] Position;


	// シングルトンパターン
	private static LocatorPosition m_Instance;


	void Awake()
    {
		// シングルトンパターン
		m_Instance = this;
	}

	public static Transform GetTransform(LOCPOS elem)
    {
        return m_Instance.Position[(int)elem];
	}
    public static Vector3 GetPosition(LOCPOS elem)
    {
        return GetTransform(elem).position;
    }
    public static Vector3 GetLocalPosition(LOCPOS elem)
    {
        return GetTransform(elem).localPosition;
    }

}
