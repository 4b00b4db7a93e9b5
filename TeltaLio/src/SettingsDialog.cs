/*
 * Edits three news settings on the shared Settings.Default instance. The constructor loads the
 * current values into the controls, clamping them so the boxes accept them. OnOkClick writes all
 * three back and saves before the OK button closes the dialog. Cancel writes nothing.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// The news settings of NewsListForm: the feed addresses (one a line), the refresh interval and the days of history.
/// </summary>
public sealed class SettingsDialog : Form
{
    private readonly TextBox feedsBox = new TextBox { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Both, WordWrap = false, Location = new Point(12, 28), Size = new Size(456, 150) };
    /// <summary>
    /// The minimum of 1 keeps the refresh timer from getting 0, and 1440 minutes is one day.
    /// </summary>
    private readonly NumericUpDown refreshBox = new NumericUpDown { Minimum = 1, Maximum = 1440, Location = new Point(150, 188), Width = 70 };
    private readonly NumericUpDown historyBox = new NumericUpDown { Minimum = 1, Maximum = 365, Location = new Point(150, 216), Width = 70 };

    public SettingsDialog()
    {
        Text = "News Settings";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(480, 284);
        Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(312, 250) };
        Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(393, 250) };
        ok.Click += OnOkClick;
        AcceptButton = ok;
        CancelButton = cancel;
        Controls.AddRange(new Control[]
        {
            new Label { Text = "Feeds (one address a line):", Location = new Point(12, 8), AutoSize = true },
            feedsBox,
            new Label { Text = "Refresh every (minutes):", Location = new Point(12, 190), AutoSize = true },
            refreshBox,
            new Label { Text = "Keep news for (days):", Location = new Point(12, 218), AutoSize = true },
            historyBox,
            ok,
            cancel
        });
        M4.Properties.Settings settings = M4.Properties.Settings.Default;
        // Splits on either CR or LF and drops empty entries. A null setting, blank lines and
        // either line-ending style all come out as one address per line.
        feedsBox.Text = string.Join(Environment.NewLine, (settings.ActiveFeeds ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
        // Clamped first because NumericUpDown.Value throws outside its range. A saved 0 shows as
        // 1, and 5000 shows as 1440.
        refreshBox.Value = Math.Max(refreshBox.Minimum, Math.Min(refreshBox.Maximum, settings.Refresh));
        historyBox.Value = Math.Max(historyBox.Minimum, Math.Min(historyBox.Maximum, settings.History));
    }

    private void OnOkClick(object sender, EventArgs e)
    {
        M4.Properties.Settings settings = M4.Properties.Settings.Default;
        // Lines are trimmed and blanks dropped, so "  a \n\n b" is stored as "a\r\nb".
        settings.ActiveFeeds = string.Join("\r\n", feedsBox.Lines.Select(line => line.Trim()).Where(line => line.Length > 0));
        settings.Refresh = (int)refreshBox.Value;
        settings.History = (int)historyBox.Value;
        settings.Save();
    }
}
