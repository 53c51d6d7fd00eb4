using UnityEngine;

public class ZombieListView : ListViewBase<ZombieListObj>
{
    public ZombieListObj p_ZombieListObj;

	private float		 m_PressTime;		// 押した時間
	private Vector3		 m_StPos;			// 押したstart地点
	private Vector3		 m_EdPos;			// 離したend地点
	private int TexIndex;

	private int		     m_ZombieIndex;	// BoardZ0のindex counter

    /** リストまでのオフセット */
    public Vector2 p_ListOffset = Vector2.zero;
    /** リスト１のサイズ */
    public Vector2 p_ListSize = Vector2.zero;
    /** リストの空白 */
    public Vector3 p_ListBlank = Vector2.zero;

	public Vector2 p_ScrollElem = Vector2.zero;						// 3*3
	public float p_TapMagnitude = 30;	// 30pix

	public int p_ZombieListCount = 30;		// ゾンビ数をいれてみる(テクスチャ内の有効数)


    int m_PushIndex = -1;

	// Use this for initialization
	void Start () {
		m_ZombieIndex = -1;

		m_PressTime = 0.0f;
		m_StPos = Vector3.zero;
		m_EdPos = Vector3.zero;

        exCollisionHelper tmpch = null;
        Vector3 tmppos = Vector3.zero;

        int scrollElementW = (int)(p_ScrollElem.x);
        int scrollElementH = (int)(p_ScrollElem.y);
		int i = 0;

		ZombieListObj newobj = null;

        for (int y = 0; y < scrollElementH; y++)
        {
            for (int x = 0; x < scrollElementW; x++)
            {
				if( p_ZombieListObj == null ) {
					Debug.Log("ListObj is Null !");
					break;
				}

				i++;
				if( i > p_ZombieListCount ) {
					newobj = null;
					break;
				}

				newobj = (ZombieListObj)Instantiate(p_ZombieListObj);
                if (newobj != null)
                {
                    tmppos.x = p_ListOffset.x;
                    tmppos.y = -p_ListOffset.y;
                    tmppos += p_ListBlank;
                    tmppos.x += (p_ListSize.x * x) + (x * p_ListBlank.x * 2.0f);
                    tmppos.y -= (p_ListSize.y * y) + (y * p_ListBlank.y * 2.0f);
                    tmppos.z = -2;

                    if (p_ScrollDir == (int)SCROLL_DIR.VERTICAL)
                    {		// 縦方向だけ

                    }

                    if (p_ScrollDir == (int)SCROLL_DIR.ALL)
                    {	// 縦横

                    }

                    if (p_ScrollDir == (int)SCROLL_DIR.HORIZON)
                    {		// 横方向だけ

                    }

                    //親の設定
                    newobj.transform.parent = m_ListObject;
                    //FixedPoint設置
                    newobj.transform.localPosition = tmppos;
                    newobj.name = string.Format("obj{0:D2}", x + (y * scrollElementW));

					// ゾンビのIndexを設定(objIndexを０からにしている）
                    newobj.Index = (x + (y * scrollElementW));

					// ゾンビ全てに共通なパーツがある場合は、ここで初期化
					if( m_ZombieIndex == -1 ) {
						Transform	tmptr = null;
						tmptr = transform.FindChild("clip/list/obj00/ZombieTex");
						exSprite spr = tmptr.GetComponent<exSprite>();
						m_ZombieIndex = spr.index;
					}

					// update collider
                    tmpch = newobj.GetComponent<exCollisionHelper>();
                    if (tmpch != null)
                    {
                        tmpch.UpdateCollider();
                    }

					//リストに追加する
                    AddList(newobj);

					// update list the Texture
					UpdateList(newobj);
                }
            }
        }

        //クリップサイズを設定する
        m_ClipObject.UpdateClipInfo();

        m_ClipObject.UpdateClipList();
    }


    public override void UpdateArticle()
    {
		ZombieListObj	tmpobj = null;
        Vector3 tmppos = Vector3.zero;
		TouchPhase tp = TouchPhase.Stationary;

		m_PushIndex = -1;
        if (Input.touchCount > 0)
        {
            tmppos = Input.GetTouch(0).position;
            tp = Input.GetTouch(0).phase;
			if( m_PressTime == 0.0f ) {
				m_PressTime = Time.time;
			}
        }
        else 
		{
			if (Input.GetMouseButtonDown(0))
			{
				tp = TouchPhase.Began;
				tmppos = Input.mousePosition;

				if( m_PressTime == 0.0f ) {
					m_PressTime = Time.time;
				}
			}
			else
			{
				if (Input.GetMouseButtonUp(0))
				{
					tp = TouchPhase.Ended;
					tmppos = Input.mousePosition;
				}
				else
				{
					m_PressTime = 0.0f;
					return;
				}
			}
		}

		if( tp == TouchPhase.Began ) {
			m_StPos = tmppos;
			m_EdPos = m_StPos;
		}

		if( tp == TouchPhase.Ended ) {
			m_EdPos = tmppos;
		}

        GameObject gameObj = Common.RaycastNearObject(p_UICamera, 
																		tmppos, 
																		1000.0f, 
																		"ListView", 
																		p_ScrollLayer.value);
        if (gameObj != null)
        {
            tmpobj = gameObj.GetComponent<ZombieListObj>();
            if (tmpobj != null && tmpobj.renderer.enabled )
            {
				if( tp == TouchPhase.Ended ) {
					if( (m_EdPos - m_StPos).magnitude < p_TapMagnitude )
				    {
						m_PushIndex = tmpobj.Index;
					}
                }
            }
        }
    }
    
    
    public override bool AddList(ZombieListObj obj)
    {
        if (obj == null)
        {
            return false;
        }
        m_List.Add(obj);

        return true;
    }

    public override bool ReleaseList(ZombieListObj obj)
    {
        ZombieListObj workobj = null;
        int index = m_List.IndexOf(obj);
        if (index < 0)
        {
            return false;
        }

        workobj = m_List[index];

        if (workobj != null)
        {
            m_List.Remove(workobj);
            Destroy(workobj.gameObject);
            workobj = null;
        }

        return true;
    }

    public override void ClearList()
    {
        foreach (ZombieListObj workobj in m_List)
        {
            Destroy(workobj.gameObject);
        }
        m_List.Clear();
    }






    public int GetPushIndex()
    {
        return (m_PushIndex);
    }
    
    public bool CheckMagnitude()
    {
        return ( (m_EdPos - m_StPos).magnitude < p_TapMagnitude );
    }
    
    /// <summary>
    /// リスト全部のテクスチャを更新 
    /// </summary>
    public void UpdateListAll()
    {
	    int i;
	    
	    for(i=0; i<m_List.Count; i++)
		{
			UpdateList( m_List[i] );
		}
    }
    
    /// <summary>
    /// 個々のリストテクスチャの更新
    /// </summary>
    public void UpdateList(ZombieListObj obj)
    {
        if (obj == null)
        {
            return;
        }
        
		Transform	tmptr = null;
		tmptr = transform.FindChild("clip/list/"+obj.name+"/ZombieTex");
		
		if( tmptr != null ) {
			exSprite spr = tmptr.GetComponent<exSprite>();
			spr.SetSprite( spr.atlas, obj.Index );
		}
    }
}
