/*
 * Shows warnings from alert text in a market data grid and searches the alert list by Tag. Each
 * alert kind is split on a delimiter and reassembled before statusLog.AddTracking. A five-second
 * timer calls an empty handler.
 */
using System;
using System.Windows.Forms;

public sealed class StatusMonitor : MarketDataView
{
    private readonly M4.modulusfe.platform.Service msPlatformService = new M4.modulusfe.platform.Service();
    private readonly System.Globalization.CultureInfo CULTURE_INFO = new System.Globalization.CultureInfo("en-US");
    internal System.Windows.Forms.Timer pollTimer;
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Keeps the session as tradingPanel before styling, since ApplyGridStyle reads its
    /// CurrentStyle.
    /// </summary>
    public StatusMonitor(TradingSession session)
    {
        InitializeComponent();
        tradingPanel = session;
        ApplyGridStyle(tradingPanel.CurrentStyle);
    }
    
    /// <summary>
    /// Invoked every 5000 ms by pollTimer, which InitializeComponent enables; it currently does
    /// nothing.
    /// </summary>
    private void OnTimerElapsed(object sender, EventArgs e)
    {
    }
    
    /// <summary>
    /// Splits on '}' and takes the third piece minus its first two characters, so "a}b}xy42" yields
    /// "42"; with fewer than three pieces the message carries an empty number.
    /// </summary>
    private void logAlert(string sShortCode, string sCode, string sCreatedTime, string sText)
    {
        string numStr = string.Empty;

        string[] responseInArray = sText.Split(new char[1] { '}' });
        if (responseInArray.Length > 2)
        {
            numStr = responseInArray[2].Substring(2);
        }

        string message = "[" + sShortCode + "]::" + numStr;

        statusLog.AddTracking(message, Logging.LogSeverity.Warning, sCreatedTime, sCode);
    }

    /// <summary>
    /// Needs at least nine '|' fields, otherwise nothing is logged; fields 0 and 2 are unused, and
    /// field 3 goes to AddTracking's last argument while sCode goes to the third.
    /// </summary>
    private void reloadAlert(string sShortCode, string sCode, string sText)
    {
        string[] arText = sText.Split(new char[1] { '|' });
        if (arText.Length >= 9)
        {
            string message = "[" + sShortCode + "]::" +
                " Sym: " + arText[1] + " - " +
                "Last: " + arText[4] + " - " +
                "Bid: " + arText[5] + " - " +
                "Ask: " + arText[6] + " - " +
                "Act: " + arText[7] + " - " +
                "Time: " + arText[8];
            
            statusLog.AddTracking(message, Logging.LogSeverity.Warning, sCode, arText[3]);
        }
    }

    /// <summary>
    /// Logs field 1 as the message with field 0 as the last argument; shorter input is dropped and
    /// extra fields are ignored.
    /// </summary>
    private void filterAlert(string sCode, string sText)
    {
        string[] artext = sText.Split(new char[1] { '|' });

        if (artext.Length >= 2)
        {
            statusLog.AddTracking(artext[1], Logging.LogSeverity.Warning, sCode, artext[0]);
        }
    }

    /// <summary>
    /// Linear scan comparing each list item's Tag string with the id.
    /// </summary>
    private bool alertExists(string sId)
    {
        int iAlertsCount = statusLog.alertsListView.Items.Count - 1;

        for (int counter = 0; counter <= iAlertsCount; counter++)
        {
            ListViewItem loListViewItem = statusLog.alertsListView.Items[counter];
            if (loListViewItem.Tag.ToString() == sId)
            {
                return true; 
            }
        }

        return false;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.pollTimer = new System.Windows.Forms.Timer(this.components);
        this.SuspendLayout();
        this.pollTimer.Enabled = true;
        this.pollTimer.Interval = 5000;
        this.pollTimer.Tick += new System.EventHandler(OnTimerElapsed);
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Name = "WatchTicker";
        this.ResumeLayout(false);
        
    }

    #endregion
}
