// Stand-in market data: the bars of each symbol from SYMBOL.daily.csv and SYMBOL.minute.csv
// (Date,Open,High,Low,Close,Volume), history of any period aggregated from them, and simulated ticks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Server
{
    internal sealed class BarStore
    {
        private const string DateFormat = "yyyyMMddHHmmss";
        private static readonly DateTime Epoch = new DateTime(1900, 1, 1); // a Monday
        private readonly Dictionary<string, SymbolData> data = new Dictionary<string, SymbolData>();
        private readonly DateTime clockStart;
        private readonly DateTime startedUtc = DateTime.UtcNow;

        public BarStore(string directory)
        {
            foreach (string file in Directory.GetFiles(directory, "*.daily.csv").OrderBy(name => name, StringComparer.Ordinal))
            {
                string symbol = Path.GetFileName(file).Replace(".daily.csv", string.Empty);
                string minuteFile = Path.Combine(directory, symbol + ".minute.csv");
                SymbolData symbolData = new SymbolData
                {
                    Daily = Load(file),
                    Minute = File.Exists(minuteFile) ? Load(minuteFile) : new List<Bar>(),
                    Random = new Random(symbol.Sum(c => c))
                };
                List<Bar> last = symbolData.Minute.Count > 0 ? symbolData.Minute : symbolData.Daily;
                symbolData.Price = last[last.Count - 1].Close;
                symbolData.Digits = symbolData.Price < 20 ? 5 : 3;
                data.Add(symbol, symbolData);
                DateTime next = symbolData.Minute.Count > 0 ? last[last.Count - 1].Date.AddMinutes(1) : last[last.Count - 1].Date.AddDays(1);
                clockStart = next > clockStart ? next : clockStart;
            }
            Symbols = data.Keys.ToList();
        }

        public List<string> Symbols { get; private set; }

        /// <summary>Raised after each tick with the symbol and its new price.</summary>
        public event Action<string, double> Ticked;

        /// <summary>
        /// The last count bars (all when count is 0) of symbol for a Periodicity name and interval, each as a tab
        /// and "date,open,high,low,close,volume"; empty for an unknown symbol or period.
        /// </summary>
        public string History(string symbol, string periodicity, int interval, int count)
        {
            SymbolData symbolData;
            if (!data.TryGetValue(symbol, out symbolData))
            {
                return string.Empty;
            }
            int n = Math.Max(interval, 1);
            Func<DateTime, DateTime> bucket;
            List<Bar> source = symbolData.Daily;
            switch (periodicity)
            {
            case "Minutely":
            case "Hourly":
                int minutes = periodicity == "Hourly" ? n * 60 : n;
                bucket = time => time.Date.AddMinutes(Math.Floor(time.TimeOfDay.TotalMinutes / minutes) * minutes);
                source = symbolData.Minute;
                break;
            case "Daily":
                bucket = time => Epoch.AddDays(Math.Floor((time.Date - Epoch).TotalDays / n) * n);
                break;
            case "Weekly":
                bucket = time => Epoch.AddDays(Math.Floor((time.Date - Epoch).TotalDays / (7 * n)) * 7 * n);
                break;
            case "Monthly":
                bucket = time =>
                {
                    int month = (time.Year * 12 + time.Month - 1) / n * n;
                    return new DateTime(month / 12, month % 12 + 1, 1);
                };
                break;
            case "Yearly":
                bucket = time => new DateTime(Math.Max(time.Year / n * n, 1), 1, 1);
                break;
            default:
                return string.Empty;
            }
            List<Bar> bars = new List<Bar>();
            lock (this)
            {
                foreach (Bar bar in source)
                {
                    DateTime date = bucket(bar.Date);
                    Bar current = bars.Count > 0 ? bars[bars.Count - 1] : null;
                    if (current == null || current.Date != date)
                    {
                        bars.Add(new Bar { Date = date, Open = bar.Open, High = bar.High, Low = bar.Low, Close = bar.Close, Volume = bar.Volume });
                    }
                    else
                    {
                        current.High = Math.Max(current.High, bar.High);
                        current.Low = Math.Min(current.Low, bar.Low);
                        current.Close = bar.Close;
                        current.Volume += bar.Volume;
                    }
                }
            }
            StringBuilder text = new StringBuilder();
            for (int index = count > 0 ? Math.Max(bars.Count - count, 0) : 0; index < bars.Count; index++)
            {
                Bar bar = bars[index];
                text.Append('\t').Append(bar.Date.ToString(DateFormat, CultureInfo.InvariantCulture));
                foreach (double value in new double[] { bar.Open, bar.High, bar.Low, bar.Close })
                {
                    text.Append(',').Append(value.ToString("R", CultureInfo.InvariantCulture));
                }
                text.Append(',').Append(bar.Volume.ToString("0", CultureInfo.InvariantCulture));
            }
            return text.ToString();
        }

        /// <summary>
        /// Moves the symbol's last price a random step, adds the trade to its minute and daily bars and returns the
        /// TICK line (the volume is the day's cumulative volume; high and low are the day's); raises Ticked.
        /// </summary>
        public string NextTick(string symbol)
        {
            string line;
            double price;
            lock (this)
            {
                SymbolData symbolData = data[symbol];
                DateTime now = clockStart + (DateTime.UtcNow - startedUtc);
                DateTime time = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
                symbolData.Price = Math.Round(symbolData.Price * (1 + (symbolData.Random.NextDouble() - 0.5) * 0.0006), symbolData.Digits);
                price = symbolData.Price;
                int volume = symbolData.Random.Next(1, 20);
                Extend(symbolData.Minute, time.Date.AddHours(time.Hour).AddMinutes(time.Minute), symbolData.Price, volume);
                Extend(symbolData.Daily, time.Date, symbolData.Price, volume);
                Bar day = symbolData.Daily[symbolData.Daily.Count - 1];
                double pip = Math.Pow(10, 1 - symbolData.Digits);
                line = string.Join("\t", "TICK", symbol, time.ToString(DateFormat, CultureInfo.InvariantCulture),
                    Format(symbolData.Price), day.Volume.ToString("0", CultureInfo.InvariantCulture),
                    Format(Math.Round(symbolData.Price - pip, symbolData.Digits)), Format(Math.Round(symbolData.Price + pip, symbolData.Digits)),
                    Format(day.High), Format(day.Low));
            }
            Ticked?.Invoke(symbol, price);
            return line;
        }

        private static void Extend(List<Bar> bars, DateTime date, double price, int volume)
        {
            Bar last = bars.Count > 0 ? bars[bars.Count - 1] : null;
            if (last == null || last.Date < date)
            {
                bars.Add(new Bar { Date = date, Open = price, High = price, Low = price, Close = price, Volume = volume });
            }
            else
            {
                last.High = Math.Max(last.High, price);
                last.Low = Math.Min(last.Low, price);
                last.Close = price;
                last.Volume += volume;
            }
        }

        private static string Format(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static List<Bar> Load(string file)
        {
            List<Bar> bars = new List<Bar>();
            foreach (string line in File.ReadLines(file).Skip(1))
            {
                string[] values = line.Split(',');
                if (values.Length < 6)
                {
                    continue;
                }
                bars.Add(new Bar
                {
                    Date = DateTime.Parse(values[0], CultureInfo.InvariantCulture),
                    Open = double.Parse(values[1], CultureInfo.InvariantCulture),
                    High = double.Parse(values[2], CultureInfo.InvariantCulture),
                    Low = double.Parse(values[3], CultureInfo.InvariantCulture),
                    Close = double.Parse(values[4], CultureInfo.InvariantCulture),
                    Volume = double.Parse(values[5], CultureInfo.InvariantCulture)
                });
            }
            return bars;
        }

        private sealed class Bar
        {
            public DateTime Date;
            public double Open;
            public double High;
            public double Low;
            public double Close;
            public double Volume;
        }

        private sealed class SymbolData
        {
            public List<Bar> Daily;
            public List<Bar> Minute;
            public Random Random;
            public double Price;
            public int Digits;
        }
    }
}
