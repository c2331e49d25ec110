/*
 * Writes each skill's name, level and value into the text at its SKILL_ID, e.g. Name Lv.2 15.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpInfoAllSkillMC : MonoBehaviour {
	public Text[] mSkillTxt;

	public void RefreshUI() {
		foreach (ConfigMCSkillRecord r in ConfigManager.instance.configMCSkill.GetConfigMCSkill()) {
			MCSkillType type = (MCSkillType)r.SKILL_ID;
			mSkillTxt[r.SKILL_ID].text = r.NAME + " Lv." + MCSkillManager.instance.GetSkillLevel(type) + " " + MCSkillManager.instance.GetSkillValue(type);
		}
	}
}
