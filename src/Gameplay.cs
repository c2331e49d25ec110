/*
 * Runs the game flow. Start loads config and save data, restores the map and prestige count, then
 * initialises the managers in dependency order before spawning enemies and showing the map. Map
 * changes, dungeon entry and prestige each rebuild enemies or the background, and the relic payout
 * follows the current map.
 */
using GFramework;

public class Gameplay : SingletonMono<Gameplay> {
	public static string sGameVersion = "1.0.0";
	public int Map = 1;
	public int NumPrestige { get; set; }
	public bool isUseAdsVideo = true;

	/// <summary>
	/// The save must be loaded before anything reads it, and GameParameter.Refresh runs only after
	/// heroes and the main character are set up.
	/// </summary>
	public void Start() {
		ConfigManager.instance.Init();
		SaveGameManager.instance.LoadGame();
		Map = SaveGameManager.instance.mSGMap;
		NumPrestige = SaveGameManager.instance.mSGNumPrestige;
		TrophyManager.instance.Init();
		PopupManager.instance.popUpDailyMissionManager.Init();
		GameParameter.instance.Init();
		GoldManager.instance.Init();
		HeroManager.instance.Init();
		MainCharacter.instance.InitMCSkill();
		MainCharacter.instance.Init();
		GameParameter.instance.Refresh();
		InitEnemies();
		DiamondSkillManager.instance.Init();
		DungeonManager.instance.Init();
		FairyManager.instance.Init();
		MapManager.instance.ChangeMap(Map);
		RefreshRelic();
	}

	void InitEnemies() {
		EnemyManager.instance.Init();
		EnemyManager.instance.PreLoadAllEnemy();
		EnemyManager.instance.CreateEnemy(true);
	}

	// Relics for a prestige: one a map past the first, raised by mIncrRelicWhenPresgite percent.
	void RefreshRelic() {
		// Integer arithmetic: map 11 with 20 percent gives 10 * 120 / 100 = 12, and map 1 gives 0.
		MainCharacter.instance.mRelicWhenPrestige = (Map - 1) * (100 + GameParameter.instance.mIncrRelicWhenPresgite) / 100;
	}

	/// <summary>
	/// With isNext false the same map is rebuilt; the highest level reached never falls.
	/// </summary>
	public void GoToNewMap(bool isNext) {
		if (isNext) {
			Map++;
		}
		GameParameter.instance.mHighestLevel = System.Math.Max(GameParameter.instance.mHighestLevel, Map);
		InitEnemies();
		MapManager.instance.ChangeMap(Map);
		RefreshRelic();
		SaveGameManager.instance.SaveGame();
		// The dungeon opens from map 40: its button follows the map reached.
		DungeonManager.instance.Init();
	}

	public void GoToDungeon() {
		CanvasManager.instance.mDungeonBtn.gameObject.SetActive(false);
		MapManager.instance.GoToDungeon();
		EnemyManager.instance.CreateDungeonBoss();
	}

	public void ForceSaveGame() {
		SaveGameManager.instance.SaveGame();
	}

	public void Prestige() {
		Map = 1;
		CanvasManager.instance.mDungeonBtn.gameObject.SetActive(false);
		InitEnemies();
		MapManager.instance.ChangeMap(Map);
		FairyManager.instance.Prestige();
		RefreshRelic();
	}

	public void OnApplicationQuit() {
		ForceSaveGame();
	}
}
