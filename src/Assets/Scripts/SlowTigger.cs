using UnityEngine;

public class SlowTigger : MonoBehaviour
{
    /// <summary>
    /// スロー発動トリガーに接触時の処理
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag != "Ball")
        {
            return;
        }

        int num = 0;
        int all = PinManager.GetPinCount(ref num);

        Vector3 ballDir = BallController.ShootLength;

        if (all == 9 || all == 8)
        {
            GameManager.SetFpsRate(0.1f);
        }
        else if(ballDir.y > 250)
        {
            PinObj obj = transform.parent.GetComponent<PinObj>();
            if (obj != null)
            {
                if (obj.PinNumber == 1 || obj.PinNumber == 2)
                {
                    GameManager.SetFpsRate(0.1f);
                }
            }
        }

        Destroy(gameObject);
    }
}
