/*
 * Builds a fixed-size About dialog from the name and version of the assembly that holds
 * TradingSession, plus a short description. Its one OK button is both the accept and the cancel
 * button.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

/// <summary>
/// Help > About: the program's name and version.
/// </summary>
public sealed class AboutForm : Form
{
    public AboutForm()
    {
        // The name and version come from TradingSession's assembly, not from whichever assembly
        // shows the form.
        AssemblyName name = typeof(TradingSession).Assembly.GetName();
        Text = "About " + name.Name;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(320, 120);
        Label label = new Label
        {
            Text = name.Name + "\nVersion " + name.Version + "\n\nCharts, market data and order entry.",
            TextAlign = ContentAlignment.MiddleCenter
        };
        label.SetBounds(10, 10, 300, 70);
        Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
        okButton.SetBounds(122, 85, 75, 25);
        Controls.Add(label);
        Controls.Add(okButton);
        AcceptButton = okButton;
        // Because OK is also the cancel button, Escape clicks it and closes the dialog with
        // DialogResult.OK.
        CancelButton = okButton;
    }
}
