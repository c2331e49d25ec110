/*
 * Runs a five-day dungeon cycle in which one dungeon boss a day can be fought for the reward the
 * dungeon config lists for mCurrentDay. Init restores the day, saved boss HP and next opening
 * time, rolls that time forward, shows or hides the dungeon button and wires the info popup.
 * EnemyController calls InitAndShowPopupReward when the dungeon boss dies. GetReward then grants
 * the prize, advances the day, moves the next opening a day later and forces a save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TapOrcUtility;

public class DungeonManager : GFramework.Singleton<DungeonManager>
{
	public static int DUNGEON_NUM_DAY = 5;
	public int mCurrentDay = 0;
	public DateTime mDungeonTime;
	public TapOrcNumber mDungeonBossHP = 0;

	public void Init()
	{
		mCurrentDay = GFramework.Singleton<SaveGameManager>.instance.mSGDungeonDay;

		// Saved boss HP is restored only when the save came from the current game version;
		// otherwise it keeps its starting 0.
		if (GFramework.Singleton<SaveGameManager>.instance.mSGDungeonBossHP != string.Empty && GFramework.Singleton<SaveGameManager>.instance.mSGGameVersion == Gameplay.sGameVersion)
		{
			mDungeonBossHP = new TapOrcNumber(GFramework.Singleton<SaveGameManager>.instance.mSGDungeonBossHP);
		}

		if (GFramework.Singleton<SaveGameManager>.instance.mSGDungeonTime != string.Empty)
			mDungeonTime = DateTime.Parse(GFramework.Singleton<SaveGameManager>.instance.mSGDungeonTime);
		else
			mDungeonTime = DateTime.Now;

		int numDays = 0;
		// Rolls the stored time forward in whole days while it is a day or more old, keeping the
		// time of day: a time 3.5 days ago advances three times and ends 0.5 days ago.
		while (mDungeonTime.CompareTo(DateTime.Now.AddDays(-1)) <= 0)
		{
			numDays++;
			mDungeonTime = mDungeonTime.AddDays(1);
		}

		// The button shows only once the opening time is not in the future and the map is at least
		// 40.
		CanvasManager.instance.mDungeonBtn.gameObject.SetActive(!(mDungeonTime.CompareTo(DateTime.Now) > 0 || Gameplay.instance.Map < 40));

		InitUI();
	}

	public void RefreshUI()
	{
		PopUpInfoDungeon popUp = PopupManager.instance.mPopUpInfoDungeon;

		for (int i = 0; i < DUNGEON_NUM_DAY; ++i)
		{
			popUp.mRewardUI[i].mCompleteTxt.gameObject.SetActive(mCurrentDay > i);
			popUp.mRewardUI[i].mFightImage.gameObject.SetActive(mCurrentDay >= i);
			popUp.mRewardUI[i].mFightImage.sprite = (mCurrentDay == i) ? popUp.mFightSpr : popUp.mCompleteSpr;
			popUp.mRewardUI[i].mBGImage.sprite = (mCurrentDay == i) ? popUp.mBGOpenDaySpr : popUp.mBGCloseDaySpr;
		}
	}

	void InitUI()
	{
		List<ConfigDungeonRecord> configDungeonRecord = GFramework.Singleton<ConfigManager>.instance.configDungeon.GetConfigDungeon();
		PopUpInfoDungeon popUp = PopupManager.instance.mPopUpInfoDungeon;

		// Clearing listeners first keeps repeated Init calls from stacking FightDungeon handlers.
		popUp.mFightBtn.onClick.RemoveAllListeners();
		popUp.mFightBtn.onClick.AddListener(() => {
			FightDungeon();
		});
		for (int i = 0; i < DUNGEON_NUM_DAY; ++i)
		{
			popUp.mRewardUI[i].mDayTxt.text = "Day " + (i + 1).ToString();
			popUp.mRewardUI[i].mRewardDescriptionTxt.text = configDungeonRecord[i].Description;
			popUp.mRewardUI[i].mRewardValueTxt.text = configDungeonRecord[i].Num.ToString();
			popUp.mRewardUI[i].mRewardValueTxt.gameObject.SetActive(configDungeonRecord[i].Num > 1);
			popUp.mRewardUI[i].mRewardImage.sprite = Resources.Load<Sprite>("UIImage/" + configDungeonRecord[i].ImagePath);
		}

		// The config list needs an entry for each day 0 to 4 and for mCurrentDay.
		popUp.mDayText.text = "Day " + (mCurrentDay + 1).ToString() + ": " + configDungeonRecord[mCurrentDay].Name;
	}

	void FightDungeon()
	{
		PopupManager.instance.mPopUpInfoDungeon.gameObject.SetActive(false);
		Gameplay.instance.GoToDungeon();
	}

	public void InitAndShowPopupReward()
	{
		PopUpGetRewardDungeon popUpReward = PopupManager.instance.mPopUpGetRewardDungeon;
		string reward = string.Empty;
		List<ConfigDungeonRecord> configDungeonRecord = GFramework.Singleton<ConfigManager>.instance.configDungeon.GetConfigDungeon();

		Sprite rewardSpr = Resources.Load<Sprite>("UIImage/" + configDungeonRecord[mCurrentDay].ImagePath);
		// A reward type not listed here leaves the text empty.
		switch (configDungeonRecord[mCurrentDay].Reward)
		{
			case "Diamond":
				reward = configDungeonRecord[mCurrentDay].Num.ToString() + " Diamonds";
				break;
			case "Perk":
				reward = "Get random diamond skill";
				break;
			case "Fairy":
				reward = "Get 1 more fairy a day";
				break;
			case "Weapon":
				reward = "Hero's weapon upgrade!!";
				break;
		}

		popUpReward.mRewardTxt.text = reward;
		popUpReward.mRewardImage.sprite = rewardSpr;
		popUpReward.gameObject.SetActive(true);
	}

	public void GetReward()
	{
		List<ConfigDungeonRecord> configDungeonRecord = GFramework.Singleton<ConfigManager>.instance.configDungeon.GetConfigDungeon();

		switch (configDungeonRecord[mCurrentDay].Reward)
		{
			case "Diamond":
				GoldManager.instance.AddDungeonDiamond(new Vector3(0f, 5f, -7f), configDungeonRecord[mCurrentDay].Num);
				break;
			case "Perk":
				DiamondSkillManager.instance.GetRandomPerkReward();
				break;
			case "Fairy":
				FairyManager.instance.mDoubleFairyTime = System.DateTime.Now.AddDays(1);
				break;
			case "Weapon":
				GFramework.Singleton<HeroManager>.instance.GetWeaponByDungeon();
				break;
		}

		// The day wraps after the fifth, so day 4 returns to 0; the next opening moves one day
		// past the current one.
		mCurrentDay = (mCurrentDay + 1) % DUNGEON_NUM_DAY;
		mDungeonTime = mDungeonTime.AddDays(1);
		mDungeonBossHP = 0;
		CanvasManager.instance.mDungeonBtn.gameObject.SetActive(false);
		Gameplay.instance.ForceSaveGame();
	}

	public int GetTimeLeft()
	{
		// Returns seconds until mDungeonTime, when the dungeon button comes back, or 0 once it has
		// passed.
		if (mDungeonTime.CompareTo(DateTime.Now) < 0)
		{
			return 0;
		}

		TimeSpan timeLeft = mDungeonTime.Subtract(DateTime.Now);

		// The cast drops fractions, so 59.9 seconds left reports 59.
		return (int)timeLeft.TotalSeconds;
	}
}
