using System;
using System.Drawing;

using STOCKCHARTXLib;

public sealed class DrawingSettings
{
  public int Index;

  public string Label = String.Empty;

  public DrawingType DrawType = (DrawingType)23;

  public int Offset = 0;
  public double Scale = 0;
  public int Precision = 0;
  public double Weight = 0;
  public bool Visible = true;

  public string Note = string.Empty;
  public int OleColor = ColorTranslator.ToOle(Color.Empty);
  public int Margin = 0;
  public int LineWidth = 1;
  public ZOrder Layer = (ZOrder)1;

  public DrawingSettings() { }
}
