/*
 * Loads hero weapon rows, indexes them by HERO_ID rather than by an ID field, and returns the
 * table's own row list.
 */
using GFramework;
using System.Collections.Generic;

public class ConfigHeroesWeapon : GConfigDataTable<ConfigHeroesWeaponRecord>
{

	public ConfigHeroesWeapon() : base("ConfigHeroesWeapon")
	{
	}
	
	protected override void OnDataLoaded()
    {
        this.RebuildIndexField<int>("HERO_ID");
    }

	public List<ConfigHeroesWeaponRecord> GetConfigHeroesWeapon()
	{
		return records;
	}
}
