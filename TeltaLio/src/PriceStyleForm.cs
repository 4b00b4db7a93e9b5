/*
 * Edits the one or two numeric parameters of the chart's current price style in a reusable modal
 * dialog. ShowFor chooses labels and defaults by style, fills the visible boxes from the chart's
 * PriceStyleParam slots, and only writes back and redraws when the user presses OK. Styles other
 * than the four listed return at once without showing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using STOCKCHARTXLib;

/// <summary>
/// The parameters of the chart's price style: box size and reversal (Point and Figure), reversal size and
/// percent flag (Kagi), box size (Renko), line count (Three Line Break). They are the chart's PriceStyleParam 1
/// and 2.
/// </summary>
public sealed class PriceStyleForm : Form
{
    private readonly NumericUpDown[] valueBoxes = { new NumericUpDown(), new NumericUpDown() };
    private readonly Label[] nameLabels = { new Label(), new Label() };

    public PriceStyleForm()
    {
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(280, 110);
        for (int index = 0; index < 2; index++)
        {
            nameLabels[index].SetBounds(10, 14 + 28 * index, 130, 20);
            valueBoxes[index].SetBounds(145, 10 + 28 * index, 125, 20);
            // Every box allows 0 to 1,000,000 in quarter steps. NumericUpDown.Value throws when
            // given a number outside that range.
            valueBoxes[index].DecimalPlaces = 2;
            valueBoxes[index].Maximum = 1000000;
            valueBoxes[index].Increment = 0.25m;
        }
        Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
        okButton.SetBounds(105, 75, 80, 25);
        Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        cancelButton.SetBounds(190, 75, 80, 25);
        Controls.AddRange(nameLabels);
        Controls.AddRange(valueBoxes);
        Controls.Add(okButton);
        Controls.Add(cancelButton);
        AcceptButton = okButton;
        CancelButton = cancelButton;
    }

    /// <summary>
    /// Shows the parameters of the chart's price style and sets them on the chart when confirmed.
    /// </summary>
    public void ShowFor(AxSTOCKCHARTXLib.AxStockChartX chart, string styleName)
    {
        string[] names;
        double[] defaults;
        switch (chart.PriceStyle)
        {
            case PriceStyle.psPointAndFigure:
                names = new[] { "Box size", "Reversal (boxes)" };
                defaults = new[] { 1d, 3d };
                break;
            case PriceStyle.psKagi:
                names = new[] { "Reversal size", "Percent (1) or points (0)" };
                defaults = new[] { 1d, 0d };
                break;
            case PriceStyle.psRenko:
                names = new[] { "Box size" };
                defaults = new[] { 1d };
                break;
            case PriceStyle.psThreeLineBreak:
                names = new[] { "Line count" };
                defaults = new[] { 3d };
                break;
            default:
                return;
        }
        Text = string.IsNullOrEmpty(styleName) ? "Price Style" : styleName;
        // Both rows are set on every call, because an earlier Kagi or Point and Figure call may
        // have left row two showing.
        for (int index = 0; index < 2; index++)
        {
            bool used = index < names.Length;
            nameLabels[index].Visible = used;
            valueBoxes[index].Visible = used;
            if (used)
            {
                double value = chart.get_PriceStyleParam(index + 1);
                nameLabels[index].Text = names[index] + ":";
                // Chart parameters are numbered from 1. A value of 0 or less means unset and is
                // replaced by the style default, such as 3 reversal boxes. The cap keeps the value
                // within the box Maximum.
                valueBoxes[index].Value = (decimal)Math.Min(1000000, value > 0 ? value : defaults[index]);
            }
        }
        if (ShowDialog(chart.FindForm()) == DialogResult.OK)
        {
            // Only the rows in use are written back, so Renko and Three Line Break never touch
            // parameter 2.
            for (int index = 0; index < names.Length; index++)
            {
                chart.set_PriceStyleParam(index + 1, (double)valueBoxes[index].Value);
            }
            chart.Update();
        }
    }
}
