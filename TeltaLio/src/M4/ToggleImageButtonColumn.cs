/*
 * Read-only grid column of button cells that flip a per-cell checked flag on each click and draw
 * an on or off image to match. The flag and both images live in cell fields, not in the cell
 * value, and are set through the accessor methods. A cell paints nothing until both images are
 * set.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace M4
{
    public sealed class ToggleImageButtonColumn : System.Windows.Forms.DataGridViewColumn
    {
        public ToggleImageButtonColumn()
        {
            this.CellTemplate = new ToggleImageButtonCell();
            this.ReadOnly = true;
        }
    }

    public sealed class ToggleImageButtonCell : System.Windows.Forms.DataGridViewButtonCell
    {
        private bool _checked = false;
        private System.Drawing.Image _onImage = null;
        private System.Drawing.Image _offImage = null;
        private int _offsetY = 0;
        private int _offsetX = 0;

        public ToggleImageButtonCell()
		{
		}

        public bool IsChecked() { return this._checked; }
        public void SetChecked(bool value) { this._checked = value; }
        public System.Drawing.Image GetOnImage() { return this._onImage; }
        public void SetOnImage(System.Drawing.Image value) { this._onImage = value; }
        public System.Drawing.Image GetOffImage() { return this._offImage; }
        public void SetOffImage(System.Drawing.Image value) { this._offImage = value; }
        public int GetOffsetY() { return this._offsetY; }
        public void SetOffsetY(int value) { this._offsetY = value; }
        public int GetOffsetX() { return this._offsetX; }
        public void SetOffsetX(int value) { this._offsetX = value; }


        protected override void OnClick(DataGridViewCellEventArgs e) // Image mouse click event
        {
            // The flag flips on every click, before the base button handling runs.
            this.SetChecked(!this.IsChecked());
            base.OnClick(e);
        }

        protected override void OnMouseLeave(int rowIndex)           // Image mouse leave event
        {
            // Requests a repaint of this cell, so its image shows the current checked state once
            // the pointer leaves.
            this.DataGridView.InvalidateCell(this);
            base.OnMouseLeave(rowIndex);
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
                                      object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
                                      DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // If either image is missing, the method returns before drawing anything, including
            // the background and borders.
            if (this.GetOnImage() == null || this.GetOffImage() == null)
                return;

            Image img = this.IsChecked() ? this.GetOnImage() : this.GetOffImage();
            Color color;
            Pen pen;
            // Centers the image horizontally before adding the X offset: a cell at X 100 that is
            // 60 wide, with a 16-pixel image, gives 100 + 30 - 8 = 122. Vertically the image
            // starts at the cell top plus the Y offset.
            int left = cellBounds.X + cellBounds.Width / 2 - img.Width / 2;
            graphics.FillRectangle(Brushes.Black, cellBounds); // paints the button background

            color = this.DataGridView.DefaultCellStyle.ForeColor;
            if ((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
                color = this.DataGridView.RowsDefaultCellStyle.SelectionForeColor;
            pen = new Pen(color);
            Pen pen_border = new Pen(this.DataGridView.GridColor);

            // The outer rectangle uses the grid line color. The inner one, one pixel smaller, uses
            // the default fore color, or the rows' selection fore color when the cell is selected.
            graphics.DrawRectangle(pen_border, cellBounds.X, cellBounds.Y, cellBounds.Width - 1, cellBounds.Height - 1); // draws border
            graphics.DrawRectangle(pen, cellBounds.X, cellBounds.Y, cellBounds.Width - 2, cellBounds.Height - 2); // draws border

            pen.Dispose();
            pen_border.Dispose();
            
            graphics.DrawImage(img, left + this.GetOffsetX(), cellBounds.Y + this.GetOffsetY(), img.Width, img.Height);          // draws image
        }
    }

}
