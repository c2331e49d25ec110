// Stand-in for UnityEngine.Events (UnityEvent) and UnityEngine.UI (Button, Text, Image, Slider); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		List<UnityAction> mCalls = new List<UnityAction>();
		public void AddListener(UnityAction call) => mCalls.Add(call);
		public void RemoveAllListeners() => mCalls.Clear();
		public void Invoke() {
			foreach (var c in mCalls.ToArray()) c();
		}
	}
}

namespace UnityEngine.UI {
	public class Button : MonoBehaviour {
		public Events.UnityEvent onClick = new Events.UnityEvent();
		public bool interactable = true;
	}

	public class Text : MonoBehaviour {
		public string text = "";
	}

	public class Image : MonoBehaviour {
		public Sprite sprite;
	}

	public class Slider : MonoBehaviour {
		/// <summary>
		/// A plain field with no clamping to 0..1 and no onValueChanged, unlike Unity's Slider.
		/// </summary>
		public float value;
	}
}
