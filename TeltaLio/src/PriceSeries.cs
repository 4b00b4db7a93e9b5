// The program's per-symbol trading parameters (AppConfig.SymbolParameters, filled by Helpers.LoadPriceSeries
// from the quote list): the spread between ask and bid, and the least distance of a stop or limit from the price.
public sealed class PriceSeries
{
    private readonly decimal spread;
    private readonly decimal stopDistance;

    /// <summary>
    /// The values are fixed once constructed. No sign or range is checked.
    /// </summary>
    public PriceSeries(decimal spread, decimal stopDistance)
    {
        this.spread = spread;
        this.stopDistance = stopDistance;
    }

    public decimal GetSpread()
    {
        return spread;
    }

    public decimal GetStopDistance()
    {
        return stopDistance;
    }
}
