/*
 * Holds the texts for the two pet-skill cooldowns.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpInfoPet : MonoBehaviour {
	public Text mCooldownSkill1Txt;
	public Text mCooldownSkill2Txt;
}
