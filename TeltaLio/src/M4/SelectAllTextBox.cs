/*
 * Text box where Ctrl+A selects all the text and that key press is suppressed. Every other key
 * goes to the base handler.
 */
using System.Windows.Forms;

namespace M4
{
	public sealed class SelectAllTextBox : System.Windows.Forms.TextBox
	{
		public SelectAllTextBox() 
		{

		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.Control && e.KeyCode == Keys.A)
			{
				this.SelectAll();
				e.SuppressKeyPress = true;
				e.Handled = true;
			}
			else
				base.OnKeyDown(e);
		}
	}
}
