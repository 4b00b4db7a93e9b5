/*
 * Read-only grid column whose cells draw a horizontal bar scaled against the largest value in the
 * column, with the formatted value right-aligned over it. Each cell paint rescans every row to
 * refresh that maximum before scaling.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Nevron.UI.WinForm.Controls;

namespace M4
{
    public sealed class MaxValueColumn : System.Windows.Forms.DataGridViewColumn
    {
        public long maxValue;

        public MaxValueColumn()
        {
            this.CellTemplate = new BarCell();
            this.ReadOnly = true;
        }

        public void RecalculateMax()
        {
			
            int icol = Index;
            this.maxValue = 0;
            // Null cells count as zero and the maximum starts at 0, so it never goes below zero.
            // The double result is truncated, so 12.7 becomes 12.
            foreach (DataGridViewRow row in this.DataGridView.Rows)
            {
                this.maxValue = (long)Math.Max(this.maxValue, Convert.ToDouble(CultureStrings.IsDbNull(row.Cells[icol].Value) ? 0 : row.Cells[icol].Value));
            }

        }
    }


    public sealed class BarCell : System.Windows.Forms.DataGridViewTextBoxCell
    {
        public BarCell()
        {

        }

        protected override void Paint(Graphics g, Rectangle clip, Rectangle bounds, int rowIndex, DataGridViewElementStates elementState, object value,
            object fformattedValue, string errorText, DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Passing an empty formatted value lets the base draw the background and borders
            // without text, because the text is drawn further down.
            base.Paint(g, clip, bounds, rowIndex, elementState, value, string.Empty, errorText, cellStyle, advancedBorderStyle, paintParts);
            int iConvalue = CultureStrings.IsDbNull(value) ? 0 : ValueConverter.parseNumber(value);
            
            if (iConvalue == 0)
                iConvalue = 1;

            MaxValueColumn column = (MaxValueColumn)this.OwningColumn;
            column.RecalculateMax();

            long Maxvalue = column.maxValue;
            Font fnt = column.InheritedStyle.Font;
            int width = bounds.Width;
            // Scales the value to the cell width: a value of 50 with a maximum of 200 in a
            // 100-pixel cell gives a 25-pixel bar. If every row is null or zero, the maximum is 0
            // and the width stays 1.
            if (Maxvalue != 0)
                iConvalue = (int)((double)iConvalue / Maxvalue * width);

            Image im = AlertManagerControl.CreateThumbnail(iConvalue, bounds.Height - 3);
            g.DrawImage(im, bounds.X + 1, bounds.Y + 1, im.Width, im.Height);
            im.Dispose();

            string s = fformattedValue.ToString();
            SizeF z = g.MeasureString(s, fnt);
            
            var pt = new PointF(1, (bounds.Height - z.Height) / 2);

           
            Color color = column.InheritedStyle.ForeColor;
            // Selected rows draw the text in yellow instead of the column's fore color.
            if ((elementState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
                color = Color.Yellow;

            var brush = new SolidBrush(color);
            try
            {
                g.DrawString(s, fnt, brush, bounds.X + bounds.Width - z.Width, bounds.Y + pt.Y);
            }
            finally
            {
                if (brush != null)
                    brush.Dispose();
            }
        }
     
    }
}
