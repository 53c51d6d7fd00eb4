using UnityEngine;

public class PinFootCollision : MonoBehaviour
{
    /// <summary>
    /// あたった時の処理
    /// </summary>
    /// <param name="other"></param>
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag != "background")
        {
            return;
        }

        // The parent name must be "Pin" followed only by digits, or int.Parse throws.
        int no = int.Parse(transform.parent.name.Replace("Pin", string.Empty));
        no++;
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
