/*
 * Dungeon info popup: per-day reward slots, day-state sprites, a fight button and a day text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpInfoDungeon : MonoBehaviour {
	public DungeonRewardUI[] mRewardUI;
	public Sprite mFightSpr;
	public Sprite mCompleteSpr;
	public Sprite mBGOpenDaySpr;
	public Sprite mBGCloseDaySpr;
	public Button mFightBtn;
	public Text mDayText;
}
