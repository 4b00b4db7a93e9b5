public sealed partial class ProductRecord
{
    /// <summary>
    /// The side of a record: the order ticket's type list holds Buy (index 0) and Sell (index 1).
    /// </summary>
    public enum Dimensions
    {
        /// <summary>
        /// The values are the type list's indexes, so Buy must stay 0 and Sell 1.
        /// </summary>
        Buy,
        Sell
    }
}
