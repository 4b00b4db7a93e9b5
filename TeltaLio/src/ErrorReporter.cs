// The error reporter the main window installs at start: it reports unhandled exceptions
// (written to ErrorLog.txt next to the program and shown to the user) and keeps the start-up step reached
// and whether a step was under way, which each report names.
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

public static class ErrorReporter
{
    private static readonly ProgressSink progress = new ProgressSink();
    private static bool installed;

    public static void Install()
    {
        // Repeated calls add no second set of handlers, so each exception is reported once.
        if (installed)
        {
            return;
        }
        installed = true;
        Application.ThreadException += (sender, e) => Report(e.Exception);
        // ExceptionObject need not be an Exception. The as cast then gives null, which Report
        // ignores.
        AppDomain.CurrentDomain.UnhandledException += (sender, e) => Report(e.ExceptionObject as Exception);
    }

    public static void Start()
    {
        // Busy is set before the step name, so a report from here on says it is busy.
        progress.Update(true);
        progress.Update("Start");
    }

    public static ProgressSink GetProgress()
    {
        return progress;
    }

    private static void Report(Exception ex)
    {
        // A thread abort is not reported as an error.
        if (ex == null || ex is ThreadAbortException)
        {
            return;
        }
        // Example: "(Start, busy): " followed by the exception text.
        string text = DateTime.Now + " (" + progress.Step + (progress.Busy ? ", busy" : string.Empty) + "): " + ex;
        try
        {
            // If writing the log fails with IOException, the message box still shows.
            File.AppendAllText(Path.Combine(Application.StartupPath, "ErrorLog.txt"), text + Environment.NewLine);
        }
        catch (IOException)
        {
        }
        MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
    }

    public sealed class ProgressSink
    {
        public string Step = string.Empty;
        public bool Busy;

        public void Update(string step)
        {
            Step = step;
        }

        public void Update(bool busy)
        {
            Busy = busy;
        }
    }
}
