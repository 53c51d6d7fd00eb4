// Stand-in for ex2D's exSpriteFont (ex2D, a 2D sprite framework for Unity): a bitmap-font text with a top and a
// bottom colour (a vertical gradient). It keeps its values; nothing is drawn: the active fonts' texts stand for
// the text on screen.
using UnityEngine;

public class exSpriteFont : exSpriteBase
{
    public string text = "";
    public Color topColor = Color.white;
    public Color botColor = Color.white;
}
