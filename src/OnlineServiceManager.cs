/*
 * Polls an event endpoint and switches the Halloween and veteran events from its plain-text reply.
 * Update counts a timer down, starts one request when it reaches zero, and on completion enables
 * the event named by the reply and disables the other.
 */
using GFramework;
using UnityEngine;
public class OnlineServiceManager : SingletonMono<OnlineServiceManager> {
	private WWW mRequest;
	public string mEventUrl = "http://events.example/giftcode/event?platform=android";

	private bool mOnEventHalloween;
	public bool IsOnEventHalloween{
		get {
			return mOnEventHalloween;
		}
	}

	private bool mOnEventVeteran;
	public bool IsOnEventVeteran{
		get {
			return mOnEventVeteran;
		}
	}

	private float mTimer;
	/// <summary>
	/// Seconds until the next poll. It starts at 2 minutes, and each reply resets it: 30 minutes
	/// while an event runs, 2 hours on "None", and 2 minutes on an unknown reply or an error.
	/// </summary>
	private float mUpdateTime = 2*60;
	void Update(){
		mTimer -= Time.deltaTime;
		if (mTimer <= 0){
			// Only one request is in flight at a time.
			if (mRequest == null){
				mRequest = new WWW(mEventUrl);
			}
			mTimer = mUpdateTime;
		}

		if (mRequest != null && mRequest.isDone){

			if (mRequest.error == null){
				
				if (mRequest.text == "halloween"){
					mOnEventHalloween = true;
					mOnEventVeteran = false;
					mUpdateTime = 30 * 60;
					VeteranManager.instance.DisableEventVeteran();
					HalloweenManager.instance.EnableEvent();
				} else if (mRequest.text == "veteran") {
					mOnEventHalloween = false;
					mOnEventVeteran = true;
					mUpdateTime = 30 * 60;
					HalloweenManager.instance.DisableEvent();
					VeteranManager.instance.EnableEventVeteran();
				} else if (mRequest.text == "None") {
					mOnEventHalloween = false;
					mOnEventVeteran = false;
					mUpdateTime = 30 * 60 * 4;
					VeteranManager.instance.DisableEventVeteran();
					HalloweenManager.instance.DisableEvent();
				} else {
					mOnEventHalloween = false;
					mOnEventVeteran = false;
					mUpdateTime = 30 * 4;
					VeteranManager.instance.DisableEventVeteran();
					HalloweenManager.instance.DisableEvent();
				}
			} else {
				mOnEventHalloween = false;
				mOnEventVeteran = false;
				mUpdateTime = 30 * 4;
				VeteranManager.instance.DisableEventVeteran();
				HalloweenManager.instance.DisableEvent();
			}
			// Clearing the request lets the next countdown start a new one.
			mRequest = null;
			mTimer = mUpdateTime;
		}
	}

	public void OnEventBtn(){
		if (IsOnEventHalloween){
			PopupManager.instance.mPopUpHalloween.gameObject.SetActive(true);
		} else if (IsOnEventVeteran){
			PopupManager.instance.mPopUpVeteran.gameObject.SetActive(true);
		}
	}
}
