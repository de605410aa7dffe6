/*
 * Draws a scrolling tick scale, vertical or horizontal, in which the current value always sits at
 * the centre and the ticks and labels slide past it as the value changes. Draw paints the
 * background and a bevelled border, clips to the inner area and hands off to DrawVertical or
 * DrawHorizontal. Each of those works out where the tick grid falls from the value, builds the
 * label strings and sizes them with GetMaxLabelRect, draws ticks and labels, and finally draws the
 * pointer on top. All appearance settings live in the fields below, which the drawing methods read
 * on every call.
 */
using System;

using Android.Graphics;

namespace Dratalin.HMI
{
  public class RotaryScale
  {
    protected Color m_backColor = Color.White;
    protected Color m_BackgroundGradientColor = Color.White;
    protected Gradient m_BackgroundGradient;

    /// <summary>
    /// Value span between two neighbouring major ticks; both drawing methods divide by it.
    /// </summary>
    protected double m_majorTickIncrement = 10.0;
    /// <summary>
    /// Number of major intervals that fit across the visible length, so one more label than this is
    /// built.
    /// </summary>
    protected int m_majorTickCount = 5;
    protected int m_minorTickCount = 4;
    protected Color m_minorTickColor = Color.Red;
    protected Color m_majorTickColor = Color.Black;

    protected Color m_tickLabelColor = Color.Black;
    protected bool m_tickLabelsVisible = true;
    protected Typeface m_tickLabelTypeface = Typeface.SansSerif;
    protected float m_tickLabelFontSize = 14.0f;
    /// <summary>
    /// Number of decimals used in the fixed-point label format, so 2 gives labels such as "10.00".
    /// </summary>
    protected int m_labelPrecision;

    public RotaryScale()
    {
    }

    /// <summary>
    /// Sets every appearance field at once; the parameterless constructor keeps the field defaults
    /// instead.
    /// </summary>
    public RotaryScale(Color backColor,
        double majorTickIncrement, int majorTickCount, Color majorTickColor,
        int minorTickCount, Color minorTickColor,        
        Color tickLabelColor, bool tickLabelsVisible,
        Typeface tickLabelTypeface, float tickLabelFontSize, int labelPrecision,
        Color backgroundGradientColor, Gradient backgroundGradient)
    {
      m_backColor = backColor;

      m_majorTickIncrement = majorTickIncrement;
      m_majorTickCount = majorTickCount;
      m_majorTickColor = majorTickColor;

      m_minorTickCount = minorTickCount;
      m_minorTickColor = minorTickColor;

      m_tickLabelColor = tickLabelColor;
      m_tickLabelsVisible = tickLabelsVisible;
      m_tickLabelFontSize = tickLabelFontSize;
      m_tickLabelTypeface = tickLabelTypeface;
      m_labelPrecision = labelPrecision;

      m_BackgroundGradientColor = backgroundGradientColor;
      m_BackgroundGradient = backgroundGradient;
    }

    public Color BackColor
    {
      get { return m_backColor; }
      set { m_backColor = value; }
    }

    public Color BackgroundGradientColor
    {
      get { return m_BackgroundGradientColor; }
      set { m_BackgroundGradientColor = value; }
    }

    public Gradient BackgroundGradient
    {
      get { return m_BackgroundGradient; }
      set { m_BackgroundGradient = value; }
    }

    public double MajorTickIncrement
    {
      get { return m_majorTickIncrement; }
      set {  m_majorTickIncrement = value; }
    }

    public int MajorTickCount
    {
      get { return m_majorTickCount; }
      set { m_majorTickCount = value; }
    }

    public Color MajorTickColor
    {
      get { return m_majorTickColor; }
      set { m_majorTickColor = value; }
    }

    public int MinorTickCount
    {
      get { return m_minorTickCount; }
      set { m_minorTickCount = value; }
    }

    public Color MinorTickColor
    {
      get { return m_minorTickColor; }
      set { m_minorTickColor = value; }
    }

    public Color TickLabelColor
    {
      get { return m_tickLabelColor; }
      set { m_tickLabelColor = value; }
    }

