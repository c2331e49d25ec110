/*
 * Holds the main HUD's buttons, bars and texts and the four upgrade tabs. Awake wires the dungeon,
 * fight-boss and leave-boss buttons to DungeonManager and EnemyManager, and OnTabBtn shows the tab
 * for an index from 0 to 3.
 */
using GFramework;
using UnityEngine.UI;

public class CanvasManager : SingletonMono<CanvasManager> {
	public Button mDungeonBtn;
	public Button mFightBossBtn;
	public Button mLeaveBossBtn;
	public Slider mEnemyHPBar;
	public Slider mBossTimerSlider;
	public Text mEnemyCurrentHP;
	public Text mBossTimerTxt;
	public Text mEnemyCounterText;
	public Text mEnemyName;
	public Text mFairyStatusText;
	public Text mCurDPS;
	public Text mCurTapDmg;
	public Text mCurHeroDPS;
	public Image mFairyStatusImage;
	public UIMCTab mUIMCTab;
	public UIHeroTab mUIHeroTab;
	public UIAntifactTab mUIAntifactTab;
	public UIPetTab mUIPetTab;

	protected override void Awake() {
		base.Awake();
		mDungeonBtn.onClick.AddListener(()=>{
			PopupManager.instance.mPopUpInfoDungeon.gameObject.SetActive(true);
			DungeonManager.instance.RefreshUI();
		});
		mFightBossBtn.onClick.AddListener(()=>{
			EnemyManager.instance.FightBoss();
		});
		mLeaveBossBtn.onClick.AddListener(()=>{
			EnemyManager.instance.LeaveBoss();
		});
	}

	/// <summary>
	/// Any index outside 0 to 3 hides all four tabs.
	/// </summary>
	public void OnTabBtn(int i) {
		mUIMCTab.gameObject.SetActive(i == 0);
		mUIHeroTab.gameObject.SetActive(i == 1);
		mUIAntifactTab.gameObject.SetActive(i == 2);
		mUIPetTab.gameObject.SetActive(i == 3);
	}
}
