/*
 * Stores one AlertData query that derived forms set and callers read; SetQuery does not call the
 * overridable, empty OnQueryChanged.
 */
using Nevron.UI.WinForm.Controls;
using System.Windows.Forms;

namespace M4
{
    public class SettingsFormBase : NForm
    {
        private AlertData query;

        public AlertData GetQuery()
        {
            return this.query;
        }

        protected void SetQuery(AlertData value)
        {
            this.query = value;
        }

        public virtual void OnQueryChanged(AlertData value)
        {
        }
    }
}
