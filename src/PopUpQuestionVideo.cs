/*
 * Offers fairy gold: watching pays five times the base amount and skipping pays the base amount,
 * and either choice closes the popup. Opening it shows the five-fold amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpQuestionVideo : MonoBehaviour {
	private const int VIDEO_GOLD_MULTIPLIER = 5;
	public Text mGoldTxt;
	public Button mWatchBtn;
	public Button mSkipBtn;

	void Awake() {
		mWatchBtn.onClick.AddListener(()=>{
			FairyManager.instance.AddGoldFairy(VIDEO_GOLD_MULTIPLIER);
			ActivePopUp(false);
		});
		mSkipBtn.onClick.AddListener(()=>{
			FairyManager.instance.AddGoldFairy(1);
			ActivePopUp(false);
		});
	}

	public void ActivePopUp(bool show) {
		gameObject.SetActive(show);
		if (show) {
			mGoldTxt.text = FairyManager.instance.GetGoldVideoFairy(VIDEO_GOLD_MULTIPLIER);
		}
	}
}