    public bool TickLabelsVisible
    {
      get { return m_tickLabelsVisible; }
      set { m_tickLabelsVisible = value; }
    }

    public Typeface TickLabelTypeface
    {
      get { return m_tickLabelTypeface; }
      set { m_tickLabelTypeface = value; }
    }

    public float TickLabelFontSize
    {
      get { return m_tickLabelFontSize; }
      set { m_tickLabelFontSize = value; }
    }

    public int LabelPrecision
    {
      get { return m_labelPrecision; }
      set { m_labelPrecision = value; }
    }

    internal virtual void Draw(Canvas Canvas, RectF rectangle, bool vertical, 
      double value, Color borderColor, Color borderShadowColor, Pointer pointer)
    {
      // The light border goes on the top and left edges and the shadow colour on the bottom and
      // right, which gives a bevelled edge.
      GraphicsHelper.GradientFillRectangle(Canvas, rectangle, m_backColor, m_BackgroundGradientColor, m_BackgroundGradient);

      GraphicsHelper.DrawLine(Canvas, rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Top, borderColor, 1);
      GraphicsHelper.DrawLine(Canvas, rectangle.Left, rectangle.Top, rectangle.Left, rectangle.Bottom, borderColor, 1);

      GraphicsHelper.DrawLine(Canvas, rectangle.Left, rectangle.Bottom, rectangle.Right, rectangle.Bottom, borderShadowColor, 1);
      GraphicsHelper.DrawLine(Canvas, rectangle.Right, rectangle.Top, rectangle.Right, rectangle.Bottom, borderShadowColor, 1);

      // The adjusted rectangle, not the one passed in, is what gets clipped and drawn into,
      // keeping the scale off the border lines.
      rectangle = GraphicsHelper.InflateRect(rectangle, -2, -2);

      // The current clip is saved so it can be put back afterwards.
      Canvas.Save();
      Canvas.ClipRect(rectangle);

      if (vertical)
      {
        DrawVertical(Canvas, rectangle, value, pointer);
      }
      else
      {
        DrawHorizontal(Canvas, rectangle, value, pointer);
      }

      // Pairs with the Save above so the caller's clip comes back unchanged.
      Canvas.Restore();
    }    

