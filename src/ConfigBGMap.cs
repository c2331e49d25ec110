/*
 * Loads background-map rows, indexes them by MAP, and finds one map's row by linear scan.
 */
using GFramework;
using System.Collections.Generic;

[FileHelpers.DelimitedRecord("\t")]
[FileHelpers.IgnoreFirst(1)]
public class ConfigBGMapRecord
{
	public int MAP;
	public string NAME;
	public int ID_BG;
	public string ENEMY;
}

public class ConfigBGMap : GConfigDataTable<ConfigBGMapRecord>
{

	public ConfigBGMap() : base("ConfigBGMap")
	{
	}
	
	protected override void OnDataLoaded()
    {
        this.RebuildIndexField<int>("MAP");
    }

	public List<ConfigBGMapRecord> GetConfigBGMap()
	{
		return records;
	}

	public ConfigBGMapRecord GetOneConfigBGMap(int map)
	{
		foreach (ConfigBGMapRecord bgmap in records)
		{
			// This compares MAP against map minus one, so map 3 returns the row whose MAP is 2;
			// with no match the method returns null.
			if (bgmap.MAP== map - 1)
			{
				return bgmap;
			}
		}
		return null;
	}
}
