/*
 * Only groups the buttons, texts, image and icon of one upgrade row, handed to MainCharacter by
 * UIMCTab.Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMCUpgradeElement : MonoBehaviour {
	public Button mUpgradeBtn;
	public Button mRowBtn;
	public Button mUpgrade10Btn;
	public Button mUpgrade100Btn;
	public Text mMCNameTxt;
	public Text mGold2UpgradeTxt;
	public Text mIncrDmgTxt;
	public Text mMCLevelTxt;
	public Text mMCCurDmgTxt;
	public Text mMCBaseDmgTxt;
	public Image mUpgradeBtnImage;
	public GameObject mNewIcon;
}
