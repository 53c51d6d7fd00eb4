/*
 * Keeps the counts of two item kinds in a static array that mirrors the Data store. Every read or
 * change reloads the counts from Data first, applies the change, and writes the array back at
 * once, so the store stays the source of truth.
 */
using UnityEngine;

public static class ItemState
{
	static int[] m_itemCount = null;

	/// <summary>
	/// Creates the two-slot array on first use, then overwrites every slot with the stored count.
	/// </summary>
	public static void Load()
    {
		if (m_itemCount == null)
        {
			m_itemCount = new int[2];
		}

		for (int i = 0; i < m_itemCount.Length; i++)
        {
            m_itemCount[i] = Data.GetItemCount(i);
		}
	}

	/// <summary>
	/// Returns without writing until Load has created the array.
	/// </summary>
	public static void Save()
    {
		if (m_itemCount == null)
        {
			return;
		}

		for (int i = 0; i < m_itemCount.Length; i++)
        {
			Data.SetItemCount(i, m_itemCount[i]);
		}
	}

    public static bool UseItem(int id)
    {
        Load();     // the save may have gained items since the boot (store purchases, rewards)
        if (m_itemCount[id] <= 0)
        {
            Util.Log("Item:" + id + " -> None!");
            return false;
        }

        // Id 0 raises the guard and requests NO_GUTTER, and id 1 requests REBUILD_ST. The count is
        // decremented only after the state change has been requested.
        switch (id) 
        {
        case 0:
            GameManager.Instance.StageMan.GuardUp();
            GameManager.SetNextGameState(GAME_STATE.NO_GUTTER);
            break;
        case 1:
            GameManager.SetNextGameState(GAME_STATE.REBUILD_ST);
            break;
        }

        m_itemCount[id]--;
        Save();

        return true;
    }

    /// <summary>
    /// A negative val subtracts items, and the result is clamped at zero. For example, a count of 1
    /// with val -3 becomes 0, not -2.
    /// </summary>
    public static void AddItemCount(int id, int val)
    {
        Load();
        m_itemCount[id] += val;
        if (m_itemCount[id] < 0)
        {
            m_itemCount[id] = 0;
        }

        Save();
    }
}
