/*
 * Loads wish rows, indexes them by ID after loading, and returns the table's own row list.
 */
using System.Collections.Generic;
using GFramework;


[FileHelpers.IgnoreFirst(1)]
[FileHelpers.DelimitedRecord("\t")]
public class ConfigWishRecord
{
    public int ID;
    public string Name;
    public int Kind;
    public int Num;
    /// <summary>
    /// Per is the only fractional column, so the file must hold a value that parses as a float.
    /// </summary>
    public float Per;
}
public class ConfigWish : GConfigDataTable<ConfigWishRecord>
{
    public ConfigWish()
        : base("ConfigWish")
    {
    }

    protected override void OnDataLoaded()
    {
        this.RebuildIndexField<int>("ID");
    }

    public List<ConfigWishRecord> GetConfigWish()
    {
        return records;
    }

}
