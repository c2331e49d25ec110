/*
 * Drives taps, crits, upgrades and skills through TestGame command strings ("call", "click",
 * "wait", "show") and checks the enemy HP, gold and texts they change. The static properties read
 * live state each time: HP parses the enemy HP text, Gold reads GoldManager and Level reads the
 * level text. Every test calls TestGame.Start first, which reseeds Random with 1, so random rolls
 * begin from the same seed in each test.
 */
using TapOrcUtility;
using Xunit;

public class TapTests {
	static MainCharacter MC => MainCharacter.instance;
	static TapOrcNumber Gold => GoldManager.instance.CurrentGold;
	static int HP => int.Parse(TestGame.Text("mEnemyCurrentHP"));
	static string Level => TestGame.Text("mMCLevelTxt");

	[Fact]
	public void TapHitsForTheTapDamageShowsItsNumberAndDpsAndPaysTheTapTrophy() {
		TestGame.Start("Map=7", "MCLevel=2", "GameVersion=1.0.0", "BaseDmg=12", "Trophy=TAP=49|");
		int hp = HP;
		TestGame.Run("call MainCharacter.Attack", "wait 0.1");
		// One tap can crit, so the test reads mTotalCritHit to pick the expected hit: 60 when it
		// was a crit, otherwise the base damage of 12.
		int hit = GameParameter.instance.mTotalCritHit == 1 ? 60 : 12;
		Assert.Equal(hp - hit, HP);
		Assert.Contains("indicator " + hit + ": 2 glyphs", TestGame.Run("show"));
		Assert.Equal(hit.ToString(), TestGame.Text("mCurDPS"));
		// With the save's TAP trophy at 49, one tap is expected to show 5 diamonds; the later tap
		// leaves it at 5.
		Assert.Equal("5", TestGame.Text("mDiamondTxt"));
		TestGame.Run("call MainCharacter.Attack", "wait 1.1");
		Assert.Equal("0", TestGame.Text("mCurDPS"));
		Assert.Equal("5", TestGame.Text("mDiamondTxt"));
	}

	[Fact]
	public void CritMultipliesTheTapByTheCritDamage() {
		TestGame.Start("Map=7", "MCLevel=2", "GameVersion=1.0.0", "BaseDmg=2", "Gold=1000");
		// Learning and activating skill 2 enables crits, so with a base damage of 2 each tap takes
		// either 2 or 10 HP.
		TestGame.Run("click mLearnBtn2", "click mActiveBtn2");
		int crits = 0;
		for (int i = 0; i < 30; i++) {
			int hp = HP;
			TestGame.Run("call MainCharacter.Attack");
			Assert.Contains(hp - HP, new[] { 2, 10 });
			crits += hp - HP == 10 ? 1 : 0;
		}
		// Thirty taps from the fixed seed must include at least one crit and one plain hit, and
		// the counted crits must match mTotalCritHit.
		Assert.InRange(crits, 1, 29);
		Assert.Equal(crits, GameParameter.instance.mTotalCritHit);
	}

	[Fact]
	public void UpgradePaysTheShownPriceForALevelAndItsDamage() {
		TestGame.Start("Gold=5000");
		// The price is read before the click because upgrading changes the level the next price is
		// computed from: the text shows 7 at level 1 and 8 at level 2.
		TapOrcNumber price = MC.GetGold2Upgrade(1);
		Assert.Equal("7", TestGame.Text("mGold2UpgradeTxt"));
		TestGame.Run("click mUpgradeBtn");
		Assert.True(Gold == 5000 - price);
		Assert.Equal("2", Level);
		Assert.Equal("2", TestGame.Text("mMCCurDmgTxt"));
		Assert.Equal("8", TestGame.Text("mGold2UpgradeTxt"));
		Assert.True(TestGame.Shown("mMCLevelUpEfx(Clone)"));
	}

	[Fact]
	public void ThirdUpgradeShowsTheBulkButtonsThatPayTheirLevelsAndHideAfterThreeSeconds() {
		TestGame.Start("Gold=1000000");
		TestGame.Run("click mUpgradeBtn", "click mUpgradeBtn");
		Assert.False(TestGame.Shown("mUpgrade10Btn"));
		// The bulk buttons appear only after the third single upgrade. From level 4, the 10 button
		// reaches 14 and the 100 button reaches 114. They are still shown 2.9 seconds after the
		// last bulk click and gone at 3.1.
		TestGame.Run("click mUpgradeBtn", "wait 2");
		TapOrcNumber gold = Gold, price = MC.GetGold2Upgrade(10);
		TestGame.Run("click mUpgrade10Btn", "wait 2");
		Assert.Equal("14", Level);
		Assert.True(Gold == gold - price);
		gold = Gold;
		price = MC.GetGold2Upgrade(100);
		TestGame.Run("click mUpgrade100Btn", "wait 2.9");
		Assert.Equal("114", Level);
		Assert.True(Gold == gold - price);
		Assert.True(TestGame.Shown("mUpgrade100Btn"));
		string damage = TestGame.Text("mMCCurDmgTxt");
		TestGame.Run("wait 0.2");
		Assert.False(TestGame.Shown("mUpgrade10Btn"));
		Assert.False(TestGame.Shown("mUpgrade100Btn"));
		// A fresh start from a save at level 114 must show the same damage that the bulk upgrades
		// reached.
		TestGame.Start("MCLevel=114", "GameVersion=1.0.0");
		Assert.Equal(damage, TestGame.Text("mMCCurDmgTxt"));
	}

