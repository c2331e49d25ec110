/*
 * Pairs a pet skill's button with its cooldown slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetSkillBtn : MonoBehaviour {
	public Button mSkillBtn;
	public Slider mCooldownSlider;
}
