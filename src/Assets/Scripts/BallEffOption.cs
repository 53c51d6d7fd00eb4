/*
 * Runs an effect object on the ball, chosen by EffType. In Start it moves the object to its
 * parent's origin, turns off its own collider for the bomb, shotgun and acid kinds, and plays the
 * slash or shotgun sound. The chainsow kind then grows from zero to full size over about a tenth
 * of a second, held level and at a fixed tilt. Shotgun, acid and bomb spawn one effect prefab and
 * a burst of scatter pieces from BallCtrl.EffPrefabs, indexed by BALL_EFF, on their first Update.
 * They move everything under PinManager's Cleaner and then deactivate their own object, so the
 * burst happens once per activation.
 */
using UnityEngine;

public class BallEffOption : MonoBehaviour
{
    public BALL_EFF EffType;
    
    /// <summary>
    /// Seconds to reach full size: dividing deltaTime by 0.1 makes m_scaleTime climb by 10 per
    /// second, about 6 frames at 60 fps.
    /// </summary>
    private const float SCALE_TIME_RATE = 0.1f;

    private float m_scaleTime = 0;

    // Use this for initialization
    void Start()
    {
        // NONE does nothing here or in Update.
        if (EffType == BALL_EFF.NONE)
        {
            return;
        }

        transform.localPosition = Vector3.zero;

        if (EffType == BALL_EFF.BOMB)
        {
            // Turns off this object's own collider so the effect body does not hit anything
            // itself.
            if (collider != null)
            {
                collider.enabled = false;
            }
        }
        else if (EffType == BALL_EFF.CHAINSOW)
        {
            m_scaleTime = 0;
            transform.localScale = Vector3.zero;
            SoundMan.PlaySE(SE_KIND.BALL_SLASH, 0f, SoundMan.Instance.g_VolumeSE, false);
        }
        else if (EffType == BALL_EFF.SHOTGUN)
        {
            if (collider != null)
            {
                collider.enabled = false;
            }
            SoundMan.PlaySE(SE_KIND.BALL_SHOTGUN, 0f, SoundMan.Instance.g_VolumeSE, false);
        }
        else if (EffType == BALL_EFF.ACID)
        {
            if (collider != null)
            {
                collider.enabled = false;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (EffType == BALL_EFF.NONE)
        {
            return;
        }

        if (EffType == BALL_EFF.CHAINSOW)
        {
            // Reset every frame so the blade stays at the ball's centre with a fixed world tilt of
            // -10 degrees on x, whatever the ball's spin.
            transform.localPosition = Vector3.zero;
            transform.rotation = Quaternion.Euler(-10, 0, 0);

            if (m_scaleTime <= 1)
            {
                transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_scaleTime);

                m_scaleTime += Time.deltaTime / SCALE_TIME_RATE;
            }
        }
        else if (EffType == BALL_EFF.SHOTGUN
          || EffType == BALL_EFF.ACID
          || EffType == BALL_EFF.BOMB)
        {
            // Only the prefab slot for EffType itself is checked; the slots used below come from
            // effectKind and scatterKind.
            if (GameManager.Instance.BallCtrl.EffPrefabs[(int)EffType] == null)
            {
                return;
            }

            BALL_EFF scatterKind = EffType;
            BALL_EFF effectKind = BALL_EFF.NONE;

            // Mapping: SHOTGUN uses SHOTGUN_EFF as the effect and SHOTGUN as the scatter; ACID
            // uses ACID and ACID_CLEAROBJ; BOMB uses BOMB and ACID_CLEAROBJ.
            if (scatterKind == BALL_EFF.SHOTGUN)
            {
                effectKind = BALL_EFF.SHOTGUN_EFF;
            }
            // The ifs run one after another, but ACID's scatterKind becomes ACID_CLEAROBJ, so it
            // never also matches the BOMB test.
            if (scatterKind == BALL_EFF.ACID)
            {
                scatterKind = BALL_EFF.ACID_CLEAROBJ;
                effectKind = BALL_EFF.ACID;
            }
            if (scatterKind == BALL_EFF.BOMB)
            {
                scatterKind = BALL_EFF.ACID_CLEAROBJ;
                effectKind = BALL_EFF.BOMB;
            }

            if (effectKind == BALL_EFF.NONE)
            {
                return;
            }

            Transform eff = null;
            GameObject clone = null;

            eff = GameManager.Instance.BallCtrl.EffPrefabs[(int)effectKind];
            clone = Instantiate(eff.gameObject) as GameObject;
            // Parented first so the clone starts at this object's position; setting parent to
            // Cleaner then keeps that world position.
            clone.transform.parent = transform;
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localScale = Vector3.one;
            clone.transform.parent = PinManager.Instance.Cleaner;

            eff = GameManager.Instance.BallCtrl.EffPrefabs[(int)scatterKind];
            // The piece count is five times the ball's weight, e.g. weight 12 gives 60 pieces.
            for(int i = 0; i < BallController.CrntBallParam.weight * 5; i++)
            {
                clone = Instantiate(eff.gameObject) as GameObject;
                if (clone == null) return;
                
                clone.transform.parent = transform;
                clone.transform.localPosition = Vector3.zero;
                clone.transform.localScale = Vector3.one;

                if(clone.rigidbody != null)
                {
                    // Random burst: -50 to 50 sideways, -10 to 10 up or down, and 5 to 10 forward.
                    clone.rigidbody.velocity = new Vector3(
                        Random.Range(-50f, 50f),
                        Random.Range(-10f, 10f),
                        Random.Range(5f, 10f)
                    );
                    // Heavier balls throw heavier pieces, so the pieces shove harder into what
                    // they hit.
                    clone.rigidbody.mass = 1 * BallController.CrntBallParam.weight;
                }
                clone.transform.parent = PinManager.Instance.Cleaner;
            }

            // Deactivating stops Update, so the burst is spawned on one frame only.
            ObjectUtil.SetActive(gameObject, false);
        }
    }
}
