/*
 * Handles the ball's collisions by tag. A gutter hit marks the ball as put and the shot as a
 * gutter, and frees the ball's constraints. A rear wall hit switches the ball to the gutter-move
 * state, and an obstacle hit counts the hit and mirrors the sideways curve. A pin hit gives the
 * pin a copy of the ball's effect or turns on the effect option. Leaving the floor while in
 * gutter-move stops the roll sound and plays the fall sound. All the state it changes is static or
 * shared on BallController and GameManager.
 */
using UnityEngine;

public class BallCollider : MonoBehaviour
{
    /// <summary>
    /// 当たった時の処理
    /// </summary>
    /// <param name="other"></param>
    void OnCollisionEnter(Collision other)
    {
        // The tags are tested in turn, so each collision takes at most one branch.
        if (other.gameObject.tag == "Gutter")
        {
            BallController.PutBall = true;
            GameManager.m_IsGutter = true;
            BallController.StopSeRoll();
            BallController.PlaySeGutter();

            if (this.rigidbody != null)
            {
                // Clearing every constraint lets the ball move and turn on all axes once it is in
                // the gutter.
                this.rigidbody.constraints = RigidbodyConstraints.None;                
            }
        }
        else if (other.gameObject.tag == "RearWall")
        {            
            // OnCollisionExit checks this state to decide whether leaving the floor plays the fall
            // sound.
            BallController.State = BallController.STATE_BALL_GUTTER_MOVE;            
        }
        else if (other.gameObject.tag == "obstacle")
        {
            BallController.HitObs++;

            Vector3 dir = GameManager.Instance.BallCtrl.CurveDir;
            // Mirrors the sideways curve, e.g. (0.3, 0, 0) becomes (-0.3, 0, 0); Vector3 is a
            // value type, so the changed copy must be written back.
            dir.x *= -1;
            GameManager.Instance.BallCtrl.CurveDir = dir;
        }

        //===============================
        // EffectOption
        //===============================
        else if (other.gameObject.tag == "Pin")
        {
            PinObj pinobj = other.gameObject.GetComponent<PinObj>();
            // isEff marks a pin that already carries an effect, and PinObj.Update breaks such a
            // pin about a second later.
            if (pinobj == null || pinobj.isEff == true) return;

            BallParam bparam = BallController.CrntBallParam;
            if (bparam == null || bparam.effKind == BALL_EFF.NONE) return;

            if (BallController.IsEffType(bparam.effKind))
            {
                // Skips a pin that already has a child with the effect name, so each pin gets one
                // copy.
                if (other.transform.FindChild(BallController.BallEffName) != null) return;

                Transform eff = this.transform.FindChild(BallController.BallEffName);
                if (eff == null) return;

                // Clones the ball's own effect child, pins it to the pin's origin and renames it,
                // because Instantiate adds "(Clone)" and the name check above must still match.
                GameObject clone = Instantiate(eff.gameObject) as GameObject;
                if (clone == null) return;

                clone.transform.parent = other.transform;
                clone.transform.localPosition = Vector3.zero;
                clone.transform.localScale = Vector3.one;
                clone.transform.localRotation = Quaternion.identity;
                clone.name = BallController.BallEffName;

                pinobj.isEff = true;
                return;
            }

            // Effect kinds that are not effect types turn the option on once; if it is already on,
            // the hit does nothing.
            if (GameManager.Instance.BallCtrl.EnableEffOption)
            {
                return;
            }

            GameManager.Instance.BallCtrl.SetActiveEffOption(true);
            return;
        }
    }

    void OnCollisionExit(Collision other)
    {
        // The fall sound plays only when the ball leaves the floor after reaching the rear wall.
        if (other.gameObject.tag == "Floor" && BallController.State == BallController.STATE_BALL_GUTTER_MOVE)
        {
            BallController.StopSeRoll();
            SoundMan.PlaySE("zb_se_ballfall", 0f, SoundMan.Instance.g_VolumeSE, false);
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
