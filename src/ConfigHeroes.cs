/*
 * Loads hero definitions, one ConfigHeroesRecord per row, indexes them by ID_HERO after loading,
 * and returns the full row list.
 */
using System.Collections.Generic;
using GFramework;


/// <summary>
/// FileHelpers skips one header line and splits each following line on tabs.
/// </summary>
[FileHelpers.IgnoreFirst(1)]
[FileHelpers.DelimitedRecord("\t")]
public class ConfigHeroesRecord
{
    /// <summary>
    /// Columns fill fields in declaration order, so the file's column order must match this list
    /// exactly.
    /// </summary>
    public int ID_HERO;
    public string NAME;
    public string DISPLAY_NAME;
    public string DESCRIPTION;
    public string AVATAR;
    public float SPEED;
    public int BASE_D;
    public int RID_LV_D;
    public string FACTOR_D_1;
    public string FACTOR_D_2;
    public int BASE_G;
    public int RID_LV_G;
    public string FACTOR_G_1;
    public string FACTOR_G_2;
    public int RID_LV_R;
    public int FACTOR_R_1;
    public int FACTOR_R_2;
    public int ID_SKILL_0;
    /// <summary>
    /// Unlock costs are kept as strings, exactly as the file spells them.
    /// </summary>
    public string GOLD_UNLOCK_SKILL_0;
    public int ID_SKILL_1;
    public string GOLD_UNLOCK_SKILL_1;
    public int ID_SKILL_2;
    public string GOLD_UNLOCK_SKILL_2;
    public int ID_SKILL_3;
    public string GOLD_UNLOCK_SKILL_3;
    public int ID_SKILL_4;
    public string GOLD_UNLOCK_SKILL_4;
    public int ID_SKILL_5;
    public string GOLD_UNLOCK_SKILL_5;
    public int ID_SKILL_6;
    public string GOLD_UNLOCK_SKILL_6;
}
public class ConfigHeroes : GConfigDataTable<ConfigHeroesRecord>
{
    public ConfigHeroes()
        : base("ConfigHeroes")
    {
    }

    protected override void OnDataLoaded()
    {
        this.RebuildIndexField<int>("ID_HERO");
    }

    public List<ConfigHeroesRecord> GetConfigHeroes()
    {
        return records;
    }

}