    protected void DrawVertical(Canvas Canvas, RectF rectangle, double value, Pointer pointer)
    {
      float offset = 0;

      // The spacing here divides the full height, so the count also sets how many increments are
      // visible at once.
      float majorTickSpacing = rectangle.Height() / m_majorTickCount;
      // Math.Floor rounds down, so doubleAdj is never negative. For example, -7 with an
      // increment of 10 gives intAdj -1 and doubleAdj 3.
      int intAdj = (int)Math.Floor(value / m_majorTickIncrement);
      double doubleAdj = value - (intAdj * m_majorTickIncrement);
      // Example: value 37, increment 10, count 5 and height 100 give spacing 20, intAdj 3,
      // doubleAdj 7 and offset 14. Because 5 is odd, offset then becomes 4.
      offset = (float)((doubleAdj * majorTickSpacing) / m_majorTickIncrement);
      // The label count is counted from count / 2 with integer division, so an odd count starts
      // half a spacing short; this shift brings the value back to the centre.
      if (m_majorTickCount % 2 != 0) offset -= majorTickSpacing / 2;
      string[] labels = new string[m_majorTickCount + 1];

      // Example: value 37, increment 10, count 5 give 30 - 2 * 10 = 10, so the labels are 10, 20,
      // 30, 40, 50 and 60.
      double firstLabelValue = (intAdj * m_majorTickIncrement) - ((m_majorTickCount / 2) * m_majorTickIncrement);
      string labelFormat = string.Format("0:f{0}", m_labelPrecision);
      // double formatting parameters
      string format = "{" + labelFormat + "}"; 
      // With height 100, the labels are drawn from bottom + 4 upward every 20 units, so 30 lands
      // at bottom - 36, 40 at bottom - 56, and 37 falls at bottom - 50, the centre.
      for (int t = 0; t <= m_majorTickCount; t++)
      {
        labels[t] = string.Format(format, (firstLabelValue + (t * m_majorTickIncrement)));
      }

      // Only the height of the widest label is used here, for centring each label on its tick.
      Rect maxLabelRect = GetMaxLabelRect(Canvas, labels);
      float labelHeight = maxLabelRect.Height();
      float labelWidth = maxLabelRect.Width();

      float minorTickSpacing = majorTickSpacing / (m_minorTickCount + 1);
      float top = rectangle.Bottom + offset;
      float tickLeft = rectangle.Left;
      // Major ticks reach the pointer's size in from each side and minor ticks half that, so the
      // pointer lines up with the major ticks.
      float tickLeftMinor = tickLeft + pointer.Size;
      float tickLeftMinorHalf = tickLeft + pointer.Size / 2;
      float tickRight = rectangle.Right;
      float tickRightMinor = tickRight - pointer.Size;
      float tickRightMinorHalf = tickRight - pointer.Size / 2;
      float currentTop = top;

      RectF labelRect = new RectF(tickLeft, 0, tickLeft + rectangle.Width(), labelHeight);

      // Fills the gap below the lowest major tick, which sits up to one spacing below the bottom
      // edge; the clip hides whatever falls outside.
      for (int minorTickIndex = 1; minorTickIndex <= m_minorTickCount; minorTickIndex++)
      {
        currentTop = top + (minorTickSpacing * minorTickIndex);
        GraphicsHelper.DrawLine(Canvas, tickLeft, currentTop, tickLeftMinorHalf, currentTop, m_minorTickColor, 1);
        GraphicsHelper.DrawLine(Canvas, tickRight, currentTop, tickRightMinorHalf, currentTop, m_minorTickColor, 1);
      }

      for (int j = 0; j <= m_majorTickCount; j++)
      {
        // Major ticks go upward from top, so larger label values sit higher on the scale.
        currentTop = (top - (j * majorTickSpacing));
        GraphicsHelper.DrawLine(Canvas, tickLeft, currentTop, tickLeftMinor, currentTop, m_majorTickColor, 1);
        GraphicsHelper.DrawLine(Canvas, tickRight, currentTop, tickRightMinor, currentTop, m_majorTickColor, 1);

        for (int minorTickIndex = 1; minorTickIndex <= m_minorTickCount; minorTickIndex++)
        {
          float minorTop = (currentTop - (minorTickIndex * minorTickSpacing));
          GraphicsHelper.DrawLine(Canvas, tickLeft, minorTop, tickLeftMinorHalf, minorTop, m_minorTickColor, 1);
          GraphicsHelper.DrawLine(Canvas, tickRight, minorTop, tickRightMinorHalf, minorTop, m_minorTickColor, 1);
        }
        // The label rectangle spans the full width, so each label is centred across the scale and
        // moved only vertically onto its tick.
        labelRect.Top = currentTop - labelHeight / 2;
        GraphicsHelper.DrawStringCenter(Canvas, labels[j],
          m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor, labelRect);
      }
      
      // Drawn last so the pointer sits on top of the ticks and labels.
      pointer.Draw(Canvas, rectangle, true);
    }

