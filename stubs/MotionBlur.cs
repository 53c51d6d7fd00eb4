// Stand-in for MotionBlur, the camera image effect of Unity's Standard Assets (Pro). Nothing is drawn here, so
// it is a plain behaviour: the game only switches it on and off.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
}
