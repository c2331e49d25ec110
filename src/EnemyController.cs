/*
 * Drives one spawned enemy through a grow-in animation, taking damage and dying, plus a countdown
 * that ends in an attack for bosses. Callers set BaseMaxHP, BaseGoldReward and the boss flags
 * before Init, which reads them to size HP and the boss timer. Attacked lowers HP and updates the
 * shared HP bar. At zero it plays the Spine die animation, whose completion calls Die to pay out
 * and move on to the next enemy, the next map or out of the dungeon. A boss that outlasts its
 * timer plays its attack animation, whose completion calls Attack.
 */
using UnityEngine;
using Spine.Unity;
using TapOrcUtility;

public class EnemyController : MonoBehaviour {
	public string mEnemyName = string.Empty;
	TapOrcNumber mBaseMaxHP = 0;
	TapOrcNumber mMaxHP;
	TapOrcNumber mCurrentHP = 0;
	public TapOrcNumber BaseMaxHP { set { mBaseMaxHP = value; } }
	public TapOrcNumber MaxHP { get { return mMaxHP; } }

	TapOrcNumber mBaseGoldReward;
	public TapOrcNumber BaseGoldReward { set { mBaseGoldReward = value; } }

	string mIdleAnimation = "idle";
	string mDieAnimation = "die";
	string mHurtAnimation = "hurt";
	string mAttackAnimation = "attack";

	bool mIsBoss;
	public bool IsBoss { get { return mIsBoss; } set { mIsBoss = value; } }

	float mBossTimer;

	bool mIsDungeonBoss;
	public bool IsDungeonBoss { get { return mIsDungeonBoss; } set { mIsDungeonBoss = value; } }

	SkeletonAnimation mSkeletonAnimation;
	SkeletonUtility mSkeletonUtility;

	public float mScaleStart = 0.4f;
	public float mScaleTarget = 1f;
	float mScaleTime = 0.2f;
	bool mOnScaling = false;

	bool mOnAttack;

	public bool mIsHalloweenEnemy = false;
	
	public void Init()
	{
		if (UnityEngine.Random.Range(0, 2) == 1)
		{
			gameObject.transform.Rotate(0f, 180f, 0f);
		}
		if (mIsBoss)
		{
			mBossTimer = 30f;
			// Bosses grow 1.2 times larger and get 30 seconds before they attack.
			mScaleTarget *= 1.2f;
		}
		gameObject.transform.localScale = new Vector3(mScaleStart, mScaleStart, 1f);
		mOnScaling = true;
		Debug.Log(mEnemyName);
		mSkeletonAnimation.state.SetAnimation(0, mIdleAnimation, true);
		// A base HP of 0 leaves mMaxHP and mCurrentHP as they were.
		if (mBaseMaxHP != 0)
		{
			mMaxHP = mBaseMaxHP;
			mCurrentHP = mMaxHP;
		}
		CanvasManager.instance.mEnemyHPBar.value = 1f;
		CanvasManager.instance.mEnemyCurrentHP.text = mCurrentHP.ToString();
	}

	void Awake()
	{
		mSkeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
		mSkeletonUtility = gameObject.GetComponent<SkeletonUtility>();
	}

	void Update()
	{
		if (mOnScaling)
		{
			float currentScale = gameObject.transform.localScale.x;
			// Growth speed makes the scale-in take mScaleTime: from 0.4 to 1 it grows 3 per
			// second, and a boss growing to 1.2 grows 4 per second, both 0.2 s.
			currentScale += Time.deltaTime * (mScaleTarget - mScaleStart) / mScaleTime;
			if (currentScale >= mScaleTarget)
			{
				currentScale = mScaleTarget;
				mOnScaling = false;
			}
			gameObject.transform.localScale = new Vector3(currentScale, currentScale, 1f);
		}
		if (mIsBoss && !mOnAttack && mCurrentHP > 0)
		{
			if (mBossTimer <= 0f && !mOnAttack)
			{
				// When time runs out the boss attacks only if the heroes deal damage or it is a
				// dungeon boss; otherwise the boss fight is left at once.
				if (GFramework.Singleton<HeroManager>.instance.GetHeroesDPS() > 0 || mIsDungeonBoss)
				{
					mOnAttack = true;
					mSkeletonAnimation.state.SetAnimation(0, mAttackAnimation, false);
					mSkeletonAnimation.state.Complete += OnCompleteAttackAnimation;
				}
				else
				{
					EnemyManager.instance.LeaveBoss();
				}
			}
			else if (mBossTimer > 0f)
			{
				CanvasManager.instance.mBossTimerTxt.text = mBossTimer.ToString("0.00");
				// The slider shows the fraction of the 30-second limit still left.
				CanvasManager.instance.mBossTimerSlider.value = mBossTimer / 30f;
			}
			mBossTimer -= Time.deltaTime;
		}
	}

