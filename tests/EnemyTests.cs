/*
 * Checks the enemy cycle that EnemyManager runs. Ten kills on a map bring a boss with a 30-second
 * timer, and killing it moves play to the next map. Running out of time sends the boss away and
 * can kill a hired hero for a minute. From Map 20, random Gold and Diamond Kings appear. Some
 * tests pin Random with InitState to know which enemy comes, and one edits the map config to check
 * the gold floor.
 */
using TapOrcUtility;
using UnityEngine;
using Xunit;

public class EnemyTests {
	static EnemyController Enemy => EnemyManager.instance.CurEnemy;

	/// <summary>
	/// Each kill taps until the enemy can no longer be attacked, at most 99 times, then waits 0.8 s
	/// for the next enemy.
	/// </summary>
	static void Kill(int n = 1) {
		for (int k = 0; k < n; k++) {
			for (int i = 0; i < 99 && Enemy.CanAttacked(); i++) TestGame.Run("call MainCharacter.Attack");
			TestGame.Run("wait 0.8");
		}
	}

	[Fact]
	public void TenKillsBringTheTimedBossWhoseKillMovesToMapTwo() {
		TestGame.Start();
		// Map 1's enemy gold is kept to show that the reward rises on Map 2.
		float enemyGold = EnemyManager.instance.EnemyGoldReward.ToFloat();
		Kill(10);
		Assert.True(Enemy.IsBoss);
		Assert.True(TestGame.Shown("mBossEfx(Clone)"));
		Assert.False(TestGame.Shown("mEnemyCounterText"));
		Assert.Equal("23", TestGame.Text("mEnemyCurrentHP"));
		TestGame.Run("wait 10");
		Assert.False(TestGame.Shown("mBossEfx(Clone)"));
		// 30 − 19.73 = 10.27 s have run, and the slider reads 19.73 / 30 ≈ 0.658.
		Assert.Equal("19.73", TestGame.Text("mBossTimerTxt"));
		Assert.Contains("slider mBossTimerSlider: 0.658", TestGame.Run("show"));
		TapOrcNumber gold = GoldManager.instance.CurrentGold;
		for (int i = 0; i < 99 && Enemy.CanAttacked(); i++) TestGame.Run("call MainCharacter.Attack");
		Assert.True(TestGame.Shown("mBossDieEfx"));
		TestGame.Run("wait 0.8");
		Assert.False(TestGame.Shown("mBossDieEfx"));
		Assert.Equal(2, Gameplay.instance.Map);
		// The boss kill pays 13 gold, and Map 2's first enemy has 16 HP.
		Assert.Equal("13", (GoldManager.instance.CurrentGold - gold).ToString());
		Assert.Equal("16", TestGame.Text("mEnemyCurrentHP"));
		Assert.True(EnemyManager.instance.EnemyGoldReward.ToFloat() > enemyGold);
		Assert.Equal("1/10", TestGame.Text("mEnemyCounterText"));
		Assert.Equal("2", TestGame.Saved("Map"));
		// Eleven kills in all: ten enemies and the boss.
		Assert.Contains("KILL_MONTER=11", TestGame.Saved("Trophy"));
	}

	[Fact]
	public void BossLeavesAtTimeOutWithNoHeroAndTheFightButtonBringsItBack() {
		TestGame.Start();
		Kill(10);
		// With no hero hired, the timeout only sends the boss away and offers the fight button.
		TestGame.Run("wait 30");
		Assert.False(Enemy.IsBoss);
		Assert.True(TestGame.Shown("mFightBossBtn"));
		Assert.False(TestGame.Shown("mLeaveBossBtn"));
		TestGame.Run("click mFightBossBtn", "wait 0.3");
		Assert.True(Enemy.IsBoss);
		// 0.27 s of the 0.3 s wait ran on the new boss timer.
		Assert.Equal("29.73", TestGame.Text("mBossTimerTxt"));
	}

	[Fact]
	public void BossAtTimeOutKillsTheHiredHeroForAMinute() {
		TestGame.Start("Hero=1:0:0");
		Assert.Equal("1", TestGame.Text("mCurHeroDPS"));
		Kill(10);
		// The 30.5 s wait lets the timeout pass, and the boss takes the one hero, dropping DPS
		// from 1 to 0.
		TestGame.Run("wait 30.5");
		Assert.Equal("0", TestGame.Text("mCurHeroDPS"));
		Assert.True(TestGame.Shown("mFightBossBtn"));
		// A minute later the hero is back.
		TestGame.Run("wait 60");
		Assert.Equal("1", TestGame.Text("mCurHeroDPS"));
	}

