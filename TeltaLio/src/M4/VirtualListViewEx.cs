using System.Collections.Generic;
using System.Windows.Forms;

namespace M4
{
    /// <summary>
    /// A ListView whose columns are sized by rule: one column fills the free width, others fit their content
    /// with a least width.
    /// </summary>
    public class VirtualListViewEx : ListView
    {
        /// <summary>
        /// The sizing rule of one column. Columns with no entry keep their width.
        /// </summary>
        public sealed class ColumnManagementInfo
        {
            public bool Fill;
            public ColumnHeaderAutoResizeStyle AutoResize = ColumnHeaderAutoResizeStyle.None;
            public int MinWidth;
        }

        /// <summary>
        /// The sizing rule of each column, by column index.
        /// </summary>
        public Dictionary<int, ColumnManagementInfo> ColumnSettings { get; } = new Dictionary<int, ColumnManagementInfo>();

        /// <summary>
        /// Sizes the columns by their rules.
        /// </summary>
        public void ApplyColumnSettings()
        {
            int used = 0;
            int fill = -1;
            for (int index = 0; index < Columns.Count; index++)
            {
                ColumnManagementInfo info;
                // If several columns are marked Fill, only the last one is sized. The others keep
                // their width and are left out of the used width.
                if (ColumnSettings.TryGetValue(index, out info) && info.Fill)
                {
                    fill = index;
                    continue;
                }
                // Fit-to-content resizing is skipped in virtual mode, but MinWidth still applies.
                if (info != null && info.AutoResize != ColumnHeaderAutoResizeStyle.None && !VirtualMode)
                {
                    Columns[index].AutoResize(info.AutoResize);
                }
                if (info != null && Columns[index].Width < info.MinWidth)
                {
                    Columns[index].Width = info.MinWidth;
                }
                used += Columns[index].Width;
            }
            if (fill >= 0)
            {
                // The fill column takes the remaining client width less 4 pixels, and is at least
                // 50. A 600 px view with 400 px used gives 196.
                Columns[fill].Width = System.Math.Max(ClientSize.Width - used - 4, 50);
            }
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            // Nothing is resized until at least one rule has been added.
            if (ColumnSettings.Count > 0)
            {
                ApplyColumnSettings();
            }
        }
    }
}
