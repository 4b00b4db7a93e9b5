/*
 * Order-entry panel that lists symbols, takes a quantity and raises an order or cancel
 * notification. OnDataReceived must run first: it stores the alert and side used by OkClick and
 * recolours the submit button. OkClick builds a ProductRecord from those values and the controls
 * and passes it to RaiseActionHandlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;

public sealed class SubmitDialog : ObservableControl
{
    private readonly System.ComponentModel.IContainer components = null;

    private AlertData m_alert;
    private ProductRecord.Dimensions m_side;
    internal NComboBox nameComboBox;
    internal System.Windows.Forms.Label nameLabel;
    internal NButton cancelButton;
    internal System.Windows.Forms.Button submitButton;
    internal NNumericUpDown quantityUpDown;
    internal System.Windows.Forms.Label quantityLabel;

    /// <summary>
    /// Selects the first symbol when any are supplied, leaving the combo empty otherwise.
    /// </summary>
    public SubmitDialog(List<string> symbolCollection)
    {
        InitializeComponent();
        nameComboBox.Items.AddRange(symbolCollection.ToArray());

        if (nameComboBox.Items.Count > 0)
        {
            nameComboBox.SelectedIndex = 0;
        }           
    }

    /// <summary>
    /// Any side other than Buy is shown as a red Sell button; the '&amp;' makes B or S the Alt-key
    /// mnemonic.
    /// </summary>
    public override void OnDataReceived(AlertData alert, ProductRecord.Dimensions side)
    {
        m_alert = alert;
        m_side = side;

        submitButton.BackColor = m_side == ProductRecord.Dimensions.Buy ? Color.Green : Color.Red;
        submitButton.Text = m_side == ProductRecord.Dimensions.Buy ? $"&Buy" : $"&Sell";
    }

    /// <summary>
    /// Submitting is refused only when the symbol text is empty; the message text does not mention
    /// the symbol.
    /// </summary>
    private void OkClick(object sender, EventArgs e)
    {
        if (nameComboBox.Text == string.Empty)
        {
            MessageBox.Show("Please enter order quantity.", "Bad Parameter",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        //order fields
        SetLevel((int)quantityUpDown.Value);

        // Until OnDataReceived has run, m_alert is null and m_side holds its default value. The
        // decimal quantity is cast to int, dropping any fraction.
        var order = new ProductRecord();

        order.Options = m_alert;
        order.Side = m_side;
        order.Quantity = (int)quantityUpDown.Value; 
        order.Sku = "I";
        order.UpdatedAt = DateTime.Now;
        order.Code = nameComboBox.Text;
        base.RaiseActionHandlers(order);
    }

    /// <summary>
    /// Cancel builds no order; it only notifies the simple handlers.
    /// </summary>
    private void cancelButtonClick(object sender, EventArgs e)
    {
        base.RaiseSimpleHandlers();
    }        

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Layout, text and sizes come from the class's resource file under the listed keys; both
    /// buttons are wired to their click handlers here.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubmitDialog));
        this.nameComboBox = new Nevron.UI.WinForm.Controls.NComboBox();
        this.nameLabel = new System.Windows.Forms.Label();
        this.cancelButton = new Nevron.UI.WinForm.Controls.NButton();
        this.submitButton = new System.Windows.Forms.Button();
        this.quantityUpDown = new Nevron.UI.WinForm.Controls.NNumericUpDown();
        this.quantityLabel = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.quantityUpDown)).BeginInit();
        this.SuspendLayout();
        // 
        // nameComboBox
        // 
        resources.ApplyResources(this.nameComboBox, "cmbSymbol");
        this.nameComboBox.Name = "cmbSymbol";
        this.nameComboBox.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007Blue;
        // 
        // nameLabel
        // 
        resources.ApplyResources(this.nameLabel, "label3");
        this.nameLabel.Name = "label3";
        // 
        // cancelButton
        // 
        resources.ApplyResources(this.cancelButton, "button1");
        this.cancelButton.Name = "button1";
        this.cancelButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007Blue;
        this.cancelButton.UseVisualStyleBackColor = false;
        this.cancelButton.Click += new System.EventHandler(this.cancelButtonClick);
        // 
        // submitButton
        // 
        resources.ApplyResources(this.submitButton, "button2");
        this.submitButton.Name = "button2";
        this.submitButton.UseVisualStyleBackColor = false;
        this.submitButton.Click += new System.EventHandler(this.OkClick);
        // 
        // quantityUpDown
        // 
        resources.ApplyResources(this.quantityUpDown, "nudims");
        int[] bits1 = new int[4];
        bits1[0] = -727379968;
        bits1[1] = 232;
        this.quantityUpDown.Maximum = new decimal(bits1);
        int[] bits2 = new int[4];
        bits2[0] = 1;
        this.quantityUpDown.Minimum = new decimal(bits2);
        this.quantityUpDown.Name = "nudims";
        this.quantityUpDown.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007Blue;
        int[] bits3 = new int[4];
        bits3[0] = 10;
        this.quantityUpDown.Value = new decimal(bits3);
        // 
        // quantityLabel
        // 
        resources.ApplyResources(this.quantityLabel, "lblPriceKey");
        this.quantityLabel.BackColor = System.Drawing.Color.Transparent;
        this.quantityLabel.Name = "lblPriceKey";
        // 
        // SubmitDialog
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.nameComboBox);
        this.Controls.Add(this.nameLabel);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.submitButton);
        this.Controls.Add(this.quantityUpDown);
        this.Controls.Add(this.quantityLabel);
        this.Name = "OrderWindow";
        ((System.ComponentModel.ISupportInitialize)(this.quantityUpDown)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
}
