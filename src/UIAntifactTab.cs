/*
 * Only holds a Text reference that other code fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAntifactTab : MonoBehaviour {
	public Text mAllDamageIncrTxt;
}
