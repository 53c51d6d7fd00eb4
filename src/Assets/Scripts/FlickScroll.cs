/*
 * Turns vertical drags into scrolling with inertia. Each frame, Sampling stores the touch's
 * vertical delta in a ring buffer. Update takes the largest-magnitude sample as the velocity,
 * sends its negation to OnScroll, and decays it by DecayRate. A new touch, a reversed drag, Stop
 * and disabling all clear the buffer.
 */
using UnityEngine;
using Dbg = UnityEngine.Debug;

/// <summary>
/// フリックに応じてスクロールさせる
/// </summary>
[AddComponentMenu("NGUI/3D/Flick Scroll")]
public class FlickScroll : MonoBehaviour {

    public bool Enable = true;

    public float DecayRate = 0.95f;
    public int SamplingFrame = 8;

    float mVelocity;
    float[] mSamples;
    int mSampleIndex;

    /// <summary>
    /// 現在の速度を返却する
    /// </summary>
    public float GetVelocity() { return mVelocity; }
	
	///<summary>
	/// 動きを止める
	///</summary>
	public void Stop()
	{
		mVelocity = 0.0f;
		InitializeSamples();
	}

    void CheckChangeSamplingFrame()
    {
        SamplingFrame = Mathf.Max(SamplingFrame, 1);
        if (mSamples == null || mSamples.Length != SamplingFrame) {
            mSamples = new float[SamplingFrame];
            InitializeSamples();
        }
    }

    void InitializeSamples()
    {
        for (int i = 0; i < SamplingFrame; ++i) {
            mSamples[i] = 0.0f;
        }
        mSampleIndex = 0;
    }

    bool Sampling()
    {
        Common.CustomTouch t;
        // Unlike a one-finger check, any touch that Common.GetTouch reports is sampled, whatever
        // the touch count. With no touch, the velocity coasts.
        if (!Common.GetTouch(out t)) {
            return false;
        }

        if (t.phase == TouchPhase.Began) {
            InitializeSamples();
        } else {
            var diff = t.deltaPosition.y;
            // A drag against the current direction clears old samples, so the velocity flips at
            // once.
            if ((diff > 0 && mVelocity < 0) ||
                (diff < 0 && mVelocity > 0)) {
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
        mVelocity = 0;
        mSamples = null;
        mSampleIndex = 0;
        CheckChangeSamplingFrame();
	}
	
	//! Update is called once per frame
	void Update ()
	{
        CheckChangeSamplingFrame();

        if (Enable) {
            if (Sampling()) {
                mVelocity = 0.0f;
                for (int i = 0; i < mSamples.Length; ++i) {
                    // The velocity keeps its sign. For example, samples 3, -9 and 5 give -9.
                    if (Mathf.Abs(mSamples[i]) > Mathf.Abs(mVelocity)) {
                        mVelocity = mSamples[i];
                    }
                }
            }
        } else {
            InitializeSamples();
        }

        if (mVelocity != 0.0f) {
            // The negated velocity goes to every OnScroll receiver on this GameObject once per
            // frame while it is non-zero. With the default options, SendMessage logs an error when
            // no component receives it.
            gameObject.SendMessage("OnScroll", -mVelocity);
            mVelocity *= DecayRate;
        }
	}
}
