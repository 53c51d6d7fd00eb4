/*
 * Spawns one copy of a prefab as a child of this object on Awake, places it with either override
 * values or the prefab's own local transform, and can give it this object's tag and layer.
 * GetObject hands out that copy afterwards.
 */
using UnityEngine;

public class ObjectLinker : MonoBehaviour
{
	public Transform Object;		//	生成されるオブジェクト
	public bool RemoveClone;		//	オブジェクト名からCloneをはずす
	
	public enum Option{
		NONE,
		COPY,							//	自分のオブジェクトと同じにする
		COPY_RECURSIVE,				//	自分のオブジェクト以下の子供も同じにする
	};
	
	public Option TagOption;		//	Tagの設定
	public Option LayerOption;	//	Layerの設定
	
	public bool OverridePosition;		//	座標を書き換えるか
	public Vector3 Position;
	
	public bool OverrideRotation;		//	回転を書き換えるか
	public Vector3 Rotation;

	public bool OverrideScale;			// 拡縮を書き換えるか
	public Vector3 Scale;
	Transform m_Object;
	
	void Awake()
	{
		m_Object = null;
		if(Object == null){
			return;
		}
		
		Transform obj = (Transform)Instantiate(Object);
		// Parenting comes before the local values are set, so they are measured from this object;
		// when no override is set, the prefab's own local value is used.
		obj.parent = transform;
		obj.localPosition = OverridePosition ? Position : Object.localPosition;
		obj.localRotation = OverrideRotation ? Quaternion.Euler(Rotation) : Object.localRotation;
		obj.localScale = OverrideScale ? Scale : Object.localScale;
		
		if(RemoveClone) obj.name = Object.name;
		
		string tag_name = gameObject.tag;
		int layer_number = gameObject.layer;
		// The array includes obj itself, so COPY_RECURSIVE also covers the root; inactive
		// descendants are left out.
		Transform[] childs = obj.GetComponentsInChildren<Transform>();
		
		if(TagOption == Option.COPY || TagOption == Option.COPY_RECURSIVE){
			obj.gameObject.tag = tag_name;
		}
		
		if(LayerOption == Option.COPY || LayerOption == Option.COPY_RECURSIVE){
			obj.gameObject.layer = layer_number;
		}
		
		if(childs != null){
			for (int i = 0 ; i < childs.Length ; ++i){
				if(TagOption == Option.COPY_RECURSIVE){
					childs[i].gameObject.tag = tag_name;
				}
				if(LayerOption == Option.COPY_RECURSIVE){
					childs[i].gameObject.layer = layer_number;
				}
			}
		}
		
		m_Object = obj;
	}  
	/// <summary>
	/// Returns null when Object is unset or before Awake has run.
	/// </summary>
	public Transform GetObject()
	{
		return m_Object;
	}
}
