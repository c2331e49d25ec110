// Stand-in for Unity's player loop and scene loading, driven by the host; also Time, Application, AsyncOperation, WaitForSeconds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal class Co { public MonoBehaviour b; public IEnumerator e; public float wake; public int frame; }

		internal static List<GameObject> sAll = new List<GameObject>();
		internal static List<Co> sCos = new List<Co>();
		internal static Dictionary<string, GameObject> sPrefabs = new Dictionary<string, GameObject>();
		internal static string sLoad;
		internal static AsyncOperation sLoadOp;
		static Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
		static List<Object> sKill = new List<Object>();
		static List<(Object o, float t)> sTimed = new List<(Object, float)>();
		static Dictionary<(Type, string), MethodInfo> sMsgs = new Dictionary<(Type, string), MethodInfo>();
		static bool sBuilding;
		static int sFrame;

		public static void RegisterScene(string name, Action build) => sScenes[name] = build;

		public static void LoadScene(string name) {
			foreach (var g in sAll.ToArray()) Kill(g);
			sAll.Clear(); sKill.Clear(); sTimed.Clear(); sCos.Clear();
			sBuilding = true;
			sScenes[name]();
			sBuilding = false;
			foreach (var g in sAll.ToArray()) if (g.transform.mParent == null) Wake(g);
		}

		public static void RegisterPrefab(string path, GameObject prefab) {
			if (path != null) sPrefabs[path] = prefab;
			MarkAsset(prefab);
		}

		static void MarkAsset(GameObject g) {
			g.mAsset = true;
			sAll.Remove(g);
			foreach (var k in g.transform.mKids) MarkAsset(k.mGo);
		}

		public static void Step(float dt = 1f / 30) {
			sFrame++;
			Time.deltaTime = dt;
			Time.time += dt;
			if (sLoad != null) {
				var n = sLoad;
				sLoad = null;
				LoadScene(n);
				sLoadOp.isDone = true;
			}
			sAll.RemoveAll(g => g.mDead);
			for (bool more = true; more;) {
				more = false;
				foreach (var c in Comps()) if (c.mAwoken && !c.mStarted && Live(c)) { c.mStarted = more = true; Call(c, "Start"); }
			}
			foreach (var c in Comps()) if (c.mStarted && Live(c)) Call(c, "Update");
			foreach (var co in sCos.ToArray()) {
				if (!co.b || !co.b.mGo.activeInHierarchy) sCos.Remove(co);
				else if (co.frame < sFrame && Time.time >= co.wake - 1e-4f && !Next(co)) sCos.Remove(co);
			}
			DG.Tweening.DOTween.Tick(dt);
			foreach (var d in sTimed.ToArray()) if (Time.time >= d.t - 1e-4f) { sTimed.Remove(d); sKill.Add(d.o); }
			while (sKill.Count > 0) {
				var o = sKill[0];
				sKill.RemoveAt(0);
				Kill(o);
			}
		}

		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds * 30); i > 0; i--) Step();
		}

		public static List<T> FindAll<T>() {
			var l = new List<T>();
			foreach (var c in Comps()) if (c is T t) l.Add(t);
			return l;
		}

		public static void Quit() {
			foreach (var c in Comps()) Call(c, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void Reset() {
			foreach (var g in sAll) {
				g.mDead = true;
				foreach (var c in g.mComps) c.mDead = true;
			}
			sAll.Clear(); sCos.Clear(); sPrefabs.Clear(); sScenes.Clear(); sKill.Clear(); sTimed.Clear();
			sLoad = null;
			sBuilding = false;
			sFrame = 0;
			Time.time = Time.deltaTime = 0;
			DG.Tweening.DOTween.sAll.Clear();
			iTweenPath.sPaths.Clear();
			Resources.sSprites.Clear();
		}

		internal static List<Component> Comps() {
			var l = new List<Component>();
			foreach (var g in sAll.ToArray()) if (!g.mDead && g.activeInHierarchy) l.AddRange(g.mComps);
			return l;
		}

		static bool Live(Component c) => !c.mDead && c.mEnabled && c.mGo.activeInHierarchy;

		// Awake (once) and OnEnable for the components of an object that is now active, and its children.
		internal static void Wake(GameObject g) {
			if (sBuilding || g.mAsset || g.mDead || !g.activeInHierarchy) return;
			foreach (var c in g.mComps.ToArray()) {
				if (!c.mAwoken) { c.mAwoken = true; Call(c, "Awake"); }
				if (c.mEnabled && !c.mOn && !c.mDead && g.activeInHierarchy) { c.mOn = true; Call(c, "OnEnable"); }
			}
			foreach (var k in g.transform.mKids.ToArray()) Wake(k.mGo);
		}

		internal static void Sleep(GameObject g) {
			foreach (var c in g.mComps.ToArray()) if (c.mOn) { c.mOn = false; Call(c, "OnDisable"); }
			foreach (var k in g.transform.mKids.ToArray()) Sleep(k.mGo);
		}

		/// <summary>
		/// A Start or other message declared to return IEnumerator is called, but its enumerator is
		/// dropped, so it does not run as a coroutine as it would in Unity.
		/// </summary>
		internal static void Call(Component c, string n) {
			var key = (c.GetType(), n);
			if (!sMsgs.TryGetValue(key, out var m)) {
				for (var t = key.Item1; m == null && t != typeof(Component); t = t.BaseType)
					m = t.GetMethod(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				sMsgs[key] = m;
			}
			// Like the engine, an exception in a message is logged and the frame goes on.
			try { m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null); } catch (Exception e) { Debug.LogError(e); }
		}

		internal static void Destroy(Object o, float t) {
			if (t > 0) sTimed.Add((o, Time.time + t)); else sKill.Add(o);
		}

		static void Kill(Object o) {
			if (!o) return;
			if (o is GameObject g) {
				foreach (var k in g.transform.mKids.ToArray()) Kill(k.mGo);
				foreach (var c in g.mComps.ToArray()) End(c);
				g.mDead = true;
				g.transform.mParent?.mKids.Remove(g.transform);
			} else if (o is Component c) {
				End(c);
				c.mGo.mComps.Remove(c);
			}
		}

		static void End(Component c) {
			if (c.mOn) { c.mOn = false; Call(c, "OnDisable"); }
			if (c.mAwoken) Call(c, "OnDestroy");
			c.mDead = true;
		}

		internal static void StartCo(MonoBehaviour b, IEnumerator e) {
			var co = new Co { b = b, e = e };
			if (Next(co)) sCos.Add(co);
		}

		static bool Next(Co co) {
			if (!co.e.MoveNext()) return false;
			co.frame = sFrame;
			co.wake = co.e.Current is WaitForSeconds w ? Time.time + w.mSec : 0;
			return true;
		}

		// Deep copy with new component instances; serializable fields are copied, and references into the copied hierarchy re-pointed.
		internal static Object Clone(Object o, bool place, Vector3 pos, Quaternion rot) {
			var src = o is Component oc ? oc.mGo : (GameObject)o;
			var map = new Dictionary<Object, Object>();
			var g = Copy(src, map);
			g.name = src.name + "(Clone)";
			g.transform.localPosition = place ? pos : src.transform.position;
			if (place) g.transform.rotation = rot;
			foreach (var kv in map) if (kv.Key is Component a && !(a is Transform)) CopyFields(a, (Component)kv.Value, map);
			Wake(g);
			return map[o];
		}

		static GameObject Copy(GameObject s, Dictionary<Object, Object> map) {
			var g = new GameObject(s.name) { mActive = s.mActive };
			Transform t = g.transform, st = s.transform;
			t.localPosition = st.localPosition;
			t.localScale = st.localScale;
			t.rotation = st.rotation;
			map[s] = g;
			map[st] = t;
			foreach (var c in s.mComps) if (!(c is Transform)) {
				var n = g.Add(c.GetType());
				n.mEnabled = c.mEnabled;
				map[c] = n;
			}
			foreach (var k in st.mKids) Copy(k.mGo, map).transform.SetParent(t, false);
			return g;
		}

		/// <summary>
		/// Public fields marked NonSerialized are still copied here, while Unity's Instantiate
		/// leaves them at their initial values.
		/// </summary>
		static void CopyFields(Component a, Component b, Dictionary<Object, Object> map) {
			for (var t = a.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && Ser(f.FieldType))
						f.SetValue(b, Map(f.GetValue(a), map));
		}

		/// <summary>
		/// Fields of other types, such as Serializable classes or structs not listed here, are not
		/// copied and keep the new instance's initial value, while Unity's Instantiate copies them.
		/// </summary>
		static bool Ser(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color)
			|| typeof(Object).IsAssignableFrom(t) || t.IsArray && Ser(t.GetElementType())
			|| t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Ser(t.GetGenericArguments()[0]);

		static object Map(object v, Dictionary<Object, Object> map) {
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a) {
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l) {
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in l) n.Add(Map(x, map));
				return n;
			}
			return v;
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		/// <summary>
		/// Returns simulated game time, while Unity's realtimeSinceStartup measures real time since
		/// startup.
		/// </summary>
		public static float realtimeSinceStartup => time;
	}

	public static class Application {
		public static AsyncOperation LoadLevelAsync(string name) {
			Engine.sLoad = name;
			return Engine.sLoadOp = new AsyncOperation();
		}
	}

	public class AsyncOperation {
		public bool isDone { get; internal set; }
	}

	public class WaitForSeconds {
		internal float mSec;
		public WaitForSeconds(float seconds) { mSec = seconds; }
	}
}