	[Fact]
	public void FromMap20KillsPayGoldAGoldKingFiveTimesADiamondKingOneDiamond() {
		// TestGame.Strong with level 2 on Map 20 gives enemies gold of 10 or less.
		TestGame.Start("Map=20", "MCLevel=2", "GameVersion=1.0.0", TestGame.Strong);
		TapOrcNumber normal = EnemyManager.instance.EnemyGoldReward;
		Assert.DoesNotContain("King", Enemy.mEnemyName);
		Kill();
		// Under 10 gold a kill pays in one drop: ten drops of less than 1 would pay nothing.
		Assert.Equal(normal.ToString(), GoldManager.instance.CurrentGold.ToString());
		TapOrcNumber gold = GoldManager.instance.CurrentGold;
		foreach (string king in new[] { "Gold King", "Diamond King" }) {
			// New enemies are made, up to 999 times, until the named king shows.
			for (int i = 0; i < 999 && Enemy.mEnemyName != king; i++) TestGame.Run("call EnemyManager.CreateEnemy false");
			TestGame.Run("wait 0.3");
			Kill();
		}
		// The two kings together add five times a normal kill's gold, and the diamond count rises
		// by one.
		Assert.Equal((normal * 5).ToString(), (GoldManager.instance.CurrentGold - gold).ToString());
		Assert.Equal(1, GoldManager.instance.CurrentDiamond);
	}

	[Fact]
	public void BossComesOnlyAsTheEleventh() {
		TestGame.Start();
		Kill(9);
		// After nine kills the tenth enemy is up, and it is no boss.
		Assert.Equal("10/10", TestGame.Text("mEnemyCounterText"));
		Assert.False(Enemy.IsBoss);
		Kill();
		TestGame.Run("click mLeaveBossBtn", "wait 0.3");
		// After leaving the boss, twelve more kills bring no boss; only the fight button brings it
		// back.
		for (int i = 0; i < 12; i++, Kill()) Assert.False(Enemy.IsBoss);
		TestGame.Run("click mFightBossBtn");
		Assert.True(Enemy.IsBoss);
	}

	[Fact]
	public void KingsOnlyInTheirWindowsFromMap20AndNeverAsBoss() {
		TestGame.Start("Map=20");
		// For each seed, the first draw is read, then the seed is replayed so CreateEnemy makes
		// the same roll. A roll of 0.03 expects a Gold King, 0.055 a Diamond King, and 0.2 no
		// king.
		for (int seed = 0; seed < 400; seed++) {
			Random.InitState(seed);
			float roll = Random.Range(0f, 1f);
			Random.InitState(seed);
			TestGame.Run("call EnemyManager.CreateEnemy false");
			string name = Enemy.mEnemyName;
			Assert.True(roll <= 0.05f ? name == "Gold King" : roll <= 0.06f ? name == "Diamond King" : !name.Contains("King"), roll + " " + name);
		}
		// Even with the king chance raised to 100, a boss fight or Map 19 brings no king.
		GameParameter.instance.mIncrGoldKingChange = 100;
		TestGame.Run("call EnemyManager.FightBoss");
		Assert.DoesNotContain("King", Enemy.mEnemyName);
		TestGame.Start("Map=19");
		GameParameter.instance.mIncrGoldKingChange = 100;
		TestGame.Run("call EnemyManager.CreateEnemy false");
		Assert.DoesNotContain("King", Enemy.mEnemyName);
	}

	[Fact]
	public void EnemyGoldIsClampedAtOne() {
		TestGame.Start();
		ConfigMapRecord map = ConfigManager.instance.configMap.GetConfigMap(1);
		map.FACTOR_B_G = 0;
		map.BASE_B_G = 1;
		map.FACTOR_E_G_2 = 0;
		// Init and PreLoadAllEnemy recompute the reward from the edited record, which drives it
		// down; it must still read 1.
		TestGame.Run("call EnemyManager.Init", "call EnemyManager.PreLoadAllEnemy");
		Assert.Equal("1", EnemyManager.instance.EnemyGoldReward.ToString());
	}

	[Fact]
	public void KillDailyMissionPaysItsDiamondsOnceADay() {
		string today = System.DateTime.Now.ToString("yyyy-MM-dd");
		// The save holds today's daily missions, a kill trophy at 50, and a strong character.
		string[] save = { "DailyMission=" + today + "|0:0;19:0", "Trophy=KILL_MONTER=50|1", "MCLevel=60", "GameVersion=1.0.0" };
		TestGame.Start(save);
		// Two kills complete the kill mission, which pays 5 diamonds.
		Kill(2);
		Assert.Equal(5, GoldManager.instance.CurrentDiamond);
		// After a restart on the same day, another kill pays nothing more.
		TestGame.Restart();
		Kill();
		Assert.Equal(5, GoldManager.instance.CurrentDiamond);
		// A mission date in 2000 is not today, and a kill then pays no diamonds.
		save[0] = "DailyMission=2000-01-01|0:0;19:0";
		TestGame.Start(save);
		Kill();
		Assert.Equal(0, GoldManager.instance.CurrentDiamond);
	}
}
