/*
 * Loads dungeon rows, indexes them by ID after loading, and returns the table's own row list
 * rather than a copy.
 */
using GFramework;
using System.Collections.Generic;

public class ConfigDungeon : GConfigDataTable<ConfigDungeonRecord>
{

	public ConfigDungeon() : base("ConfigDungeon")
	{
	}
	
	protected override void OnDataLoaded()
    {
        this.RebuildIndexField<int>("ID");
    }

	public List<ConfigDungeonRecord> GetConfigDungeon()
	{
		return records;
	}
}
