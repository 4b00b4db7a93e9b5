using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>
/// class to hold the chart data but not the chart
/// </summary>
public sealed class SparklineData
{

	/// <summary>
	/// Both lists start empty, so a new instance can be filled without null checks.
	/// </summary>
	public int Index;

	/// <summary>
	/// Top of the panel, as a share of the chart's height
	/// </summary>
	public double Top;

	/// <summary>
	/// Bottom of the panel, as a share of the chart's height
	/// </summary>
	public double Bottom;

	/// <summary>
	/// Chart data
	/// </summary>
	public List<IndicatorState> Indicators = new List<IndicatorState>();

	/// <summary>
	/// Drawings of the panel
	/// </summary>
	public List<DrawingSettings> Drawings = new List<DrawingSettings>();
}
