/*
 * Keeps persistent game state in PlayerPrefs: each public field whose name starts with mSG is
 * found by reflection and stored under its name minus that prefix. LoadGame copies stored keys
 * into their fields and leaves the defaults for missing ones. SaveGame first refreshes the fields
 * from the other game singletons, then writes them all and flushes. Other managers parse the
 * loaded strings afterwards, as TrophyManager.Init does with mSGTrophy, so LoadGame has to run
 * before them.
 */
using System;
using System.Reflection;
using GFramework;
using TapOrcUtility;
using UnityEngine;

public class SaveGameManager : Singleton<SaveGameManager> {
	public int mSGOnGuardianShield;
	public string mSGEndGuardianShieldTime = "";
	public string mSGFreePeak = "";
	public string mSGDungeonBossHP = "";
	public string mSGGameVersion = "";
	public string mSGDungeonTime = "";
	public string mSGDoubleFairyTime = "";
	public string mSGTotalGold = "";
	public string mSGBaseDmg = "";
	public int mSGAutoTapLvl;
	public int mSGDungeonDay;
	public int mSGHighestLevel;
	public int mSGTotalRelic;
	public int mSGMCLevel = 1;
	public int mSGCurrentPetID = -1;
	public long mSGTotalHit;
	public long mSGTotalEnemyKilled;
	public long mSGTotalBossKilled;
	public long mSGTotalCritHit;
	public long mSGTotalTreasureOpened;
	public bool mSGDoneTutorial = true;
	public int mSGMap = 1;
	public int mSGNumPrestige;
	public string mSGGold = "";
	public int mSGDiamond;
	public int mSGRelic;
	public int mSGCandy;
	public string mSGHero = "";
	public string mSGMCSkill = "";
	public string mSGTrophy = "";
	public string mSGDailyMission = "";

	// Each mSG field is one PlayerPrefs key, its name without "mSG"; bools as 0/1, longs as strings.
	FieldInfo[] Fields() {
		return Array.FindAll(GetType().GetFields(), f => f.Name.StartsWith("mSG"));
	}

	public void LoadGame() {
		foreach (FieldInfo f in Fields()) {
			string key = f.Name.Substring(3);
			if (!PlayerPrefs.HasKey(key)) {
				continue;
			}
			if (f.FieldType == typeof(int)) {
				f.SetValue(this, PlayerPrefs.GetInt(key));
			} else if (f.FieldType == typeof(bool)) {
				f.SetValue(this, PlayerPrefs.GetInt(key) != 0);
			} else {
				// Longs and strings come back from their stored string through Convert.ChangeType,
				// so "42" becomes 42L; a string that does not parse as the field's type throws and
				// ends the load.
				f.SetValue(this, Convert.ChangeType(PlayerPrefs.GetString(key), f.FieldType));
			}
		}
	}

	// Shown numbers are kept as shown, rounded: the save reads back whole numbers only.
	static string Round(TapOrcNumber n) {
		// Adding 5 to ten times the value and cutting the last character rounds half up when
		// ToSaveString gives plain digits: 12.5 gives "130", saved as "13"; a one-character
		// result, as 0.3 giving "8", saves as "0".
		string s = (n * 10 + 5).ToSaveString();
		return s.Length > 1 ? s.Substring(0, s.Length - 1) : "0";
	}

	public void SaveGame() {
		GameParameter p = GameParameter.instance;
		MainCharacter mc = MainCharacter.instance;
		GoldManager g = GoldManager.instance;
		DiamondSkillManager d = DiamondSkillManager.instance;
		DungeonManager dm = DungeonManager.instance;
		// Every mSG field but mSGDoneTutorial is refreshed here, so that one keeps whatever
		// LoadGame or its initializer set.
		mSGMap = Gameplay.instance.Map;
		mSGNumPrestige = Gameplay.instance.NumPrestige;
		mSGGameVersion = Gameplay.sGameVersion;
		mSGTotalGold = p.mTotalGold.ToSaveString();
		mSGTotalHit = p.mTotalHit;
		mSGTotalEnemyKilled = p.mTotalEnemyKilled;
		mSGTotalBossKilled = p.mTotalBossKilled;
		mSGTotalCritHit = p.mTotalCritHit;
		mSGTotalTreasureOpened = p.mTotalTreasureOpened;
		mSGHighestLevel = p.mHighestLevel;
		mSGTotalRelic = p.mTotalRelic;
		mSGMCLevel = mc.MCLevel;
		mSGBaseDmg = Round(mc.MCBaseDamage);
		mSGCurrentPetID = mc.mCurrentPetID;
		mSGGold = Round(g.CurrentGold);
		mSGDiamond = g.CurrentDiamond;
		mSGRelic = g.CurrentRelic;
		mSGCandy = g.CurrentCandy;
		mSGOnGuardianShield = d.mOnGuardianShield ? 1 : 0;
		mSGEndGuardianShieldTime = d.mEndGuardianShieldTime.ToString("o");
		mSGFreePeak = d.GetFreePeakSave();
		mSGAutoTapLvl = d.mAutoTapLvl;
		mSGDungeonDay = dm.mCurrentDay;
		mSGDungeonTime = dm.mDungeonTime.ToString("o");
		mSGDungeonBossHP = dm.mDungeonBossHP.ToSaveString();
		mSGDoubleFairyTime = FairyManager.instance.mDoubleFairyTime.ToString("o");
		mSGHero = HeroManager.instance.GetHeroSave();
		mSGMCSkill = MCSkillManager.instance.GetMCSkillSave();
		mSGTrophy = TrophyManager.instance.GetTrophySave();
		mSGDailyMission = PopupManager.instance.popUpDailyMissionManager.GetDailyMissionSave();

		foreach (FieldInfo f in Fields()) {
			string key = f.Name.Substring(3);
			object v = f.GetValue(this);
			// Ints use SetInt to match LoadGame's GetInt; longs and strings both go through
			// ToString and SetString.
			if (v is int) {
				PlayerPrefs.SetInt(key, (int)v);
			} else if (v is bool) {
				PlayerPrefs.SetInt(key, (bool)v ? 1 : 0);
			} else {
				PlayerPrefs.SetString(key, v.ToString());
			}
		}
		// Flushes to disk now instead of only at a normal quit.
		PlayerPrefs.Save();
	}
}
