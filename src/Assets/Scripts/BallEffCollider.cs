using UnityEngine;

public class BallEffCollider : MonoBehaviour
{
    private float m_scaleTimer = 0;
    
    // Use this for initialization
    void Start()
    {
        transform.localScale = Vector3.zero;
        m_scaleTimer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_scaleTimer > 1)
        {
            return;
        }

        // The timer grows by two per second, so the scale reaches one after half a second; Lerp
        // clamps beyond one.
        m_scaleTimer += Time.deltaTime * 2;

        transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_scaleTimer);
    }
}
