// Stand-in for ex2D's exAtlas (ex2D, a 2D sprite framework for Unity): the sprites packed in one texture, known by
// their element names. Here a component whose `elements` (the names, in index order) a layout fills; no texture.
using UnityEngine;

public class exAtlas : MonoBehaviour
{
    /// <summary>The element names, in index order.</summary>
    public string[] elements = new string[0];

    /// <summary>The index of the element called <paramref name="_name"/>, or -1 when the atlas has none.</summary>
    public int GetIndexByName(string _name)
    {
        for (int i = 0; i < elements.Length; i++)
            if (elements[i] == _name) return i;
        return -1;
    }
}
