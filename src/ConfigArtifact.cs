/*
 * Loads the artifact table, one ConfigArtifactRecord per tab-separated row after the header,
 * indexes it by ID after loading, and returns the loaded row list.
 */
using GFramework;
using System.Collections.Generic;

[FileHelpers.DelimitedRecord("\t")]
[FileHelpers.IgnoreFirst(1)]
public class ConfigArtifactRecord
{
	/// <summary>
	/// Columns fill these fields in declaration order, so the field order must match the file.
	/// </summary>
	public int ID;
	public int MAX_LEVEL;
	public string NAME;
	public int SKILL_TYPE1;
	public int SKILL_TYPE2;
	public int BASE_VALUE_1;
	public int FACTOR_VALUE_1;
	public int BASE_VALUE_2;
	public int FACTOR_VALUE_2;
	public float FACTOR_RELIC_1;
	public float FACTOR_RELIC_2;
	public float FACTOR_RELIC_3;
}

public class ConfigArtifact : GConfigDataTable<ConfigArtifactRecord>
{

	public ConfigArtifact() : base("ConfigArtifact")
	{
	}
	
	protected override void OnDataLoaded()
    {
        this.RebuildIndexField<int>("ID");
    }

	public List<ConfigArtifactRecord> GetConfigArtifact()
	{
		return records;
	}
}
