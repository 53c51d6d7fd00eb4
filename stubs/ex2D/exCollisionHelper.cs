// Stand-in for ex2D's exCollisionHelper (ex2D, a 2D sprite framework for Unity): fits its object's BoxCollider
// (added when there is none) to the plane on the same object, so that rays meet the plane where it is shown.
using UnityEngine;

public class exCollisionHelper : MonoBehaviour
{
    /// <summary>Sizes the box to the plane's width and height (times its scale), centred on it; the depth stays.</summary>
    public void UpdateCollider()
    {
        exPlane plane = GetComponent<exPlane>();
        if (plane == null) return;
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) box = gameObject.AddComponent<BoxCollider>();
        Vector2 scale = plane is exSpriteBase sprite ? sprite.scale : Vector2.one;
        box.center = Vector3.zero;
        box.size = new Vector3(plane.width * Mathf.Abs(scale.x), plane.height * Mathf.Abs(scale.y), box.size.z);
    }
}
