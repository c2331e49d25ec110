/*
 * Loads per-map tuning rows indexed by MAP, but picks a row by a map-number threshold rather than
 * through that index.
 */
using GFramework;


[FileHelpers.IgnoreFirst(1)]
[FileHelpers.DelimitedRecord("\t")]
public class ConfigMapRecord
{
    public int MAP;
    public int RID_LV_B_HP;
    public int BASE_B_HP;
    public int FACTOR_B_HP;
    public int RID_LV_B_G;
    public int BASE_B_G;
    public int FACTOR_B_G;
    public int FACTOR_E_HP;
    public int FACTOR_E_HP_2;
    public int FACTOR_E_G_1;
    public int FACTOR_E_G_2;
    public int BASE_F;
    public int RID_LV_F;
    public int FACTOR_F_G;
    public int BASE_FREE_GOLD;
    public int RID_LV_FREE_GOLD;
}
    public class ConfigMap : GConfigDataTable<ConfigMapRecord>
    {
        public ConfigMap()
            : base("ConfigMap")
        {
        }

        protected override void OnDataLoaded()
        {
            this.RebuildIndexField<int>("MAP");
        }

        /// <summary>
        /// Returns null on an empty table; otherwise maps below 80 take the first row and all
        /// others take the second.
        /// </summary>
        public ConfigMapRecord GetConfigMap(int map)
        {
          
            if (records.Count > 0)
            {
            		if(map<80)
            		{
            			   return records[0];
            		}else{
            			   // Map 79 gets records[0] and map 80 gets records[1]; with only one row
            			   // loaded, map 80 or above throws.
            			   return records[1];
            		}

            }
            return null;
        }
    }
