/*
 * Declares one tab-separated row of the Halloween candy-reward table, with the header line skipped
 * by FileHelpers.
 */
using System;
using FileHelpers;


[IgnoreFirst(1)]
[DelimitedRecord("\t")]
public class ConfigHalloweenRecord
{
	public Int32 ID;
	public Int32 NumCandy;
	public String Reward;
	public Int32 NumReward;
	public String Description;
	public string ImagePath;
	
}