    protected void DrawHorizontal(Canvas Canvas, RectF rectangle, double value, Pointer pointer)
    {
      float offset = 0;

      float majorTickSpacing = rectangle.Width() / m_majorTickCount;
      int intAdj = (int)Math.Floor(value / m_majorTickIncrement);
      double doubleAdj = value - (intAdj * m_majorTickIncrement);
      // Example with count 4, value 37 and width 100: spacing 25, offset 17.5 and no odd shift, so
      // left = Left - 17.5 and label 30 lands at Left + 32.5, putting 37 at Left + 50, the centre.
      offset = (float)((doubleAdj * majorTickSpacing) / m_majorTickIncrement);
      if (m_majorTickCount % 2 != 0) offset -= majorTickSpacing / 2;

      string[] labels = new string[m_majorTickCount + 1];

      double firstLabelValue = (intAdj * m_majorTickIncrement) - ((m_majorTickCount / 2) * m_majorTickIncrement);
      string labelFormat = string.Format("0:f{0}", m_labelPrecision);      
      // double formatting parameters
      string format = "{" + labelFormat + "}";
      for (int t = 0; t <= m_majorTickCount; t++)
      {
        labels[t] = string.Format(format, (firstLabelValue + (t * m_majorTickIncrement)));        
      }

      Rect maxLabelRect = GetMaxLabelRect(Canvas, labels);
      float labelHeight = maxLabelRect.Height();
      // Labels run side by side here, so the box is made 10 percent wider than the widest label to
      // leave a gap around the text.
      float labelWidth = 1.1f * maxLabelRect.Width();      

      float minorTickSpacing = majorTickSpacing / (m_minorTickCount + 1);
      // The grid moves left as the value grows, which is the mirror of the vertical case where it
      // moves down.
      float left = rectangle.Left - offset;
      float tickTop = rectangle.Top;
      float tickTopMinor = tickTop + pointer.Size;
      float tickTopMinorHalf = tickTop + pointer.Size / 2;
      float tickBottom = rectangle.Bottom;
      float tickBottomMinor = tickBottom - pointer.Size;
      float tickBottomMinorHalf = tickBottom - pointer.Size / 2;
      float currentLeft = left;

      // Centres the label band vertically between the top and bottom tick rows.
      float labelTop = rectangle.Top + (rectangle.Height() - labelHeight) / 2;
      RectF labelRect = new RectF(0, labelTop, labelWidth, labelTop + labelHeight);
      // Fills the space to the left of the first major tick, which starts up to one spacing left
      // of the visible edge.
      for (int minorTickIndex = 1; minorTickIndex <= m_minorTickCount; minorTickIndex++)
      {
        currentLeft = left - (minorTickSpacing * minorTickIndex);
        GraphicsHelper.DrawLine(Canvas, currentLeft, tickTop, currentLeft, tickTopMinorHalf, m_minorTickColor, 1);
        GraphicsHelper.DrawLine(Canvas, currentLeft, tickBottom, currentLeft, tickBottomMinorHalf, m_minorTickColor, 1);
      }

      for (int j = 0; j <= m_majorTickCount; j++)
      {
        currentLeft = (left + (j * majorTickSpacing));
        GraphicsHelper.DrawLine(Canvas, currentLeft, tickTop, currentLeft, tickTopMinor, m_majorTickColor, 1);
        GraphicsHelper.DrawLine(Canvas, currentLeft, tickBottom, currentLeft, tickBottomMinor, m_majorTickColor, 1);

        for (int minorTickIndex = 1; minorTickIndex <= m_minorTickCount; minorTickIndex++)
        {
          float minorLeft = (currentLeft + (minorTickIndex * minorTickSpacing));
          GraphicsHelper.DrawLine(Canvas, minorLeft, tickTop, minorLeft, tickTopMinorHalf, m_minorTickColor, 1);
          GraphicsHelper.DrawLine(Canvas, minorLeft, tickBottom, minorLeft, tickBottomMinorHalf, m_minorTickColor, 1);
        }
        // Moves the label box so its centre sits on the major tick, keeping the vertical position
        // set above.
        labelRect.OffsetTo(currentLeft - labelWidth / 2, labelRect.Top);
        GraphicsHelper.DrawStringCenter(Canvas, labels[j],
          m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor, labelRect);
      }
      
      pointer.Draw(Canvas, rectangle, false);
    }

    /// <summary>
    /// Measures each label and returns the rectangle of the widest one. The comparison is strict,
    /// so a tie keeps the earlier label. An empty array, or labels that all measure zero wide,
    /// return a new empty Rect.
    /// </summary>
    internal Rect GetMaxLabelRect(Canvas Canvas, string[] labels)
    {
      float maxLabelWidth = 0;
      float labelWidth = 0;
      Rect maxLabelRect = new Rect();
      Rect labelRect;
      foreach (string label in labels)
      {
        labelRect = GraphicsHelper.GetStringRect(Canvas, label, m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor);
        labelWidth = labelRect.Width();
        if (labelWidth > maxLabelWidth)
        {
          maxLabelWidth = labelWidth;
          maxLabelRect = labelRect;
        }
      }

      return maxLabelRect;
    }  
  }
}
