/*
 * Loads daily mission rows, indexes them by ID after loading, and looks a mission up through that
 * ID index.
 */
using GFramework;


[FileHelpers.IgnoreFirst(1)]
[FileHelpers.DelimitedRecord("\t")]
public class ConfigDailyMissionRecord
{
    public int ID;
    public string Name;
    public int Kind;
    public int TargetAction;
    public int NumReward;
}
    public class ConfigDailyMission : GConfigDataTable<ConfigDailyMissionRecord>
    {
        public ConfigDailyMission()
            : base("ConfigDailyMission")
        {
        }

        protected override void OnDataLoaded()
        {
            this.RebuildIndexField<int>("ID");
        }

        public ConfigDailyMissionRecord GetConfigDailyMission(int id)
        {
            // The lookup uses the ID index built in OnDataLoaded, so it depends on loading having
            // finished first.
            return this.FindRecordByIndex<int>("ID",id);
        }
    }
