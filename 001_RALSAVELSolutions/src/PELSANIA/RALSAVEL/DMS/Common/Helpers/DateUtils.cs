/*
 * Builds the first and last days of months, quarters and years as midnight dates. The nullable
 * overloads pass null through and otherwise use only the input's year and month.
 */
using System;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    public static class DateUtils
    {
        public static DateTime GetStartOfMonth(int year, int month)
        {
            // Month must be 1 to 12 and year 1 to 9999, or the DateTime constructor throws.
            return new DateTime(year, month, 1);
        }
        public static DateTime? GetStartOfMonth(DateTime? dateTime)
        {
            DateTime? returnValue = dateTime == null ? null : (DateTime?)GetStartOfMonth(dateTime.Value.Year, dateTime.Value.Month);
            return returnValue;
        }
        public static DateTime GetEndOfMonth(int year, int month)
        {
            // DaysInMonth accounts for leap years, so February of a leap year ends on day 29.
            return new DateTime(year, month, DateTime.DaysInMonth(year, month));
        }
        public static DateTime? GetEndOfMonth(DateTime? dateTime)
        {
            DateTime? returnValue = dateTime == null ? null : (DateTime?)GetEndOfMonth(dateTime.Value.Year, dateTime.Value.Month);
            return returnValue;
        }
        public static DateTime GetStartOfQuarter(int year, int qtr)
        {
            if (qtr == 1) return GetStartOfMonth(year, 1);
            if (qtr == 2) return GetStartOfMonth(year, 4);
            if (qtr == 3) return GetStartOfMonth(year, 7);
            // Any quarter other than 1, 2 or 3, such as 0 or 7, is treated as the fourth and
            // starts on the first of October.
            return GetStartOfMonth(year, 10);
        }
        public static DateTime GetEndOfQuarter(int year, int qtr)
        {
            if (qtr == 1) return GetEndOfMonth(year, 3);
            if (qtr == 2) return GetEndOfMonth(year, 6);
            if (qtr == 3) return GetEndOfMonth(year, 9);
            return GetEndOfMonth(year, 12);
        }
        public static DateTime GetStartOfYear(int year)
        {
            return GetStartOfMonth(year, 1);
        }
        public static DateTime GetEndOfYear(int year)
        {
            return GetEndOfMonth(year, 12);
        }

    }
}
