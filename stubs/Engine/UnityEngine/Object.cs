// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal bool mDead;
		string mName;
		public virtual string name { get => mName; set => mName = value; }

		public static implicit operator bool(Object o) => (object)o != null && !o.mDead;
		public static bool operator ==(Object a, Object b) => (object)a == (object)b || !a && !b;
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, false, default, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, true, position, rotation);
		public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

		public static T FindObjectOfType<T>() where T : Object {
			foreach (var c in Engine.Comps()) if (c is T t) return t;
			return null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {}

	public class GameObject : Object {
		internal List<Component> mComps = new List<Component>();
		internal bool mActive = true, mAsset;
		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf => mActive;
		public bool activeInHierarchy => mActive && (transform.mParent == null || transform.mParent.mGo.activeInHierarchy);

		public GameObject() : this("New Game Object") {}
		public GameObject(string name) {
			this.name = name;
			transform = new Transform { mGo = this };
			mComps.Add(transform);
			Engine.sAll.Add(this);
		}

		public void SetActive(bool v) {
			if (mActive == v) return;
			mActive = v;
			if (v) Engine.Wake(this); else Engine.Sleep(this);
		}

		internal Component Add(Type t) {
			var c = (Component)Activator.CreateInstance(t, true);
			c.mGo = this;
			mComps.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component {
			var c = (T)Add(typeof(T));
			Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() {
			foreach (var c in mComps) if (c is T t) return t;
			return default;
		}

		/// <summary>
		/// Inactive children are searched too, while Unity's GetComponentInChildren skips inactive
		/// objects by default.
		/// </summary>
		public T GetComponentInChildren<T>() {
			var r = GetComponent<T>();
			foreach (var k in transform.mKids) if (r == null) r = k.mGo.GetComponentInChildren<T>();
			return r;
		}

		/// <summary>
		/// A method no component has is silently ignored, while Unity's SendMessage logs an error
		/// by default.
		/// </summary>
		public void SendMessage(string methodName) {
			foreach (var c in mComps.ToArray()) Engine.Call(c, methodName);
		}
	}

	public class Component : Object {
		internal GameObject mGo;
		internal bool mEnabled = true, mAwoken, mOn, mStarted;
		public GameObject gameObject => mGo;
		public Transform transform => mGo.transform;
		public override string name { get => mGo.name; set => mGo.name = value; }
		public T GetComponent<T>() => mGo.GetComponent<T>();
		public T GetComponentInChildren<T>() => mGo.GetComponentInChildren<T>();
	}

	public class Behaviour : Component {
		public bool enabled {
			get => mEnabled;
			set {
				mEnabled = value;
				if (value) Engine.Wake(mGo);
				else if (mOn) { mOn = false; Engine.Call(this, "OnDisable"); }
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine);
		public void StopAllCoroutines() {
			foreach (var c in Engine.sCos) if ((object)c.b == this) c.b = null;
		}
	}

	// Positions ignore the parent's rotation and scale: world = parent's world + local.
	public class Transform : Component, IEnumerable {
		internal Transform mParent;
		internal List<Transform> mKids = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion rotation { get; set; }
		public Transform parent { get => mParent; set => SetParent(value); }
		public int childCount => mKids.Count;

		public Vector3 position {
			get => mParent == null ? localPosition : mParent.position + localPosition;
			set => localPosition = mParent == null ? value : value - mParent.position;
		}

		public void SetParent(Transform p, bool worldPositionStays = true) {
			var w = position;
			mParent?.mKids.Remove(this);
			mParent = p;
			p?.mKids.Add(this);
			if (worldPositionStays) position = w;
		}

		public void Rotate(float x, float y, float z) {
			var e = rotation.eulerAngles;
			rotation = new Quaternion { eulerAngles = new Vector3(N(e.x + x), N(e.y + y), N(e.z + z)) };
		}

		static float N(float a) => (a % 360 + 360) % 360;

		public Transform GetChild(int i) => mKids[i];
		/// <summary>
		/// Only a direct child's exact name matches; Unity's Transform.Find also takes paths such
		/// as "a/b".
		/// </summary>
		public Transform Find(string n) => mKids.Find(k => k.name == n);
		public IEnumerator GetEnumerator() => mKids.ToArray().GetEnumerator();
	}
}
