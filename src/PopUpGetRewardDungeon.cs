/*
 * Popup whose button claims the dungeon reward through DungeonManager and then hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpGetRewardDungeon : MonoBehaviour {
	public Text mRewardTxt;
	public Image mRewardImage;
	public Button mGetRewardBtn;

	void Awake() {
		mGetRewardBtn.onClick.AddListener(()=>{
			DungeonManager.instance.GetReward();
			gameObject.SetActive(false);
		});
	}
}
