// Stand-in for the iTween plug-in: MoveTo along a path or to a position, then a message; iTweenPath's named paths.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
	List<Vector3> mPoints;
	float mSpeed, mDistance;
	string mOnComplete;
	bool mStopped;

	public static Hashtable Hash(params object[] args) {
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	// Starts from the current position; "speed" (units a second) wins over "time" (seconds).
	public static void MoveTo(GameObject target, Hashtable args) {
		var p = new List<Vector3> { target.transform.position };
		if (args["path"] is Vector3[] path) p.AddRange(path); else p.Add((Vector3)args["position"]);
		float len = 0;
		for (int i = 1; i < p.Count; i++) len += Vector3.Distance(p[i - 1], p[i]);
		var m = target.AddComponent<iTween>();
		m.mPoints = p;
		m.mOnComplete = args["oncomplete"] as string;
		m.mSpeed = args.ContainsKey("speed") ? Convert.ToSingle(args["speed"]) : len / Convert.ToSingle(args["time"] ?? 1f);
	}

	public static void Stop(GameObject target) {
		foreach (var c in target.mComps) if (c is iTween m) { m.mStopped = true; Destroy(m); }
	}

	void Update() {
		if (mStopped) return;
		// The object moves at a steady speed along straight segments between points, unlike
		// iTween, which eases by default and curves through the points of a path.
		mDistance += mSpeed * Time.deltaTime;
		float d = mDistance;
		for (int i = 1; i < mPoints.Count; i++) {
			float s = Vector3.Distance(mPoints[i - 1], mPoints[i]);
			if (d < s) {
				transform.position = Vector3.MoveTowards(mPoints[i - 1], mPoints[i], d);
				return;
			}
			d -= s;
		}
		transform.position = mPoints[mPoints.Count - 1];
		mStopped = true;
		Destroy(this);
		if (mOnComplete != null) gameObject.SendMessage(mOnComplete);
	}
}

public class iTweenPath : MonoBehaviour {
	internal static Dictionary<string, List<Vector3>> sPaths = new Dictionary<string, List<Vector3>>();
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	void OnEnable() => sPaths[pathName] = nodes;

	public static Vector3[] GetPath(string requestedName) => sPaths.TryGetValue(requestedName, out var n) ? n.ToArray() : null;
}
