using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Resources;

/// <summary>
/// A DataGridViewImageCell that can be used for graphing time related data such as last traded price, volume etc...
/// </summary>
public sealed class SparklineCell : DataGridViewImageCell
{
	/// <summary>
	/// Look of a SparklineCell
	/// </summary>
	public enum SparklineStyle
	{
		/// <summary>
		/// Renders a bar type sparkline with black background
		/// </summary>
		BarBlackType,
		/// <summary>
		/// Renders a bar type sparkline with white background
		/// </summary>
		BarWhiteType,
		/// <summary>
		/// Renders a LED LCD type sparkline with black background and white LED display
		/// </summary>
		LedcBlackType,
		/// <summary>
		/// Renders a LED LCD type sparkline with blue background and white LED display
		/// </summary>
		LedcWhiteType
	}

	//used for optimisation, set while the sparkline is being drawn
	bool isPainting = false;
	//dims of cell
	private Rectangle cellBounds = new Rectangle();
	//name of the column containing the sparkline cell
	private string columnName;
	//cached image to be drawn
	private Bitmap cachedImage = null;
	//width at the last paint event
	private int lastWidth = 0;
	//height at the last paint event
	private int lastHeight = 0;
	//Stores the last n values of our sparkline, this is a service value not a display value
	private List<decimal> samples = new List<decimal>();
	//sets the number of values in service array, originally 50
	private int maxSamples = 50;
	//type of chart
	private SparklineStyle style = SparklineStyle.BarBlackType;
	//pen used for drawing point lines
	private Pen linePen = null;
	//brush used for drawing texts
	private Brush textBrush = null;
	//pen used for drawing outer border
	private Pen borderPen = null;
	//our tiny spark line font
	private Font sparkFont = null;
	//background image to be drawn
	private Image backgroundImage = null;
	/// <summary>
	/// Constructor 1, params type of render and column name
	/// </summary>
	public SparklineCell(SparklineStyle type, string colname)
	{
		style = type;
		columnName = colname;
		ApplyStyle();
		// The background is the value until a grid paints the cell, so something shows before any
		// data arrives.
		Value = backgroundImage;
	}
	/// <summary>
	/// Constructor 2, no params, default type of render = bar on black background
	/// </summary>
	public SparklineCell()
	{
		style = SparklineStyle.BarBlackType;
		ApplyStyle();
		Value = backgroundImage;
	}
	/// <summary>
	/// Gets the max number of spark line values
	/// </summary>
	public int MaxSamples()
	{
		return maxSamples;
	}
	/// <summary>
	/// Sets the max number of spark line values
	/// </summary>
	/// <param name="value">Max number 3-1000</param>
	public void MaxSamples(int value)
	{
		// Accepts 3 through 1000 inclusive. DrawSparkline needs 3 samples before it plots a line.
		if (value >= 3 && value <= 1000)
		{
			maxSamples = value;
		}
		else
		{
			throw new Exception("Value for spark line entities must be > 3 & < 1000");
		}
	}
	/// <summary>
	/// Gets the type of sparkline
	/// </summary>
	public new SparklineStyle Style()
	{
		return style;
	}
	/// <summary>
	/// Sets the type of sparkline
	/// </summary>
	/// <param name="value">Type of sparkline</param>
	public new void Style(SparklineStyle value)
	{
		// ApplyStyle rebuilds the pens, font and background and redraws at once.
		style = value;
		ApplyStyle();
	}
	/// <summary>
	/// Paints the cell
	/// </summary>
	protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
		DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
		DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
		DataGridViewPaintParts paintParts)
	{
		base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText,
			cellStyle, advancedBorderStyle, paintParts);
		// Redraws only when there is no image yet or the cell was resized. Otherwise the bitmap
		// last drawn by AddSample stays the value.
		if (cachedImage == null || cellBounds.Width != lastWidth || cellBounds.Height != lastHeight)
		{
			Value = DrawSparkline(cellBounds);
		}
		// The bounds are kept so AddSample, which gets no paint arguments, can redraw at the last
		// painted size. Before the first paint they are all zero.
		this.cellBounds.Width = cellBounds.Width;
		this.cellBounds.Height = cellBounds.Height;
		this.cellBounds.X = cellBounds.X;
		this.cellBounds.Y = cellBounds.Y;
		lastWidth = cellBounds.Width;
		lastHeight = cellBounds.Height;
	}
	/// <summary>
	/// Adds this value to the spark line
	/// </summary>
	/// <param name="value"></param>
	public void AddSample(decimal value)
	{
		// A value equal to the last one is dropped, so a run of the same price adds one point.
		if (samples.Count == 0 || samples[samples.Count - 1] != value)
		{
			samples.Add(value);
			// This can exceed 1 after MaxSamples is lowered. For example, with 50 samples and a
			// max of 10, the next new value makes 51 and trims 41, leaving the newest 10.
			int remainder = samples.Count - maxSamples;
			if (remainder > 0)
			{
				samples.RemoveRange(0, remainder);
			}
			if (!isPainting)
			{
				Value = DrawSparkline(cellBounds);
			}
		}
	}
	/// <summary>
	/// Draws the sparkline using the data previously set to it
	/// </summary>
	/// <returns>BMP containing the drawn sparkline</returns>
	private Image DrawSparkline(Rectangle rect)
	{
		if (!isPainting || cachedImage == null)
		{
			//repaint flag
			isPainting = true;
			//sanity
			if (rect.Width == 0)
			{
				// With zero width (before any paint) nothing is drawn, and the current cached
				// image, possibly null, is returned.
				return cachedImage;
			}
			//dispose cached image
			if (cachedImage != null)
			{
				cachedImage.Dispose();
			}
			//create empty image
			cachedImage = new Bitmap(rect.Width, rect.Height);
			//create graphics to paint the bitmap
			Graphics toDraw = Graphics.FromImage(cachedImage);
			//paint background image
			using (Image resized = ResizeImage(backgroundImage, rect.Width, rect.Height))
			using (Bitmap currentImage = new Bitmap(resized))
			{
				toDraw.DrawImage(currentImage, 0, 0, currentImage.Width, currentImage.Height);
			}
			//prep to draw
			toDraw.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			//draw border
			toDraw.DrawRectangle(borderPen, 0, 0, rect.Width - 1, rect.Height - 1);
			//Not enough data points
			if (samples.Count < 3)
			{
				// Centres the text vertically. For example, a 20 px cell and a 12 px font give an
				// offset of 4.
				int offset = rect.Height / 2 - sparkFont.Height / 2;
				toDraw.DrawString(" waiting for data...", sparkFont, textBrush, 5, offset);
				toDraw.Dispose();
				isPainting = false;
				return cachedImage;
			}
			//scale the sparkline to fit the cell and provide some padding
			decimal maximum, minimum;
			//track these indeces during loop
			int x, y, lastx = 0, lasty = -1;
			//loop var
			int i;
			//get min and max values
			maximum = samples[0];
			minimum = maximum;
			// Min and max over all kept samples, so the line always spans the full padded height.
			for (i = 1; i <= samples.Count - 1; i++)
			{
				maximum = Math.Max(samples[i], maximum);
				minimum = Math.Min(samples[i], minimum);
			}
			//painting paddings and deltas
			for (i = 0; i <= samples.Count - 1; i++)
			{
				//padding is this qty of pix on each side
				x = i * (rect.Width - 20) / samples.Count;
				//we are padding top and bottom of the cell by 5 units (-10)
				//then adding 5 to the seek offset
				//this gives 5 past and 5 before each way
				y = (int)(((decimal)rect.Height - 10) * (1 - Normalize(samples[i], maximum, minimum)) + 5);
				//handle the first one
				if (lasty == -1)
				{
					// Starting from lastx 0 and lasty = y, the first segment has zero length.
					lasty = y;
				}
				//draw it
				toDraw.DrawLine(linePen, x, y, lastx, lasty);
				lastx = x;
				lasty = y;
			}
			toDraw.Dispose();
			isPainting = false;
			return cachedImage;
		}
		isPainting = false;
		return cachedImage;
	}
	private void ApplyStyle()
	{
		if (linePen != null)
		{
			linePen.Dispose();
		}
		if (borderPen != null)
		{
			borderPen.Dispose();
		}
		if (sparkFont != null)
		{
			sparkFont.Dispose();
		}
		if (backgroundImage != null)
		{
			backgroundImage.Dispose();
		}
		// A wrong resource name gives a null stream, which the Bitmap constructor below rejects.
		Assembly currentassembly = Assembly.GetExecutingAssembly();
		Stream icon = null;
		Color c = Color.White;
		switch (style)
		{
			case SparklineStyle.BarBlackType:
				c = Color.Lime;
				textBrush = new SolidBrush(Color.Lime);
				icon = currentassembly.GetManifestResourceStream("TeltaLio.Green.png");
				break;
			case SparklineStyle.BarWhiteType:
				c = Color.White;
				textBrush = new SolidBrush(Color.White);
				icon = currentassembly.GetManifestResourceStream("TeltaLio.White.png");
				break;
			case SparklineStyle.LedcBlackType:
				c = Color.White;
				textBrush = new SolidBrush(Color.Black);
				icon = currentassembly.GetManifestResourceStream("TeltaLio.WhiteLED1.png");
				break;
			case SparklineStyle.LedcWhiteType:
				c = Color.SteelBlue;
				textBrush = new SolidBrush(Color.Black);
				icon = currentassembly.GetManifestResourceStream("TeltaLio.BlueLED.png");
				break;
			default:
				c = Color.Lime;
				textBrush = new SolidBrush(Color.Black);
				icon = currentassembly.GetManifestResourceStream("TeltaLio.Green.png");
				break;
		}
		backgroundImage = new Bitmap(icon);
		linePen = new Pen(c);
		borderPen = new Pen(c, 2f);
		sparkFont = new Font("Academy Engraved LET", 8.0f, GraphicsUnit.Point);
		// A cell not yet in a grid has no bounds, so only the background is shown.
		if (DataGridView != null)
		{
			Value = DrawSparkline(cellBounds);
		}
		else
		{
			Value = backgroundImage;
		}
	}
	//resizing of image in graphics
	private Image ResizeImage(Image source, int width, int height)
	{
		// Clamped to 1 because Bitmap rejects a zero or negative size.
		if (width < 1)
		{
			width = 1;
		}
		if (height < 1)
		{
			height = 1;
		}
		//temp
		Image resized = new Bitmap(width, height);

		//graphics to draw the resized image
		Graphics resizeGraphics = Graphics.FromImage(resized);

		//set the resize quality modes to high quality
		resizeGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
		resizeGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
		resizeGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
		//draw image with new size
		Rectangle imageRectangle = new Rectangle(0, 0, width, height);
		resizeGraphics.DrawImage(source, imageRectangle);
		resizeGraphics.Dispose();
		return resized;
	}
	//return 0 to 1 depending on value in source, floor and ceiling
	private decimal Normalize(decimal source, decimal ceiling, decimal floor)
	{
		decimal result;
		// Maps source into 0..1 within the range. For example, 15 between 10 and 20 gives 0.5.
		if (ceiling - floor > 0)
		{
			result = (source - floor) / (ceiling - floor);
		}
		else
		{
			result = source;
		}
		return result;
	}
	//clean up
	protected override void Dispose(bool disposing)
	{
		if (linePen != null)
		{
			linePen.Dispose();
		}
		if (borderPen != null)
		{
			borderPen.Dispose();
		}
		if (sparkFont != null)
		{
			sparkFont.Dispose();
		}
		if (backgroundImage != null)
		{
			backgroundImage.Dispose();
		}
		base.Dispose(disposing);
	}
}
