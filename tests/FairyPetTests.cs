/*
 * Checks the fairy that comes every 40 seconds from Map 10, the treasure its touch drops, the
 * double-fairy bonus, and the pet that calls a fairy. Touch reads the treasure roll from a seed,
 * replays the seed, then calls FairyController.OnTouch. The treasure depends on the roll: up to
 * 0.35 gives gold, up to 0.4 a diamond, up to 0.6 a video offer, and above that Heavenly Strike.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FairyPetTests {
	static List<FairyController> Fairies() {
		return Engine.FindAll<FairyController>();
	}

	/// <summary>
	/// Waits in 0.1 s steps, up to 500 × 0.1 = 50 s, for a fairy to appear.
	/// </summary>
	static void NextFairy() {
		for (int i = 0; i < 500 && Fairies().Count == 0; i++) {
			TestGame.Run("wait 0.1");
		}
	}

	// The treasure's roll is the first draw after the seed: 5 gives 0.34, 7 gives 0.38, 15 gives 0.56, 17 gives 0.61.
	static float Touch(int seed) {
		Random.InitState(seed);
		float roll = Random.Range(0f, 1f);
		Random.InitState(seed);
		TestGame.Run("call FairyController.OnTouch", "wait 1.1");
		return roll;
	}

	[Fact]
	public void FairyEveryFortySecondsFromMap10DropsATreasureThatPays() {
		TestGame.Start("Map=10");
		// No fairy at 39.5 s, one by 39.8 s.
		TestGame.Run("wait 39.5");
		Assert.Empty(Fairies());
		TestGame.Run("wait 0.3");
		Assert.Single(Fairies());
		// Seed 1 lands in the gold window, and the diamond text reads 5.
		Touch(1);
		Assert.Equal("+162", TestGame.Text("mFairyStatusText"));
		Assert.Equal("162", TestGame.Text("mGoldTxt"));
		Assert.Equal("5", TestGame.Text("mDiamondTxt"));
		TestGame.Run("wait 2");
		Assert.False(TestGame.Shown("mFairyStatusText"));
		for (int i = 0; i < 2; i++) {
			NextFairy();
			Touch(1);
		}
		Assert.Equal("487", TestGame.Text("mGoldTxt"));
		Assert.Equal("10", TestGame.Text("mDiamondTxt"));
		// Map 9 is one short of 10, so no fairy comes in 40 s.
		TestGame.Start("Map=9");
		TestGame.Run("wait 40");
		Assert.Empty(Fairies());
	}

	[Fact]
	public void TreasureRewardFollowsItsRollsWindows() {
		// MCSkill=1;0;0;0 unlocks the first active skill; without it, seed 17's 0.61 roll pays
		// plain gold, as the end of the test shows.
		TestGame.Start("Map=10", "MCSkill=1;0;0;0");
		foreach (int seed in new[] { 5, 7, 15, 17 }) {
			NextFairy();
			int diamonds = GoldManager.instance.CurrentDiamond;
			float gold = GoldManager.instance.CurrentGold.ToFloat();
			float roll = Touch(seed);
			if (roll <= 0.35f) {
				Assert.Equal("+162", TestGame.Text("mFairyStatusText"));
			} else if (roll <= 0.4f) {
				Assert.Equal("+1 Diamond", TestGame.Text("mFairyStatusText"));
				Assert.Equal(diamonds + 1, GoldManager.instance.CurrentDiamond);
			} else if (roll <= 0.6f) {
				// The video popup offers 811 gold, and watching it pays that within half a unit,
				// since gold is read as a float.
				Assert.Equal("811", PopupManager.instance.popUpQuestionVideo.mGoldTxt.text);
				TestGame.Run("click mWatchBtn");
				Assert.Equal("+811", TestGame.Text("mFairyStatusText"));
				Assert.InRange(GoldManager.instance.CurrentGold.ToFloat() - gold, 810.5f, 811.5f);
			} else {
				// Five seconds let the strike's status text show.
				TestGame.Run("wait 5");
				Assert.Equal("Heavenly Strike", TestGame.Text("mFairyStatusText"));
			}
		}
		TestGame.Start("Map=10");
		TestGame.Run("wait 40");
		Touch(17);
		Assert.Equal("+162", TestGame.Text("mFairyStatusText"));
	}

	[Fact]
	public void DoubleFairyTimeBringsAMirroredFairyWhoseTreasureIsPlainGold() {
		// A double-fairy time in 2100 is still ahead, so two fairies come.
		TestGame.Start("Map=10", "DoubleFairyTime=2100-01-01T00:00:00");
		TestGame.Run("wait 40");
		List<FairyController> fairies = Fairies();
		Assert.Equal(2, fairies.Count);
		// The second fairy stands at the mirrored x, to three decimal places.
		Assert.Equal(-fairies[0].transform.position.x, fairies[1].transform.position.x, 3);
		TestGame.Run("call FairyController.OnTouch");
		Touch(7);
		Assert.Single(Fairies());
		Assert.Equal("+1 Diamond", TestGame.Text("mFairyStatusText"));
		Touch(7);
		// Seed 7's 0.38 roll would give a diamond, yet this second treasure pays 162 gold, so the
		// roll does not decide its treasure.
		Assert.Equal("+162", TestGame.Text("mFairyStatusText"));
		Assert.Equal(6, GoldManager.instance.CurrentDiamond);
		Assert.Equal(2, GameParameter.instance.mTotalTreasureOpened);
	}

	[Fact]
	public void PetCallsAFairyGivesADiamondAndShowsItsCooldowns() {
		// The pet calls fairies on Map 5, below the Map 10 where fairies start on their own.
		TestGame.Start("Map=5", "CurrentPetID=0");
		PopUpInfoPet info = PopupManager.instance.mPopUpInfoPet;
		TestGame.Run("wait 14.5");
		Assert.Empty(Fairies());
		string cooldown = info.mCooldownSkill1Txt.text;
		// The pet's fairy comes between 14.5 and 17.9 s, and the first skill's cooldown text
		// changes.
		TestGame.Run("wait 3.4");
		Assert.Single(Fairies());
		Assert.NotEqual(cooldown, info.mCooldownSkill1Txt.text);
		TestGame.Run("wait 42.3");
		// At 60.2 s, skill 2 shows 3:59 left, so it fires at about 300 s.
		Assert.Equal("Cooldown 00:03:59", info.mCooldownSkill2Txt.text);
		TestGame.Run("wait 239");
		Assert.Equal("0", TestGame.Text("mDiamondTxt"));
		TestGame.Run("wait 1");
		// The diamond arrives between 299.2 and 300.2 s.
		Assert.Equal("1", TestGame.Text("mDiamondTxt"));
	}
}
