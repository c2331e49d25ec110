using GFramework;
using UnityEngine.UI;

public class HalloweenManager : SingletonMono<HalloweenManager> {
	public Button mEventBtn;

	protected override void Awake() {
		base.Awake();
		mEventBtn.onClick.AddListener(() => OnlineServiceManager.instance.OnEventBtn());
		mEventBtn.gameObject.SetActive(false);
	}

	public void EnableEvent() {
		SetEvent(true);
	}

	public void DisableEvent() {
		SetEvent(false);
	}

	// The fairy becomes the witch and the Halloween enemies join the spawns (both read the event state).
	void SetEvent(bool on) {
		mEventBtn.gameObject.SetActive(on);
		FairyManager.instance.ReloadPrefabFairy(on);
		EnemyManager.instance.SetEventHalloween();
	}
}
