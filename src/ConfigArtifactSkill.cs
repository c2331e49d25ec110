/*
 * Loads artifact skill rows, indexes them by ID after loading, and serves them either as the whole
 * list or by list position.
 */
using GFramework;
using System.Collections.Generic;

[FileHelpers.DelimitedRecord("\t")]
[FileHelpers.IgnoreFirst(1)]
public class ConfigArtifactSkillRecord
{
	public int ID;
	public string DESCRIPTION;
	public string AFFECTED_TYPE;
	public int AFFECTED_PARAM;                    
}

public class ConfigArtifactSkill : GConfigDataTable<ConfigArtifactSkillRecord>
{

	public ConfigArtifactSkill() : base("ConfigSkillArtifact")
	{
	}
	
	protected override void OnDataLoaded()
    {
        this.RebuildIndexField<int>("ID");
    }

	public List<ConfigArtifactSkillRecord> GetConfigArtifactSkill()
	{
		return records;
	}

	/// <summary>
	/// Here id is a zero-based position in the list, not an ID value, and an out-of-range id
	/// throws.
	/// </summary>
	public ConfigArtifactSkillRecord GetConfigArtifactSkill(int id)
	{
		return	records[id];
	}
}
