/*
 * Shows one instrument's live quote as a fixed-size tile: a symbol caption over two coloured
 * panels, each holding a price split into a small whole part and a large two-digit tail, a volume
 * line and a direction arrow. Either constructor builds the controls, moves the price labels onto
 * their panel so the panel image shows through, and starts both panels on the neutral image.
 * SetAskQuote and SetBidQuote then take each new price, compare it with the stored previous one,
 * and recolour the digits, arrow and panel image by whether it rose, fell or stayed the same.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

public sealed class QuoteTile : UserControl
{
    internal PictureBox BidArrow;
    internal Label BidVolume;
    internal Label BidFraction;
    internal PictureBox BidPanel;
    internal Label BidWhole;
    internal ImageList ArrowImages;
    internal Label AskVolume;
    internal PictureBox AskArrow;
    internal Label AskFraction;
    internal PictureBox AskPanel;
    internal ImageList StatusImages;
    internal System.Windows.Forms.Label AskWhole;
    internal System.Windows.Forms.Label AskFooter;
    internal System.Windows.Forms.Label AskHeader;
    internal System.Windows.Forms.Label AskBackdrop;
    internal System.Windows.Forms.Label BidFooter;
    internal System.Windows.Forms.Label BidHeader;
    internal System.Windows.Forms.Label BidBackdrop;
    internal System.Windows.Forms.Label SymbolLabel;

    /// <summary>
    /// Last price shown on each side after rounding to 4 decimals. Zero until the first SetBidQuote
    /// or SetAskQuote call, and a zero or negative value means there is no previous price to
    /// compare with.
    /// </summary>
    private double lastBidPrice;
    private double lastAskPrice;
    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// Builds an empty tile captioned with SymbolName. The price and volume labels keep their
    /// designer text until the first SetAskQuote or SetBidQuote call.
    /// </summary>
    public QuoteTile(string SymbolName)
    {
        this.InitializeComponent();
        this.SymbolLabel.Text = SymbolName;
        // Making the panel the parent turns the labels' Location values into offsets within the
        // panel. It also lets a Transparent back colour show the panel's image instead of the
        // tile's grey background.
        this.AskVolume.Parent = this.AskPanel;
        this.AskWhole.Parent = this.AskPanel;
        this.AskFraction.Parent = this.AskPanel;
        this.AskArrow.Parent = this.AskPanel;

        this.AskWhole.BackColor = Color.Transparent;
        this.AskFraction.BackColor = Color.Transparent;
        this.AskArrow.BackColor = Color.Transparent;
        this.AskVolume.BackColor = Color.Transparent;


        this.BidVolume.Parent = this.BidPanel;
        this.BidWhole.Parent = this.BidPanel;
        this.BidFraction.Parent = this.BidPanel;
        this.BidArrow.Parent = this.BidPanel;

        this.BidWhole.BackColor = Color.Transparent;
        this.BidFraction.BackColor = Color.Transparent;
        this.BidArrow.BackColor = Color.Transparent;
        this.BidVolume.BackColor = Color.Transparent;

        // Both panels start on the neutral image, the same one a quote with no price change
        // selects.
        this.BidPanel.Image = this.StatusImages.Images["upDn.gif"];
        this.AskPanel.Image = this.StatusImages.Images["upDn.gif"];
    }
    /// <summary>
    /// Builds a tile already filled from a row. The last-price fields stay zero, so the first Set
    /// call on each side will still show no change.
    /// </summary>
    public QuoteTile(MarketDataView.QuoteRow row)
    {
        this.InitializeComponent();
        this.SymbolLabel.Text = row.Symbol;
        // Example: an AskPrice of 1.23456 formats as "1.2346". The last two characters "46" become
        // the large fraction, and "1.23" becomes the whole part, shown as "1 23".
        string askText = row.AskPrice.ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture);
        string askFraction = askText.Substring(askText.Length - 2);
        string askWhole = askText.Substring(0, askText.Length - 2);
        this.AskWhole.Text = askWhole.Replace('.', ' ');
        this.AskFraction.Text = askFraction.Replace('.', ' ');
        // The ask side shows row.Low and the bid side shows row.High as their volume text.
        this.AskVolume.Text = row.Low.ToString();

        string bidText = row.BidPrice.ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture);
        string bidFraction = bidText.Substring(bidText.Length - 2);
        string bidWhole = bidText.Substring(0, bidText.Length - 2);


        this.BidWhole.Text = bidWhole.Replace('.', ' ');
        this.BidFraction.Text = bidFraction.Replace('.', ' ');

        this.BidVolume.Text = row.High.ToString();


        this.AskVolume.Parent = this.AskPanel;
        this.AskWhole.Parent = this.AskPanel;
        this.AskFraction.Parent = this.AskPanel;
        this.AskArrow.Parent = this.AskPanel;


        this.AskWhole.BackColor = Color.Transparent;
        this.AskFraction.BackColor = Color.Transparent;
        this.AskArrow.BackColor = Color.Transparent;
        this.AskVolume.BackColor = Color.Transparent;


        this.BidVolume.Parent = this.BidPanel;
        this.BidWhole.Parent = this.BidPanel;
        this.BidFraction.Parent = this.BidPanel;
        this.BidArrow.Parent = this.BidPanel;

        this.BidWhole.BackColor = Color.Transparent;
        this.BidFraction.BackColor = Color.Transparent;
        this.BidArrow.BackColor = Color.Transparent;
        this.BidVolume.BackColor = Color.Transparent;

        this.BidPanel.Image = this.StatusImages.Images["upDn.gif"];
        this.AskPanel.Image = this.StatusImages.Images["upDn.gif"];
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates every child control and sets its look and position. Controls added to Controls
    /// earlier are drawn above later ones, so the panels and price labels sit over the black
    /// backdrops. The two image lists come from the embedded resources and are looked up by key or
    /// by index later.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuoteTile));
        this.BidArrow = new PictureBox();
        this.BidVolume = new Label();
        this.BidFraction = new Label();
        this.BidPanel = new PictureBox();
        this.BidWhole = new Label();
        this.ArrowImages = new ImageList(this.components);
        this.AskVolume = new Label();
        this.AskArrow = new PictureBox();
        this.AskFraction = new Label();
        this.AskPanel = new PictureBox();
        this.StatusImages = new ImageList(this.components);
        this.AskWhole = new System.Windows.Forms.Label();
        this.AskFooter = new System.Windows.Forms.Label();
        this.AskHeader = new System.Windows.Forms.Label();
        this.AskBackdrop = new System.Windows.Forms.Label();
        this.BidFooter = new System.Windows.Forms.Label();
        this.BidHeader = new System.Windows.Forms.Label();
        this.BidBackdrop = new System.Windows.Forms.Label();
        this.SymbolLabel = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.BidArrow)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.BidPanel)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.AskArrow)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.AskPanel)).BeginInit();
        this.SuspendLayout();
        // 
        // BidArrow
        // 
        this.BidArrow.BackColor = Color.Transparent;
        this.BidArrow.Location = new System.Drawing.Point(106, 11);
        this.BidArrow.Name = "apH";
        this.BidArrow.Size = new System.Drawing.Size(27, 29);
        this.BidArrow.TabIndex = 46;
        this.BidArrow.TabStop = false;
        // 
        // BidVolume
        // 
        this.BidVolume.BackColor = Color.Transparent;
        this.BidVolume.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.BidVolume.ForeColor = Color.White;
        this.BidVolume.Location = new System.Drawing.Point(10, 35);
        this.BidVolume.Name = "apI";
        this.BidVolume.Size = new System.Drawing.Size(123, 19);
        this.BidVolume.TabIndex = 45;
        this.BidVolume.Text = "0";
        this.BidVolume.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        // 
        // BidFraction
        // 
        this.BidFraction.BackColor = Color.Transparent;
        this.BidFraction.Font = new Font("Arial", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.BidFraction.ForeColor = Color.RoyalBlue;
        this.BidFraction.Location = new System.Drawing.Point(44, 9);
        this.BidFraction.Name = "apj";
        this.BidFraction.Size = new System.Drawing.Size(55, 31);
        this.BidFraction.TabIndex = 44;
        this.BidFraction.Text = "40";
        this.BidFraction.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        // 
        // BidPanel
        // 
        this.BidPanel.BackColor = Color.FromArgb(((int) (((byte) (0)))), ((int) (((byte) (192)))), ((int) (((byte) (0)))));
        this.BidPanel.Location = new System.Drawing.Point(142, 41);
        this.BidPanel.Name = "apk";
        this.BidPanel.Size = new System.Drawing.Size(137, 52);
        this.BidPanel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.BidPanel.TabIndex = 42;
        this.BidPanel.TabStop = false;
        // 
        // BidWhole
        // 
        this.BidWhole.BackColor = Color.Transparent;
        this.BidWhole.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.BidWhole.ForeColor = Color.White;
        this.BidWhole.Location = new System.Drawing.Point(5, 8);
        this.BidWhole.Name = "apL";
        this.BidWhole.Size = new System.Drawing.Size(46, 16);
        this.BidWhole.TabIndex = 43;
        this.BidWhole.Text = "0";
        this.BidWhole.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        // 
        // ArrowImages
        // 
        this.ArrowImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("apm.ImageStream")));
        this.ArrowImages.TransparentColor = System.Drawing.Color.Fuchsia;
        this.ArrowImages.Images.SetKeyName(0, "up.gif");
        this.ArrowImages.Images.SetKeyName(1, "dn.gif");
        // 
        // AskVolume
        // 
        this.AskVolume.BackColor = Color.Transparent;
        this.AskVolume.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.AskVolume.ForeColor = Color.White;
        this.AskVolume.Location = new System.Drawing.Point(10, 35);
        this.AskVolume.Name = "apn";
        this.AskVolume.Size = new System.Drawing.Size(123, 19);
        this.AskVolume.TabIndex = 40;
        this.AskVolume.Text = "0";
        this.AskVolume.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        // 
        // AskArrow
        // 
        this.AskArrow.BackColor = Color.Transparent;
        this.AskArrow.Location = new System.Drawing.Point(106, 11);
        this.AskArrow.Name = "apo";
        this.AskArrow.Size = new System.Drawing.Size(27, 29);
        this.AskArrow.TabIndex = 41;
        this.AskArrow.TabStop = false;
        // 
        // AskFraction
        // 
        this.AskFraction.BackColor = Color.Transparent;
        this.AskFraction.Font = new Font("Arial", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.AskFraction.ForeColor = Color.RoyalBlue;
        this.AskFraction.Location = new System.Drawing.Point(44, 9);
        this.AskFraction.Name = "app";
        this.AskFraction.Size = new System.Drawing.Size(55, 31);
        this.AskFraction.TabIndex = 39;
        this.AskFraction.Text = "0";
        this.AskFraction.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        // 
        // AskPanel
        // 
        this.AskPanel.BackColor = Color.FromArgb(((int) (((byte) (0)))), ((int) (((byte) (192)))), ((int) (((byte) (0)))));
        this.AskPanel.Location = new System.Drawing.Point(2, 41);
        this.AskPanel.Name = "apq";
        this.AskPanel.Size = new System.Drawing.Size(137, 52);
        this.AskPanel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.AskPanel.TabIndex = 37;
        this.AskPanel.TabStop = false;
        // 
        // StatusImages
        // 
        this.StatusImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("apr.ImageStream")));
        this.StatusImages.TransparentColor = System.Drawing.Color.Transparent;
        this.StatusImages.Images.SetKeyName(0, "up.gif");
        this.StatusImages.Images.SetKeyName(1, "dn.gif");
        this.StatusImages.Images.SetKeyName(2, "upDn.gif");
        // 
        // AskWhole
        // 
        this.AskWhole.BackColor = Color.Transparent;
        this.AskWhole.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.AskWhole.ForeColor = Color.White;
        this.AskWhole.Location = new System.Drawing.Point(5, 8);
        this.AskWhole.Name = "aps";
        this.AskWhole.Size = new System.Drawing.Size(46, 16);
        this.AskWhole.TabIndex = 38;
        this.AskWhole.Text = "0";
        this.AskWhole.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        // 
        // AskFooter
        // 
        this.AskFooter.BackColor = Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
        this.AskFooter.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        this.AskFooter.ForeColor = Color.Silver;
        this.AskFooter.Location = new System.Drawing.Point(142, 94);
        this.AskFooter.Name = "apT";
        this.AskFooter.Size = new System.Drawing.Size(137, 18);
        this.AskFooter.TabIndex = 36;
        this.AskFooter.Text = "SELL";
        this.AskFooter.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        // 
        // AskHeader
        // 
        this.AskHeader.BackColor = Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
        this.AskHeader.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        this.AskHeader.ForeColor = Color.Silver;
        this.AskHeader.Location = new System.Drawing.Point(142, 22);
        this.AskHeader.Name = "apu";
        this.AskHeader.Size = new System.Drawing.Size(137, 18);
        this.AskHeader.TabIndex = 35;
        this.AskHeader.Text = "BUY";
        this.AskHeader.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        // 
        // AskBackdrop
        // 
        this.AskBackdrop.BackColor = Color.Black;
        this.AskBackdrop.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        this.AskBackdrop.ForeColor = Color.White;
        this.AskBackdrop.Location = new System.Drawing.Point(141, 21);
        this.AskBackdrop.Name = "apv";
        this.AskBackdrop.Size = new System.Drawing.Size(139, 91);
        this.AskBackdrop.TabIndex = 34;
        this.AskBackdrop.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        // 
        // BidFooter
        // 
        this.BidFooter.BackColor = Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
        this.BidFooter.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        this.BidFooter.ForeColor = Color.Silver;
        this.BidFooter.Location = new System.Drawing.Point(2, 94);
        this.BidFooter.Name = "apw";
        this.BidFooter.Size = new System.Drawing.Size(137, 18);
        this.BidFooter.TabIndex = 33;
        this.BidFooter.Text = "SELL";
        this.BidFooter.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        // 
        // BidHeader
        // 
        this.BidHeader.BackColor = Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (64)))), ((int) (((byte) (64)))));
        this.BidHeader.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        this.BidHeader.ForeColor = Color.Silver;
        this.BidHeader.Location = new System.Drawing.Point(2, 22);
        this.BidHeader.Name = "apx";
        this.BidHeader.Size = new System.Drawing.Size(137, 18);
        this.BidHeader.TabIndex = 32;
        this.BidHeader.Text = "BUY";
        this.BidHeader.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        // 
        // BidBackdrop
        // 
        this.BidBackdrop.BackColor = Color.Black;
        this.BidBackdrop.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        this.BidBackdrop.ForeColor = Color.White;
        this.BidBackdrop.Location = new System.Drawing.Point(1, 21);
        this.BidBackdrop.Name = "apy";
        this.BidBackdrop.Size = new System.Drawing.Size(139, 91);
        this.BidBackdrop.TabIndex = 31;
        this.BidBackdrop.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        // 
        // SymbolLabel
        // 
        this.SymbolLabel.BackColor = Color.Black;
        this.SymbolLabel.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        this.SymbolLabel.ForeColor = Color.White;
        this.SymbolLabel.Location = new System.Drawing.Point(1, 1);
        this.SymbolLabel.Name = "apz";
        this.SymbolLabel.Size = new System.Drawing.Size(279, 19);
        this.SymbolLabel.TabIndex = 30;
        this.SymbolLabel.Text = "AUDUSD";
        this.SymbolLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        // 
        // Tick
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = Color.FromArgb(((int) (((byte) (224)))), ((int) (((byte) (224)))), ((int) (((byte) (224)))));
        this.Controls.Add(this.BidArrow);
        this.Controls.Add(this.BidVolume);
        this.Controls.Add(this.BidFraction);
        this.Controls.Add(this.BidPanel);
        this.Controls.Add(this.BidWhole);
        this.Controls.Add(this.AskVolume);
        this.Controls.Add(this.AskArrow);
        this.Controls.Add(this.AskFraction);
        this.Controls.Add(this.AskPanel);
        this.Controls.Add(this.AskWhole);
        this.Controls.Add(this.AskFooter);
        this.Controls.Add(this.AskHeader);
        this.Controls.Add(this.AskBackdrop);
        this.Controls.Add(this.BidFooter);
        this.Controls.Add(this.BidHeader);
        this.Controls.Add(this.BidBackdrop);
        this.Controls.Add(this.SymbolLabel);
        this.Name = "Tick";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.Size = new System.Drawing.Size(281, 112);
        this.Resize += new System.EventHandler(this.OnTileResize);
        ((System.ComponentModel.ISupportInitialize)(this.BidArrow)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.BidPanel)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.AskArrow)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.AskPanel)).EndInit();
        this.ResumeLayout(false);
    }


    /// <summary>
    /// Any attempt to resize the tile snaps it back to 281 by 112, the size its layout is drawn
    /// for.
    /// </summary>
    private void OnTileResize(object sender, EventArgs e)
    {
        this.Width = 281;
        this.Height = 112;

    }
    public double GetLastAskPrice()
    {
        return this.lastAskPrice;
    }
    public double GetLastBidPrice()
    {
        return this.lastBidPrice;
    }
    /// <summary>
    /// Parses the text that SetAskQuote wrote with vol.ToString(), using the current culture both
    /// ways. Convert.ToInt32 rounds a midpoint to the even number, so "2.5" gives 2. Text that is
    /// not a number throws FormatException.
    /// </summary>
    public int GetAskVolume()
    {
        return Convert.ToInt32(Convert.ToDouble(this.AskVolume.Text));
    }
    public int GetBidVolume()
    {
        return Convert.ToInt32(Convert.ToDouble(this.BidVolume.Text));
    }


    /// <summary>
    /// Rounds the price, compares it with lastAskPrice, stores it, then styles the tile by the sign
    /// of the change: lime with the up arrow, white with the down arrow, or RoyalBlue with no arrow
    /// when the price is unchanged.
    /// </summary>
    public void SetAskQuote(double R, double vol)
    {
        R = Math.Round(R, 4);
        double num = 0.0;
        // With no earlier price, num stays 0, so the first quote always takes the unchanged
        // styling. For example, a previous price of 1.2345 and a new one of 1.2350 give num =
        // 0.0005, which picks the rising branch.
        bool flag = this.lastAskPrice > 0.0;
        if (flag)
        {
            num = R - this.lastAskPrice;
        }
        this.lastAskPrice = R;
        flag = (num == 0.0);
        if (flag)
        {
            this.AskFraction.ForeColor = Color.RoyalBlue;
            this.AskArrow.Image = null;

            // The ask change sets the image on BidPanel, while SetBidQuote sets AskPanel's image.
            this.BidPanel.Image = this.StatusImages.Images["upDn.gif"];
        }
        else
        {
            flag = (num > 0.0);
            if (flag)
            {
                this.AskFraction.ForeColor = Color.Lime;
                this.AskArrow.Image = this.ArrowImages.Images[0];
                this.BidPanel.Image = this.StatusImages.Images["up.gif"];
            }
            else
            {
                flag = (num < 0.0);
                if (flag)
                {
                    this.AskFraction.ForeColor = Color.White;
                    this.AskArrow.Image = this.ArrowImages.Images[1];
                    this.BidPanel.Image = this.StatusImages.Images["dn.gif"];
                }
            }
        }


        // The split is the same as in the row constructor. Because of the "0.0000" format the
        // fraction is always the last two decimal digits and never contains the dot.
        string priceText = R.ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture);
        string fraction = priceText.Substring(priceText.Length - 2);
        string whole = priceText.Substring(0, priceText.Length - 2);


        this.AskWhole.Text = whole.Replace('.', ' ');
        this.AskFraction.Text = fraction.Replace('.', ' ');

        this.AskVolume.Text = vol.ToString();


    }
    /// <summary>
    /// Same steps as SetAskQuote, using lastBidPrice and the Bid labels. Its panel image goes on
    /// AskPanel.
    /// </summary>
    public void SetBidQuote(double R, double vol)
    {
        R = Math.Round(R, 4);
        double num = 0.0;
        bool flag = this.lastBidPrice > 0.0;
        if (flag)
        {
            num = R - this.lastBidPrice;
        }
        this.lastBidPrice = R;
        flag = (num == 0.0);
        if (flag)
        {
            this.AskPanel.Image = this.StatusImages.Images["upDn.gif"];
            this.BidFraction.ForeColor = Color.RoyalBlue;
            this.BidArrow.Image = null;
        }
        else
        {
            flag = (num > 0.0);
            if (flag)
            {
                this.AskPanel.Image = this.StatusImages.Images["up.gif"];
                this.BidFraction.ForeColor = Color.Lime;
                this.BidArrow.Image = this.ArrowImages.Images[0];
            }
            else
            {
                flag = (num < 0.0);
                if (flag)
                {
                    this.AskPanel.Image = this.StatusImages.Images["dn.gif"];
                    this.BidFraction.ForeColor = Color.White;
                    this.BidArrow.Image = this.ArrowImages.Images[1];
                }
            }
        }
        string priceText = R.ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture);
        string fraction = priceText.Substring(priceText.Length - 2);
        string whole = priceText.Substring(0, priceText.Length - 2);

        this.BidWhole.Text = whole.Replace('.', ' ');
        this.BidFraction.Text = fraction.Replace('.', ' ');

        this.BidVolume.Text = vol.ToString();
    }
}
