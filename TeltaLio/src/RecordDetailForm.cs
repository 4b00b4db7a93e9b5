using System;
using System.Windows.Forms;

/// <summary>
/// The records of one code (record search's double-click): all the code's records, as the record API lists them
/// (fields separated by '|'; a single "0" or "1" when there are none).
/// </summary>
public sealed class RecordDetailForm : Form
{
    private readonly ListView recordList = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, GridLines = true };

    public string Code;

    public RecordDetailForm()
    {
        Width = 640;
        Height = 400;
        StartPosition = FormStartPosition.CenterParent;
        Controls.Add(recordList);
        Load += OnLoad;
    }

    private void OnLoad(object sender, EventArgs e)
    {
        Text = Code;
        string format = StringTable.DecodeString(-1737370918);
        // Asks for every record from 1 January 1900 through today, with both dates written in the
        // same decoded format.
        string[] records = RecordSearchForm.FetchRecordsByKeyword(Code, new DateTime(1900, 1, 1).ToString(format), DateTime.Today.ToString(format));
        // A reply with no records is a lone "0" or "1" without any '|', so the list stays empty.
        if (records == null || records[0].IndexOf('|') < 0)
        {
            return;
        }
        foreach (string record in records)
        {
            string[] fields = record.Split('|');
            // Records can differ in field count, so columns grow to fit the widest record seen so
            // far, with blank headers.
            while (recordList.Columns.Count < fields.Length)
            {
                recordList.Columns.Add(string.Empty, 120);
            }
            recordList.Items.Add(new ListViewItem(fields));
        }
    }
}
