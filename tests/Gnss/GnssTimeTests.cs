/*
 * Checks GNSSTime conversions between GPS week plus milliseconds, DateTime and MJD, along with its
 * comparisons and span measure across a week boundary.
 */
using System;
using ALRINOR.Zeno.GNSS;
using Xunit;

namespace GARRALIA.Tests.Gnss
{
    public class GnssTimeTests
    {
        [Fact]
        public void ConvertsBetweenGpsWeekMillisecondsDateTimeAndMjd()
        {
            // 2020-01-01 is the Wednesday of GPS week 2086 (which began on Sunday 2019-12-29).
            GNSSTime t = new GNSSTime();
            t.ConvertFrom(new DateTime(2020, 1, 1, 6, 30, 15));
            Assert.Equal(2086, t.unGPSweek);
            // Wednesday is day 3 counting from Sunday, so 3 × 86400000 + 23415 × 1000 = 282615000
            // ms into the week.
            Assert.Equal(3u * 86400000u + (6u * 3600u + 30u * 60u + 15u) * 1000u, t.ulGPSMilliSeconds);

            DateTime dt;
            t.ConvertTo(out dt);
            Assert.Equal(new DateTime(2020, 1, 1, 6, 30, 15), dt);

            double dMjd;
            new GNSSTime(0, 43200000).ConvertTo(out dMjd);     // noon of the first GPS day
            // Week 0 starts at MJD 44244, so noon of that day is 44244.5.
            Assert.Equal(44244.5, dMjd, 9);
            GNSSTime fromMjd = new GNSSTime();
            fromMjd.ConvertFrom(58849.25);                      // 2020-01-01 06:00
            Assert.Equal(new GNSSTime(2086, 3u * 86400000u + 6u * 3600000u), fromMjd);
        }

        [Fact]
        public void ComparesTimesAndMeasuresSpansAcrossWeeks()
        {
            // a is one second before the end of week 2086, and b is 0.5 s into week 2087.
            GNSSTime a = new GNSSTime(2086, 604800000 - 1000);
            GNSSTime b = new GNSSTime(2087, 500);
            Assert.True(a < b);
            Assert.True(b > a);
            Assert.False(a < a);
            // The span is 1000 + 500 = 1500 ms, whichever time it is measured from.
            Assert.Equal(1500u, a.TimeSpan(b));
            Assert.Equal(1500u, b.TimeSpan(a));
            // One whole week is 7 × 86400000 = 604800000 ms.
            Assert.Equal(604800000u, new GNSSTime(10, 0).TimeSpan(new GNSSTime(11, 0)));
            // A time in week 0 counts as not valid.
            Assert.False(new GNSSTime(0, 5).IsValid());
        }
    }
}
