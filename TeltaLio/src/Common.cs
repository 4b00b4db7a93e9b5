/*
 * Gathers several chart helpers: enum display texts, the mapping of a HistoryPeriodicity onto a
 * periodicity and interval, a holder for one indicator's settings, AsyncOperation helpers, and a
 * loader that draws an averaged series. The AsyncOperation helpers first capture the calling
 * thread's synchronization context. They then run the work on the thread pool or on a new STA
 * background thread, and post the completion callback back to that context; this is how
 * PageLoadHelper gets its results onto the calling thread. ChartSeriesLoader reads every listed
 * symbol from the current chart through GetIndexReturn, averages and scales the results per
 * record, and appends them as bars in a new panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.Web;
using System.Runtime.Serialization.Json;
using Encoding = System.Text.Encoding;

/// <summary>
/// Periodicity helpers of the chart and scan settings: combo items for an enum, and a HistoryPeriodicity as
/// periodicity and interval.
/// </summary>
public static class Placeholder
{
    /// <summary>
    /// The values of an enum with their display texts ("h15Minutes" shows as "15 Minutes").
    /// </summary>
    public static Dictionary<object, string> GetEnumItems(Type enumType)
    {
        // Keys are the boxed enum values. enumType must be an enum, and two names sharing one
        // value make Add throw on the repeated key.
        Dictionary<object, string> items = new Dictionary<object, string>();
        foreach (object value in Enum.GetValues(enumType))
        {
            string name = value.ToString();
            // The leading h is dropped only before a digit, then a space goes between each digit
            // and the letter after it. "h15Minutes" becomes "15Minutes", then "15 Minutes"; a name
            // with no digits is left unchanged.
            if (name.Length > 1 && name[0] == 'h' && char.IsDigit(name[1]))
            {
                name = name.Substring(1);
            }
            items.Add(value, System.Text.RegularExpressions.Regex.Replace(name, "(?<=[0-9])(?=[A-Za-z])", " "));
        }
        return items;
    }

    public static M4.DataServer.Periodicity ToPeriod(M4.DataServer.HistoryPeriodicity periodicity)
    {
        // Only the hour, day, week and month members listed here map away from Minutely; every
        // other value, including the minute ones, falls to the default.
        switch (periodicity)
        {
            case M4.DataServer.HistoryPeriodicity.h1Hour:
            case M4.DataServer.HistoryPeriodicity.h4Hours:
                return M4.DataServer.Periodicity.Hourly;
            case M4.DataServer.HistoryPeriodicity.h1Day:
                return M4.DataServer.Periodicity.Daily;
            case M4.DataServer.HistoryPeriodicity.h1Week:
                return M4.DataServer.Periodicity.Weekly;
            case M4.DataServer.HistoryPeriodicity.h1Month:
                return M4.DataServer.Periodicity.Monthly;
            default:
                return M4.DataServer.Periodicity.Minutely;
        }
    }

    public static int ToInterval(M4.DataServer.HistoryPeriodicity periodicity)
    {
        // Read together with ToPeriod: h4Hours gives Hourly and 4, h15Minutes gives Minutely and
        // 15, and h1Day, h1Hour or any unlisted value gives an interval of 1.
        switch (periodicity)
        {
            case M4.DataServer.HistoryPeriodicity.h5Minutes:
                return 5;
            case M4.DataServer.HistoryPeriodicity.h15Minutes:
                return 15;
            case M4.DataServer.HistoryPeriodicity.h30Minutes:
                return 30;
            case M4.DataServer.HistoryPeriodicity.h4Hours:
                return 4;
            default:
                return 1;
        }
    }
}

/// <summary>
/// 線圖類別
/// </summary>
public sealed class IndicatorState
{
    public string Title;            // 分析的股票代碼
    public STOCKCHARTXLib.Indicator Indicator;     // 要繪製的指標
    public int Panel; //所在的子圖
    public List<object> Parameters = new List<object>(); // 指標參數
    public List<ResourceInfo> Series = new List<ResourceInfo>();  // 編輯

}


public static class AsyncOperationExtensions
{
    /// <summary>
    /// 取得目前前端執行緒的同步完成處理
    /// </summary>
    /// <returns></returns>
    /// <remarks>
    /// <para>一個新的 AsyncOperation 產生是前端主執行緒目前使用的</para>
    /// <para>同步完成處理和完整非同步工作追蹤及 設定在一個非同步物件所追蹤的生命週期的類別</para>
    /// </remarks>
    /// <example>
    /// <code>
    /// 
    ///   // 取得前端模組執行緒取得目前同步完成處理程序
    ///   System.ComponentModel.AsyncOperation ao = AsyncOperationExtensions.CreateOperation();
    ///
    ///   ao.PostOperationCompleted(new System.Threading.SendOrPostCallback(delegate {
    ///      // ...
    ///   }), null);
    ///
    /// </code>
    /// </example>
    public static AsyncOperation CreateOperation()
    {
        // AsyncOperationManager captures SynchronizationContext.Current of the calling thread, so
        // calling this on the UI thread makes later posts run on the UI thread. With no current
        // context, posts go to the thread pool.
        return AsyncOperationManager.CreateOperation(null);
    }

    public static void PostAction(this AsyncOperation ao, Action action)
    {
        // Post queues the action and returns at once; it throws once the operation has been
        // completed.
        ao.Post(state => action(), null);
    }

    public static void CompleteOperation(this AsyncOperation ao, Action action)
    {
        // Queues the action and ends the operation, after which Post on it throws
        // InvalidOperationException.
        ao.PostOperationCompleted(state => action(), null);
    }

    public static void SendAction(this AsyncOperation ao, Action action)
    {
        // Send runs the action on the captured context and blocks the caller until it returns.
        ao.SynchronizationContext.Send(state => action(), null);
    }


    /// <summary>
    /// 在執行緒池啟動非同步模式
    /// </summary>
    /// <param name="action">非同步模式要執行的內容</param>
    public static void RunAsync(Action<AsyncOperation> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException("action");
        }
        // Created on the calling thread before queuing, so the context captured is the caller's
        // and not a pool thread's.
        AsyncOperation ao = AsyncOperationExtensions.CreateOperation();
        ThreadPool.QueueUserWorkItem(state => {
            try
            {
                action(ao);
            }
            finally
            {
                // Ends the operation whether the action returns or throws; no callback is posted,
                // and an exception still leaves the pool thread.
                ao.OperationCompleted();
            }
        });
    }

    public static void RunAsyncWithCompletion(Action<AsyncOperation> action, Action completed)
    {
        if (action == null)
        {
            throw new ArgumentNullException("action");
        }
        if (completed == null)
        {
            throw new ArgumentNullException("completed");
        }
        AsyncOperation ao = AsyncOperationExtensions.CreateOperation();
        ThreadPool.QueueUserWorkItem(state => {
            try
            {
                action(ao);
                ao.CompleteOperation(completed);
            }
            catch (Exception ex)
            {
                // The completed callback is posted on both paths, ahead of the error report. The
                // report goes through SynchronizationContext directly because the operation is
                // already completed and ao.Post would throw.
                ao.CompleteOperation(completed);
                ao.SynchronizationContext.Post(state => Application.OnThreadException(ex), null);
            }
        });
    }

    //這個是線程
    public static void RunOnStaThread(Action<AsyncOperation> action, Action completed)
    {
        if (action == null)
        {
            throw new ArgumentNullException("action");
        }
        if (completed == null)
        {
            throw new ArgumentNullException("completed");
        }
        AsyncOperation ao = AsyncOperationExtensions.CreateOperation();
        Thread thd = new Thread(delegate()
        {
            try
            {
                action(ao);
                ao.CompleteOperation(completed);
            }
            catch (Exception ex)
            {
                ao.CompleteOperation(completed);
                ao.SynchronizationContext.Post(state => Application.OnThreadException(ex), null);
            }
        });

        // The apartment state must be set before Start. STA lets the action use objects that
        // require a single-threaded apartment, and a background thread does not keep the process
        // alive at exit.
        thd.SetApartmentState(ApartmentState.STA);
        thd.IsBackground = true;
        thd.Start();

    }
  
}
/// <summary>
/// 移動平均線計算的方法
/// </summary>
internal sealed class ChartSeriesLoader
{
    // 給界面用來顯示進度
    public delegate void ProgressCallback(object sender, int total, int current, ref bool isStop);
    /// <summary>
    /// Called once per symbol before that symbol is processed, and once more after averaging;
    /// setting isStop to true in the callback stops the run.
    /// </summary>
    public ProgressCallback Progress;

    
    public int TotalSteps = 0;
    /// <summary>
    /// 計算各股票編號的移動平均線
    /// </summary>
    /// <param name="symbolindexs">要計算的股票編號集合</param>
    public void LoadAverages(List<string> symbolindexs)
    {
        // One step per symbol plus one for drawing: with 3 symbols, Progress reports 1, 2 and 3 of
        // 4, then 4 of 4.
        TotalSteps = symbolindexs.Count+1;    // 運算時用來回報進度用
        bool isStop = false;
        
        List<double> arrvalues = new List<double>();
        StockChartPanel chart = TradingSession.Instance.CurrentChart;
        if (chart == null)
            return;

        int alen = chart.StockChart.RecordCount;
        // Sized by the chart's RecordCount; each list from GetIndexReturn must hold at least that
        // many values, since index i is read up to alen - 1.
        double[] retLists = new double[alen];

        // 計算集合中各股票指數的移動平均值
        int comcounter = 0;
        for (int ss = 0; ss < symbolindexs.Count; ss++)
        {
            comcounter++;
            if (Progress != null)
            {
                Progress(this, TotalSteps, comcounter, ref isStop);
            }
            if (isStop)
            {
                // Stopping here returns before anything is drawn, so the chart keeps its earlier
                // series.
                return;
            }
            arrvalues = GetIndexReturn(symbolindexs[ss]);
            for (int i = 0; i < alen; i++)
            {
                retLists[i] += arrvalues[i];
            }
        }
        for (int i = 0; i < alen; i++)
        {
            // Sum over symbols, divided by the symbol count, times 1000: values 0.002 and 0.004 at
            // one record give 0.006, then 0.003, then 3.
            retLists[i] /= symbolindexs.Count;
            retLists[i] = retLists[i]*1000;
        }

        if (Progress != null)
        {
            Progress(this, TotalSteps, comcounter + 1, ref isStop);
        }

        // -----------------開始繪製平均值線
        chart.StockChart.RemoveSeries(StringTable.DecodeString(-1737398589));
        // The old series was removed just above, so a repeated run replaces it, but a new panel is
        // added on every run.
        int paneIndex = chart.StockChart.AddChartPanel();   // 加入新的子圖
        chart.StockChart.AddSeries(StringTable.DecodeString(-1737398589), STOCKCHARTXLib.SeriesType.CHART_SERIES_BARS, paneIndex);

        //加快界面更新速度
        chart.StockChart.Freeze(true);

        for (int i = 0; i < alen; i++)
        {
            // If the last progress call set isStop, the series and panel already exist but receive
            // no values.
            if (isStop) //如果按下中斷鍵
                break;
            
            // i + 1 follows the 1-based record numbering that GetIndexReturn uses when reading
            // with GetValue.
            double jvalue = chart.StockChart.GetJDate(chart.StockChart.Symbol + StringTable.DecodeString(-1737398546), i + 1); //下一根的日期
            double tmpVar = retLists[i];
            if (tmpVar ==0)
                tmpVar = -987654321.0; //給一個空值的 FLAG
            chart.StockChart.AppendValue(StringTable.DecodeString(-1737398589),jvalue, tmpVar);
        }

        // 結束
        chart.StockChart.Freeze(false);
        chart.StockChart.Update();
    }

    /// <summary>
    /// 取得某股票的報酬指數
    /// </summary>
    /// <param name="symbol">股票編號</param>
    /// <returns></returns>
    private List<double> GetIndexReturn(string symbol)
    {
        int recordCount = 0;
        List<double> returnList = new List<double>();
        StockChartPanel chart = TradingSession.Instance.CurrentChart;
        if (chart == null)
            return returnList;
        recordCount = chart.StockChart.RecordCount;
        // 計算股票指數

                NeuralNetwork network = new NeuralNetwork();
                // The symbol is used as a series name on the current chart and read for records 1
                // through RecordCount. Those values go to NeuralNetwork.Train with fixed
                // arguments, and its result is what LoadAverages sums.
                List<double> osclist = new List<double>(recordCount);
                // 取得此股票的每日delegate值
                for (int i = 1; i < recordCount + 1; i++)
                {
                    osclist.Add(chart.StockChart.GetValue(symbol, i));
                }
                // 計算平均值
                returnList = network.Train(osclist, 8, 1.5, 5000, 0.5);                  
        return returnList;
        
    }
}
