/*
 * Rotates the object to follow a one-finger drag and keeps it spinning after release. Each frame,
 * Sampling writes the touch delta into a ring buffer. Update takes the largest sample as the
 * velocity, rotates by it, and shrinks it by DecayRate. Stop, a new touch, a reversed drag and
 * disabling all clear the buffer.
 */
using UnityEngine;
using Dbg = UnityEngine.Debug;

/// <summary>
/// フリックに応じて回転させる
/// </summary>
[AddComponentMenu("NGUI/3D/Flick Rotation")]
public class FlickRotation : MonoBehaviour {

    public bool Enable = true;

    public float Speed = 0.5f;
    public float DecayRate = 0.95f;
    public int SamplingFrame = 8;

    Transform mTransform;
    Vector2 mVelocity;
    Vector2[] mSamples;
    int mSampleIndex;

	///<summary>
	/// 動きを止める
	///</summary>
	public void Stop()
	{
		mVelocity = Vector2.zero;
		InitializeSamples();
	}

    void CheckChangeSamplingFrame()
    {
        SamplingFrame = Mathf.Max(SamplingFrame, 1);
        // The buffer is rebuilt whenever SamplingFrame changes, including edits made at runtime.
        // The minimum of 1 keeps it non-empty.
        if (mSamples == null || mSamples.Length != SamplingFrame) {
            mSamples = new Vector2[SamplingFrame];
            InitializeSamples();
        }
    }

    void InitializeSamples()
    {
        for (int i = 0; i < SamplingFrame; ++i) {
            mSamples[i] = Vector2.zero;
        }
        mSampleIndex = 0;
    }

    bool Sampling()
    {
        Common.CustomTouch t;

        // Exactly one touch is required. With none or several, the samples are kept and the
        // current velocity just coasts.
        if (!Common.GetTouch(out t) || Input.touchCount != 1) {
            return false;
        }

        if (t.phase == TouchPhase.Began) {
            InitializeSamples();
        } else {
            var diff = t.deltaPosition;
            // A delta opposing the velocity on either axis discards old samples, so a reversed
            // flick does not keep the larger earlier motion.
            if ((diff.x > 0 && mVelocity.x < 0) ||
                (diff.x < 0 && mVelocity.x > 0) ||
                (diff.y > 0 && mVelocity.y < 0) ||
                (diff.y < 0 && mVelocity.y > 0)) {
                InitializeSamples();
            }
            mSamples[mSampleIndex] = diff;
            if (++mSampleIndex >= SamplingFrame) {
                mSampleIndex = 0;
            }
        }

        return true;
    }

	//! Use this for initialization
	void Awake ()
	{
        mTransform = null;
        mVelocity = Vector2.zero;
        mSamples = null;
        mSampleIndex = 0;
        CheckChangeSamplingFrame();
	}
	
	//! Use this for initialization
	void Start ()
	{
		mTransform = transform;
	}
	
	//! Update is called once per frame
	void Update ()
	{
        CheckChangeSamplingFrame();

        if (Enable) {
            if (Sampling()) {
                mVelocity = Vector2.zero;
                // The velocity is the largest-magnitude sample, not an average. For example,
                // samples (3,0), (8,1) and (2,0) give (8,1).
                for (int i = 0; i < mSamples.Length; ++i) {
                    if (mSamples[i].sqrMagnitude > mVelocity.sqrMagnitude) {
                        mVelocity = mSamples[i];
                    }
                }
            }
        } else {
            InitializeSamples();
        }

        if (mVelocity.sqrMagnitude != 0.0f) {
            // Horizontal drag turns about y and vertical drag about x, with the rotation applied
            // before the existing one. For example, velocity (10,0) with Speed 0.5 turns -5
            // degrees, and the next frame with DecayRate 0.95 turns -4.75 degrees.
            mTransform.localRotation = Quaternion.Euler(mVelocity.y * Speed, -mVelocity.x * Speed, 0.0f) * mTransform.localRotation;
            mVelocity *= DecayRate;
        }
	}
}
