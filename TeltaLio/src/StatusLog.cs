/*
 * Keeps two time-stamped lists: Log adds a status message to the upper list, and AddTracking adds
 * an alert, tagged with its id, to the lower list. Both go through Add, which can be called from
 * any thread and hands the work to the UI thread. Each list keeps its newest 500 entries.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The market-data monitor's log: status messages above, tracked alerts below (alertsListView, one item per alert,
/// tagged with its id).
/// </summary>
public sealed class StatusLog : UserControl
{
    /// <summary>
    /// Adds one item at a time and trims one, so each list never holds more than this many.
    /// </summary>
    private const int MaxItems = 500;
    internal ListView logListView;
    public ListView alertsListView;

    public StatusLog()
    {
        logListView = CreateList("Message");
        alertsListView = CreateList("Alert");
        // The log list's Fill takes whatever space this bottom-docked list leaves.
        alertsListView.Dock = DockStyle.Bottom;
        alertsListView.Height = 100;
        Controls.Add(logListView);
        Controls.Add(alertsListView);
        Name = "StatusLog";
    }

    public void Log(string message, Logging.LogSeverity severity)
    {
        Add(logListView, DateTime.Now.ToString("HH:mm:ss"), message, severity, null);
    }

    public void AddTracking(string message, Logging.LogSeverity severity, string time, string id)
    {
        Add(alertsListView, time, message, severity, id);
    }

    private void Add(ListView list, string time, string message, Logging.LogSeverity severity, string id)
    {
        if (IsDisposed)
        {
            return;
        }
        if (InvokeRequired)
        {
            // BeginInvoke queues Add on the UI thread without waiting for it, and entries keep
            // their call order.
            BeginInvoke(new Action<ListView, string, string, Logging.LogSeverity, string>(Add), list, time, message, severity, id);
            return;
        }
        // Tag holds the alert id; status messages have none.
        ListViewItem item = new ListViewItem(new string[] { time, message }) { Tag = id };
        if (severity == Logging.LogSeverity.Warning)
        {
            item.ForeColor = Color.OrangeRed;
        }
        else if (severity == Logging.LogSeverity.Chart)
        {
            item.ForeColor = Color.RoyalBlue;
        }
        list.Items.Add(item);
        if (list.Items.Count > MaxItems)
        {
            list.Items.RemoveAt(0);
        }
        // Scrolls so the newest entry is visible.
        item.EnsureVisible();
    }

    private static ListView CreateList(string caption)
    {
        ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };
        list.Columns.Add("Time", 70);
        list.Columns.Add(caption, 600);
        return list;
    }
}
