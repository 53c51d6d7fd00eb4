using UnityEngine;

public class TestListObj : MonoBehaviour {

    private exSpriteFont m_SpriteFont;


    public int g_Index = -1;

	// Use this for initialization
	void Awake () {
        Transform tmptr = null;

        tmptr = transform.FindChild("Text");
        if (tmptr != null)
        {
            m_SpriteFont = tmptr.GetComponent<exSpriteFont>();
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
