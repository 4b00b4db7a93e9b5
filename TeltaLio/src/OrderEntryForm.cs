/*
 * Modal dialog for entering one order. Callers set the static symbol, price, maximum quantity,
 * side, trade type and ticket values through the setters. Load copies them into the controls and
 * starts a thread that, once a second, marshals UpdatePrice onto the UI thread to refresh the
 * price box from Helpers.GetPriceFromRecord. OK builds an OrderInfo from the controls, checks it
 * and the quantity, stamps its acceptance time, stops the thread and closes with DialogResult.OK.
 * Closing the form also stops the thread.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public sealed class OrderEntryForm : Nevron.UI.WinForm.Controls.NForm
{
    /// <summary>
    /// Lets UpdatePrice re-invoke itself on the UI thread through Control.Invoke.
    /// </summary>
    private delegate void UpdatePriceDelegate();

    private Label symbolLabel;

    private Label infoLabel;

    private Label quantityLabel;

    private Label priceLabel;

    private Label sideLabel;

    private IContainer components;

    private Timer refreshTimer;

    private Nevron.UI.WinForm.Controls.NButton okButton;

    private Nevron.UI.WinForm.Controls.NButton cancelButton;

    private Nevron.UI.WinForm.Controls.NTextBox infoTextBox;

    private Nevron.UI.WinForm.Controls.NTextBox symbolTextBox;

    private Nevron.UI.WinForm.Controls.NRadioButton buyRadioButton;

    private Nevron.UI.WinForm.Controls.NRadioButton sellRadioButton;

    private Nevron.UI.WinForm.Controls.NNumericUpDown quantityNumeric;

    private Nevron.UI.WinForm.Controls.NNumericUpDown priceNumeric;

    /// <summary>
    /// These fields are static, so a value set through one instance is seen by every
    /// OrderEntryForm. They must be set before Load runs.
    /// </summary>
    private static string symbol;

    private static decimal price;

    private static decimal maxQuantity;

    private static MOMS.Comm.Common.TradeType tradeType;

    private static int ticketId;

    private System.Threading.Thread priceThread;

    /// <summary>
    /// One OrderInfo per form: BuildOrder overwrites its fields and returns this same object each
    /// time.
    /// </summary>
    private readonly MOMS.Comm.Common.OrderInfo order = new MOMS.Comm.Common.OrderInfo();

    public OrderEntryForm()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// The side used by Load and UpdatePrice. It is true until SetIsBuy changes it.
    /// </summary>
    private static bool isBuy = true;

    protected override void Dispose(bool disposing)
    {
        bool skip = !disposing || this.components == null;
        if (!skip)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Both radio buttons have AutoCheck off, so their Checked state changes only in code. The
    /// price box has a zero increment and a maximum of 50000, and the quantity starts at its
    /// minimum of 1.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrderEntryForm));
        this.symbolLabel = new Label();
        this.infoLabel = new Label();
        this.quantityLabel = new Label();
        this.priceLabel = new Label();
        this.sideLabel = new Label();
        this.refreshTimer = new Timer(this.components);
        this.okButton = new Nevron.UI.WinForm.Controls.NButton();
        this.cancelButton = new Nevron.UI.WinForm.Controls.NButton();
        this.infoTextBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.symbolTextBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.buyRadioButton = new Nevron.UI.WinForm.Controls.NRadioButton();
        this.sellRadioButton = new Nevron.UI.WinForm.Controls.NRadioButton();
        this.quantityNumeric = new Nevron.UI.WinForm.Controls.NNumericUpDown();
        this.priceNumeric = new Nevron.UI.WinForm.Controls.NNumericUpDown();
        this.quantityNumeric.BeginInit();
        this.priceNumeric.BeginInit();
        base.SuspendLayout();
        this.symbolLabel.AutoSize = true;
        this.symbolLabel.Location = new System.Drawing.Point(12, 56);
        this.symbolLabel.Name = StringTable.DecodeString(-1737416708);
        this.symbolLabel.Size = new System.Drawing.Size(41, 12);
        this.symbolLabel.TabIndex = 0;
        this.symbolLabel.Text = StringTable.DecodeString(-1737418355);
        this.infoLabel.AutoSize = true;
        this.infoLabel.Location = new System.Drawing.Point(12, 20);
        this.infoLabel.Name = StringTable.DecodeString(-1737416919);
        this.infoLabel.Size = new System.Drawing.Size(41, 12);
        this.infoLabel.TabIndex = 4;
        this.infoLabel.Text = StringTable.DecodeString(-1737366983);
        this.quantityLabel.AutoSize = true;
        this.quantityLabel.Location = new System.Drawing.Point(12, 127);
        this.quantityLabel.Name = StringTable.DecodeString(-1737365831);
        this.quantityLabel.Size = new System.Drawing.Size(41, 12);
        this.quantityLabel.TabIndex = 5;
        this.quantityLabel.Text = StringTable.DecodeString(-1737418647);
        this.priceLabel.AutoSize = true;
        this.priceLabel.Location = new System.Drawing.Point(12, 166);
        this.priceLabel.Name = StringTable.DecodeString(-1737365812);
        this.priceLabel.Size = new System.Drawing.Size(41, 12);
        this.priceLabel.TabIndex = 7;
        this.priceLabel.Text = StringTable.DecodeString(-1737366966);
        this.sideLabel.AutoSize = true;
        this.sideLabel.Location = new System.Drawing.Point(12, 93);
        this.sideLabel.Name = StringTable.DecodeString(-1737365804);
        this.sideLabel.Size = new System.Drawing.Size(41, 12);
        this.sideLabel.TabIndex = 12;
        this.sideLabel.Text = StringTable.DecodeString(-1737366949);
        this.refreshTimer.Interval = 1000;
        this.refreshTimer.Tick += this.refreshTimer_Tick;
        this.okButton.Location = new System.Drawing.Point(25, 219);
        this.okButton.Name = StringTable.DecodeString(-1737398741);
        this.okButton.Size = new System.Drawing.Size(75, 23);
        this.okButton.TabIndex = 13;
        this.okButton.Text = StringTable.DecodeString(-1737398721);
        this.okButton.UseVisualStyleBackColor = false;
        this.okButton.Click += this.okButton_Click;
        this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cancelButton.Location = new System.Drawing.Point(108, 219);
        this.cancelButton.Name = StringTable.DecodeString(-1737415512);
        this.cancelButton.Size = new System.Drawing.Size(75, 23);
        this.cancelButton.TabIndex = 14;
        this.cancelButton.Text = StringTable.DecodeString(-1737365965);
        this.cancelButton.UseVisualStyleBackColor = false;
        this.infoTextBox.Location = new System.Drawing.Point(77, 20);
        this.infoTextBox.Name = StringTable.DecodeString(-1737365944);
        this.infoTextBox.Size = new System.Drawing.Size(122, 19);
        this.infoTextBox.TabIndex = 15;
        this.infoTextBox.Text = StringTable.DecodeString(-1737366932);
        this.symbolTextBox.Location = new System.Drawing.Point(77, 58);
        this.symbolTextBox.Name = StringTable.DecodeString(-1737404421);
        this.symbolTextBox.Size = new System.Drawing.Size(122, 19);
        this.symbolTextBox.TabIndex = 16;
        this.buyRadioButton.AutoCheck = false;
        this.buyRadioButton.AutoSize = true;
        this.buyRadioButton.ButtonProperties.BorderOffset = 2;
        this.buyRadioButton.Location = new System.Drawing.Point(90, 96);
        this.buyRadioButton.Name = StringTable.DecodeString(-1737365591);
        this.buyRadioButton.Size = new System.Drawing.Size(35, 16);
        this.buyRadioButton.TabIndex = 17;
        this.buyRadioButton.TabStop = true;
        this.buyRadioButton.Text = StringTable.DecodeString(-1737404990);
        this.sellRadioButton.AutoCheck = false;
        this.sellRadioButton.AutoSize = true;
        this.sellRadioButton.ButtonProperties.BorderOffset = 2;
        this.sellRadioButton.Location = new System.Drawing.Point(144, 96);
        this.sellRadioButton.Name = StringTable.DecodeString(-1737365610);
        this.sellRadioButton.Size = new System.Drawing.Size(35, 16);
        this.sellRadioButton.TabIndex = 18;
        this.sellRadioButton.TabStop = true;
        this.sellRadioButton.Text = StringTable.DecodeString(-1737404981);
        this.quantityNumeric.Location = new System.Drawing.Point(77, 125);
        this.quantityNumeric.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        this.quantityNumeric.Name = StringTable.DecodeString(-1737407932);
        this.quantityNumeric.Size = new System.Drawing.Size(120, 20);
        this.quantityNumeric.TabIndex = 19;
        this.quantityNumeric.Value = new decimal(new int[] { 1, 0, 0, 0 });
        this.priceNumeric.DecimalPlaces = 2;
        this.priceNumeric.Increment = new decimal(new int[] { 0, 0, 0, 0 });
        this.priceNumeric.Location = new System.Drawing.Point(75, 164);
        this.priceNumeric.Maximum = new decimal(new int[] { 50000, 0, 0, 0 });
        this.priceNumeric.Name = StringTable.DecodeString(-1737405267);
        this.priceNumeric.Size = new System.Drawing.Size(120, 20);
        this.priceNumeric.TabIndex = 20;
        base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
        base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        base.ClientSize = new System.Drawing.Size(214, 281);
        base.Controls.Add(this.priceNumeric);
        base.Controls.Add(this.quantityNumeric);
        base.Controls.Add(this.sellRadioButton);
        base.Controls.Add(this.buyRadioButton);
        base.Controls.Add(this.symbolTextBox);
        base.Controls.Add(this.infoTextBox);
        base.Controls.Add(this.cancelButton);
        base.Controls.Add(this.okButton);
        base.Controls.Add(this.infoLabel);
        base.Controls.Add(this.sideLabel);
        base.Controls.Add(this.symbolLabel);
        base.Controls.Add(this.priceLabel);
        base.Controls.Add(this.quantityLabel);
        base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        base.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.DecodeString(-1737398732))));
        base.MaximizeBox = false;
        base.MinimizeBox = false;
        base.Name = StringTable.DecodeString(-1737366917);
        base.ShowInTaskbar = false;
        base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = StringTable.DecodeString(-1737365560);
        this.FormClosing += this.OrderEntryForm_FormClosing;
        this.Load += this.OrderEntryForm_Load;
        this.quantityNumeric.EndInit();
        this.priceNumeric.EndInit();
        base.ResumeLayout(false);
        base.PerformLayout();
    }

    public string GetSymbol()
    {
        return symbol;
    }

    public void SetSymbol(string value)
    {
        symbol = value;
    }

    public decimal GetPrice()
    {
        return price;
    }

    public void SetPrice(decimal value)
    {
        price = value;
    }

    public decimal GetMaxQuantity()
    {
        return maxQuantity;
    }

    public void SetMaxQuantity(decimal value)
    {
        maxQuantity = value;
    }

    public bool GetIsBuy()
    {
        return isBuy;
    }

    public void SetIsBuy(bool value)
    {
        isBuy = value;
    }

    public MOMS.Comm.Common.TradeType GetTradeType()
    {
        return tradeType;
    }

    public void SetTradeType(MOMS.Comm.Common.TradeType value)
    {
        tradeType = value;
    }

    public int GetTicketId()
    {
        return ticketId;
    }

    public void SetTicketId(int value)
    {
        ticketId = value;
    }

    public MOMS.Comm.Common.OrderInfo BuildOrder()
    {
        this.order.Symbol = Helpers.MapSymbolToCode(this.symbolTextBox.Text);
        this.order.Price = this.priceNumeric.Value;
        // The cast drops any fraction of the quantity.
        this.order.Quantity = (int)this.quantityNumeric.Value;
        // the form shows the position's side; a closing order takes the other side
        bool buy = this.buyRadioButton.Checked != (tradeType == MOMS.Comm.Common.TradeType.Close);
        // Example: buy shown with tradeType Close gives true != true, so Sell, while buy shown
        // with any other trade type gives Buy.
        this.order.OrderType = buy ? MOMS.Comm.Common.BuySell.Buy : MOMS.Comm.Common.BuySell.Sell;
        this.order.OrderTypeReal = tradeType;
        this.order.TicketId = ticketId;
        return this.order;
    }

    private void OrderEntryForm_Load(object sender, EventArgs e)
    {
        try
        {
            this.buyRadioButton.Checked = isBuy;
            this.symbolTextBox.Text = symbol;
            this.priceNumeric.Value = price;
            // Maximum is raised first because setting Value above Maximum throws. For example, a
            // maximum of 100 with maxQuantity 500 becomes 500. A maxQuantity below 1 still throws,
            // and the empty catch then skips every later step, including starting the price
            // thread.
            this.quantityNumeric.Maximum = Math.Max(this.quantityNumeric.Maximum, maxQuantity);
            this.quantityNumeric.Value = maxQuantity;
            
            // With AutoCheck off, checking buy does not clear sell, so sell is checked explicitly
            // when buy is not.
            bool flag = this.buyRadioButton.Checked;
            if (!flag)
            {
                this.sellRadioButton.Checked = true;
            }
            // Decimal places depend on which of two decoded substrings the symbol contains: 3 for
            // the first, 2 for the second, otherwise 5.
            flag = this.symbolTextBox.Text.Contains(StringTable.DecodeString(-1737365541));
            if (flag)
            {
                this.priceNumeric.DecimalPlaces = 3;
            }
            else
            {
                flag = this.symbolTextBox.Text.Contains(StringTable.DecodeString(-1737365552));
                if (flag)
                {
                    this.priceNumeric.DecimalPlaces = 2;
                }
                else
                {
                    this.priceNumeric.DecimalPlaces = 5;
                }
            }
            this.infoTextBox.ReadOnly = true;
            this.symbolTextBox.ReadOnly = true;
            this.priceNumeric.ReadOnly = true;
            // The thread is not marked as background and loops forever. It ends only through the
            // Abort calls in okButton_Click and OrderEntryForm_FormClosing.
            this.priceThread = new System.Threading.Thread(this.PriceUpdateLoop);
            this.priceThread.Start();
        }
        catch (Exception)
        { }
    }

    private void okButton_Click(object sender, EventArgs e)
    {
        try
        {
            // BuildOrder runs before validation, so the order holds the price shown at the moment
            // of the click. A non-empty error keeps the dialog open through DialogResult.None.
            string error = this.BuildOrder().Validate();
            bool flag = !string.IsNullOrEmpty(error);
            if (flag)
            {
                MessageBox.Show(error, StringTable.DecodeString(-1737365529), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                base.DialogResult = DialogResult.None;
            }
            else
            {
                // Quantity must lie in 1 to maxQuantity inclusive. On failure DialogResult is left
                // unchanged, so the dialog stays open.
                flag = !(this.quantityNumeric.Value >= new decimal(1) && this.quantityNumeric.Value <= maxQuantity);
                if (flag)
                {
                    MessageBox.Show(StringTable.DecodeString(-1737366651), StringTable.DecodeString(-1737365529), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    this.order.AcceptedAd = DateTime.Now;
                    // The null-conditional call skips Abort when Load failed before creating the
                    // thread.
                    this.priceThread?.Abort();
                    base.DialogResult = DialogResult.OK;
                }
            }
        }
        catch (Exception)
        {
        }
    }

    private void refreshTimer_Tick(object sender, EventArgs e)
    { }

    private void PriceUpdateLoop()
    {
        while (true)
        {
            // Waits one second before each update, so the first refresh comes about a second after
            // Load.
            System.Threading.Thread.Sleep(1000);
            this.UpdatePrice();
        }
    }

    private void UpdatePrice()
    {
        try
        {
            // On the worker thread, Invoke runs this same method synchronously on the UI thread,
            // where InvokeRequired is false and the else branch does the work.
            bool flag = this.priceNumeric.InvokeRequired;
            if (flag)
            {
                UpdatePriceDelegate callback = new UpdatePriceDelegate(this.UpdatePrice);
                base.Invoke(callback);
            }
            else
            {
                flag = this.symbolTextBox.Text.Contains(StringTable.DecodeString(-1737365541));
                if (flag)
                {
                    this.priceNumeric.DecimalPlaces = 3;
                }
                else
                {
                    flag = this.symbolTextBox.Text.Contains(StringTable.DecodeString(-1737365552));
                    if (flag)
                    {
                        this.priceNumeric.DecimalPlaces = 2;
                    }
                    else
                    {
                        this.priceNumeric.DecimalPlaces = 5;
                    }
                }

                // The side comes from the static isBuy rather than the radio buttons, with the
                // same flip for Close trades as in BuildOrder.
                MOMS.Comm.Common.BuySell buy = isBuy != (tradeType == MOMS.Comm.Common.TradeType.Close) ? MOMS.Comm.Common.BuySell.Buy : MOMS.Comm.Common.BuySell.Sell;
                string symbolText = this.symbolTextBox.Text.Trim();
                // A price outside the box's Minimum to Maximum range, or a failed lookup or
                // conversion, throws and is swallowed, leaving the previous price shown.
                this.priceNumeric.Value = Convert.ToDecimal(Helpers.GetPriceFromRecord(CodeTranslator.MapFromCode(symbolText), buy));
            }
        }
        catch (Exception)
        { }
    }

    private void OrderEntryForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        try
        {
            // If Load failed before creating the thread, priceThread is null and the resulting
            // exception is swallowed.
            this.priceThread.Abort();
        }
        catch (Exception)
        { }
    }
}
