using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>
/// class to hold the chart data but not the chart
/// </summary>
public sealed class SparklineData
{

	public int Rank;

	/// <summary>
	/// Minimum data value (Y axis start of chart)
	/// </summary>
	public double MinValue;

	/// <summary>
	/// Maximum data value
	/// </summary>
	public double MaxValue;

	/// <summary>
	/// Chart data
	/// </summary>
	public List<IndicatorState> Points = new List<IndicatorState>();

	/// <summary>
	/// Plot values
	/// </summary>
	public List<DrawingSettings> Labels = new List<DrawingSettings>();
}
