using UnityEngine;

public static class Util
{
	/// <summary>
	/// デバッグログ (Property.logging の時だけ出す)
	/// </summary>
	public static void Log(string message)
	{
		if (Property.logging)
		{
			Debug.Log(message);
		}
	}
}
