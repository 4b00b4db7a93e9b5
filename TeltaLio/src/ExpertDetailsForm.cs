using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Nevron.UI;
using Nevron.UI.WinForm.Controls;
using Nevron.GraphicsCore;
using System.IO;
using System.Reflection;
using TradeScriptLib;

/// <summary>
/// Dialog for entering an expert advisor's name, description, signal message, buy and sell scripts
/// and public flag, and for saving the result.
/// </summary>
public sealed class ExpertDetailsForm : NForm 
{
	private System.Collections.Generic.List<M4.ExpertAdvisor> _ExpertAdvisors;

    Nevron.UI.WinForm.Controls.NButton OKButton;
    Nevron.UI.WinForm.Controls.NLineControl nLineControl2;
    Nevron.UI.WinForm.Controls.NButton CancelButton;
    Nevron.UI.WinForm.Controls.NGroupBoxEx nGroupBoxEx1;
    Nevron.UI.WinForm.Controls.NEntryContainer nEntryContainer1;
    Nevron.UI.WinForm.Controls.NTextBox BuyScriptTextBox;
    Nevron.UI.WinForm.Controls.NEntryContainer nEntryContainer2;
    Nevron.UI.WinForm.Controls.NTextBox SellScriptTextBox;
    Nevron.UI.WinForm.Controls.NEntryContainer entryContainer3;
    Nevron.UI.WinForm.Controls.NTextBox NameBox;
    Nevron.UI.WinForm.Controls.NGroupBoxEx nGroupBoxEx2;
    Nevron.UI.WinForm.Controls.NEntryContainer nEntryContainer4;
    Nevron.UI.WinForm.Controls.NTextBox MessageTextBox;
    Nevron.UI.WinForm.Controls.NEntryContainer nEntryContainer3;
    Nevron.UI.WinForm.Controls.NTextBox DescriptionTextBox;
    PictureBox pictureBox2;
    PictureBox pictureBox4;
    PictureBox pictureBox5;
    PictureBox pictureBox3;
    Nevron.UI.WinForm.Controls.NRichTextLabel HelpMessage;
    Nevron.UI.WinForm.Controls.NCheckBox isPublicChk;
    Nevron.UI.WinForm.Controls.NButton Preview;
    private ImageList imageList1;
    private Nevron.UI.WinForm.Controls.NPopup popup1 = new Nevron.UI.WinForm.Controls.NPopup();
    private System.ComponentModel.IContainer components = null;

    public ExpertDetailsForm()
	{
		InitializeComponent();
	}
    public ExpertDetailsForm(System.Collections.Generic.List<M4.ExpertAdvisor> exps)
    {
        InitializeComponent();
        _ExpertAdvisors = exps;
    }

    /// <summary>
    /// Pre-fills the fields from exp, so exp must not be null here.
    /// </summary>
    public ExpertDetailsForm(System.Collections.Generic.List<M4.ExpertAdvisor> exps, M4.ExpertAdvisor exp)
    {
        InitializeComponent();
        _ExpertAdvisors = exps;
        SetupExpert(exp);
    }

    void pictureBox2_MouseEnter(object sender, EventArgs e)
    {
        ShowPopupHelpMessage("The description of the expert adisor or auto-trading script.", "Enter a description that describes your expert advisor or auto-trading script in subtle details.");
    }
    void pictureBox3_MouseEnter(object sender, EventArgs e)
    {
        ShowPopupHelpMessage("The text message(s) to display on BUY and SELL signals.", "Enter a nice and readable text message that shortly describes the expert advisor or auto-trading script." +
                                                                                    "<br>More than one signal can be displayed on a single message by separating signals by a comma.<font size=2" + ">" + "</font>" + "" +
                                                                                    "<br><b>e.g.</b>  EMA 5 cross above EMA 10 and EMA 5 is below EMA 10, SELL" +
                                                                                    "<br>Hover over another textbox to close this popup.");
    }

    void pictureBox4_MouseEnter(object sender, EventArgs e)
    {
        ShowPopupHelpMessage("The scipting language for your expert advisor or auto-trading script.", "Enter a nice and readable text message that shortly describes the expert advisor or auto-trading script." +
                                                                                    "<br>More than one signal can be displayed on a single message by separating signals by a comma." );
    }
    void pictureBox5_MouseEnter(object sender, EventArgs e)
    {
        ShowPopupHelpMessage("This property allows you to share your expert advisor or auto-trading script to all EasyMT Pro users.", "Check the check box to enable this property." +
                                                                                                                        "<br>Un-Check the check box to disable this property.");
    }

