/*
 * Models the tapped player character as a singleton. Init reads growth factors from config,
 * restores level and base damage from the save, wires the upgrade tab and refreshes its texts.
 * Each tap goes through Attack, which steps the animation, applies the skill bonuses, a crit or
 * the one-shot giant hit, damages the current enemy and logs the hit in a list that Update trims
 * to the last second to show DPS. Buying levels goes through LevelUp(int), which pays gold, adds
 * precomputed damage gains and then calls UpdateIncrDamageAndGold so the next costs and gains
 * match the new level. OnPrestigeBtn resets level and damage and triggers prestige on the other
 * managers.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GFramework;
using TapOrcUtility;
using UnityEngine;
using UnityEngine.UI;

public class MainCharacter : SingletonMono<MainCharacter> {
	/// <summary>
	/// Growth factors copied from the config record in Init. The _D values drive the damage gained
	/// per level and the _G values drive the gold cost, both through TapOrcNumber.TapOrcPow.
	/// </summary>
	private int BASE_D;
	private int RID_LV_D;
	private int FACTOR_G;
	private int BASE_G;
	private int RID_LV_G;

	public string mMCName;
	/// <summary>
	/// Base crit chance as a fraction of 1 (0.05 is 5%), compared in Attack with a random roll in
	/// 0..1 after the parameter bonuses are added.
	/// </summary>
	private float mBaseCritChange = 0.05f;
	/// <summary>
	/// Base crit multiplier: a crit multiplies damage by this plus the parameter bonuses, so with
	/// no bonuses a crit deals 5 times the tap damage.
	/// </summary>
	private int mBaseCritDamage = 5;
	private TapOrcNumber mBaseDamage = 1;
	/// <summary>
	/// Tap damage after percentage bonuses, recomputed by CalculateRealDamage. mBaseDamage holds
	/// only the summed level gains.
	/// </summary>
	private TapOrcNumber mRealDamage = 1;

	private int mLevel;
	private TapOrcNumber mBaseIncrDamage = 1;
	private TapOrcNumber mRealIncrDamage = 1;

	/// <summary>
	/// Gold needed for the next 1, 10 or 100 levels, each a sum of per-level costs starting at the
	/// current level. Recomputed whenever the level changes.
	/// </summary>
	private TapOrcNumber mGold2Up1Level;
	private TapOrcNumber mGold2Up10Level;
	private TapOrcNumber mGold2Up100Level;
	/// <summary>
	/// Damage gained by buying 10 or 100 levels at once, summed from the same per-level gain
	/// formula.
	/// </summary>
	private TapOrcNumber mBaseIncrDamage10Level = 1;
	private TapOrcNumber mBaseIncrDamage100Level = 1;
	/// <summary>
	/// Real time of the last floating damage number, used to show at most one every 1/30 second.
	/// </summary>
	private float mTouchTimer;

	private Animator mAnimator;
	/// <summary>
	/// Attack animation step, cycling through 0..NUM_ATTACK-1. It also picks the slash sound.
	/// </summary>
	private int mHitCounter;

	private int nSkillHaveLearned;

	public MCSkillBtn[] mSkillBtnList;

	private UIMCUpgradeElement mUITab;

	private Sprite mDisableBtnSpr;
	private Sprite mEnableBtnSpr;

	public GameObject mMCSkill1Efx;
	public GameObject mMCSkill2Efx;
	public GameObject mMCSkill3Efx;
	public GameObject mMCSkill4Efx;
	public GameObject mMCSkill5Efx;
	public GameObject mMCLevelUpEfx;
	EfxLevelUp mLevelUpEfx;
	public int mRelicWhenPrestige;

	/// <summary>
	/// The timer hides the 10/100 buttons once it runs out. The counter counts single purchases and
	/// reveals those buttons every third one.
	/// </summary>
	private float mSpecialBtnTimer;
	private int mSpecialBtnCounter;

	/// <summary>
	/// Countdown started when the 10/100 buttons hide. The row button stays non-interactable until
	/// it reaches zero.
	/// </summary>
	private float mDisableRowBtnTimer;
	
	public float GetCritChange(){
		return mBaseCritChange + GameParameter.instance.mIncrMCCritChangeByArtifact + GameParameter.instance.mIncrMCCritChange;
	}

	public int GetCritDamage(){
		return mBaseCritDamage + GameParameter.instance.mIncrMCCritDmg + GameParameter.instance.mIncrMCCritDmgByArtifact;
	}

	public TapOrcNumber MCBaseDamage {
		get { return mBaseDamage; }
	}

	public string MCRealDamageStr{
		get { return mRealDamage.ToString(); }
	}

	public int MCLevel{
		get { return mLevel; }
	}

	public string MCRealIncrDamageStr{
		get { return mRealIncrDamage.ToString(); }
	}

	public TapOrcNumber MCBaseIncrDamage {
		get { return mBaseIncrDamage; }
	}

	/// <summary>
	/// Applies the summed percentage bonuses to both the per-level gain and the base damage. For
	/// example, base 200 with +50 tap and +25 hero bonus gives 200*175/100 = 350.
	/// </summary>
	public void CalculateRealDamage(){
		mRealIncrDamage = mBaseIncrDamage * (100 + GameParameter.instance.mIncrMCTapDmg + GameParameter.instance.mIncrAllDmgByHero + GameParameter.instance.mIncrAllDmgByArtifact)/100;
		mRealDamage = mBaseDamage * (100 + GameParameter.instance.mIncrMCTapDmg + GameParameter.instance.mIncrAllDmgByHero + GameParameter.instance.mIncrAllDmgByArtifact)/100;
		
	}

	public UIMCUpgradeElement UITab{
		set { mUITab = value; }
	}

	void Start(){
		mAnimator = gameObject.GetComponent<Animator>();		
	}

	public void InitMCSkill(){
		MCSkillManager.instance.Init(mSkillBtnList);
	}

	/// <summary>
	/// Loads the factors, then sets level 1 and computes gains and costs before any restore, so a
	/// fresh game starts with valid prices.
	/// </summary>
	public void Init(){
		ConfigBaseFactorRecord baseFactor = ConfigManager.instance.configBaseFactor.GetConfigBaseFactor();
		this.BASE_D = baseFactor.BASE_D;
		this.RID_LV_D = baseFactor.RID_LV_D;
		this.FACTOR_G = baseFactor.FACTOR_G;
		this.BASE_G = baseFactor.BASE_G; 
		this.RID_LV_G = baseFactor.RID_LV_G;
		this.mMCName = baseFactor.NAME;

		mRealDamage 		= mBaseDamage;
		mLevel 				= 1;
		UpdateIncrDamageAndGold();
		// Only a save above level 1 has progress to restore.
		if (SaveGameManager.instance.mSGMCLevel > 1){
			// The saved base damage is used only when the first three characters of the saved and
			// current version strings match.
			if (SaveGameManager.instance.mSGGameVersion.Substring(0,3) == Gameplay.sGameVersion.Substring(0,3)){
				mBaseDamage			= new TapOrcNumber(SaveGameManager.instance.mSGBaseDmg);
			}
			// With no usable saved damage, it is rebuilt by replaying single level-ups from level
			// 1, recomputing the gain after each step. For example, saved level 4 runs three
			// LevelUp calls and ends at level 4.
			if (mBaseDamage == 0 || mBaseDamage == 1){
				mBaseDamage 	= 1;
				UpdateIncrDamageAndGold();
				for (int level = 1; level < SaveGameManager.instance.mSGMCLevel; level++){
					LevelUp();
					UpdateIncrDamageAndGold();
				}
			} else {
				// With a restored damage, only the level and the gains and costs derived from it
				// need setting.
				mLevel				= SaveGameManager.instance.mSGMCLevel;
				UpdateIncrDamageAndGold();
			}
		}

		mEnableBtnSpr		= Resources.Load<Sprite>("UIImage/BtnImage/btn_upgrade_mc");
		mDisableBtnSpr		= Resources.Load<Sprite>("UIImage/BtnImage/btn_unenable");
		InitUI();
		RefreshUI();
		RefreshUIByGold();
		mCurrentPetID = SaveGameManager.instance.mSGCurrentPetID;
		if (mCurrentPetID > -1){
			EquipPet();
		}
	}

	/// <summary>
	/// RemoveAllListeners before each AddListener keeps a repeated InitUI from stacking handlers,
	/// which would fire several upgrades per click.
	/// </summary>
	private void InitUI(){
		CanvasManager.instance.mUIMCTab.Init();
		mUITab.mUpgradeBtn.onClick.RemoveAllListeners();
		mUITab.mUpgradeBtn.onClick.AddListener(()=>{
			OnUpgradeBtnClick();
		});
		mUITab.mRowBtn.onClick.RemoveAllListeners();
		mUITab.mRowBtn.onClick.AddListener(()=>{
			OnMCRowBtn();
		});
		mUITab.mUpgrade10Btn.onClick.RemoveAllListeners();
		mUITab.mUpgrade10Btn.onClick.AddListener(()=>{
			LevelUp(10);
		});
		mUITab.mUpgrade100Btn.onClick.RemoveAllListeners();
		mUITab.mUpgrade100Btn.onClick.AddListener(()=>{
			LevelUp(100);
		});
		mUITab.mMCNameTxt.text = mMCName;
	}


	/// <summary>
	/// Does nothing until the UITab setter has supplied a tab.
	/// </summary>
	public void RefreshUI(){
		if (mUITab != null){
			mUITab.mGold2UpgradeTxt.text = mGold2Up1Level.ToString();
			mUITab.mIncrDmgTxt.text = '+' + MainCharacter.instance.MCRealIncrDamageStr;
			mUITab.mMCLevelTxt.text = MainCharacter.instance.MCLevel.ToString();
			mUITab.mMCCurDmgTxt.text = MainCharacter.instance.MCRealDamageStr;
			mUITab.mMCBaseDmgTxt.text = MainCharacter.instance.MCBaseDamage.ToString();
		}
	}

	private void OnMCRowBtn(){
		PopupManager.instance.mPopUpInfoAllSkillMC.RefreshUI();
		PopupManager.instance.mPopUpInfoAllSkillMC.gameObject.SetActive(true);
	}

	/// <summary>
	/// One dealt hit, stamped with unscaled real time so the DPS window ignores the time scale.
	/// </summary>
	private struct DamageRecord{
		public TapOrcNumber mDmg;
		public float mRealTime;
		
		public DamageRecord(TapOrcNumber d){
			this.mDmg = d;
			this.mRealTime = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// Sums the hits still in the list. Update keeps only the last second, so the sum is damage per
	/// second.
	/// </summary>
	public TapOrcNumber GetMCDamagePerSecond(){
		TapOrcNumber mcDPS = 0;
		foreach (DamageRecord record in mDmgPerSecondList)
			mcDPS += record.mDmg;
		return mcDPS;
	}

	/// <summary>
	/// Hits in the order they were dealt, oldest first, which lets Update trim from the front.
	/// </summary>
	private List<DamageRecord> mDmgPerSecondList = new List<DamageRecord>();
	void Update(){
		
		float currTime = Time.realtimeSinceStartup;
		// Counts leading records older than one second and stops at the first newer one. Records
		// are appended in time order, so everything after it is newer too.
		int deleteCount = 0;
		foreach (DamageRecord d in mDmgPerSecondList){
			if (currTime > d.mRealTime + 1){
				deleteCount++;
			} else {
				break;
			}
		}
		mDmgPerSecondList.RemoveRange(0, deleteCount);
		TapOrcNumber mcDPS = 0;
		foreach (DamageRecord record in mDmgPerSecondList)
			mcDPS += record.mDmg;
		CanvasManager.instance.mCurDPS.text = (mcDPS + HeroManager.instance.GetHeroesDPS()).ToString();
		CanvasManager.instance.mCurTapDmg.text = mRealDamage.ToString();
		CanvasManager.instance.mUIMCTab.mCurTapDmgTxt.text = mRealDamage.ToString();

		//hero
		string heroDPS = HeroManager.instance.GetHeroesDPS().ToString();
		CanvasManager.instance.mCurHeroDPS.text = heroDPS;
		CanvasManager.instance.mUIHeroTab.mCurHeroDPSTxt.text = heroDPS;

		MCSkillManager.instance.Update(Time.deltaTime);

		// While the 10/100 buttons are visible, their countdown runs. Otherwise the row button's
		// disable countdown runs and re-enables the button at zero.
		if (mUITab && mUITab.mUpgrade10Btn.gameObject.activeSelf){
			mSpecialBtnTimer -= Time.deltaTime;
			if (mSpecialBtnTimer <= 0){
				ShowSpecialBtn(false);
			}
		} else if (mDisableRowBtnTimer >= 0){
			mDisableRowBtnTimer -= Time.deltaTime;
			if (mDisableRowBtnTimer <= 0){
				mUITab.mRowBtn.interactable = true;
			}
		}

		// After a giant hit, waits one second, then tweens the scale back to 0.7.
		if (mIsDoneGiant){
			mDoneGiantTimer += Time.deltaTime;
			if (mDoneGiantTimer >= 1){
				transform.DOScale(new Vector3(0.7f, 0.7f, 1), 0.5f);
				mDoneGiantTimer = 0;
				mIsDoneGiant = false;
			}
		}
	}
	
	/// <summary>
	/// Extra hit outside the tap path: it gets the same clone bonus as Attack but no crit, trophy
	/// or animation. For example, 100 damage with a skill value of 40 deals 140.
	/// </summary>
	public void CloneAttack(){

		if (!EnemyManager.instance.CurEnemy || !EnemyManager.instance.CurEnemy.CanAttacked()){
			return;
		}
		TapOrcNumber dmg = mRealDamage;
		if (MCSkillManager.instance.IsSkillActive(MCSkillType.CLONE_ATTACK)){
			dmg += dmg * MCSkillManager.instance.GetSkillValue(MCSkillType.CLONE_ATTACK) / 100;
		}
		EnemyManager.instance.CurEnemy.Attacked(dmg);
		mDmgPerSecondList.Add(new DamageRecord(dmg));
	}

	/// <summary>
	/// Deals tap damage times the CRIT_CLICKER skill value and shakes the camera. The spawned
	/// effect is destroyed after one second, and this hit is not added to the DPS list.
	/// </summary>
	public void OnDoneSkill1(){
		DOTween.Punch(()=>Camera.main.transform.position, y=>Camera.main.transform.position = y, Vector3.up, 1,10,1);
		TapOrcNumber dmg = mRealDamage * MCSkillManager.instance.GetSkillValue(MCSkillType.CRIT_CLICKER);
		if (EnemyManager.instance.CurEnemy && EnemyManager.instance.CurEnemy.CanAttacked()){
			EnemyManager.instance.CurEnemy.Attacked(dmg);
		}
		GameObject efx = Instantiate(mMCSkill1Efx);
		efx.transform.position = this.gameObject.transform.position + new Vector3(0, 2, -0.5f);
		Destroy(efx, 1);
	}

	/// <summary>
	/// From idle a new attack is triggered. During skill_1 the step is left alone, and in other
	/// states the step advances only once past 15% of the clip. The sound plays even when there is
	/// no enemy to hit.
	/// </summary>
	public void Attack(){
		if (mAnimator.GetCurrentAnimatorStateInfo(0).IsName("idle")){
			mHitCounter = (mHitCounter + 1) % NUM_ATTACK;
			mAnimator.SetInteger("HitCounter", mHitCounter);
			mAnimator.SetTrigger("Attack");
		} else if (mAnimator.GetCurrentAnimatorStateInfo(0).IsName("skill_1")){
			//do nothing
		} else if (mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.15){
			mHitCounter = (mHitCounter + 1) % NUM_ATTACK;
			mAnimator.SetInteger("HitCounter", mHitCounter);
		}

		TOSoundManager.instance.PlaySFX("BladeSlice" +(mHitCounter + 1).ToString(), false);

		if (!EnemyManager.instance.CurEnemy || !EnemyManager.instance.CurEnemy.CanAttacked()){
			return;
		}
		GameParameter.instance.mTotalHit++;
		TapOrcNumber dmg = mRealDamage;
		bool isCrit = false;
		// A pending giant hit is consumed on this tap and deals the enemy's full max HP, skipping
		// the clone bonus and crit.
		if (DiamondSkillManager.instance.mOnGaint){
			DiamondSkillManager.instance.mOnGaint = false;
			mIsDoneGiant = true;
			dmg = EnemyManager.instance.CurEnemy.MaxHP;
			DOTween.Punch(()=>Camera.main.transform.position, y=>Camera.main.transform.position = y, Vector3.up, 1,10,1);
		} else {
			if (MCSkillManager.instance.IsSkillActive(MCSkillType.CLONE_ATTACK)){
				dmg += dmg * MCSkillManager.instance.GetSkillValue(MCSkillType.CLONE_ATTACK) / 100;
			}
			// The CRIT_CHANCE skill value is a percentage, so it is turned into a fraction before
			// adding. For example, 0.05 base plus skill 20 gives a 0.25 threshold.
			var skillCritChance = 0f;
			if(MCSkillManager.instance.IsSkillActive(MCSkillType.CRIT_CHANCE))
			{
				skillCritChance = MCSkillManager.instance.GetSkillValue(MCSkillType.CRIT_CHANCE)/100f;
			}
			// A crit multiplies the damage after the clone bonus. With 100 damage, clone value 40
			// and crit 5, the hit deals 700.
			if (UnityEngine.Random.Range(0.0f, 1.0f) <= GetCritChange() + skillCritChance){
				dmg *= GetCritDamage();
				isCrit = true;
			}
		}

		EnemyManager.instance.CurEnemy.Attacked(dmg);
		mDmgPerSecondList.Add(new DamageRecord(dmg));

		if (isCrit){
			TrophyManager.instance.AddTrophyRecord("CRIT_HIT", 1);
			GameParameter.instance.mTotalCritHit++;
		}

		// Limits floating damage text to one per 1/30 s; the damage itself is dealt on every tap.
		if (Time.realtimeSinceStartup - mTouchTimer >= 1/30.0f){
			TextIndicatorMgr.instance.AddTextIndicator("dmg_font", dmg.ToString(), 1, 0.4f, new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), 2, -7), new Vector3(0, 4, 0), isCrit ? 1.5f : 1.0f);
			mTouchTimer = Time.realtimeSinceStartup;
		}
		if (MCSkillManager.instance.IsSkillActive(MCSkillType.GOLDLUCK)){
			// GOLDLUCK pays a percentage of the enemy's gold reward on each tap, with a minimum of
			// 1.
			TapOrcNumber benefit = EnemyManager.instance.EnemyGoldReward * MCSkillManager.instance.GetSkillValue(MCSkillType.GOLDLUCK)/100;
			if (benefit < 1){
				benefit = 1;
			}
			GoldManager.instance.AddEnemyGoldReward(benefit);
		}

		TrophyManager.instance.AddTrophyRecord("TAP", 1);
	}

	/// <summary>
	/// The 10- and 100-level totals share one running sum, so the 100 total covers levels
	/// mLevel..mLevel+99. Each level costs FACTOR_G + level + TapOrcPow(BASE_G, level, RID_LV_G).
	/// Must run after any change to mLevel or the bonuses, or the prices shown are stale.
	/// </summary>
	public void UpdateIncrDamageAndGold(){
		mBaseIncrDamage = TapOrcNumber.TapOrcPow(BASE_D, mLevel, RID_LV_D);
		TapOrcNumber tempValue = 0;
		for (int i = 0; i < 10; i++){
			
			tempValue += TapOrcNumber.TapOrcPow(BASE_D, mLevel + i, RID_LV_D);
		}
		mBaseIncrDamage10Level = tempValue;
		
		for (int i = 10; i < 100; i++){
			tempValue += TapOrcNumber.TapOrcPow(BASE_D, mLevel + i, RID_LV_D);
		}
		mBaseIncrDamage100Level = tempValue;
		
		// Real damage uses the gain just computed, so it must come after it.
		CalculateRealDamage();
		mGold2Up1Level 				= FACTOR_G + mLevel + TapOrcNumber.TapOrcPow(BASE_G, mLevel, RID_LV_G);
		
		tempValue					= 0;
		for (int i = 0; i < 10; i++){
			tempValue					+= FACTOR_G + (mLevel + i) + TapOrcNumber.TapOrcPow(BASE_G, mLevel + i, RID_LV_G);
		}
		mGold2Up10Level 			= tempValue;
		
		for (int i = 10; i < 100; i++){
			tempValue					+= FACTOR_G + (mLevel + i) + TapOrcNumber.TapOrcPow(BASE_G, mLevel + i, RID_LV_G);
		}
		mGold2Up100Level 			= tempValue;
	}

	/// <summary>
	/// Single step with no payment or UI refresh. It adds the gain of the old level, so callers
	/// recompute with UpdateIncrDamageAndGold afterwards.
	/// </summary>
	private void LevelUp(){
		mLevel++;
		mBaseDamage += mBaseIncrDamage;
	}

	/// <summary>
	/// Buys 1, 10 or 100 levels and ignores any other count. Returns with no effect when gold is
	/// short. Otherwise it adds the gain precomputed for the current level, pays, recomputes gains
	/// and costs and refreshes the tab.
	/// </summary>
	private void LevelUp(int nLevel){
		if (nLevel != 1 && nLevel != 10 && nLevel != 100){
			return;
		}
		TapOrcNumber gold2Upgrade = GetGold2Upgrade(nLevel);

		if (GoldManager.instance.CurrentGold < gold2Upgrade){
			return;
		}

		// A live effect is reused by restarting its timer instead of spawning another.
		if (mLevelUpEfx != null){
			mLevelUpEfx.mTimer = 3;
		} else {
			mLevelUpEfx = (Instantiate(mMCLevelUpEfx , gameObject.transform.position + new Vector3(0, 0, -0.5f), Quaternion.identity) as GameObject).GetComponent<EfxLevelUp>();
			mLevelUpEfx.mTimer = 3;
		}

		if (nLevel == 1){
			LevelUp();
		} else if (nLevel == 10){
			mLevel += 10;
			mBaseDamage += mBaseIncrDamage10Level; 
		} else if (nLevel == 100){
			mLevel += 100;
			mBaseDamage += mBaseIncrDamage100Level; 
		}

		//check show special btn
		mSpecialBtnCounter ++;
		// Every third purchase, and every 10/100 purchase, shows the bulk buttons for another 3
		// seconds.
		if (mSpecialBtnCounter >= 3){
			mSpecialBtnCounter = 0;
			ShowSpecialBtn(true);
		}
		if (nLevel != 1){
			ShowSpecialBtn(true);
		}

		// The cost was read before the level changed, so the price paid is the one that was shown.
		GoldManager.instance.PayGold(gold2Upgrade);
		UpdateIncrDamageAndGold();
		RefreshUI();
		RefreshUIByGold();
		
	}

	/// <summary>
	/// If the 10 button is shown but unaffordable, both bulk buttons are hidden. The tab-wide new
	/// icon is cleared only when the skill manager has none either.
	/// </summary>
	public void RefreshUIByGold(){
		if (GoldManager.instance.CurrentGold >= mGold2Up1Level){
			mUITab.mUpgradeBtnImage.sprite = mEnableBtnSpr;
		} else {
			mUITab.mUpgradeBtnImage.sprite = mDisableBtnSpr;
		}

		if (mUITab.mUpgrade10Btn.gameObject.activeSelf){
			if (GoldManager.instance.CurrentGold >= mGold2Up10Level){
				mUITab.mUpgrade10Btn.interactable = true;
			} else {
				mUITab.mUpgrade10Btn.interactable = false;
				ShowSpecialBtn(false);
			}

			if (GoldManager.instance.CurrentGold >= mGold2Up100Level){
				mUITab.mUpgrade100Btn.interactable = true;
			} else {
				mUITab.mUpgrade100Btn.interactable = false;
			}
		}

		if (mLevel == 1 && GoldManager.instance.CurrentGold >= mGold2Up1Level){
			mUITab.mNewIcon.SetActive(true);
			CanvasManager.instance.mUIMCTab.mNewIcon.SetActive(true);
		} else {
			mUITab.mNewIcon.SetActive(false);
			if (!MCSkillManager.instance.HaveNewIcon()){
				CanvasManager.instance.mUIMCTab.mNewIcon.SetActive(false);
			}
		}
		MCSkillManager.instance.RefreshUIByGold();
	}

	public void AddAttackTrailEfx(){
	}

	public void OnUpgradeBtnClick(){
		if (GoldManager.instance.CurrentGold < GetGold2Upgrade(1)){
			return;
		}
		LevelUp(1);
	}

	/// <summary>
	/// Returns 0 for counts other than 1, 10 or 100.
	/// </summary>
	public TapOrcNumber GetGold2Upgrade(int level){
		if (level == 1){
			return mGold2Up1Level;
		} else if (level == 10){
			return mGold2Up10Level;
		} else if (level == 100){
			return mGold2Up100Level;
		} else {
			return 0;
		}
	}

	public void ActiveSkill1(){
		mAnimator.SetTrigger("Skill1");
	}

	/// <summary>
	/// Resets level and damage to 1 and recomputes costs, then prestiges the other managers and
	/// grants mRelicWhenPrestige relics. The game is saved after all these steps, so the save holds
	/// the post-prestige state.
	/// </summary>
	public void OnPrestigeBtn(){
		CanvasManager.instance.OnTabBtn(-1);	//close all tab
		mLevel					= 1;
		mBaseDamage		= 1;
		UpdateIncrDamageAndGold();
		
		MCSkillManager.instance.Prestige();
		HeroManager.instance.Prestige();
		EnemyManager.instance.Prestige();
		GameParameter.instance.Refresh();
		Gameplay.instance.NumPrestige = Gameplay.instance.NumPrestige  + 1;
		GoldManager.instance.Prestige();
		GoldManager.instance.AddRelic(mRelicWhenPrestige);

		if (mRelicWhenPrestige > 0){
			TrophyManager.instance.AddTrophyRecord("PRESTIGE", 1);
		}
		Gameplay.instance.Prestige();

		PopupManager.instance.mPopUpQuestionPrestige.gameObject.SetActive(false);

		SaveGameManager.instance.SaveGame();

		RefreshUI();
		RefreshUIByGold();
	}

	/// <summary>
	/// Showing starts a 3 second display. Hiding disables the row button for 2 seconds, counted
	/// down in Update.
	/// </summary>
	private void ShowSpecialBtn(bool show){
		mUITab.mUpgrade10Btn.gameObject.SetActive(show);
		mUITab.mUpgrade100Btn.gameObject.SetActive(show);
		if (show){
			mSpecialBtnTimer = 3;
		}  else {
			mUITab.mRowBtn.interactable = false;
			mDisableRowBtnTimer = 2;
		}
	}

	/// <summary>
	/// Same condition as the level-1 new icon in RefreshUIByGold.
	/// </summary>
	public bool HaveNewIcon(){
		return (mLevel == 1 && GoldManager.instance.CurrentGold >= mGold2Up1Level);
	}

	public GameObject[] mTrails;

	/// <summary>
	/// These toggles use indices 0..5, so mTrails needs at least six entries.
	/// </summary>
	public void AddTrail1(){
		mTrails[0].SetActive(true);
	}

	public void AddTrail2(){
		mTrails[1].SetActive(true);
	}

	public void AddTrail3(){
		mTrails[2].SetActive(true);
	}

	public void AddTrail4(){
		mTrails[3].SetActive(true);
	}

	public void AddTrail5(){
		mTrails[4].SetActive(true);
	}

	public void AddTrail6(){
		mTrails[5].SetActive(true);
	}

	/// <summary>
	/// Number of steps mHitCounter cycles through, matching the sounds BladeSlice1 to BladeSlice6.
	/// </summary>
	private int NUM_ATTACK = 6;
	private bool mIsDoneGiant;
	private float mDoneGiantTimer;

	public PetController mPet;
	/// <summary>
	/// -1 means no pet. Init equips a pet when the saved id is above -1.
	/// </summary>
	public int mCurrentPetID = -1;
	public void EquipPet(){
		mCurrentPetID = 0;
		mPet.Equip();
	}
}
