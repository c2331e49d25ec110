/*
 * Checks that the configuration tables load with the expected records and that a new or saved game
 * opens with the expected enemy, character texts and tap damage. Each game test goes through
 * TestGame, which writes the given key=value lines as the save file before starting.
 */
using TapOrcUtility;
using Xunit;

public class StartTests {
	[Fact]
	public void TablesLoadWithTheirFieldsAndIndexes() {
		ConfigManager.instance.Init();
		ConfigMCSkillRecord clone = ConfigManager.instance.configMCSkill.GetConfigMCSkill()[1];
		Assert.Equal((int)MCSkillType.CLONE_ATTACK, clone.SKILL_ID);
		Assert.Equal("Shadow Clone", clone.NAME);
		Assert.Equal("200", clone.FACTOR_S_G);
		Assert.Equal(4, ConfigManager.instance.configDailyMission.GetConfigDailyMission(2).Kind);
		// A daily mission id with no record is expected to come back as null rather than throw.
		Assert.Null(ConfigManager.instance.configDailyMission.GetConfigDailyMission(99));
		Assert.Equal(1, ConfigManager.instance.configMap.GetConfigMap(79).MAP);
		Assert.Equal(80, ConfigManager.instance.configMap.GetConfigMap(80).MAP);
		Assert.Equal(0, ConfigManager.instance.configBGMap.GetOneConfigBGMap(1).MAP);
		Assert.Null(ConfigManager.instance.configBGMap.GetOneConfigBGMap(0));
		Assert.Equal(5, ConfigManager.instance.configDungeon.GetConfigDungeon().Count);
	}

	[Fact]
	public void NewGameShowsTheFirstEnemyAndTheMainCharacter() {
		TestGame.Start();
		string show = TestGame.Run("show");
		Assert.Contains("text mEnemyName: " + EnemyManager.instance.CurEnemy.mEnemyName, show);
		Assert.Contains("text mEnemyCurrentHP: 10", show);
		Assert.Contains("text mEnemyCounterText: 1/10", show);
		Assert.Contains("text mMCNameTxt: Swordmaster", show);
		Assert.Contains("text mMCLevelTxt: 1", show);
		Assert.Contains("text mMCCurDmgTxt: 1", show);
	}

	[Fact]
	public void SaveStartsOnItsMapAtItsLevelWithThatLevelsDamage() {
		TestGame.Start("Map=5", "MCLevel=10", "GameVersion=1.0.0");
		Assert.Equal(5, Gameplay.instance.Map);
		Assert.Equal("10", TestGame.Text("mMCLevelTxt"));
		TapOrcNumber damage = 1;
		// The expected level-10 damage starts at 1 and adds one TapOrcPow(2, level, 10) term for
		// each level from 1 to 9, so it is built with the same number helper the game uses.
		for (int level = 1; level < 10; level++) {
			damage += TapOrcNumber.TapOrcPow(2, level, 10);
		}
		Assert.Equal(damage.ToString(), TestGame.Text("mMCCurDmgTxt"));
	}
}
