// Stand-in for ex2D's exSprite (ex2D, a 2D sprite framework for Unity): shows element `index` of an atlas,
// tinted by `color`. It keeps its values; nothing is drawn.
using UnityEngine;

public class exSprite : exSpriteBase
{
    public exAtlas atlas;
    public int index;
    public Color color = Color.white;

    /// <summary>Shows element <paramref name="_index"/> of <paramref name="_atlas"/>. The flag (keep the animation's
    /// offset) only concerns the drawing, which does not happen here.</summary>
    public void SetSprite(exAtlas _atlas, int _index, bool _useAnimOffset = false)
    {
        atlas = _atlas;
        index = _index;
    }
}
