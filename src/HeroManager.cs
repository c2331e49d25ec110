/*
 * Keeps one Hero per ConfigHeroes row, restored from the save string, and derives each hero's
 * damage from level, shared bonuses and weapon level. Only hired heroes past their revive time add
 * to DPS, and a boss can knock one out unless the shield is on. CalculateGameParameter pushes
 * learned hero skills into GameParameter. The cached damage changes only when
 * RefreshByGameparameter runs again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GFramework;
using TapOrcUtility;
using UnityEngine;

public class HeroManager : Singleton<HeroManager> {
	class Hero {
		public ConfigHeroesRecord mConfig;
		public ConfigHeroesWeaponRecord mWeapon;
		public int mLevel;
		public int mSkills;
		public int mWeaponLevel;
		public float mReviveTime;
		public TapOrcNumber mDamage = 0;
		/// <summary>
		/// Hired (level above 0) and past its revive time, measured on the real-time clock.
		/// </summary>
		public bool IsAlive { get { return mLevel > 0 && Time.realtimeSinceStartup >= mReviveTime; } }
	}

	List<Hero> mHeroes = new List<Hero>();
	bool mShield;

	// Save: "level:skills:weapon" a hero in ConfigHeroes order, joined by ';'.
	public void Init() {
		mHeroes.Clear();
		string[] save = SaveGameManager.instance.mSGHero.Split(';');
		foreach (ConfigHeroesRecord row in ConfigManager.instance.configHeroes.GetConfigHeroes()) {
			Hero h = new Hero { mConfig = row };
			// The first weapon row for this hero, or null when there is none.
			h.mWeapon = ConfigManager.instance.configHeroesWeapon.GetConfigHeroesWeapon().Find(w => w.HERO_ID == row.ID_HERO);
			// Heroes past the end of the save, or with an empty entry, start unhired; 3:2:1 gives
			// level 3, 2 skills and weapon level 1.
			if (mHeroes.Count < save.Length && save[mHeroes.Count] != "") {
				int[] v = save[mHeroes.Count].Split(':').Select(int.Parse).ToArray();
				h.mLevel = v[0];
				h.mSkills = v[1];
				h.mWeaponLevel = v[2];
			}
			mHeroes.Add(h);
		}
	}

	public TapOrcNumber GetHeroesDPS() {
		TapOrcNumber dps = 0;
		foreach (Hero h in mHeroes) {
			if (h.IsAlive) {
				dps += h.mDamage;
			}
		}
		return dps;
	}

	public void KillRandomHero(string bossName) {
		List<Hero> alive = mHeroes.FindAll(h => h.IsAlive);
		if (mShield || alive.Count == 0) {
			return;
		}
		Hero hero = alive[Random.Range(0, alive.Count)];
		// Out for 60 seconds less mDecReviveTime, e.g. 45 seconds when the decrease is 15.
		hero.mReviveTime = Time.realtimeSinceStartup + 60 - GameParameter.instance.mDecReviveTime;
		Debug.Log(bossName + " killed " + hero.mConfig.DISPLAY_NAME);
	}

	public void EnableShield(bool enable) {
		mShield = enable;
	}

	public void GetWeaponByDungeon() {
		List<Hero> hired = mHeroes.FindAll(h => h.mLevel > 0);
		if (hired.Count > 0) {
			// With no hero hired no weapon rises, but damage is still recomputed.
			hired[Random.Range(0, hired.Count)].mWeaponLevel++;
		}
		RefreshByGameparameter();
	}

	// SKILL_TYPE is the name of the GameParameter field the skill raises; the crit chance is a fraction.
	public void CalculateGameParameter() {
		GameParameter p = GameParameter.instance;
		foreach (Hero h in mHeroes) {
			// Learned skills are the first mSkills of ID_SKILL_0, ID_SKILL_1 and so on; unhired
			// heroes add nothing, and values add to what GameParameter already holds.
			for (int k = 0; k < h.mSkills && h.mLevel > 0; k++) {
				int id = (int)typeof(ConfigHeroesRecord).GetField("ID_SKILL_" + k).GetValue(h.mConfig);
				ConfigHeroSkillRecord skill = ConfigManager.instance.configHeroSkill.GetConfigHeroSkill(id);
				FieldInfo f = typeof(GameParameter).GetField(skill.SKILL_TYPE);
				if (f.FieldType == typeof(float)) {
					// VALUE 5 adds 0.05 to a float field, or 5 to an int field below.
					f.SetValue(p, (float)f.GetValue(p) + skill.VALUE / 100f);
				} else {
					f.SetValue(p, (int)f.GetValue(p) + skill.VALUE);
				}
			}
		}
	}

	public void RefreshByGameparameter() {
		GameParameter p = GameParameter.instance;
		foreach (Hero h in mHeroes) {
			// BASE_D grown by level through TapOrcPow, then scaled by the hero and artifact
			// percentages: 30 and 20 give * 150 / 100.
			h.mDamage = TapOrcNumber.TapOrcPow(h.mConfig.BASE_D, h.mLevel, h.mConfig.RID_LV_D) * (100 + p.mIncrAllDmgByHero + p.mIncrAllDmgByArtifact) / 100;
			if (h.mWeapon != null) {
				// Each weapon level adds BASE_DMG percent: BASE_DMG 10 at level 3 gives * 130 /
				// 100.
				h.mDamage = h.mDamage * (100 + h.mWeapon.BASE_DMG * h.mWeaponLevel) / 100;
			}
		}
	}

	public void Prestige() {
		foreach (Hero h in mHeroes) {
			// Weapon levels survive a prestige, while levels and skills do not.
			h.mLevel = 0;
			h.mSkills = 0;
		}
		RefreshByGameparameter();
	}

	public string GetHeroSave() {
		// Uses the format Init reads, one entry per hero in config order.
		return string.Join(";", mHeroes.Select(h => h.mLevel + ":" + h.mSkills + ":" + h.mWeaponLevel));
	}
}
