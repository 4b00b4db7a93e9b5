using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MOMS.Comm.Common;
using MOMS.Comm.Server;

/// <summary>
/// The main window's members that the other screens and the order presenter call.
/// </summary>
public sealed partial class TradingSession
{
  /// <summary>
  /// Advisor licences the user holds (the purchase check of the advisor list). Nothing fills it.
  /// </summary>
  public static readonly List<string> Licenses = new List<string>();

  /// <summary>
  /// The licence given to advisors the user creates; nothing issues one.
  /// </summary>
  public static string ZuruckspielDaten;

  /// <summary>
  /// This holds the password sent with the last change request until the server answers. Only an
  /// effective answer copies it to traderPassword and the saved settings, and every answer clears
  /// it.
  /// </summary>
  private string pendingPassword;

  /// <summary>
  /// Server, user and repository under which the user-data service keeps the user's scripts and scans.
  /// </summary>
  public static string ServerName
  {
    // This is empty when no server address is set, since Convert.ToString turns null into an empty
    // string.
    get { return Convert.ToString(serverAddress); }
  }

  public static string UserName
  {
    get { return traderId; }
  }

  public static string Repository
  {
    get { return typeof(TradingSession).Assembly.GetName().Name; }
  }

  public void HandleOrderFilledNotification(OrderInfo orderInfo)
  {
    this.PostToUi(() => ShowOrderFilled(orderInfo));
  }

  public void HandleChangePwd(ChangePWDAnswer answer)
  {
    this.PostToUi(() =>
    {
      bool changed = answer.Type == (int)Result.Effective;
      // An answer with no request from this window leaves the stored password as it is.
      if (changed && pendingPassword != null)
      {
        traderPassword = pendingPassword;
        M4.Properties.Settings.Default.Password = pendingPassword;
        M4.Properties.Settings.Default.Save();
      }
      pendingPassword = null;
      string text = string.IsNullOrEmpty(answer.Message) ? (changed ? "The password has been changed." : "The password was not changed.") : answer.Message;
      MessageBox.Show(this, text, "Password Change", MessageBoxButtons.OK, changed ? MessageBoxIcon.Asterisk : MessageBoxIcon.Hand);
    });
  }

  public void UpdateConnectionStatus(string status, string ping, bool online)
  {
    // Trim drops the separator left by the empty third item: ("Connected", "12 ms", true) gives
    // "Connected  12 ms".
    this.PostToUi(() => panelInfo.Text = string.Join("  ", status, ping, online ? string.Empty : "Offline").Trim());
  }

  public void WriteLog(string text)
  {
    this.PostToUi(() =>
    {
      if (monitor != null)
      {
        monitor.statusLog.Log(text, Logging.LogSeverity.Info);
      }
    });
  }

  /// <summary>
  /// Opens the chart settings for a symbol, to add its chart.
  /// </summary>
  public void AddChart(string symbol)
  {
    M4.Properties.Settings.Default.Symbol = symbol;
    ShowChartSettings();
  }

  public void ShutDown(string message, string caption)
  {
    if (!string.IsNullOrEmpty(message))
    {
      MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
    }
    Close();
  }
}
