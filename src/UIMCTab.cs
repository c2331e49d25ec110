/*
 * Init passes this tab's upgrade element to MainCharacter.instance as its UITab.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMCTab : MonoBehaviour {
	public UIMCUpgradeElement mUIMCUpgradeElement;
	public Text mCurTapDmgTxt;
	public GameObject mNewIcon;

	public void Init() {
		MainCharacter.instance.UITab = mUIMCUpgradeElement;
	}
}
