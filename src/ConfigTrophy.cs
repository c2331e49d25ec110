/*
 * Loads trophy rows, indexes them by ID_TROPHY after loading, and hands out the table's own list.
 */
using GFramework;
using System.Collections.Generic;

[FileHelpers.DelimitedRecord("\t")]
[FileHelpers.IgnoreFirst(1)]
public class ConfigTrophyRecord
{
	/// <summary>
	/// MISSION and REWARD are kept as raw text from their columns.
	/// </summary>
	public int ID_TROPHY;
	public string TYPE_TROPHY;
	public string MISSION;
	public string REWARD;
	public string NAME;
	public string AVATAR;
}

public class ConfigTrophy : GConfigDataTable<ConfigTrophyRecord>
{

	public ConfigTrophy() : base("ConfigTrophy")
	{
	}
	
	protected override void OnDataLoaded()
    {
        this.RebuildIndexField<int>("ID_TROPHY");
    }

	public List<ConfigTrophyRecord> GetConfigTrophy()
	{
		return records;
	}
}
