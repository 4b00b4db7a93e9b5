/*
 * DataGridView with double buffering switched on to reduce flicker when repainting.
 */
using System.Windows.Forms;

namespace M4
{
    sealed class DoubleBufferedGrid : DataGridView
    {
        public DoubleBufferedGrid()
        {
            this.DoubleBuffered = true;
        }

    }
}