	[Fact]
	public void BulkPricesAreTheSumsOfTheSinglePrices() {
		TestGame.Start("Gold=1000000", "MCLevel=20", "GameVersion=1.0.0");
		TapOrcNumber p10 = MC.GetGold2Upgrade(10), p100 = MC.GetGold2Upgrade(100), gold = Gold;
		for (int i = 1; i <= 100; i++) {
			TestGame.Run("click mUpgradeBtn");
			if (i == 10) Assert.Equal(p10.ToString(), (gold - Gold).ToString());
		}
		Assert.Equal(p100.ToString(), (gold - Gold).ToString());
	}

	[Fact]
	public void TooLittleGoldPaysNothing() {
		// With 190 gold, three single upgrades and the 10 button reach level 14. After that, a
		// single upgrade pays nothing, and its button shows the disabled sprite.
		TestGame.Start("Gold=190");
		TestGame.Run("click mUpgradeBtn", "click mUpgradeBtn", "click mUpgradeBtn");
		// Run returns "no button" plus the name when that button is not on screen.
		Assert.Equal("no button mUpgrade100Btn", TestGame.Run("click mUpgrade100Btn"));
		TestGame.Run("click mUpgrade10Btn");
		Assert.False(TestGame.Shown("mUpgrade10Btn"));
		TapOrcNumber gold = Gold;
		TestGame.Run("click mUpgradeBtn");
		Assert.Equal("14", Level);
		Assert.True(Gold == gold);
		Assert.EndsWith("btn_unenable", CanvasManager.instance.mUIMCTab.mUIMCUpgradeElement.mUpgradeBtnImage.sprite.name);
		Assert.Equal("no button mLearnBtn0", TestGame.Run("click mLearnBtn0"));
	}

	[Fact]
	public void LearnedSkillsRaiseTapDamageAndPayGoldForTheirTimeThenCoolDown() {
		TestGame.Start("Map=7", "MCLevel=2", "GameVersion=1.0.0", "BaseDmg=12", "Gold=5000");
		TestGame.Run("click mLearnBtn1", "click mLearnBtn3", "click mActiveBtn1", "click mActiveBtn3");
		Assert.Equal("2.79K", TestGame.Text("mGoldTxt"));
		int hp = HP;
		TapOrcNumber gold = Gold;
		// While skills 1 and 3 are active, the clone attack hits for 24, a tap hits for 24 or 120
		// on a crit, and gold rises by a tenth of EnemyGoldReward.
		TestGame.Run("call MainCharacter.CloneAttack");
		Assert.Equal(hp - 24, HP);
		TestGame.Run("call MainCharacter.Attack");
		Assert.Equal(GameParameter.instance.mTotalCritHit == 1 ? 120 : 24, hp - 24 - HP);
		Assert.Equal((EnemyManager.instance.EnemyGoldReward / 10).ToString(), (Gold - gold).ToString());
		// After 30.5 seconds the effects have ended: the clone hits for the base 12, a tap adds no
		// gold, and skill 1 shows a 09:59 cooldown with no active button.
		TestGame.Run("wait 30.5");
		hp = HP;
		gold = Gold;
		TestGame.Run("call MainCharacter.CloneAttack");
		Assert.Equal(hp - 12, HP);
		TestGame.Run("call MainCharacter.Attack");
		Assert.True(Gold == gold);
		Assert.Equal("09:59", TestGame.Text("mTimerTxt1"));
		Assert.Equal("no button mActiveBtn1", TestGame.Run("click mActiveBtn1"));
		TestGame.Run("wait 600", "click mRowBtn");
		// After 600 more seconds, clicking mActiveBtn1 gives an empty result instead of a "no
		// button" message.
		Assert.Equal("", TestGame.Run("click mActiveBtn1"));
		Assert.Equal("Shadow Clone Lv.1 100", TestGame.Text("mSkillTxt1"));
	}

	[Fact]
	public void HeavenlyStrikeHitsForItsValueTimesTheTapDamage() {
		TestGame.Start("Map=7", "Gold=100");
		TestGame.Run("click mLearnBtn0", "click mActiveBtn0");
		string strike = "call MainCharacter.OnDoneSkill1";
		int hp = HP;
		TestGame.Run(strike);
		Assert.Equal(hp - 140, HP);
		Assert.True(TestGame.Shown("mMCSkill1Efx(Clone)"));
		// Four more kill the enemy; a strike while the next one grows in leaves it whole.
		TestGame.Run(strike, strike, strike, strike, "wait 0.6");
		// The counter moving to 2/10 shows that five strikes killed the first enemy.
		Assert.Equal("2/10", TestGame.Text("mEnemyCounterText"));
		hp = HP;
		TestGame.Run(strike);
		Assert.Equal(hp, HP);
	}
}
