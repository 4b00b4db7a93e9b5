using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Asks for a colour (the chart colour commands): the standard colour dialog, starting at the current colour.
/// </summary>
public sealed class ColorPickerDialog
{
    /// <summary>
    /// The chosen colour, or the current one when the dialog is cancelled.
    /// </summary>
    public Color PickColor(Color current)
    {
        // The using block frees the dialog's window handle even when ShowDialog throws.
        using (ColorDialog dialog = new ColorDialog())
        {
            dialog.Color = current;
            // Opens the custom-colour section at once, so any colour can be picked.
            dialog.FullOpen = true;
            return dialog.ShowDialog() == DialogResult.OK ? dialog.Color : current;
        }
    }
}
