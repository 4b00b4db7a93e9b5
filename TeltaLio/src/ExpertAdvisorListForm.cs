/*
 * A dialog that lists expert advisors from a supplied list and shows a text preview of the
 * selected one. It runs in one of two modes set by SetCheckMode. With check mode off, the
 * checkboxes mirror an AdvisorBase selection, and OK writes the checked items back into it. With
 * check mode on, the list uses radio-style checks and offers install ("Buy Script") and details
 * actions. After an install, or after the details dialog closes, the advisors are reloaded from
 * TradingSession.Instance and the list is rebuilt. SaveSelection always runs before
 * PopulateListBox, so the current checks are kept.
 */
using M4;
using Nevron.UI;
using Nevron.UI.WinForm.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class ExpertAdvisorListForm : NForm
{
    private NButton _cancelButton;
    private NLineControl _bottomSeparator;
    private NButton _cancelButton2;
    private NListBox _listBox;
    private NRichTextLabel _previewRichTextLabel;
    private PictureBox _previewThumbnail;
    private NButton _removeButton;
    private NButton _StepDetail;
    private NButton _StepUpdate;
    /// <summary>
    /// The advisors shown in the list; it is replaced by TradingSession.Instance.Advisors after an
    /// install or after the details dialog.
    /// </summary>
    private List<ExpertAdvisor> _storeList;
    /// <summary>
    /// The selection that checkboxes are read from and written to; may be null, in which case
    /// nothing is pre-checked or saved.
    /// </summary>
    private AdvisorBase _selection;
    private IContainer components = null;

    public ExpertAdvisorListForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// PopulateListBox runs before SetCheckMode(false), so pre-checking depends on the Buy Script
    /// button's visibility at that point.
    /// </summary>
    public ExpertAdvisorListForm(List<ExpertAdvisor> storeList, AdvisorBase selection)
    {
        InitializeComponent();
        this._storeList = storeList;
        this._selection = selection;
        PopulateListBox();
        this.SetCheckMode(false);
    }

    /// <summary>
    /// Without a selection, nothing is pre-checked, and OK saves nothing.
    /// </summary>
    public ExpertAdvisorListForm(List<ExpertAdvisor> storeList)
    {
        InitializeComponent();
        this._storeList = storeList;
        PopulateListBox();
        this.SetCheckMode(false);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this._cancelButton2 = new NButton();
        this._bottomSeparator = new NLineControl();
        this._cancelButton = new NButton();
        this._listBox = new NListBox();
        this._previewRichTextLabel = new NRichTextLabel();
        this._previewThumbnail = new PictureBox();
        this._removeButton = new NButton();
        this._StepDetail = new NButton();
        this._StepUpdate = new NButton();
        ((System.ComponentModel.ISupportInitialize)(this._previewRichTextLabel)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._previewThumbnail)).BeginInit();
        base.SuspendLayout();
        this._cancelButton2.DialogResult = DialogResult.Cancel;
        this._cancelButton2.Location = new System.Drawing.Point(0x1a8, 494);
        this._cancelButton2.Name = "_cancelButton2";
        this._cancelButton2.Size = new System.Drawing.Size(0x4b, 0x17);
        this._cancelButton2.TabIndex = 3;
        this._cancelButton2.Text = "Close";
        this._cancelButton2.UseVisualStyleBackColor = false;
        this._bottomSeparator.Location = new System.Drawing.Point(12, 0x1df);
        this._bottomSeparator.Name = "_bottomSeparator";
        this._bottomSeparator.Size = new System.Drawing.Size(0x1e7, 2);
        this._bottomSeparator.Text = "_bottomSeparator";
        this._cancelButton.DialogResult = DialogResult.Cancel;
        this._cancelButton.Location = new System.Drawing.Point(0x150, 494);
        this._cancelButton.Name = "_cancelButton";
        this._cancelButton.Size = new System.Drawing.Size(0x4b, 0x17);
        this._cancelButton.TabIndex = 2;
        this._cancelButton.Text = "OK";
        this._cancelButton.UseVisualStyleBackColor = false;
        this._cancelButton.Click += new EventHandler(this.OnOkClick);
        this._listBox.Location = new System.Drawing.Point(12, 14);
        this._listBox.Name = "_listBox";
        this._listBox.Size = new System.Drawing.Size(0x1e7, 0x11c);
        this._listBox.TabIndex = 0;
        this._listBox.SelectedIndexChanged += new EventHandler(this.OnSelectionPortfolioChange);
        this._previewRichTextLabel.FillInfo.Color = System.Drawing.Color.FromArgb(0xff, 0xff, 0xff);
        this._previewRichTextLabel.FillInfo.FillStyle = FillStyle.Gradient;
        this._previewRichTextLabel.FillInfo.Gradient2 = System.Drawing.Color.FromArgb(0xff, 0xff, 0xff);
        this._previewRichTextLabel.Item.ContentAlign = ContentAlignment.TopLeft;
        this._previewRichTextLabel.Location = new System.Drawing.Point(12, 0x12f);
        this._previewRichTextLabel.Name = "_previewRichTextLabel";
        this._previewRichTextLabel.Size = new System.Drawing.Size(492, 0xa2);
        this._previewRichTextLabel.TabIndex = 1;
        this._previewThumbnail.BackColor = System.Drawing.Color.White;
        this._previewThumbnail.Image = ImageResources.GetPreviewImage();
        this._previewThumbnail.Location = new System.Drawing.Point(434, 312);
        this._previewThumbnail.Name = "_previewThumbnail";
        this._previewThumbnail.Size = new System.Drawing.Size(58, 50);
        this._previewThumbnail.TabIndex = 4;
        this._previewThumbnail.TabStop = false;
        this._previewThumbnail.Visible = false;
        this._removeButton.Location = new System.Drawing.Point(12, 494);
        this._removeButton.Name = "_removeButton";
        this._removeButton.Size = new System.Drawing.Size(0x4b, 0x17);
        this._removeButton.TabIndex = 6;
        this._removeButton.Text = "Buy Script";
        this._removeButton.UseVisualStyleBackColor = false;
        this._removeButton.Click += new EventHandler(this.OnBuyScript);
        this._StepDetail.Location = new System.Drawing.Point(100, 494);
        this._StepDetail.Name = "_StepDetail";
        this._StepDetail.Size = new System.Drawing.Size(118, 0x17);
        this._StepDetail.TabIndex = 8;
        this._StepDetail.Text = "Details";
        this._StepDetail.UseVisualStyleBackColor = false;
        this._StepDetail.Click += new EventHandler(this.OnStepHistory);
        this._StepUpdate.Border.BaseColor = System.Drawing.Color.FromArgb(0xff, 0xff, 0);
        this._StepUpdate.Border.Style = BorderStyle3D.Raised;
        this._StepUpdate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
        this._StepUpdate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
        this._StepUpdate.Location = new System.Drawing.Point(0x15c, 0x146);
        this._StepUpdate.Name = "_StepUpdate";
        this._StepUpdate.Size = new System.Drawing.Size(0x4f, 0x17);
        this._StepUpdate.TabIndex = 10;
        this._StepUpdate.Text = "Update PT";
        this._StepUpdate.UseVisualStyleBackColor = false;
        this._StepUpdate.Visible = false;
        this._StepUpdate.Click += new EventHandler(this.OnViewScript);
        base.AcceptButton = this._cancelButton;
        base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        base.AutoScaleMode = AutoScaleMode.Font;
        base.CancelButton = this._cancelButton2;
        base.ClientSize = new System.Drawing.Size(0x1ff, 0x21b);
        base.Controls.Add(this._StepUpdate);
        base.Controls.Add(this._StepDetail);
        base.Controls.Add(this._removeButton);
        base.Controls.Add(this._previewThumbnail);
        base.Controls.Add(this._cancelButton);
        base.Controls.Add(this._bottomSeparator);
        base.Controls.Add(this._cancelButton2);
        base.Controls.Add(this._previewRichTextLabel);
        base.Controls.Add(this._listBox);
        base.FormBorderStyle = FormBorderStyle.FixedDialog;
        base.MaximizeBox = false;
        base.Name = "PortfolioConfigureForm";
        base.StartPosition = FormStartPosition.CenterParent;
        this.Text = "View Script";
        ((System.ComponentModel.ISupportInitialize)(this._previewRichTextLabel)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._previewThumbnail)).EndInit();
        base.ResumeLayout(false);
    }

    /// <summary>
    /// Returns the same object the form was given or set; SaveSelection changes that object in
    /// place.
    /// </summary>
    public AdvisorBase GetSelectionState()
    {
        return this._selection;
    }

    public void SetSelectionState(AdvisorBase selection)
    {
        this._selection = selection;
    }

    /// <summary>
    /// Rebuilds every item from _storeList, tagging each item with its advisor for the handlers to
    /// read back. Does nothing when the list is null.
    /// </summary>
    private void PopulateListBox()
    {
        if (this._storeList == null)
        {
            return;
        }
        this._listBox.Items.Clear();
        this._listBox.CheckBoxes = true;
        this._listBox.ColumnOnLeft = false;
        foreach (ExpertAdvisor advisor in this._storeList)
        {
            NListBoxItem item = new NListBoxItem();
            item.Tag = advisor;
            item.Text = advisor.Name;
            // Check states are restored from the selection only while the Buy Script button is
            // hidden (check mode off), matched by advisor name.
            if (this._selection != null && !this._removeButton.Visible)
            {
                item.Checked = this._selection.HasAdvisor(advisor.Name);
            }
            this._listBox.Items.Add(item);
        }
    }

    /// <summary>
    /// Fills the preview for the selected advisor and enables the action buttons that SetCheckMode
    /// left disabled.
    /// </summary>
    private void OnSelectionPortfolioChange(object sender, EventArgs e)
    {
        // Processes pending window messages before the selected item is read.
        Application.DoEvents();
        NListBoxItem item = (NListBoxItem)this._listBox.SelectedItem;
        if (item == null)
        {
            return;
        }
        ExpertAdvisor advisor = (ExpertAdvisor)item.Tag;
        this._previewRichTextLabel.Text = StringTable.DecodeString(-1737415839) + advisor.Name + StringTable.DecodeString(-1737412793);
        this._previewRichTextLabel.Text += advisor.Description;
        this._previewRichTextLabel.Item.TextAlign = ContentAlignment.MiddleLeft;
        // In check mode, one fixed line is appended whatever the check state is; otherwise the
        // appended line depends on whether the item is checked.
        if (this._StepDetail.Visible)
        {
            this._previewRichTextLabel.Text += StringTable.DecodeString(-1737413193);
        }
        else if (item.Checked)
        {
            this._previewRichTextLabel.Text += StringTable.DecodeString(-1737412755);
        }
        else
        {
            this._previewRichTextLabel.Text += StringTable.DecodeString(-1737413593);
        }
        if (advisor.IsPublic)
        {
            this._previewRichTextLabel.Text += StringTable.DecodeString(-1737413173);
        }
        // The extra line is added only when the advisor has a license and the session holds it.
        if (advisor.License != null && TradingSession.Licenses.Contains(advisor.License))
        {
            this._previewRichTextLabel.Text += StringTable.DecodeString(-1737413331);
        }
        this._previewRichTextLabel.Item.Padding = new NPadding(15, 25, 15, 15);
        // Shows the thumbnail and the "Update PT" button, which opens the script viewer.
        this._previewThumbnail.Visible = true;
        this._removeButton.Enabled = true;
        this._StepDetail.Enabled = true;
        this._StepUpdate.Visible = true;
    }

    /// <summary>
    /// The button's DialogResult is Cancel, so the dialog still closes after the selection is saved
    /// here.
    /// </summary>
    private void OnOkClick(object sender, EventArgs e)
    {
        SaveSelection();
    }

    /// <summary>
    /// Replaces the selection's contents with the advisors of all checked items, in list order; an
    /// empty check set leaves it empty.
    /// </summary>
    private void SaveSelection()
    {
        if (this._selection == null)
        {
            return;
        }
        this._selection.ClearAdvisors();
        foreach (NListBoxItem item in this._listBox.Items)
        {
            if (item.Checked)
            {
                this._selection.AddAdvisor((ExpertAdvisor)item.Tag);
            }
        }
    }

    /// <summary>
    /// Installs the selected advisor after a license check and a Yes/No confirmation. An
    /// InstallException is shown in a message box and leaves the list unchanged.
    /// </summary>
    private void OnBuyScript(object sender, EventArgs e)
    {
        if (this._listBox.SelectedItem == null)
        {
            return;
        }
        bool installed = false;
        AdvisorStore store = new AdvisorStore();
        if (this._listBox.CheckedItems == null)
        {
            return;
        }
        NListBoxItem item = (NListBoxItem)this._listBox.SelectedItem;
        ExpertAdvisor advisor = (ExpertAdvisor)item.Tag;
        // Without the license, the user sees a warning and nothing is installed.
        if (!TradingSession.Licenses.Contains(advisor.License))
        {
            MessageBox.Show(StringTable.DecodeString(-1737414005) + advisor.Name + StringTable.DecodeString(-1737394160), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        if (MessageBox.Show(StringTable.DecodeString(-1737413954) + advisor.Name + StringTable.DecodeString(-1737413930), StringTable.DecodeString(-1737413908), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
        {
            try
            {
                Application.DoEvents();
                store.Install(advisor);
                installed = true;
            }
            catch (InstallException ex)
            {
                MessageBox.Show(ex.Message, StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        // installed is set only when Install returns without throwing, so declining the
        // confirmation or a failed install skips the refresh.
        if (installed)
        {
            TradingSession.Instance.LoadAdvisors();
            // The current checks are saved before PopulateListBox clears the items, which then
            // re-checks them from the updated selection.
            SaveSelection();
            this._storeList = TradingSession.Instance.Advisors;
            PopulateListBox();
            this._previewRichTextLabel.Text = string.Empty;
            this._previewThumbnail.Visible = false;
            this._StepUpdate.Visible = false;
            this._removeButton.Enabled = false;
            this._StepDetail.Enabled = false;
        }
    }

    /// <summary>
    /// Switches between the two modes. In both, the action buttons start disabled and "Update PT"
    /// hidden until an item is selected.
    /// </summary>
    public void SetCheckMode(bool checkMode)
    {
        this._removeButton.Visible = checkMode;
        this._StepDetail.Visible = checkMode;
        // Check mode uses radio-style checks toggled by a single click; otherwise, standard
        // checkboxes are used.
        this._listBox.CheckStyle = checkMode ? CheckStyle.Radio : CheckStyle.Standard;
        this._listBox.CheckOnClick = checkMode;
        this._cancelButton.Visible = !checkMode;
        // Only the Close button's label changes; OK is hidden in check mode.
        this._cancelButton2.Text = checkMode ? StringTable.DecodeString(-1737414892) : StringTable.DecodeString(-1737414749);
        this._removeButton.Enabled = false;
        this._StepDetail.Enabled = false;
        this._StepUpdate.Visible = false;
    }

    /// <summary>
    /// Opens ExpertDetailsForm modally for a licensed advisor, then reloads the advisors and resets
    /// the preview, just as after an install.
    /// </summary>
    private void OnStepHistory(object sender, EventArgs e)
    {
        if (this._listBox.SelectedItem == null)
        {
            return;
        }
        NListBoxItem item = (NListBoxItem)this._listBox.SelectedItem;
        ExpertAdvisor advisor = (ExpertAdvisor)item.Tag;
        if (!TradingSession.Licenses.Contains(advisor.License))
        {
            MessageBox.Show(StringTable.DecodeString(-1737413891) + advisor.Name + StringTable.DecodeString(-1737394160), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        ExpertDetailsForm detailsForm = new ExpertDetailsForm(this._storeList, advisor);
        detailsForm.ShowDialog(this);
        TradingSession.Instance.LoadAdvisors();
        this._storeList = TradingSession.Instance.Advisors;
        // SaveSelection reads the list items, not _storeList, so calling it after the list is
        // replaced still captures the pre-dialog checks.
        SaveSelection();
        PopulateListBox();
        this._previewRichTextLabel.Text = string.Empty;
        this._previewThumbnail.Visible = false;
        this._StepUpdate.Visible = false;
        this._removeButton.Enabled = false;
        this._StepDetail.Enabled = false;
    }

    /// <summary>
    /// Shows the selected advisor's buy and sell scripts in a ScriptViewForm.
    /// </summary>
    private void OnViewScript(object sender, EventArgs e)
    {
        if (this._listBox.SelectedItem == null)
        {
            return;
        }
        NListBoxItem item = (NListBoxItem)this._listBox.SelectedItem;
        ExpertAdvisor advisor = (ExpertAdvisor)item.Tag;
        ScriptViewForm scriptForm = new ScriptViewForm(advisor.BuyScript, advisor.SellScript);
        scriptForm.ShowDialog(this);
    }
}
