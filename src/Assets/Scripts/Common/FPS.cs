using UnityEngine;

/// <summary>
/// フレームレート計測.
/// speedRate は直前のフレームが基準フレームレートの何フレーム分だったか (60fpsで1, 30fpsで2)
/// </summary>
public class FPS : MonoBehaviour
{
    private const float BASE_FPS = 60.0f;

    public float speedRate = 1.0f;

    void Update()
    {
        // At 30fps deltaTime is about 0.033, so speedRate is 2.
        speedRate = Time.deltaTime * BASE_FPS;
    }
}
