using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// ステージのゴール時に取得できる記録データのクラス
/// </summary>
public class StagePlayRecord {

	public enum Rank {
		None,
		D,
		C,
		B,
		A,
		S
	}

	/// <summary>
	/// クリア時のタイム(小数点以下第1位まで有効)
	/// </summary>
	public float time;
	
	/// <summary>
	/// 総合得点。以下、タイムを除いた各項目の合計値。
	/// </summary>
	public int totalScore;
	
	/// <summary>
	/// 到達時のコンボ数
	/// </summary>
	public int combo;
	
	/// <summary>
	/// クリア時の残機数
	/// </summary>
	public int life;
	
	/// <summary>
	/// クリアしたステージ基準のランク
	/// </summary>
	public Rank rank;
	
	/// <summary>
	/// Rank enum を String に変換します
	/// </summary>
	/// <param name="rank"></param>
	/// <returns></returns>
	public static string Rank2String (Rank rank)
	{
		string result = string.Empty;
		switch (rank)
		{
		case Rank.S:
			result = "S";
			break;
		case Rank.A:
			result = "A";
			break;
		case Rank.B:
			result = "B";
			break;
		case Rank.C:
			result = "C";
			break;
		case Rank.D:
			result = "D";
			break;
		default:
			result = string.Empty;
			break;
		}

		return result;
	}
	
	/// <summary>
	/// 文字列を Rank enum に変換します
	/// </summary>
	/// <param name="rank"></param>
	/// <returns></returns>
	public static Rank String2Rank (string rank)
	{
		Rank result = Rank.None;
		switch (rank)
		{
		case "S":
			result = Rank.S;
			break;
		case "A":
			result = Rank.A;
			break;
		case "B":
			result = Rank.B;
			break;
		case "C":
			result = Rank.C;
			break;
		case "D":
			result = Rank.D;
			break;
		default:
			result = Rank.None;
			break;
		}

		return result;
	}
	
	/// <summary>
	/// To Save Data.
	/// </summary>
	/// <returns></returns>
	public Dictionary<string, object> toSaveDataDictionary()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
	
		dict["time"] = time;
		dict["totalScore"] = totalScore;
		dict["combo"] = combo;
		dict["rank"] = rank;
		dict["life"] = life;

		return dict;
	}

	/// <summary>
	/// From Save Data.
	/// </summary>
	/// <returns></returns>
	public static StagePlayRecord fromSaveDataString(string saveDataString)
	{
		StagePlayRecord result = new StagePlayRecord();

		Dictionary<string, object> dict = (Dictionary<string, object>)Json.Deserialize(saveDataString);

		if (dict.ContainsKey("time"))      result.time = System.Convert.ToSingle(dict["time"]);
		if (dict.ContainsKey("totalScore")) result.totalScore = (int)((long)dict["totalScore"]);
		if (dict.ContainsKey("combo"))     result.combo = (int)((long)dict["combo"]);
		if (dict.ContainsKey("life"))      result.life = (int)((long)dict["life"]);
		if (dict.ContainsKey("rank"))      result.rank = String2Rank((string)dict["rank"]);
		
		return result;
	}
}
