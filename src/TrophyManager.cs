/*
 * Tracks trophy progress as counts per type plus the IDs already rewarded, restored from mSGTrophy
 * in Init and written back in the same format by GetTrophySave. An empty save gives no counts and
 * no paid IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GFramework;
using UnityEngine;

public class TrophyManager : Singleton<TrophyManager> {
	Dictionary<string, int> mCounts = new Dictionary<string, int>();
	HashSet<int> mPaid = new HashSet<int>();

	// Save: "TYPE=count" pairs joined by ';', then '|', then the paid ID_TROPHY joined by ','.
	public void Init() {
		mCounts.Clear();
		mPaid.Clear();
		string[] save = SaveGameManager.instance.mSGTrophy.Split('|');
		foreach (string pair in save[0].Split(';', StringSplitOptions.RemoveEmptyEntries)) {
			string[] kv = pair.Split('=');
			mCounts[kv[0]] = int.Parse(kv[1]);
		}
		if (save.Length > 1) {
			mPaid.UnionWith(save[1].Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse));
		}
	}

	public void AddTrophyRecord(string type, int count = 1) {
		mCounts.TryGetValue(type, out int n);
		n += count;
		mCounts[type] = n;
		foreach (ConfigTrophyRecord row in ConfigManager.instance.configTrophy.GetConfigTrophy()) {
			// mPaid.Add comes last and is false for an ID already paid, so each trophy pays once;
			// MISSION "10" pays on the call that takes the count to 10 or more.
			if (row.TYPE_TROPHY == type && n >= int.Parse(row.MISSION) && mPaid.Add(row.ID_TROPHY)) {
				GoldManager.instance.AddDiamond(int.Parse(row.REWARD));
				Debug.Log("Trophy " + row.NAME + ": +" + row.REWARD + " diamonds");
			}
		}
	}

	public string GetTrophySave() {
		return string.Join(";", mCounts.Select(kv => kv.Key + "=" + kv.Value)) + "|" + string.Join(",", mPaid);
	}
}
