/*
 * Turns one fixed application startup moment into cohort labels, either the day itself or the
 * Monday-to-Sunday week containing it, as day.month.year strings. The startup time is captured
 * once in the constructor, so every call returns the same labels. The week label relies on the
 * StartOfWeek extension defined alongside.
 */
using System;

namespace Analytics.Amplitude.Tools
{
    public class CohortProvider
    {
        private readonly DateTime _applicationStartupDateTime;

        public CohortProvider(DateTime applicationStartupDateTime)
        {
            _applicationStartupDateTime = applicationStartupDateTime;
        }

        public string GetCohortWeek()
        {
            // Example: a Sunday startup gives a diff of 0 - 1 = -1, raised to 6, so the week
            // starts on the Monday six days earlier rather than on the following day.
            var firstDateOfWeek = _applicationStartupDateTime.StartOfWeek(DayOfWeek.Monday);
            // The end date is the start plus 6 days, so the range is inclusive and always covers
            // seven calendar days.
            return $"{firstDateOfWeek.ToString("dd.MM.yyyy")}-{firstDateOfWeek.AddDays(6).ToString("dd.MM.yyyy")}";
        }

        public string GetCohortDay()
        {
            return _applicationStartupDateTime.ToString("dd.MM.yyyy");
        }
    }

    public static class DateTimeExtensions
    {
        public static DateTime StartOfWeek(this DateTime dt,
                                           DayOfWeek startOfWeek)
        {
            // DayOfWeek counts Sunday as 0, so a negative difference means the start day comes
            // later in the enum and is wrapped back by 7. For a Wednesday and Monday, 3 - 1 = 2
            // days back.
            int diff = (int) dt.DayOfWeek - (int) startOfWeek;
            if (diff < 0) diff += 7;
            // Date drops the time of day, so the result is midnight of the week's first day.
            return dt.AddDays(-1 * diff).Date;
        }
    }
}
