/*
 * Holds every game configuration table on one shared singleton and fills them all in a single Init
 * call. Each field is passed by ref to ConfigLoader.LoadDataConfig along with a resource path
 * under "Config/". Init is the only code shown that assigns these fields, so it must run before
 * any of them is read.
 */
using GFramework;

public class ConfigManager : Singleton<ConfigManager>
{
    public ConfigBGMap configBGMap;
    public ConfigMap configMap;
    public ConfigHeroes configHeroes;
    public ConfigMCSkill configMCSkill;
    public ConfigBaseFactor configBaseFactor;
	public ConfigHeroSkill configHeroSkill;
	public ConfigArtifact configArtifact;
	public ConfigArtifactSkill configArtifactSkill;
	public ConfigTrophy configTrophy;
	public ConfigWish configWish;
	public ConfigDiamonds configDiamonds;
	public ConfigDailyMission configDailyMission;
	public ConfigDungeon configDungeon;
	public ConfigHeroesWeapon configHeroesWeapon;
	public ConfigHalloween configHalloween;

    public void Init()
    {
        // Paths do not always match field names. configHeroSkill reads "ConfigHeroesSkill" and
        // configArtifactSkill reads "ConfigSkillArtifact", so check the path string when renaming
        // or adding a table.
        ConfigLoader.LoadDataConfig(ref configBGMap, "Config/ConfigBGMap");
        ConfigLoader.LoadDataConfig(ref configMap, "Config/ConfigMap");
        ConfigLoader.LoadDataConfig(ref configHeroes, "Config/ConfigHeroes");
        ConfigLoader.LoadDataConfig(ref configMCSkill, "Config/ConfigMCSkill");
        ConfigLoader.LoadDataConfig(ref configBaseFactor, "Config/ConfigBaseFactor");
		ConfigLoader.LoadDataConfig(ref configHeroSkill, "Config/ConfigHeroesSkill");
		ConfigLoader.LoadDataConfig(ref configArtifact, "Config/ConfigArtifact");
		ConfigLoader.LoadDataConfig(ref configArtifactSkill, "Config/ConfigSkillArtifact");
		ConfigLoader.LoadDataConfig(ref configTrophy, "Config/ConfigTrophy");
		ConfigLoader.LoadDataConfig(ref configWish, "Config/ConfigWish");
		ConfigLoader.LoadDataConfig(ref configDiamonds, "Config/ConfigDiamonds");
		ConfigLoader.LoadDataConfig(ref configDailyMission, "Config/ConfigDailyMission");
		ConfigLoader.LoadDataConfig(ref configDungeon, "Config/ConfigDungeon");
		// Halloween is loaded before HeroesWeapon, which is the reverse of their field order.
		// Nothing in this method depends on that order.
		ConfigLoader.LoadDataConfig(ref configHalloween, "Config/ConfigHalloween");
		ConfigLoader.LoadDataConfig(ref configHeroesWeapon, "Config/ConfigHeroesWeapon");
    }
}