	void Die()
	{
		PopupManager.instance.popUpDailyMissionManager.UpdateActionDLMission(4);
		GFramework.Singleton<TrophyManager>.instance.AddTrophyRecord("KILL_MONTER");

		// Unity destroys the object at the end of the frame, so the rest of Die still runs.
		Destroy(gameObject);

		if (mEnemyName == "Gold King")
		{
			// Gold King pays five times the base gold plus percent bonuses: base 20 with a 10%
			// bonus gives 20*5*110/100 = 110, split into 10 drops of 11; a reward under 10 comes
			// as one drop.
			TapOrcNumber goldReward = mBaseGoldReward * 5 * (100 + GFramework.Singleton<GameParameter>.instance.mIncrEnemyGold + GFramework.Singleton<GameParameter>.instance.mIncrEnemyGoldByArtifact) / 100;
			int numDrops = 10;
			if (goldReward / 10 < 1)
			{
				numDrops = 1;
			}
			TapOrcNumber goldPerDrop = goldReward / numDrops;
			for (int i = 0; i < numDrops; ++i)
			{
				GoldManager.instance.AddEnemyGoldReward(goldPerDrop);
			}
		}
		else if (mEnemyName == "Diamond King")
		{
			GoldManager.instance.AddFairyDiamond(new Vector3(0f, 5f, -7f));
		}
		else
		{
			if (!mIsDungeonBoss)
			{
				TapOrcNumber goldReward = mBaseGoldReward * (100 + GFramework.Singleton<GameParameter>.instance.mIncrEnemyGold + GFramework.Singleton<GameParameter>.instance.mIncrEnemyGoldByArtifact) / 100;
				int numDrops = 10;
				if (goldReward / 10 < 1)
				{
					numDrops = 1;
				}
				TapOrcNumber goldPerDrop = goldReward / numDrops;
				for (int i = 0; i < numDrops; ++i)
				{
					GoldManager.instance.AddEnemyGoldReward(goldPerDrop);
				}
			}
			else
			{
				DungeonManager.instance.InitAndShowPopupReward();
			}
		}

		if (OnlineServiceManager.instance.IsOnEventHalloween && mIsHalloweenEnemy)
		{
			GoldManager.instance.AddHalloweenCandyReward(1);
		}
		
		// Only a regular boss advances the map; a dungeon boss leaves the dungeon and any other
		// enemy is replaced by a new one.
		if (mIsBoss && !mIsDungeonBoss)
		{
			Gameplay.instance.GoToNewMap(true);
		}
		else if (mIsDungeonBoss)
		{
			EnemyManager.instance.LeaveDungeon();
		}
		else
		{
			EnemyManager.instance.CreateEnemy(true);
		}
	}

	public void Attacked(TapOrcNumber dmg, bool byMC = false)
	{
		// Dead enemies ignore hits, so the die animation and its Die callback are set up only
		// once.
		if (mCurrentHP <= 0)
		{
			return;
		}

		if (mIsBoss)
		{
			// Bosses take double damage.
			dmg += dmg;
		}
		mCurrentHP -= dmg;

		if (mCurrentHP <= 0)
		{
			mCurrentHP = 0;
			mSkeletonAnimation.state.SetAnimation(0, mDieAnimation, false);
			mSkeletonAnimation.state.Complete += OnCompleteDieAnimation;
			EnemyManager.instance.mBossDieEfx.SetActive(true);
			if (mIsBoss)
			{
				TOSoundManager.instance.PlaySFX("BossDeath");
				GFramework.Singleton<GameParameter>.instance.mTotalBossKilled++;
			}
			else
			{
				TOSoundManager.instance.PlaySFX("MonsterDeath");
			}
			GFramework.Singleton<GameParameter>.instance.mTotalEnemyKilled++;
		}
		else
		{
			if (byMC)
			{
				mSkeletonAnimation.state.SetAnimation(0, mHurtAnimation, false);
				mSkeletonAnimation.state.Complete += OnCompleteHurtAnimation;
				TOSoundManager.instance.PlaySFX("MonsterTapHit");
			}
		}

		// Dungeon boss HP is copied into DungeonManager.mDungeonBossHP, the field its Init fills
		// from SaveGameManager.
		if (mIsDungeonBoss) DungeonManager.instance.mDungeonBossHP = mCurrentHP;
		// Multiplying before dividing keeps the percent: 250 of 1000 HP gives 25, so the bar shows
		// 0.25.
		TapOrcNumber hpPercent = mCurrentHP * 100 / mMaxHP;
		CanvasManager.instance.mEnemyHPBar.value = hpPercent.ToFloat() / 100;
		CanvasManager.instance.mEnemyCurrentHP.text = mCurrentHP.ToString();
	}

	void OnCompleteHurtAnimation(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		mSkeletonAnimation.state.Complete -= OnCompleteHurtAnimation;
		mSkeletonAnimation.state.SetAnimation(0, mIdleAnimation, true);
	}

	void OnCompleteDieAnimation(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		Die();
	}

	void OnCompleteAttackAnimation(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		Attack();
	}

	public bool CanAttacked()
	{
		// An enemy can't be hit while growing in, dead or in the middle of an attack.
		return !mOnScaling && mCurrentHP > 0 && !mOnAttack;
	}

	public void Attack()
	{
		if (mIsDungeonBoss)
		{
			EnemyManager.instance.LeaveDungeon();
		}
		else
		{
			GFramework.Singleton<HeroManager>.instance.KillRandomHero(mEnemyName);
			EnemyManager.instance.LeaveBoss();
		}
	}
}
