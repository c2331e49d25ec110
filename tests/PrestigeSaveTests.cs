/*
 * Checks prestige and save round trips. Prestige goes back to Map 1 with level, gold and heroes
 * reset, while relics and diamonds stay. A restart brings back every value State gathers. A save
 * from another game version rebuilds damage from the saved level, and the test checks when a saved
 * BaseDmg is used instead. State joins the map, prestige count, dungeon day, counters, pet, gold
 * and eight UI texts into one line, so one equality covers them all.
 */
using System.Globalization;
using TapOrcUtility;
using Xunit;

public class PrestigeSaveTests {
	static string Dmg => TestGame.Text("mMCCurDmgTxt");

	static string State() {
		GameParameter p = GameParameter.instance;
		string s = Gameplay.instance.Map + " " + Gameplay.instance.NumPrestige + " " + DungeonManager.instance.mCurrentDay + " " + p.mTotalHit + " "
			+ p.mTotalRelic + " " + p.mHighestLevel + " " + MainCharacter.instance.mCurrentPetID + " " + GoldManager.instance.CurrentGold.ToSaveString() + " " + p.mTotalGold.ToSaveString();
		foreach (string t in new[] { "mMCLevelTxt", "mMCCurDmgTxt", "mDiamondTxt", "mRelicTxt", "mUsePeakTxt1", "mUsePeakTxt2", "mAutoTapDescriptionTxt", "mLevelTxt1" })
			s += " " + TestGame.Text(t);
		return s;
	}

	[Fact]
	public void PrestigeStartsOverOnMapOneWithTheRelicsAndSaves() {
		// Map 5 at level 30 with two skills and a hero shows 107 damage before prestige.
		TestGame.Start("Map=5", "MCLevel=30", "GameVersion=1.0.0", "Gold=100000", "MCSkill=1;1;0;0", "Hero=5:1:0");
		Assert.Equal("107", Dmg);
		TestGame.Run("call MainCharacter.OnPrestigeBtn", "wait 0.3", "call CanvasManager.OnTabBtn 0");
		Assert.Equal(1, Gameplay.instance.Map);
		Assert.Equal("1", TestGame.Text("mMCLevelTxt"));
		Assert.Equal("1", Dmg);
		Assert.Equal("0", TestGame.Text("mLevelTxt1"));
		Assert.Equal("0", TestGame.Text("mCurHeroDPS"));
		Assert.Equal(0, GameParameter.instance.mIncrAllDmgByHero);
		Assert.Equal("10", TestGame.Text("mEnemyCurrentHP"));
		Assert.Equal("0", TestGame.Text("mGoldTxt"));
		// Prestige pays 4 relics, and diamonds read 10 afterwards.
		Assert.Equal("4", TestGame.Text("mRelicTxt"));
		Assert.Equal("10", TestGame.Text("mDiamondTxt"));
		Assert.Equal("1", TestGame.Saved("NumPrestige"));
		Assert.Equal("1", TestGame.Saved("Map"));
		Assert.Equal("4", TestGame.Saved("Relic"));
		// No relic to come: no trophy count.
		TestGame.Run("call MainCharacter.OnPrestigeBtn");
		Assert.Equal("2", TestGame.Saved("NumPrestige"));
		Assert.Equal("4", TestGame.Saved("Relic"));
		Assert.Contains("PRESTIGE=1|", TestGame.Saved("Trophy"));
	}

	[Fact]
	public void QuitAndStartAgainIsWhereItWas() {
		TestGame.Start("Map=30", "MCLevel=25", "GameVersion=1.0.0", "Gold=4818", "Diamond=33", "Relic=5", "NumPrestige=2", "FreePeak=0;2;1;0",
			"AutoTapLvl=2", "DungeonDay=3", "TotalHit=500", "TotalRelic=9", "HighestLevel=31", "TotalGold=1234", "CurrentPetID=0", "MCSkill=0;3;0;0");
		// One attack raises TotalHit from 500 to 501 in the state line.
		TestGame.Run("call MainCharacter.Attack");
		string state = State();
		// Read in order: map 30, prestige 2, day 3, 501 hits, 9 relics, highest level 31, pet 0,
		// 4818 gold, 1234 total gold; then level 25, damage 65, 33 diamonds, 5 relics, perk rows 1
		// and 2 free from FreePeak counts 2 and 1, 10 taps a second at AutoTapLvl 2, and skill 1
		// at level 3.
		Assert.Equal("30 2 3 501 9 31 0 4818 1234 25 65 33 5 Free(Dungeon Reward) Free(Dungeon Reward) Auto Tap 10 Tap/s 3", state);
		TestGame.Restart();
		Assert.Equal(state, State());
		// A device whose decimal separator is a comma reads the saved digits all the same.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Assert.Equal("4818", new TapOrcNumber("4818").ToSaveString());
		CultureInfo.CurrentCulture = culture;
	}

	[Fact]
	public void AnotherVersionsSaveReplaysTheLevelsToTheSavedDamage() {
		TestGame.Start("Gold=100000");
		// Three single upgrades and two tens take level 1 to 1 + 3 + 20 = 24.
		TestGame.Run("click mUpgradeBtn", "click mUpgradeBtn", "click mUpgradeBtn", "click mUpgrade10Btn", "click mUpgrade10Btn");
		string damage = Dmg;
		TestGame.Restart();
		Assert.Equal("24", TestGame.Text("mMCLevelTxt"));
		Assert.Equal(damage, Dmg);
		string saved = "BaseDmg=" + TestGame.Saved("BaseDmg");
		// An older version's save with the same BaseDmg shows the same damage.
		TestGame.Start("MCLevel=24", "GameVersion=0.9.0", saved);
		Assert.Equal(damage, Dmg);
		// In these cases the damage shown is the greater of the saved BaseDmg and what 24 levels
		// replay to: 999 stays, and 1 gives way to the replayed value.
		TestGame.Start("MCLevel=24", "GameVersion=1.0.9", "BaseDmg=999");
		Assert.Equal("999", Dmg);
		TestGame.Start("MCLevel=24", "GameVersion=1.0.9", "BaseDmg=1");
		Assert.Equal(damage, Dmg);
	}
}
