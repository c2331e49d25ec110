/*
 * Loads skill rows as ConfigMCSkillRecord, indexes them by SKILL_ID after loading, and returns the
 * whole row list.
 */
using System.Collections.Generic;
using GFramework;


[FileHelpers.DelimitedRecord("\t")]
[FileHelpers.IgnoreFirst(1)]
public class ConfigMCSkillRecord
{
    /// <summary>
    /// Tab-separated columns fill these fields in declaration order, so adding or moving a field
    /// shifts every later column.
    /// </summary>
    public int SKILL_ID;
    public string NAME;
    public string DESCRIPTION;
    public string AVATAR;
    public int DURATION;
    public int COOL_DOWN;
    public int MAX_LEVEL;
    public int BVS;
    public int BASE_S_V;
    public int FACTOR_S_V;
    public int RID_LV_S_V;
    public int BASE_S_G;
    /// <summary>
    /// This field is kept as text, unlike its integer neighbours.
    /// </summary>
    public string FACTOR_S_G;
    public int RID_LV_S_G;
}
public class ConfigMCSkill : GConfigDataTable<ConfigMCSkillRecord>
{
    public ConfigMCSkill()
        : base("ConfigMCSkill")
    {
    }

    protected override void OnDataLoaded()
    {
        this.RebuildIndexField<int>("SKILL_ID");
    }

    public List<ConfigMCSkillRecord> GetConfigMCSkill()
    {
        return records;
    }
}
