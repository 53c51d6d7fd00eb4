// Stand-in for EZScreenPlacement of EZ GUI (Above and Beyond Software), which places an object relative to the
// screen. The game only names the type (ScreenPlacement.RelativeTo keeps a reference), so it is a plain behaviour.
using UnityEngine;

public class EZScreenPlacement : MonoBehaviour
{
}