    /// <summary>
    /// Builds a help popup near the cursor. The name is shown at size 9 on its own line, with the
    /// description below it.
    /// </summary>
    void ShowPopupHelpMessage(string name, string desc)
    {
        HelpMessage.Text = "<size=9>" + name + "</size><br>";
        HelpMessage.Item.TextMargins = new NPadding(7, 7, 7, 7);
        HelpMessage.Text += desc;
        HelpMessage.Item.Image = ImageResources.HelpImage();
        HelpMessage.Item.ImageSize = new Nevron.GraphicsCore.NSize(57, 49);
        HelpMessage.SizeToContent = true;
        HelpMessage.Visible = true;
        // This relies on SizeToContent having resized the label first. The popup is then 8 px
        // larger in each direction, so a 202x30 label gives a 210x38 popup.
        popup1.Size = new Nevron.GraphicsCore.NSize(HelpMessage.Size.Width + 8, HelpMessage.Size.Height + 8); ;
        // A new placement control is made on each call. Only its Top and Left are used, 10 px
        // right of and below the cursor.
        popup1.PlacementTarget = new Nevron.UI.WinForm.NControl();
        popup1.PlacementTarget.Top = Cursor.Position.Y + 10; ;
        popup1.PlacementTarget.Left = Cursor.Position.X + 10;
        popup1.HostedControl = HelpMessage;
        popup1.BorderStyle = Nevron.UI.WinForm.Controls.PopupBorderStyle.Flat;

        popup1.Display();
    }
    private void OKButton_Click(object sender, EventArgs e)
    {
        Validate v;
        // Every field needs at least 3 characters. This check runs before the name and script
        // checks.
        bool cond = (NameBox.Text.Length >= 3 && DescriptionTextBox.Text.Length >= 3 && MessageTextBox.Text.Length >= 3 && BuyScriptTextBox.Text.Length >= 3 && SellScriptTextBox.Text.Length >= 3);
        if (!cond)
        {
            MessageBox.Show("Please fill all required fields, some of the required fields are empty or contain illegal characters. Please fill the empty fields with atleast 3 and maximum of 200 charcters.", "Inputs are invalid", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // None keeps the dialog open so the user can correct the input.
            this.DialogResult = System.Windows.Forms.DialogResult.None;
        }
        else
        {
            // The name may not contain <, > , # or &.
            cond = (!NameBox.Text.Contains("<")) && (!NameBox.Text.Contains(">")) && (!NameBox.Text.Contains("#")) && (!NameBox.Text.Contains("&"));
            if (!cond)
            {
                MessageBox.Show("Please fill all required fields, some of the required fields contain illegal characters. Please do not use <, >, #, and & in your expert advisor name.", "Inputs are invalid", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
            else
            {
                // Each script gets its own ValidateClass. A non-empty ScriptHelp means the script
                // was rejected, and the sell script is checked only after the buy script passes.
                v = new ValidateClass();
                v.License = "YOUR-TRADESCRIPT-LICENSE-KEY";
                v.Validate(BuyScriptTextBox.Text);
                if (v.ScriptHelp != string.Empty)
                {
                    MessageBox.Show(v.ScriptHelp, "Buy Script Truncated", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.DialogResult = System.Windows.Forms.DialogResult.None;
                }
                else
                {
                    v = new ValidateClass();
                    v.License = "YOUR-TRADESCRIPT-LICENSE-KEY";
                    v.Validate(SellScriptTextBox.Text);
                    if (v.ScriptHelp != string.Empty)
                    {
                        MessageBox.Show(v.ScriptHelp, "Sell Script Truncated", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.DialogResult = System.Windows.Forms.DialogResult.None;
                    }
                    else
                    {
                        M4.ExpertAdvisor exp = null;
                        try
                        {
                            // The constructor can reject over-long text with TextLimitException.
                            // Returning then leaves DialogResult unchanged rather than OK.
                            exp = new M4.ExpertAdvisor(NameBox.Text, DescriptionTextBox.Text, BuyScriptTextBox.Text, SellScriptTextBox.Text, MessageTextBox.Text, TradingSession.ZuruckspielDaten, isPublicChk.Checked);
                        }
                        catch (TextLimitException exe)
                        {
                            MessageBox.Show(exe.Message, "Expert Advisor ", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                        exp.IsPublic = isPublicChk.Checked;
                        AdvisorStore eb = new AdvisorStore();
                        try
                        {
                            // If the save fails with InstallException, the user sees the message
                            // and the dialog is not closed with OK.
                            eb.SaveEXRecord(exp);
                        }
                        catch (InstallException exe)
                        {
                            MessageBox.Show(exe.Message, "Expert Advisor ", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                        // Lets pending window messages, such as repaints, run before the modal
                        // message box blocks.
                        System.Windows.Forms.Application.DoEvents();
                        MessageBox.Show("Expert Advisor " + exp.Name + " has been successfully saved to the expert advisors list.", "Expert Advisor Saved", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // This is the only path that sets OK, reached after every check and the
                        // save have succeeded.
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                }
            }
        }
    }
    void SetupExpert(M4.ExpertAdvisor exp)
    {
        NameBox.Text = exp.Name;
        DescriptionTextBox.Text = exp.Description;
        MessageTextBox.Text = exp.Message;
        BuyScriptTextBox.Text = exp.BuyScript; 
        SellScriptTextBox.Text = exp.SellScript;
        isPublicChk.Checked = exp.IsPublic;
    }
    private void Preview_Click(object sender, EventArgs e)
    {
        // A throwaway advisor that holds only the message. It renders the buy-side signal text the
        // way a real notification would.
        M4.ExpertAdvisor exp = new M4.ExpertAdvisor();
        exp.Message = MessageTextBox.Text;
        ShowNotification(NameBox.Text, exp.GetSignalMessage(M4.ExpertAdvisor.OrderSide.Buy));
        // A failure to play the sound is ignored so the preview still appears.
        try
        {
            ShellLauncher.PlaySound(System.Windows.Forms.Application.StartupPath + "\\crosshairs-icon.ico", 0, 131073);
        }
        catch (Exception)
        {
            //ignore
        }
    }

    /// <summary>
    /// Builds and shows a new notification popup on each call, titled with name at size 13.
    /// </summary>
    internal void ShowNotification(string name, string message)
    {
        Nevron.UI.WinForm.Controls.NPopupNotify popupNotify1 = new Nevron.UI.WinForm.Controls.NPopupNotify();
        NUIItemImageSet closeButtonImageSet1;
        Nevron.UI.WinForm.Controls.PopupAnimation popupAnimation1;
        System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
        Stream myStream;

        string[] resNames = myAssembly.GetManifestResourceNames();
        myStream = this.GetType().Assembly.GetManifestResourceStream("QUALATOTrader.Resources.popup.png");
        // Without the embedded picture, no Shape is set and the popup keeps its default outline.
        if (myStream != null)
        {
            // the popup's picture, when the program carries it
            Bitmap bmp1 = new Bitmap(myStream);
            myStream.Close();
            popupNotify1.Shape = bmp1;
        }
        popupNotify1.PredefinedStyle = Nevron.UI.WinForm.Controls.PredefinedPopupStyle.Custom;
        // Magenta pixels in the shape bitmap are treated as transparent.
        popupNotify1.ShapeTransparentColor = Color.Magenta;
        popupNotify1.Caption.ButtonSize = new Nevron.GraphicsCore.NSize(17, 17);
        popupNotify1.Caption.ButtonsMargins = new NPadding (347, 2, 18, 363);
        // The caption strip is 366x20 and is also the drag area. Content starts at y=24, just
        // below it.
        popupNotify1.CaptionBounds = new System.Drawing.Rectangle(0, 0, 366, 20);
        popupNotify1.MoveableBounds = new System.Drawing.Rectangle(0, 0, 366, 20);
        popupNotify1.ContentBounds = new System.Drawing.Rectangle(5, 24, 361, 150);
        NImageAndTextItem content1 = popupNotify1.Content;
        content1.Text = "<size=13>" + name + "</size><br><br>" + message;
        closeButtonImageSet1 = popupNotify1.CloseButtonImageSet;
        // Indexes 0 to 2 are the normal, hot and pressed close images named in
        // InitializeComponent, so imageList1 must hold at least three images.
        closeButtonImageSet1.NormalImage = this.imageList1.Images[0];
        closeButtonImageSet1.HotImage = this.imageList1.Images[1];
        closeButtonImageSet1.PressedImage = this.imageList1.Images[2];
        popupAnimation1 = Nevron.UI.WinForm.Controls.PopupAnimation.None;
        // The animation flags combine, so the popup fades and slides together.
        popupAnimation1 = popupAnimation1 | Nevron.UI.WinForm.Controls.PopupAnimation.FadeOpacity;
        popupAnimation1 = popupAnimation1 | Nevron.UI.WinForm.Controls.PopupAnimation.Slide;
        popupNotify1.AutoHide = false;
        popupNotify1.VisibleSpan = 120000;
        popupNotify1.Opacity = 255;
        popupNotify1.Animation = popupAnimation1;
        popupNotify1.AnimationDirection = Nevron.UI.WinForm.Controls.PopupAnimationDirection.BottomToTop;
        popupNotify1.VisibleOnMouseOver = true;
        popupNotify1.FullOpacityOnMouseOver = true;
        // 20 steps at 10 ms each gives about 200 ms of animation.
        popupNotify1.AnimationInterval = 10;
        popupNotify1.AnimationSteps = 20;
        // Copies the application-wide palette so the popup matches the rest of the UI.
        popupNotify1.Palette.Copy(Nevron.UI.WinForm.Controls.NUIManager.Palette);
        popupNotify1.Show();
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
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
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpertDetailsForm));
        this.OKButton = new Nevron.UI.WinForm.Controls.NButton();
        this.nLineControl2 = new Nevron.UI.WinForm.Controls.NLineControl();
        this.CancelButton = new Nevron.UI.WinForm.Controls.NButton();
        this.nGroupBoxEx1 = new Nevron.UI.WinForm.Controls.NGroupBoxEx();
        this.pictureBox4 = new System.Windows.Forms.PictureBox();
        this.pictureBox5 = new System.Windows.Forms.PictureBox();
        this.nEntryContainer1 = new Nevron.UI.WinForm.Controls.NEntryContainer();
        this.BuyScriptTextBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.nEntryContainer2 = new Nevron.UI.WinForm.Controls.NEntryContainer();
        this.SellScriptTextBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.nGroupBoxEx2 = new Nevron.UI.WinForm.Controls.NGroupBoxEx();
        this.pictureBox2 = new System.Windows.Forms.PictureBox();
        this.pictureBox3 = new System.Windows.Forms.PictureBox();
        this.nEntryContainer4 = new Nevron.UI.WinForm.Controls.NEntryContainer();
        this.MessageTextBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.entryContainer3 = new Nevron.UI.WinForm.Controls.NEntryContainer();
        this.NameBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.nEntryContainer3 = new Nevron.UI.WinForm.Controls.NEntryContainer();
        this.DescriptionTextBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.HelpMessage = new Nevron.UI.WinForm.Controls.NRichTextLabel();
        this.isPublicChk = new Nevron.UI.WinForm.Controls.NCheckBox();
        this.Preview = new Nevron.UI.WinForm.Controls.NButton();
        this.imageList1 = new System.Windows.Forms.ImageList(this.components);
        ((System.ComponentModel.ISupportInitialize)(this.nGroupBoxEx1)).BeginInit();
        ((System.Windows.Forms.Control)(this.nGroupBoxEx1)).SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.nEntryContainer1)).BeginInit();
        ((System.Windows.Forms.Control)(this.nEntryContainer1)).SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.nEntryContainer2)).BeginInit();
        ((System.Windows.Forms.Control)(this.nEntryContainer2)).SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.nGroupBoxEx2)).BeginInit();
        ((System.Windows.Forms.Control)(this.nGroupBoxEx2)).SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.nEntryContainer4)).BeginInit();
        ((System.Windows.Forms.Control)(this.nEntryContainer4)).SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.entryContainer3)).BeginInit();
        ((System.Windows.Forms.Control)(this.entryContainer3)).SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.nEntryContainer3)).BeginInit();
        ((System.Windows.Forms.Control)(this.nEntryContainer3)).SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.HelpMessage)).BeginInit();
        this.SuspendLayout();
        // 
        // OKButton
        // 
        this.OKButton.Location = new System.Drawing.Point(336, 528);
        this.OKButton.Name = "OKButton";
        this.OKButton.Size = new System.Drawing.Size(75, 23);
        this.OKButton.TabIndex = 7;
        this.OKButton.Text = "&Save";
        ((System.Windows.Forms.ButtonBase)(this.OKButton)).UseVisualStyleBackColor = false;
        ((System.Windows.Forms.Control)(this.OKButton)).Click += new System.EventHandler(OKButton_Click);
        // 
        // nLineControl2
        // 
        this.nLineControl2.Location = new System.Drawing.Point(12, 513);
        this.nLineControl2.Name = "nLineControl2";
        this.nLineControl2.Size = new System.Drawing.Size(487, 2);
        ((System.Windows.Forms.Control)(this.nLineControl2)).Text = "nLineControl2";
        // 
        // CancelButton
        // 
        ((System.Windows.Forms.Button)(this.CancelButton)).DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.CancelButton.Location = new System.Drawing.Point(424, 528);
        this.CancelButton.Name = "CancelButton";
        this.CancelButton.Size = new System.Drawing.Size(75, 23);
        this.CancelButton.TabIndex = 8;
        this.CancelButton.Text = "&Cancel";
        ((System.Windows.Forms.ButtonBase)(this.CancelButton)).UseVisualStyleBackColor = false;
        // 
        // nGroupBoxEx1
        // 
        this.nGroupBoxEx1.BackColor = System.Drawing.Color.Transparent;
        this.nGroupBoxEx1.Controls.Add(this.pictureBox4);
        this.nGroupBoxEx1.Controls.Add(this.pictureBox5);
        ((System.Windows.Forms.Control)(this.nGroupBoxEx1)).Controls.Add((System.Windows.Forms.Control)this.nEntryContainer1);
        ((System.Windows.Forms.Control)(this.nGroupBoxEx1)).Controls.Add((System.Windows.Forms.Control)this.nEntryContainer2);
        this.nGroupBoxEx1.Font = new System.Drawing.Font("MS Reference Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0xcc)));
        this.nGroupBoxEx1.HeaderItem.ImageTextSpacing = 2;
        ((Nevron.UI.NUIElement)(this.nGroupBoxEx1.HeaderItem)).Padding = new NPadding(1, 1, 1, 1);
        this.nGroupBoxEx1.HeaderItem.Text = "Details";
        ((Nevron.UI.WinForm.Controls.NRenderInfo)(this.nGroupBoxEx1.HeaderShadowInfo)).Draw = false;
        this.nGroupBoxEx1.HeaderStrokeInfo.Rounding = 5;
        this.nGroupBoxEx1.Location = new System.Drawing.Point(12, 263);
        this.nGroupBoxEx1.Name = "nGroupBoxEx1";
        ((Nevron.UI.WinForm.Controls.NRenderInfo)(this.nGroupBoxEx1.ShadowInfo)).Draw = false;
        this.nGroupBoxEx1.Size = new System.Drawing.Size(487, 233);
        ((Nevron.UI.WinForm.Controls.NDecorator)(this.nGroupBoxEx1)).StrokeInfo.Rounding = 5;
        this.nGroupBoxEx1.TabIndex = 11;
        // 
        // pictureBox4
        // 
        this.pictureBox4.Image = ImageResources.HelpIcon();
        this.pictureBox4.Location = new System.Drawing.Point(51, 76);
        this.pictureBox4.Name = "pictureBox4";
        this.pictureBox4.Size = new System.Drawing.Size(24, 24);
        this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.pictureBox4.TabIndex = 14;
        this.pictureBox4.TabStop = false;
        this.pictureBox4.MouseEnter += new System.EventHandler(pictureBox4_MouseEnter);
        // 
        // pictureBox5
        // 
        this.pictureBox5.Image = ImageResources.HelpIcon();
        this.pictureBox5.Location = new System.Drawing.Point(51, 167);
        this.pictureBox5.Name = "pictureBox5";
        this.pictureBox5.Size = new System.Drawing.Size(24, 24);
        this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.pictureBox5.TabIndex = 13;
        this.pictureBox5.TabStop = false;
        this.pictureBox5.MouseEnter += new System.EventHandler(pictureBox5_MouseEnter);
        // 
        // nEntryContainer1
        // 
        ((Nevron.UI.WinForm.Controls.NDecoratorBase)(this.nEntryContainer1)).ClientPadding = new NPadding(1, 1, 1, 1);
        this.nEntryContainer1.EntryControl = (System.Windows.Forms.Control)this.BuyScriptTextBox;
        ((Nevron.UI.NImageAndTextItem)(this.nEntryContainer1.Item)).ContentAlign = System.Drawing.ContentAlignment.TopLeft;
        this.nEntryContainer1.LabelSize = new System.Drawing.Size(70, 0);
        this.nEntryContainer1.Location = new System.Drawing.Point(24, 44);
        this.nEntryContainer1.Name = "nEntryContainer1";
        ((System.Windows.Forms.Control)(this.nEntryContainer1)).Size = new System.Drawing.Size(442, 85);
        ((Nevron.UI.WinForm.Controls.NDecorator)(this.nEntryContainer1)).StrokeInfo.Rounding = 5;
        this.nEntryContainer1.TabIndex = 5;
        ((System.Windows.Forms.Control)(this.nEntryContainer1)).Text = "Buy Script:";
        // 
        // BuyScriptTextBox
        // 
        this.BuyScriptTextBox.Border.Style = Nevron.UI.BorderStyle3D.Flat;
        ((System.Windows.Forms.Control)(this.BuyScriptTextBox)).Location = new System.Drawing.Point(83, 7);
        this.BuyScriptTextBox.Multiline = true;
        this.BuyScriptTextBox.Name = "BuyScriptTextBox";
        this.BuyScriptTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        ((System.Windows.Forms.Control)(this.BuyScriptTextBox)).Size = new System.Drawing.Size(347, 66);
        ((System.Windows.Forms.Control)(this.BuyScriptTextBox)).TabIndex = 3;
        // 
        // nEntryContainer2
        // 
        ((Nevron.UI.WinForm.Controls.NDecoratorBase)(this.nEntryContainer2)).ClientPadding = new NPadding(1, 1, 1, 1);
        this.nEntryContainer2.EntryControl = (System.Windows.Forms.Control)this.SellScriptTextBox;
        ((Nevron.UI.NImageAndTextItem)(this.nEntryContainer2.Item)).ContentAlign = System.Drawing.ContentAlignment.TopLeft;
        this.nEntryContainer2.LabelSize = new System.Drawing.Size(70, 0);
        this.nEntryContainer2.Location = new System.Drawing.Point(24, 135);
        this.nEntryContainer2.Name = "nEntryContainer2";
        ((System.Windows.Forms.Control)(this.nEntryContainer2)).Size = new System.Drawing.Size(442, 85);
        ((Nevron.UI.WinForm.Controls.NDecorator)(this.nEntryContainer2)).StrokeInfo.Rounding = 5;
        this.nEntryContainer2.TabIndex = 6;
        ((System.Windows.Forms.Control)(this.nEntryContainer2)).Text = "Sell Script:";
        // 
        // SellScriptTextBox
        // 
        this.SellScriptTextBox.Border.Style = Nevron.UI.BorderStyle3D.Flat;
        ((System.Windows.Forms.Control)(this.SellScriptTextBox)).Location = new System.Drawing.Point(83, 7);
        this.SellScriptTextBox.Multiline = true;
        this.SellScriptTextBox.Name = "SellScriptTextBox";
        this.SellScriptTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        ((System.Windows.Forms.Control)(this.SellScriptTextBox)).Size = new System.Drawing.Size(347, 66);
        ((System.Windows.Forms.Control)(this.SellScriptTextBox)).TabIndex = 4;
        // 
        // nGroupBoxEx2
        // 
        this.nGroupBoxEx2.BackColor = System.Drawing.Color.Transparent;
        this.nGroupBoxEx2.Controls.Add(this.pictureBox2);
        this.nGroupBoxEx2.Controls.Add(this.pictureBox3);
        ((System.Windows.Forms.Control)(this.nGroupBoxEx2)).Controls.Add((System.Windows.Forms.Control)this.nEntryContainer4);
        ((System.Windows.Forms.Control)(this.nGroupBoxEx2)).Controls.Add((System.Windows.Forms.Control)this.entryContainer3);
        ((System.Windows.Forms.Control)(this.nGroupBoxEx2)).Controls.Add((System.Windows.Forms.Control)this.nEntryContainer3);
        this.nGroupBoxEx2.Font = new System.Drawing.Font("MS Reference Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0xcc)));
        this.nGroupBoxEx2.HeaderItem.ImageTextSpacing = 2;
        ((Nevron.UI.NUIElement)(this.nGroupBoxEx2.HeaderItem)).Padding = new NPadding(1, 1, 1, 1);
        this.nGroupBoxEx2.HeaderItem.Text = "Inputs";
        ((Nevron.UI.WinForm.Controls.NRenderInfo)(this.nGroupBoxEx2.HeaderShadowInfo)).Draw = false;
        this.nGroupBoxEx2.HeaderStrokeInfo.Rounding = 5;
        this.nGroupBoxEx2.Location = new System.Drawing.Point(12, 13);
        this.nGroupBoxEx2.Name = "nGroupBoxEx2";
        ((Nevron.UI.WinForm.Controls.NRenderInfo)(this.nGroupBoxEx2.ShadowInfo)).Draw = false;
        this.nGroupBoxEx2.Size = new System.Drawing.Size(487, 240);
        ((Nevron.UI.WinForm.Controls.NDecorator)(this.nGroupBoxEx2)).StrokeInfo.Rounding = 5;
        this.nGroupBoxEx2.TabIndex = 10;
        // 
        // pictureBox2
        // 
        this.pictureBox2.Image = ImageResources.HelpIcon();
        this.pictureBox2.Location = new System.Drawing.Point(51, 105);
        this.pictureBox2.Name = "pictureBox2";
        this.pictureBox2.Size = new System.Drawing.Size(24, 24);
        this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.pictureBox2.TabIndex = 16;
        this.pictureBox2.TabStop = false;
        this.pictureBox2.MouseEnter += new System.EventHandler(pictureBox2_MouseEnter);
        // 
        // pictureBox3
        // 
        this.pictureBox3.Image = ImageResources.HelpIcon();
        this.pictureBox3.Location = new System.Drawing.Point(51, 183);
        this.pictureBox3.Name = "pictureBox3";
        this.pictureBox3.Size = new System.Drawing.Size(24, 24);
        this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.pictureBox3.TabIndex = 15;
        this.pictureBox3.TabStop = false;
        this.pictureBox3.MouseEnter += new System.EventHandler(pictureBox3_MouseEnter);
        // 
        // nEntryContainer4
        // 
        ((Nevron.UI.WinForm.Controls.NDecoratorBase)(this.nEntryContainer4)).ClientPadding = new NPadding(1, 1, 1, 1);
        this.nEntryContainer4.EntryControl = (System.Windows.Forms.Control)this.MessageTextBox;
        ((Nevron.UI.NImageAndTextItem)(this.nEntryContainer4.Item)).ContentAlign = System.Drawing.ContentAlignment.TopLeft;
        this.nEntryContainer4.LabelSize = new System.Drawing.Size(70, 0);
        this.nEntryContainer4.Location = new System.Drawing.Point(24, 156);
        this.nEntryContainer4.Name = "nEntryContainer4";
        ((System.Windows.Forms.Control)(this.nEntryContainer4)).Size = new System.Drawing.Size(442, 72);
        ((Nevron.UI.WinForm.Controls.NDecorator)(this.nEntryContainer4)).StrokeInfo.Rounding = 5;
        this.nEntryContainer4.TabIndex = 6;
        ((System.Windows.Forms.Control)(this.nEntryContainer4)).Text = "Message:";
        // 
        // MessageTextBox
        // 
        this.MessageTextBox.Border.Style = Nevron.UI.BorderStyle3D.Flat;
        ((System.Windows.Forms.Control)(this.MessageTextBox)).Location = new System.Drawing.Point(83, 7);
        ((System.Windows.Forms.TextBoxBase)(this.MessageTextBox)).MaxLength = 1000;
        this.MessageTextBox.Multiline = true;
        this.MessageTextBox.Name = "MessageTextBox";
        this.MessageTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        ((System.Windows.Forms.Control)(this.MessageTextBox)).Size = new System.Drawing.Size(347, 53);
        ((System.Windows.Forms.Control)(this.MessageTextBox)).TabIndex = 2;
        // 
        // entryContainer3
        // 
        ((Nevron.UI.WinForm.Controls.NDecoratorBase)(this.entryContainer3)).ClientPadding = new NPadding(1, 1, 1, 1);
        this.entryContainer3.EntryControl = (System.Windows.Forms.Control)this.NameBox;
        this.entryContainer3.LabelSize = new System.Drawing.Size(70, 0);
        this.entryContainer3.Location = new System.Drawing.Point(24, 40);
        this.entryContainer3.Name = "entryContainer3";
        ((System.Windows.Forms.Control)(this.entryContainer3)).Size = new System.Drawing.Size(442, 32);
        ((Nevron.UI.WinForm.Controls.NDecorator)(this.entryContainer3)).StrokeInfo.Rounding = 5;
        this.entryContainer3.TabIndex = 2;
        ((System.Windows.Forms.Control)(this.entryContainer3)).Text = "Name:";
        // 
        // NameBox
        // 
        this.NameBox.Border.Style = Nevron.UI.BorderStyle3D.Flat;
        ((System.Windows.Forms.Control)(this.NameBox)).Location = new System.Drawing.Point(83, 7);
        ((System.Windows.Forms.TextBoxBase)(this.NameBox)).MaxLength = 200;
        this.NameBox.Name = "NameBox";
        ((System.Windows.Forms.Control)(this.NameBox)).Size = new System.Drawing.Size(347, 15);
        ((System.Windows.Forms.Control)(this.NameBox)).TabIndex = 0;
        // 
        // nEntryContainer3
        // 
        ((Nevron.UI.WinForm.Controls.NDecoratorBase)(this.nEntryContainer3)).ClientPadding = new NPadding(1, 1, 1, 1);
        this.nEntryContainer3.EntryControl = (System.Windows.Forms.Control)this.DescriptionTextBox;
        ((Nevron.UI.NImageAndTextItem)(this.nEntryContainer3.Item)).ContentAlign = System.Drawing.ContentAlignment.TopLeft;
        this.nEntryContainer3.LabelSize = new System.Drawing.Size(70, 0);
        this.nEntryContainer3.Location = new System.Drawing.Point(24, 78);
        this.nEntryContainer3.Name = "nEntryContainer3";
        ((System.Windows.Forms.Control)(this.nEntryContainer3)).Size = new System.Drawing.Size(442, 72);
        ((Nevron.UI.WinForm.Controls.NDecorator)(this.nEntryContainer3)).StrokeInfo.Rounding = 5;
        this.nEntryContainer3.TabIndex = 5;
        ((System.Windows.Forms.Control)(this.nEntryContainer3)).Text = "Description:";
        // 
        // DescriptionTextBox
        // 
        this.DescriptionTextBox.Border.Style = Nevron.UI.BorderStyle3D.Flat;
        ((System.Windows.Forms.Control)(this.DescriptionTextBox)).Location = new System.Drawing.Point(83, 7);
        ((System.Windows.Forms.TextBoxBase)(this.DescriptionTextBox)).MaxLength = 1000;
        this.DescriptionTextBox.Multiline = true;
        this.DescriptionTextBox.Name = "DescriptionTextBox";
        this.DescriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        ((System.Windows.Forms.Control)(this.DescriptionTextBox)).Size = new System.Drawing.Size(347, 53);
        ((System.Windows.Forms.Control)(this.DescriptionTextBox)).TabIndex = 1;
        // 
        // HelpMessage
        // 
        ((System.Windows.Forms.Control)(this.HelpMessage)).BackColor = System.Drawing.Color.White;
        ((Nevron.UI.WinForm.Controls.NDecorator)(this.HelpMessage)).FillInfo.Color = System.Drawing.Color.White;
        ((Nevron.UI.WinForm.Controls.NDecorator)(this.HelpMessage)).FillInfo.FillStyle = Nevron.UI.WinForm.Controls.FillStyle.Flat;
        ((Nevron.UI.WinForm.Controls.NDecorator)(this.HelpMessage)).FillInfo.Gradient2 = System.Drawing.Color.White;
        this.HelpMessage.Location = new System.Drawing.Point(141, 489);
        this.HelpMessage.Name = "HelpMessage";
        ((Nevron.UI.WinForm.Controls.NRenderInfo)(this.HelpMessage.ShadowInfo)).Draw = false;
        ((Nevron.UI.WinForm.Controls.NRenderInfo)(this.HelpMessage.ShadowInfo)).SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
        this.HelpMessage.ShadowInfo.Style = Nevron.UI.WinForm.Controls.ShadowStyle.CurveCorners;
        ((System.Windows.Forms.Control)(this.HelpMessage)).Size = new System.Drawing.Size(202, 30);
        ((Nevron.UI.WinForm.Controls.NDecorator)(this.HelpMessage)).StrokeInfo.Color = System.Drawing.Color.White;
        this.HelpMessage.TabIndex = 17;
        this.HelpMessage.TabStop = false;
        ((System.Windows.Forms.Control)(this.HelpMessage)).Visible = false;
        // 
        // isPublicChk
        // 
        this.isPublicChk.AutoSize = true;
        this.isPublicChk.ButtonProperties.BorderOffset = 2;
        this.isPublicChk.Location = new System.Drawing.Point(23, 530);
        this.isPublicChk.Name = "isPublicChk";
        ((System.Windows.Forms.Control)(this.isPublicChk)).Size = new System.Drawing.Size(85, 17);
        ((System.Windows.Forms.Control)(this.isPublicChk)).TabIndex = 5;
        ((System.Windows.Forms.Control)(this.isPublicChk)).Text = "Public Advisor";
        // 
        // Preview
        // 
        this.Preview.Location = new System.Drawing.Point(191, 528);
        this.Preview.Name = "Preview";
        this.Preview.Size = new System.Drawing.Size(75, 23);
        this.Preview.TabIndex = 6;
        this.Preview.Text = "&Notification Sample";
        ((System.Windows.Forms.ButtonBase)(this.Preview)).UseVisualStyleBackColor = false;
        ((System.Windows.Forms.Control)(this.Preview)).Click += new System.EventHandler(Preview_Click);
        // 
        // imageList1
        // 
        this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
        this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
        this.imageList1.Images.SetKeyName(0, "button-close-normal.png");
        this.imageList1.Images.SetKeyName(1, "Button-Close-Hot.png");
        this.imageList1.Images.SetKeyName(2, "Button-Close-Pressed.png");
        // 
        // ExpertDetailsForm
        // 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        base.CancelButton = this.CancelButton;
        this.ClientSize = new System.Drawing.Size(511, 571);
        this.Controls.Add(this.Preview);
        this.Controls.Add(this.isPublicChk);
        this.Controls.Add(this.HelpMessage);
        this.Controls.Add(this.nGroupBoxEx1);
        this.Controls.Add(this.nGroupBoxEx2);
        this.Controls.Add(this.OKButton);
        this.Controls.Add(this.nLineControl2);
        this.Controls.Add(this.CancelButton);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MinimizeBox = false;
		this.Name = "SaveFormulaForm";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Save Expert Advisor";
        ((System.ComponentModel.ISupportInitialize)(this.nGroupBoxEx1)).EndInit();
        ((System.Windows.Forms.Control)(this.nGroupBoxEx1)).ResumeLayout(false);
        ((System.Windows.Forms.Control)(this.nGroupBoxEx1)).PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.nEntryContainer1)).EndInit();
        ((System.Windows.Forms.Control)(this.nEntryContainer1)).ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.nEntryContainer2)).EndInit();
        ((System.Windows.Forms.Control)(this.nEntryContainer2)).ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.nGroupBoxEx2)).EndInit();
        ((System.Windows.Forms.Control)(this.nGroupBoxEx2)).ResumeLayout(false);
        ((System.Windows.Forms.Control)(this.nGroupBoxEx2)).PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.nEntryContainer4)).EndInit();
        ((System.Windows.Forms.Control)(this.nEntryContainer4)).ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.entryContainer3)).EndInit();
        ((System.Windows.Forms.Control)(this.entryContainer3)).ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.nEntryContainer3)).EndInit();
        ((System.Windows.Forms.Control)(this.nEntryContainer3)).ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.HelpMessage)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion

}
