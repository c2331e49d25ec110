/*
 * UI slots for one dungeon reward day: texts for day, description, value and completion, plus
 * three images.
 */
using UnityEngine;
using UnityEngine.UI;

public class DungeonRewardUI : MonoBehaviour {
	public Text mDayTxt;
	public Text mRewardDescriptionTxt;
	public Text mRewardValueTxt;
	public Text mCompleteTxt;
	public Image mFightImage;
	public Image mBGImage;
	public Image mRewardImage;
}
