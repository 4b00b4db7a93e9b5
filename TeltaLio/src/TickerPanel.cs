/*
 * Hosts a set of QuoteTile controls, one per symbol, and flows them left to right in rows whenever
 * the panel is resized. SetQuotes replaces the whole set, and UpdateTick sends each incoming
 * tick's sell and buy prices to every tile whose caption matches the tick's symbol. The Tiles list
 * is the shared state that all of these methods and the layout walk.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

public sealed class TickerPanel : UserControl
{
    internal System.Windows.Forms.Timer RefreshTimer;
    private TradingSession session;
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Kept in creation order, which is the order OnPanelResize places the tiles and UpdateTick
    /// updates them.
    /// </summary>
    public readonly List<QuoteTile> Tiles = new List<QuoteTile>();
    private readonly Random random = new Random();
    public TickerPanel(TradingSession session)
    {
        this.InitializeComponent();
        this.session = session;
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.RefreshTimer = new System.Windows.Forms.Timer(this.components);
        this.SuspendLayout();
        this.RefreshTimer.Enabled = true;
        this.RefreshTimer.Interval = 500;
        this.RefreshTimer.Tick += new System.EventHandler(this.OnRefreshTimerTick);
        this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.Black;
        this.Name = "TradeScreen";
        this.Size = new System.Drawing.Size(616, 325);
        this.Resize += new System.EventHandler(this.OnPanelResize);
        this.ResumeLayout(false);
    }
    /// <summary>
    /// Disposes the old tiles before creating new ones. Disposing a child also removes it from this
    /// panel's Controls.
    /// </summary>
    public void SetQuotes(List<string> SymboList)
    {


        int nc = 0;

        for (; nc < this.Tiles.Count; nc++)
        {
            this.Tiles[nc].Dispose();
        }
        this.Tiles.Clear();



        // New tiles are not positioned here; they all sit at their default location until the next
        // Resize of the panel lays them out.
        for (nc = 0; nc < SymboList.Count; nc++)
        {
            QuoteTile sv = new QuoteTile(SymboList[nc])
            {
                Parent = this,
                Visible = true
            };
            this.Tiles.Add(sv);





        }
    }
    public void SetQuotes(List<MarketDataView.QuoteRow> SymboList)
        {


        int nc = 0;

        for (; nc < this.Tiles.Count; nc++)
        {
            this.Tiles[nc].Dispose();
        }
        this.Tiles.Clear();



        for (nc = 0; nc < SymboList.Count; nc++)
        {
            QuoteTile sv = new QuoteTile(SymboList[nc])
            {
                Parent = this,
                Visible = true
            };
            this.Tiles.Add(sv);





        }
    }
    /// <summary>
    /// Example with the default width of 616 and tiles 281 wide: tile 0 goes to x 0 and tile 1 to x
    /// 281. Tile 2 would end at 843, past 616, so it wraps to x 0, y 112. A panel narrower than one
    /// tile pushes even the first tile down one row.
    /// </summary>
    private void OnPanelResize(object sender, EventArgs e)
    {
        int left = 0;
        int top = 0;
        short index = 0;
        while (index < this.Tiles.Count)
        {
            if (left + this.Tiles[index].Width > base.Width)
            {
                top += this.Tiles[index].Height;
                left = 0;
            }
            this.Tiles[index].Left = left;
            this.Tiles[index].Top = top;
            left += this.Tiles[index].Width;
            index += 1;
        }
    }
    /// <summary>
    /// Compares captions exactly, case included. Returns the first match, or null if no tile
    /// matches.
    /// </summary>
    public QuoteTile FindTile(string Symbol)
    {
        short i = 0;
        while (i < Tiles.Count)
        {
            if (Tiles[i].SymbolLabel.Text == Symbol)
            {
                return Tiles[i];
            }
            ++i;
        }
        return null;

    }
    /// <summary>
    /// Matching here ignores case, unlike FindTile, and a tick updates every tile with that
    /// caption. The ask side gets tick.Sell with tick.Low, then the bid side gets tick.Buy with
    /// tick.High.
    /// </summary>
    public void UpdateTick(string symbol, M4.DataServer.Tick tick)
    {
        string symbolToCompare;
        for (int i = 0; i < Tiles.Count; i++)
        {
            symbolToCompare = Tiles[i].SymbolLabel.Text.ToUpper();
            if (symbolToCompare == tick.Symbol.Symbol.ToUpper())
            {
                Tiles[i].SetAskQuote(tick.Sell, tick.Low);
                Tiles[i].SetBidQuote(tick.Buy, tick.High);
            }
        }
    }




    /// <summary>
    /// The first tick fires after the designer's 500 ms and sets the interval to 3000 ms. Later
    /// ticks set the same value again and do nothing else.
    /// </summary>
    private void OnRefreshTimerTick(object sender, EventArgs e)
    {
        this.RefreshTimer.Interval = 3000;

    }
}
