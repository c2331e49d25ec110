/*
 * Declares one tab-separated row of per-hero weapon stats; FileHelpers fills these fields in
 * declaration order and skips the header line.
 */
using System;
using FileHelpers;

[DelimitedRecord("\t")]
[IgnoreFirst(1)]
public class ConfigHeroesWeaponRecord
{
	public int HERO_ID;
	public String WEAPON_NAME;
	public int BASE_DMG;
	public int RID_LV_D;
	public String SPECIAL_EFFECT;
	public int BASE_EFFECT;
	public int RID_LV_EFFECT;
}
