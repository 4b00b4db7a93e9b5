/*
 * Folds live ticks and incoming bars into the bar lists of every registered series for a symbol,
 * then tells each series' source about the result. Both entry points use the same binning rule.
 * The gap between the incoming time and the last bar's date is divided by the series period. A
 * whole period or more opens a new bar dated on the last bar's grid, and less updates the last bar
 * in place. Series with no bars yet are skipped, never started. A final locked pass drops series
 * whose source window handle is zero and reports the last bar and its new-bar flag to the rest.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;
using M4.modulusfe.platform.data;
using M4.DataServer;


public partial class BarAggregatorControl : System.Windows.Forms.UserControl {

    // Receive a tick and fold it into the bars of every series of the symbol
    public void AggregateTick(string symbol, DateTime time, double price, long volume, bool tickFlag, bool force) {
        // Unless force is set, a tick for which UpdateThreshold returns true is dropped before it
        // is logged or aggregated.
        if (!force && UpdateThreshold(symbol, price, volume, tickFlag)) {
            return;
        }

        WriteLog(string.Concat(new object[] {
            time,
            StringTable.DecodeString(-1737402368),
            symbol,
            StringTable.DecodeString(-1737402368),
            price
        }), StringTable.DecodeString(-1737402344));

        // A zero price is logged but never reaches any bar or source.
        if (price == 0d) {
            return;
        }

        // From here on, volume is the value ComputeDelta returns for this symbol, not the raw
        // volume passed in.
        volume = ComputeDelta(symbol, volume);
        for (int index = 0; index < seriesList.Count; index++) {
            if (seriesList[index].symbol != symbol) {
                continue;
            }

            // DateTime.MaxValue marks newDate as not yet computed, and the assert below checks it
            // was set before a new bar uses it.
            DateTime lastDate = DateTime.MaxValue;
            DateTime newDate = DateTime.MaxValue;
            List<Bar> bars = seriesList[index].bars;
            if (bars.Count == 0) {
                continue;
            }

            double lastClose = bars[bars.Count - 1].Close;
            // A price above 1.8 times or below 0.2 times the last close ends the whole call, so
            // later series are not updated and no source is notified. For a last close of 100,
            // only prices from 20 to 180 pass.
            if (price > lastClose * 1.8 || price < lastClose * 0.2) {
                return;
            }

            // elapsed counts series periods between the last bar and the tick. For Minutely with
            // count 5, a last bar at 10:00 and a tick at 10:12 give 12 / 5 = 2.4. newDate is then
            // 10:00 plus (int)2.4 * 5 minutes = 10:10, so the new bar sits on the last bar's grid,
            // not at the tick time.
            double elapsed = 0d;
            if (bars.Count > 0) {
                lastDate = bars[bars.Count - 1].Date;
                TimeSpan span = time - lastDate;
                switch (seriesList[index].periodicity) {
                case M4.DataServer.Periodicity.Secondly:
                    elapsed = span.TotalSeconds / seriesList[index].count;
                    newDate = lastDate.AddSeconds((int) elapsed * seriesList[index].count);
                    break;
                case M4.DataServer.Periodicity.Minutely:
                    elapsed = span.TotalMinutes / seriesList[index].count;
                    newDate = lastDate.AddMinutes((int) elapsed * seriesList[index].count);
                    break;
                case M4.DataServer.Periodicity.Hourly:
                    elapsed = span.TotalHours / seriesList[index].count;
                    newDate = lastDate.AddHours((int) elapsed * seriesList[index].count);
                    break;
                case M4.DataServer.Periodicity.Daily:
                    elapsed = span.TotalDays / seriesList[index].count;
                    newDate = lastDate.AddDays((int) elapsed * seriesList[index].count);
                    break;
                case M4.DataServer.Periodicity.Weekly:
                    elapsed = span.TotalDays / 7d / seriesList[index].count;
                    newDate = lastDate.AddDays((int) elapsed * 7 * seriesList[index].count);
                    break;
                case M4.DataServer.Periodicity.Monthly:
                    // Months and years count calendar boundaries only, ignoring day and time. At
                    // count 1, a last bar late in one month and a tick early in the next give
                    // elapsed 1.
                    elapsed = ((time.Year - lastDate.Year) * 12 + time.Month - lastDate.Month) / (double) seriesList[index].count;
                    newDate = lastDate.AddMonths((int) elapsed * seriesList[index].count);
                    break;
                case M4.DataServer.Periodicity.Yearly:
                    elapsed = (time.Year - lastDate.Year) / (double) seriesList[index].count;
                    newDate = lastDate.AddYears((int) elapsed * seriesList[index].count);
                    break;
                }
            }

            // Elapsed below 1 updates the last bar instead. That includes negative values from a
            // tick older than the last bar, and periodicities the switch does not cover, which
            // leave elapsed at 0.
            if (elapsed >= 1d) {
                Debug.Assert(newDate != DateTime.MaxValue);
                bars.Add(new Bar());
                bars[bars.Count - 1].Date = newDate;
                bars[bars.Count - 1].Open = price;
                bars[bars.Count - 1].High = price;
                bars[bars.Count - 1].Low = price;
                bars[bars.Count - 1].Close = price;
                bars[bars.Count - 1].Volume += volume;
                // isNewBar records which branch ran; OnBarReceived receives it to tell a fresh bar
                // from an update.
                seriesList[index].isNewBar = true;
                seriesList[index].bars = bars;
            } else {
                bars[bars.Count - 1].Close = price;
                if (price > bars[bars.Count - 1].High) {
                    bars[bars.Count - 1].High = price;
                }
                if (price < bars[bars.Count - 1].Low) {
                    bars[bars.Count - 1].Low = price;
                }
                bars[bars.Count - 1].Volume += volume;
                seriesList[index].isNewBar = false;
                seriesList[index].bars = bars;
            }
        }

        lock (seriesList) {
            // Only this notification pass runs under the lock. After RemoveAt, index-- stops the
            // loop from skipping the series that shifts into the removed slot.
            for (int index = 0; index < seriesList.Count; index++) {
                if (seriesList[index].symbol != symbol || seriesList[index].bars.Count == 0) {
                    continue;
                }
                if (seriesList[index].source.GetWindowHandle() == IntPtr.Zero) {
                    seriesList.RemoveAt(index--);
                } else {
                    // SetLastBarTime gets the tick time, price and delta volume. OnBarReceived
                    // then gets the series' last bar, whether it was just opened or updated.
                    seriesList[index].source.SetLastBarTime(symbol, time, price, volume);
                    seriesList[index].source.OnBarReceived(symbol, seriesList[index].periodicity, seriesList[index].count, seriesList[index].bars[seriesList[index].bars.Count - 1], seriesList[index].isNewBar);
                }
            }
        }
    }

    // Receive a bar continuously
    public void AggregateBar(string symbol, Bar bar) {
        // Same binning as AggregateTick, keyed on bar.Date, with no threshold, zero-price or
        // price-range checks.
        for (int index = 0; index < seriesList.Count; index++) {
            #region Single Bar Received
            if (seriesList[index].symbol != symbol) {
                continue;
            }

            DateTime lastDate = DateTime.MaxValue;
            DateTime newDate = DateTime.MaxValue;
            List<Bar> Bars = seriesList[index].bars;
            if (Bars.Count == 0) {
                continue;
            }

            double elapsed = 0d;
            if (Bars.Count > 0) {
                lastDate = Bars[Bars.Count - 1].Date;
                TimeSpan span = bar.Date - lastDate;
                switch (seriesList[index].periodicity) {
                case M4.DataServer.Periodicity.Secondly:
                    elapsed = span.TotalSeconds / seriesList[index].count;
                    newDate = lastDate.AddSeconds((int) elapsed * seriesList[index].count);
                    break;
                case M4.DataServer.Periodicity.Minutely:
                    elapsed = span.TotalMinutes / seriesList[index].count;
                    newDate = lastDate.AddMinutes((int) elapsed * seriesList[index].count);
                    break;
                case M4.DataServer.Periodicity.Hourly:
                    elapsed = span.TotalHours / seriesList[index].count;
                    newDate = lastDate.AddHours((int) elapsed * seriesList[index].count);
                    break;
                case M4.DataServer.Periodicity.Daily:
                    elapsed = span.TotalDays / seriesList[index].count;
                    newDate = lastDate.AddDays((int) elapsed * seriesList[index].count);
                    break;
                case M4.DataServer.Periodicity.Weekly:
                    elapsed = span.TotalDays / 7d / seriesList[index].count;
                    newDate = lastDate.AddDays((int) elapsed * 7 * seriesList[index].count);
                    break;
                case M4.DataServer.Periodicity.Monthly:
                    elapsed = ((bar.Date.Year - lastDate.Year) * 12 + bar.Date.Month - lastDate.Month) / (double) seriesList[index].count;
                    newDate = lastDate.AddMonths((int) elapsed * seriesList[index].count);
                    break;
                case M4.DataServer.Periodicity.Yearly:
                    elapsed = (bar.Date.Year - lastDate.Year) / (double) seriesList[index].count;
                    newDate = lastDate.AddYears((int) elapsed * seriesList[index].count);
                    break;
                }
            }

            // Inside the current period the incoming bar is merged: its close replaces the last
            // close, its high and low can only widen the range, and its volume is added.
            if (elapsed < 1d) {
                // When the time bin of the incoming bar doesnt matches the creation time of the most recent bar, create a new bar
                // So, last bar is updated until the next bar is received
                Bars[Bars.Count - 1].Close = bar.Close;
                if (bar.High > Bars[Bars.Count - 1].High) {
                    Bars[Bars.Count - 1].High = bar.High;
                }

                if (bar.Low < Bars[Bars.Count - 1].Low) {
                    Bars[Bars.Count - 1].Low = bar.Low;
                }

                Bars[Bars.Count - 1].Volume += bar.Volume;
                seriesList[index].isNewBar = false;
                seriesList[index].bars = Bars;
            } else {
                // A new period copies the incoming bar's open, high, low, close and volume. It is
                // stamped with the aligned newDate rather than bar.Date.
                Debug.Assert(newDate != DateTime.MaxValue);
                Bars.Add(new Bar());
                Bars[Bars.Count - 1].Date = newDate;
                Bars[Bars.Count - 1].Open = bar.Open;
                Bars[Bars.Count - 1].High = bar.High;
                Bars[Bars.Count - 1].Low = bar.Low;
                Bars[Bars.Count - 1].Close = bar.Close;
                Bars[Bars.Count - 1].Volume = bar.Volume;
                seriesList[index].isNewBar = true;
                seriesList[index].bars = Bars;
            }
            #endregion
        }

        lock (seriesList) {
            for (int index = 0; index < seriesList.Count; index++) {
                if (seriesList[index].symbol != symbol || seriesList[index].bars.Count == 0) {
                    continue;
                }
                if (seriesList[index].source.GetWindowHandle() == IntPtr.Zero) {
                    seriesList.RemoveAt(index--);
                } else {
                    // Sources get the incoming bar's date, close and volume truncated to long, not
                    // the aggregated bar's values.
                    seriesList[index].source.SetLastBarTime(symbol, bar.Date, bar.Close, (long) bar.Volume);
                    seriesList[index].source.OnBarReceived(symbol, seriesList[index].periodicity, seriesList[index].count, seriesList[index].bars[seriesList[index].bars.Count - 1], seriesList[index].isNewBar);
                }
            }
        }
    }
}
