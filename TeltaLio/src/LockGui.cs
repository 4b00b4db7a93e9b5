using System;
using System.Windows.Forms;

/// <summary>
/// Base of the objects that lock the window with a progress popup while a chart job runs (ChartServiceHost):
/// the popup belongs to the main window's thread, whichever thread the job starts from.
/// </summary>
public abstract class LockGui
{
    protected LockGui()
    {
    }

    protected static void RunOnUiThread(Action action)
    {
        Control window = TradingSession.Instance;
        // Invoke waits until the action has run on the window's thread; with no window it runs on
        // the calling thread.
        if (window != null && window.InvokeRequired)
        {
            window.Invoke(action);
        }
        else
        {
            action();
        }
    }
}
