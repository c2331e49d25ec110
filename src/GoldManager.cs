/*
 * Holds the player's gold, diamonds, relics and candy, seeded from the save in Init, and shows
 * them in four texts. Every change ends in RefreshUI, and gold changes go through SetGold so the
 * main character also refreshes what depends on gold.
 */
using GFramework;
using TapOrcUtility;
using UnityEngine;
using UnityEngine.UI;

public class GoldManager : SingletonMono<GoldManager> {
	public Text mGoldTxt;
	public Text mDiamondTxt;
	public Text mRelicTxt;
	public Text mCandyTxt;

	public TapOrcNumber CurrentGold { get; private set; } = 0;
	public int CurrentDiamond { get; private set; }
	public int CurrentRelic { get; private set; }
	public int CurrentCandy { get; private set; }

	public void Init() {
		SaveGameManager s = SaveGameManager.instance;
		CurrentGold = new TapOrcNumber(s.mSGGold);
		CurrentDiamond = s.mSGDiamond;
		CurrentRelic = s.mSGRelic;
		CurrentCandy = s.mSGCandy;
		RefreshUI();
	}

	void SetGold(TapOrcNumber gold) {
		CurrentGold = gold;
		MainCharacter.instance.RefreshUIByGold();
		RefreshUI();
	}

	/// <summary>
	/// Only earned gold adds to mTotalGold; PayGold lowers the balance but not the total.
	/// </summary>
	void AddGold(TapOrcNumber gold) {
		GameParameter.instance.mTotalGold += gold;
		SetGold(CurrentGold + gold);
	}

	public void AddEnemyGoldReward(TapOrcNumber gold) {
		AddGold(gold);
	}

	public void AddFairyGold(TapOrcNumber gold, Vector3 pos) {
		AddGold(gold);
	}

	public void AddRainGold(int n) {
		// Rain gold is n times the current enemy's gold reward.
		AddGold(EnemyManager.instance.EnemyGoldReward * n);
	}

	public void PayGold(TapOrcNumber gold) {
		SetGold(CurrentGold - gold);
	}

	public void AddDiamond(int n) {
		CurrentDiamond += n;
		RefreshUI();
	}

	public void AddFairyDiamond(Vector3 pos) {
		AddDiamond(1);
	}

	public void AddDiamondFromPet(Vector3 pos) {
		AddDiamond(1);
	}

	public void AddDungeonDiamond(Vector3 pos, int n) {
		AddDiamond(n);
	}

	public void PayDiamond(int n) {
		AddDiamond(-n);
	}

	public void AddHalloweenCandyReward(int n) {
		CurrentCandy += n;
		RefreshUI();
	}

	public void AddRelic(int n) {
		CurrentRelic += n;
		GameParameter.instance.mTotalRelic += n;
		RefreshUI();
	}

	/// <summary>
	/// Only gold is cleared; diamonds, relics and candy are kept.
	/// </summary>
	public void Prestige() {
		SetGold(0);
	}

	void RefreshUI() {
		mGoldTxt.text = CurrentGold.ToString();
		mDiamondTxt.text = CurrentDiamond.ToString();
		mRelicTxt.text = CurrentRelic.ToString();
		mCandyTxt.text = CurrentCandy.ToString();
	}
}
