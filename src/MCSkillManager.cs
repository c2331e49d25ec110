/*
 * Tracks the main character's skills by SKILL_ID, each with a level, remaining active time,
 * cooldown and button. Init sizes the arrays from the skill table, restores levels from the save
 * and wires each button. Update must be called with elapsed seconds to run the timers. Learning
 * pays gold through GoldManager, and a fairy can start a learned idle skill without a cooldown.
 */
using System.Collections.Generic;
using TapOrcUtility;

public class MCSkillManager : GFramework.Singleton<MCSkillManager> {
	private ConfigMCSkillRecord[] mConfigs;
	private MCSkillBtn[] mBtns;
	private int[] mLevel;
	private float[] mActiveTime;
	private float[] mCooldown;

	public void Init(MCSkillBtn[] btns) {
		List<ConfigMCSkillRecord> records = ConfigManager.instance.configMCSkill.GetConfigMCSkill();
		int n = records.Count;
		mBtns = btns;
		mConfigs = new ConfigMCSkillRecord[n];
		mLevel = new int[n];
		mActiveTime = new float[n];
		mCooldown = new float[n];
		foreach (ConfigMCSkillRecord r in records) {
			// SKILL_ID is the slot, so ids must run from 0 to one less than the row count.
			mConfigs[r.SKILL_ID] = r;
		}
		// The save holds one level per skill joined by ';' and needs at least n entries.
		if (SaveGameManager.instance.mSGMCSkill != string.Empty) {
			string[] s = SaveGameManager.instance.mSGMCSkill.Split(';');
			for (int i = 0; i < n; i++) {
				mLevel[i] = int.Parse(s[i]);
			}
		}
		for (int i = 0; i < n; i++) {
			// A fresh copy for each iteration, so each listener keeps its own index.
			int id = i;
			// Clearing first keeps a second Init from adding the handlers twice.
			btns[i].mLearnBtn.onClick.RemoveAllListeners();
			btns[i].mLearnBtn.onClick.AddListener(()=>{
				LevelUp(id);
			});
			btns[i].mActiveBtn.onClick.RemoveAllListeners();
			btns[i].mActiveBtn.onClick.AddListener(()=>{
				if (CanActive(id)) {
					Active(id, false);
				}
			});
		}
		RefreshUI();
	}

	private TapOrcNumber GetCost(int i) {
		ConfigMCSkillRecord c = mConfigs[i];
		// Cost of the next level: at level 2 it is FACTOR_S_G + 3 + TapOrcPow(BASE_S_G, 3,
		// RID_LV_S_G).
		return new TapOrcNumber(c.FACTOR_S_G) + (mLevel[i] + 1) + TapOrcNumber.TapOrcPow(c.BASE_S_G, mLevel[i] + 1, c.RID_LV_S_G);
	}

	private bool CanLearn(int i) {
		return mLevel[i] < mConfigs[i].MAX_LEVEL && GoldManager.instance.CurrentGold >= GetCost(i);
	}

	private bool CanActive(int i) {
		return mLevel[i] > 0 && mActiveTime[i] <= 0 && mCooldown[i] <= 0;
	}

	private void LevelUp(int i) {
		if (!CanLearn(i)) {
			return;
		}
		// The cost is taken before the level rises, so it prices this level-up.
		TapOrcNumber cost = GetCost(i);
		mLevel[i]++;
		GoldManager.instance.PayGold(cost);
		RefreshUI();
	}

	private void Active(int i, bool byFairy) {
		mActiveTime[i] = mConfigs[i].DURATION;
		// The cooldown starts counting once the active time is over; a fairy's activation leaves none.
		mCooldown[i] = byFairy ? 0 : mConfigs[i].COOL_DOWN;
		// Only CRIT_CLICKER acts at once; the other skills are read through IsSkillActive.
		if (i == (int)MCSkillType.CRIT_CLICKER) {
			MainCharacter.instance.ActiveSkill1();
		}
		RefreshUI();
	}

