/*
 * A modal dialog shows and edits the owner's script body. On load it copies GetScriptBody into the
 * text box, and only Save writes the text back through SetScriptBody. Save, Cancel and the reset
 * button close with OK, Cancel and Abort respectively, so the caller tells them apart by
 * DialogResult. Because Load runs when the form is first shown, text set through SetScriptText
 * before showing is replaced by the owner's script body.
 */
#define TRACE
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using M4.DataServer;
using Nevron.UI;
using Nevron.UI.WinForm.Controls;
using Timer = System.Windows.Forms.Timer;

public sealed class ScriptEditorForm : NForm
{
    private readonly AlertManagerControl parentForm;
    internal NGrouper ScriptGroup;
    internal NTextBox ScriptTextBox;
    internal OpenFileDialog ScriptFileDialog;
    internal NButton AbortButton;
    internal NButton CancelButton;
    internal NButton OkButton;
    internal TableLayoutPanel ButtonTablePanel;
    private IContainer components = null;

    public ScriptEditorForm(AlertManagerControl parentForm)
    {
        InitializeComponent();
        this.parentForm = parentForm;
        this.Palette = TradingSession.CurrentPalette;
    }

    /// <summary>
    /// Lets the caller relabel the script group before showing the form.
    /// </summary>
    public string GetHeaderText()
    {
        return this.ScriptGroup.HeaderItem.Text;
    }

    public void SetHeaderText(string value)
    {
        this.ScriptGroup.HeaderItem.Text = value;
    }

    public string GetScriptText()
    {
        return ScriptTextBox.Text;
    }

    public void SetScriptText(string value)
    {
        this.ScriptTextBox.Text = value;
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
        this.parentForm.SetScriptBody(ScriptTextBox.Text);
        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }

    private void buttonReset_Click(object sender, EventArgs e)
    {
        // Abort is the result the caller receives for the reset button; nothing is written back
        // here.
        this.DialogResult = DialogResult.Abort;
        this.Close();
    }

    private void ScriptEditorForm_Load(object sender, EventArgs e)
    {
        this.ScriptTextBox.Text = this.parentForm.GetScriptBody();
    }

    #region dispose and initialize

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
        this.ScriptGroup = new Nevron.UI.WinForm.Controls.NGrouper();
        this.ScriptTextBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.ScriptFileDialog = new System.Windows.Forms.OpenFileDialog();
        this.AbortButton = new Nevron.UI.WinForm.Controls.NButton();
        this.ButtonTablePanel = new System.Windows.Forms.TableLayoutPanel();
        this.CancelButton = new Nevron.UI.WinForm.Controls.NButton();
        this.OkButton = new Nevron.UI.WinForm.Controls.NButton();
        ((System.ComponentModel.ISupportInitialize)(this.ScriptGroup)).BeginInit();
        this.ScriptGroup.SuspendLayout();
        this.ButtonTablePanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // ScriptGroup
        // 
        this.ScriptGroup.Controls.Add(this.ScriptTextBox);
        this.ScriptGroup.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.ScriptGroup.FooterItem.Text = StringTable.DecodeString(-1737396301);
        this.ScriptGroup.FooterItem.Visible = false;
        this.ScriptGroup.HeaderItem.Text = "加载脚本";
        this.ScriptGroup.Location = new System.Drawing.Point(10, 14);
        this.ScriptGroup.Name = "nGrouper1";
        this.ScriptGroup.Size = new System.Drawing.Size(560, 137);
        this.ScriptGroup.TabIndex = 156;
        this.ScriptGroup.Text = "nGrouper1";
        // 
        // ScriptTextBox
        // 
        this.ScriptTextBox.Location = new System.Drawing.Point(4, 25);
        this.ScriptTextBox.Multiline = true;
        this.ScriptTextBox.Name = "textBoxScript";
        this.ScriptTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        this.ScriptTextBox.Size = new System.Drawing.Size(546, 103);
        this.ScriptTextBox.TabIndex = 0;
        // 
        // ScriptFileDialog
        // 
        this.ScriptFileDialog.FileName = "openFileDialog1";
        this.ScriptFileDialog.Filter = "所有文件|*.*";
        // 
        // AbortButton
        // 
        this.AbortButton.Location = new System.Drawing.Point(15, 154);
        this.AbortButton.Name = "buttonReset";
        this.AbortButton.Size = new System.Drawing.Size(97, 23);
        this.AbortButton.TabIndex = 155;
        this.AbortButton.Text = "系统默认";
        this.AbortButton.UseVisualStyleBackColor = false;
        this.AbortButton.Click += new System.EventHandler(this.buttonReset_Click);
        // 
        // ButtonTablePanel
        // 
        this.ButtonTablePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.ButtonTablePanel.ColumnCount = 2;
        this.ButtonTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        this.ButtonTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        this.ButtonTablePanel.Controls.Add(this.CancelButton, 1, 0);
        this.ButtonTablePanel.Controls.Add(this.OkButton, 0, 0);
        this.ButtonTablePanel.Location = new System.Drawing.Point(420, 186);
        this.ButtonTablePanel.Name = "tableLayoutPanel1";
        this.ButtonTablePanel.RowCount = 1;
        this.ButtonTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        this.ButtonTablePanel.Size = new System.Drawing.Size(146, 29);
        this.ButtonTablePanel.TabIndex = 154;
        // 
        // CancelButton
        // 
        this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.CancelButton.Location = new System.Drawing.Point(76, 3);
        this.CancelButton.Name = "buttonCancel";
        this.CancelButton.Size = new System.Drawing.Size(67, 23);
        this.CancelButton.TabIndex = 7;
        this.CancelButton.Text = "取消(&C)";
        this.CancelButton.UseVisualStyleBackColor = false;
        this.CancelButton.Click += new System.EventHandler(this.buttonCancel_Click);
        // 
        // OkButton
        // 
        this.OkButton.Location = new System.Drawing.Point(3, 3);
        this.OkButton.Name = "buttonOK";
        this.OkButton.Size = new System.Drawing.Size(67, 23);
        this.OkButton.TabIndex = 6;
        this.OkButton.Text = "保存(&S)";
        this.OkButton.UseVisualStyleBackColor = false;
        this.OkButton.Click += new System.EventHandler(this.buttonOK_Click);
        // 
        // ScriptEditorForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(580, 228);
        this.Controls.Add(this.ScriptGroup);
        this.Controls.Add(this.AbortButton);
        this.Controls.Add(this.ButtonTablePanel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MinimizeBox = false;
        this.Name = "ScriptForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "脚本源码";
        this.Load += new System.EventHandler(this.ScriptEditorForm_Load);
        ((System.ComponentModel.ISupportInitialize)(this.ScriptGroup)).EndInit();
        this.ScriptGroup.ResumeLayout(false);
        this.ButtonTablePanel.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    #endregion
}
