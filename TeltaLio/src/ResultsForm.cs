/*
 * A WinForms form that shows live market data in two virtual-mode grids above a docked edit view.
 * The constructor gets the edit view from the model, docks it in panel1 and subscribes two
 * handlers to the model. Quote events add rows to MainList or update them, and tick events only
 * update rows that already exist. Both grids keep no cell values of their own: they ask for them
 * through CellValueNeeded, which reads MainList and DetailList by row and column index. The Save
 * button validates the edit view, asks the user to confirm, and then has the edit view read its
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;

/// <summary>
/// Model, controller and two grids share one UI thread: every change to MainList happens on it,
/// because both handlers marshal there first.
/// </summary>
public sealed class ResultsForm : FormBase
{
    //Model
    private MarketDataView ModelObj = null;

    //Controller
    private EditableView ControllerObj;

    /// <summary>
    /// InitializeComponent has to run first, because panel1 and the grids are created there; adding
    /// ControllerObj before it would dereference a null panel1.
    /// </summary>
    public ResultsForm(MarketDataView ModelObj)
    {
        InitializeComponent();

        this.ModelObj = ModelObj;

        ControllerObj = this.ModelObj.CreateRecordEditForm();
        // With Dock set to Fill, the location below has no effect; the panel decides the size.
        ControllerObj.Dock = System.Windows.Forms.DockStyle.Fill;
        ControllerObj.Location = new System.Drawing.Point(0, 0);

        panel1.Controls.Add(ControllerObj);

        //Add handling of UpdateView Events

        this.ModelObj.AddQuoteUpdated(new Action<MarketDataView.QuoteUpdateArgs>(this.HandleQuoteUpdated));

        // Both subscriptions call AddQuoteUpdated, and the delegate type Action<TickEventArgs>
        // picks the overload that receives this tick handler.
        this.ModelObj.AddQuoteUpdated(new Action<MarketDataView.TickEventArgs>(this.HandleTickUpdated));
    }

    /// <summary>
    /// Wraps the text in a new AlertData as its Symbol and loads it into the edit view; every other
    /// AlertData field keeps its default value.
    /// </summary>
    public override void SetMessage(string text)
    {
        AlertData Message = new AlertData();
        Message.Symbol = text;
        ControllerObj.LoadFromData(Message);
    }

    /// <summary>
    /// Matches the style name exactly and case-sensitively; an unknown name or null falls to
    /// default. Each case sets the header background and the selection colours of both grids. Only
    /// "Workspace Mode" sets ForeColor, and no case resets it, so after switching from Workspace to
    /// any other mode the cell text stays black.
    /// </summary>
    public override void ApplyTheme(string style)
    {
        switch (style)
        {
            case "Blue Mode":
                MainGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(208, 233, 251);
                MainGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(241, 249, 254);
                MainGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
                DetailGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(208, 233, 251);
                DetailGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(241, 249, 254);
                DetailGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
                break;

            case "Light Grey Mode":
                MainGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(223, 223, 233);
                MainGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(233, 233, 243);
                MainGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
                DetailGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(223, 223, 233);
                DetailGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(233, 233, 243);
                DetailGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
                break;

            case "Workspace Mode":
                MainGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(240, 240, 240);
                MainGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(158, 158, 158);
                MainGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
                MainGrid.DefaultCellStyle.ForeColor = Color.Black;
                DetailGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(240, 240, 240);
                DetailGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(158, 158, 158);
                DetailGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
                DetailGrid.DefaultCellStyle.ForeColor = Color.Black;
                break;

            // Fallback look: system ButtonFace headers and a dark selection with white text.
            default:
                MainGrid.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.SystemColors.ButtonFace;
                MainGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(107, 104, 97);
                MainGrid.DefaultCellStyle.SelectionForeColor = Color.White;
                DetailGrid.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.SystemColors.ButtonFace;
                DetailGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(107, 104, 97);
                DetailGrid.DefaultCellStyle.SelectionForeColor = Color.White;
                break;
        }
    }

    //Rows of the main grid

    private List<MainRow> MainList = new List<MainRow>();

    /// <summary>
    /// May be raised off the UI thread; BeginInvoke queues this same method on the UI thread and
    /// returns without waiting, so the list and grid are only touched on the UI thread.
    /// </summary>
    private void HandleQuoteUpdated(MarketDataView.QuoteUpdateArgs QuoteObj)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new Action<MarketDataView.QuoteUpdateArgs>(this.HandleQuoteUpdated), new object[] { QuoteObj });
        }
        else
        {
            //Lets see if the entity is already in the current view
            var VirtualRow = (from P in MainList
                              where P.Id == QuoteObj.Id
                              select P).FirstOrDefault();
            // Rows are found by a linear scan on Id, and the first match wins. An unknown Id
            // appends a row; a known Id overwrites its fields in place.
            if (VirtualRow == null)
            {
                MainList.Add(new MainRow(QuoteObj));
                // RowCount is set after Add, so the grid never asks for an index past the end of
                // MainList. With 3 rows and a new Id, Count becomes 4 and row index 3 is
                // requested.
                MainGrid.RowCount = MainList.Count;
            }
            else //We just update the virtual row
            {
                // Id and Description are not overwritten here, and neither are the tick-only
                // fields Bid, Ask and Count.
                VirtualRow.Code = QuoteObj.Symbol;
                VirtualRow.Title = QuoteObj.DisplayCode;
                VirtualRow.Venue = QuoteObj.Feed;
                VirtualRow.Status = QuoteObj.Direction;
                VirtualRow.Category = QuoteObj.Category;
                VirtualRow.Quantity = QuoteObj.Volume;
                VirtualRow.Price = QuoteObj.Price;
                VirtualRow.Total = QuoteObj.Turnover;
                VirtualRow.Timestamp = QuoteObj.Time;
                VirtualRow.Note = QuoteObj.Note;
            }
            // Repaints the grid, which raises CellValueNeeded again for the visible cells and
            // picks up the changed fields.
            MainGrid.Refresh();
        }
    }

    /// <summary>
    /// Same UI-thread marshalling as HandleQuoteUpdated. A tick whose Id has no row yet is dropped:
    /// a tick for Id 7 that arrives before any quote for 7 is ignored. The row created later shows
    /// Bid and Ask as 0 until the next tick.
    /// </summary>
    private void HandleTickUpdated(MarketDataView.TickEventArgs TickObj)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new Action<MarketDataView.TickEventArgs>(this.HandleTickUpdated), new object[] { TickObj });
        }
        else
        {
            //Lets see if the entity is already in the current view
            var VirtualRow = (from P in MainList
                              where P.Id == TickObj.Id
                              select P).FirstOrDefault();
            if (VirtualRow != null)
            {
                VirtualRow.Bid = TickObj.Bid;
                VirtualRow.Ask = TickObj.Ask;
                VirtualRow.Count = TickObj.Volume;
                // Status is written by both handlers, so whichever event came last decides the
                // value shown and the context-menu check.
                VirtualRow.Status = TickObj.Direction;
                MainGrid.Refresh();
            }
           
        }
    }

    /// <summary>
    /// Feeds MainGrid's cells in virtual mode. The case numbers follow the order of the columns in
    /// Columns.AddRange, not the column names: column 2 shows Code, although its object is
    /// dataGridViewTextBoxColumn3. A row index at or past MainList.Count, or a column above 14,
    /// leaves e.Value unset and the cell empty.
    /// </summary>
    private void MainGrid_CellValueNeeded(object Sender, DataGridViewCellValueEventArgs e)
    {
        if (MainList.Count > e.RowIndex)
        {
            switch (e.ColumnIndex)
            {
                case 0:
                    e.Value = this.MainList[e.RowIndex].Id;
                    break;
                case 1:
                    e.Value = this.MainList[e.RowIndex].Title;
                    break;
                case 2:
                    e.Value = this.MainList[e.RowIndex].Code;
                    break;
                case 3:
                    e.Value = this.MainList[e.RowIndex].Venue;
                    break;
                case 4:
                    e.Value = this.MainList[e.RowIndex].Status;
                    break;
                case 5:
                    e.Value = this.MainList[e.RowIndex].Category;
                    break;
                case 6:
                    e.Value = this.MainList[e.RowIndex].Description;
                    break;
                case 7:
                    e.Value = this.MainList[e.RowIndex].Quantity;
                    break;
                case 8:
                    e.Value = this.MainList[e.RowIndex].Price;
                    break;
                case 9:
                    e.Value = this.MainList[e.RowIndex].Total;
                    break;
                case 10:
                    e.Value = this.MainList[e.RowIndex].Timestamp;
                    break;
                case 11:
                    e.Value = this.MainList[e.RowIndex].Bid;
                    break;                    
                case 12:
                    e.Value = this.MainList[e.RowIndex].Ask;
                    break;
                case 13:
                    e.Value = this.MainList[e.RowIndex].Count;
                    break;
                case 14:
                    e.Value = this.MainList[e.RowIndex].Note;
                    break;
            }
        }
    }


    //Rows of the detail grid

    private List<DetailRow> DetailList = new List<DetailRow>();

    /// <summary>
    /// Same on-demand pattern for DetailGrid, with columns 0 to 10 mapped in the order of its
    /// AddRange.
    /// </summary>
    private void DetailGrid_CellValueNeeded(object Sender, DataGridViewCellValueEventArgs e)
    {
        if (DetailList.Count > e.RowIndex)
        {
            switch (e.ColumnIndex)
            {
                case 0:
                    e.Value = this.DetailList[e.RowIndex].Symbol;
                    break;
                case 1:
                    e.Value = this.DetailList[e.RowIndex].Name;
                    break;
                case 2:
                    e.Value = this.DetailList[e.RowIndex].Quantity;
                    break;
                case 3:
                    e.Value = this.DetailList[e.RowIndex].Venue;
                    break;
                case 4:
                    e.Value = this.DetailList[e.RowIndex].Side;
                    break;
                case 5:
                    e.Value = this.DetailList[e.RowIndex].Category;
                    break;
                case 6:
                    e.Value = this.DetailList[e.RowIndex].Description;
                    break;
                case 7:
                    e.Value = this.DetailList[e.RowIndex].Lots;
                    break;
                case 8:
                    e.Value = this.DetailList[e.RowIndex].Bid;
                    break;
                case 9:
                    e.Value = this.DetailList[e.RowIndex].Ask;
                    break;
                case 10:
                    e.Value = this.DetailList[e.RowIndex].Note;
                    break;
            }
        }
    }

    /// <summary>
    /// The &amp;&amp; stops early: the confirmation dialog appears only if Validate returns true,
    /// and ReadValues runs only if the user presses OK. Cancel leaves the edit view untouched.
    /// </summary>
    private void SaveButton_Click(object Sender, EventArgs e)
    {
        if( (ControllerObj.Validate() == true ) &&  (MessageBox.Show("Please confirm transfer to BPSIN","Confirmation", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK))
            ControllerObj.ReadValues();
    }

    private void RowMenuItem_Click(object Sender, EventArgs e)
    {
      
    }

    /// <summary>
    /// Enables the first menu item, RowMenuItem, only when a row is selected, it lies inside
    /// MainList and its Status is neither "CLOSED" nor "CancelSent" (compared case-sensitively).
    /// The &amp;&amp; order keeps SelectedRows[0] from being read when nothing is selected.
    /// MultiSelect is false, so at most one row is selected.
    /// </summary>
    private void GridContextMenu_Opening(object Sender, System.ComponentModel.CancelEventArgs e)
    {
        ToolStripMenuItem tsmitem = GridContextMenu.Items[0] as ToolStripMenuItem;
        tsmitem.Enabled = MainGrid.SelectedRows.Count > 0 && MainList.Count > MainGrid.SelectedRows[0].Index && MainList[MainGrid.SelectedRows[0].Index].Status != "CLOSED" && MainList[MainGrid.SelectedRows[0].Index].Status != "CancelSent";
    }

    #region WindowsFormsDesignerGenerated

    /// <summary>
    /// The components container owns GridContextMenu and is disposed only on an explicit dispose;
    /// child controls are disposed by the base class.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds a three-row table: panel1 with the Save button in row 0, MainGrid in row 1 and
    /// DetailGrid in row 2. Both grids are read-only, virtual, full-row-select and single-select,
    /// and their CellValueNeeded handlers are attached here. Text and sizes come from the form's
    /// resources.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultsForm));
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
        GridContextMenu = new System.Windows.Forms.ContextMenuStrip(components);
        RowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        groupBox2 = new System.Windows.Forms.GroupBox();
        MainGrid = new System.Windows.Forms.DataGridView();
        dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        Expr = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        AskPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
        Qty = new System.Windows.Forms.DataGridViewTextBoxColumn();
        CounterType = new System.Windows.Forms.DataGridViewTextBoxColumn();
        Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn18 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn19 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        groupBox3 = new System.Windows.Forms.GroupBox();
        DetailGrid = new System.Windows.Forms.DataGridView();
        dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn13 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn14 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        ExprIn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn16 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn17 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn20 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn21 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        panel1 = new System.Windows.Forms.Panel();
        SaveButton = new Nevron.UI.WinForm.Controls.NButton();
        GridContextMenu.SuspendLayout();
        tableLayoutPanel1.SuspendLayout();
        groupBox2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(MainGrid)).BeginInit();
        groupBox3.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(DetailGrid)).BeginInit();
        panel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // GridContextMenu
        // 
        GridContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { RowMenuItem });
        GridContextMenu.Name = "contextMenuStrip1";
        resources.ApplyResources(GridContextMenu, "contextMenuStrip1");
        GridContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.GridContextMenu_Opening);
        // 
        // RowMenuItem
        // 
        RowMenuItem.Name = "fullDeleteToolStripMenuItem1";
        resources.ApplyResources(RowMenuItem, "fullDeleteToolStripMenuItem1");
        RowMenuItem.Click += new System.EventHandler(this.RowMenuItem_Click);
        // 
        // tableLayoutPanel1
        // 
        resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
        tableLayoutPanel1.Controls.Add(groupBox2, 0, 1);
        tableLayoutPanel1.Controls.Add(groupBox3, 0, 2);
        tableLayoutPanel1.Controls.Add(panel1, 0, 0);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        // 
        // groupBox2
        // 
        groupBox2.Controls.Add(MainGrid);
        resources.ApplyResources(groupBox2, "groupBox2");
        groupBox2.Name = "groupBox2";
        groupBox2.TabStop = false;
        // 
        // MainGrid
        // 
        MainGrid.AllowUserToAddRows = false;
        MainGrid.AllowUserToDeleteRows = false;
        MainGrid.AllowUserToResizeRows = false;
        MainGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        MainGrid.BackgroundColor = System.Drawing.Color.White;
        MainGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
        dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
        dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
        dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.WhiteSmoke;
        dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        MainGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        MainGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        MainGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { dataGridViewTextBoxColumn1, Expr, dataGridViewTextBoxColumn3, dataGridViewTextBoxColumn2, dataGridViewTextBoxColumn4, dataGridViewTextBoxColumn5, dataGridViewTextBoxColumn6, dataGridViewTextBoxColumn7, dataGridViewTextBoxColumn8, AskPrice, Qty, CounterType, Status, dataGridViewTextBoxColumn18, dataGridViewTextBoxColumn19 });
        MainGrid.ContextMenuStrip = GridContextMenu;
        dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
        dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
        dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.ButtonShadow;
        dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        MainGrid.DefaultCellStyle = dataGridViewCellStyle2;
        resources.ApplyResources(MainGrid, "dataGridViewBPSIN");
        MainGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
        MainGrid.EnableHeadersVisualStyles = false;
        MainGrid.GridColor = System.Drawing.Color.Black;
        MainGrid.MultiSelect = false;
        MainGrid.Name = "dataGridViewBPSIN";
        MainGrid.ReadOnly = true;
        dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
        dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
        dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.WhiteSmoke;
        dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        MainGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        MainGrid.RowHeadersVisible = false;
        MainGrid.RowTemplate.ReadOnly = true;
        MainGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        MainGrid.VirtualMode = true;
        MainGrid.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.MainGrid_CellValueNeeded);
        // 
        // dataGridViewTextBoxColumn1
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
        dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
        dataGridViewTextBoxColumn1.ReadOnly = true;
        // 
        // Expr
        // 
        resources.ApplyResources(Expr, "Expr");
        Expr.Name = "Expr";
        Expr.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn3
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
        dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
        dataGridViewTextBoxColumn3.ReadOnly = true;
        dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
        // 
        // dataGridViewTextBoxColumn2
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
        dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
        dataGridViewTextBoxColumn2.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn4
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
        dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
        dataGridViewTextBoxColumn4.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn5
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
        dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
        dataGridViewTextBoxColumn5.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn6
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
        dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
        dataGridViewTextBoxColumn6.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn7
        // 
        dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
        dataGridViewTextBoxColumn7.DefaultCellStyle = dataGridViewCellStyle4;
        resources.ApplyResources(dataGridViewTextBoxColumn7, "dataGridViewTextBoxColumn7");
        dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
        dataGridViewTextBoxColumn7.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn8
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn8, "dataGridViewTextBoxColumn8");
        dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
        dataGridViewTextBoxColumn8.ReadOnly = true;
        // 
        // AskPrice
        // 
        resources.ApplyResources(AskPrice, "AskPrice");
        AskPrice.Name = "AskPrice";
        AskPrice.ReadOnly = true;
        // 
        // Qty
        // 
        resources.ApplyResources(Qty, "Qty");
        Qty.Name = "Qty";
        Qty.ReadOnly = true;
        // 
        // CounterType
        // 
        resources.ApplyResources(CounterType, "CounterType");
        CounterType.Name = "CounterType";
        CounterType.ReadOnly = true;
        // 
        // Status
        // 
        resources.ApplyResources(Status, "Status");
        Status.Name = "Status";
        Status.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn18
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn18, "dataGridViewTextBoxColumn18");
        dataGridViewTextBoxColumn18.Name = "dataGridViewTextBoxColumn18";
        dataGridViewTextBoxColumn18.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn19
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn19, "dataGridViewTextBoxColumn19");
        dataGridViewTextBoxColumn19.Name = "dataGridViewTextBoxColumn19";
        dataGridViewTextBoxColumn19.ReadOnly = true;
        // 
        // groupBox3
        // 
        groupBox3.Controls.Add(DetailGrid);
        resources.ApplyResources(groupBox3, "groupBox3");
        groupBox3.Name = "groupBox3";
        groupBox3.TabStop = false;
        // 
        // DetailGrid
        // 
        DetailGrid.AllowUserToAddRows = false;
        DetailGrid.AllowUserToDeleteRows = false;
        DetailGrid.AllowUserToResizeRows = false;
        DetailGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        DetailGrid.BackgroundColor = System.Drawing.Color.White;
        DetailGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle5.BackColor = System.Drawing.Color.White;
        dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
        dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Black;
        dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.WhiteSmoke;
        dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        DetailGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
        DetailGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        DetailGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { dataGridViewTextBoxColumn9, dataGridViewTextBoxColumn10, dataGridViewTextBoxColumn11, dataGridViewTextBoxColumn12, dataGridViewTextBoxColumn13, dataGridViewTextBoxColumn14, ExprIn, dataGridViewTextBoxColumn16, dataGridViewTextBoxColumn17, dataGridViewTextBoxColumn20, dataGridViewTextBoxColumn21 });
        dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
        dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
        dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.ButtonShadow;
        dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        DetailGrid.DefaultCellStyle = dataGridViewCellStyle6;
        resources.ApplyResources(DetailGrid, "dataGridViewBPSOUT");
        DetailGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
        DetailGrid.EnableHeadersVisualStyles = false;
        DetailGrid.GridColor = System.Drawing.Color.Black;
        DetailGrid.MultiSelect = false;
        DetailGrid.Name = "dataGridViewBPSOUT";
        DetailGrid.ReadOnly = true;
        dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle7.BackColor = System.Drawing.Color.White;
        dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
        dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle7.SelectionBackColor = System.Drawing.Color.WhiteSmoke;
        dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        DetailGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
        DetailGrid.RowHeadersVisible = false;
        DetailGrid.RowTemplate.ReadOnly = true;
        DetailGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        DetailGrid.VirtualMode = true;
        DetailGrid.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DetailGrid_CellValueNeeded);
        // 
        // dataGridViewTextBoxColumn9
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn9, "dataGridViewTextBoxColumn9");
        dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
        dataGridViewTextBoxColumn9.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn10
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn10, "dataGridViewTextBoxColumn10");
        dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
        dataGridViewTextBoxColumn10.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn11
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn11, "dataGridViewTextBoxColumn11");
        dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
        dataGridViewTextBoxColumn11.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn12
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn12, "dataGridViewTextBoxColumn12");
        dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
        dataGridViewTextBoxColumn12.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn13
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn13, "dataGridViewTextBoxColumn13");
        dataGridViewTextBoxColumn13.Name = "dataGridViewTextBoxColumn13";
        dataGridViewTextBoxColumn13.ReadOnly = true;
        dataGridViewTextBoxColumn13.Resizable = System.Windows.Forms.DataGridViewTriState.True;
        // 
        // dataGridViewTextBoxColumn14
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn14, "dataGridViewTextBoxColumn14");
        dataGridViewTextBoxColumn14.Name = "dataGridViewTextBoxColumn14";
        dataGridViewTextBoxColumn14.ReadOnly = true;
        // 
        // ExprIn
        // 
        resources.ApplyResources(ExprIn, "ExprIn");
        ExprIn.Name = "ExprIn";
        ExprIn.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn16
        // 
        dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
        dataGridViewTextBoxColumn16.DefaultCellStyle = dataGridViewCellStyle8;
        resources.ApplyResources(dataGridViewTextBoxColumn16, "dataGridViewTextBoxColumn16");
        dataGridViewTextBoxColumn16.Name = "dataGridViewTextBoxColumn16";
        dataGridViewTextBoxColumn16.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn17
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn17, "dataGridViewTextBoxColumn17");
        dataGridViewTextBoxColumn17.Name = "dataGridViewTextBoxColumn17";
        dataGridViewTextBoxColumn17.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn20
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn20, "dataGridViewTextBoxColumn20");
        dataGridViewTextBoxColumn20.Name = "dataGridViewTextBoxColumn20";
        dataGridViewTextBoxColumn20.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn21
        // 
        resources.ApplyResources(dataGridViewTextBoxColumn21, "dataGridViewTextBoxColumn21");
        dataGridViewTextBoxColumn21.Name = "dataGridViewTextBoxColumn21";
        dataGridViewTextBoxColumn21.ReadOnly = true;
        // 
        // panel1
        // 
        panel1.Controls.Add(SaveButton);
        resources.ApplyResources(panel1, "panel1");
        panel1.Name = "panel1";
        // 
        // SaveButton
        // 
        resources.ApplyResources(SaveButton, "nButtonTransfer");
        SaveButton.Name = "nButtonTransfer";
        SaveButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
        SaveButton.UseVisualStyleBackColor = false;
        SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
        // 
        // ResultsForm
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(tableLayoutPanel1);
        this.Name = "ResultsForm";
        GridContextMenu.ResumeLayout(false);
        tableLayoutPanel1.ResumeLayout(false);
        groupBox2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(MainGrid)).EndInit();
        groupBox3.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(DetailGrid)).EndInit();
        panel1.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    /// <summary>
    /// Container created in InitializeComponent; it owns the context menu and is released in
    /// Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// Attached only to MainGrid, so the Opening check reads MainList and never DetailList.
    /// </summary>
    internal System.Windows.Forms.ContextMenuStrip GridContextMenu;
    internal System.Windows.Forms.ToolStripMenuItem RowMenuItem;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    /// <summary>
    /// Holds 11 columns, matching cases 0 to 10 in DetailGrid_CellValueNeeded.
    /// </summary>
    internal System.Windows.Forms.DataGridView DetailGrid;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn13;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn14;
    private System.Windows.Forms.DataGridViewTextBoxColumn ExprIn;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn16;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn17;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn20;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn21;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.Panel panel1;
    internal NButton SaveButton;
    private System.Windows.Forms.GroupBox groupBox2;
    /// <summary>
    /// Holds 15 columns, matching cases 0 to 14 in MainGrid_CellValueNeeded.
    /// </summary>
    internal System.Windows.Forms.DataGridView MainGrid;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    private System.Windows.Forms.DataGridViewTextBoxColumn Expr;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
    private System.Windows.Forms.DataGridViewTextBoxColumn AskPrice;
    private System.Windows.Forms.DataGridViewTextBoxColumn Qty;
    private System.Windows.Forms.DataGridViewTextBoxColumn CounterType;
    private System.Windows.Forms.DataGridViewTextBoxColumn Status;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn18;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn19;


    #endregion

    #region Row classes

    /// <summary>
    /// Plain field holder for one DetailGrid row, read by index in DetailGrid_CellValueNeeded.
    /// </summary>
    private sealed class DetailRow
    {
        public string Symbol;
        public string Name;
        public int Quantity;
        public string Venue;
        public string Side;
        public string Category;
        public string Description;
        public int Lots;
        public double Bid;
        public double Ask;
        public string Note;
    }

    /// <summary>
    /// Mutable row object: the handlers change its fields in place, and the grid shows them on the
    /// next Refresh without the list entry being replaced.
    /// </summary>
    private sealed class MainRow
    {
        /// <summary>
        /// Key that both handlers match on; it is set only in the constructor.
        /// </summary>
        public int Id;
        public string Code;
        public string Title;
        public string Venue;
        public string Status;
        public string Category;
        /// <summary>
        /// Set only in the constructor, so later quotes for the same Id never change it.
        /// </summary>
        public string Description;
        public int Quantity;
        public double Price;
        public double Total;
        public System.DateTime Timestamp;
        /// <summary>
        /// Bid, Ask and Count are written only by HandleTickUpdated and stay 0 until the first tick
        /// for this Id.
        /// </summary>
        public double Bid;
        public double Ask;
        public int Count;
        public string Note;


        /// <summary>
        /// Copies the quote's fields into a new row; the tick-only fields keep their default of 0.
        /// </summary>
        public MainRow(MarketDataView.QuoteUpdateArgs QuoteObj)
        {
            this.Id = QuoteObj.Id;
            this.Code = QuoteObj.Symbol;
            this.Title = QuoteObj.DisplayCode;
            this.Venue = QuoteObj.Feed;
            this.Status = QuoteObj.Direction;
            this.Category = QuoteObj.Category;
            this.Description = QuoteObj.Description;
            this.Quantity = QuoteObj.Volume;
            this.Price = QuoteObj.Price;
            this.Total = QuoteObj.Turnover;
            this.Timestamp = QuoteObj.Time;
            this.Note = QuoteObj.Note;


        }
    }

    #endregion
}