	/// <summary>
	/// Active time runs out first and then the cooldown: DURATION 30 and COOL_DOWN 60 make the
	/// skill usable again after 90 seconds. Timers may stop slightly below zero, which still counts
	/// as over.
	/// </summary>
	public void Update(float dt) {
		for (int i = 0; i < mLevel.Length; i++) {
			if (mActiveTime[i] > 0) {
				mActiveTime[i] -= dt;
			} else if (mCooldown[i] > 0) {
				mCooldown[i] -= dt;
			}
		}
		RefreshTimers();
	}

	// Only the timers change by themselves; levels and costs change through RefreshUI, gold through RefreshUIByGold.
	private void RefreshTimers() {
		for (int i = 0; i < mLevel.Length; i++) {
			// Shows the remaining active time while the skill runs and the cooldown otherwise.
			mBtns[i].mTimerTxt.text = Utility.Float2TimeStr(mActiveTime[i] > 0 ? mActiveTime[i] : mCooldown[i]);
			mBtns[i].mActiveBtn.interactable = CanActive(i);
		}
	}

	private void RefreshUI() {
		for (int i = 0; i < mLevel.Length; i++) {
			MCSkillBtn btn = mBtns[i];
			btn.mNameTxt.text = mConfigs[i].NAME;
			btn.mLevelTxt.text = mLevel[i].ToString();
			btn.mCostTxt.text = GetCost(i).ToString();
		}
		RefreshTimers();
		RefreshUIByGold();
	}

	public void RefreshUIByGold() {
		for (int i = 0; i < mLevel.Length; i++) {
			mBtns[i].mLearnBtn.interactable = CanLearn(i);
		}
	}

	public bool IsSkillActive(MCSkillType type) {
		return mActiveTime[(int)type] > 0;
	}

	public int GetSkillLevel(MCSkillType type) {
		return mLevel[(int)type];
	}

	public int GetSkillValue(MCSkillType type) {
		int l = mLevel[(int)type];
		if (l == 0) {
			return 0;
		}
		ConfigMCSkillRecord c = mConfigs[(int)type];
		// BVS plus FACTOR_S_V for each level above the first, plus the truncated TapOrcPow term,
		// minus 1.
		return c.BVS + c.FACTOR_S_V * (l - 1) + (int)TapOrcNumber.TapOrcPow(c.BASE_S_V, l - 1, c.RID_LV_S_V).ToFloat() - 1;
	}

	public void ResetCountdownAllSkill() {
		for (int i = 0; i < mCooldown.Length; i++) {
			mCooldown[i] = 0;
		}
		RefreshUI();
	}

	private List<int> GetFairySkills() {
		List<int> list = new List<int>();
		for (int i = 0; i < mLevel.Length; i++) {
			// Any learned skill that is not running qualifies, even one on cooldown.
			if (mLevel[i] > 0 && mActiveTime[i] <= 0) {
				list.Add(i);
			}
		}
		return list;
	}

	public bool CanActiveSkillByFairy() {
		return GetFairySkills().Count > 0;
	}

	public void ActiveFairySkill() {
		List<int> list = GetFairySkills();
		// CanActiveSkillByFairy must be true first; on an empty list this index fails.
		int i = list[UnityEngine.Random.Range(0, list.Count)];
		Active(i, true);
		FairyManager.instance.SetFairyStatus(mConfigs[i].NAME);
	}

	public bool HaveNewIcon() {
		for (int i = 0; i < mLevel.Length; i++) {
			// True when some unlearned skill is already affordable.
			if (mLevel[i] == 0 && GoldManager.instance.CurrentGold >= GetCost(i)) {
				return true;
			}
		}
		return false;
	}

	public void Prestige() {
		for (int i = 0; i < mLevel.Length; i++) {
			mLevel[i] = 0;
			mActiveTime[i] = 0;
			mCooldown[i] = 0;
		}
		RefreshUI();
	}

	public string GetMCSkillSave() {
		// Levels in SKILL_ID order, the format Init reads back.
		return string.Join(";", mLevel);
	}
}
