using System;

namespace GalriTec.Common.Utility
{
    public static class TimeUtility
    {
        /// <summary>
        /// Splits a time in seconds into its shown parts, truncated to hundredths: 65.32 gives
        /// "1", "05" and "32", shown as "1:05.32". Minutes are not padded; negative times count as
        /// zero.
        /// </summary>
        public static void GetFormatTime(float time, out string minute, out string second, out string secondsDecimal)
        {
            // The small bias keeps a float such as 65.32f (stored as 65.3199...) at 32 hundredths.
            long hundredths = (long)Math.Floor(Math.Max(0.0, time) * 100.0 + 0.001);
            minute = (hundredths / 6000).ToString();
            second = (hundredths / 100 % 60).ToString("00");
            secondsDecimal = (hundredths % 100).ToString("00");
        }
    }
}
