/*
 * Moves and collects coins that the ball touches. A solid hit adds a random push to the coin,
 * scaled by the ball's weight and ShootLength. A trigger hit on an obstacle coin (isObs) gives a
 * push ten times stronger. On any other coin, a trigger hit credits the value from the parent's
 * name to PlayerState.Money, spawns the pickup effect, plays a sound and removes the collider.
 * Update then destroys the coin once its animation has stopped.
 */
using UnityEngine;

public class CoinCollider : MonoBehaviour
{
    public bool isObs = false;
    
    private bool isPlay = false;

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag != "Ball")
        {
            return;
        }
        
        BallParam bparam = BallController.CrntBallParam;
        Vector3 ballDir  = BallController.ShootLength;
        if (this.rigidbody != null && bparam != null)
        {
            Vector3 vel = Vector3.zero;
            // ShootLength axes are remapped: x drives sideways, z drives up and y drives forward.
            // For weight 10, ballDir.y 300 and a roll of 1.2, vel.z = 1.2*10/500*300 = 7.2.
            vel.x =  Random.Range(-1.2f, 1.2f) * bparam.weight / 100 * ballDir.x;
            vel.y =  Random.Range( 0.5f, 0.8f) * bparam.weight / 100 * ballDir.z;
            vel.z =  Random.Range( 1.1f, 1.3f) * bparam.weight / 500 * ballDir.y;
            
            this.rigidbody.velocity += vel;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag != "Ball")
        {
            return;
        }
        
        // Levels both the coin and its parent before it is pushed or collected.
        transform.parent.localRotation = Quaternion.identity;
        transform.localRotation = Quaternion.identity;

        if (isObs == true)
        {
            BallParam bparam = BallController.CrntBallParam;
            Vector3 ballDir  = BallController.ShootLength;
            if (this.rigidbody != null && bparam != null)
            {
                Vector3 vel = Vector3.zero;
                // Same formula as OnCollisionEnter with divisors 10 and 50, so the push is ten
                // times stronger.
                vel.x =  Random.Range(-1.2f, 1.2f) * bparam.weight / 10 * ballDir.x;
                vel.y =  Random.Range( 0.5f, 0.8f) * bparam.weight / 10 * ballDir.z;
                vel.z =  Random.Range( 1.1f, 1.3f) * bparam.weight / 50 * ballDir.y;
                
                this.rigidbody.velocity += vel;
            }
            return;
        }

        // Tells Update to start waiting for the pickup animation to finish.
        isPlay = true;

        // The value comes from the parent name, e.g. "Coin100(Clone)" becomes "100" and adds 100;
        // the name must reduce to digits for int.Parse.
        string str = transform.parent.name;
        str = str.Replace("Coin", string.Empty);
        str = str.Replace("(Clone)", string.Empty);

        PlayerState.Money += int.Parse(str);
        
        GameObject eff = PinManager.Instance.EffCoinGet.gameObject;
        if (eff != null)
        {
            GameObject clone = Instantiate(eff) as GameObject;
            if (clone != null)
            {
                clone.transform.parent = transform;
                clone.transform.localPosition = Vector3.zero;
                clone.transform.parent = PinManager.Instance.Cleaner;
            }    
        }

        SoundMan.PlaySE(SE_KIND.COIN1, 0f, SoundMan.Instance.g_VolumeSE, false);
        
        // Removing the collider stops later hits from counting the same coin twice.
        Destroy(collider);
    }

    void Start()
    {
        isPlay = false;
    }

    void Update()
    {
        if (isPlay == false)
        {
            return;
        }

        // The coin object is destroyed only after the Animation component stops playing.
        if (animation.isPlaying == true)
        {
            return;
        }

        Destroy(gameObject);
    }
}
