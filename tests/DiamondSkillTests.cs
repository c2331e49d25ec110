/*
 * Checks the five diamond skills that DiamondSkillManager sells: Giant, Gold Rain, Guardian
 * Shield, Refresh and Auto Tap. Each test seeds a save with TestGame.Start, drives calls, clicks
 * and waits through TestGame.Run, and reads back the diamond count, on-screen texts, button states
 * and saved entries. With Diamond=100 one purchase brings the count to 0, while 99 diamonds makes
 * each listed skill open the popup and take nothing. Restart checks that a bought shield and the
 * free-perk counts come back from the save.
 */
using System.Linq;
using Xunit;

public class DiamondSkillTests {
	static DiamondSkillManager Skills => DiamondSkillManager.instance;
	static int Diamonds => GoldManager.instance.CurrentDiamond;

	[Fact]
	public void GiantMakesTheNextTapDealTheEnemysMaxHP() {
		TestGame.Start("Diamond=100");
		// The Giant tap takes the enemy's HP straight to 0.
		TestGame.Run("call DiamondSkillManager.SkillGaint", "call MainCharacter.Attack");
		Assert.Equal(0, Diamonds);
		Assert.Equal("0", TestGame.Text("mEnemyCurrentHP"));
		// After 0.8 s a new enemy stands, and a second tap leaves it alive, so Giant covers only
		// one tap.
		TestGame.Run("wait 0.8", "call MainCharacter.Attack");
		Assert.NotEqual("0", TestGame.Text("mEnemyCurrentHP"));
	}

	[Fact]
	public void GoldRainPays300DropsAndLocksItsButtonFor5s() {
		TestGame.Start("Diamond=100");
		TestGame.Run("call DiamondSkillManager.SkillGoldRain");
		Assert.Equal(0, Diamonds);
		// Gold Rain pays 300 enemy gold rewards: a reward of 2 would show 600.
		Assert.Equal((EnemyManager.instance.EnemyGoldReward * 300).ToString(), TestGame.Text("mGoldTxt"));
		// Disabled at 4.9 s and interactable at 5.1 s brackets the 5-second lock.
		Assert.Contains("button mRainGoldBtn disabled", TestGame.Run("wait 4.9", "show"));
		Assert.Contains("button mRainGoldBtn interactable", TestGame.Run("wait 0.2", "show"));
	}

	[Fact]
	public void ShieldBoughtIsStillOnAfterARestart() {
		// Hero=1:0:0 hires one hero with a DPS of 1, as the last assert reads.
		TestGame.Start("Diamond=100", "Hero=1:0:0");
		TestGame.Run("call DiamondSkillManager.SkillGuardianShield");
		Assert.Equal(0, Diamonds);
		TestGame.Restart();
		Assert.True(Skills.mOnGuardianShield);
		// The saved end time lies between 23.9 hours and one day ahead, so the shield lasts a day
		// from the purchase.
		Assert.InRange(System.DateTime.Parse(TestGame.Saved("EndGuardianShieldTime")) - System.DateTime.Now, System.TimeSpan.FromHours(23.9), System.TimeSpan.FromDays(1));
		// With the shield still on after the restart, a boss kill spares the hero and DPS stays 1.
		HeroManager.instance.KillRandomHero("Boss");
		Assert.Equal("1", HeroManager.instance.GetHeroesDPS().ToString());
	}

	[Fact]
	public void RefreshEndsTheSkillCooldowns() {
		TestGame.Start("Diamond=100", "MCSkill=1;0;0;0");
		// Using active skill 0 and waiting 1.2 s leaves its button disabled while its cooldown
		// runs.
		Assert.Contains("button mActiveBtn0 disabled", TestGame.Run("click mActiveBtn0", "wait 1.2", "show"));
		TestGame.Run("call DiamondSkillManager.SkillRefesh");
		Assert.Equal(0, Diamonds);
		Assert.Equal("00:00", TestGame.Text("mTimerTxt0"));
		Assert.Contains("button mActiveBtn0 interactable", TestGame.Run("show"));
	}

