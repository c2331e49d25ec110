/*
 * Controls an event button that starts hidden: Awake wires its click to
 * OnlineServiceManager.OnEventBtn, and the Enable and Disable methods show or hide it.
 */
using GFramework;
using UnityEngine.UI;

public class VeteranManager : SingletonMono<VeteranManager> {
	public Button mEventBtn;

	protected override void Awake() {
		base.Awake();
		mEventBtn.onClick.AddListener(() => OnlineServiceManager.instance.OnEventBtn());
		mEventBtn.gameObject.SetActive(false);
	}

	public void EnableEventVeteran() {
		mEventBtn.gameObject.SetActive(true);
	}

	public void DisableEventVeteran() {
		mEventBtn.gameObject.SetActive(false);
	}
}
