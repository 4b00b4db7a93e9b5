/*
 * A read-only, two-box dialog showing an advisor's buy script above its sell script, with one
 * Close button.
 */
using Nevron.UI;
using Nevron.UI.WinForm.Controls;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class ScriptViewForm : NForm
{
    private NLineControl _bottomSeparator;
    private NButton _cancelButton2;
    private NEntryContainer _groupBox1;
    private NTextBox _portfolioNameTextBox;
    private NTextBox _textBox;
    private NEntryContainer _textGroupBox;
    private IContainer components = null;

    public ScriptViewForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The buy script goes in the upper box and the sell script in the lower one.
    /// </summary>
    public ScriptViewForm(string buyScript, string sellScript)
    {
        InitializeComponent();
        _portfolioNameTextBox.Text = buyScript;
        _textBox.Text = sellScript;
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
        _bottomSeparator = new NLineControl();
        _cancelButton2 = new NButton();
        _groupBox1 = new NEntryContainer();
        _portfolioNameTextBox = new NTextBox();
        _textBox = new NTextBox();
        _textGroupBox = new NEntryContainer();
        ((System.ComponentModel.ISupportInitialize)(this._groupBox1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._textGroupBox)).BeginInit();
        base.SuspendLayout();
        this._bottomSeparator.Location = new System.Drawing.Point(10, 0xdb);
        this._bottomSeparator.Name = "_bottomSeparator";
        this._bottomSeparator.Size = new System.Drawing.Size(0x161, 2);
        this._bottomSeparator.Text = "_bottomSeparator";
        this._cancelButton2.DialogResult = DialogResult.OK;
        this._cancelButton2.Location = new System.Drawing.Point(0x11f, 230);
        this._cancelButton2.Name = "_cancelButton2";
        this._cancelButton2.Size = new System.Drawing.Size(0x4b, 0x17);
        this._cancelButton2.TabIndex = 0;
        this._cancelButton2.Text = "Close";
        this._cancelButton2.UseVisualStyleBackColor = false;
        this._groupBox1.ClientPadding = new NPadding(1, 1, 1, 1);
        this._groupBox1.Interactive = false;
        this._groupBox1.Item.ContentAlign = ContentAlignment.TopLeft;
        this._groupBox1.LabelSize = new System.Drawing.Size(70, 0);
        this._groupBox1.Location = new System.Drawing.Point(14, 14);
        this._groupBox1.Name = "_groupBox1";
        this._groupBox1.Size = new System.Drawing.Size(0x160, 0x5d);
        this._groupBox1.StrokeInfo.Rounding = 5;
        this._groupBox1.TabIndex = 8;
        this._groupBox1.Text = "Some Script";
        this._portfolioNameTextBox.Border.Style = BorderStyle3D.Flat;
        this._portfolioNameTextBox.Location = new System.Drawing.Point(0x19, 0x21);
        this._portfolioNameTextBox.MaxLength = 0x3e8;
        this._portfolioNameTextBox.Multiline = true;
        this._portfolioNameTextBox.Name = "_portfolioNameTextBox";
        this._portfolioNameTextBox.ReadOnly = true;
        this._portfolioNameTextBox.ScrollBars = ScrollBars.Both;
        this._portfolioNameTextBox.Size = new System.Drawing.Size(0x145, 0x35);
        this._portfolioNameTextBox.TabIndex = 1;
        this._textBox.Border.Style = BorderStyle3D.Flat;
        this._textBox.Location = new System.Drawing.Point(0x19, 0x84);
        this._textBox.MaxLength = 0x3e8;
        this._textBox.Multiline = true;
        this._textBox.Name = "_textBox";
        this._textBox.ReadOnly = true;
        this._textBox.ScrollBars = ScrollBars.Both;
        this._textBox.Size = new System.Drawing.Size(0x145, 0x35);
        this._textBox.TabIndex = 2;
        this._textGroupBox.ClientPadding = new NPadding(1, 1, 1, 1);
        this._textGroupBox.Interactive = false;
        this._textGroupBox.Item.ContentAlign = ContentAlignment.TopLeft;
        this._textGroupBox.LabelSize = new System.Drawing.Size(70, 0);
        this._textGroupBox.Location = new System.Drawing.Point(14, 0x71);
        this._textGroupBox.Name = "_textGroupBox";
        this._textGroupBox.Size = new System.Drawing.Size(0x160, 0x5d);
        this._textGroupBox.StrokeInfo.Rounding = 5;
        this._textGroupBox.TabIndex = 10;
        this._textGroupBox.Text = "Sell Script";
        base.AcceptButton = this._cancelButton2;
        base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        base.AutoScaleMode = AutoScaleMode.Font;
        base.ClientSize = new System.Drawing.Size(0x178, 0x10b);
        base.Controls.Add(this._textBox);
        base.Controls.Add(this._textGroupBox);
        base.Controls.Add(this._portfolioNameTextBox);
        base.Controls.Add(this._groupBox1);
        base.Controls.Add(this._cancelButton2);
        base.Controls.Add(this._bottomSeparator);
        base.FormBorderStyle = FormBorderStyle.FixedDialog;
        base.MinimizeBox = false;
        base.Name = "PortfolioDetailForm";
        base.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Viwe Script";
        ((System.ComponentModel.ISupportInitialize)(this._groupBox1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._textGroupBox)).EndInit();
        base.ResumeLayout(false);
    }
}
