// Stand-in for ex2D's exSpriteBorder (ex2D, a 2D sprite framework for Unity): a nine-slice sprite stretched to its
// width and height. It keeps its values; nothing is drawn.
public class exSpriteBorder : exSpriteBase
{
}
