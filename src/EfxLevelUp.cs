/*
 * Destroys its object once mTimer, counted down each frame, reaches zero.
 */
using UnityEngine;

public class EfxLevelUp : MonoBehaviour {
	public float mTimer;

	void Update() {
		mTimer -= Time.deltaTime;
		if (mTimer <= 0) {
			Destroy(gameObject);
		}
	}
}
