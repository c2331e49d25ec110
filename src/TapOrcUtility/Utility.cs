/*
 * Formats a second count as zero-padded mm:ss, or as hh:mm:ss when haveHour is set, clamping
 * negatives to zero and dropping fractions.
 */
using UnityEngine;

namespace TapOrcUtility
{
    public class Utility
    {
       
        public static string Float2TimeStr(float f, bool haveHour = false)
        {
            string str = string.Empty;
            if (f < 0) f = 0;

            int i = (int)f;
            if (haveHour)
            {
                // Hours are padded to two digits but not capped, so 100 hours prints three digits.
                int hour = i / 3600; i %= 3600;
                if (hour < 10)
                {
                    str = "0" + hour.ToString() + ":";
                }
                else 
                {
                    str = hour.ToString() + ":";
                }
            }

            // Without haveHour the minutes are not capped, so 3725 gives 62:05; with haveHour it
            // gives 01:02:05.
            int min = i / 60; i %= 60;
            if (min < 10)
            {
                str = str + "0" + min.ToString() + ":";
            }
            else
            {
                str = str + min.ToString() + ":";
            }
          

            int sec = i;
            if (sec < 10)
            {
                str = str + "0" + sec.ToString();
            }
            else
            {
                str = str + sec.ToString();
            }

            return str;
        }

    }

}
