/*
 * Runs a clipped list that can be dragged and flung. Each frame, Update calls the overridable
 * UpdateArticle hook and then UpdateView. UpdateView decays the inertia, moves the list while no
 * drag is active, and reads the first touch, or mouse button 0 when there is no touch. A press
 * that hits the scroll collider starts a drag, and TouchMove moves the list by the pointer delta
 * and adds that delta to the inertia. GetAddSpeed damps or springs motion past the content edges,
 * and CullingPosition clamps the list. InitAwake must first find the "clip/list" child, because
 * the update code uses m_ListObject without a null check.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Type is only the element type of m_List. The base AddList, ReleaseList and ClearList store
/// nothing, so subclasses must keep the items.
/// </summary>
public class ListViewBase< Type > : MonoBehaviour
{
	public Camera           p_UICamera;     // UICamera
	public LayerMask        p_ScrollLayer;  // layer
	/// <summary>
	/// Holds a SCROLL_DIR value as an int: HORIZON moves only x, VERTICAL only y, and ALL moves
	/// both.
	/// </summary>
	public int              p_ScrollDir = (int)SCROLL_DIR.VERTICAL;              // 方向
    /// <summary>
    /// Applied once per frame, not scaled by frame time, so at 0.7 a speed of 10 becomes 7, then
    /// 4.9.
    /// </summary>
    public float            p_ScrollFriction = 0.7f;        // 減衰の摩擦力
    public float            p_ScrollWidth;                  // リストの横幅
    public float            p_ScrollHeight;                 // リストの縦幅
    /// <summary>
    /// GetAddSpeed divides the overshoot by this distance, and CullingPosition lets the list go
    /// this far past an edge before clamping.
    /// </summary>
    public float            p_ScrollPullLength = 60.0f;     // 引っ張りオーバーの距離
    public float            p_ScrollPullFriction = 0.5f;    // 引っ張りオーバーの摩擦力
    public float            p_ScrollPullSpeed = 10.0f;      // 引っ張りオーバーの速度

    /// <summary>
    /// True only during a drag that began on the scroll collider; while set, the inertia does not
    /// move the list.
    /// </summary>
    private bool            m_TouchFlag;                    // タッチ中フラグ
    /// <summary>
    /// Set once the pointer is 8 or more pixels from the press point, so callers of IsCancelFlag
    /// can tell a scroll from a tap.
    /// </summary>
    private bool            m_CancelFlag;                   // キャンセルフラグ
    private Vector3         m_TouchStartPos = Vector3.zero; // タッチした位置
    /// <summary>
    /// Last pointer position, used to get each frame's drag delta.
    /// </summary>
    private Vector3         m_TouchParentPos = Vector3.zero;        // 前回のタッチ位置
	/// <summary>
	/// Inertia in list-local units per frame, built from drag deltas.
	/// </summary>
	private Vector3         m_ScrollSpeed = Vector3.zero;           // 慣性のベクトル

    protected exSoftClip    m_ClipObject;                   // クリッピング
    protected Transform     m_ListObject;                   // リスト
    /// <summary>
    /// Taken from the exSoftClip size in InitAwake; the scroll range is the content size minus
    /// this.
    /// </summary>
    public float            m_ClipWidth;                    // クリップオブジェクトのサイズ 
    public float            m_ClipHeight;                   // クリップオブジェクトのサイズ
	/// <summary>
	/// While true, UpdateView ignores input, except that a release still ends the drag.
	/// </summary>
	public bool				m_DialogFlag;					// ダイアログ

	protected List< Type >  m_List = new List< Type >();        // Item

	public enum SCROLL_DIR
	{
		HORIZON = 0,
		VERTICAL,
		ALL,
	}
	
	public virtual void Awake()
	{
		InitAwake();
	}

	// List追加
	public virtual bool AddList( Type obj )
	{
		return true;
	}

	// List解放
	public virtual bool ReleaseList( Type obj )
	{
		return true;
	}

	public virtual void ClearList()
	{
	}


	void Update()
	{
		// Modelの更新
        UpdateArticle();

        // Viewの更新
        UpdateView();
    }


	/// <summary>
	/// Finds the "clip" child and its exSoftClip to record the clip size, then the "list" child
	/// under it. If there is no "clip" child, both stay unset.
	/// </summary>
	public void InitAwake()
	{
        // Clip情報
        Transform clip = transform.FindChild("clip");
        if( clip != null )
        {
            m_ClipObject = clip.GetComponent< exSoftClip >();
            if( m_ClipObject != null )
            {
                m_ClipWidth = m_ClipObject.width;
                m_ClipHeight = m_ClipObject.height;
            }
        }

        // List情報を取得
        if( clip != null )
        {
            m_ListObject = clip.transform.FindChild( "list" );
        }
    }


	public bool IsCancelFlag()
    {
        return m_CancelFlag;
    }


    public virtual void UpdateArticle()
    {
    }


    /// <summary>
    /// While the list is past an edge on an enabled axis, a drag (touch true) scales the delta by
    /// p_ScrollPullFriction, and a release replaces the speed with a spring back toward the edge.
    /// The valid range is 0 down to -(width - clip width) in x, and 0 up to height - clip height in
    /// y.
    /// </summary>
    private void GetAddSpeed( bool touch, ref Vector3 speed )
    {
        bool isOver = false;           // スクロールオーバーフラグ
        float backX = 0.0f;            // 右端
        float endX = p_ScrollWidth - m_ClipWidth;     // 左端
		// The list moves to negative x to show later content, so the far x edge is negative.
		endX*=-1;
        float backY = 0.0f;            // 下端
        float endY = p_ScrollHeight - m_ClipHeight;    // 上端
        float workx = 0.0f;
        float worky = 0.0f;

        if ( m_ListObject.localPosition.x > backX )
        {
            if (p_ScrollDir == (int)SCROLL_DIR.HORIZON || p_ScrollDir == (int)SCROLL_DIR.ALL)
            {
                isOver = true;
                // Example: x = 30 with a pull length of 60 gives -0.5; with a pull speed of 10 the
                // spring step is -5 per frame.
                workx = (backX - m_ListObject.localPosition.x) / p_ScrollPullLength;
            }
        }

        if ( m_ListObject.localPosition.y < backY )
        {
            if (p_ScrollDir == (int)SCROLL_DIR.VERTICAL || p_ScrollDir == (int)SCROLL_DIR.ALL)
            {
                isOver = true;
                worky = (backY - m_ListObject.localPosition.y) / p_ScrollPullLength;
            }
        }

        // This is checked after the x > back case, so when the content is narrower than the clip
        // and both hold, this value wins.
        if ( m_ListObject.localPosition.x < endX )
        {
            if (p_ScrollDir == (int)SCROLL_DIR.HORIZON || p_ScrollDir == (int)SCROLL_DIR.ALL)
            {
                isOver = true;
                workx = (endX - m_ListObject.localPosition.x) / p_ScrollPullLength;
            }
        }

        if ( m_ListObject.localPosition.y > endY )
        {
            if (p_ScrollDir == (int)SCROLL_DIR.VERTICAL || p_ScrollDir == (int)SCROLL_DIR.ALL)
            {
                isOver = true;
                worky = (endY - m_ListObject.localPosition.y) / p_ScrollPullLength;
            }
        }

        if ( isOver )
        {
            if ( touch )
            {
                // During a drag, a 10-unit move at friction 0.5 moves the list only 5.
                speed = speed * p_ScrollPullFriction;
            }
            else
            {
                // After release the speed is replaced, not added to. An axis that is not past its
                // edge gets 0, so overshooting on y alone also stops x.
                speed.x = workx * p_ScrollPullSpeed;
                speed.y = worky * p_ScrollPullSpeed;
            }
        }
    }


    private void UpdateView()
    {
        Vector3 touch_pos = Vector3.zero;      // touch位置
        TouchPhase touch_phase = TouchPhase.Stationary;

        // 慣性を反映
        m_ScrollSpeed = m_ScrollSpeed * p_ScrollFriction;

        // スクロール
        if ( !m_TouchFlag )
        {
            // 慣性力
            Vector3 now_pos = m_ListObject.localPosition;
            // The spring is applied to a copy, so m_ScrollSpeed keeps only its own decaying
            // inertia.
            Vector3 workfriction = m_ScrollSpeed;
            this.GetAddSpeed( false, ref workfriction );
            if (p_ScrollDir == (int)SCROLL_DIR.HORIZON)
            {
                now_pos.x += workfriction.x;
            }
            if (p_ScrollDir == ( int )SCROLL_DIR.VERTICAL)
            {
                now_pos.y += workfriction.y;
            }
            if (p_ScrollDir == ( int )SCROLL_DIR.ALL)
            {
                now_pos += workfriction;
            }
            m_ListObject.localPosition = now_pos;

            // 制限を反映
            if ( CullingPosition() )
            {
                // Reaching the hard limit removes all inertia.
                m_ScrollSpeed = Vector3.zero;
            }
        }

        // タッチ＆マウス
        if( Input.touchCount > 0 )
        {
            // Touch comes first; without a touch, mouse button 0 is mapped onto touch phases.
            touch_pos = Input.GetTouch( 0 ).position;
            touch_phase = Input.GetTouch(0).phase;
        }
        else if( Input.GetMouseButtonDown( 0 ) )
        {
            touch_phase = TouchPhase.Began;
            touch_pos = Input.mousePosition;
        }
        else if( Input.GetMouseButtonUp( 0 ) )
        {
            touch_phase = TouchPhase.Ended;
            touch_pos = Input.mousePosition;
        }
        else if( Input.GetMouseButton( 0 ) )
        {
            touch_phase = TouchPhase.Moved;
            touch_pos = Input.mousePosition;
        }
        else
        {
            // タッチ情報無し
            return;
        }

		// ダイアログ
		if( m_DialogFlag )
		{
			// A release still clears the drag here, so no drag survives after the dialog closes.
			if( touch_phase == TouchPhase.Canceled || touch_phase == TouchPhase.Ended ){ m_TouchFlag = false; }
			return;
		}


        // 新たに位置合わせする
        if ( touch_phase == TouchPhase.Began )
        {
            // A drag starts only when Common.RaycastNearObject returns an object for
            // "ListViewScroll" on p_ScrollLayer within 1000 units.
            GameObject hitObject = Common.RaycastNearObject( p_UICamera, touch_pos, 1000.0f, "ListViewScroll", p_ScrollLayer.value );
            if( hitObject != null )
            {
                m_TouchFlag = true;
                m_CancelFlag = false;
                m_ScrollSpeed = Vector3.zero;
                m_TouchStartPos = touch_pos;
                // Setting the last position to the press point makes the first delta zero.
                m_TouchParentPos = m_TouchStartPos;
            }
        }

        // 触った瞬間と触ってる時の処理
        if ( touch_phase == TouchPhase.Moved || touch_phase == TouchPhase.Stationary )
        {
            // Began matches neither branch, so the list does not move on the press frame.
            this.TouchMove( touch_pos );
        }
        else if ( touch_phase == TouchPhase.Canceled || touch_phase == TouchPhase.Ended )
        {
            // The final delta is applied before the drag flags are cleared.
            this.TouchMove( touch_pos );
            m_TouchFlag = false;
            m_CancelFlag = false;
        }
    }


    /// <summary>
    /// 動かす
    /// </summary>
    /// <param name="touchPos">UI座標</param>
    private void TouchMove( Vector3 touchPos )
    {
        Vector3 move_length = touchPos - m_TouchParentPos;
        // Converts screen pixels to UI units; for example, a ratio of 800 to 1600 halves each
        // delta.
        float uiScale = Property.screen.y / Screen.height;
        if ( !m_TouchFlag )
        {
            return;
        }
        if ( !m_CancelFlag )
        {
            // The 8-unit test uses raw screen pixels, before UI scaling.
            float distance = Vector3.Distance( m_TouchStartPos, touchPos );
            if ( distance >= 8.0f )
            {
                m_CancelFlag = true;
            }
        }

        m_TouchParentPos = touchPos;
        move_length.x = move_length.x * uiScale;    // uiへ座標変換
        move_length.y = move_length.y * uiScale;
        if ( p_ScrollDir == ( int )SCROLL_DIR.HORIZON )
        {
            move_length.y = 0.0f;
        }
        if ( p_ScrollDir == ( int )SCROLL_DIR.VERTICAL )
        {
            move_length.x = 0.0f;
        }
        this.GetAddSpeed( true, ref move_length );
        m_ListObject.localPosition += move_length;
        // Deltas add to the inertia after that frame's decay, so the speed at release reflects the
        // latest movement.
        m_ScrollSpeed += move_length;

        // 制限を反映
        if ( CullingPosition() )
        {
            m_ScrollSpeed = Vector3.zero;
        }
    }

    /// <summary>
    /// 表示位置を範囲内に収める
    /// </summary>
    /// <returns>trueなら位置を変更した</returns>
    private bool CullingPosition()
    {
        bool hantei = false;        // 範囲外フラグ
        Vector3 work = Vector3.zero;
        // The hard limits sit one pull length beyond the content edges. With width 500, clip 300
        // and pull 60, x is held within -260 to 60.
        float backX = 0.0f + this.p_ScrollPullLength;
        float endX = -( p_ScrollWidth - m_ClipWidth + this.p_ScrollPullLength);
        float backY = 0.0f - this.p_ScrollPullLength;
        float endY = p_ScrollHeight - m_ClipHeight + this.p_ScrollPullLength;

        if ( m_ListObject.localPosition.x > backX )
        {
            work = m_ListObject.localPosition;
            work.x = backX;
            hantei = true;
        }

        if ( m_ListObject.localPosition.y < backY )
        {
            work = m_ListObject.localPosition;
            work.y = backY;
            hantei = true;
        }

        if ( m_ListObject.localPosition.x < endX )
        {
            work = m_ListObject.localPosition;
            work.x = endX;
            hantei = true;
        }

        if ( m_ListObject.localPosition.y > endY )
        {
            work = m_ListObject.localPosition;
            work.y = endY;
            hantei = true;
        }

        if ( hantei )
        {
            m_ListObject.localPosition = work;
            return true;
        }
        return false;
    }

    /// <summary>
    /// スクロール率
    /// </summary>
    /// <returns></returns>
    public float GetScrollPer()
    {
        // Gives the position as a share of the scroll range on the one set axis; ALL returns 0.
        // For VERTICAL, y = 100 with a range of 200 gives 0.5.
        if ( p_ScrollDir == ( int )SCROLL_DIR.HORIZON )
        {
            return m_ListObject.localPosition.x / ( p_ScrollWidth - m_ClipWidth );
        }
        if ( p_ScrollDir == ( int )SCROLL_DIR.VERTICAL )
        {
            return m_ListObject.localPosition.y / ( p_ScrollHeight - m_ClipHeight );
        }
        return 0.0f;
    }


    /// <summary>
    /// クリップ情報の更新
    /// </summary>
    private void LateUpdate()
    {
        // Runs after every Update has moved the list, so the clip and visibility match this
        // frame's position.
        if( m_ClipObject != null )
        {
            m_ClipObject.UpdateClipInfo();      // Clip情報を最新にしておく
            m_ClipObject.UpdateClipList();      // 表示範囲のobjectはvisible
        }
    }
}
