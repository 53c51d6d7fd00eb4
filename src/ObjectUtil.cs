/*
 * Null-tolerant helpers for GameObjects. They switch the active state of one object or of a whole
 * hierarchy, compare an object's name, and return its collider or rigidbody as a plain Component.
 */
using UnityEngine;

public static class ObjectUtil{
	//------------------------------------------------------------------------------------------
	//	オブジェクトのアクティブ状態をセットする
	//------------------------------------------------------------------------------------------
	public static void	SetActive( GameObject iObj , bool iState )
	{
		// A null object is ignored instead of throwing, so callers can pass optional references
		// directly.
		if( iObj == null ){ return; }
		iObj.SetActive( iState );
	}
	//------------------------------------------------------------------------------------------
	//	オブジェクトのアクティブ状態をセットする
	//------------------------------------------------------------------------------------------
	public static void	SetActiveAll( GameObject iObj , bool iState ,bool andParent )
	{
		// With andParent false, iObj itself is left as it is and only its descendants change. Each
		// recursive call passes true, so every level below is set; for example, root A with child
		// B and grandchild C leaves A unchanged and sets B and C.
		if( andParent == true){
			SetActive( iObj , iState );
		}
		foreach( Transform child in iObj.transform ){
			SetActiveAll( child.gameObject , iState , true);
		}
	}
	//------------------------------------------------------------------------------------------
	//	オブジェクトの名前が引数の名前と等しいのかを比較する
	//------------------------------------------------------------------------------------------
	public static bool	EqualsName( GameObject iObj , string iName )
	{
		// A null object never matches any name. Otherwise string.Equals does an ordinal,
		// case-sensitive comparison.
		if( iObj == null ){ return false; }
		
		return iObj.name.Equals( iName );
	}
	//------------------------------------------------------------------------------------------
	//	コリジョンのセットを取得する
	//------------------------------------------------------------------------------------------
	public static Component	GetComponentCollider( GameObject iObj )
	{
		// Yields null when the object has no collider attached.
		if( iObj.collider == null ){ return null; }
		return iObj.collider;
	}
	//------------------------------------------------------------------------------------------
	//	Rigidbodyのセットを取得する
	//------------------------------------------------------------------------------------------
	public static Component	GetComponentRigidbody( GameObject iObj )
	{
		if( iObj.rigidbody == null ){ return null; }
		return iObj.rigidbody;	}
	
}
