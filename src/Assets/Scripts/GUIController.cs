using UnityEngine;

/// <summary>
/// GUI入力 : turns the touch (or mouse) into named buttons. A button is the active object whose BoxCollider
/// lies nearest under the finger, as seen from the object named "UICamera".
/// </summary>
public class GUIController : MonoBehaviour
{
    private Camera  m_UICamera = null;
    private bool    m_Active = true;
    private int     m_Frame = -1;
    private string  m_DownButton = null;
    private string  m_Push = null;
    private string  m_Press = null;
    private string  m_Release = null;
    private string  m_Pressed = null;
    private float   m_DownX = 0.0f;
    private float   m_SwipeX = 0.0f;

    void Update()
    {
        Refresh();
    }

    /// <summary>
    /// Reads the touch once a frame, whoever asks first.
    /// </summary>
    void Refresh()
    {
        // Update and every public query call Refresh. The first caller in a frame reads the input,
        // so a script that asks before this Update still sees this frame.
        if (m_Frame == Time.frameCount)
        {
            return;
        }
        m_Frame = Time.frameCount;
        m_Push = m_Press = m_Release = m_Pressed = null;
        m_SwipeX = 0.0f;

        bool down = Input.GetMouseButtonDown(0);
        bool held = Input.GetMouseButton(0);
        bool up = Input.GetMouseButtonUp(0);
        if (!down && !held && !up)
        {
            // With no touch, the remembered down button is dropped, so a later release can't match
            // a stale press.
            m_DownButton = null;
            return;
        }

        Vector3 pos = Input.mousePosition;
        string button = HitButton(pos);
        if (down)
        {
            m_DownX = pos.x;
            m_DownButton = m_Push = button;
        }
        // Travel is measured from where the touch went down. It is positive when the finger moves
        // left: down at x=300 and now at 250 gives 50.
        m_SwipeX = m_DownX - pos.x;
        if (held)
        {
            m_Press = button;
        }
        if (up)
        {
            m_Release = button;
            // Pressed is set only when the release lands on the same object the touch went down
            // on.
            if (button == m_DownButton)
            {
                m_Pressed = button;
            }
            m_DownButton = null;
        }
    }

    string HitButton(Vector3 screenPos)
    {
        if (m_UICamera == null)
        {
            // The camera is looked up by name until it is found. Until then, no button hits.
            GameObject cameraObj = GameObject.Find("UICamera");
            if (cameraObj != null)
            {
                m_UICamera = cameraObj.camera;
            }
            if (m_UICamera == null)
            {
                return null;
            }
        }
        RaycastHit hit;
        // The ray is 1000 units long, hits all layers (-1), and reports the nearest collider.
        if (Physics.Raycast(m_UICamera.ScreenPointToRay(screenPos), out hit, 1000.0f, -1))
        {
            return hit.collider.gameObject.name;
        }
        return null;
    }

    bool IsButton(string state, string buttonName)
    {
        // The null check keeps a frame with no hit from matching a null buttonName.
        return m_Active && state != null && state == buttonName;
    }

    /// <summary>The touch went down on the button this frame.</summary>
    public bool IsButtonPush(string buttonName) { Refresh(); return IsButton(m_Push, buttonName); }
    /// <summary>The touch is held on the button.</summary>
    public bool IsButtonPress(string buttonName) { Refresh(); return IsButton(m_Press, buttonName); }
    /// <summary>The touch came up on the button this frame.</summary>
    public bool IsButtonRelease(string buttonName) { Refresh(); return IsButton(m_Release, buttonName); }
    /// <summary>The touch came up this frame on the button it went down on.</summary>
    public bool IsButtonPressed(string buttonName) { Refresh(); return IsButton(m_Pressed, buttonName); }

    /// <summary>
    /// Horizontal travel of the current touch in pixels, from where it went down: negative from left to right.
    /// </summary>
    public float GetSwipeX()
    {
        Refresh();
        return m_SwipeX;
    }

    /// <summary>While inactive, no button reports.</summary>
    public void SetActive(bool state)
    {
        m_Active = state;
    }
}
