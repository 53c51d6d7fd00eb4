/// <summary>
/// One entry of GUIManager.Panels: the panel and the names of the buttons that open and close it.
/// </summary>
[System.Serializable]
public class MoveObj
{
    public TweenMover TargetObj;
    public string     m_MoveBtnName = string.Empty;
    public string     m_BackBtnName = string.Empty;

    public string MoveBtnName()
    {
        return m_MoveBtnName;
    }

    public string BackBtnName()
    {
        return m_BackBtnName;
    }
}
