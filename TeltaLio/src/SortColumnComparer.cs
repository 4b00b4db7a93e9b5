/*
 * Sorts ListView items by the date in one sub-item column, descending by default, starting at
 * column 0. Callers pick the column and direction through the setters.
 */
using System;
using System.Collections;
using System.Windows.Forms;

public sealed class SortColumnComparer : IComparer
{
    private int pColumnNumber;
    private SortOrder pSortOrder;
    private readonly CaseInsensitiveComparer pObjectCompare;

    public SortColumnComparer()
    {
        pColumnNumber = 0;
        pSortOrder = SortOrder.Descending;

        pObjectCompare = new CaseInsensitiveComparer();
    }
    public int Compare(object x, object y)
    {
        int compareResult;
        ListViewItem listviewX, listviewY;

        listviewX = (ListViewItem)x;
        listviewY = (ListViewItem)y;

        compareResult = 0;
        try
        {
            // Both texts are parsed with DateTime.Parse. If either fails, or the column index is
            // out of range, the exception is swallowed and the items count as equal.
            compareResult = pObjectCompare.Compare(DateTime.Parse(listviewX.SubItems[pColumnNumber].Text), DateTime.Parse(listviewY.SubItems[pColumnNumber].Text));
        }
        catch (Exception)
        {
        }

        if (pSortOrder == SortOrder.Ascending)
        {
            return compareResult;
        }
        else if (pSortOrder == SortOrder.Descending)
        {
            // Negating reverses the order: an earlier date that compared as -1 now sorts after the
            // later one.
            return -compareResult;
        }
        else
        {
            // Any other order, such as None, leaves all items equal.
            return 0;
        }
    }

    public int GetSortColumn()
    {
        return pColumnNumber;
    }

    public void SetSortColumn(int value)
    {
        pColumnNumber = value;
    }

    public SortOrder GetSortOrder()
    {
        return pSortOrder;
    }

    public void SetSortOrder(SortOrder value)
    {
        pSortOrder = value;
    }
}
