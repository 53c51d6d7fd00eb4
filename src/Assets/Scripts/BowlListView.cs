/*
 * Builds a grid of bowl items and turns taps on them into a pushed index. Start clones
 * p_BowlListObj into up to p_ScrollElem.x by p_ScrollElem.y slots, capped at p_BowlListCount. Each
 * clone is positioned, named and indexed, registered with AddList, and has its sprites set by
 * UpdateList. Each UpdateArticle call clears m_PushIndex, tracks one press from start to release,
 * and raycasts the release point. GetPushIndex reports the tapped item's Index only on the frame
 * of a short release.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dbg = UnityEngine.Debug;

[AddComponentMenu("Scripts/BowlListView")]
public class BowlListView : ListViewBase<BowlListObj> {

	public Vector2	p_ListOffset = Vector2.zero;					/// レイアウトの左上位置
	public Vector2	p_ListSize = Vector2.zero;						/// リストのサイズ
	public Vector3	p_ListBlank = Vector2.zero;			/// リストの余白
	public Vector2	p_ScrollElem = Vector2.zero;					/// スクロール表示する要素数

	public float	p_TapMagnitude=30;								/// タップ判定の幅
	public BowlListObj p_BowlListObj;

	public int		p_BowlListCount=30;

	float			m_PressTime;				/// 押した時間。
	Vector3			m_StPos;					/// スクロール開始座標
	Vector3			m_EdPos;					/// スクロール終了座標
	int				m_BowlIndex;

	int				m_PushIndex=-1;				/// 押されたindex

	int				TexIndex;

	void Start()
	{
        m_BowlIndex = -1;
        m_PressTime = 0;
        m_StPos = Vector3.zero;
        m_EdPos = Vector3.zero;
        exCollisionHelper helper = null;
        var pos = Vector3.zero;
        int w = (int)p_ScrollElem.x;
        int h = (int)p_ScrollElem.y;
        int index = 0;
        BowlListObj obj = null;
        for( int y = 0; y < h; y++ )
        {
            for (int x = 0; x < w; x++)
            {
                 //ボウルの作成
                if (p_BowlListObj == null)
                {
                    //空の場合は処理をスキップ
                    Dbg.Log("ListObj is Null !");
                    // This break leaves only the inner loop, so a missing prefab logs once per
                    // row.
                    break;
                }
				// The counter is raised before the check, so at most p_BowlListCount clones are
				// made. Once the cap is hit, each later row breaks at once.
				index ++;
				if (index > p_BowlListCount)
				{
					obj = null;
					break;
				}
                obj = (BowlListObj)GameObject.Instantiate(p_BowlListObj);
                if (obj == null)
                    continue;
                pos.x = p_ListOffset.x;
                pos.y = -p_ListOffset.y;
                pos += p_ListBlank;
                // Worked example with offset (10,20), size (100,80), blank (5,5) and x=1, y=1. x
                // becomes 10+5+100+10=125. y becomes -20+5-(80+10)=-105. Rows grow downward, and
                // each gap is twice the blank.
                pos.x += p_ListSize.x * x + (x * p_ListBlank.x) * 2;
                pos.y -= p_ListSize.y * y + (y * p_ListBlank.y) * 2;
                pos.z = -2.0f;
                obj.transform.parent = m_ListObject;
                obj.transform.localPosition = pos;
                // The name and Index come from the row-major slot number. For example, x=2, y=1
                // with w=4 gives "obj06" and Index 6. UpdateList builds child paths from this
                // name.
                obj.name = string.Format("obj{0:D2}", x + y * w);
                obj.Index = x + y * w;
				
				Transform trans = null;
                // Because Start resets it to -1, this lookup runs only for the first clone.
                if (m_BowlIndex == -1)
                {
                    trans = null;
                    trans = transform.FindChild("clip/list/obj00/BowlTex0");
                    exSprite sprite = trans.GetComponent<exSprite>();
                    m_BowlIndex = sprite.index;
                }

                helper = obj.GetComponent<exCollisionHelper>();
                if (helper != null)
                {
                    helper.UpdateCollider();
                }

                AddList(obj);							// ボウルListに登録
                UpdateList(obj);
            }
        }
    }

	/**
	 * 更新関数
	 */
	public override void UpdateArticle()
	{
		BowlListObj obj = null;

		var point = Vector3.zero;
		TouchPhase phase = TouchPhase.Stationary;

		// The index is reset on every call, so it stays set for one frame only.
		m_PushIndex = -1;

		// When touches exist they take priority over the mouse, and only the first touch is read.
		if( Input.touchCount > 0 )				// スマホ版
		{
			point = Input.GetTouch(0).position;
			phase = Input.GetTouch(0).phase;
			
			if( m_PressTime==0 )
			{
				m_PressTime = Time.time;
			}
		}
		else if( Input.GetMouseButtonDown(0) )	// pc版
		{
			phase = TouchPhase.Began;
			point = Input.mousePosition;
			
			// ドラッグ(スクロール)が開始したら、時間計測開始。
			if( m_PressTime==0 ) {
				m_PressTime = Time.time;
			}
		}
		else if( Input.GetMouseButtonUp(0) ) {	// pc版
			phase = TouchPhase.Ended;
			point = Input.mousePosition;
		}
		else {
			// With the mouse, only the press and release frames get past this point. Frames where
			// the button is merely held return here and zero m_PressTime.
			m_PressTime = 0;
			return;
		}
		
		// Began records the start point, and only Ended updates the end point. Intermediate touch
		// moves are ignored, so only the net displacement counts.
		if( phase == TouchPhase.Began ) {
			m_StPos = point;
			m_EdPos = m_StPos;
		}
		if( phase == TouchPhase.Ended ) {
			m_EdPos = point;
		}
		var hitObj = Common.RaycastNearObject( p_UICamera, point, 1000.0f, "ListView", p_ScrollLayer.value );
		if( hitObj != null ) {
			obj = hitObj.GetComponent<BowlListObj>();
			if( obj!=null ) {
				if(obj.renderer.enabled && phase==TouchPhase.Ended) {
					// A release counts as a tap only when the net movement is under
					// p_TapMagnitude. For example, a start of (100,200) and an end of (110,215)
					// gives about 18, which is a tap.
					if( (m_EdPos - m_StPos).magnitude < p_TapMagnitude) {
						// 押されたアイテムに対してイベント要求
						m_PushIndex = obj.Index;
					}
				}
			}
		}
	}

	public override bool AddList(BowlListObj obj)
	{
		// Null is rejected, but duplicates are added again.
		if( obj == null )
			return false;
		m_List.Add( obj );
		return true;
	}
	
	public override bool ReleaseList(BowlListObj obj)
	{
		BowlListObj tmp = null;
		// Nothing happens for an object not in the list. A listed one is removed and its
		// GameObject destroyed.
		int index = m_List.IndexOf(obj);
		if( index < 0 ) {
			return false;
		}
		tmp = m_List[index];
		if( tmp != null ) {
			m_List.Remove(tmp);
			GameObject.Destroy( tmp.gameObject );
			tmp = null;
		}
		return true;
	}

	public override void ClearList()
	{
		foreach( BowlListObj itr in m_List ) {
			GameObject.Destroy( itr.gameObject );
		}
		m_List.Clear();
	}

	public int GetPushIndex() {
		return m_PushIndex;
	}

	/**
	 * マグニチュードで判定
	 */
	public bool CheckMagnitude(){
		// This uses the last stored positions, which may belong to an earlier gesture.
		return (m_EdPos - m_StPos).magnitude < p_TapMagnitude;
	}

	/**
	 * リスト全部更新
	 */
	public void UpdateListAll() {
		for( int i=0; i<m_List.Count; i++ ) {
			UpdateList( m_List[i] );
		}
	}
	
	/**
	 * リスト更新
	 */
	public void UpdateList(BowlListObj obj)
	{
		if( obj==null )
			return;

		Transform trans = null;
		// Each item owns three sprite children, numbered Index*3 through Index*3+2. For example,
		// Index 6 and i=2 renames "BowlTex2" to "BowlTexobj20" and shows sprite frame 20. After
		// the rename, the first lookup fails on later calls and the second one finds the child.
		for( int i=0; i<3; i++ ) {
			trans = transform.FindChild("clip/list/"+obj.name+"/BowlTex"+i);
			if( trans!=null) {
				trans.name = "BowlTex"+string.Format("obj{0:D2}", obj.Index * 3 + i);
			}

			trans = transform.FindChild("clip/list/"+obj.name+"/BowlTex"+string.Format("obj{0:D2}", obj.Index * 3 + i ));
			if( trans!=null) {
				exSprite sprite = trans.GetComponent<exSprite>();
				sprite.SetSprite( sprite.atlas , obj.Index * 3 + i, false );
			}
		}
	}
}
