// Stand-in for ex2D's exSpriteBase (ex2D, a 2D sprite framework for Unity): a plane with a scale
// (a negative component flips it). It keeps its values; nothing is drawn.
using UnityEngine;

public class exSpriteBase : exPlane
{
    public Vector2 scale = Vector2.one;
}
