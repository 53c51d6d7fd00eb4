using UnityEngine;

public class GutterCollider : MonoBehaviour
{
    /// <summary>
    /// 無効化のコライダーに接触時の処理
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        //---------------------------------------------
        // ガター監視
        //---------------------------------------------
        if (other.gameObject.tag == "Ball")
        {
            if (other.rigidbody != null)
            {
                // Only a tagged Ball with a rigidbody is affected. All its position and rotation
                // locks are cleared once it enters this trigger.
                other.rigidbody.constraints = RigidbodyConstraints.None;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
