/*
 * UI slots for one main-character skill: learn and activate buttons, and texts for name, level,
 * cost and timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class MCSkillBtn : MonoBehaviour {
	public Button mLearnBtn;
	public Button mActiveBtn;
	public Text mNameTxt;
	public Text mLevelTxt;
	public Text mCostTxt;
	public Text mTimerTxt;
}
