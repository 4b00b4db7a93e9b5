/*
 * A fixed-size modal form with a status label and a confirm button, built on Nevron's NForm.
 * Confirming sets DialogResult to OK, and the timer owned by the components container ticks once a
 * second. GetOrder returns null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;

using MOMS.Comm.Common;

public sealed class ConfirmationDialog : Nevron.UI.WinForm.Controls.NForm
{
    private Timer timer1;
    public Label statusLabel;
    public NButton okButton;
    private readonly OrderInfo pOrderInfo = new OrderInfo();
	private System.ComponentModel.IContainer components = null;

	public ConfirmationDialog()
	{
		InitializeComponent();
	}


    public OrderInfo GetOrder()
    {
        return null;
    }


    private void AlertResult_Load(object sender, EventArgs e)
    {
        
    }

    private void b_Confirm_Click(object sender, EventArgs e)
    {
        // On a form shown with ShowDialog, setting DialogResult closes it and returns OK to the
        // caller.
        DialogResult = DialogResult.OK;
    }



    private void timer1_Tick(object sender, EventArgs e)
    {

    }

    private void b_Cancel_Click(object sender, EventArgs e)
    {
        Close();
    }


    private void b_DisableCancel_Click(object sender, EventArgs e)
    {

    }

	/// <summary>
	/// Disposing components also releases the timer, because InitializeComponent created it in that
	/// container.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	#region Windows Form Designer generated code
	private void InitializeComponent()
	{
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmationDialog));
        this.timer1 = new System.Windows.Forms.Timer(this.components);
        this.statusLabel = new System.Windows.Forms.Label();
        this.okButton = new Nevron.UI.WinForm.Controls.NButton();
        this.SuspendLayout();
        // 
        // timer1
        // 
        this.timer1.Interval = 1000;
        this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
        // 
        // statusLabel
        // 
        this.statusLabel.AutoSize = true;
        this.statusLabel.Location = new System.Drawing.Point(53, 43);
        this.statusLabel.Name = "l_ExecSet";
        this.statusLabel.Size = new System.Drawing.Size(53, 12);
        this.statusLabel.TabIndex = 11;
        this.statusLabel.Text = "label13";
        // 
        // okButton
        // 
        this.okButton.Location = new System.Drawing.Point(176, 85);
        this.okButton.Name = "b_Confirm";
        this.okButton.Size = new System.Drawing.Size(75, 23);
        this.okButton.TabIndex = 12;
        this.okButton.Text = "확 인";
        this.okButton.UseVisualStyleBackColor = false;
        this.okButton.Click += new System.EventHandler(this.b_Confirm_Click);
        // 
        // ConfirmationDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(399, 135);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.statusLabel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "AlertResult";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "label13";
        this.Load += new System.EventHandler(this.AlertResult_Load);
        this.ResumeLayout(false);
        this.PerformLayout();

	}
	#endregion
}
