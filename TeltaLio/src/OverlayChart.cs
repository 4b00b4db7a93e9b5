/*
 * Draws a dial gauge in its own OnPaint. Angle turns each value into an angle, and OnCircle turns
 * that angle into a point around Center. The parts are painted in a fixed order so later ones lie
 * on top: coloured ranges, base arc, scale lines and numbers, captions, then the needle. Ranges
 * and captions live in five-slot arrays, and RangeIndex and CapIndex pick the slot that
 * single-value properties such as RangeColor or CapText read and write, so the index must be set
 * first. Setting Value clamps it and repaints; the other properties only show at the next paint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

/// <summary>
/// A dial gauge (the advisor result of a chart): a base arc over the value range, coloured ranges, major and
/// minor scale lines with numbers, caption texts and a needle at Value.
/// </summary>
public sealed class OverlayChart : Control
{
    public enum NeedleColorKind { Gray, Red, Green, Blue, Yellow, Violet, Magenta }

    /// <summary>
    /// Backing field of Value. The needle reads it directly, so it only ever holds what the setter
    /// clamped; it starts at 0.
    /// </summary>
    private float value;

    public OverlayChart()
    {
        // Double-buffered user painting keeps frequent Value changes from flickering, and
        // ResizeRedraw repaints the whole control on a resize.
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
    }

    public Color BaseArcColor { get; set; } = Color.Gray;
    /// <summary>
    /// Radii and widths are pixels from Center, and angles are degrees clockwise from 3 o'clock.
    /// The default arc therefore runs from lower left (135) over the top to lower right (405, the
    /// same as 45).
    /// </summary>
    public int BaseArcRadius { get; set; } = 80;
    public int BaseArcStart { get; set; } = 135;
    public int BaseArcSweep { get; set; } = 270;
    public int BaseArcWidth { get; set; } = 2;
    /// <summary>
    /// Picks the caption slot that CapPosition and CapText use. It must stay below the array
    /// lengths (5 by default), or those properties throw IndexOutOfRangeException.
    /// </summary>
    public byte CapIndex { get; set; }
    public Color[] CapColors { get; set; } = new Color[5];
    public Point CapPosition { get { return CapsPositions[CapIndex]; } set { CapsPositions[CapIndex] = value; } }
    public Point[] CapsPositions { get; set; } = new Point[5];
    public string[] CapsTexts { get; set; } = new string[5];
    public string CapText { get { return CapsTexts[CapIndex]; } set { CapsTexts[CapIndex] = value; } }
    public Point Center { get; set; } = new Point(100, 100);
    public float MaxValue { get; set; } = 100f;
    public float MinValue { get; set; }
    public NeedleColorKind NeedleColor1 { get; set; }
    public Color NeedleColor2 { get; set; } = Color.DimGray;
    public int NeedleRadius { get; set; } = 80;
    public int NeedleType { get; set; }
    public int NeedleWidth { get; set; } = 2;
    public byte RangeIndex { get; set; }
    public Color RangeColor { get { return RangesColors[RangeIndex]; } set { RangesColors[RangeIndex] = value; } }
    public bool RangeEnabled { get { return RangesEnabled[RangeIndex]; } set { RangesEnabled[RangeIndex] = value; } }
    public float RangeEndValue { get { return RangesEndValues[RangeIndex]; } set { RangesEndValues[RangeIndex] = value; } }
    public int RangeInnerRadius { get { return RangesInnerRadii[RangeIndex]; } set { RangesInnerRadii[RangeIndex] = value; } }
    public int RangeOuterRadius { get { return RangesOuterRadii[RangeIndex]; } set { RangesOuterRadii[RangeIndex] = value; } }
    public Color[] RangesColors { get; set; } = new Color[5];
    public bool[] RangesEnabled { get; set; } = new bool[5];
    public float[] RangesEndValues { get; set; } = new float[5];
    public int[] RangesInnerRadii { get; set; } = new int[5];
    public int[] RangesOuterRadii { get; set; } = new int[5];
    public float[] RangesStartValues { get; set; } = new float[5];
    public float RangeStartValue { get { return RangesStartValues[RangeIndex]; } set { RangesStartValues[RangeIndex] = value; } }
    public Color ScaleLinesInterColor { get; set; }
    public int ScaleLinesInterInnerRadius { get; set; }
    public int ScaleLinesInterOuterRadius { get; set; }
    public int ScaleLinesInterWidth { get; set; }
    public Color ScaleLinesMajorColor { get; set; } = Color.Black;
    public int ScaleLinesMajorInnerRadius { get; set; }
    public int ScaleLinesMajorOuterRadius { get; set; }
    public float ScaleLinesMajorStepValue { get; set; } = 10f;
    public int ScaleLinesMajorWidth { get; set; } = 1;
    public Color ScaleLinesMinorColor { get; set; } = Color.Gray;
    public int ScaleLinesMinorInnerRadius { get; set; }
    public int ScaleLinesMinorCount { get; set; }
    public int ScaleLinesMinorOuterRadius { get; set; }
    public int ScaleLinesMinorWidth { get; set; } = 1;
    public Color ScaleNumbersColor { get; set; } = Color.Black;
    public string ScaleNumbersFormat { get; set; }
    public int ScaleNumbersRadius { get; set; }
    public int ScaleNumbersRotation { get; set; }
    public int ScaleNumbersStartScaleLine { get; set; }
    public int ScaleNumbersStepScaleLines { get; set; } = 1;

    public float Value
    {
        get { return value; }
        set
        {
            // Clamped against the limits at the moment of setting: with 0..100, 120 becomes 100
            // and -5 becomes 0. Changing MinValue or MaxValue later does not re-clamp the stored
            // value.
            this.value = Math.Max(MinValue, Math.Min(MaxValue, value));
            Invalidate();
        }
    }

    // The angle in degrees (clockwise from 3 o'clock) of a value on the base arc
    private float Angle(float v)
    {
        // Maps the value range linearly onto the sweep. With 0..100, start 135 and sweep 270, the
        // value 50 gives 135 + 0.5 * 270 = 270, which is straight up. A zero range maps every
        // value to the start angle instead of dividing by zero.
        float range = MaxValue - MinValue;
        return BaseArcStart + (range == 0 ? 0 : (v - MinValue) / range * BaseArcSweep);
    }

    private PointF OnCircle(float radius, float angle)
    {
        double rad = angle * Math.PI / 180;
        // Screen y grows downward, so adding radius * sin turns positive angles clockwise, the
        // same direction Graphics.DrawArc uses.
        return new PointF(Center.X + (float)(radius * Math.Cos(rad)), Center.Y + (float)(radius * Math.Sin(rad)));
    }

    private void DrawArc(Graphics g, Pen pen, int radius, float start, float sweep)
    {
        // Skips arcs with no size or no sweep, so range slots left at radius 0 draw nothing.
        if (radius > 0 && sweep != 0)
        {
            g.DrawArc(pen, Center.X - radius, Center.Y - radius, 2 * radius, 2 * radius, start, sweep);
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        g.SmoothingMode = SmoothingMode.AntiAlias;
        for (int i = 0; i < RangesEnabled.Length; i++)
        {
            if (RangesEnabled[i] && i < RangesColors.Length)
            {
                float start = Angle(RangesStartValues[i]);
                // Each range is one thick arc: the pen width is the band depth and the radius is
                // the band middle. Inner 60 and outer 70 paint at radius 65 with a 10-pixel pen,
                // covering 60 to 70. Equal or swapped radii fall back to a 1-pixel pen.
                float width = RangesOuterRadii[i] - RangesInnerRadii[i];
                using (Pen pen = new Pen(RangesColors[i], Math.Max(1, width)))
                {
                    DrawArc(g, pen, (RangesOuterRadii[i] + RangesInnerRadii[i]) / 2, start, Angle(RangesEndValues[i]) - start);
                }
            }
        }
        using (Pen pen = new Pen(BaseArcColor, BaseArcWidth))
        {
            DrawArc(g, pen, BaseArcRadius, BaseArcStart, BaseArcSweep);
        }
        int line = 0;
        using (Pen major = new Pen(ScaleLinesMajorColor, ScaleLinesMajorWidth))
        using (Pen minor = new Pen(ScaleLinesMinorColor, ScaleLinesMinorWidth))
        using (Brush numbers = new SolidBrush(ScaleNumbersColor))
        {
            // The step test also stops a zero step from looping forever. The line variable counts
            // major lines for the numbering rule below.
            for (float v = MinValue; ScaleLinesMajorStepValue > 0 && v <= MaxValue; v += ScaleLinesMajorStepValue, line++)
            {
                float angle = Angle(v);
                g.DrawLine(major, OnCircle(ScaleLinesMajorInnerRadius, angle), OnCircle(ScaleLinesMajorOuterRadius, angle));
                // Minor lines only fill a gap that has a major line after it, so none are drawn
                // past the last major. With 4 minors and step 10, they sit at v+2, v+4, v+6 and
                // v+8.
                for (int m = 1; m <= ScaleLinesMinorCount && v + ScaleLinesMajorStepValue <= MaxValue; m++)
                {
                    float minorAngle = Angle(v + m * ScaleLinesMajorStepValue / (ScaleLinesMinorCount + 1));
                    g.DrawLine(minor, OnCircle(ScaleLinesMinorInnerRadius, minorAngle), OnCircle(ScaleLinesMinorOuterRadius, minorAngle));
                }
                if (line >= ScaleNumbersStartScaleLine && ScaleNumbersStepScaleLines > 0 && (line - ScaleNumbersStartScaleLine) % ScaleNumbersStepScaleLines == 0)
                {
                    string text = v.ToString(ScaleNumbersFormat);
                    SizeF size = g.MeasureString(text, Font);
                    PointF at = OnCircle(ScaleNumbersRadius, angle);
                    g.DrawString(text, Font, numbers, at.X - size.Width / 2, at.Y - size.Height / 2);
                }
            }
        }
        // Draws only slots present in both arrays and skips slots with no text. A missing colour
        // falls back to ForeColor. Each position is the text's top-left corner, not its centre.
        for (int i = 0; i < CapsTexts.Length && i < CapsPositions.Length; i++)
        {
            if (!string.IsNullOrEmpty(CapsTexts[i]))
            {
                using (Brush brush = new SolidBrush(i < CapColors.Length ? CapColors[i] : ForeColor))
                {
                    g.DrawString(CapsTexts[i], Font, brush, CapsPositions[i]);
                }
            }
        }
        Color[] needleColors = { Color.Gray, Color.Red, Color.Green, Color.Blue, Color.Yellow, Color.Violet, Color.Magenta };
        PointF tip = OnCircle(NeedleRadius, Angle(value));
        using (Pen needle = new Pen(needleColors[(int)NeedleColor1 % needleColors.Length], NeedleWidth))
        using (Brush hub = new SolidBrush(NeedleColor2))
        {
            // The needle is drawn last, over everything else. The hub circle's diameter is four
            // needle widths, centred on Center, so width 2 gives 8 pixels.
            g.DrawLine(needle, Center, tip);
            g.FillEllipse(hub, Center.X - 2 * NeedleWidth, Center.Y - 2 * NeedleWidth, 4 * NeedleWidth, 4 * NeedleWidth);
        }
    }
}
