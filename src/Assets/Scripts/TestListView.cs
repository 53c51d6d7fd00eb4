using UnityEngine;

public class TestListView : ListViewBase<TestListObj>
{
    public TestListObj p_TestListObj;

    /** リストまでのオフセット */
    public Vector2 p_ListOffset = Vector2.zero;
    /** リスト１のサイズ */
    public Vector2 p_ListSize = Vector2.zero;
    /** リストの空白 */
    public Vector3 p_ListBlank = Vector2.zero;

    int m_PushIndex = -1;

	// Use this for initialization
	void Start () {

        exCollisionHelper tmpch = null;
        Vector3 tmppos = Vector3.zero;

        int scrollElementW = (int)(p_ScrollWidth / (p_ListSize.x + p_ListBlank.x * 2.0f));
        int scrollElementH = (int)(p_ScrollHeight / (p_ListSize.y + p_ListBlank.y * 2.0f));


        for (int x = 0; x < scrollElementW; x++)
        {
            for (int y = 0; y < scrollElementH; y++)
            {
                TestListObj  newobj = (TestListObj)Instantiate(p_TestListObj);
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


                    newobj.g_Index = (x + (y * scrollElementW))+1;
                    newobj.SetText("" + newobj.g_Index);

                    //update collider
                    tmpch = newobj.GetComponent<exCollisionHelper>();
                    if (tmpch != null)
                    {
                        tmpch.UpdateCollider();
                    }



                    //リストに格納する
                    AddList(newobj);
                }
            }
        }

        //クリップサイズを設定する
        m_ClipObject.UpdateClipInfo();

        m_ClipObject.UpdateClipList();
	}


    public override void UpdateArticle()
    {
        TestListObj tmpobj = null;
        Vector3 tmppos = Vector3.zero;
        GameObject gameObj = null;

        m_PushIndex = -1;
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase != TouchPhase.Ended)
            {
                return;
            }
            tmppos = Input.GetTouch(0).position;
        }
        else
        {
            if (!Input.GetMouseButtonUp(0))
            {
                return;
            }
            tmppos = Input.mousePosition;
        }



        gameObj = Common.RaycastNearObject(p_UICamera, tmppos, 1000.0f, "ListView", p_ScrollLayer.value);
        if (gameObj != null)
        {
            tmpobj = gameObj.GetComponent<TestListObj>();
            if (tmpobj != null)
            {
                m_PushIndex = tmpobj.g_Index;
                Debug.Log("m_PushIndex " + m_PushIndex );

            }
        }
    }


    public override bool AddList(TestListObj obj)
    {
        if (obj == null)
        {
            return false;
        }
        m_List.Add(obj);

        return true;
    }


    public override bool ReleaseList(TestListObj obj)
    {


        TestListObj workobj = null;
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
        foreach (TestListObj workobj in m_List)
        {
            Destroy(workobj.gameObject);
        }
        m_List.Clear();
    }






    public int GetPushIndex()
    {
        return (m_PushIndex);
    }




}
