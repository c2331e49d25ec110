/*
 * Loads Halloween rows, indexes them by ID after loading, and returns the table's own row list, so
 * any changes a caller makes reach the table.
 */
using GFramework;
using System.Collections.Generic;

public class ConfigHalloween : GConfigDataTable<ConfigHalloweenRecord>
{

	public ConfigHalloween() : base("ConfigHalloween")
	{
	}
	
	protected override void OnDataLoaded()
    {
        this.RebuildIndexField<int>("ID");
    }

	public List<ConfigHalloweenRecord> GetConfigHalloween()
	{
		return records;
	}
}
