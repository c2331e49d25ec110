using UnityEngine;

using Spine.Unity;
using Spine;

/// <summary>
/// Restarts mAnimation once on each enable and deactivates the object when it completes.
/// </summary>
public class SpineAniAutoDisable : MonoBehaviour {

    public string mAnimation;
    public SkeletonAnimation mSkeletonAnimation;

    // Use this for initialization
    void Awake()
    {
        if(mSkeletonAnimation == null)
            mSkeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
     }

    void OnCompleteAni(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        if (mSkeletonAnimation == null)
            mSkeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();  
        // Track 0 is cleared first so the animation plays from its start on every re-enable.
        mSkeletonAnimation.state.ClearTrack(0);
        mSkeletonAnimation.state.SetAnimation(0, mAnimation, false);
        // The handler is removed before it is added, so only one stays across re-enables.
        mSkeletonAnimation.state.Complete -= OnCompleteAni;
        mSkeletonAnimation.state.Complete += OnCompleteAni;
    }

   
}
