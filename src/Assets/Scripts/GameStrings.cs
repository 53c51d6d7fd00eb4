/*
 * The table is loaded on the first lookup and kept in a static field from then on.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 表示文字列: Resources/GameStrings.txt (1行に キー TAB 英語 TAB 日本語、"\n" は改行) から
/// Property.LanguageIndex の言語で引く. 0:英語 1:日本語、それ以外と訳の無い言語は英語.
/// </summary>
public static class GameStrings {
	static Dictionary<string, string[]> m_Table;

	public static string GetString(string key) {
		if (m_Table == null) {
			m_Table = new Dictionary<string, string[]>();
			TextAsset asset = (TextAsset)Resources.Load("GameStrings", typeof(TextAsset));
			foreach (string line in asset.text.Split('\n')) {
				string[] cols = line.TrimEnd('\r').Replace("\\n", "\n").Split('\t');
				if (cols.Length > 1) {
					// A line with no tab is skipped, and a duplicate key keeps its last line.
					m_Table[cols[0]] = cols;
				}
			}
		}
		string[] texts;
		if (!m_Table.TryGetValue(key, out texts)) {
			Debug.LogWarning("GameStrings: no text for " + key);
			// An unknown key is shown as the key itself, after a warning.
			return key;
		}
		return (Property.LanguageIndex == 1 && texts.Length > 2) ? texts[2] : texts[1];
	}
}
