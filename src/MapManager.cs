/*
 * Sets the background to the current map's sprite, looked up through its ID_BG among the preloaded
 * Background sprites, or to the dungeon image. A map with no row keeps the old background.
 */
using GFramework;
using UnityEngine;

public class MapManager : SingletonMono<MapManager> {
	public SpriteRenderer mBackground;

	protected override void Awake() {
		base.Awake();
		SpriteLoader.instance.PreloadSprite("Background");
	}

	public void ChangeMap(int map) {
		ConfigBGMapRecord bg = ConfigManager.instance.configBGMap.GetOneConfigBGMap(map);
		if (bg != null) {
			mBackground.sprite = SpriteLoader.instance.GetSprite("Background\\" + bg.ID_BG);
		}
	}

	public void GoToDungeon() {
		mBackground.sprite = Resources.Load<Sprite>("Background/dungeon");
	}

	public void LeaveDungeon() {
		ChangeMap(Gameplay.instance.Map);
	}
}
