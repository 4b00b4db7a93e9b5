// OrdersView's nested order types: their enums and texts (the record fields are in OrdersView.cs); OrdersView3
// (OrdersView3.cs) uses the same ones. Texts are the enum names, as the grids show them and compare them.
using System;
using MOMS.Comm.Common;

public sealed partial class OrdersView
{
    public sealed partial class OrderEnums
    {
        public enum OrderStatus
        {
            None,
            Unchanged,
            Pending,
            Active,
            Filled,
            Completed,
            Cancelled,
            CancelRequested,
            Rejected,
            Expired,
            Restore
        }

        public enum OrderCategory
        {
            None,
            Buy,
            Sell
        }

        public static string ToText(BuySell side)
        {
            // Every value other than BuySell.Buy shows as "Sell".
            return side == BuySell.Buy ? "Buy" : "Sell";
        }

        public static string ToText(OrderStatus status)
        {
            return status.ToString();
        }

        public static string ToText(OrderCategory category)
        {
            // None shows as an empty cell, not as the word None.
            return category == OrderCategory.None ? string.Empty : category.ToString();
        }

        /// <summary>The status a grid cell shows (None for any other text).</summary>
        public static OrderStatus ParseStatus(string text)
        {
            OrderStatus status;
            // TryParse ignores case and also accepts numeric text such as "3". IsDefined then
            // turns a number outside the enum into None, so a cell never yields an undefined
            // status.
            return Enum.TryParse(text, true, out status) && Enum.IsDefined(typeof(OrderStatus), status) ? status : OrderStatus.None;
        }
    }

    public sealed partial class OrderRecord
    {
        public enum RecordKind
        {
            None,
            Normal
        }

        public enum RecordSide
        {
            None,
            Buy,
            Sell
        }

        public static string ToText(RecordKind kind)
        {
            return kind.ToString();
        }

        public static string ToText(RecordSide side)
        {
            return side.ToString();
        }
    }
}
