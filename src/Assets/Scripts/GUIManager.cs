/*
 * Drives the shared UI layer through a static singleton set in Start, which exposes panel
 * movement, button queries and texture loading to other code. Start hides each panel whose target
 * is not flagged to show at screen start. Update redraws the money, break point and two item-count
 * labels only when their source values change. Button and swipe queries pass through to the
 * GUIController found on the same GameObject, while SetButtonPress and ClearButtonPress form a
 * one-slot buffer for a button name. The Load/Release texture pairs attach Resources textures to
 * materials on demand and later detach and unload them.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{
    /// <summary>
    /// Panel values double as indices into Panels, with START at 0 and MULTIRESULT at 17; NONE and
    /// NUM are markers, so passing them to the methods that index Panels falls outside that range.
    /// </summary>
    public enum PANEL_KIND
    {
        NONE = -1,
        START,
        MENU,
        ZOMBIECOLLECTION,
        BOWLCOLLECTION,
        STAGESELECT,
        RESULT,
        OPTION,
        SHOP,
        HELP,
        TITLE,
        GAMESELECT,
        BALLSELECT,
        COLLECTION,
        FRIEND,
        ITEMDIALOG,
        HOWTO,
        RANKING,
        MULTISELECT,
        MULTIRESULT,
        NUM
    }
    
    /// <summary>
    /// Both are assigned only in Start, so Instance and Controller stay null until this component's
    /// Start has run.
    /// </summary>
    private static GUIManager m_Instance = null;
    private static GUIController  m_GUIController = null;

    public MoveObj [] Panels;
    public exSpriteFont     m_MoneyText;
    public exSpriteFont     m_ZPtText;
    public exSpriteFont     m_GutterText;
    public exSpriteFont     m_ReplaceText;

    public Material         LogoMaterial;
    Texture2D               LogoTexture = null;
    public Material         TitleBgMaterial;
    Texture2D               TitleBgTexture = null;
    public Material         CommonBgMaterial;
    Texture2D               CommonBgTexture = null;
    public Material         PaperAMaterial;
    Texture2D               PaperATexture = null;
    public Material         PaperBMaterial;
    Texture2D               PaperBTexture = null;

    /// <summary>
    /// The pending name written by SetButtonPress; m_ButtonPress holds the name published by the
    /// last ClearButtonPress.
    /// </summary>
    private static string m_TempButtonPress = string.Empty;
    private static string m_ButtonPress = string.Empty;

    /// <summary>
    /// These are the last values written to the labels; Update compares against them to skip
    /// redundant text writes.
    /// </summary>
    int                     m_money   = 0;
    int                     m_zombiePts = 0;
    int                     m_gutterCnt = 0;
    int                     m_replaceCnt = 0;

    public static GUIManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    public static GUIController Controller
    {
        get
        {
            return m_GUIController;
        }
    }

    // Use this for initialization
	void Start ()
    {
        m_Instance = this;
        m_GUIController = gameObject.GetComponent<GUIController>();
        int i;
        // The name count minus NONE and NUM gives the panel count: 20 names - 2 = 18, so i runs
        // 0..17, START through MULTIRESULT.
        for (i = 0; i < System.Enum.GetNames(typeof(PANEL_KIND)).Length-2; i++)
        {
            if (Panels[i].TargetObj != null)
            {
                // Targets flagged for screen start stay active, and every other target is
                // deactivated.
                if (Panels[i].TargetObj.m_screenstartFlag == false)
                {
                    Panels[i].TargetObj.gameObject.SetActive(false);
                }
            }
        }

        // Setting -1 makes the first Update write each label, unless a source value is itself -1.
        m_money     = -1;
        m_zombiePts = -1;
        m_gutterCnt = -1;
        m_replaceCnt = -1;
    }

    void Update()
    {
        if (m_money != PlayerState.Money)
        {
            m_money = PlayerState.Money;
            m_MoneyText.text = PlayerState.Money + "";
        }

        if (m_zombiePts != StateGameMain.BreakPoint)
        {
            m_zombiePts = StateGameMain.BreakPoint;
            m_ZPtText.text = StateGameMain.BreakPoint + "";
        }

        // Item index 0 feeds the gutter label and index 1 the replace label; both prefix the count
        // with the "asta" string and a space.
        if (m_gutterCnt != Data.GetItemCount(0))
        {
            m_gutterCnt = Data.GetItemCount(0);
            m_GutterText.text = GameStrings.GetString("asta") + " " + Data.GetItemCount(0);
        }

        if (m_replaceCnt != Data.GetItemCount(1))
        {
            m_replaceCnt = Data.GetItemCount(1);
            m_ReplaceText.text = GameStrings.GetString("asta") + " " + Data.GetItemCount(1);
        }
    }

    public static void SetActiveController(bool state)
    {
        if (Controller != null)
        {
            Controller.SetActive(state);
        }
    }

    /// <summary>
    /// The threshold is strict, so a swipe of exactly -50 or 50 is reported by neither this method
    /// nor IsRightToLeftSwipe; both read Controller directly.
    /// </summary>
    public static bool IsLeftToRightSwipe()
    {
        if (Controller.GetSwipeX() < -50.0f)
        {
            return true;
        }

        return false;
    }

    public static bool IsRightToLeftSwipe()
    {
        if (Controller.GetSwipeX() > 50.0f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only the first name set since the last ClearButtonPress is kept, and later calls are ignored
    /// until then; the name is logged when Property.release is false.
    /// </summary>
    public static void SetButtonPress(string btn)
    {
        if (m_TempButtonPress == string.Empty)
        {
            m_TempButtonPress = btn;
            if(Property.release == false)
                Debug.Log("SetButtonPress " + btn);

        }
    }

    /// <summary>
    /// Publishes the pending name for GetButtonPress and empties the slot, or clears the published
    /// name when nothing is pending, so a press stays visible from one clear to the next. Example:
    /// SetButtonPress("A"), SetButtonPress("B"), ClearButtonPress makes GetButtonPress return "A";
    /// a second ClearButtonPress makes it empty.
    /// </summary>
    public static void ClearButtonPress()
    {
        if (m_TempButtonPress != string.Empty)
        {
            m_ButtonPress = m_TempButtonPress;
            m_TempButtonPress = string.Empty;
        }
        else
        {
            m_ButtonPress = string.Empty;
        }
    }

    public static string GetButtonPress()
    {
        return m_ButtonPress;
    }

    /// <summary>
    /// These four wrappers return false while no GUIController was found, rather than calling
    /// through.
    /// </summary>
    public static bool IsButtonPressed(string buttonName)
    {
        if (m_GUIController != null)
        {
            return m_GUIController.IsButtonPressed(buttonName);
        }

        return false;
    }

    public static bool IsButtonPush(string buttonName)
    {
        if (m_GUIController != null)
        {
            return m_GUIController.IsButtonPush(buttonName);
        }

        return false;
    }

    public static bool IsButtonPress(string buttonName)
    {
        if (m_GUIController != null)
        {
            return m_GUIController.IsButtonPress(buttonName);
        }

        return false;
    }

    public static bool IsButtonRelease(string buttonName)
    {
        if (m_GUIController != null)
        {
            return m_GUIController.IsButtonRelease(buttonName);
        }

        return false;
    }

    /// <summary>
    /// Asks the controller whether the panel's move button name is pressed, and returns false when
    /// the panel entry is null.
    /// </summary>
    public bool IsPressMoveButton(PANEL_KIND kind)
    {
        if(Panels[(int)kind] != null && IsButtonPressed(Panels[(int)kind].MoveBtnName()) == true)
        {
            return true;
        }

        return false;
    }
    public bool IsPressBackButton(PANEL_KIND kind)
    {
        if (Panels[(int)kind] != null && IsButtonPressed(Panels[(int)kind].BackBtnName()) == true)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// These four panel actions do nothing when the panel has no target object.
    /// </summary>
    public void PanelMove(PANEL_KIND kind)
    {
        if(Panels[(int)kind].TargetObj != null)
        {
            Panels[(int)kind].TargetObj.Move();
        }
    }

    public void PanelBack(PANEL_KIND kind)
    {
        if (Panels[(int)kind].TargetObj != null)
        {
            Panels[(int)kind].TargetObj.Back();
        }
    }

    public void PanelScale(PANEL_KIND kind)
    {
        if (Panels[(int)kind].TargetObj != null)
        {
            Panels[(int)kind].TargetObj.Scale();
        }
    }

    public void PanelClose(PANEL_KIND kind)
    {
        if (Panels[(int)kind].TargetObj != null)
        {
            Panels[(int)kind].TargetObj.Close();
        }
    }

    /// <summary>
    /// Escape is ignored entirely while the game is in the tutorial state.
    /// </summary>
    public static bool IsKeyEscape()
    {
        if (GameManager.GetState() != STATE.TUTORIAL)
        {
            if (Input.GetKeyDown(KeyCode.Escape) == true)
            {
                return true;
            }

            return false;
        }
        return false;
    }

    public void LoadLogoTexture()
    {
        // Because of the texture null check, repeated loads are no-ops; the texture is kept in a
        // field so the matching Release can unload it.
        if (LogoMaterial != null && LogoTexture == null)
        {
            LogoTexture = Resources.Load("UI/logo00") as Texture2D;
            LogoMaterial.mainTexture = LogoTexture;
        }
    }

    public void ReleaseLogoTexture()
    {
        if (LogoMaterial != null && LogoTexture != null)
        {
            // Detaching the texture from the material first means the material does not keep
            // referencing the unloaded asset, and nulling the field lets a later Load run again.
            LogoMaterial.mainTexture = null;
            Resources.UnloadAsset(LogoTexture);
            LogoTexture = null;
        }
    }

    public void LoadTitleBgTexture()
    {
        if (TitleBgMaterial != null && TitleBgTexture == null)
        {
            TitleBgTexture = Resources.Load("UI/titlebg00") as Texture2D;
            TitleBgMaterial.mainTexture = TitleBgTexture;
        }
    }

    public void ReleaseTitleBgTexture()
    {
        if (TitleBgMaterial != null && TitleBgTexture != null)
        {
            TitleBgMaterial.mainTexture = null;
            Resources.UnloadAsset(TitleBgTexture);
            TitleBgTexture = null;
        }
    }

    /// <summary>
    /// Loads the common background and both paper textures independently, skipping any whose
    /// material is unassigned or whose texture is already loaded.
    /// </summary>
    public void LoadCommonBgTexture()
    {
        if (CommonBgMaterial != null && CommonBgTexture == null)
        {
            CommonBgTexture = Resources.Load("UI/bg01") as Texture2D;
            CommonBgMaterial.mainTexture = CommonBgTexture;
        }
        if (PaperAMaterial != null && PaperATexture == null)
        {
            PaperATexture = Resources.Load("UI/bg_paper") as Texture2D;
            PaperAMaterial.mainTexture = PaperATexture;
        }
        if (PaperBMaterial != null && PaperBTexture == null)
        {
            PaperBTexture = Resources.Load("UI/bg_paper01") as Texture2D;
            PaperBMaterial.mainTexture = PaperBTexture;
        }
    }

    /// <summary>
    /// Mirrors LoadCommonBgTexture, releasing each of the three textures on its own.
    /// </summary>
    public void ReleaseCommonBgTexture()
    {
        if (CommonBgMaterial != null && CommonBgTexture != null)
        {
            CommonBgMaterial.mainTexture = null;
            Resources.UnloadAsset(CommonBgTexture);
            CommonBgTexture = null;
        }
        if (PaperAMaterial != null && PaperATexture != null)
        {
            PaperAMaterial.mainTexture = null;
            Resources.UnloadAsset(PaperATexture);
            PaperATexture = null;
        }
        if (PaperBMaterial != null && PaperBTexture != null)
        {
            PaperBMaterial.mainTexture = null;
            Resources.UnloadAsset(PaperBTexture);
            PaperBTexture = null;
        }
    }
}
