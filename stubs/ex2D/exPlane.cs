// Stand-in for ex2D's exPlane (ex2D, a 2D sprite framework for Unity): the base of every ex2D plane, a rectangle
// of width x height centred on its object. Nothing is drawn here; the values are kept for the soft clip and the
// collision helper. A plane that an exSoftClip above it leaves outside its rectangle is marked clipped.
using UnityEngine;

public class exPlane : MonoBehaviour
{
    public float width;
    public float height;

    /// <summary>Outside the rectangle of the exSoftClip above it (set by its UpdateClipInfo): nothing of it shows.</summary>
    public bool clipped { get; internal set; }
}
