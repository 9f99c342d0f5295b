/*
 * Computes calendar boundaries for a given DateTime: its week, month and year, and the ones before
 * them. Every result is a midnight value. The week methods build on FirstDayOfWeek, which follows
 * the current thread culture's first day of the week. The month methods build on FirstDayOfMonth.
 */
using System;
using System.Threading;

namespace RenneDex
{
    public static class DateTimeExtensions
    {
        public static DateTime FirstDayOfWeek(this DateTime dt)
        {
            var cultureInfo = Thread.CurrentThread.CurrentCulture;
            // DayOfWeek subtraction yields -6 to 6. For example, with a Monday-first culture and a
            // Sunday date, diff is 0 - 1 = -1, which wraps to 6 below and steps back six days to
            // Monday.
            int diff = dt.DayOfWeek - cultureInfo.DateTimeFormat.FirstDayOfWeek;
            if (diff < 0)
            {
                diff += 7;
            }

            // Date drops the time of day, so every week-based result below is also at midnight.
            return dt.AddDays(-diff).Date;
        }

        public static DateTime LastDayOfWeek(this DateTime dt)
        {
            return dt.FirstDayOfWeek().AddDays(6);
        }
        public static DateTime FirstDayOfPreviousWeek(this DateTime dt)
        {
            return dt.FirstDayOfWeek().AddDays(-7);
        }

        public static DateTime LastDayOfPreviousWeek(this DateTime dt)
        {
            return dt.FirstDayOfWeek().AddDays(-1);
        }
        public static DateTime FirstDayOfMonth(this DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, 1);
        }

        public static DateTime LastDayOfMonth(this DateTime dt)
        {
            // Starting from day 1 means AddMonths never has to clamp the day. For a February date
            // in a leap year, the first of March minus one day gives the 29th.
            return dt.FirstDayOfMonth().AddMonths(1).AddDays(-1);
        }

        public static DateTime FirstDayOfPreviousMonth(this DateTime dt)
        {
            return dt.FirstDayOfMonth().AddMonths(-1);
        }

        public static DateTime LastDayOfPreviousMonth(this DateTime dt)
        {
            return dt.FirstDayOfMonth().AddDays(-1);
        }

        public static DateTime FirstDayOfYear(this DateTime dt)
        {
            return new DateTime(dt.Year, 1, 1);
        }

        public static DateTime LastDayOfYear(this DateTime dt)
        {
            return new DateTime(dt.Year, 12, 31);
        }

        public static DateTime FirstDayOfPreviousYear(this DateTime dt)
        {
            // For year 1 the constructor throws ArgumentOutOfRangeException, as there is no year
            // 0.
            return new DateTime(dt.Year - 1, 1, 1);
        }

        public static DateTime LastDayOfPreviousYear(this DateTime dt)
        {
            return new DateTime(dt.Year - 1, 12, 31);
        }

    }
}
