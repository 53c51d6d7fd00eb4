/*
 * Fetches the daily ranking and posts the player's point, each in a coroutine that makes one
 * request and acts only when it gets no error. GetData first blanks the board, then parses the
 * reply into rows. It takes the first row as the player's own and hands the rest to Show, which
 * fills the top-three slots and a window of slots around the player's rank. PostPoint first gives
 * a new player a generated name, then reports success to GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// デイリーランキング: ランキングサーバ(Property.ApiUrl)とのやりとりと GUIRanking への表示.
/// 送信: POST ApiUrl + "ranking"、本文(x-www-form-urlencoded) app_id, ranking_id, name, point. 受け付けたら 200 "OK".
/// 取得: GET ApiUrl + "ranking?app_id=&ranking_id=&type=&term=&limit=&name=".
///   答え(text/plain)は1行に "順位 TAB 名前 TAB ポイント": 1行目は name 自身(その期間に送信が無ければ "0 TAB TAB 0")、
///   続けて1位から limit 位まで. type HIGHSCORE は期間中(DAILY: 今日)の各名前の最高値、INCREMENT は合計で並べる.
/// 失敗(通信エラー、200 以外)は表示も成功処理もしない.
/// </summary>
public class RankingController : EL_Singleton<RankingController> {
	public GUIRanking Ranking;		//	表示先

	class Row {
		public int Rank;
		public string Name;
		public string Point;
	}

	public void getDataDaily(){
		StartCoroutine(GetData(Property.RANKING_TERM_DAILY));
	}

	public void postRanking(){
		StartCoroutine(PostPoint());
	}

	IEnumerator GetData(int term){
		// Blanking the board before the request means a failed or empty reply leaves it empty
		// rather than showing old rows.
		Show(null, null);
		string url = Property.ApiUrl + "ranking?app_id=" + Property.APP_ID + "&ranking_id=" + Property.RANKING_ID_NORMAL
			+ "&type=" + Property.RANKING_TYPE_HIGHSCORE + "&term=" + term + "&limit=" + Property.RANKING_MAX_LIMIT
			+ "&name=" + WWW.EscapeURL(Data.GetUserName());
		WWW www = new WWW(url);
		yield return www;
		if(!string.IsNullOrEmpty(www.error)){
			Debug.LogWarning("Ranking: " + www.error);
			yield break;
		}
		List<Row> rows = new List<Row>();
		foreach(string line in www.text.Split('\n')){
			string[] cols = line.Split('\t');
			// Lines with fewer than three tab-separated columns, such as the empty piece after a
			// trailing newline, are skipped.
			if(cols.Length >= 3){
				rows.Add(new Row { Rank = int.Parse(cols[0]), Name = cols[1], Point = cols[2] });
			}
		}
		if(rows.Count == 0){
			yield break;
		}
		Row own = rows[0];
		rows.RemoveAt(0);
		Show(rows, own);
	}

	/// <summary>
	/// 上位3名と、自分を中心にした前後の順位を出す(rows が null なら全て消す)
	/// </summary>
	void Show(List<Row> rows, Row own){
		for(int i = 0; i < Ranking.TopThree.Length; i++){
			Row row = (rows != null && i < rows.Count) ? rows[i] : null;
			Ranking.TopThree[i].SetText((i + 1).ToString(), row == null ? string.Empty : row.Name, row == null ? string.Empty : row.Point);
		}
		// With five around-rank slots and an own rank of 7, first = max(1, 7 - 5/2) = 5, so the
		// slots show ranks 5 to 9. Near the top the start is held at 1.
		int first = (own == null) ? 0 : Mathf.Max(1, own.Rank - Ranking.AroundRank.Length / 2);
		for(int i = 0; i < Ranking.AroundRank.Length; i++){
			Row row = null;
			// An own rank of 0 means no point was sent in the period, so every around-rank slot
			// stays blank.
			if(own != null && own.Rank > 0){
				// Rank n is rows[n-1] because the own row was removed from the front. The own rank
				// is taken from the own row itself, and ranks past the end of the list give a
				// blank slot.
				row = (first + i == own.Rank) ? own : (first + i <= rows.Count ? rows[first + i - 1] : null);
			}
			if(row == null){
				Ranking.AroundRank[i].SetText(string.Empty, string.Empty, string.Empty);
			}else{
				Ranking.AroundRank[i].SetText(row.Rank.ToString(), row.Name, row.Point);
			}
		}
	}

	IEnumerator PostPoint(){
		string name = Data.GetUserName();
		if(name == string.Empty){
			//	初めての送信: 名前を付けて保存する
			name = "Player" + Random.Range(10000, 100000);
			// Saving the name keeps later posts and fetches under the same name.
			PlayerState.SetUserName(name);
		}
		string form = "app_id=" + Property.APP_ID + "&ranking_id=" + Property.RANKING_ID_NORMAL
			+ "&name=" + WWW.EscapeURL(name) + "&point=" + Data.GetRankingPoint();
		WWW www = new WWW(Property.ApiUrl + "ranking", System.Text.Encoding.UTF8.GetBytes(form));
		yield return www;
		if(!string.IsNullOrEmpty(www.error)){
			Debug.LogWarning("Ranking post: " + www.error);
			yield break;
		}
		GameManager.Instance.SuccessPostRanking();
	}
}
