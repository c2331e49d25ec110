/*
 * Loads hero skill rows, indexes them by the unsigned ID_HERO_SKILL, and finds one skill by linear
 * scan.
 */
using GFramework;

[FileHelpers.DelimitedRecord("\t")]
[FileHelpers.IgnoreFirst(1)]
public class ConfigHeroSkillRecord
{
	public uint ID_HERO_SKILL;
	public string SKILL_TYPE;
	public string NAME;
	public string DESCRIPTION;
	public int VALUE;
}

public class ConfigHeroSkill : GConfigDataTable<ConfigHeroSkillRecord>
{

	public ConfigHeroSkill() : base("ConfigHeroesSkill")
	{
	}
	
	protected override void OnDataLoaded()
    {
        this.RebuildIndexField<uint>("ID_HERO_SKILL");
    }

	public ConfigHeroSkillRecord GetConfigHeroSkill(int id)
	{
		foreach (ConfigHeroSkillRecord skill in records)
		{
			// The uint and the int both widen to long here, so a negative id never matches and the
			// method returns null.
			if (skill.ID_HERO_SKILL == id)
			{
				return skill;
			}
		}
		return null;
	}
}
