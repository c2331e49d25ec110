/*
 * Only holds a Text reference that other code fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroTab : MonoBehaviour {
	public Text mCurHeroDPSTxt;
}
