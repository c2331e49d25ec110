/*
 * Holds scene references to popup panels and popup objects for other code to reach through the
 * shared instance; SaveGameManager reads the daily-mission save string from here.
 */
using GFramework;
using UnityEngine;

public class PopupManager : SingletonMono<PopupManager> {
	public PopUpNotEnoughDiamonds mpPopUpNotEnoughDiamonds;
	public PopUpInfoDungeon mPopUpInfoDungeon;
	public PopUpGetRewardDungeon mPopUpGetRewardDungeon;
	public PopUpDailyMissionManager popUpDailyMissionManager;
	public PopUpQuestionVideo popUpQuestionVideo;
	public PopUpInfoAllSkillMC mPopUpInfoAllSkillMC;
	public PopUpInfoPet mPopUpInfoPet;
	public GameObject mPopUpQuestionPrestige;
	public GameObject mPopUpHalloween;
	public GameObject mPopUpVeteran;
}
