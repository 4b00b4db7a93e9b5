/*
 * A modal dialog edits a scan's periodicity, bar count, refresh interval, script text and symbol
 * list. On load it reloads symbols from the file path kept in Settings and fills the fields from
 * stored settings. Picking a file stores its path in Settings before reloading, so that stored
 * path is the only source of symbols. Editing the script rewrites the Bars field. Save validates,
 * reloads symbols again, and pushes the values to the owning AlertManagerControl and back into
 * Settings; Cancel and the reset button only close with Cancel or Abort, leaving the caller to act
 * on the result.
 */
#define TRACE
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;
using M4.DataServer;
using M4.Properties;
using Nevron.UI;
using Nevron.UI.WinForm.Controls;
using Timer = System.Windows.Forms.Timer;

public sealed class ScanSettingsForm : NForm
{
    internal Label PeriodicityLabel;
    internal NComboBox PeriodicityComboBox;
    internal Label ScanFileLabel;
    internal TableLayoutPanel ButtonTablePanel;
    internal NButton CancelButton;
    internal NButton OkButton;
    internal NButton BrowseButton;
    internal OpenFileDialog ScanFileDialog;
    internal NGrouper ScriptGroup;
    internal NTextBox ScriptTextBox;
    internal Label IntervalLabel;
    internal NGrouper SettingsGroup;
    internal NTextBox IntervalTextBox;
    internal Label BarsLabel;
    internal NTextBox BarsTextBox;
    internal Label BarsHintLabel;
    internal NButton AbortButton;
    /// <summary>
    /// Owner that receives the accepted symbols, periodicity, quantity, interval and master script,
    /// and is read back when Settings are written.
    /// </summary>
    private readonly AlertManagerControl parentForm;
    private IContainer components = null;

