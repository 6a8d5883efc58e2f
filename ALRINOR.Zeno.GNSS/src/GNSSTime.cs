/*
 * Holds GPS time as a week number plus milliseconds into that week and converts it to and from a
 * Modified Julian Date (a double) and a DateTime. Every DateTime conversion goes through the MJD
 * form: DateTime to MJD to week/ms, and week/ms to MJD to DateTime. The static clock shares one
 * base time and tick count across all callers. Init must run before Now; until then Now returns
 * the default base of week 0, 0 ms.
 */
using System;
using ALRINOR.SystemUtilities;

namespace ALRINOR.Zeno.GNSS
{
    public struct GNSSTime
    {
        private const uint SEC_PER_MIN = 60;
        private const uint SEC_PER_HOUR = SEC_PER_MIN * 60;
        private const uint SEC_PER_DAY = SEC_PER_HOUR * 24;

        private const uint MSEC_PER_SEC = 1000;
        private const uint MSEC_PER_DAY = MSEC_PER_SEC * SEC_PER_DAY;
        /// <summary>
        /// 7 * 86,400,000 = 604,800,000 ms per week, which fits in a uint.
        /// </summary>
        private const uint MSECS_PER_WEEK = 7 * MSEC_PER_DAY;

        public ushort unGPSweek;
        public uint ulGPSMilliSeconds;

        private static Int64 s_lBaseTicks;
        private static GNSSTime s_BaseTime;

        public GNSSTime(ushort unWeek, uint ulMilliSeconds)
        {
            unGPSweek = unWeek;
            ulGPSMilliSeconds = ulMilliSeconds;
        }

        public void Reset()
        {
            unGPSweek = 0;
            ulGPSMilliSeconds = 0;
        }

        public bool IsValid()
        {
            // Week 0 counts as invalid, so a default or Reset value fails this check. A
            // millisecond value exactly equal to one week still passes.
            return ((unGPSweek > 0) && (ulGPSMilliSeconds <= MSECS_PER_WEEK));
        }

        /// <summary>
        /// Returns the unsigned distance in milliseconds between the two times, so the order of the
        /// two arguments does not matter.
        /// </summary>
        public uint TimeSpan(GNSSTime otherTime)
        {
            if (unGPSweek == otherTime.unGPSweek)
            {
                if (ulGPSMilliSeconds > otherTime.ulGPSMilliSeconds)
                {
                    return ulGPSMilliSeconds - otherTime.ulGPSMilliSeconds;
                }
                else
                {
                    return otherTime.ulGPSMilliSeconds - ulGPSMilliSeconds;
                }
            }
            else
            {
                if (unGPSweek < otherTime.unGPSweek)
                {
                    // Adds the rest of this week plus the whole weeks in between plus the other
                    // time's offset; e.g. week 1 at 0 ms to week 2 at 0 ms gives 1 week. The cast
                    // to uint truncates spans above about 7 weeks.
                    return (uint)((MSECS_PER_WEEK - ulGPSMilliSeconds) + (MSECS_PER_WEEK * (otherTime.unGPSweek - unGPSweek - 1)) + otherTime.ulGPSMilliSeconds);
                }
                else
                {
                    // Mirrors the branch above with the two times swapped, for the case where this
                    // time is the later one.
                    return (uint)((MSECS_PER_WEEK - otherTime.ulGPSMilliSeconds) + (MSECS_PER_WEEK * (unGPSweek - otherTime.unGPSweek - 1)) + ulGPSMilliSeconds);
                }
            }
        }

        public void ConvertTo(out DateTime dtDateTime)
        {
            Convert(unGPSweek, ulGPSMilliSeconds, out dtDateTime);
        }

        public void ConvertTo(out double dMjd)
        {
            Convert(unGPSweek, ulGPSMilliSeconds, out dMjd);
        }

        public void ConvertFrom(DateTime dtDateTime)
        {
            Convert(dtDateTime, out unGPSweek, out ulGPSMilliSeconds);
        }

        public void ConvertFrom(double dMjd)
        {
            Convert(dMjd, out unGPSweek, out ulGPSMilliSeconds);
        }

        public static void Convert(DateTime dtDateTime, ref GNSSTime dtGNSSTime)
        {
            Convert(dtDateTime, out dtGNSSTime.unGPSweek, out dtGNSSTime.ulGPSMilliSeconds);
        }

