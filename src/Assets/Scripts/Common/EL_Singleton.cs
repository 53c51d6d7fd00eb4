/*
 * Each T has one static Instance, set in Awake. A later Awake of another T replaces it, then runs
 * Initialize.
 */
using UnityEngine;

/// <summary>
/// シーンに一つだけ置くコンポーネントの基底.
/// Awakeでインスタンスを登録し、Initializeを一度だけ呼ぶ.
/// </summary>
public class EL_Singleton<T> : MonoBehaviour where T : EL_Singleton<T>
{
	private static T m_Instance = null;

	public static T Instance { get { return m_Instance; } }

	void Awake()
	{
		m_Instance = (T)this;
		Initialize();
	}

	/// <summary>
	/// 初回一度だけ呼ばれる初期化
	/// </summary>
	protected virtual void Initialize()
	{
	}
}
