/*
 * Caches the exSpriteFont on the child named "Text" in Awake so that SetText can change the label,
 * doing nothing when that child is missing.
 */
using UnityEngine;

public class TestListObj : MonoBehaviour {

    private exSpriteFont m_SpriteFont;


    public int g_Index = -1;

	// Use this for initialization
	void Awake () {
        Transform child = null;

        child = transform.FindChild("Text");
        if (child != null)
        {
            m_SpriteFont = child.GetComponent<exSpriteFont>();
        }
	}

    public void SetText(string str)
    {
        if (m_SpriteFont != null)
        {
            m_SpriteFont.text = str;
        }
    }
}
