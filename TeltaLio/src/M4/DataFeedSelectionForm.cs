/*
 * Shows the names of the data feeds from a DataFeedListResponse in a combo box and selects the
 * first one. The Ok button's DialogResult closes the form. FormClosed then records the chosen name
 * in SelectedFeedName for the caller. Because this runs on every close, the field is set even when
 * the form is dismissed another way.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using M4.DataServer;
using Nevron.UI.WinForm.Controls;

namespace M4
{
    public sealed class DataFeedSelectionForm : NForm
    {
        private IContainer components = null;
        public string SelectedFeedName;
        internal Label FeedLabel;
        internal NComboBox FeedComboBox;
        internal NButton ConfirmButton;

        public DataFeedSelectionForm(DataFeedListResponse response)
        {
            this.InitializeComponent();
            this.FeedComboBox.Items.AddRange(response.DataFeeds.Select(feed => feed.Name).ToArray<string>());
            if (this.FeedComboBox.Items.Count > 0)
            {
                this.FeedComboBox.SelectedIndex = 0;
            }
        }

        private void DataFeedSelectionForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // No selection, for example an empty feed list, gives an empty string rather than
            // null.
            this.SelectedFeedName = ((this.FeedComboBox.SelectedIndex == -1) ? string.Empty : this.FeedComboBox.Items[this.FeedComboBox.SelectedIndex].Text);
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
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DataFeedSelectionForm));
            this.FeedLabel = new Label();
            this.FeedComboBox = new NComboBox();
            this.ConfirmButton = new NButton();
            base.SuspendLayout();
            this.FeedLabel.AutoSize = true;
            this.FeedLabel.Location = new Point(12, 15);
            this.FeedLabel.Name = "label6";
            this.FeedLabel.Size = new Size(59, 12);
            this.FeedLabel.TabIndex = 34;
            this.FeedLabel.Text = "Data Feed";
            this.FeedComboBox.ListProperties.ColumnOnLeft = false;
            this.FeedComboBox.Location = new Point(75, 11);
            this.FeedComboBox.Name = "dbAccounts";
            this.FeedComboBox.Size = new Size(161, 18);
            this.FeedComboBox.TabIndex = 0;
            this.FeedComboBox.Text = "---";
            this.ConfirmButton.DialogResult = DialogResult.OK;
            this.ConfirmButton.Location = new Point(165, 35);
            this.ConfirmButton.Name = "bnOk";
            this.ConfirmButton.Size = new Size(71, 21);
            this.ConfirmButton.TabIndex = 1;
            this.ConfirmButton.Text = "Ok";
            this.ConfirmButton.UseVisualStyleBackColor = false;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(248, 67);
            base.Controls.Add(this.FeedLabel);
            base.Controls.Add(this.FeedComboBox);
            base.Controls.Add(this.ConfirmButton);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = ((Icon)componentResourceManager.GetObject("$this.Icon"));
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FormSelectDataFeed";
            base.ShowInTaskbar = false;
            base.Sizable = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Data Feed";
            this.FormClosed += new FormClosedEventHandler(this.DataFeedSelectionForm_FormClosed);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
