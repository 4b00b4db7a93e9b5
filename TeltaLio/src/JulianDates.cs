using System;

/// <summary>
/// Conversions between calendar dates and Julian day numbers
/// </summary>
public static class JulianDates
{
    /// <summary>
    /// An array of 12 integers holding the number of days in each month
    /// </summary>
    static readonly int[] _monthEndDays = new int[12] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

    /// <summary>
    /// Converts a Gregorian calendar date (DateTime structure) to a Julian continuous day number (complete with fractions of a day).
    /// </summary>
    /// <param name="date">The DateTime structure to convert.</param>
    /// <returns>Returns a double precision number representing the date as a Julian continuous day number.</returns>
    public static double ToJulianDate(this DateTime date)
    {
        //ignore anything over 995 milliseconds
        int milliseconds = date.Millisecond;
        // Milliseconds 996 to 999 count as 0, the same rule FromJulianDate applies.
        if (milliseconds > 995)
            milliseconds = 0;
        //convert date to days and add in extra time passed since last day
        double julianDateTime = JulianDayNumber(date);
        // The +0.5 ms puts the value mid-millisecond so truncation in FromJulianDate gets the same
        // millisecond back; 18:00:00 adds about 0.75 of a day.
        julianDateTime += ((((milliseconds + 0.5) / 1000 + date.Second) / 60 + date.Minute) / 60 + date.Hour) / 24.0;
        //subtract 0.5 to correct for time commencement at noon
        return julianDateTime - 0.5;
    }

    /// <summary>
    /// Converts a Julian continuous day number to a Gregorian calendar date (DateTime structure).
    /// </summary>
    /// <param name="julianDay">A double precision Julian continuous day.</param>
    /// <returns>A DateTime structure containing the Gregorian calendar equivalent.</returns>
    public static DateTime FromJulianDate(double julianDay)
    {
        double days, dms;
        //declare variables
        short year = 0;
        short month = 0;
        short day = 0;
        short hour;
        short minute;
        short second;
        double millisecond;
        //break days into whole and fractions of a day
        int wholeDays = (int)julianDay;
        days = julianDay - wholeDays;
        //correct for midnight commencement rather than noon
        if (days < 0.5)
        {
            days += 0.5;
        }
        else
        {
            wholeDays += 1;
            days -= 0.5;
        }
        //convert julian date to year, month and day
        JulianToCalendar(wholeDays, ref year, ref month, ref day);
        //convert fractions of a day into hours, minutes and seconds
        double fraction;
        dms = days * 24.0;
        hour = (short)dms;
        fraction = dms - hour;
        dms = fraction * 60.0;
        minute = (short)dms;
        fraction = dms - minute;
        dms = fraction * 60.0;
        second = (short)dms;
        fraction = dms - second;
        millisecond = fraction * 1000;
        // Milliseconds above 995 become 0, so a value just under a whole second reads as that
        // second's start.
        if (millisecond > 995)
        {
            millisecond = 0; // deal with round errors
        }
        //return resulting DateTime structure
        return new DateTime(year, month, day, hour, minute, second, (int)millisecond);
    }

    /// <summary>
    /// Calculates the Julian day number of the provided date.
    /// </summary>
    /// <param name="date"></param>
    /// <returns></returns>
    public static int JulianDayNumber(this DateTime date)
    {
        //create container for resulting counter
        int days = 0;
        //pass through all years
        for (int i = 1583; i < date.Year; i++)
        {
            days += 365;
            //add additional day if it is a leap year
            if (IsLeapYear(i))
            {
                days++;
            }
        }
        //add more days depending on month
        //if it is a leap year and month is > 2 then add an extra day
        if (IsLeapYear(date.Year) && date.Month > 2)
        {
            days++;
        }
        //pass through remaining months and add their days
        for (int i = 1; i < date.Month; i++)
        {
            days += _monthEndDays[i - 1];
        }
        //lastly add the number of days that have passed since the start of this month
        days += date.Day;
        //Result is the Julian date number.
        return days + 2299238;
    }

    /// <summary>
    /// Converts a Julian date number into Gregorian calendar year, month and day shorts.
    /// </summary>
    /// <param name="julianDate">Contains Julian date to convert.</param>
    /// <param name="year">Set by method, the Gregorian year.</param>
    /// <param name="month">Set by method, the Gregorian month.</param>
    /// <param name="day">Set by method, the Gregorian day.</param>
    /// <remarks>This handles all years since 1583 and accounts for the leap days.</remarks>
    public static void JulianToCalendar(int julianDate, ref short year, ref short month, ref short day)
    {
        // Counter is 1 on 1583-01-01; julianDate must be at least 2299239, or day ends up zero or
        // negative.
        int counter = julianDate - 2299238;
        int jYear = 1583;
        int jMonth = 1;
        int daysInYear;
        // Loop through remaining years subtracting year by year given year length until we hit the specified year
        while (counter > (daysInYear = 365 + (IsLeapYear(jYear) ? 1 : 0)))
        {
            counter -= daysInYear;
            jYear++;
        }
        // Loop through remaining months subtracting month by month given month length until we hit the specified month
        while (counter > (daysInYear = _monthEndDays[jMonth - 1] + (IsLeapYear(jYear) && jMonth == 2 ? 1 : 0)))
        {
            counter -= daysInYear;
            jMonth++;
        }
        // Write back calculated values as day is now the left over day counter
        year = (short)jYear;
        month = (short)jMonth;
        day = (short)counter;
    }

    /// <summary>
    /// Calculates if a provided year is a leap year or not.
    /// </summary>
    /// <param name="year"></param>
    /// <returns></returns>
    /// <remarks>Return true if the year is a leap year; false, if it is not a leap year.</remarks>
    public static bool IsLeapYear(int year)
    {
        // Gregorian rule: 1900 is not a leap year, 2000 is.
        return year % 4 == 0 && year % 100 != 0 || year % 400 == 0;
    }

    /// <summary>
    /// Calculates if the provided DateTime structure is in a leap year or not.
    /// </summary>
    /// <param name="date"></param>
    /// <returns></returns>
    /// <remarks>Return true if the year is a leap year; false, if it is not a leap year.</remarks>
    public static bool IsInLeapYear(this DateTime date)
    {
        return IsLeapYear(date.Year);
    }
}
