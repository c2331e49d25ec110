/*
 * Counts daily mission actions for the local calendar day and grants diamonds when a mission
 * reaches its target. Init loads the mission rows and restores today's counts from the save. A
 * change of day, noticed on the next action or save, clears every count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopUpDailyMissionManager : MonoBehaviour {
	private List<ConfigDailyMissionRecord> mMissions = new List<ConfigDailyMissionRecord>();
	private string mDay;
	private int[] mCount;
	private bool[] mDone;

	// Saved as "yyyy-MM-dd|count:done;count:done;..." with one pair a mission row.
	public void Init() {
		mMissions.Clear();
		ConfigDailyMissionRecord r;
		// Rows are read from id 1 upward until the first missing id, so a gap ends the list.
		for (int id = 1; (r = ConfigManager.instance.configDailyMission.GetConfigDailyMission(id)) != null; id++) {
			mMissions.Add(r);
		}
		StartDay();
		string[] save = SaveGameManager.instance.mSGDailyMission.Split('|');
		// A save from another day is ignored; a same-day save needs one count:done pair per
		// mission.
		if (save[0] == mDay) {
			string[] pairs = save[1].Split(';');
			for (int i = 0; i < mCount.Length; i++) {
				string[] p = pairs[i].Split(':');
				mCount[i] = int.Parse(p[0]);
				mDone[i] = p[1] == "1";
			}
		}
	}

	private static string Today() {
		return DateTime.Now.ToString("yyyy-MM-dd");
	}

	private void StartDay() {
		mDay = Today();
		mCount = new int[mMissions.Count];
		mDone = new bool[mMissions.Count];
	}

	public void UpdateActionDLMission(int kind) {
		if (mDay != Today()) {
			StartDay();
		}
		for (int i = 0; i < mMissions.Count; i++) {
			ConfigDailyMissionRecord r = mMissions[i];
			// Only missions of this kind that are not yet done advance, so each pays once a day.
			if (r.Kind != kind || mDone[i]) {
				continue;
			}
			mCount[i]++;
			if (mCount[i] >= r.TargetAction) {
				mDone[i] = true;
				GoldManager.instance.AddDiamond(r.NumReward);
				Debug.Log("Daily mission done: " + r.Name + ", +" + r.NumReward + " diamonds");
			}
		}
	}

	public string GetDailyMissionSave() {
		// Rolling the day here keeps yesterday's counts out of the save.
		if (mDay != Today()) {
			StartDay();
		}
		string[] pairs = new string[mCount.Length];
		for (int i = 0; i < pairs.Length; i++) {
			pairs[i] = mCount[i] + ":" + (mDone[i] ? 1 : 0);
		}
		return mDay + "|" + string.Join(";", pairs);
	}
}
