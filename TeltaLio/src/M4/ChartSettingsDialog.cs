/*
 * Builds a modal dialog where the user picks a symbol, bar interval and bar count for reloading
 * chart data. ShowSettings fills the fields from the saved application settings and shows the
 * form. OkButton_Click checks the bar count, fills the shared request field, stores the choices
 * back into the settings and closes with OK. ShowSettings then returns that request, or null when
 * the dialog ends with Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using M4.DataServer;
using Nevron.UI.WinForm.Controls;

namespace M4
{
    public sealed class ChartSettingsDialog : NForm
    {
        /// <summary>
        /// Hides Form.CancelButton with a field of the same name; InitializeComponent still assigns
        /// this button to base.CancelButton, so pressing Escape triggers it.
        /// </summary>
        internal new NButton CancelButton;
        public Label SeparatorLine;
        internal Label IntervalLabel;
        internal NComboBox IntervalComboBox;
        internal Label BarsLabel;
        internal NTextBox BarsTextBox;
        internal NButton OkButton;
        internal Label SymbolLabel;
        internal NTextBox SymbolTextBox;
        /// <summary>
        /// One request object is reused across every ShowSettings call, and only OkButton_Click
        /// fills it, so fields left unchanged keep their earlier values.
        /// </summary>
        private SubscriptionRequest request = new SubscriptionRequest();
        private IContainer components = null;

        public ChartSettingsDialog()
        {
            this.InitializeComponent();
            if (TradingSession.CurrentPalette != null)
            {
                base.Palette = TradingSession.CurrentPalette;
            }
            this.SymbolTextBox.GotFocus += new EventHandler(this.SymbolTextBox_GotFocus);
            this.BarsTextBox.GotFocus += new EventHandler(this.BarsTextBox_GotFocus);
            // Replaces the four designer-made interval items with one item per HistoryPeriodicity
            // value, each carrying the enum value in Tag for OkButton_Click to read.
            Dictionary<object, string> dictionary = Placeholder.GetEnumItems(typeof(HistoryPeriodicity));
            this.IntervalComboBox.Items.Clear();
            foreach (KeyValuePair<object, string> current in dictionary)
            {
                this.IntervalComboBox.Items.Add(new NListBoxItem
                {
                    Tag = current.Key,
                    Text = current.Value
                });
            }
            if (this.IntervalComboBox.Items.Count > 0)
            {
                this.IntervalComboBox.SelectedIndex = 0;
            }
            // The symbol can't be typed here; it only comes from the saved settings loaded in
            // ShowSettings.
            this.SymbolTextBox.ReadOnly = true;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            this.SymbolTextBox.Text = this.SymbolTextBox.Text.Trim();
            // A non-numeric count silently becomes the maximum, so input "abc" turns into "2000"
            // and passes the check below.
            if (!CultureStrings.IsNumeric(this.BarsTextBox.Text))
            {
                this.BarsTextBox.Text = "2000";
            }
            // A count such as "2500" shows the warning and leaves the dialog open with no result
            // set, so the user can correct it.
            if (Convert.ToInt32(this.BarsTextBox.Text) > 2000)
            {
                MessageBox.Show("Cannot load more than 2000 bars", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                AlertData alertData = new AlertData();
                alertData.Symbol = CodeTranslator.MapFromCode(this.SymbolTextBox.Text.Trim());
                this.request.source = alertData;
                this.request.length = int.Parse(this.BarsTextBox.Text);
                // If the selected item carries no HistoryPeriodicity tag, the request keeps the
                // period and interval it already had.
                if (this.IntervalComboBox.SelectedIndex != -1 && this.IntervalComboBox.Items[this.IntervalComboBox.SelectedIndex].Tag != null && this.IntervalComboBox.Items[this.IntervalComboBox.SelectedIndex].Tag is HistoryPeriodicity)
                {
                    HistoryPeriodicity hp = (HistoryPeriodicity)this.IntervalComboBox.Items[this.IntervalComboBox.SelectedIndex].Tag;
                    this.request.period = Placeholder.ToPeriod(hp);
                    this.request.interval = Placeholder.ToInterval(hp);
                }
                if (this.request.length > 50000)
                {
                    this.request.length = 50000;
                }
                // Saving the choices here makes the next ShowSettings call start from them.
                Properties.Settings.Default.Symbol = this.request.source.Symbol;
                Properties.Settings.Default.Interval = this.request.interval;
                Properties.Settings.Default.Bars = this.request.length;
                base.DialogResult = DialogResult.OK;
                base.Close();
            }
        }

        public SubscriptionRequest ShowSettings()
        {
            this.SymbolTextBox.Text = Properties.Settings.Default.Symbol;
            this.BarsTextBox.Text = Properties.Settings.Default.Bars.ToString();
            // A stored text of "---" falls back to the 2000-bar default.
            if (this.BarsTextBox.Text == "---")
            {
                this.BarsTextBox.Text = "2000";
            }
            // The interval always resets to the first enum item and is not restored from the saved
            // Interval setting.
            this.IntervalComboBox.SelectedIndex = 0;
            SubscriptionRequest result;
            // Closing the dialog from the title bar also yields Cancel, so only a completed
            // OkButton_Click returns the request.
            if (base.ShowDialog() == DialogResult.Cancel)
            {
                result = null;
            }
            else
            {
                result = this.request;
            }
            return result;
        }

        private void ChartSettingsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Setting DialogResult on a modal form closes it, which ends ShowDialog in
                // ShowSettings with Cancel.
                base.DialogResult = DialogResult.Cancel;
            }
            catch (Exception)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.CancelButton = new NButton();
            this.SeparatorLine = new Label();
            this.IntervalLabel = new Label();
            this.IntervalComboBox = new NComboBox();
            this.BarsLabel = new Label();
            this.BarsTextBox = new NTextBox();
            this.OkButton = new NButton();
            this.SymbolLabel = new Label();
            this.SymbolTextBox = new NTextBox();
            base.SuspendLayout();
            this.CancelButton.DialogResult = DialogResult.Cancel;
            this.CancelButton.Location = new Point(160, 88);
            this.CancelButton.Name = "bnCancel";
            this.CancelButton.Size = new Size(71, 21);
            this.CancelButton.TabIndex = 28;
            this.CancelButton.Text = "Cancel";
            this.CancelButton.UseVisualStyleBackColor = false;
            this.CancelButton.Click += new EventHandler(this.CancelButton_Click);
            this.SeparatorLine.BackColor = SystemColors.Window;
            this.SeparatorLine.Location = new Point(-25, 80);
            this.SeparatorLine.Name = "label9";
            this.SeparatorLine.Size = new Size(292, 1);
            this.SeparatorLine.TabIndex = 32;
            this.IntervalLabel.AutoSize = true;
            this.IntervalLabel.Location = new Point(12, 37);
            this.IntervalLabel.Name = "label8";
            this.IntervalLabel.Size = new Size(41, 12);
            this.IntervalLabel.TabIndex = 30;
            this.IntervalLabel.Text = "Period";
            this.IntervalComboBox.Items.AddRange(new object[]
            {
                new NListBoxItem("Minutes", -1, false, 0, new Size(0, 0)),
                new NListBoxItem("Hours", -1, false, 0, new Size(0, 0)),
                new NListBoxItem("Days", -1, false, 0, new Size(0, 0)),
                new NListBoxItem("Weeks", -1, false, 0, new Size(0, 0))
            });
            this.IntervalComboBox.ListProperties.ColumnOnLeft = false;
            this.IntervalComboBox.Location = new Point(76, 33);
            this.IntervalComboBox.Name = "comboboxInterval2";
            this.IntervalComboBox.Size = new Size(127, 18);
            this.IntervalComboBox.TabIndex = 23;
            this.IntervalComboBox.Text = "---";
            this.BarsLabel.AutoSize = true;
            this.BarsLabel.Location = new Point(12, 62);
            this.BarsLabel.Name = "label7";
            this.BarsLabel.Size = new Size(41, 12);
            this.BarsLabel.TabIndex = 29;
            this.BarsLabel.Text = "Bars";
            this.BarsTextBox.Location = new Point(76, 57);
            this.BarsTextBox.Name = "textboxBarsBack";
            this.BarsTextBox.Size = new Size(127, 19);
            this.BarsTextBox.TabIndex = 25;
            this.OkButton.Location = new Point(81, 88);
            this.OkButton.Name = "bnOK";
            this.OkButton.Size = new Size(71, 21);
            this.OkButton.TabIndex = 26;
            this.OkButton.Text = "Reload";
            this.OkButton.UseVisualStyleBackColor = false;
            this.OkButton.Click += new EventHandler(this.OkButton_Click);
            this.SymbolLabel.AutoSize = true;
            this.SymbolLabel.Location = new Point(12, 16);
            this.SymbolLabel.Name = "label6";
            this.SymbolLabel.Size = new Size(41, 12);
            this.SymbolLabel.TabIndex = 27;
            this.SymbolLabel.Text = "Symbol";
            this.SymbolTextBox.Location = new Point(76, 11);
            this.SymbolTextBox.Name = "textboxSymbol";
            this.SymbolTextBox.Size = new Size(127, 19);
            this.SymbolTextBox.TabIndex = 22;
            base.AcceptButton = this.OkButton;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.CancelButton;
            base.ClientSize = new Size(243, 116);
            base.Controls.Add(this.CancelButton);
            base.Controls.Add(this.SeparatorLine);
            base.Controls.Add(this.IntervalLabel);
            base.Controls.Add(this.IntervalComboBox);
            base.Controls.Add(this.BarsLabel);
            base.Controls.Add(this.BarsTextBox);
            base.Controls.Add(this.OkButton);
            base.Controls.Add(this.SymbolLabel);
            base.Controls.Add(this.SymbolTextBox);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FormReloadData2";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosing += new FormClosingEventHandler(this.ChartSettingsDialog_FormClosing);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void SymbolTextBox_GotFocus(object sender, EventArgs e)
        {
            this.SymbolTextBox.SelectAll();
        }

        private void BarsTextBox_GotFocus(object sender, EventArgs e)
        {
            this.BarsTextBox.SelectAll();
        }
    }
}
