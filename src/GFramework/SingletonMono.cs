/*
 * Each Awake publishes the component as instance, so a later one replaces an earlier one;
 * overrides must call base.Awake.
 */
using UnityEngine;

namespace GFramework {
	public class SingletonMono<T> : MonoBehaviour where T : SingletonMono<T> {
		public static T instance { get; private set; }

		protected virtual void Awake() {
			instance = (T)this;
		}
	}
}
