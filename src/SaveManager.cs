/*
 * Static helpers that read and write game settings and progress in `PlayerPrefs`. Each load
 * returns a default when its key is absent: an empty stage file, stage number 0, the `Bouken`
 * costume, tutorial not played, volume 1, an empty `StagePlayRecord`, or 0 coins. Stage records
 * are stored as JSON strings under a key per stage number. Coin additions are clamped to
 * `CoinDisplay.MaxValue`.
 */
using MiniJSON;
using UnityEngine;

public class SaveManager
{
	/// <summary>
	/// These strings are the stored keys. Renaming one makes previously saved values unreachable.
	/// </summary>
	private static readonly string SAVE_KEY_SELECTED_STAGE = "selected_stage";
	private static readonly string SAVE_KEY_SELECTED_STAGE_NUMBER = "selected_stage_number";
	private static readonly string SAVE_KEY_CURRENT_COSTUME = "current_costume";
	private static readonly string SAVE_KEY_PLAYED_TUTORIAL_IN_WORLD = "played_tutorial_in_world";
	private static readonly string SAVE_KEY_SOUND_VOLUME_BGM = "sound_volume_bgm";
	private static readonly string SAVE_KEY_SOUND_VOLUME_SE = "sound_volume_se";
	private static readonly string SAVE_KEY_SOUND_VOLUME_VOICE = "sound_volume_voice";
	private static readonly string SAVE_KEY_STAGE_RECORD = "stage_record";
	private static readonly string SAVE_KEY_COIN_COUNT = "coin_count";

	public static void saveSelectedStage(string stageFile)
	{
		PlayerPrefs.SetString(SAVE_KEY_SELECTED_STAGE, stageFile);
	}

	public static string loadSelectedStage()
	{
		string stageFile = string.Empty;
		if (PlayerPrefs.HasKey(SAVE_KEY_SELECTED_STAGE))
		{
			stageFile = PlayerPrefs.GetString(SAVE_KEY_SELECTED_STAGE);
		}
		return stageFile;
	}

	public static void saveSelectedStageNumber(int stageNumber)
	{
		PlayerPrefs.SetInt(SAVE_KEY_SELECTED_STAGE_NUMBER, stageNumber);
	}

	public static int loadSelectedStageNumber()
	{
		int stageNumber = 0;
		if (PlayerPrefs.HasKey(SAVE_KEY_SELECTED_STAGE_NUMBER))
		{
			stageNumber = PlayerPrefs.GetInt(SAVE_KEY_SELECTED_STAGE_NUMBER);
		}
		return stageNumber;
	}

	public static KohaneModelSwitcher.Costume loadCurrentCostume()
	{
		KohaneModelSwitcher.Costume costume = KohaneModelSwitcher.Costume.Bouken;
		if (PlayerPrefs.HasKey(SAVE_KEY_CURRENT_COSTUME))
		{
			// The costume is stored as the enum's integer value, so reordering `Costume` members
			// changes what old saves map to.
			costume = (KohaneModelSwitcher.Costume)PlayerPrefs.GetInt(SAVE_KEY_CURRENT_COSTUME);
		}
		return costume;
	}

	public static void saveCurrentCostume(KohaneModelSwitcher.Costume costume)
	{
		PlayerPrefs.SetInt(SAVE_KEY_CURRENT_COSTUME, (int)costume);
	}

	public static bool loadPlayedTutorialInWorld()
	{
		bool played = false;
		string key = SAVE_KEY_PLAYED_TUTORIAL_IN_WORLD;
		if (PlayerPrefs.HasKey(key))
		{
			// Any nonzero stored int counts as played. The save method always writes 1.
			played = PlayerPrefs.GetInt(key) != 0;
		}
		return played;
	}

	public static void savePlayedTutorialInWorld()
	{
		PlayerPrefs.SetInt(SAVE_KEY_PLAYED_TUTORIAL_IN_WORLD, 1);
	}

	public static void saveSoundVolumeBgm(float volume)
	{
		PlayerPrefs.SetFloat(SAVE_KEY_SOUND_VOLUME_BGM, volume);
	}

	public static float loadSoundVolumeBgm()
	{
		// A volume defaults to full (1) until a value has been saved. The SE and voice loads
		// follow the same rule.
		float volume = 1f;
		string key = SAVE_KEY_SOUND_VOLUME_BGM;
		if (PlayerPrefs.HasKey(key))
		{
			volume = PlayerPrefs.GetFloat(key);
		}
		return volume;
	}

	public static void saveSoundVolumeSe(float volume)
	{
		PlayerPrefs.SetFloat(SAVE_KEY_SOUND_VOLUME_SE, volume);
	}

	public static float loadSoundVolumeSe()
	{
		float volume = 1f;
		string key = SAVE_KEY_SOUND_VOLUME_SE;
		if (PlayerPrefs.HasKey(key))
		{
			volume = PlayerPrefs.GetFloat(key);
		}
		return volume;
	}

	public static void saveSoundVolumeVoice(float volume)
	{
		PlayerPrefs.SetFloat(SAVE_KEY_SOUND_VOLUME_VOICE, volume);
	}

	public static float loadSoundVolumeVoice()
	{
		float volume = 1f;
		string key = SAVE_KEY_SOUND_VOLUME_VOICE;
		if (PlayerPrefs.HasKey(key))
		{
			volume = PlayerPrefs.GetFloat(key);
		}
		return volume;
	}

	public static void saveStageRecord(int number, StagePlayRecord spr)
	{
		// Builds a key such as "stage_record[3]" and stores the record's dictionary as a MiniJSON
		// string.
		PlayerPrefs.SetString(SAVE_KEY_STAGE_RECORD + "[" + number + "]", Json.Serialize(spr.toSaveDataDictionary()));
	}

	public static StagePlayRecord loadStageRecord(int number)
	{
		// With no saved entry, the result is a fresh record with zero fields and rank `None`.
		StagePlayRecord record = new StagePlayRecord();
		string key = SAVE_KEY_STAGE_RECORD + "[" + number + "]";
		if (PlayerPrefs.HasKey(key))
		{
			record = StagePlayRecord.fromSaveDataString(PlayerPrefs.GetString(key));
		}
		return record;
	}

	public static void saveCoinCount(int count)
	{
		PlayerPrefs.SetInt(SAVE_KEY_COIN_COUNT, count);
	}

	public static int loadCoinCount()
	{
		int count = 0;
		string key = SAVE_KEY_COIN_COUNT;
		if (PlayerPrefs.HasKey(key))
		{
			count = PlayerPrefs.GetInt(key);
		}
		return count;
	}

	public static void addCoinCount(int addCoin)
	{
		int count = loadCoinCount();
		// The check uses subtraction so the sum cannot overflow. For example, 9999000 plus 5000
		// saves 9999999.
		if (addCoin > CoinDisplay.MaxValue - count)
		{
			count = CoinDisplay.MaxValue;
		}
		else
		{
			count += addCoin;
		}
		saveCoinCount(count);
	}
}
