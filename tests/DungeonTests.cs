/*
 * Checks the daily dungeon against Smauge, which Map 40 opens. A win pays the day's reward and
 * moves to the next day, and the dungeon button stays hidden, even after a restart. A timeout or
 * leaving the fight keeps Smauge's HP for the next try, including across a restart. After the
 * fifth day the day index wraps to 0. TestGame.Strong with MCLevel=2 is seeded where one Attack
 * call is expected to win.
 */
using System;
using Xunit;

public class DungeonTests {
	/// <summary>
	/// Gives a save entry for a dungeon time h hours from now in round-trip "o" format; Hours(-26)
	/// puts it 26 hours back.
	/// </summary>
	static string Hours(double h) {
		return "DungeonTime=" + DateTime.Now.AddHours(h).ToString("o");
	}

	/// <summary>
	/// Opens the dungeon, starts the fight, waits 0.3 s for Smauge to stand, then attacks once.
	/// </summary>
	static void Fight() {
		TestGame.Run("click mDungeonBtn", "click mFightBtn", "wait 0.3", "call MainCharacter.Attack");
	}

	[Fact]
	public void WinPaysTheDaysRewardAndMovesToTheNextDay() {
		// A dungeon time in 2020 is long past, so the dungeon is open and day 1 is offered.
		TestGame.Start("Map=40", "MCLevel=2", "GameVersion=1.0.0", TestGame.Strong, "DungeonTime=2020-01-01T00:00:00");
		TestGame.Run("click mDungeonBtn");
		Assert.Equal("Day 1: Crystal Cave", TestGame.Text("mDayText"));
		Assert.Equal("Diamonds", TestGame.Text("mRewardDescriptionTxt0"));
		Assert.Equal("10", TestGame.Text("mRewardValueTxt0"));
		TestGame.Run("click mFightBtn", "wait 0.3");
		Assert.Equal("Smauge", TestGame.Text("mEnemyName"));
		// The 30-second timer is already running after the 0.3 s wait.
		Assert.StartsWith("29.", TestGame.Text("mBossTimerTxt"));
		TestGame.Run("call MainCharacter.Attack", "wait 1");
		Assert.Equal("10 Diamonds", TestGame.Text("mRewardTxt"));
		TestGame.Run("click mGetRewardBtn");
		Assert.Equal("10", TestGame.Text("mDiamondTxt"));
		Assert.Equal(1, DungeonManager.instance.mCurrentDay);
		Assert.False(TestGame.Shown("mDungeonBtn"));
		TestGame.Restart();
		Assert.False(TestGame.Shown("mDungeonBtn"));
		Assert.Equal("1", TestGame.Saved("DungeonDay"));
	}

	[Fact]
	public void TimedOutOrLeftFightKeepsSmaugesHP() {
		TestGame.Start("Map=40", "MCLevel=50", "GameVersion=1.0.0");
		Fight();
		string hp = TestGame.Text("mEnemyCurrentHP");
		// Waiting 31 s outlasts the 30-second timer, and the map's enemy count starts again at
		// 1/10.
		TestGame.Run("wait 31");
		Assert.NotEqual("Smauge", TestGame.Text("mEnemyName"));
		Assert.Equal("1/10", TestGame.Text("mEnemyCounterText"));
		TestGame.Run("click mDungeonBtn", "click mFightBtn", "wait 0.3");
		Assert.Equal(hp, TestGame.Text("mEnemyCurrentHP"));
		TestGame.Run("call MainCharacter.Attack", "click mLeaveBossBtn");
		// The HP left after one attack and leaving is read from the manager and expected again
		// after the restart.
		hp = DungeonManager.instance.mDungeonBossHP.ToString();
		Assert.NotEqual("Smauge", TestGame.Text("mEnemyName"));
		TestGame.Restart();
		TestGame.Run("click mDungeonBtn", "click mFightBtn", "wait 0.3");
		Assert.Equal(hp, TestGame.Text("mEnemyCurrentHP"));
	}

	[Fact]
	public void DayWrapsAfterFiveTimeLeftRunsToTheDaysEndAndMap40OpensIt() {
		// DungeonDay=4 is the fifth day, and a time 26 hours back leaves 0 seconds to wait.
		TestGame.Start("Map=40", "MCLevel=2", "GameVersion=1.0.0", TestGame.Strong, "DungeonDay=4", Hours(-26));
		Assert.Equal(0, DungeonManager.instance.GetTimeLeft());
		Fight();
		TestGame.Run("wait 1", "click mGetRewardBtn");
		// Time left sits just under 22 hours, 26 + 22 = 48 hours after the saved time; the 5 s
		// slack covers the fight.
		Assert.InRange(DungeonManager.instance.GetTimeLeft(), 22 * 3600 - 5, 22 * 3600);
		Assert.Equal(0, DungeonManager.instance.mCurrentDay);
		Assert.Equal("30", TestGame.Text("mDiamondTxt"));
		// Map 39 is one short of 40, so no dungeon button shows.
		TestGame.Start("Map=39", Hours(-26));
		Assert.False(TestGame.Shown("mDungeonBtn"));
	}
}
