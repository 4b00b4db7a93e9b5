// Stand-in for ModulusFE.APR, the maker's pattern-recognition library: only the OHLCV bar record the
// project fills from the chart for it (the recognition itself is no longer called by the project).
using System;

namespace ModulusFE.APR
{
    public class Ohlcv
    {
        public DateTime Date { get; set; }
        public double Open { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Close { get; set; }
        public int Volume { get; set; }
    }
}
