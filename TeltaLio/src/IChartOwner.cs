using System;
using M4.DataServer;

/// <summary>
/// A window that receives the bars MarketDataView aggregates from live ticks (a chart or the alert scanner).
/// </summary>
public interface IChartOwner
{
    IntPtr GetWindowHandle();

    void SetLastBarTime(string symbol, DateTime time, double price, long volume);

    /// <summary>
    /// Called with each bar aggregated for the symbol at this periodicity and interval.
    /// </summary>
    void OnBarReceived(string symbol, Periodicity periodicity, int interval, Bar bar, bool isNewBar);
}
