/// <summary>
/// ゲーム全体の状態 (GameManager)
/// </summary>
public enum STATE
{
    NONE = -1,
    INIT, TITLE, INVITE_CHECK, START, MENU, ZOMBIECOLLECTION, BOWLCOLLECTION, PAUSE_MENU, STAGE_SELECT, GAME_SELECT,
    PLAYER_SELECT, GAME_MAIN, BALLSELECT, RESULT, RANKINGDIALOG, OPTION, SHOP, HELP, FRIEND, HOWTO, RANKING,
    MULTISELECT, MULTIRESULT, TUTORIAL,
    // ダイアログ
    BALLCOLLECTIONDIALOG, ZOMBIECOLLECTIONDIALOG, INCENTIVEDIALOG, ITEMDIALOG, ITEMDIALOGOK, PURCHASEDIALOG,
    NEWSTAGEDIALOG, STAGECOMPLETE, ZOMBIECOMPLETE, RETIREDIALG,
    // 招待
    INVITE_BONUS, INVITE_BONUS_FINISH, INVITE_OWN_BONUS, INVITE_OWN_BONUS_FINISH,
}

/// <summary>
/// ゲーム本編の状態 (StateGameMain)
/// </summary>
public enum GAME_STATE
{
    INIT, LOAD, SETUP_STAGE, START, SETUP_LANE, WAIT_LANE, THROW, ATTACK, SCORE, SETTING_ZOMBIE, NEXT_ZOMBIE,
    SETTING_CAM, GOTO_RESULT, GOTO_RESULT_WAIT, REBUILD_ST, REBUILD_WAITLIFT, NO_GUTTER,
}

/// <summary>
/// リザルト画面の進行 (GUIResult)
/// </summary>
public enum RESULTSTATE
{
    NONE, INIT, SCORE, SCOREBONUS, ZOMBIEPOINT, POINT, STAMP, NEWSTAGECHECK, COMPSTAGECHECK, COMPZOMBIECHECK,
    RANKINGCHEC, END, TUTORIAL,
}

/// <summary>
/// ボールの特殊効果 (NONE以外は BallController.EffPrefabs の番号)
/// </summary>
public enum BALL_EFF
{
    NONE = 0, FLAME, THUNDER, CHAINSOW, SHOTGUN, SHOTGUN_EFF, BOMB, ACID, ACID_CLEAROBJ,
}

/// <summary>
/// LocatorPosition.Position の番号 (3～12 はピン10本の位置: PinManager.PIN_LOCPOS_START)
/// </summary>
public enum LOCPOS
{
    BALL_SPAWN = 0, MCAM_START = 1, MCAM_END = 2,
    PINLIFT_START = 13, PINLIFT_END = 14,
}

/// <summary>
/// チュートリアル (NONE以外は Data.SetTutorialEnd の番号)
/// </summary>
public enum TUT_STATE
{
    NONE = -1,
    BALLSLIDE, BALLTHROW, BALLCURVE, RESULTBORDER, RESULTTOTALPOINT, RESULTTOTALNEXT, BALLCOLLECTION,
}

/// <summary>
/// 効果音 (SoundMan.g_SE の並び順)
/// </summary>
public enum SE_KIND
{
    OK, CANSEL, COUNT, RESULT_SUCCESS, RESULT_FAILED, RESULT_STAMP, PIN_SETTING, COIN1, BOOING, CHEERING, TURKEY,
    VOX_SPARE, VOX_STRIKE, VOX_DOUBLE, VOX_TURKEY, BALL_SLASH, BALL_SHOTGUN,
}

/// <summary>
/// パネル番号 (GUIManager.PANEL_KIND の値)
/// </summary>
public enum PANELID
{
    TITLE = 9,          // PANEL_KIND.TITLE
    M_FIND = 17,        // PANEL_KIND.MULTISELECT (プレイヤー選択)
    MULTI_RESULT = 18,  // PANEL_KIND.MULTIRESULT
    M_PAUSE = 18,       // PANEL_KIND.MULTIRESULT (GUIMultiResultを持つ拡大ダイアログ)
}

/// <summary>
/// スクロール方向 (ListViewBase.SCROLL_DIR の値)
/// </summary>
public static class SCROLLDIR
{
    public const int YOKO = 0;      // HORIZON 横
    public const int UP = 1;        // VERTICAL 縦
    public const int TATE_YOKO = 2; // ALL 縦横
}
