/*
 * Edits a record's contact and pricing fields in a Windows Forms view built from Nevron controls,
 * and turns them into AlertData and ProductRecord objects or into a newline-separated settings
 * text. The constructor builds the controls, seeds them from a fresh AlertData, and fills
 * ItemCombo from the MarketDataView's symbol list. Validate checks the required boxes, and
 * ReadValues or BuildRecord then assemble a ProductRecord through CreateRecord, which gets its
 * contact part from ReadData. GetSettings and FromText share one fixed order of 17 values, so a
 * field added to one must be added at the same position in the other.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

using Nevron.System;
using Nevron.UI;
using Nevron.UI.WinForm.Controls;

public sealed class RecordEditForm : EditableView
{
    #region Constructor/Destructor Methods

	/// <summary>
	/// Creates the view and fills the symbol list from the given market data view.
	/// </summary>
	/// <param name="view">The market data view that supplies the symbols.</param>
	public RecordEditForm(MarketDataView view)
	{
		// Must run first: every control field is null until InitializeComponent creates it, so the
		// assignments below would fail without it.
		InitializeComponent();
		MarketView = view;

		// A new AlertData supplies the default field values, and only its title is replaced with a
		// StringTable string.
		AlertData data = new AlertData();
		data.Title = StringTable.DecodeString(-1737408025);

		TitleBox.Text = data.Title;
		AmountUpDown.Value = (decimal)data.Amount;
		PhoneBox.Text = data.Phone;
		AddressBox.Text = data.Address;
		CodeBox.Text = data.Code;
		NameBox.Text = data.Name;
		EmailBox.Text = data.Email;
		// Kind and Region are matched against the combo items with FindString, so a selection only
		// appears when the default text matches an item.
		KindCombo.SelectedIndex = KindCombo.FindString(data.Kind);
		RegionCombo.SelectedIndex = RegionCombo.FindString(data.Region);
		EnabledCheck.Checked = data.Enabled;
		// Index 0 gives TypeCombo and PeriodCombo a defined start, which ReadValues casts to
		// Dimensions and SelectedPeriodCode maps to a code.
		TypeCombo.SelectedIndex = 0;
		PeriodCombo.SelectedIndex = 0;

		ItemCombo.Items.AddRange(MarketView.GetSymbolList().ToArray());
		// Selecting index 0 on an empty list would be out of range, so the first symbol is chosen
		// only when there is one.
		if (ItemCombo.Items.Count > 0)
		{
			ItemCombo.SelectedIndex = 0;
		}
	}

	/// <summary>
	/// Disposes of the resources used by this instance.
	/// </summary>
	/// <param name="bDisposing">If true, called from Dispose方法, if false, called from finalizer.</param>
	/// <remarks>
	/// When bDisposing is true, the method has been called directly or indirectly by a user's 
	/// code via the Dispose method and both managed and unmanaged resources should be released.
	/// When bDisposing is false, the method has been called by the runtime from inside the 
	/// finalizer and you should not reference other objects. Only unmanaged resources should 
	/// be released.
	/// </remarks>
	protected override void Dispose(bool bDisposing)
	{
		// Child components are released only on an explicit Dispose, while base.Dispose runs in
		// both cases.
		if (bDisposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(bDisposing);
	}

	#endregion // Constructor/Destructor Methods

    #region Private Methods
	/// <summary>
	/// Sets the up-down steps: 0.01 for WeightUpDown and RateUpDown, 0.00001 for AmountUpDown, a
	/// maximum of 1,000,000,000,000 for all four, and a starting CountUpDown value of 10.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordEditForm));
		this.MainPanel = new System.Windows.Forms.Panel();
		this.NoteBox = new Nevron.UI.WinForm.Controls.NTextBox();
		this.ItemCombo = new Nevron.UI.WinForm.Controls.NComboBox();
		this.ItemComboLabel = new System.Windows.Forms.Label();
		this.KindCombo = new Nevron.UI.WinForm.Controls.NComboBox();
		this.EnabledCheck = new Nevron.UI.WinForm.Controls.NCheckBox();
		this.KindLabel = new System.Windows.Forms.Label();
		this.DatePicker = new Nevron.UI.WinForm.Controls.NDateTimePicker();
		this.DateLabel = new System.Windows.Forms.Label();
		this.TimeLabel = new System.Windows.Forms.Label();
		this.PeriodCombo = new Nevron.UI.WinForm.Controls.NComboBox();
		this.PeriodLabel = new System.Windows.Forms.Label();
		this.RegionCombo = new Nevron.UI.WinForm.Controls.NComboBox();
		this.RegionLabel = new System.Windows.Forms.Label();
		this.PhoneLabel = new System.Windows.Forms.Label();
		this.EmailLabel = new System.Windows.Forms.Label();
		this.NameBox = new Nevron.UI.WinForm.Controls.NTextBox();
		this.CodeBox = new Nevron.UI.WinForm.Controls.NTextBox();
		this.AddressBox = new Nevron.UI.WinForm.Controls.NTextBox();
		this.PhoneBox = new Nevron.UI.WinForm.Controls.NTextBox();
		this.EmailBox = new Nevron.UI.WinForm.Controls.NTextBox();
		this.TitleBox = new Nevron.UI.WinForm.Controls.NTextBox();
		this.WeightUpDown = new Nevron.UI.WinForm.Controls.NNumericUpDown();
		this.AmountLabel = new System.Windows.Forms.Label();
		this.AmountUnitLabel = new System.Windows.Forms.Label();
		this.AmountUpDown = new Nevron.UI.WinForm.Controls.NNumericUpDown();
		this.RateLabel = new System.Windows.Forms.Label();
		this.WeightLabel = new System.Windows.Forms.Label();
		this.CountLabel = new System.Windows.Forms.Label();
		this.CountUnitLabel = new System.Windows.Forms.Label();
		this.RateUpDown = new Nevron.UI.WinForm.Controls.NNumericUpDown();
		this.RateUnitLabel = new System.Windows.Forms.Label();
		this.CountUpDown = new Nevron.UI.WinForm.Controls.NNumericUpDown();
		this.TypeLabel = new System.Windows.Forms.Label();
		this.TypeCombo = new Nevron.UI.WinForm.Controls.NComboBox();
		this.ItemLabel = new System.Windows.Forms.Label();
		this.MainPanel.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.WeightUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.AmountUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.RateUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.CountUpDown)).BeginInit();
		this.SuspendLayout();
		// 
		// MainPanel
		// 
		this.MainPanel.BackColor = System.Drawing.Color.Transparent;
		this.MainPanel.Controls.Add(this.NoteBox);
		this.MainPanel.Controls.Add(this.ItemCombo);
		this.MainPanel.Controls.Add(this.ItemComboLabel);
		this.MainPanel.Controls.Add(this.KindCombo);
		this.MainPanel.Controls.Add(this.EnabledCheck);
		this.MainPanel.Controls.Add(this.KindLabel);
		this.MainPanel.Controls.Add(this.DatePicker);
		this.MainPanel.Controls.Add(this.DateLabel);
		this.MainPanel.Controls.Add(this.TimeLabel);
		this.MainPanel.Controls.Add(this.PeriodCombo);
		this.MainPanel.Controls.Add(this.PeriodLabel);
		this.MainPanel.Controls.Add(this.RegionCombo);
		this.MainPanel.Controls.Add(this.RegionLabel);
		this.MainPanel.Controls.Add(this.PhoneLabel);
		this.MainPanel.Controls.Add(this.EmailLabel);
		this.MainPanel.Controls.Add(this.NameBox);
		this.MainPanel.Controls.Add(this.CodeBox);
		this.MainPanel.Controls.Add(this.AddressBox);
		this.MainPanel.Controls.Add(this.PhoneBox);
		this.MainPanel.Controls.Add(this.EmailBox);
		this.MainPanel.Controls.Add(this.TitleBox);
		this.MainPanel.Controls.Add(this.WeightUpDown);
		this.MainPanel.Controls.Add(this.AmountLabel);
		this.MainPanel.Controls.Add(this.AmountUnitLabel);
		this.MainPanel.Controls.Add(this.AmountUpDown);
		this.MainPanel.Controls.Add(this.RateLabel);
		this.MainPanel.Controls.Add(this.WeightLabel);
		this.MainPanel.Controls.Add(this.CountLabel);
		this.MainPanel.Controls.Add(this.CountUnitLabel);
		this.MainPanel.Controls.Add(this.RateUpDown);
		this.MainPanel.Controls.Add(this.RateUnitLabel);
		this.MainPanel.Controls.Add(this.CountUpDown);
		this.MainPanel.Controls.Add(this.TypeLabel);
		this.MainPanel.Controls.Add(this.TypeCombo);
		this.MainPanel.Controls.Add(this.ItemLabel);
		resources.ApplyResources(this.MainPanel, StringTable.DecodeString(-1737408003));
		this.MainPanel.Name = StringTable.DecodeString(-1737408003);
		// 
		// NoteBox
		// 
		resources.ApplyResources(this.NoteBox, StringTable.DecodeString(-1737408248));
		this.NoteBox.Name = StringTable.DecodeString(-1737408248);
		this.NoteBox.Palette.BlendStyle = Nevron.UI.BlendStyle.Shadow;
		this.NoteBox.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		// 
		// ItemCombo
		// 
		this.ItemCombo.ListProperties.ColumnOnLeft = false;
		resources.ApplyResources(this.ItemCombo, StringTable.DecodeString(-1737407994));
		this.ItemCombo.Name = StringTable.DecodeString(-1737407994);
		this.ItemCombo.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		// 
		// ItemComboLabel
		// 
		resources.ApplyResources(this.ItemComboLabel, StringTable.DecodeString(-1737407979));
		this.ItemComboLabel.Name = StringTable.DecodeString(-1737407979);
		// 
		// KindCombo
		// 
		this.KindCombo.Items.AddRange(new object[] {
        new Nevron.UI.WinForm.Controls.NListBoxItem(StringTable.DecodeString(-1737408232), -1, false, 0, new System.Drawing.Size(0, 0)),
        new Nevron.UI.WinForm.Controls.NListBoxItem(StringTable.DecodeString(-1737408210), -1, false, 0, new System.Drawing.Size(0, 0)),
        new Nevron.UI.WinForm.Controls.NListBoxItem(StringTable.DecodeString(-1737408220), -1, false, 0, new System.Drawing.Size(0, 0)),
        new Nevron.UI.WinForm.Controls.NListBoxItem(StringTable.DecodeString(-1737408198), -1, false, 0, new System.Drawing.Size(0, 0)),
        new Nevron.UI.WinForm.Controls.NListBoxItem(StringTable.DecodeString(-1737408208), -1, false, 0, new System.Drawing.Size(0, 0)),
        new Nevron.UI.WinForm.Controls.NListBoxItem(StringTable.DecodeString(-1737408186), -1, false, 0, new System.Drawing.Size(0, 0)),
        new Nevron.UI.WinForm.Controls.NListBoxItem(StringTable.DecodeString(-1737408165), -1, false, 0, new System.Drawing.Size(0, 0)),
        new Nevron.UI.WinForm.Controls.NListBoxItem(StringTable.DecodeString(-1737408175), -1, false, 0, new System.Drawing.Size(0, 0)),
        new Nevron.UI.WinForm.Controls.NListBoxItem(StringTable.DecodeString(-1737408154), -1, false, 0, new System.Drawing.Size(0, 0))});
		this.KindCombo.ListProperties.ColumnOnLeft = false;
		resources.ApplyResources(this.KindCombo, StringTable.DecodeString(-1737408134));
		this.KindCombo.Name = StringTable.DecodeString(-1737408134);
		this.KindCombo.Palette.BlendStyle = Nevron.UI.BlendStyle.Shadow;
		this.KindCombo.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		// 
		// EnabledCheck
		// 
		resources.ApplyResources(this.EnabledCheck, StringTable.DecodeString(-1737404796));
		this.EnabledCheck.ButtonProperties.BorderOffset = 2;
		this.EnabledCheck.Name = StringTable.DecodeString(-1737404796);
		this.EnabledCheck.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		// 
		// KindLabel
		// 
		resources.ApplyResources(this.KindLabel, StringTable.DecodeString(-1737404756));
		this.KindLabel.BackColor = System.Drawing.Color.Transparent;
		this.KindLabel.Name = StringTable.DecodeString(-1737404756);
		// 
		// DatePicker
		// 
		this.DatePicker.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
		this.DatePicker.CalendarMonthBackground = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(241)))));
		this.DatePicker.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(133)))), ((int)(((byte)(133)))), ((int)(((byte)(133)))));
		this.DatePicker.CalendarTitleForeColor = System.Drawing.SystemColors.ControlLightLight;
		this.DatePicker.CalendarTrailingForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
		this.DatePicker.ForeColor = System.Drawing.SystemColors.WindowText;
		this.DatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
		resources.ApplyResources(this.DatePicker, StringTable.DecodeString(-1737404740));
		this.DatePicker.Name = StringTable.DecodeString(-1737404740);
		this.DatePicker.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		// 
		// DateLabel
		// 
		resources.ApplyResources(this.DateLabel, StringTable.DecodeString(-1737404732));
		this.DateLabel.BackColor = System.Drawing.Color.Transparent;
		this.DateLabel.Name = StringTable.DecodeString(-1737404732);
		// 
		// TimeLabel
		// 
		resources.ApplyResources(this.TimeLabel, StringTable.DecodeString(-1737404692));
		this.TimeLabel.BackColor = System.Drawing.Color.Transparent;
		this.TimeLabel.Name = StringTable.DecodeString(-1737404692);
		// 
		// PeriodCombo
		// 
		this.PeriodCombo.Items.AddRange(new object[] {
        new Nevron.UI.WinForm.Controls.NListBoxItem(StringTable.DecodeString(-1737404678), -1, false, 0, new System.Drawing.Size(0, 0)),
        new Nevron.UI.WinForm.Controls.NListBoxItem(StringTable.DecodeString(-1737404915), -1, false, 0, new System.Drawing.Size(0, 0)),
        new Nevron.UI.WinForm.Controls.NListBoxItem(StringTable.DecodeString(-1737404927), -1, false, 0, new System.Drawing.Size(0, 0)),
        new Nevron.UI.WinForm.Controls.NListBoxItem(StringTable.DecodeString(-1737404906), -1, false, 0, new System.Drawing.Size(0, 0))});
		this.PeriodCombo.ListProperties.ColumnOnLeft = false;
		resources.ApplyResources(this.PeriodCombo, StringTable.DecodeString(-1737404891));
		this.PeriodCombo.Name = StringTable.DecodeString(-1737404891);
		this.PeriodCombo.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		// 
		// PeriodLabel
		// 
		resources.ApplyResources(this.PeriodLabel, StringTable.DecodeString(-1737404878));
		this.PeriodLabel.Name = StringTable.DecodeString(-1737404878);
		// 
		// RegionCombo
		// 
		this.RegionCombo.Items.AddRange(new object[] {
        new Nevron.UI.WinForm.Controls.NListBoxItem(string.Empty, -1, false, 0, new System.Drawing.Size(0, 0)),
        new Nevron.UI.WinForm.Controls.NListBoxItem(StringTable.DecodeString(-1737404833), -1, false, 0, new System.Drawing.Size(0, 0)),
        new Nevron.UI.WinForm.Controls.NListBoxItem(StringTable.DecodeString(-1737404841), -1, false, 0, new System.Drawing.Size(0, 0))});
		this.RegionCombo.ListProperties.ColumnOnLeft = false;
		resources.ApplyResources(this.RegionCombo, StringTable.DecodeString(-1737404817));
		this.RegionCombo.Name = StringTable.DecodeString(-1737404817);
		this.RegionCombo.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		// 
		// RegionLabel
		// 
		resources.ApplyResources(this.RegionLabel, StringTable.DecodeString(-1737408388));
		this.RegionLabel.Name = StringTable.DecodeString(-1737408388);
		// 
		// PhoneLabel
		// 
		resources.ApplyResources(this.PhoneLabel, StringTable.DecodeString(-1737404832));
		this.PhoneLabel.BackColor = System.Drawing.Color.Transparent;
		this.PhoneLabel.Name = StringTable.DecodeString(-1737404832);
		// 
		// EmailLabel
		// 
		resources.ApplyResources(this.EmailLabel, StringTable.DecodeString(-1737404816));
		this.EmailLabel.BackColor = System.Drawing.Color.Transparent;
		this.EmailLabel.Name = StringTable.DecodeString(-1737404816);
		// 
		// NameBox
		// 
		resources.ApplyResources(this.NameBox, StringTable.DecodeString(-1737404543));
		this.NameBox.Name = StringTable.DecodeString(-1737404543);
		this.NameBox.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		// 
		// CodeBox
		// 
		resources.ApplyResources(this.CodeBox, StringTable.DecodeString(-1737404497));
		this.CodeBox.Name = StringTable.DecodeString(-1737404497);
		this.CodeBox.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		// 
		// AddressBox
		// 
		resources.ApplyResources(this.AddressBox, StringTable.DecodeString(-1737404490));
		this.AddressBox.Name = StringTable.DecodeString(-1737404490);
		this.AddressBox.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		// 
		// PhoneBox
		// 
		resources.ApplyResources(this.PhoneBox, StringTable.DecodeString(-1737404476));
		this.PhoneBox.Name = StringTable.DecodeString(-1737404476);
		this.PhoneBox.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		// 
		// EmailBox
		// 
		resources.ApplyResources(this.EmailBox, StringTable.DecodeString(-1737404464));
		this.EmailBox.Name = StringTable.DecodeString(-1737404464);
		this.EmailBox.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		// 
		// TitleBox
		// 
		resources.ApplyResources(this.TitleBox, StringTable.DecodeString(-1737404421));
		this.TitleBox.Name = StringTable.DecodeString(-1737404421);
		this.TitleBox.Palette.BlendStyle = Nevron.UI.BlendStyle.Shadow;
		this.TitleBox.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		// 
		// WeightUpDown
		// 
		this.WeightUpDown.DecimalPlaces = 6;
		this.WeightUpDown.Increment = new decimal(new int[] {
        1,
        0,
        0,
        131072});
		resources.ApplyResources(this.WeightUpDown, StringTable.DecodeString(-1737404661));
		this.WeightUpDown.Maximum = new decimal(new int[] {
        -727379968,
        232,
        0,
        0});
		this.WeightUpDown.Name = StringTable.DecodeString(-1737404661);
		this.WeightUpDown.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		// 
		// AmountLabel
		// 
		resources.ApplyResources(this.AmountLabel, StringTable.DecodeString(-1737404647));
		this.AmountLabel.BackColor = System.Drawing.Color.Transparent;
		this.AmountLabel.Name = StringTable.DecodeString(-1737404647);
		// 
		// AmountUnitLabel
		// 
		resources.ApplyResources(this.AmountUnitLabel, StringTable.DecodeString(-1737404633));
		this.AmountUnitLabel.BackColor = System.Drawing.Color.Transparent;
		this.AmountUnitLabel.Name = StringTable.DecodeString(-1737404633);
		// 
		// AmountUpDown
		// 
		this.AmountUpDown.DecimalPlaces = 5;
		this.AmountUpDown.Increment = new decimal(new int[] {
        1,
        0,
        0,
        327680});
		resources.ApplyResources(this.AmountUpDown, StringTable.DecodeString(-1737404594));
		this.AmountUpDown.Maximum = new decimal(new int[] {
        -727379968,
        232,
        0,
        0});
		this.AmountUpDown.Name = StringTable.DecodeString(-1737404594);
		this.AmountUpDown.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		// 
		// RateLabel
		// 
		resources.ApplyResources(this.RateLabel, StringTable.DecodeString(-1737404578));
		this.RateLabel.BackColor = System.Drawing.Color.Transparent;
		this.RateLabel.Name = StringTable.DecodeString(-1737404578);
		// 
		// WeightLabel
		// 
		resources.ApplyResources(this.WeightLabel, StringTable.DecodeString(-1737404564));
		this.WeightLabel.BackColor = System.Drawing.Color.Transparent;
		this.WeightLabel.Name = StringTable.DecodeString(-1737404564);
		// 
		// CountLabel
		// 
		resources.ApplyResources(this.CountLabel, StringTable.DecodeString(-1737404554));
		this.CountLabel.BackColor = System.Drawing.Color.Transparent;
		this.CountLabel.Name = StringTable.DecodeString(-1737404554);
		// 
		// CountUnitLabel
		// 
		resources.ApplyResources(this.CountUnitLabel, StringTable.DecodeString(-1737405310));
		this.CountUnitLabel.BackColor = System.Drawing.Color.Transparent;
		this.CountUnitLabel.Name = StringTable.DecodeString(-1737405310);
		// 
		// RateUpDown
		// 
		this.RateUpDown.DecimalPlaces = 6;
		this.RateUpDown.Increment = new decimal(new int[] {
        1,
        0,
        0,
        131072});
		resources.ApplyResources(this.RateUpDown, StringTable.DecodeString(-1737405267));
		this.RateUpDown.Maximum = new decimal(new int[] {
        -727379968,
        232,
        0,
        0});
		this.RateUpDown.Name = StringTable.DecodeString(-1737405267);
		this.RateUpDown.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		// 
		// RateUnitLabel
		// 
		resources.ApplyResources(this.RateUnitLabel, StringTable.DecodeString(-1737397013));
		this.RateUnitLabel.BackColor = System.Drawing.Color.Transparent;
		this.RateUnitLabel.Name = StringTable.DecodeString(-1737397013);
		// 
		// CountUpDown
		// 
		resources.ApplyResources(this.CountUpDown, StringTable.DecodeString(-1737407932));
		this.CountUpDown.Maximum = new decimal(new int[] {
        -727379968,
        232,
        0,
        0});
		this.CountUpDown.Name = StringTable.DecodeString(-1737407932);
		this.CountUpDown.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		this.CountUpDown.Value = new decimal(new int[] {
        10,
        0,
        0,
        0});
		// 
		// TypeLabel
		// 
		resources.ApplyResources(this.TypeLabel, StringTable.DecodeString(-1737407918));
		this.TypeLabel.BackColor = System.Drawing.Color.Transparent;
		this.TypeLabel.Name = StringTable.DecodeString(-1737407918);
		// 
		// TypeCombo
		// 
		this.TypeCombo.Items.AddRange(new object[] {
        new Nevron.UI.WinForm.Controls.NListBoxItem(StringTable.DecodeString(-1737407791), -1, false, 0, new System.Drawing.Size(0, 0)),
        new Nevron.UI.WinForm.Controls.NListBoxItem(StringTable.DecodeString(-1737407780), -1, false, 0, new System.Drawing.Size(0, 0))});
		this.TypeCombo.ListProperties.ColumnOnLeft = false;
		resources.ApplyResources(this.TypeCombo, StringTable.DecodeString(-1737405250));
		this.TypeCombo.Name = StringTable.DecodeString(-1737405250);
		this.TypeCombo.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007;
		// 
		// ItemLabel
		// 
		resources.ApplyResources(this.ItemLabel, StringTable.DecodeString(-1737405264));
		this.ItemLabel.Name = StringTable.DecodeString(-1737405264);
		// 
		// RecordEditForm
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.BackColor = System.Drawing.Color.Transparent;
		resources.ApplyResources(this, StringTable.DecodeString(-1737407904));
		this.Controls.Add(this.MainPanel);
		this.Name = StringTable.DecodeString(-1737405246);
		this.MainPanel.ResumeLayout(false);
		this.MainPanel.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.WeightUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.AmountUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.RateUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.CountUpDown)).EndInit();
		this.ResumeLayout(false);

	}

	/// <summary>
	/// Maps PeriodCombo positions 0 to 3 to StringTable codes; any other index, such as -1 with no
	/// selection, leaves the empty string.
	/// </summary>
	private string SelectedPeriodCode()
	{
		string strReturn = string.Empty;
		switch (PeriodCombo.SelectedIndex)
		{
			case 0:
				strReturn = StringTable.DecodeString(-1737407760);
				break;
			case 1:
				strReturn = StringTable.DecodeString(-1737405367);
				break;
			case 2:
				strReturn = StringTable.DecodeString(-1737405345);
				break;
			case 3:
				strReturn = StringTable.DecodeString(-1737405355);
				break;
		}

		return strReturn;
	}

	/// <summary>
	/// Mirrors LoadFromData field for field, reading the control values into a new AlertData;
	/// Amount changes from decimal to double.
	/// </summary>
	private AlertData ReadData()
	{
		AlertData data = new AlertData();
		data.Title = TitleBox.Text;
		data.Kind = KindCombo.Text;
		data.Note = NoteBox.Text;
		data.Amount = (double)AmountUpDown.Value;
		data.Region = RegionCombo.Text;
		data.Phone = PhoneBox.Text;
		data.Address = AddressBox.Text;
		data.Code = CodeBox.Text;
		data.Name = NameBox.Text;
		data.Email = EmailBox.Text;
		data.Enabled = EnabledCheck.Checked;
		return data;
	}

	/// <summary>
	/// Joins the contact data from ReadData with the pricing controls; the int cast truncates
	/// Quantity, so a count of 10.7 becomes 10.
	/// </summary>
	private ProductRecord CreateRecord(ProductRecord.Dimensions side)
	{
		ProductRecord record = new ProductRecord();
		record.Options = ReadData();
		record.Side = side;
		record.Quantity = (int)CountUpDown.Value;
		record.Sku = SelectedPeriodCode();
		record.Price = (double)RateUpDown.Value;
		record.MinPrice = (double)WeightUpDown.Value;
		record.UpdatedAt = DatePicker.Value;
		record.Code = ItemCombo.Text;
		return record;
	}
	#endregion // Private Methods

    #region Override Methods

	/// <summary>
	/// Checks Title, Phone, Address, Name and Item in that order, warns about the first empty one
	/// and returns false. Email, Code and Note are optional, and whitespace-only text passes
	/// because only string.Empty is rejected.
	/// </summary>
	public override bool Validate()
	{
		bool retVal = false;

		if (TitleBox.Text == string.Empty)
		{
			MessageBox.Show(StringTable.DecodeString(-1737405207), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return retVal;
		}

		if (PhoneBox.Text == string.Empty)
		{
			MessageBox.Show(StringTable.DecodeString(-1737405197), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return retVal;
		}

		if (AddressBox.Text == string.Empty)
		{
			MessageBox.Show(StringTable.DecodeString(-1737405415), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return retVal;
		}

		if (NameBox.Text == string.Empty)
		{
			MessageBox.Show(StringTable.DecodeString(-1737405407), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return retVal;
		}

		if (ItemCombo.Text == string.Empty)
		{
			MessageBox.Show(StringTable.DecodeString(-1737407769), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return retVal;
		}

		retVal = true;

		return retVal;
	}

	public override void ReadValues()
	{
		// TypeCombo's item order must match the Dimensions values, because the selected index is
		// cast directly.
		CreateRecord((ProductRecord.Dimensions)TypeCombo.SelectedIndex);
	}

	/// <summary>
	/// Builds a record from the view's values with the given side.
	/// </summary>
	/// <param name="side">The side of the record.</param>
	public override void BuildRecord(ProductRecord.Dimensions side)
	{
		// Unlike ReadValues, the caller chooses the side here instead of TypeCombo.
		CreateRecord(side);
	}

	/// <summary>
	/// Shows the given data in the view.
	/// </summary>
	/// <param name="p">The data to be displayed.</param>
	public override void LoadFromData(AlertData p)
	{
		// A null argument leaves the view unchanged; Kind and Region are set by text rather than
		// by index.
		if(p != null) 
		{		
			TitleBox.Text = p.Title;
			KindCombo.Text = p.Kind;
			NoteBox.Text = p.Note;
			AmountUpDown.Value = (decimal)p.Amount;
			RegionCombo.Text = p.Region;
			PhoneBox.Text = p.Phone;
			AddressBox.Text = p.Address;
			CodeBox.Text = p.Code;
			NameBox.Text = p.Name;
			EmailBox.Text = p.Email;
			EnabledCheck.Checked = p.Enabled;
		}
	}


	public override string GetSettings()
	{
		// Writes 17 values, each ending in NewLine, so a split yields 18 parts with an empty last
		// one. Combos are stored by index except ItemCombo, which is stored by text, and the date
		// is stored as an OLE Automation double.
		return TitleBox.Text + Environment.NewLine + 
				KindCombo.SelectedIndex.ToString() + Environment.NewLine + 
				NoteBox.Text + Environment.NewLine + 
				AmountUpDown.Value.ToString() + Environment.NewLine +
				RegionCombo.SelectedIndex.ToString() + Environment.NewLine + 
				PhoneBox.Text + Environment.NewLine + 
				AddressBox.Text + Environment.NewLine + 
				CodeBox.Text + Environment.NewLine + 
				NameBox.Text + Environment.NewLine + 
				EmailBox.Text + Environment.NewLine + 
				EnabledCheck.Checked.ToString() + Environment.NewLine + 
				CountUpDown.Value.ToString() + Environment.NewLine + 
				PeriodCombo.SelectedIndex.ToString() + Environment.NewLine + 
				RateUpDown.Value.ToString() + Environment.NewLine + 
				WeightUpDown.Value.ToString() + Environment.NewLine + 
				DatePicker.Value.ToOADate().ToString() + Environment.NewLine + 
				ItemCombo.Text + Environment.NewLine;
	}

	/// <summary>
	/// Sets the view from saved settings text.
	/// </summary>
	/// <param name="s">The settings text to be displayed.</param>
	public override void FromText(string s) 
	{
		// Empty entries are kept so blank fields stay in their positions; a text box value
		// containing a newline would shift every later field.
		string[] sarrLine = s.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

		// Text with fewer than 17 parts is ignored entirely, while an unparsable value throws
		// after the earlier fields are already set.
		if(sarrLine.Length >= 17)
		{
			TitleBox.Text = sarrLine[0];
			KindCombo.SelectedIndex = int.Parse(sarrLine[1]);
			NoteBox.Text = sarrLine[2];
			AmountUpDown.Value = decimal.Parse(sarrLine[3]);
			RegionCombo.SelectedIndex = int.Parse(sarrLine[4]);
			PhoneBox.Text = sarrLine[5];
			AddressBox.Text = sarrLine[6];
			CodeBox.Text = sarrLine[7];
			NameBox.Text = sarrLine[8];
			EmailBox.Text = sarrLine[9];
			EnabledCheck.Checked = bool.Parse(sarrLine[10]);
			CountUpDown.Value = decimal.Parse(sarrLine[11]);
			PeriodCombo.SelectedIndex = int.Parse(sarrLine[12]);
			RateUpDown.Value = decimal.Parse(sarrLine[13]);
			WeightUpDown.Value = decimal.Parse(sarrLine[14]);
			DatePicker.Value = DateTime.FromOADate(double.Parse(sarrLine[15]));
			// The item must be in the current symbol list; FindStringExact gives -1 for a symbol
			// that is not there.
			ItemCombo.SelectedIndex = ItemCombo.FindStringExact(sarrLine[16]);
		}
		
	}
	#endregion // Overrid Methods

    #region Private data members

    internal Panel MainPanel;
    internal NComboBox KindCombo;
    private NCheckBox EnabledCheck;
    internal Label KindLabel;
    private NDateTimePicker DatePicker;
    internal Label DateLabel;
    internal Label TimeLabel;
    internal NComboBox PeriodCombo;
    internal Label PeriodLabel;
    internal NComboBox RegionCombo;
    internal Label RegionLabel;
    internal Label PhoneLabel;
    internal Label EmailLabel;
    internal NTextBox NameBox;
    internal NTextBox CodeBox;
    internal NTextBox AddressBox;
    internal NTextBox PhoneBox;
    internal NTextBox EmailBox;
    internal NTextBox TitleBox;
    internal NNumericUpDown WeightUpDown;
    internal Label AmountLabel;
    internal Label AmountUnitLabel;
    internal NNumericUpDown AmountUpDown;
    internal Label RateLabel;
    internal Label WeightLabel;
    internal Label CountLabel;
    internal Label CountUnitLabel;
    internal NNumericUpDown RateUpDown;
    internal Label RateUnitLabel;
    internal NNumericUpDown CountUpDown;
    internal Label TypeLabel;
    internal NComboBox TypeCombo;
    internal Label ItemLabel;
    internal NComboBox ItemCombo;
    internal Label ItemComboLabel;
    private NTextBox NoteBox;
    /// <summary>
    /// Checked for null in Dispose before it is disposed.
    /// </summary>
    IContainer components = null;

    #endregion
}
