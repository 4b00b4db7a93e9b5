// Part of the StockChartX and TradeScript stand-ins: the Julian dates both controls key their records by.
// Same arithmetic as the project's own JulianDates (TeltaLio/src/JulianDates.cs), so a date made by
// the chart, by an alert or by the project converts back to the same time everywhere.
using System;

namespace AxSTOCKCHARTXLib
{
    internal static class JulianDate
    {
        private static readonly DateTime Epoch = new DateTime(2000, 1, 1);    // Julian day number 2451545

        public static double From(int year, int month, int day, int hour, int minute, int second, int millisecond)
        {
            if (millisecond > 995)
            {
                millisecond = 0;
            }
            double julian = (new DateTime(year, month, day) - Epoch).Days + 2451545;
            julian += ((((millisecond + 0.5) / 1000 + second) / 60 + minute) / 60 + hour) / 24.0;
            return julian - 0.5;
        }

        // dates outside DateTime's range (such as 0 for "no record") become its first or last day
        public static DateTime ToDateTime(double julian)
        {
            if (!(julian >= 1721425.5 && julian < 5373484.5))
            {
                return julian >= 5373484.5 ? DateTime.MaxValue.Date : DateTime.MinValue;
            }
            int wholeDays = (int)julian;
            double days = julian - wholeDays;
            if (days < 0.5)
            {
                days += 0.5;
            }
            else
            {
                wholeDays += 1;
                days -= 0.5;
            }
            double value = days * 24.0;
            int hour = (int)value;
            value = (value - hour) * 60.0;
            int minute = (int)value;
            value = (value - minute) * 60.0;
            int second = (int)value;
            double millisecond = (value - second) * 1000;
            if (millisecond > 995)
            {
                millisecond = 0;
            }
            DateTime date = Epoch.AddDays(wholeDays - 2451545);
            return new DateTime(date.Year, date.Month, date.Day, hour, minute, second, (int)millisecond);
        }
    }
}
