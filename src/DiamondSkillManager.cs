/*
 * Runs the diamond-priced skills and the auto-tap upgrade. Each of the four skill methods first
 * spends a free perk from mFreePeak for its slot. Otherwise it charges 100 diamonds, and when the
 * balance is short it only shows the not-enough-diamonds popup. Init restores shield state, free
 * perk counts and auto-tap level from SaveGameManager and fills the UI. Update then drives
 * auto-tap attacks, shield expiry and the gold-rain cooldown. Free perk counts return to the save
 * as the string built by GetFreePeakSave.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TapOrcUtility;

public class DiamondSkillManager : GFramework.SingletonMono<DiamondSkillManager> {
	#region Diamond Skill Parameter

	public bool mOnGaint = false;
	public bool mOnGuardianShield = false;
	/// <summary>
	/// Only read while mOnGuardianShield is true; Update turns the shield off once the clock
	/// reaches this time.
	/// </summary>
	public System.DateTime mEndGuardianShieldTime;

	public int mAutoTapLvl = 0;
	public bool mAutoTapEnable = false;
	float mAutoTapTime = 0f;
	[SerializeField] float mTimeBetween2Tap = 1f;
	/// <summary>
	/// Taps per second indexed by mAutoTapLvl 0 to 3; mAutoTapPrice is the diamond cost of buying
	/// the next level from that level, and its 0 at index 3 is what the price text shows at
	/// maximum.
	/// </summary>
	int[] mTapsPerSecond = new int[] { 0, 4, 10, 18 };
	public static int[] mAutoTapPrice = new int[]{100,200,500,0};
	float mTouchEfxTimer = 0f;

	public Button mAutoTapToggleBtn;

	public Image mAutoTapBtnImage;
	public Text mUpdateAutoTapValueText;
	public Button mBtnUpdateAutoTap;
	public Image mNewIconOnAutoTapBtn;
	public Image mNewIconOnUpgradeBtn;
	Sprite mAutoTapBtnEnableSpr;
	Sprite mAutoTapBtnDisableSpr;
	public Text mAutoTapDescriptionTxt;
	public Text mIncrTapTxt;

	public Text[] mUsePeakTxt;
	public GameObject[] mDiamondIcon;
	public Text[] mPriceSkillTxt;
	public Button mRainGoldBtn;
	int[] mFreePeak = new int[4]{0,0,0,0};
	float mRainGoldTimer = 0f;

	private enum DiamondSkillType
	{
		EDT_RainGold = 0,
		EDT_Gaint = 1,
		EDT_RefreshSkill = 2,
		EDT_Shield = 3,
		EDT_Max,
	}

	#endregion

	#region Init & Update
	public void Init() 
	{
		mAutoTapBtnEnableSpr = Resources.Load<Sprite>("UIImage/BtnImage/tap");
		mAutoTapBtnDisableSpr = Resources.Load<Sprite>("UIImage/BtnImage/tapDisable");
		mAutoTapBtnImage.sprite = mAutoTapEnable ? mAutoTapBtnEnableSpr : mAutoTapBtnDisableSpr;

		// A saved end time is parsed only when the shield was active, so mEndGuardianShieldTime
		// keeps its default otherwise.
		mOnGuardianShield = GFramework.Singleton<SaveGameManager>.instance.mSGOnGuardianShield > 0;
		if (mOnGuardianShield)
		{
			mEndGuardianShieldTime = System.DateTime.Parse(GFramework.Singleton<SaveGameManager>.instance.mSGEndGuardianShieldTime);
			GFramework.Singleton<HeroManager>.instance.EnableShield(mOnGuardianShield);
		}

		for (int i = 0; i < (int)DiamondSkillType.EDT_Max; ++i)
		{
			mFreePeak[i] = 0;
		}
		// Saved counts are split on ';'; missing trailing entries stay 0 and extra ones are
		// ignored, e.g. "2;1" gives {2,1,0,0}. A non-numeric entry makes int.Parse throw.
		if (GFramework.Singleton<SaveGameManager>.instance.mSGFreePeak != string.Empty)
		{
			string[] freePeakStringArray = GFramework.Singleton<SaveGameManager>.instance.mSGFreePeak.Split(';');
			for (int i = 0; i < (int)DiamondSkillType.EDT_Max; ++i)
			{
				if (i < freePeakStringArray.Length)
				{
					mFreePeak[i] = int.Parse(freePeakStringArray[i]);
				}
			}
		}

		mAutoTapLvl = GFramework.Singleton<SaveGameManager>.instance.mSGAutoTapLvl;
		mUpdateAutoTapValueText.text = mAutoTapPrice[mAutoTapLvl].ToString();
		// At level 0 the rate is 0, so float division gives positive infinity and Update never
		// reaches the tap threshold; at level 1 the gap is 0.25 s.
		mTimeBetween2Tap = 1f/mTapsPerSecond[mAutoTapLvl];
		if (mAutoTapLvl > 0)
		{
			mAutoTapToggleBtn.gameObject.SetActive(true);
		}
		else
		{
			mAutoTapToggleBtn.gameObject.SetActive(false);
		}
		if (mAutoTapLvl == 3)
		{
			mBtnUpdateAutoTap.gameObject.SetActive(false);
		}
		mAutoTapDescriptionTxt.text = "Auto Tap %d Tap/s".Replace("%d", mTapsPerSecond[mAutoTapLvl].ToString());
		// The next level's gain is only read below level 3 because index 4 does not exist, e.g.
		// level 1 shows +6 Tap/s (10 - 4).
		if (mAutoTapLvl < 3)
		{
			mIncrTapTxt.text = "+" + (mTapsPerSecond[mAutoTapLvl + 1] - mTapsPerSecond[mAutoTapLvl]).ToString() + " Tap/s";
		}
		else
		{
			mIncrTapTxt.text = "Max Level";
			mBtnUpdateAutoTap.interactable = false;
		}

		RefreshUI();
	}

	void Update()
	{
		if (mAutoTapEnable)
		{
			mAutoTapTime += Time.deltaTime;

			// Subtracting the interval instead of zeroing keeps leftover time: at 10 taps/s a 0.25
			// s frame fires one attack and leaves 0.15 s, so the next frame fires again; at most
			// one attack happens per frame.
			if (mAutoTapTime >= mTimeBetween2Tap)
			{
				mAutoTapTime -= mTimeBetween2Tap;
				MainCharacter.instance.Attack();
			}
		}

		if (mOnGuardianShield && mEndGuardianShieldTime.CompareTo(System.DateTime.Now) <= 0)
		{
			mOnGuardianShield = false;
			GFramework.Singleton<HeroManager>.instance.EnableShield(mOnGuardianShield);
		}

		// Counts down the 5-second lockout set by SkillGoldRain and re-enables its button at zero.
		if (mRainGoldTimer > 0f)
		{
			mRainGoldTimer -= Time.deltaTime;

			if (mRainGoldTimer <= 0f)
			{
				mRainGoldTimer = 0f;
				mRainGoldBtn.interactable = true;
			}
		}
	}
	#endregion

	#region Skill
	public void SkillGaint()
	{
		// A free perk is used before the balance is checked, so a free use works even with no
		// diamonds.
		if (mFreePeak[(int)DiamondSkillType.EDT_Gaint] > 0)
		{
			mFreePeak[(int)DiamondSkillType.EDT_Gaint]--;
		}
		else
		{
			if (GoldManager.instance.CurrentDiamond < 100)
			{
				PopupManager.instance.mpPopUpNotEnoughDiamonds.SetActivePopUp(true);
				return;
			}

			GoldManager.instance.PayDiamond(100);
		}
		mOnGaint = true;
		MainCharacter.instance.gameObject.transform.DOScale(new Vector3(2f, 2f, 1f), 0.5f);
		RefreshUI();
	}

	public void SkillGoldRain()
	{
		if (mFreePeak[(int)DiamondSkillType.EDT_RainGold] > 0)
		{
			mFreePeak[(int)DiamondSkillType.EDT_RainGold]--;
		}
		else
		{
			if (GoldManager.instance.CurrentDiamond < 100)
			{
				PopupManager.instance.mpPopUpNotEnoughDiamonds.SetActivePopUp(true);
				return;
			}

			GoldManager.instance.PayDiamond(100);
		}

		GoldManager.instance.AddRainGold(300);
		mRainGoldTimer = 5f;
		mRainGoldBtn.interactable = false;
		RefreshUI();
	}

	public void SkillGuardianShield()
	{
		// An active shield returns before any perk or diamond is spent, so it cannot be bought
		// twice or extended.
		if (mOnGuardianShield)
		{
			return;
		}

		if (mFreePeak[(int)DiamondSkillType.EDT_Shield] > 0)
		{
			mFreePeak[(int)DiamondSkillType.EDT_Shield]--;
		}
		else
		{
			if (GoldManager.instance.CurrentDiamond < 100)
			{
				PopupManager.instance.mpPopUpNotEnoughDiamonds.SetActivePopUp(true);
				return;
			}

			GoldManager.instance.PayDiamond(100);
		}

		mOnGuardianShield = true;
		// The shield lasts one day from purchase.
		mEndGuardianShieldTime = System.DateTime.Now.AddDays(1);
		GFramework.Singleton<HeroManager>.instance.EnableShield(mOnGuardianShield);
		RefreshUI();
	}

	public void SkillRefesh()
	{
		if (mFreePeak[(int)DiamondSkillType.EDT_RefreshSkill] > 0)
		{
			mFreePeak[(int)DiamondSkillType.EDT_RefreshSkill]--;
		}
		else
		{
			if (GoldManager.instance.CurrentDiamond < 100)
			{
				PopupManager.instance.mpPopUpNotEnoughDiamonds.SetActivePopUp(true);
				return;
			}

			GoldManager.instance.PayDiamond(100);
		}

		RefreshUI();
		GFramework.Singleton<MCSkillManager>.instance.ResetCountdownAllSkill();
	}

	public void SkillAutoTap()
	{
		// The price is for the current level; at level 3 it is 0, so the check passes and the
		// level branch below is skipped.
		if (GoldManager.instance.CurrentDiamond < mAutoTapPrice[mAutoTapLvl])
		{
			PopupManager.instance.mpPopUpNotEnoughDiamonds.SetActivePopUp(true);
			return;
		}

		GoldManager.instance.PayDiamond(mAutoTapPrice[mAutoTapLvl]);

		if (mAutoTapLvl < 3)
		{
			if (mAutoTapLvl == 0)
			{
				mAutoTapToggleBtn.gameObject.SetActive(true);
				mNewIconOnAutoTapBtn.gameObject.SetActive(true);
				mAutoTapBtnImage.sprite = mAutoTapEnable ? mAutoTapBtnEnableSpr : mAutoTapBtnDisableSpr;
			}
			mAutoTapLvl++;
			mUpdateAutoTapValueText.text = mAutoTapPrice[mAutoTapLvl].ToString();
			mTimeBetween2Tap = 1f/mTapsPerSecond[mAutoTapLvl];
			mAutoTapDescriptionTxt.text = "Auto Tap %d Tap/s".Replace("%d", mTapsPerSecond[mAutoTapLvl].ToString());

			if (mAutoTapLvl < 3)
			{
				mIncrTapTxt.text = "+" + (mTapsPerSecond[mAutoTapLvl + 1] - mTapsPerSecond[mAutoTapLvl]).ToString() + " Tap/s";
			}
			else
			{
				mIncrTapTxt.text = "Max Level";
			}

			if (mAutoTapLvl == 3)
			{
				mBtnUpdateAutoTap.interactable = false;
			}
		}
	}
		
	public void OnOffAutoTap()
	{
		mNewIconOnAutoTapBtn.gameObject.SetActive(false);
		mAutoTapEnable = !mAutoTapEnable;
		mAutoTapBtnImage.sprite = mAutoTapEnable ? mAutoTapBtnEnableSpr : mAutoTapBtnDisableSpr;
		// While auto-tap runs the screen is kept from sleeping; turning it off hands the timeout
		// back to the system setting.
		Screen.sleepTimeout = (mAutoTapEnable ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting);
	}
	#endregion

	#region Perk
	public void GetRandomPerkReward()
	{
		// Random.Range with int bounds excludes the upper bound, so one of slots 0 to 3 gains a
		// free use.
		mFreePeak[Random.Range(0, (int)DiamondSkillType.EDT_Max)]++;
		RefreshUI();
	}
	#endregion

	#region UI
	public void RefreshUI()
	{
		// Slots follow DiamondSkillType (0 gold rain, 1 giant, 2 refresh, 3 shield); with free
		// uses the price text shows the remaining count and the diamond icon is hidden, otherwise
		// it shows the 100-diamond price.
		if (mFreePeak[1] > 0)
		{
			mUsePeakTxt[1].text = "Free(Dungeon Reward)";
			mDiamondIcon[1].SetActive(false);
			mPriceSkillTxt[1].text = mFreePeak[1].ToString();
		}
		else
		{
			mUsePeakTxt[1].text = "Use Perk";
			mDiamondIcon[1].SetActive(true);
			mPriceSkillTxt[1].text = "100";
		}

		if (mFreePeak[2] > 0)
		{
			mUsePeakTxt[2].text = "Free(Dungeon Reward)";
			mDiamondIcon[2].SetActive(false);
			mPriceSkillTxt[2].text = mFreePeak[2].ToString();
		}
		else
		{
			mUsePeakTxt[2].text = "Use Perk";
			mDiamondIcon[2].SetActive(true);
			mPriceSkillTxt[2].text = "100";
		}

		if (mFreePeak[0] > 0)
		{
			mUsePeakTxt[0].text = "Free(Dungeon Reward)";
			mDiamondIcon[0].SetActive(false);
			mPriceSkillTxt[0].text = mFreePeak[0].ToString();
		}
		else
		{
			mUsePeakTxt[0].text = "Use Perk";
			mDiamondIcon[0].SetActive(true);
			mPriceSkillTxt[0].text = "100";
		}

		if (mFreePeak[3] > 0)
		{
			mUsePeakTxt[3].text = "Free(Dungeon Reward)";
			mDiamondIcon[3].SetActive(false);
			mPriceSkillTxt[3].text = mFreePeak[3].ToString();
		}
		else
		{
			mUsePeakTxt[3].text = "Use Perk";
			mDiamondIcon[3].SetActive(true);
			mPriceSkillTxt[3].text = "100";
		}
	}
	#endregion

	#region Save Load Data
	public string GetFreePeakSave()
	{
		string saveFreePeak = string.Empty;

		for (int i = 0; i < (int)DiamondSkillType.EDT_Max; ++i)
		{
			// E.g. counts {1,0,2,0} build "1;0;2;0;" and the trailing separator is removed below,
			// matching the split in Init.
			saveFreePeak += mFreePeak[i].ToString() + ';';
		}
		if (saveFreePeak.Length > 0)
		{
			saveFreePeak = saveFreePeak.Remove(saveFreePeak.Length - 1);
		}

		return saveFreePeak;
	}
	#endregion
}
