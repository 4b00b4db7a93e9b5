using System;
using System.Windows.Forms;

/// <summary>
/// Asks for the source to compare the chart with (Import Source): an .overlay file, the bars of another
/// instrument as Export Data writes them (date, open, high, low, close, volume per line).
/// </summary>
public sealed class LauncherDialog
{
    /// <summary>
    /// The chosen file's path, or string.Empty when cancelled.
    /// </summary>
    public string ShowForSelection()
    {
        using (OpenFileDialog dialog = new OpenFileDialog())
        {
            dialog.Title = "Import Source";
            dialog.Filter = "Overlay files (*.overlay)|*.overlay|All files (*.*)|*.*";
            // A name that does not exist is refused by the dialog, so a returned path existed when
            // it was chosen.
            dialog.CheckFileExists = true;
            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            // Callers tell a cancel by the empty string.
            return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : string.Empty;
        }
    }
}
