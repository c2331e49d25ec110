/*
 * Destroys its GameObject when the attached SkeletonAnimation first completes an animation on any
 * track; without that component the object never destroys itself.
 */
using UnityEngine;
using Spine.Unity;

public class SpineAniAutoDestroy : MonoBehaviour {


	private SkeletonAnimation mSkeletonAnimation;

	// Use this for initialization
	void Start () 
	{
		mSkeletonAnimation = gameObject.GetComponent<SkeletonAnimation> ();
		if (mSkeletonAnimation != null) {
			mSkeletonAnimation.state.Complete += AutoDestroy;
		}
	}

	void AutoDestroy(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		Destroy (gameObject);
	}
}