        /// <summary>
        /// ulGPSMilliSeconds is the offset within the week, so the whole days from that offset are
        /// added on top of week * 7.
        /// </summary>
        public static void Convert(ushort unGPSweek, uint ulGPSMilliSeconds, out double dMjd)
        {
            // Convert to seconds
            Double msec_in_day = ulGPSMilliSeconds / 1000.0d;

            // Compute days in modified Julian terms            
            Int64 days_total = 44244 + (unGPSweek * 7) + (Int64)(msec_in_day / 86400.0d);

            // Compute the fractional part of the day
            Double frac_day = Math.IEEERemainder(msec_in_day, 86400.0d);

            // IEEERemainder rounds the quotient to the nearest integer, so the remainder can be
            // negative. For 129,600 s (1.5 days), the quotient rounds to 2 and gives -43,200;
            // adding 86,400 gives 43,200 s, half a day. The whole-day count from the truncating
            // cast is still 1.
            if (frac_day < 0.0d)
            {
                frac_day += 86400.0d;
            }

            // Back into milliseconds
            frac_day = frac_day * 1000.0d;

            dMjd = days_total + (frac_day / 86400000.0d);
        }

        public static void Convert(ushort unGPSweek, uint ulGPSMilliSeconds, out DateTime dtDateTime)
        {
            double dMjd = 0.0;
            Convert(unGPSweek, ulGPSMilliSeconds, out dMjd);
            Convert(dMjd, out dtDateTime);
        }

        public static void Convert(double dMjd, out DateTime dtDateTime)
        {
            Double JD = dMjd + 2400000.5f; // Convert modified julian time to general julian time.
            Double fraction = Math.Round((dMjd - Math.Floor(dMjd)) * 86400000.0d);
            Double frac_s = fraction / 1000.0d;

            // pDate1 is the day number. The shifted count is split into years of 365.25 days and
            // months of 30.6001 days counted from March, so the leap day falls at the end of the
            // counted year.
            int pDate1 = (int)(JD + 0.5);
            int pDate2 = pDate1 + 1537;
            int pYear = (int)((pDate2 - 122.1) / 365.25);
            int pYearDays = (int)(pYear * 365.25);
            int pMonth = (int)((pDate2 - pYearDays) / 30.6001);
            int pDay = pDate2 - pYearDays - (int)(pMonth * 30.6001);

            // pMonth values 4 to 13 map to March through December, and 14 or 15 map to January or
            // February.
            int pCalMonth = pMonth - 1 - 12 * (int)(pMonth / 14.0);
            // January and February belong to the next calendar year: (7 + month) / 10 is 1 from
            // March on and 0 before March.
            int pCalYear = pYear - 4715 - (int)((7 + pCalMonth) / 10);

            int pHour = (int)(frac_s / 3600);
            frac_s -= pHour * 3600;
            int pMin = (int)(frac_s / 60);
            frac_s -= pMin * 60;

            // Seconds are cast to int, so the milliseconds rounded earlier are dropped here. The
            // result has an unspecified DateTimeKind.
            dtDateTime = new System.DateTime(pCalYear, pCalMonth, pDay, pHour, pMin, (int)frac_s);
        }

        /// <summary>
        /// The cast truncates toward zero, which equals floor for MJDs after the base day. For
        /// example, MJD 44251.5 gives week 1, day 0 and 43,200,000 ms.
        /// </summary>
        public static void Convert(double dMjd, out ushort unGPSweek, out uint ulGPSMilliSeconds)
        {
            Int64 days_mod_jul = (Int64)dMjd;
            Double fraction = ((dMjd - Math.Floor(dMjd)) * 86400000.0d);

            unGPSweek = (ushort)((days_mod_jul - 44244) / 7);

            // Pull down the total week count to the weeks and then add the left over days
            Double day_and_frac = (((days_mod_jul - 44244) % 7) * 86400000.0d) + fraction;

            // Convert to seconds
            Double seconds = (day_and_frac / 1000.0d);

            // Convert back to milliseconds and hand it back
            ulGPSMilliSeconds = (uint)Math.Round(seconds * 1000.0d);
        }

