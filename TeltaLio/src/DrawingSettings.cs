/*
 * Holds the settings for one chart drawing as public mutable fields: panel, type, two anchor
 * points, text, colour, line style and layer.
 */
using System;
using System.Drawing;

using STOCKCHARTXLib;

public sealed class DrawingSettings
{
  public int Panel;

  public string Name = String.Empty;

  public DrawingType DrawType = (DrawingType)23;

  /// <summary>
  /// X coordinates are integers and Y values are doubles.
  /// </summary>
  public int X1 = 0;
  public double Y1 = 0;
  public int X2 = 0;
  public double Y2 = 0;
  public bool Selectable = true;

  public string Text = string.Empty;
  public int OleColor = ColorTranslator.ToOle(Color.Empty);
  public int LineStyle = 0;
  public int LineWidth = 1;
  public ZOrder Layer = (ZOrder)1;

  public DrawingSettings() { }
}