	[Fact]
	public void AutoTapUpgradesThreeTimesThenTapsAtItsRate() {
		TestGame.Start("Diamond=800", "Map=80");
		// Prices trace 800 → 700 → 500 → 0: levels cost 100, 200 and 500, and a fourth call at the
		// top level takes nothing.
		foreach (int left in new[] { 700, 500, 0, 0 }) {
			TestGame.Run("call DiamondSkillManager.SkillAutoTap");
			Assert.Equal(left, Diamonds);
		}
		Assert.Equal("Max Level", TestGame.Text("mIncrTapTxt"));
		Assert.Equal("Auto Tap 18 Tap/s", TestGame.Text("mAutoTapDescriptionTxt"));
		Assert.Contains("button mBtnUpdateAutoTap disabled", TestGame.Run("show"));
		// Even with 0 diamonds, the call at the top level opens no popup.
		Assert.False(TestGame.Shown("mCloseBtn"));
		long hits = GameParameter.instance.mTotalHit;
		// The first toggle turns tapping on for one second and the second turns it off, so only 18
		// taps are counted.
		TestGame.Run("call DiamondSkillManager.OnOffAutoTap", "wait 1", "call DiamondSkillManager.OnOffAutoTap", "wait 1");
		Assert.Equal(hits + 18, GameParameter.instance.mTotalHit);
	}

	[Fact]
	public void WithoutDiamondsEachSkillOpensThePopupAndPaysNothing() {
		TestGame.Start("Diamond=99");
		foreach (string skill in new[] { "SkillGaint", "SkillGoldRain", "SkillGuardianShield", "SkillRefesh", "SkillAutoTap" }) {
			TestGame.Run("call DiamondSkillManager." + skill);
			Assert.True(TestGame.Shown("mCloseBtn"), skill);
			TestGame.Run("click mCloseBtn");
			Assert.False(TestGame.Shown("mCloseBtn"));
		}
		Assert.Equal(99, Diamonds);
		Assert.False(Skills.mOnGaint || Skills.mOnGuardianShield || Skills.mAutoTapLvl > 0);
		Assert.Equal("0", TestGame.Text("mGoldTxt"));
	}

	[Fact]
	public void FreePerkIsUsedBeforeDiamondsAndSavedAsFourCounts() {
		// FreePeak=1 holds one free use of the first perk row, which Gold Rain draws on.
		TestGame.Start("Diamond=100", "FreePeak=1");
		Assert.Equal("Free(Dungeon Reward)", TestGame.Text("mUsePeakTxt0"));
		TestGame.Run("call DiamondSkillManager.SkillGoldRain");
		Assert.Equal(100, Diamonds);
		Assert.Equal("Use Perk", TestGame.Text("mUsePeakTxt0"));
		Assert.Equal("100", TestGame.Text("mPriceSkillTxt0"));
		// The second Gold Rain pays its 100 diamonds, then GetRandomPerkReward grants one free use
		// to a random skill.
		TestGame.Run("call DiamondSkillManager.SkillGoldRain", "call DiamondSkillManager.GetRandomPerkReward");
		Assert.Equal(0, Diamonds);
		string save = Skills.GetFreePeakSave();
		string[] counts = save.Split(';');
		// Sorted, the four counts are 0, 0, 0, 1, so exactly one row got the reward, and i finds
		// which one.
		Assert.Equal(new[] { "0", "0", "0", "1" }, counts.OrderBy(c => c));
		int i = System.Array.IndexOf(counts, "1");
		Assert.Equal("Free(Dungeon Reward)", TestGame.Text("mUsePeakTxt" + i));
		Assert.Equal("1", TestGame.Text("mPriceSkillTxt" + i));
		TestGame.Restart();
		// The FreePeak string survives a restart unchanged, and so does the row's free label.
		Assert.Equal(save, TestGame.Saved("FreePeak"));
		Assert.Equal("Free(Dungeon Reward)", TestGame.Text("mUsePeakTxt" + i));
	}

	[Fact]
	public void ShieldIsNotBoughtTwiceAndEndsWithItsDay() {
		TestGame.Start("Diamond=200");
		// The second call while the shield is on takes nothing: 200 − 100 = 100.
		TestGame.Run("call DiamondSkillManager.SkillGuardianShield", "call DiamondSkillManager.SkillGuardianShield");
		Assert.Equal(100, Diamonds);
		// The end time in 2000 is past, so the reload turns the shield off and a boss kill takes
		// the only hero.
		TestGame.Start("Hero=1:0:0", "OnGuardianShield=1", "EndGuardianShieldTime=2000-01-01");
		Assert.False(Skills.mOnGuardianShield);
		HeroManager.instance.KillRandomHero("Boss");
		Assert.Equal("0", HeroManager.instance.GetHeroesDPS().ToString());
	}
}
