/*
 * When the ball enters this trigger, it slows the frame rate to 0.1 if PinManager reports 8 or 9
 * pins. It does the same on a shot with ShootLength.y above 250 when its parent pin is number 1 or
 * 2. It then destroys itself, so it fires once.
 */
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

        int pinPlace = 0;
        int pinCount = PinManager.GetPinCount(ref pinPlace);

        Vector3 ballDir = BallController.ShootLength;

        if (pinCount == 9 || pinCount == 8)
        {
            GameManager.SetFpsRate(0.1f);
        }
        else if(ballDir.y > 250)
        {
            PinObj pinObj = transform.parent.GetComponent<PinObj>();
            if (pinObj != null)
            {
                if (pinObj.PinNumber == 1 || pinObj.PinNumber == 2)
                {
                    GameManager.SetFpsRate(0.1f);
                }
            }
        }

        Destroy(gameObject);
    }
}
