using System;
using System.Windows.Forms;

/// <summary>
/// A read-only DataGridViewTextBoxColumn that tracks the largest number shown in it.
/// </summary>
public sealed class MaxValueColumn2 : DataGridViewTextBoxColumn
{
    /// <summary>
    /// The largest number displayed in this column.
    /// </summary>
    public long MaxValue;

    /// <summary>
    /// Cells are plain text cells, and the column is read-only so users cannot edit the numbers
    /// MaxValue is computed from.
    /// </summary>
    public MaxValueColumn2()
    {
        CellTemplate = new DataGridViewTextBoxCell();
        ReadOnly = true;
    }

    /// <summary>
    /// Calculates the largest number in this column.
    /// </summary>
    public void UpdateMaxValue()
    {
        int columnIndex = this.Index;
        // Starts from 0, so an empty grid or a column of only negative numbers leaves MaxValue at
        // 0.
        MaxValue = 0;

        // The column must already belong to a grid, because DataGridView is null until it is
        // added.
        foreach (DataGridViewRow row in this.DataGridView.Rows)
        {
            // Cells that CultureStrings.IsDbNull accepts count as 0. Any other value must convert
            // to Int64, or Convert throws.
            MaxValue = Math.Max(MaxValue, Convert.ToInt64(CultureStrings.IsDbNull(row.Cells[columnIndex].Value) ? 0 : row.Cells[columnIndex].Value));
        }
    }
}

/// <summary>
/// A DataGridViewImageColumn column that can be used to show sparkline values using a simple bar graph
/// </summary>
public sealed class SparklineColumn : DataGridViewImageColumn
{
    /// <summary>
    /// The largest number displayed in this spark line.
    /// </summary>
    public long MaxValue;

    public SparklineColumn()
    {
        CellTemplate = new SparklineCell(SparklineCell.SparklineStyle.BarBlackType, string.Empty);
        ReadOnly = true;
    }

    /// <summary>
    /// Calculates the largest number in this spark line.
    /// </summary>
    public void UpdateMaxLevel()
    {
        int numberColumnIdx = this.Index;
        // Same 0 floor as MaxValueColumn2, so an empty grid gives 0.
        MaxValue = 0;
        //Cycle through DGV and select largest number
        for (int i = 0; i <= this.DataGridView.Rows.Count - 1; ++i)
        {
            DataGridViewRow r = this.DataGridView.Rows[i];
            // A null Value converts to 0. DBNull or non-numeric text makes Convert throw.
            MaxValue = Math.Max(MaxValue, Convert.ToInt64(r.Cells[numberColumnIdx].Value));
        }
    }
}
