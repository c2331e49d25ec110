/*
 * Loads diamond rows and finds one by ID with a linear scan.
 */
using GFramework;


[FileHelpers.IgnoreFirst(1)]
[FileHelpers.DelimitedRecord("\t")]
public class ConfigDiamondsRecord
{
    public int ID;
    public string Name;
    public string Description;
    public long Diamonds;
}
public class ConfigDiamonds : GConfigDataTable<ConfigDiamondsRecord>
{
	public ConfigDiamonds():base("ConfigDiamonds")
	{
	}
	
	protected override void OnDataLoaded()
    {
        this.RebuildIndexField<int>("ID");
    }

    /// <summary>
    /// Scans the records in order and returns the first whose ID matches, so a duplicate ID yields
    /// the earlier row; with no match it returns null.
    /// </summary>
    public ConfigDiamondsRecord GetConfigDiamonds(int ID)
    {
      foreach(ConfigDiamondsRecord record in records)
      {
          if(record.ID == ID)
          {
              return record;
          }
      }
        return null;
    }
}
