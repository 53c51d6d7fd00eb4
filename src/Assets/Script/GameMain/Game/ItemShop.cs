using UnityEngine;

public static class ItemShop
{
	/// <summary>
	/// 自分の招待コードで特典(ボール3番×10)がもらえる回数の上限
	/// </summary>
	public static int INVITE_OWN_MAX = 5;

	/// <summary>
	/// 招待特典の残り回数
	/// </summary>
	public static int GetLastInviteOwnCount()
	{
		// Floored at 0, so an owned count above the maximum still yields 0.
		return Mathf.Max(0, INVITE_OWN_MAX - Data.GetInviteOwnCount());
	}
}
