using UnityEngine;

public class ScoreView : MonoBehaviour
{
    private exSpriteFont m_font = null;

    private int m_score = 0;

    // Use this for initialization
    void Start()
    {
        // Needs an exSpriteFont on this object, or SetScore throws when it sets the text.
        m_font = transform.GetComponent<exSpriteFont>();

        SetScore(0);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetScore(int num)
    {
        m_score = num;
        m_font.text = m_score + string.Empty;
    }

    public void AddScore(int num)
    {
        SetScore(m_score + num);
    }
}