    public ScanSettingsForm(AlertManagerControl parentForm)
    {
        InitializeComponent();
        this.parentForm = parentForm;
        this.Palette = TradingSession.CurrentPalette;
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanSettingsForm));
        this.PeriodicityLabel = new System.Windows.Forms.Label();
        this.PeriodicityComboBox = new Nevron.UI.WinForm.Controls.NComboBox();
        this.ScanFileLabel = new System.Windows.Forms.Label();
        this.ButtonTablePanel = new System.Windows.Forms.TableLayoutPanel();
        this.CancelButton = new Nevron.UI.WinForm.Controls.NButton();
        this.OkButton = new Nevron.UI.WinForm.Controls.NButton();
        this.BrowseButton = new Nevron.UI.WinForm.Controls.NButton();
        this.ScanFileDialog = new System.Windows.Forms.OpenFileDialog();
        this.ScriptGroup = new Nevron.UI.WinForm.Controls.NGrouper();
        this.ScriptTextBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.IntervalLabel = new System.Windows.Forms.Label();
        this.SettingsGroup = new Nevron.UI.WinForm.Controls.NGrouper();
        this.IntervalTextBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.BarsLabel = new System.Windows.Forms.Label();
        this.BarsTextBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.BarsHintLabel = new System.Windows.Forms.Label();
        this.AbortButton = new Nevron.UI.WinForm.Controls.NButton();
        this.ButtonTablePanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.ScriptGroup)).BeginInit();
        this.ScriptGroup.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.SettingsGroup)).BeginInit();
        this.SettingsGroup.SuspendLayout();
        this.SuspendLayout();
        // 
        // PeriodicityLabel
        // 
        this.PeriodicityLabel.AutoSize = true;
        this.PeriodicityLabel.BackColor = System.Drawing.Color.Transparent;
        this.PeriodicityLabel.Location = new System.Drawing.Point(185, 40);
        this.PeriodicityLabel.Name = "lblScript";
        this.PeriodicityLabel.Size = new System.Drawing.Size(71, 12);
        this.PeriodicityLabel.TabIndex = 158;
        this.PeriodicityLabel.Text = "策略周期Periodicity:";
        // 
        // PeriodicityComboBox
        // 
        this.PeriodicityComboBox.Items.AddRange(new object[] {
        new Nevron.UI.WinForm.Controls.NListBoxItem("Minute", -1, false, 0, new System.Drawing.Size(0, 0)),
        new Nevron.UI.WinForm.Controls.NListBoxItem("Hour", -1, false, 0, new System.Drawing.Size(0, 0)),
        new Nevron.UI.WinForm.Controls.NListBoxItem("Day", -1, false, 0, new System.Drawing.Size(0, 0)),
        new Nevron.UI.WinForm.Controls.NListBoxItem("Week", -1, false, 0, new System.Drawing.Size(0, 0))});
        this.PeriodicityComboBox.ListProperties.ColumnOnLeft = false;
        this.PeriodicityComboBox.Location = new System.Drawing.Point(247, 36);
        this.PeriodicityComboBox.Name = "comboBoxPeriodicity";
        this.PeriodicityComboBox.Size = new System.Drawing.Size(79, 18);
        this.PeriodicityComboBox.TabIndex = 4;
        // 
        // ScanFileLabel
        // 
        this.ScanFileLabel.AutoSize = true;
        this.ScanFileLabel.BackColor = System.Drawing.Color.Transparent;
        this.ScanFileLabel.Location = new System.Drawing.Point(373, 42);
        this.ScanFileLabel.Name = "lableSymbolsFilePath";
        this.ScanFileLabel.Size = new System.Drawing.Size(0, 12);
        this.ScanFileLabel.TabIndex = 156;
        // 
        // ButtonTablePanel
        // 
        this.ButtonTablePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.ButtonTablePanel.ColumnCount = 2;
        this.ButtonTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        this.ButtonTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
        this.ButtonTablePanel.Controls.Add(this.CancelButton, 1, 0);
        this.ButtonTablePanel.Controls.Add(this.OkButton, 0, 0);
        this.ButtonTablePanel.Location = new System.Drawing.Point(420, 325);
        this.ButtonTablePanel.Name = "tableLayoutPanel1";
        this.ButtonTablePanel.RowCount = 1;
        this.ButtonTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        this.ButtonTablePanel.Size = new System.Drawing.Size(146, 27);
        this.ButtonTablePanel.TabIndex = 154;
        // 
        // CancelButton
        // 
        this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.CancelButton.Location = new System.Drawing.Point(76, 3);
        this.CancelButton.Name = "buttonCancel";
        this.CancelButton.Size = new System.Drawing.Size(67, 21);
        this.CancelButton.TabIndex = 7;
        this.CancelButton.Text = "取消(&C)";
        this.CancelButton.UseVisualStyleBackColor = false;
        this.CancelButton.Click += new System.EventHandler(this.buttonCancel_Click);
        // 
        // OkButton
        // 
        this.OkButton.Location = new System.Drawing.Point(3, 3);
        this.OkButton.Name = "buttonOK";
        this.OkButton.Size = new System.Drawing.Size(67, 21);
        this.OkButton.TabIndex = 6;
        this.OkButton.Text = "保存(&S)";
        this.OkButton.UseVisualStyleBackColor = false;
        this.OkButton.Click += new System.EventHandler(this.buttonOK_Click);
        // 
        // BrowseButton
        // 
        this.BrowseButton.Location = new System.Drawing.Point(247, 67);
        this.BrowseButton.Name = "buttonSymbols";
        this.BrowseButton.Size = new System.Drawing.Size(79, 18);
        this.BrowseButton.TabIndex = 5;
        this.BrowseButton.Text = "导入品种";
        this.BrowseButton.UseVisualStyleBackColor = false;
        this.BrowseButton.Click += new System.EventHandler(this.buttonSymbols_Click);
        // 
        // ScanFileDialog
        // 
        this.ScanFileDialog.FileName = "openFileDialog1";
        this.ScanFileDialog.Filter = "所有文件|*.*";
        // 
        // ScriptGroup
        // 
        this.ScriptGroup.Controls.Add(this.ScriptTextBox);
        this.ScriptGroup.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.ScriptGroup.FooterItem.Text = StringTable.DecodeString(-1737396301);
        this.ScriptGroup.FooterItem.Visible = false;
        this.ScriptGroup.HeaderItem.Text = "加载脚本";
        this.ScriptGroup.Location = new System.Drawing.Point(10, 13);
        this.ScriptGroup.Name = "nGrouper1";
        this.ScriptGroup.Size = new System.Drawing.Size(560, 126);
        this.ScriptGroup.TabIndex = 157;
        this.ScriptGroup.Text = "nGrouper1";
        // 
        // ScriptTextBox
        // 
        this.ScriptTextBox.Location = new System.Drawing.Point(4, 23);
        this.ScriptTextBox.Multiline = true;
        this.ScriptTextBox.Name = "textBoxScript";
        this.ScriptTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        this.ScriptTextBox.Size = new System.Drawing.Size(546, 95);
        this.ScriptTextBox.TabIndex = 0;
        this.ScriptTextBox.TextChanged += new System.EventHandler(this.TxtScript_TextChanged);
        // 
        // IntervalLabel
        // 
        this.IntervalLabel.AutoSize = true;
        this.IntervalLabel.BackColor = System.Drawing.Color.Transparent;
        this.IntervalLabel.Location = new System.Drawing.Point(16, 40);
        this.IntervalLabel.Name = StringTable.DecodeString(-1737398064);
        this.IntervalLabel.Size = new System.Drawing.Size(77, 12);
        this.IntervalLabel.TabIndex = 109;
        this.IntervalLabel.Text = StringTable.DecodeString(-1737397110);
        // 
        // SettingsGroup
        // 
        this.SettingsGroup.Controls.Add(this.PeriodicityLabel);
        this.SettingsGroup.Controls.Add(this.PeriodicityComboBox);
        this.SettingsGroup.Controls.Add(this.ScanFileLabel);
        this.SettingsGroup.Controls.Add(this.BrowseButton);
        this.SettingsGroup.Controls.Add(this.IntervalLabel);
        this.SettingsGroup.Controls.Add(this.IntervalTextBox);
        this.SettingsGroup.Controls.Add(this.BarsLabel);
        this.SettingsGroup.Controls.Add(this.BarsTextBox);
        this.SettingsGroup.Controls.Add(this.BarsHintLabel);
        this.SettingsGroup.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.SettingsGroup.FooterItem.Text = StringTable.DecodeString(-1737396301);
        this.SettingsGroup.FooterItem.Visible = false;
        this.SettingsGroup.HeaderItem.Text = "属性配置";
        this.SettingsGroup.Location = new System.Drawing.Point(10, 182);
        this.SettingsGroup.Name = "nGrouper2";
        this.SettingsGroup.Size = new System.Drawing.Size(559, 110);
        this.SettingsGroup.TabIndex = 156;
        this.SettingsGroup.Text = "属性配置";
        // 
        // IntervalTextBox
        // 
        this.IntervalTextBox.Location = new System.Drawing.Point(84, 38);
        this.IntervalTextBox.Name = "textBoxPropInterval";
        this.IntervalTextBox.Size = new System.Drawing.Size(76, 19);
        this.IntervalTextBox.TabIndex = 2;
        // 
        // BarsLabel
        // 
        this.BarsLabel.AutoSize = true;
        this.BarsLabel.BackColor = System.Drawing.Color.Transparent;
        this.BarsLabel.Location = new System.Drawing.Point(19, 70);
        this.BarsLabel.Name = "lblBars";
        this.BarsLabel.Size = new System.Drawing.Size(71, 12);
        this.BarsLabel.TabIndex = 107;
        this.BarsLabel.Text = "Bars(0-250):";
        // 
        // BarsTextBox
        // 
        this.BarsTextBox.Location = new System.Drawing.Point(84, 67);
        this.BarsTextBox.Name = "textBoxBars";
        this.BarsTextBox.Size = new System.Drawing.Size(76, 19);
        this.BarsTextBox.TabIndex = 3;
        // 
        // BarsHintLabel
        // 
        this.BarsHintLabel.AutoSize = true;
        this.BarsHintLabel.BackColor = System.Drawing.Color.Transparent;
        this.BarsHintLabel.Location = new System.Drawing.Point(193, 69);
        this.BarsHintLabel.Name = "lblSymbols";
        this.BarsHintLabel.Size = new System.Drawing.Size(47, 12);
        this.BarsHintLabel.TabIndex = 106;
        this.BarsHintLabel.Text = StringTable.DecodeString(-1737402270);
        // 
        // AbortButton
        // 
        this.AbortButton.Location = new System.Drawing.Point(15, 142);
        this.AbortButton.Name = "buttonReset";
        this.AbortButton.Size = new System.Drawing.Size(97, 21);
        this.AbortButton.TabIndex = 155;
        this.AbortButton.Text = "系统默认";
        this.AbortButton.UseVisualStyleBackColor = false;
        this.AbortButton.Click += new System.EventHandler(this.buttonReset_Click);
        // 
        // ScanSettingsForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(580, 364);
        this.Controls.Add(this.ButtonTablePanel);
        this.Controls.Add(this.ScriptGroup);
        this.Controls.Add(this.SettingsGroup);
        this.Controls.Add(this.AbortButton);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.Name = "MainForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "参数配置";
        this.Load += new System.EventHandler(this.ScanSettingsForm_Load);
        this.ButtonTablePanel.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.ScriptGroup)).EndInit();
        this.ScriptGroup.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.SettingsGroup)).EndInit();
        this.SettingsGroup.ResumeLayout(false);
        this.SettingsGroup.PerformLayout();
        this.ResumeLayout(false);

    }
    private void buttonOK_Click(object sender, EventArgs e)
    {
        // On a failed check the dialog stays open with focus on the offending field.
        if (!this.ValidateAndApply())
        {
            return;
        }

        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    private bool ValidateAndApply()
    {
        uint val;

        if (string.IsNullOrEmpty(this.PeriodicityComboBox.Text))
        {
            this.PeriodicityComboBox.Focus();
            MessageBox.Show("请选择周期", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }

        // uint.TryParse rejects "-1" and "abc", so with the upper check the accepted range is 0 to
        // 250 inclusive; "251" fails. val is reused by the next check.
        if (!uint.TryParse(this.BarsTextBox.Text, out val) || val > 250)
        {
            this.BarsTextBox.SelectAll();
            this.BarsTextBox.Focus();
            MessageBox.Show("请输入一个0到250的数字。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }
        if (!uint.TryParse(this.IntervalTextBox.Text, out val) || val > 1000)
        {
            this.IntervalTextBox.SelectAll();
            this.IntervalTextBox.Focus();
            MessageBox.Show("请输入一个0到1000的数字。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }

        // Reload from the stored path so the count checks see the file's current contents; an
        // empty or missing path returns without calling SetSymbols, so the owner keeps whatever
        // list it had.
        LoadSymbols();
        if (this.parentForm.GetSymbols().Count == 0)
        {
            MessageBox.Show("还没有导入品种，请点击导入品种按钮导入品种。",
                            "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }

        if (this.parentForm.GetSymbols().Count > 5000)
        {
            MessageBox.Show("不能同时订阅超过5000个品种。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }

        // Text matching none of the four cases leaves the owner's periodicity unchanged.
        switch (this.PeriodicityComboBox.Text)
        {
            case "Minute":
                parentForm.SetPeriodicity(Periodicity.Minutely);
                break;
            case "Hour":
                parentForm.SetPeriodicity(Periodicity.Hourly);
                break;
            case "Day":
                parentForm.SetPeriodicity(Periodicity.Daily);
                break;
            case "Week":
                parentForm.SetPeriodicity(Periodicity.Weekly);
                break;
        }
        parentForm.SetQuantity(Convert.ToInt32(BarsTextBox.Text));
        parentForm.SetInterval(Convert.ToInt32(IntervalTextBox.Text));
        parentForm.SetMasterScript(ScriptTextBox.Text);
        // Settings take the values read back from the owner, not the raw text; nothing here calls
        // Save on Settings.
        Settings.Default.Interval = parentForm.GetInterval();
        Settings.Default.Bars = parentForm.GetQuantity();
        Settings.Default.Script = parentForm.GetMasterScript();
        Settings.Default.Periodicity = PeriodicityComboBox.Text;
        return true;
    }

    /// <summary>
    /// Splits the file on CR/LF, dropping blank lines, then removes lines longer than 10 characters
    /// and case-insensitive repeats, keeping the first. For example "abc\r\nABC\r\nxyz" gives [abc,
    /// xyz]. Lines are not trimmed, so " abc" and "abc" both stay.
    /// </summary>
    private void LoadSymbols()
    {
        string path = M4.Properties.Settings.Default.ScanSymbols;
        if (string.IsNullOrEmpty(path)) return;

        if (!File.Exists(path)) return;

        using (StreamReader sr = new StreamReader(path))
        {
            List<string> symbols = new List<string>();
            symbols.AddRange((sr.ReadToEnd()).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            //去重
            var hash = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);
            for (int i = 0; i < symbols.Count; ++i)
            {
                if (symbols[i].Length < 1 || symbols[i].Length > 10 || hash.ContainsKey(symbols[i]))
                {
                    symbols.RemoveAt(i);
                    // Step back because RemoveAt shifts the next element into slot i.
                    --i;
                }
                else
                {
                    hash[symbols[i]] = true;
                }
            }
            // Called even when the list is empty, so a file with no usable lines clears the
            // owner's symbols.
            this.parentForm.SetSymbols(symbols);

            if (symbols.Count > 0)
            {
                // Keep only the text after the last backslash. For example "C:\s\list.txt" with 3
                // symbols shows "list.txt", a newline, then the count. With no symbols the label
                // keeps its old text.
                int index = path.LastIndexOf('\\');
                if (index > 0)
                    path = path.Substring(index + 1);
                ScanFileLabel.Text = path + Environment.NewLine + symbols.Count + "个品种";
                return;
            }
        }
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }

    private void buttonReset_Click(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Abort;
        this.Close();
    }

    /// <summary>
    /// Sets Bars to the largest number written while more '(' than ')' have been seen so far. For
    /// example "MA(C,20)+REF(C,5)" collects 20 and 5 and gives "20". Empty text, or no number
    /// inside parentheses, gives "0".
    /// </summary>
    private void TxtScript_TextChanged(object sender, EventArgs e)
    {
        int maxNumber = 0;
        int leftCount = 0;
        int rightCount = 0;
        int number = 0;
        StringBuilder strDigit = new StringBuilder();
        for (int i = 0; i < ScriptTextBox.Text.Length; i++)
        {
            if (ScriptTextBox.Text[i] == '(')
            {
                leftCount++;
            }
            else if (ScriptTextBox.Text[i] == ')')
            {
                rightCount++;
            }

            // 48 to 57 are the character codes of '0' to '9'; the ')' that balances the counts
            // takes the else branch and ends the run.
            if (leftCount != rightCount && ScriptTextBox.Text[i] > 47 && ScriptTextBox.Text[i] < 58)
            {
                strDigit.Append(ScriptTextBox.Text[i]);
            }
            else
            {
                // An empty run, or one too large for int, fails to parse and is ignored.
                if (int.TryParse(strDigit.ToString(), out number))
                {
                    if (number > maxNumber)
                    {
                        maxNumber = number;
                    }
                }

                strDigit.Length = 0;
            }
        }

        // No cap is applied here; a value above 250 is rejected later by ValidateAndApply.
        BarsTextBox.Text = maxNumber.ToString();
    }

    private void buttonSymbols_Click(object sender, EventArgs e)
    {
        ScanFileDialog.CheckFileExists = true;
        // Clear the designer default name so the dialog opens with an empty file box.
        ScanFileDialog.FileName = string.Empty;
        if (ScanFileDialog.ShowDialog() != DialogResult.OK)
            return;
        // Store the path first, because LoadSymbols reads it from Settings.
        M4.Properties.Settings.Default.ScanSymbols = ScanFileDialog.FileName;
        LoadSymbols();
    }

    private void ScanSettingsForm_Load(object sender, EventArgs e)
    {
        LoadSymbols();
        ScriptTextBox.Text = M4.Properties.Settings.Default.Script;
        IntervalTextBox.Text = CultureStrings.IfEquals<int>(M4.Properties.Settings.Default.Interval, 0, 5).ToString();
        BarsTextBox.Text = CultureStrings.IfEquals<int>(M4.Properties.Settings.Default.Bars, 0, 250).ToString();

        // Select Minute first, so it stays chosen when FindStringExact finds no match.
        this.PeriodicityComboBox.SelectedIndex = 0;
        int index = this.PeriodicityComboBox.FindStringExact(
                CultureStrings.IfEquals<string>(M4.Properties.Settings.Default.Periodicity, string.Empty, "Minute"));
        if (index != -1)
            this.PeriodicityComboBox.SelectedIndex = index;
    }
}
