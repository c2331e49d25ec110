/*
 * Declares one tab-separated row of the dungeon table; FileHelpers skips the header line.
 */
using FileHelpers;

[DelimitedRecord("\t")]
[IgnoreFirst(1)]
public class ConfigDungeonRecord
{
    public int ID;
    public string Reward;
    public int Num;
    public string Description;
    public string ImagePath;
    public string Name;
}
