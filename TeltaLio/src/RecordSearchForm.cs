/*
 * Queries trading-signal records from an HTTP service by code and one or two date ranges, and
 * shows them page by page in a grid. A query parses each response line into a row of a new table,
 * which ShowRecords keeps whole in m_dtRecordList. ShowPage then copies the requested slice into
 * m_dtSignalList, which the grid is bound to. The paging state is shared between m_inputparams
 * (FirstIndex counted from 1, PageSize) and the toolbar texts for the current page, the last page
 * and the page size. The navigation handlers parse those texts, update m_inputparams and call
 * ShowPage, so no paging works until the first ShowRecords has added both keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using M4;

/// <summary>
/// 交易信号列表
/// </summary>
public sealed class RecordSearchForm : Form
{
    #region 字段

    /// <summary>
    /// 行成员变量
    /// </summary>
    private long m_recordCount = 0;

    /// <summary>
    /// 输入参数
    /// </summary>
    private Dictionary<string, object> m_inputparams = new Dictionary<string, object>();

    /// <summary>
    /// 记录列表
    /// </summary>
    private DataTable m_dtRecordList = new DataTable();

    /// <summary>
    /// 信号列表
    /// </summary>
    private DataTable m_dtSignalList = new DataTable();

    /// <summary>
    /// 当前激活的控件
    /// </summary>
    private string m_CurrentActiveControl;

    #endregion

    /// <summary>
    /// 构造函数
    /// </summary>
    public RecordSearchForm()
    {
        // The designer layout must exist before the font is replaced; only the size changes to 10
        // and the family name is kept, and with AutoScaleMode set to Font the controls rescale to
        // match.
        InitializeComponent();
        Font = new Font(Font.Name, 10);
    }

    /// <summary>
    /// 表格双击
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dgv_list_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
        // Any failure, such as a null cell value, is caught and ignored, so no detail dialog
        // opens.
        try
        {
            // Header cells report -1 for the row or column, so header double-clicks are skipped.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // The dialog is keyed only by the Code column of the clicked row, whichever cell
                // was clicked.
                string wCode = dgv_list.Rows[e.RowIndex].Cells[ColumnNames.Code].Value.ToString();
                RecordDetailForm frmData = new RecordDetailForm();
                frmData.Code = wCode;
                // ShowDialog is modal, so this form waits until the detail form closes.
                frmData.ShowDialog();
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// 表格鼠标双击
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dgv_list_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
    {
    }

    /// <summary>
    /// 表格后绘事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dgv_list_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
    {
    }

    /// <summary>
    /// 空事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void NoOpHandler(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// 加载事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void frmSignalList_Load(object sender, EventArgs e)
    {
        // The page-size text must be set before any query, because ShowRecords and LoadPageInfo
        // parse it; InitSignalTable then builds the grid columns and binds the grid.
        ResetDefaultDisplay();
        InitSignalTable();
    }

    /// <summary>
    /// 首页事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ToolbarButtonPage1_Click(object sender, EventArgs e)
    {
        try
        {
            // The current page number is read back from the toolbar label text, so the label
            // itself holds the paging state; text that doesn't parse throws and the catch does
            // nothing.
            long wPageIndex = long.Parse(ToolbarNumLabelCurrent.Text.Trim());
            // Nothing happens on page 1 or before any query, since ShowRecords is what first adds
            // the FirstIndex and PageSize keys.
            if (wPageIndex > 1 && m_inputparams != null && m_inputparams.ContainsKey(ColumnNames.FirstIndex) && m_inputparams.ContainsKey(ColumnNames.PageSize))
            {
                // The label is reset to the same decoded string that ShowRecords and the designer
                // use for the starting page.
                ToolbarNumLabelCurrent.Text = StringTable.DecodeString(-1737393868);
                m_inputparams[ColumnNames.FirstIndex] = 1;
                long wPageSize = long.Parse(ToolbarComboxPageSize.Text.Trim());
                m_inputparams[ColumnNames.PageSize] = wPageSize;
                // LoadPageInfo isn't called because the record count and page size are unchanged,
                // so the last-page label stays valid.
                ShowPage();
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// 尾页事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ToolbarButtonLast_Click(object sender, EventArgs e)
    {
        try
        {
            //总页数
            long wLastPage = long.Parse(ToolbarNumLabelLastPage.Text.Trim());
            // Only moves when the current page is before the last page; with zero records the last
            // page is 0 and nothing moves.
            if (long.Parse(ToolbarNumLabelCurrent.Text.Trim()) < wLastPage && m_inputparams != null && m_inputparams.ContainsKey(ColumnNames.FirstIndex) && m_inputparams.ContainsKey(ColumnNames.PageSize))
            {
                // The label is updated before the offset, but both come from the same wLastPage
                // value.
                ToolbarNumLabelCurrent.Text = wLastPage.ToString();
                long wPageSize = long.Parse(ToolbarComboxPageSize.Text.Trim());
                //计算偏移量
                m_inputparams[ColumnNames.FirstIndex] = (wLastPage - 1) * wPageSize + 1;
                // Example: last page 5 and page size 20 give FirstIndex (5-1)*20+1 = 81, so
                // ShowPage shows records 81 to 100, or fewer on a short last page.
                m_inputparams[ColumnNames.PageSize] = wPageSize;
                ShowPage();
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// 下页事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ToolbarButtonNext_Click(object sender, EventArgs e)
    {
        try
        {
            //总页数
            long wLastPage = long.Parse(ToolbarNumLabelLastPage.Text.Trim());
            //当前页数
            long wPageIndex = long.Parse(ToolbarNumLabelCurrent.Text.Trim());
            // Both page numbers come from label text, so they must be kept in step with
            // m_inputparams by every handler that changes pages.
            if (wLastPage > wPageIndex && m_inputparams != null && m_inputparams.ContainsKey(ColumnNames.FirstIndex) && m_inputparams.ContainsKey(ColumnNames.PageSize))
            {
                ToolbarNumLabelCurrent.Text = System.Convert.ToString(wPageIndex + 1);
                long wPageSize = long.Parse(ToolbarComboxPageSize.Text.Trim());
                // The current page number is also the count of full pages before the next one.
                // Example: page 2 with size 20 gives FirstIndex 2*20+1 = 41, which is the start of
                // page 3.
                m_inputparams[ColumnNames.FirstIndex] = wPageIndex * wPageSize + 1;
                m_inputparams[ColumnNames.PageSize] = wPageSize;
                ShowPage();
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// 每页数量发生变化
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ToolbarComboxPageSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Changing the size before the first query returns here, so setting the size text during
        // load doesn't try to show a page.
        if (m_inputparams == null || !m_inputparams.ContainsKey(ColumnNames.FirstIndex) || !m_inputparams.ContainsKey(ColumnNames.PageSize))
            return;

        //当前页改变事件
        ToolbarNumLabelCurrent.Text = StringTable.DecodeString(-1737393868);

        //计算偏移量
        m_inputparams[ColumnNames.FirstIndex] = 1;
        long wPageSize = long.Parse(ToolbarComboxPageSize.Text.Trim());
        m_inputparams[ColumnNames.PageSize] = wPageSize;
        // A new size changes the page count, so LoadPageInfo recomputes the last-page label before
        // the view goes back to the first page.
        LoadPageInfo();
        ShowPage();
    }

    /// <summary>
    /// 上页事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ToolbarButtonPrev_Click(object sender, EventArgs e)
    {
        try
        {
            //上页
            long wPageIndex = long.Parse(ToolbarNumLabelCurrent.Text.Trim());
            // On page 1 there is no earlier page, so the click does nothing.
            if (wPageIndex > 1)
            {
                if (m_inputparams != null && m_inputparams.ContainsKey(ColumnNames.FirstIndex) && m_inputparams.ContainsKey(ColumnNames.PageSize))
                {
                    ToolbarNumLabelCurrent.Text = Convert.ToString(wPageIndex - 1);
                    long wPageSize = long.Parse(ToolbarComboxPageSize.Text.Trim());
                    // The target page is wPageIndex-1, so its offset is (wPageIndex-2)*size+1.
                    // Example: page 3 with size 20 gives 21, which is the start of page 2.
                    m_inputparams[ColumnNames.FirstIndex] = (wPageIndex - 2) * wPageSize + 1;
                    m_inputparams[ColumnNames.PageSize] = wPageSize;
                    ShowPage();
                }
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// 查询
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btn_Query_Click(object sender, EventArgs e)
    {
        // The checks run in order, and the first failing one shows a warning and stops the query.
        // Exceptions from the search path are caught and ignored here.
        try
        {
            //开始日期
            DateTime s;
            if (cdtp_BDate.Checked)
            {
                s = cdtp_BDate.Value;
                // A checked start date whose date part is later than AppConfig.StartDate is
                // rejected; unchecked pickers are not tested.
                if (s.Date > AppConfig.StartDate)
                {
                    MessageBox.Show(StringTable.DecodeString(-1737370290), StringTable.DecodeString(-1737365735), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            //结束日期
            if (cdtp_EDate.Checked)
            {
                s = cdtp_EDate.Value;
                if (s.Date > AppConfig.StartDate)
                {
                    MessageBox.Show(StringTable.DecodeString(-1737370263), StringTable.DecodeString(-1737365735), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            //日期比较
            if (cdtp_BDate.Checked && cdtp_EDate.Checked)
            {
                s = cdtp_BDate.Value;
                DateTime s1 = s.Date;
                s = cdtp_EDate.Value;
                if (s1 > s.Date)
                {
                    MessageBox.Show(StringTable.DecodeString(-1737371004), StringTable.DecodeString(-1737365735), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            // The second range is checked only in condition mode, because it is hidden and not
            // sent in the other mode.
            if (rbtn_Condition.Checked && cdtp_BDate2.Checked && cdtp_EDate2.Checked)
            {
                s = cdtp_BDate2.Value;
                DateTime s2 = s.Date;
                s = cdtp_EDate2.Value;
                if (s2 > s.Date)
                {
                    MessageBox.Show(StringTable.DecodeString(-1737370945), StringTable.DecodeString(-1737365735), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            if (rbtn_All.Checked)
            {
                s = cdtp_BDate.Value;
                s = s.Date;
                // An unchecked picker gives an empty string, so that end of the range is passed to
                // the query empty rather than as a date.
                string sDate = cdtp_BDate.Checked ? s.ToString(StringTable.DecodeString(-1737370918)) : string.Empty;

                s = cdtp_EDate.Value;
                s = s.Date;
                string eDate = cdtp_EDate.Checked ? s.ToString(StringTable.DecodeString(-1737370918)) : string.Empty;

                // The code text is trimmed but not otherwise validated; an empty code is passed
                // through as is.
                ShowSignals(txt_Code.Text.Trim(), sDate, eDate);
            }
            else if (rbtn_Condition.Checked)
            {
                s = cdtp_BDate.Value;
                s = s.Date;
                string sDate = cdtp_BDate.Checked ? s.ToString(StringTable.DecodeString(-1737370918)) : string.Empty;

                s = cdtp_EDate.Value;
                s = s.Date;
                string eDate = cdtp_EDate.Checked ? s.ToString(StringTable.DecodeString(-1737370918)) : string.Empty;

                s = cdtp_BDate2.Value;
                s = s.Date;
                string sDate2 = cdtp_BDate2.Checked ? s.ToString(StringTable.DecodeString(-1737370918)) : string.Empty;

                s = cdtp_EDate2.Value;
                s = s.Date;
                string eDate2 = cdtp_EDate2.Checked ? s.ToString(StringTable.DecodeString(-1737370918)) : string.Empty;

                // Condition mode sends both date ranges, formatted the same way, and uses the
                // changes query instead of the plain one.
                ShowChangedSignals(txt_Code.Text.Trim(), sDate, eDate, sDate2, eDate2);
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// 设置数据表
    /// </summary>
    private void InitSignalTable()
    {
        //设置表格列标题
        m_dtSignalList = new DataTable();

        //买卖代码
        m_dtSignalList.Columns.Add(ColumnNames.Code);
        //证券类型
        m_dtSignalList.Columns.Add(ColumnNames.Kind);
        //证券简称
        m_dtSignalList.Columns.Add(ColumnNames.Name);
        //信号产生日期
        m_dtSignalList.Columns.Add(ColumnNames.Created);
        //信号触发日期
        m_dtSignalList.Columns.Add(ColumnNames.Triggered);
        //信号内容
        m_dtSignalList.Columns.Add(ColumnNames.Signal);

        // Binding generates one grid column per table column, named after the DataTable columns.
        // Every grid column lookup by name below depends on this order: add the columns first,
        // then bind.
        dgv_list.DataSource = m_dtSignalList;
        //证券类型
        dgv_list.Columns[ColumnNames.Kind].Visible = false;
        dgv_list.Columns[ColumnNames.Code].HeaderText = StringTable.DecodeString(-1737370901);
        dgv_list.Columns[ColumnNames.Name].HeaderText = StringTable.DecodeString(-1737370912);
        dgv_list.Columns[ColumnNames.Created].HeaderText = StringTable.DecodeString(-1737370891);
        dgv_list.Columns[ColumnNames.Triggered].HeaderText = StringTable.DecodeString(-1737371130);
        dgv_list.Columns[ColumnNames.Signal].HeaderText = StringTable.DecodeString(-1737371113);

        // Fixed widths stop auto-sizing for the four narrow columns. The Signal column fills
        // whatever width is left but never goes below 150.
        dgv_list.Columns[ColumnNames.Code].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        dgv_list.Columns[ColumnNames.Code].Width = 70;
        dgv_list.Columns[ColumnNames.Code].DefaultCellStyle.Alignment = DataGridViewContentAlignment.BottomCenter;
        dgv_list.Columns[ColumnNames.Name].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        dgv_list.Columns[ColumnNames.Name].Width = 200;
        dgv_list.Columns[ColumnNames.Name].DefaultCellStyle.Alignment = DataGridViewContentAlignment.BottomCenter;
        dgv_list.Columns[ColumnNames.Created].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        dgv_list.Columns[ColumnNames.Created].Width = 150;
        dgv_list.Columns[ColumnNames.Created].DefaultCellStyle.Alignment = DataGridViewContentAlignment.BottomCenter;
        dgv_list.Columns[ColumnNames.Triggered].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        dgv_list.Columns[ColumnNames.Triggered].Width = 150;
        dgv_list.Columns[ColumnNames.Triggered].DefaultCellStyle.Alignment = DataGridViewContentAlignment.BottomCenter;

        dgv_list.Columns[ColumnNames.Signal].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        dgv_list.Columns[ColumnNames.Signal].MinimumWidth = 150;
        dgv_list.Columns[ColumnNames.Signal].DefaultCellStyle.Alignment = DataGridViewContentAlignment.BottomLeft;

        // Programmatic sort mode means clicking a header doesn't reorder rows by itself. Any
        // sorting would have to be coded, which would also need to work with the paged slice.
        foreach (DataGridViewColumn dgvc in dgv_list.Columns)
        {
            dgvc.SortMode = DataGridViewColumnSortMode.Programmatic;
        }
    }

    /// <summary>
    /// 获取表格数据
    /// </summary>
    /// <returns></returns>
    private DataTable GetRecordList()
    {
        // Before any query the field holds a table with no columns. It is then given the same six
        // columns as the signal table, so ShowPage sees an empty table with the right schema
        // rather than nothing.
        if (m_dtRecordList == null || m_dtRecordList.Columns.Count <= 0)
        {
            m_dtRecordList = new DataTable();
            //买卖代码
            m_dtRecordList.Columns.Add(ColumnNames.Code);
            //证券类型
            m_dtRecordList.Columns.Add(ColumnNames.Kind);
            //证券简称
            m_dtRecordList.Columns.Add(ColumnNames.Name);
            //信号产生日期
            m_dtRecordList.Columns.Add(ColumnNames.Created);
            //信号触发日期
            m_dtRecordList.Columns.Add(ColumnNames.Triggered);
            //信号内容
            m_dtRecordList.Columns.Add(ColumnNames.Signal);
        }

        return m_dtRecordList;
    }

    /// <summary>
    /// 设置表格数据
    /// </summary>
    /// <param name="dt"></param>
    private void SetRecordList(DataTable dt)
    {
        // The table passed in is stored by reference, so later edits to it show up in every
        // following page.
        m_dtRecordList = dt;
    }

    /// <summary>
    /// 获取显示列表
    /// </summary>
    /// <param name="pCode"></param>
    /// <param name="pStartdate"></param>
    /// <param name="pEnddate"></param>
    /// <returns></returns>
    public static string[] FetchRecordsByKeyword(string pCode, string pStartdate, string pEnddate)
    {
        try
        {
            string wResult = string.Empty;
            // The URL is built by filling a shared format string with the API base address, the
            // code and both date strings, in that order of arguments.
            string wURL = string.Format(Helpers.SignalsQueryFormat, AppConfig.ApiUrl, pCode, pStartdate, pEnddate);

            wResult = new HttpDataClient().FetchText(wURL);
            // The response text is split on a decoded separator string, and empty pieces are
            // dropped, so a trailing separator adds no blank record.
            return wResult.Split(new string[] { StringTable.DecodeString(-1737397666) }, StringSplitOptions.RemoveEmptyEntries);
        }
        catch (Exception ex)
        {
            // Any failure in building the URL or fetching the text shows its message and returns
            // null instead of throwing.
            MessageBox.Show(ex.Message, StringTable.DecodeString(-1737365735), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return null;
        }
    }

    /// <summary>
    /// 获取切换列表
    /// </summary>
    /// <param name="pCode"></param>
    /// <param name="pStartdate"></param>
    /// <param name="pEnddate"></param>
    /// <param name="pStartdate2"></param>
    /// <param name="pEnddate2"></param>
    /// <returns></returns>
    public static string[] FetchRecordsByKeywordAndDates(string pCode, string pStartdate, string pEnddate, string pStartdate2, string pEnddate2)
    {
        try
        {
            string wResult = string.Empty;
            // The five arguments fill the changes format string in the order code, first range and
            // second range.
            string wURL = string.Format(Helpers.SignalChangesQueryFormat, pCode, pStartdate, pEnddate, pStartdate2, pEnddate2);

            wResult = new HttpDataClient().FetchText(wURL);
            return wResult.Split(new string[] { StringTable.DecodeString(-1737397666) }, StringSplitOptions.RemoveEmptyEntries);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, StringTable.DecodeString(-1737365735), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return null;
        }
    }

    /// <summary>
    /// 显示列表
    /// </summary>
    private void ShowSignals(string pCode, string pStartdate, string pEnddate)
    {
        try
        {
            string[] wRealTimeResult = FetchRecordsByKeyword(pCode, pStartdate, pEnddate);
            // Copy keeps the grid table's schema but also its current page of rows, so Rows.Clear
            // is needed to avoid mixing old rows into the new result.
            DataTable newdt = m_dtSignalList.Copy();

            newdt.Rows.Clear();

            DataRow dr;
            string[] wColumns;

            // The result is left empty when the first line equals either of two decoded marker
            // strings. If the fetch returned null, this Length access throws and the catch ends
            // the method without changing the grid.
            if ((wRealTimeResult.Length > 0) && ((wRealTimeResult[0] != StringTable.DecodeString(-1737407850)) && (wRealTimeResult[0] != StringTable.DecodeString(-1737393868))))
            {
                for (int i = 0; i < wRealTimeResult.Length; i++)
                {
                    //赋值表格
                    wColumns = wRealTimeResult[i].Split('|');
                    dr = newdt.NewRow();

                    dr[ColumnNames.Code] = wColumns[0];
                    dr[ColumnNames.Name] = wColumns[1];
                    dr[ColumnNames.Created] = wColumns[2];
                    // The response carries no kind, so the hidden Kind column is always blank.
                    dr[ColumnNames.Kind] = string.Empty;
                    dr[ColumnNames.Triggered] = wColumns[3];
                    dr[ColumnNames.Signal] = wColumns[4];

                    newdt.Rows.Add(dr);
                }
            }
            // ShowRecords replaces the kept result and goes back to page 1, even when no rows were
            // added.
            ShowRecords(newdt);
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// 显示列表
    /// </summary>
    private void ShowChangedSignals(string pCode, string pStartdate, string pEnddate, string pStartdate2, string pEnddate2)
    {
        try
        {
            string[] wRealTimeResult = FetchRecordsByKeywordAndDates(pCode, pStartdate, pEnddate, pStartdate2, pEnddate2);
            DataTable newdt = m_dtSignalList.Copy();

            newdt.Rows.Clear();

            DataRow dr;
            string[] wColumns;

            // The same marker test and row layout as ShowSignals apply here, so both result kinds
            // fill the same six columns.
            if ((wRealTimeResult.Length > 0) && ((wRealTimeResult[0] != StringTable.DecodeString(-1737407850)) && (wRealTimeResult[0] != StringTable.DecodeString(-1737393868))))
            {
                for (int i = 0; i < wRealTimeResult.Length; i++)
                {
                    //赋值表格
                    wColumns = wRealTimeResult[i].Split('|');
                    dr = newdt.NewRow();

                    dr[ColumnNames.Code] = wColumns[0];
                    dr[ColumnNames.Name] = wColumns[1];
                    dr[ColumnNames.Created] = wColumns[2];
                    dr[ColumnNames.Kind] = string.Empty;
                    dr[ColumnNames.Triggered] = wColumns[3];
                    dr[ColumnNames.Signal] = wColumns[4];

                    newdt.Rows.Add(dr);
                }
            }
            ShowRecords(newdt);
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Keeps the records found and shows their first page.
    /// </summary>
    private void ShowRecords(DataTable records)
    {
        // The record count must be set before LoadPageInfo, which derives the last page from it.
        SetRecordList(records);
        m_recordCount = records.Rows.Count;
        ToolbarNumLabelCurrent.Text = StringTable.DecodeString(-1737393868);
        // FirstIndex is stored as a long, and the navigation handlers later store long values too.
        // ShowPage reads it with Convert.ToInt64 either way.
        m_inputparams[ColumnNames.FirstIndex] = 1L;
        m_inputparams[ColumnNames.PageSize] = long.Parse(ToolbarComboxPageSize.Text.Trim());
        LoadPageInfo();
        ShowPage();
    }

    /// <summary>
    /// Shows the page of the records that m_inputparams asks for (first index from 1, page size).
    /// </summary>
    private void ShowPage()
    {
        // ShowPage reads only m_inputparams and the kept table, so callers must update both keys
        // before calling it.
        DataTable records = GetRecordList();
        long first = Convert.ToInt64(m_inputparams[ColumnNames.FirstIndex]);
        long size = Convert.ToInt64(m_inputparams[ColumnNames.PageSize]);
        // Clearing and refilling the bound table redraws the grid in place, so the column setup
        // from InitSignalTable is kept.
        m_dtSignalList.Rows.Clear();
        // FirstIndex counts from 1 and i counts from 0. Example: first 41 and size 20 copy rows 40
        // to 59. The i >= 0 and row-count bounds keep a bad offset or a short last page in range.
        for (long i = first - 1; i >= 0 && i < records.Rows.Count && i < first - 1 + size; i++)
        {
            // ImportRow copies the row's values into the grid table, so the kept table isn't
            // changed by paging.
            m_dtSignalList.ImportRow(records.Rows[(int)i]);
        }
    }

    /// <summary>
    /// 选择日期查询事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void rbtn_All_CheckedChanged(object sender, EventArgs e)
    {
        // CheckedChanged fires on both radio buttons when the choice moves, so each handler acts
        // only for the button that became checked.
        if (rbtn_All.Checked)
        {
            label2.Visible = false;
            cdtp_BDate2.Visible = false;
            label1.Visible = false;
            cdtp_EDate2.Visible = false;
        }
    }

    /// <summary>
    /// 选择条件查询事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void rbtn_Condition_CheckedChanged(object sender, EventArgs e)
    {
        if (rbtn_Condition.Checked)
        {
            label2.Visible = true;
            label1.Visible = true;
            cdtp_BDate2.Visible = true;
            cdtp_EDate2.Visible = true;
        }
    }

    /// <summary>
    /// 条件重置事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btn_Reset_Click(object sender, EventArgs e)
    {
        // Checking All also hides the second date range through its CheckedChanged handler.
        rbtn_All.Checked = true;
        cdtp_BDate.Value = AppConfig.StartDate;
        cdtp_EDate.Value = AppConfig.StartDate;
        cdtp_BDate2.Value = AppConfig.StartDate;
        cdtp_EDate2.Value = AppConfig.StartDate;
        // The values are set before the checks are cleared, so the pickers keep
        // AppConfig.StartDate as the date shown when they are checked again.
        cdtp_BDate.Checked = false;
        cdtp_EDate.Checked = false;
        cdtp_BDate2.Checked = false;
        cdtp_EDate2.Checked = false;
        txt_Code.Text = string.Empty;
    }

    /// <summary>
    /// 重置默认显示
    /// </summary>
    private void ResetDefaultDisplay()
    {
        rbtn_All.Checked = true;
        // btn_Reset_Click sets rbtn_All again, so the line before only makes sure the second range
        // is hidden first.
        btn_Reset_Click(this, new EventArgs());

        // The page size gets the same decoded string as the first item in the page-size list.
        ToolbarComboxPageSize.Text = StringTable.DecodeString(-1737371096);
        ToolbarNumLabelCurrent.Text = StringTable.DecodeString(-1737393868);
        LoadPageInfo();
    }

    /// <summary>
    /// 加载分页信息
    /// </summary>
    private void LoadPageInfo()
    {
        // The count label is built as a decoded prefix, the record count and a decoded suffix.
        ToolbarNumLabelCount.Text = StringTable.DecodeString(-1737371104) + m_recordCount.ToString() + StringTable.DecodeString(-1737371081);
        int wSize = System.Convert.ToInt32(ToolbarComboxPageSize.Text.Trim());

        // The page count rounds up. Example: 45 records with size 20 give 45/20+1 = 3 pages, 40
        // records give 2, and 0 records give a last page of 0.
        if (m_recordCount % wSize > 0)
        {
            this.ToolbarNumLabelLastPage.Text = ((int)(m_recordCount / wSize + 1)).ToString();
        }
        else
        {
            this.ToolbarNumLabelLastPage.Text = ((int)(m_recordCount / wSize)).ToString();
        }
    }

    /// <summary>
    /// 资源
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// The designer container, if one was created, is disposed together with the form; the base
    /// class disposes the child controls.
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
    /// Creates and lays out the filter panel, the grid and the paging toolbar, and attaches the
    /// Load, query, reset, radio, double-click, navigation and page-size handlers. The three date
    /// pickers and the second range all start unchecked, and every control name and caption comes
    /// from decoded strings.
    /// </summary>
    private void InitializeComponent()
    {
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordSearchForm));
        panel1 = new System.Windows.Forms.Panel();
        groupBox1 = new System.Windows.Forms.GroupBox();
        txt_Code = new System.Windows.Forms.TextBox();
        rbtn_Condition = new System.Windows.Forms.RadioButton();
        rbtn_All = new System.Windows.Forms.RadioButton();
        label3 = new System.Windows.Forms.Label();
        label7 = new System.Windows.Forms.Label();
        cdtp_EDate2 = new System.Windows.Forms.DateTimePicker();
        cdtp_BDate = new System.Windows.Forms.DateTimePicker();
        label4 = new System.Windows.Forms.Label();
        label1 = new System.Windows.Forms.Label();
        cdtp_EDate = new System.Windows.Forms.DateTimePicker();
        label2 = new System.Windows.Forms.Label();
        cdtp_BDate2 = new System.Windows.Forms.DateTimePicker();
        btn_Query = new System.Windows.Forms.Button();
        btn_Reset = new System.Windows.Forms.Button();
        dgv_list = new System.Windows.Forms.DataGridView();
        ToolbarButtonFrist = new System.Windows.Forms.ToolStripButton();
        ToolbarButtonPrev = new System.Windows.Forms.ToolStripButton();
        ToolbarButtonNext = new System.Windows.Forms.ToolStripButton();
        ToolbarButtonLast = new System.Windows.Forms.ToolStripButton();
        ToolbarSplitBarPage1 = new System.Windows.Forms.ToolStripSeparator();
        ToolbarNumLabelCurrent = new System.Windows.Forms.ToolStripLabel();
        ToolbarLabel3 = new System.Windows.Forms.ToolStripLabel();
        ToolbarNumLabelLastPage = new System.Windows.Forms.ToolStripLabel();
        ToolbarNumLabelNext = new System.Windows.Forms.ToolStripLabel();
        ToolbarSplitBarPage3 = new System.Windows.Forms.ToolStripSeparator();
        ToolbarNumLabelCount = new System.Windows.Forms.ToolStripLabel();
        ToolbarSplitBarPage2 = new System.Windows.Forms.ToolStripSeparator();
        ToolbarNumLabelMaxCount = new System.Windows.Forms.ToolStripLabel();
        ToolbarComboxPageSize = new System.Windows.Forms.ToolStripComboBox();
        ToolbarLabel4 = new System.Windows.Forms.ToolStripLabel();
        ToolbarSplitBarPage4 = new System.Windows.Forms.ToolStripSeparator();
        ToolbarJava = new System.Windows.Forms.ToolStrip();
        panel1.SuspendLayout();
        groupBox1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(dgv_list)).BeginInit();
        ToolbarJava.SuspendLayout();
        SuspendLayout();
        // 
        // panel1
        // 
        panel1.BackColor = System.Drawing.SystemColors.Control;
        panel1.Controls.Add(groupBox1);
        panel1.Controls.Add(btn_Query);
        panel1.Controls.Add(btn_Reset);
        panel1.Dock = System.Windows.Forms.DockStyle.Top;
        panel1.Location = new System.Drawing.Point(0, 0);
        panel1.Name = StringTable.DecodeString(-1737371062);
        panel1.Size = new System.Drawing.Size(1008, 137);
        panel1.TabIndex = 3;
        // 
        // groupBox1
        // 
        groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        groupBox1.Controls.Add(txt_Code);
        groupBox1.Controls.Add(rbtn_Condition);
        groupBox1.Controls.Add(rbtn_All);
        groupBox1.Controls.Add(label3);
        groupBox1.Controls.Add(label7);
        groupBox1.Controls.Add(cdtp_EDate2);
        groupBox1.Controls.Add(cdtp_BDate);
        groupBox1.Controls.Add(label4);
        groupBox1.Controls.Add(label1);
        groupBox1.Controls.Add(cdtp_EDate);
        groupBox1.Controls.Add(label2);
        groupBox1.Controls.Add(cdtp_BDate2);
        groupBox1.Location = new System.Drawing.Point(12, 0);
        groupBox1.Name = StringTable.DecodeString(-1737371043);
        groupBox1.Size = new System.Drawing.Size(984, 97);
        groupBox1.TabIndex = 11;
        groupBox1.TabStop = false;
        // 
        // txt_Code
        // 
        txt_Code.Location = new System.Drawing.Point(95, 37);
        txt_Code.Name = StringTable.DecodeString(-1737371027);
        txt_Code.Size = new System.Drawing.Size(226, 21);
        txt_Code.TabIndex = 1;
        // 
        // rbtn_Condition
        // 
        rbtn_Condition.AutoSize = true;
        rbtn_Condition.Location = new System.Drawing.Point(210, 9);
        rbtn_Condition.Name = StringTable.DecodeString(-1737371010);
        rbtn_Condition.Size = new System.Drawing.Size(71, 16);
        rbtn_Condition.TabIndex = 1;
        rbtn_Condition.TabStop = true;
        rbtn_Condition.Text = StringTable.DecodeString(-1737370746);
        rbtn_Condition.UseVisualStyleBackColor = true;
        rbtn_Condition.CheckedChanged += new System.EventHandler(rbtn_Condition_CheckedChanged);
        // 
        // rbtn_All
        // 
        rbtn_All.AutoSize = true;
        rbtn_All.Location = new System.Drawing.Point(95, 9);
        rbtn_All.Name = StringTable.DecodeString(-1737370729);
        rbtn_All.Size = new System.Drawing.Size(71, 16);
        rbtn_All.TabIndex = 0;
        rbtn_All.Text = StringTable.DecodeString(-1737370689);
        rbtn_All.UseVisualStyleBackColor = true;
        rbtn_All.CheckedChanged += new System.EventHandler(rbtn_All_CheckedChanged);
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Location = new System.Drawing.Point(39, 40);
        label3.Name = StringTable.DecodeString(-1737370704);
        label3.Size = new System.Drawing.Size(41, 12);
        label3.TabIndex = 0;
        label3.Text = StringTable.DecodeString(-1737370688);
        // 
        // label7
        // 
        label7.AutoSize = true;
        label7.Location = new System.Drawing.Point(15, 71);
        label7.Name = StringTable.DecodeString(-1737370669);
        label7.Size = new System.Drawing.Size(77, 12);
        label7.TabIndex = 2;
        label7.Text = StringTable.DecodeString(-1737370656);
        // 
        // cdtp_EDate2
        // 
        cdtp_EDate2.Checked = false;
        cdtp_EDate2.CustomFormat = StringTable.DecodeString(-1737360936);
        cdtp_EDate2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
        cdtp_EDate2.Location = new System.Drawing.Point(547, 67);
        cdtp_EDate2.Name = StringTable.DecodeString(-1737370867);
        cdtp_EDate2.ShowCheckBox = true;
        cdtp_EDate2.Size = new System.Drawing.Size(102, 21);
        cdtp_EDate2.TabIndex = 8;
        // 
        // cdtp_BDate
        // 
        cdtp_BDate.Checked = false;
        cdtp_BDate.CustomFormat = StringTable.DecodeString(-1737360936);
        cdtp_BDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
        cdtp_BDate.Location = new System.Drawing.Point(95, 67);
        cdtp_BDate.Name = StringTable.DecodeString(-1737370860);
        cdtp_BDate.ShowCheckBox = true;
        cdtp_BDate.Size = new System.Drawing.Size(97, 21);
        cdtp_BDate.TabIndex = 0;
        // 
        // label4
        // 
        label4.AutoSize = true;
        label4.Location = new System.Drawing.Point(198, 71);
        label4.Name = StringTable.DecodeString(-1737370821);
        label4.Size = new System.Drawing.Size(17, 12);
        label4.TabIndex = 3;
        label4.Text = StringTable.DecodeString(-1737370831);
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(522, 71);
        label1.Name = StringTable.DecodeString(-1737370808);
        label1.Size = new System.Drawing.Size(17, 12);
        label1.TabIndex = 7;
        label1.Text = StringTable.DecodeString(-1737370831);
        // 
        // cdtp_EDate
        // 
        cdtp_EDate.Checked = false;
        cdtp_EDate.CustomFormat = StringTable.DecodeString(-1737360936);
        cdtp_EDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
        cdtp_EDate.Location = new System.Drawing.Point(223, 67);
        cdtp_EDate.Name = StringTable.DecodeString(-1737370800);
        cdtp_EDate.ShowCheckBox = true;
        cdtp_EDate.Size = new System.Drawing.Size(98, 21);
        cdtp_EDate.TabIndex = 4;
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new System.Drawing.Point(342, 71);
        label2.Name = StringTable.DecodeString(-1737370759);
        label2.Size = new System.Drawing.Size(77, 12);
        label2.TabIndex = 5;
        label2.Text = StringTable.DecodeString(-1737371489);
        // 
        // cdtp_BDate2
        // 
        cdtp_BDate2.Checked = false;
        cdtp_BDate2.CustomFormat = StringTable.DecodeString(-1737360936);
        cdtp_BDate2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
        cdtp_BDate2.Location = new System.Drawing.Point(422, 67);
        cdtp_BDate2.Name = StringTable.DecodeString(-1737371476);
        cdtp_BDate2.ShowCheckBox = true;
        cdtp_BDate2.Size = new System.Drawing.Size(98, 21);
        cdtp_BDate2.TabIndex = 6;
        // 
        // btn_Query
        // 
        btn_Query.Location = new System.Drawing.Point(107, 103);
        btn_Query.Name = StringTable.DecodeString(-1737371471);
        btn_Query.Size = new System.Drawing.Size(41, 23);
        btn_Query.TabIndex = 9;
        btn_Query.Text = StringTable.DecodeString(-1737371455);
        btn_Query.UseVisualStyleBackColor = true;
        btn_Query.Click += new System.EventHandler(btn_Query_Click);
        // 
        // btn_Reset
        // 
        btn_Reset.Location = new System.Drawing.Point(197, 102);
        btn_Reset.Name = StringTable.DecodeString(-1737371434);
        btn_Reset.Size = new System.Drawing.Size(41, 23);
        btn_Reset.TabIndex = 10;
        btn_Reset.Text = StringTable.DecodeString(-1737371418);
        btn_Reset.UseVisualStyleBackColor = true;
        btn_Reset.Click += new System.EventHandler(btn_Reset_Click);
        // 
        // dgv_list
        // 
        dgv_list.AllowUserToAddRows = false;
        dgv_list.AllowUserToDeleteRows = false;
        dgv_list.AllowUserToResizeRows = false;
        dgv_list.BackgroundColor = System.Drawing.Color.White;
        dgv_list.BorderStyle = System.Windows.Forms.BorderStyle.None;
        dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.ControlDark;
        dataGridViewCellStyle1.Font = new System.Drawing.Font(StringTable.DecodeString(-1737405664), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        dgv_list.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        dgv_list.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dgv_list.Dock = System.Windows.Forms.DockStyle.Fill;
        dgv_list.Location = new System.Drawing.Point(0, 137);
        dgv_list.Name = StringTable.DecodeString(-1737371397);
        dgv_list.ReadOnly = true;
        dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.ButtonShadow;
        dataGridViewCellStyle2.Font = new System.Drawing.Font(StringTable.DecodeString(-1737405664), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        dgv_list.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
        dgv_list.RowTemplate.Height = 23;
        dgv_list.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        dgv_list.Size = new System.Drawing.Size(1008, 424);
        dgv_list.TabIndex = 4;
        dgv_list.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(dgv_list_CellDoubleClick);
        // 
        // ToolbarButtonFrist
        // 
        ToolbarButtonFrist.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        ToolbarButtonFrist.ImageTransparentColor = System.Drawing.Color.Magenta;
        ToolbarButtonFrist.Name = StringTable.DecodeString(-1737371636);
        ToolbarButtonFrist.Size = new System.Drawing.Size(36, 22);
        ToolbarButtonFrist.Text = StringTable.DecodeString(-1737371624);
        ToolbarButtonFrist.ToolTipText = StringTable.DecodeString(-1737371624);
        ToolbarButtonFrist.Click += new System.EventHandler(ToolbarButtonPage1_Click);
        // 
        // ToolbarButtonPrev
        // 
        ToolbarButtonPrev.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        ToolbarButtonPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
        ToolbarButtonPrev.Name = StringTable.DecodeString(-1737371603);
        ToolbarButtonPrev.Size = new System.Drawing.Size(48, 22);
        ToolbarButtonPrev.Text = StringTable.DecodeString(-1737371594);
        ToolbarButtonPrev.ToolTipText = StringTable.DecodeString(-1737371594);
        ToolbarButtonPrev.Click += new System.EventHandler(ToolbarButtonPrev_Click);
        // 
        // ToolbarButtonNext
        // 
        ToolbarButtonNext.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        ToolbarButtonNext.ImageTransparentColor = System.Drawing.Color.Magenta;
        ToolbarButtonNext.Name = StringTable.DecodeString(-1737371575);
        ToolbarButtonNext.Size = new System.Drawing.Size(48, 22);
        ToolbarButtonNext.Text = StringTable.DecodeString(-1737371562);
        ToolbarButtonNext.ToolTipText = StringTable.DecodeString(-1737371562);
        ToolbarButtonNext.Click += new System.EventHandler(ToolbarButtonNext_Click);
        // 
        // ToolbarButtonLast
        // 
        ToolbarButtonLast.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        ToolbarButtonLast.ImageTransparentColor = System.Drawing.Color.Blue;
        ToolbarButtonLast.Name = StringTable.DecodeString(-1737371543);
        ToolbarButtonLast.Size = new System.Drawing.Size(36, 22);
        ToolbarButtonLast.Text = StringTable.DecodeString(-1737371530);
        ToolbarButtonLast.ToolTipText = StringTable.DecodeString(-1737371530);
        ToolbarButtonLast.Click += new System.EventHandler(ToolbarButtonLast_Click);
        // 
        // ToolbarSplitBarPage1
        // 
        ToolbarSplitBarPage1.Name = StringTable.DecodeString(-1737371253);
        ToolbarSplitBarPage1.Size = new System.Drawing.Size(6, 25);
        // 
        // ToolbarNumLabelCurrent
        // 
        ToolbarNumLabelCurrent.Name = StringTable.DecodeString(-1737371221);
        ToolbarNumLabelCurrent.Size = new System.Drawing.Size(15, 22);
        ToolbarNumLabelCurrent.Text = StringTable.DecodeString(-1737393868);
        ToolbarNumLabelCurrent.ToolTipText = StringTable.DecodeString(-1737371208);
        // 
        // ToolbarLabel3
        // 
        ToolbarLabel3.Name = StringTable.DecodeString(-1737371191);
        ToolbarLabel3.Size = new System.Drawing.Size(13, 22);
        ToolbarLabel3.Text = StringTable.DecodeString(-1737366123);
        // 
        // ToolbarNumLabelLastPage
        // 
        ToolbarNumLabelLastPage.Name = StringTable.DecodeString(-1737371181);
        ToolbarNumLabelLastPage.Size = new System.Drawing.Size(15, 22);
        ToolbarNumLabelLastPage.Text = StringTable.DecodeString(-1737393868);
        // 
        // ToolbarNumLabelNext
        // 
        ToolbarNumLabelNext.Name = StringTable.DecodeString(-1737371137);
        ToolbarNumLabelNext.Size = new System.Drawing.Size(20, 22);
        ToolbarNumLabelNext.Text = StringTable.DecodeString(-1737371383);
        // 
        // ToolbarSplitBarPage3
        // 
        ToolbarSplitBarPage3.Name = StringTable.DecodeString(-1737371392);
        ToolbarSplitBarPage3.Size = new System.Drawing.Size(6, 25);
        // 
        // ToolbarNumLabelCount
        // 
        ToolbarNumLabelCount.Name = StringTable.DecodeString(-1737371329);
        ToolbarNumLabelCount.Size = new System.Drawing.Size(63, 22);
        ToolbarNumLabelCount.Text = StringTable.DecodeString(-1737371317);
        ToolbarNumLabelCount.ToolTipText = StringTable.DecodeString(-1737371302);
        // 
        // ToolbarSplitBarPage2
        // 
        ToolbarSplitBarPage2.Name = StringTable.DecodeString(-1737371291);
        ToolbarSplitBarPage2.Size = new System.Drawing.Size(6, 25);
        // 
        // ToolbarNumLabelMaxCount
        // 
        ToolbarNumLabelMaxCount.Name = StringTable.DecodeString(-1737367932);
        ToolbarNumLabelMaxCount.Size = new System.Drawing.Size(29, 23);
        ToolbarNumLabelMaxCount.Text = StringTable.DecodeString(-1737367890);
        // 
        // ToolbarComboxPageSize
        // 
        ToolbarComboxPageSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        ToolbarComboxPageSize.FlatStyle = System.Windows.Forms.FlatStyle.System;
        ToolbarComboxPageSize.Items.AddRange(new object[] { StringTable.DecodeString(-1737371096), StringTable.DecodeString(-1737367901), StringTable.DecodeString(-1737367878), StringTable.DecodeString(-1737418504) });
        ToolbarComboxPageSize.Name = StringTable.DecodeString(-1737367887);
        ToolbarComboxPageSize.Size = new System.Drawing.Size(80, 25);
        ToolbarComboxPageSize.ToolTipText = StringTable.DecodeString(-1737367842);
        ToolbarComboxPageSize.SelectedIndexChanged += new System.EventHandler(ToolbarComboxPageSize_SelectedIndexChanged);
        // 
        // ToolbarLabel4
        // 
        ToolbarLabel4.Name = StringTable.DecodeString(-1737367831);
        ToolbarLabel4.Size = new System.Drawing.Size(19, 22);
        ToolbarLabel4.Text = StringTable.DecodeString(-1737367821);
        // 
        // ToolbarSplitBarPage4
        // 
        ToolbarSplitBarPage4.Name = StringTable.DecodeString(-1737364379);
        ToolbarSplitBarPage4.Size = new System.Drawing.Size(6, 25);
        // 
        // ToolbarJava
        // 
        ToolbarJava.Dock = System.Windows.Forms.DockStyle.Bottom;
        ToolbarJava.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { ToolbarButtonFrist, ToolbarButtonPrev, ToolbarButtonNext, ToolbarButtonLast, ToolbarSplitBarPage1, ToolbarNumLabelCurrent, ToolbarLabel3, ToolbarNumLabelLastPage, ToolbarNumLabelNext, ToolbarSplitBarPage3, ToolbarNumLabelCount, ToolbarSplitBarPage2, ToolbarNumLabelMaxCount, ToolbarComboxPageSize, ToolbarLabel4, ToolbarSplitBarPage4 });
        ToolbarJava.Location = new System.Drawing.Point(0, 536);
        ToolbarJava.Name = StringTable.DecodeString(-1737364408);
        ToolbarJava.Size = new System.Drawing.Size(1008, 25);
        ToolbarJava.TabIndex = 5;
        ToolbarJava.Text = StringTable.DecodeString(-1737364408);
        //
        // frmSignalList
        //
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(1008, 561);
        Controls.Add(ToolbarJava);
        Controls.Add(dgv_list);
        Controls.Add(panel1);
        Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.DecodeString(-1737398732))));
        Name = StringTable.DecodeString(-1737368054);
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = StringTable.DecodeString(-1737368036);
        Load += new System.EventHandler(frmSignalList_Load);
        panel1.ResumeLayout(false);
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(dgv_list)).EndInit();
        ToolbarJava.ResumeLayout(false);
        ToolbarJava.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    private Panel panel1;
    private GroupBox groupBox1;
    private TextBox txt_Code;
    private RadioButton rbtn_Condition;
    private RadioButton rbtn_All;
    private Label label3;
    private Label label7;
    private DateTimePicker cdtp_EDate2;
    private DateTimePicker cdtp_BDate;
    private Label label4;
    private Label label1;
    private DateTimePicker cdtp_EDate;
    private Label label2;
    private DateTimePicker cdtp_BDate2;
    private Button btn_Query;
    private Button btn_Reset;
    /// <summary>
    /// dgv_list is bound to m_dtSignalList in InitSignalTable, so it always shows only the current
    /// page.
    /// </summary>
    private DataGridView dgv_list;
    private ToolStripButton ToolbarButtonFrist;
    private ToolStripButton ToolbarButtonLast;
    private ToolStripButton ToolbarButtonNext;
    /// <summary>
    /// The page-size combo box is a drop-down list, so its Text is always one of the four listed
    /// items. Paging code parses that Text as a number.
    /// </summary>
    private ToolStripComboBox ToolbarComboxPageSize;
    private ToolStripButton ToolbarButtonPrev;
    /// <summary>
    /// The last-page label text is set only by LoadPageInfo. The Next and Last handlers parse it as
    /// the page limit.
    /// </summary>
    private ToolStripLabel ToolbarNumLabelLastPage;
    private ToolStripSeparator ToolbarSplitBarPage1;
    private ToolStripSeparator ToolbarSplitBarPage3;
    private ToolStripSeparator ToolbarSplitBarPage2;
    /// <summary>
    /// The current-page label text is the current page number that every navigation handler reads
    /// and rewrites.
    /// </summary>
    private ToolStripLabel ToolbarNumLabelCurrent;
    private ToolStripLabel ToolbarNumLabelCount;
    private ToolStripLabel ToolbarNumLabelMaxCount;
    private ToolStripLabel ToolbarLabel4;
    private ToolStripLabel ToolbarLabel3;
    private ToolStripLabel ToolbarNumLabelNext;
    private ToolStripSeparator ToolbarSplitBarPage4;
    private ToolStrip ToolbarJava;
}