        public static void Convert(DateTime dtDateTime, out Double dMjd)
        {
            int year = dtDateTime.Year, month = dtDateTime.Month;

            // January and February are treated as months 13 and 14 of the previous year, as the
            // calendar formula requires.
            if (month <= 2)
            {
                --year;
                month += 12;
            }

            // Accounts for discrepancy of Gregorian and Julian calendars
            Int64 sum = (Int64)(2 - year / 100 + year / 400);

            // The time of day is computed in milliseconds and then turned into a fraction of the day.

            Double secs = (double)dtDateTime.Second + ((double)dtDateTime.Millisecond / 1000.0d);

            // For 1980-01-06 this computes 722829 + 428 + (6 - 13) - 679006 = 44244, the same base
            // day that week 0 maps to above.
            Int64 jul_day = (Int64)(365.25d * year) + (Int64)(30.6001d * (month + 1)) + (Int64)(dtDateTime.Day + sum) - 679006;
            // Only the clock fields are used. The Kind of the DateTime is ignored.
            Double ms = (dtDateTime.Minute * 60.0d + dtDateTime.Hour * 3600.0d + secs) * 1000.0d;
            dMjd = (double)(jul_day + (ms / 86400000.0d));
        }

        public static void Convert(System.DateTime dtDateTime, out ushort unGPSweek, out uint ulGPSMilliSeconds)
        {
            Double dMjd = 0.0;
            Convert(dtDateTime, out dMjd);
            Convert(dMjd, out unGPSweek, out ulGPSMilliSeconds);
        }

        /// <summary>
        /// Orders by week first and then by milliseconds. Equal times return false from both
        /// operators.
        /// </summary>
        public static bool operator <(GNSSTime a, GNSSTime b)
        {
            if (a.unGPSweek < b.unGPSweek) return true;
            if (a.unGPSweek > b.unGPSweek) return false;
            if (a.ulGPSMilliSeconds < b.ulGPSMilliSeconds) return true;
            if (a.ulGPSMilliSeconds > b.ulGPSMilliSeconds) return false;
            return false;
        }
        
        public static bool operator >(GNSSTime a, GNSSTime b)
        {
            return (b < a);
        }

        /// <summary>
        /// Reports true once Init has stored a nonzero tick count. Now only uses the base when the
        /// count is positive.
        /// </summary>
        public static bool IsInit()
        {
            return (s_lBaseTicks != 0);
        }

        public static void Init(UInt16 unGPSWeek, UInt32 ulGPSMilliSeconds)
        {
            // Now treats the difference between later tick counts and this one as milliseconds to
            // add to the base time.
            s_lBaseTicks = SysUtil.GetTickCount();

            s_BaseTime.unGPSweek = unGPSWeek;
            s_BaseTime.ulGPSMilliSeconds = ulGPSMilliSeconds;
        }

        public static GNSSTime Now()
        {
            GNSSTime gtNow = s_BaseTime;
            if (s_lBaseTicks > 0)
            {
                Int64 lNow = SysUtil.GetTickCount();
                UInt32 ulDiffMSecs = 0;
                if (lNow < s_lBaseTicks)
                {
                    // A reading below the base is treated as a wrap past Int64.MaxValue.
                    ulDiffMSecs = (UInt32)(lNow + (Int64.MaxValue - s_lBaseTicks));
                }
                else
                {
                    // The cast to UInt32 keeps only the low 32 bits of the elapsed count.
                    ulDiffMSecs = (UInt32)(lNow - s_lBaseTicks);
                }
                // More than a week
                if (ulDiffMSecs >= MSECS_PER_WEEK)
                {
                    // For example, 1,000,000,000 ms elapsed adds 1 week and leaves 395,200,000 ms.
                    gtNow.unGPSweek += (UInt16)(ulDiffMSecs / MSECS_PER_WEEK);
                    ulDiffMSecs %= MSECS_PER_WEEK;
                }
                // Add the difference
                gtNow.ulGPSMilliSeconds += ulDiffMSecs;
                // Too much values? Maybe our basetime was wrong
                if (gtNow.ulGPSMilliSeconds >= MSECS_PER_WEEK)
                {
                    // Normalizes again when the base offset plus the leftover reaches a week. For
                    // example, 500,000,000 + 200,000,000 gives 1 more week and 95,200,000 ms.
                    UInt32 ulDiffweeks = gtNow.ulGPSMilliSeconds / MSECS_PER_WEEK;
                    gtNow.ulGPSMilliSeconds -= ulDiffweeks * MSECS_PER_WEEK;
                    gtNow.unGPSweek += (UInt16)ulDiffweeks;
                }
            }
            return gtNow;
        }
    }
}
