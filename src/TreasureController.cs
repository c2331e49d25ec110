/*
 * A treasure that opens by itself: the one-second timer counts down each frame, then a random
 * reward is granted at its position and the object is destroyed.
 */
using UnityEngine;

public class TreasureController : MonoBehaviour {
	float mOpenTimer = 1;
	bool mIsHalloweenEvent;

	public bool IsHalloweenEvent {
		get { return mIsHalloweenEvent; }
		set {
			mIsHalloweenEvent = value;
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if (value && sr) {
				sr.sprite = Resources.Load<Sprite>("Treasure/halloween");
			}
		}
	}

	void Update() {
		mOpenTimer -= Time.deltaTime;
		if (mOpenTimer <= 0) {
			FairyManager.instance.GetRandomReward(transform.position);
			Destroy(gameObject);
		}
	}
}
