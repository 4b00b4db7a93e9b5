using System;
using System.Windows.Forms;

/// <summary>
/// The start: the main window builds its presenter and shows the login dialog itself.
/// </summary>
internal static class Program
{
    [STAThread]
    private static void Main()
    {
        Application.EnableVisualStyles();
        // Must run before the first window is created, or it throws.
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new TradingSession());
    }
}
