using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A button that paints over its outer edge with its background colour.
/// </summary>
internal sealed class BorderedButton : Button
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BorderedButton"/> class.
    /// </summary>

    public BorderedButton()
    {

    }

    /// <summary>
    /// Raises the <see cref="System.Windows.Forms.Control.Paint"/> event. 
    /// </summary>
    /// <param name="e">A <see cref="System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        // Base painting must come first, or it would cover this rectangle.
        base.OnPaint(e);
        Pen pen = new Pen(this.BackColor, 3);
        // The 3-pixel pen straddles the outer edge; only its inner part shows.
        e.Graphics.DrawRectangle(pen, 0, 0, this.Width, this.Height);
        pen.Dispose();
        // Free up resources.
    }
}
