// Stand-in for the UnityEngine components the game uses: SpriteRenderer, Animator, AudioSource, Camera.
using System;

namespace UnityEngine {
	public class SpriteRenderer : Component {
		public Sprite sprite;

		public Bounds bounds {
			get {
				var s = sprite ? sprite.mSize : Vector3.zero;
				for (var t = transform; t != null; t = t.mParent) {
					var k = t.localScale;
					s = new Vector3(s.x * k.x, s.y * k.y, s.z * k.z);
				}
				return new Bounds { size = s };
			}
		}
	}

	// No animation data: always in state "idle".
	public struct AnimatorStateInfo {
		public float normalizedTime;
		public bool IsName(string name) => name == "idle";
	}

	public class Animator : Behaviour {
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => default;
		public void SetInteger(string name, int value) {}
		public void SetTrigger(string name) {}
	}

	// No sound device: playing prints the clip's name.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public void Play() => PlayOneShot(clip);
		public void PlayOneShot(AudioClip c) => Console.WriteLine("[sound] " + c?.name);
	}

	public class Camera : Behaviour {
		public static Camera main {
			get {
				foreach (var c in Engine.Comps()) if (c is Camera cam) return cam;
				return null;
			}
		}
	}
}
