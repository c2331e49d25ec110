// Stand-in for the Spine runtime: animation tracks of one fixed length (no skeleton data), slots, SkeletonAnimation.
using System.Collections.Generic;
using UnityEngine;

namespace Spine {
	public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

	public class TrackEntry {
		internal bool mLoop;
		internal float mTime;
		internal int mLoops;
	}

	public class AnimationState {
		public const float Duration = 0.5f;
		Dictionary<int, TrackEntry> mTracks = new Dictionary<int, TrackEntry>();
		public event CompleteDelegate Complete;

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => mTracks[trackIndex] = new TrackEntry { mLoop = loop };
		public void ClearTrack(int trackIndex) => mTracks.Remove(trackIndex);

		// Complete at each end; a looping track starts over, any other is removed first.
		public void Update(float delta) {
			foreach (var kv in new List<KeyValuePair<int, TrackEntry>>(mTracks)) {
				var e = kv.Value;
				e.mTime += delta;
				while (e.mTime >= Duration - 1e-4f && mTracks.TryGetValue(kv.Key, out var cur) && cur == e) {
					e.mTime -= Duration;
					e.mLoops++;
					if (!e.mLoop) mTracks.Remove(kv.Key);
					Complete?.Invoke(this, kv.Key, e.mLoops);
				}
			}
		}
	}

	public class Slot {
		public float a = 1;
	}

	public class Skeleton {
		Dictionary<string, Slot> mSlots = new Dictionary<string, Slot>();
		public Slot FindSlot(string slotName) => mSlots.TryGetValue(slotName, out var s) ? s : (mSlots[slotName] = new Slot());
	}
}

namespace Spine.Unity {
	public class SkeletonUtility : MonoBehaviour {}
}

// Global so that files using only Spine or only Spine.Unity both find it.
public class SkeletonAnimation : MonoBehaviour {
	public Spine.AnimationState state { get; } = new Spine.AnimationState();
	public Spine.Skeleton skeleton { get; } = new Spine.Skeleton();
	public string AnimationName;
	public bool loop;

	void Awake() {
		if (!string.IsNullOrEmpty(AnimationName)) state.SetAnimation(0, AnimationName, loop);
	}

	void Update() => state.Update(Time.deltaTime);
}
