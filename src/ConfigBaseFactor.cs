/*
 * Loads base-factor rows indexed by LEVEL and exposes only the first row.
 */
using GFramework;

[FileHelpers.DelimitedRecord("\t")]
[FileHelpers.IgnoreFirst(1)]
public class ConfigBaseFactorRecord
{
	public int LEVEL;
	public string NAME;
	public string DESCRIPTION;
	public int FACTOR_G;
	public int BASE_D;
	public int RID_LV_D;
	public int BASE_G;
	public int RID_LV_G;
	public int FACTOR_TIME;
}

public class ConfigBaseFactor : GConfigDataTable<ConfigBaseFactorRecord>
{

	public ConfigBaseFactor() : base("ConfigBaseFactor")
	{
	}
	
	protected override void OnDataLoaded()
    {
        this.RebuildIndexField<int>("LEVEL");
    }

	/// <summary>
	/// Returns the first loaded row regardless of LEVEL, or null when the table is empty, so
	/// callers must check for null.
	/// </summary>
	public ConfigBaseFactorRecord GetConfigBaseFactor()
	{
		if(records.Count>0)
		{
			return records[0];

		}
		return null;
	}
}
