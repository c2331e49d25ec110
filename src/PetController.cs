/*
 * Runs an equipped pet that wanders the scene and fires two timed skills. Equip shows the pet and
 * its two skill buttons and seeds the timers. Start sets the idle loop and starts a chain of move
 * tweens that repeats itself. Update advances both timers each frame, fires a skill when its timer
 * fills, and refreshes the popup countdowns and the button sliders.
 */
using UnityEngine;
using GFramework;
using DG.Tweening;
using TapOrcUtility;
using UnityEngine.UI;
using Spine.Unity;

public class PetController : MonoBehaviour
{
	private SkeletonAnimation mAnimation;
	public PetSkillBtn mSkillBtn1;
	public PetSkillBtn mSkillBtn2;
	private float mCoolDownSkill1 = 20;
	private float mCoolDownSkill2 = 300;
	private float mCoolDownTimer1;
	private float mCoolDownTimer2;
	
	public void Equip()
	{
		gameObject.SetActive(true);
		CanvasManager.instance.mUIPetTab.mUIPetElement.gameObject.SetActive(true);
		mSkillBtn1.gameObject.SetActive(true);
		mSkillBtn1.mSkillBtn.interactable = false;
		mSkillBtn2.gameObject.SetActive(true);
		mSkillBtn2.mSkillBtn.interactable = false;
		mCoolDownTimer1 = mCoolDownTimer2 = 0;
		// Seeding timer 1 at 2–5 seconds brings the first fairy call forward: a start of 3 fires
		// it after 17 seconds.
		mCoolDownTimer1 = Random.Range(2f, 5f);
	}
	
	void Start()
	{
		mAnimation = gameObject.GetComponent<SkeletonAnimation>();
		mAnimation.state.SetAnimation(0, "idle", true);
		
		RandomMove();
	}
	
	void RandomMove()
	{
		Vector3 target = gameObject.transform.position;
		float duration = Random.Range(1f, 1.5f);
		// 70% of the time the pet crosses to the other side of x = 0 and the move gets one extra
		// second. Otherwise the target stays at the current position, so the tween is just a 1–1.5
		// second pause.
		if (Random.Range(0f, 1f) <= 0.7f)
		{
			float x = Random.Range(0.5f, 2.5f);
			if (gameObject.transform.position.x > 0)
			{
				x = -x;
				gameObject.transform.rotation = Quaternion.identity;
				gameObject.transform.Rotate(0, 180, 0);
			}
			else
			{
				gameObject.transform.rotation = Quaternion.identity;
			}
			target = new Vector3(x, Random.Range(0f, 2f), -9);
			duration += 1;
		}
		// OnComplete calls RandomMove again, so the pet keeps wandering with no other trigger.
		gameObject.transform.DOMove(target, duration).OnComplete(RandomMove);
	}

	void Update()
	{
		mCoolDownTimer1 += Time.deltaTime;
		mCoolDownTimer2 += Time.deltaTime;
		if (mCoolDownTimer1 >= mCoolDownSkill1)
		{
			// Subtracting instead of zeroing keeps the overshoot, so calls stay on a steady
			// 20-second rhythm.
			mCoolDownTimer1 -= mCoolDownSkill1;
			FairyManager.instance.CallFairyFromPet();
		}
		if (mCoolDownTimer2 >= mCoolDownSkill2)
		{
			mCoolDownTimer2 -= mCoolDownSkill2;
			GoldManager.instance.AddDiamondFromPet(gameObject.transform.position);
			mAnimation.state.SetAnimation(0, "skill", false);
			// The handler unsubscribes itself, so idle is restored once per skill use.
			mAnimation.state.Complete += OnCompleteSkillAnimation;
		}
		PopUpInfoPet popup = PopupManager.instance.mPopUpInfoPet;
		popup.mCooldownSkill1Txt.text = "Cooldown " + Utility.Float2TimeStr(mCoolDownSkill1 - mCoolDownTimer1, true);
		popup.mCooldownSkill2Txt.text = "Cooldown " + Utility.Float2TimeStr(mCoolDownSkill2 - mCoolDownTimer2, true);
		mSkillBtn1.mCooldownSlider.value = mCoolDownTimer1 / mCoolDownSkill1;
		mSkillBtn2.mCooldownSlider.value = mCoolDownTimer2 / mCoolDownSkill2;
	}
	
	private void OnCompleteSkillAnimation(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		mAnimation.state.Complete -= OnCompleteSkillAnimation;
		mAnimation.state.SetAnimation(0, "idle", true);
	}
}
