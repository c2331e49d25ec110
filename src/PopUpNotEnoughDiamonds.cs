/*
 * Popup that shows or hides itself; its close button hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpNotEnoughDiamonds : MonoBehaviour {
	public Button mCloseBtn;

	void Awake() {
		mCloseBtn.onClick.AddListener(()=>{
			SetActivePopUp(false);
		});
	}

	public void SetActivePopUp(bool show) {
		gameObject.SetActive(show);
	}
}
