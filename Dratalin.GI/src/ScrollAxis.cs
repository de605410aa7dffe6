using System;
using System.Collections;
using System.Threading;

using Android.Graphics;

namespace Dratalin.GI
{
    /// <summary>
    /// Struct to hold tick label values
    /// </summary>
    public struct TickLabel
    {
        /// <summary>
        /// Value of the label position
        /// </summary>
        public double Value;
        /// <summary>
        /// Label string
        /// </summary>
        public string Label;
        /// <summary>
        /// Initializes a new instance of the <see cref="TickLabel"/> struct.
        /// </summary>
        /// <param name="tickValue">The tick value.</param>
        /// <param name="label">The label.</param>
        public TickLabel(double tickValue, string label)
        {
            // Value is the axis position in range units: a plain number, or DateTime ticks held as
            // a double for date axes.
            Value = tickValue;
            Label = label;
        }
    }

    /// <summary>
    /// Class representing an axis that can be scrolled. 
    /// </summary>
    public class ScrollAxis
    {
        /// <summary>
        /// Maximum value of axis range
        /// </summary>
        protected double m_maxValue = 10.0f;
        /// <summary>
        /// Minimum Value of axis range
        /// </summary>
        protected double m_minValue;
        /// <summary>
        /// Minimum value for axis range as a DateTime
        /// </summary>
        protected double m_minDateValue = DateTime.Now.Ticks;
        /// <summary>
        /// Maximum value for axis range as a DateTime
        /// </summary>
        protected double m_maxDateValue = (DateTime.Now + new TimeSpan(0, 10, 0)).Ticks;
        /// <summary>
        /// Number of major ticks
        /// </summary>
        protected int m_majorTickCount = 4;
        /// <summary>
        /// Number of minor ticks
        /// </summary>
        protected int m_minorTickCount = 4;
        /// <summary>
        /// Color for minor ticks
        /// </summary>
        protected Color m_minorTickColor = Android.Graphics.Color.Black;
        /// <summary>
        /// Color for major ticks
        /// </summary>
        protected Color m_majorTickColor = Android.Graphics.Color.Red;
        /// <summary>
        /// Color for tick labels
        /// </summary>
        protected Color m_tickLabelColor = Android.Graphics.Color.Black;

        /// <summary>
        /// Color for the axis label
        /// </summary>
        protected Color m_labelColor = Android.Graphics.Color.Black;

        /// <summary>
        /// Arraylist of labels
        /// </summary>
        protected ArrayList m_labels = new ArrayList(6);
        /// <summary>
        /// The typeface to use for the X axis label
        /// </summary>
        protected Android.Graphics.Typeface m_labelTypeface = Android.Graphics.Typeface.SansSerif;
        /// <summary>
        /// The font size in points to use for the X axis label
        /// </summary>
        protected float m_labelFontSize = 10.0f;
        /// <summary>
        /// The typeface to use for the axis tick labels
        /// </summary>
        protected Android.Graphics.Typeface m_tickLabelTypeface = Android.Graphics.Typeface.SansSerif;
        /// <summary>
        /// The font size in points to use for the axis tick labels
        /// </summary>
        protected float m_tickLabelFontSize = 10.0f;
        /// <summary>
        /// String date time format
        /// </summary>
        protected string m_strDateTimeFormat = "h:mm:ss";
        /// <summary>
        /// Label format (Value or DateTime) being displayed
        /// </summary>
        protected LabelFormat m_labelFormat;
        /// <summary>
        /// Precision for labels (digits after decimal point)
        /// </summary>
        protected int m_labelPrecision = 1;
        /// <summary>
        /// Rectangle for the scroll arrows
        /// </summary>
        protected RectF m_rectangle = new RectF(0, 0, 10, 10);
        /// <summary>
        /// propNames for scroll items
        /// </summary>
        protected string[] m_propNames;
        /// <summary>
        /// string containing label being displayed
        /// </summary>
        protected string m_label = "";
        /// <summary>
        /// Storage for y values for minor ticks
        /// </summary>
        protected float[] m_minorTickYValues;
        /// <summary>
        /// Storage for y value for major ticks
        /// </summary>
        protected float[] m_majorTickYValues;
        /// <summary>
        /// Storage for x values for minor ticks
        /// </summary>
        protected float[] m_minorTickXValues;
        /// <summary>
        /// Storage for x values for major ticks
        /// </summary>
        protected float[] m_majorTickXValues;
        /// <summary>
        /// AxisType (Linear, Log, inverted) being displayed
        /// </summary>
        protected AxisType m_axisType;
        /// <summary>
        /// bool flag to indicate whether the scroll axis is visible
        /// </summary>
        protected bool m_bVisible = true;
        /// <summary>
        /// Double representing the percentage of a full scroll the step is
        /// </summary>
        protected double m_scrollStep = 10.0f;
        /// <summary>
        /// Double representing the amount to change axis limits per scroll step
        /// </summary>
        protected double m_scrollAmount = 1;
        /// <summary>
        /// Interval in MS between refresh points
        /// </summary>
        protected int m_scrollInterval;
        /// <summary>
        /// boolean that indicates whether the axis needs to be redrawn
        /// </summary>
        internal bool m_bRedraw = false;
        /// <summary>
        /// boolean that indicates whether the axis is currently scrolling
        /// </summary>
        protected bool m_bScrolling;
        /// <summary>
        /// Field to check whether scroll items are visible
        /// </summary>
        protected bool m_scrollVisible = true;
        /// <summary>
        /// Boolean to request updating of labels on next redraw
        /// </summary>
        protected bool m_updateLabels = true;

        /// <summary>
        /// Default constructor for ScrollAxes
        /// </summary>
        public ScrollAxis()
        {
            this.DoUpdateLabels();
        }
        /// <summary>
        /// Constructor that allows passing in of scale properties
        /// </summary>
        /// <param name="minValue">Min value to use for the scroll range</param>
        /// <param name="maxValue">Max value to use for the scroll range</param>
        /// <param name="minDateValue">Min date to use for the scroll range</param>
        /// <param name="maxDateValue">Max date to use for the scroll range</param>
        /// <param name="majTickCount">Number of major ticks</param>
        /// <param name="minTickCount">Number of minor ticks</param>
        /// <param name="majTickColor">Color for the major ticks</param>
        /// <param name="minTickColor">Color for the minor ticks</param>
        /// <param name="tickLabelColor">Color for the axis tick labels</param>
        /// <param name="labelColor">Color for the axis label</param>
        /// <param name="labelTypeface">Type face for the label</param>
        /// <param name="labelFontSize">size in points for the label</param>
        /// <param name="tickLabelTypeface">Type face for the tick labels</param>
        /// <param name="tickLabelFontSize">size in points for tick labels</param>
        /// <param name="labelPrecision">precision for number labels</param>
        /// <param name="label">label to display</param>
        /// <param name="dateFormat">Date format string</param>
        /// <param name="labelFormat">Format for tick labels (0 = Value, 1=DateTime)</param>
        /// <param name="axisType">AxisType (Linear, Log, Inverted)</param>
        /// <param name="visible">Flag for show or hide the axis</param>
        /// <param name="scrollStep">Portion of full scroll to scroll during a scroll step</param>
        public ScrollAxis(double minValue, double maxValue, System.DateTime minDateValue, System.DateTime maxDateValue,
            int majTickCount, int minTickCount, Color majTickColor, Color minTickColor, Color tickLabelColor, Color labelColor,
            Android.Graphics.Typeface labelTypeface, float labelFontSize, Android.Graphics.Typeface tickLabelTypeface, float tickLabelFontSize,
            int labelPrecision, string label, string dateFormat, LabelFormat labelFormat, AxisType axisType, bool visible, double scrollStep)
        {
            m_minValue = minValue;
            m_maxValue = maxValue;
            this.MinDateValue = minDateValue;
            this.MaxDateValue = maxDateValue;
            m_majorTickCount = majTickCount;
            m_minorTickCount = minTickCount;
            m_majorTickColor = majTickColor;
            m_minorTickColor = minTickColor;
            m_tickLabelColor = tickLabelColor;
            m_labelColor = labelColor;
            m_labelTypeface = labelTypeface;
            m_labelFontSize = labelFontSize;
            m_tickLabelTypeface = tickLabelTypeface;
            m_tickLabelFontSize = tickLabelFontSize;
            m_label = label;
            m_labelPrecision = labelPrecision;
            m_rectangle = new RectF(0, 0, 10, 10);
            this.DateTimeFormat = dateFormat;
            m_labelFormat = labelFormat;
            m_axisType = axisType;
            m_bVisible = visible;
            m_scrollStep = scrollStep;
            if (m_labelFormat == LabelFormat.Default)
            {
                // The scroll amount is ScrollStep percent of the current range, e.g. step 10 on a
                // 0..50 range moves 5 per step.
                m_scrollAmount = m_scrollStep * (m_maxValue - m_minValue) / 100;
            }
            else
            {
                // Date ranges are stored as ticks, so this amount is in ticks too, e.g. step 10 on
                // a ten minute range is one minute.
                m_scrollAmount = m_scrollStep * (m_maxDateValue - m_minDateValue) / 100;
            }
            m_labels = new ArrayList(6);
            // Labels are built at once rather than deferred, so Labels[0] already exists when
            // sizing or drawing starts.
            this.DoUpdateLabels();
        }
        public override string ToString()
        {
            // An empty string is returned so the axis shows as blank wherever it is turned into
            // text.
            return string.Empty;
        }
        #region properties
        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        /// <value>The min value.</value>
        public virtual double MinValue
        {
            get
            {
                // On a date axis this returns ticks, not the numeric minimum, so callers must know
                // which format is active.
                return this.GetMin();
            }
            set
            {
                // The scroll amount depends on the range, so every setter that changes an end or
                // the format recomputes it.
                if (m_minValue != value)
                {
                    m_minValue = value;
                    if (m_labelFormat == LabelFormat.Default)
                    {
                        m_scrollAmount = m_scrollStep * (m_maxValue - m_minValue) / 100;
                    }
                    else
                    {
                        m_scrollAmount = m_scrollStep * (m_maxDateValue - m_minDateValue) / 100;
                    }
                    this.m_bRedraw = true;
                    // This only marks the labels as stale; they are rebuilt on the next Draw.
                    this.UpdateLabels();	// update labels
                }
            }
        }
        /// <summary>
        /// Gets or sets the minimum date value.
        /// </summary>
        /// <value>The minimum date value.</value>
        public virtual DateTime MinDateValue
        {
            get
            {
                try
                {
                    // Tick counts outside the DateTime range make the constructor throw, and the
                    // current time is returned instead.
                    return new DateTime((long)m_minDateValue);
                }
                catch
                {
                    return DateTime.Now;
                }
            }
            set
            {
                // The value is compared in ticks, so setting the same instant again does no work.
                if (m_minDateValue != value.Ticks)
                {
                    m_minDateValue = value.Ticks;
                    if (m_labelFormat == LabelFormat.Default)
                    {
                        m_scrollAmount = m_scrollStep * (m_maxValue - m_minValue) / 100;
                    }
                    else
                    {
                        m_scrollAmount = m_scrollStep * (m_maxDateValue - m_minDateValue) / 100;
                    }
                    this.m_bRedraw = true;
                    this.UpdateLabels();	// update labels
                }
            }
        }
        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        /// <value>The maximum value.</value>
        public virtual double MaxValue
        {
            get
            {
                return this.GetMax();
            }
            set
            {
                if (m_maxValue != value)
                {
                    m_maxValue = value;
                    if (m_labelFormat == LabelFormat.Default)
                    {
                        m_scrollAmount = m_scrollStep * (m_maxValue - m_minValue) / 100;
                    }
                    else
                    {
                        m_scrollAmount = m_scrollStep * (m_maxDateValue - m_minDateValue) / 100;
                    }
                    this.m_bRedraw = true;
                    this.UpdateLabels();	// update labels
                }
            }
        }
        /// <summary>
        /// Gets or sets the maximum date value.
        /// </summary>
        /// <value>The maximum date value.</value>
        public virtual DateTime MaxDateValue
        {
            get
            {
                try
                {
                    return new DateTime((long)m_maxDateValue);
                }
                catch
                {
                    return DateTime.Now;
                }
            }
            set
            {
                if (m_maxDateValue != value.Ticks)
                {
                    m_maxDateValue = value.Ticks;
                    if (m_labelFormat == LabelFormat.Default)
                    {
                        m_scrollAmount = m_scrollStep * (m_maxValue - m_minValue) / 100;
                    }
                    else
                    {
                        m_scrollAmount = m_scrollStep * (m_maxDateValue - m_minDateValue) / 100;
                    }
                    this.m_bRedraw = true;
                    this.UpdateLabels();	// update labels
                }
            }
        }
        /// <summary>
        /// Gets or sets the major tick count.
        /// </summary>
        /// <value>The major tick count.</value>
        public int MajorTickCount
        {
            get
            {
                return m_majorTickCount;
            }
            set
            {
                // Negative counts are clamped to zero, which leaves only the minimum and maximum
                // labels.
                if (value < 0)
                {
                    m_majorTickCount = 0;
                }
                else
                {
                    m_majorTickCount = value;
                }
                this.UpdateLabels();	// update labels
            }
        }
        /// <summary>
        /// Gets or sets the minor tick count.
        /// </summary>
        /// <value>The minor tick count.</value>
        public int MinorTickCount
        {
            get
            {
                return m_minorTickCount;
            }
            // Unlike the major count, this setter does not request a label update or a redraw.
            set
            {
                if (value < 0)
                {
                    m_minorTickCount = 0;
                }
                else
                {
                    m_minorTickCount = value;
                    return;
                }
            }
        }
        /// <summary>
        /// Gets or sets the minor tick color.
        /// </summary>
        /// <value>The color of the minor tick.</value>
        public Color MinorTickColor
        {
            get
            {
                return m_minorTickColor;
            }
            set
            {
                m_minorTickColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the major tick color.
        /// </summary>
        /// <value>The color of the major tick.</value>
        public Color MajorTickColor
        {
            get
            {
                return m_majorTickColor;
            }
            set
            {
                m_majorTickColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the tick label color.
        /// </summary>
        /// <value>The color of the tick label.</value>
        public Color TickLabelColor
        {
            get
            {
                return m_tickLabelColor;
            }
            set
            {
                m_tickLabelColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the typeface name.
        /// </summary>
        /// <value>The name of the typeface.</value>
        public Typeface TickLabelTypeface
        {
            get
            {
                return m_tickLabelTypeface;
            }
            set
            {
                m_tickLabelTypeface = value;
            }
        }
        /// <summary>
        /// Gets or sets the size of the tick label font.
        /// </summary>
        /// <value>The size of the tick label font.</value>
        public float TickLabelFontSize
        {
            get
            {
                return m_tickLabelFontSize;
            }
            set
            {
                m_tickLabelFontSize = value;
            }
        }
        /// <summary>
        /// Gets or sets the label format (Value, DateTime)
        /// </summary>
        /// <value>The label format.</value>
        public LabelFormat LabelFormat
        {
            get
            {
                return m_labelFormat;
            }
            set
            {
                m_labelFormat = value;
                if (m_labelFormat == LabelFormat.Default)
                {
                    m_scrollAmount = m_scrollStep * (m_maxValue - m_minValue) / 100;
                }
                else
                {
                    m_scrollAmount = m_scrollStep * (m_maxDateValue - m_minDateValue) / 100;
                }
                this.UpdateLabels();	// update labels
            }
        }
        /// <summary>
        /// Gets or sets the date time format.
        /// </summary>
        /// <value>The date time format.</value>
        public string DateTimeFormat
        {
            get
            {
                return m_strDateTimeFormat;
            }
            set
            {
                m_strDateTimeFormat = value;
                this.UpdateLabels();
            }
        }
        /// <summary>
        /// Gets or sets the tick labels.
        /// </summary>
        /// <value>The tick labels.</value>
        internal ArrayList Labels
        {
            get
            {
                return m_labels;
            }
            set
            {
                m_labels = value;
            }
        }
        /// <summary>
        /// Gets or sets the label precision.
        /// </summary>
        /// <value>The label precision.</value>
        public int LabelPrecision
        {
            get
            {
                return m_labelPrecision;
            }
            set
            {
                // Precision is capped at 5 digits; negative values pass through unchanged.
                m_labelPrecision = System.Math.Min(value, 5);
                this.UpdateLabels();
            }
        }
        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        public string Label
        {
            get
            {
                return m_label;
            }
            set
            {
                m_label = value;
            }
        }
        /// <summary>
        /// Gets or sets the typeface name.
        /// </summary>
        /// <value>The name of the typeface.</value>
        public Typeface LabelTypeface
        {
            get
            {
                return m_labelTypeface;
            }
            set
            {
                m_labelTypeface = value;
            }
        }
        /// <summary>
        /// Gets or sets the size of the label font.
        /// </summary>
        /// <value>The size of the label font.</value>
        public float LabelFontSize
        {
            get
            {
                return m_labelFontSize;
            }
            set
            {
                m_labelFontSize = value;
            }
        }
        /// <summary>
        /// Gets or sets the label color.
        /// </summary>
        /// <value>The color of the label.</value>
        public Color LabelColor
        {
            get
            {
                return m_labelColor;
            }
            set
            {
                m_labelColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the type of the axis.
        /// </summary>
        /// <value>The type of the axis.</value>
        public AxisType AxisType
        {
            get
            {
                return m_axisType;
            }
            set
            {
                m_axisType = value;
                if (m_axisType == AxisType.Log)
                {
                    // A log axis rounds both ends to powers of ten and rewrites the tick counts
                    // and precision.
                    this.SetLogProperties(true);
                }
                else
                {
                    this.SetLogProperties(false);
                }
                this.UpdateLabels();
            }
        }
        /// <summary>
        /// Gets or sets whether the axis is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public bool Visible
        {
            get
            {
                return m_bVisible;
            }
            set
            {
                m_bVisible = value;
                m_bRedraw = true;
            }
        }
        /// <summary>
        /// Gets or sets the scroll step, which indicates the percentage of a full scroll the control should change per scroll click
        /// </summary>
        /// <value>The scroll step.</value>
        public double ScrollStep
        {
            get
            {
                return m_scrollStep;
            }
            set
            {
                // Changing the step does not move the range; only later scroll steps use the new
                // amount.
                m_scrollStep = value;
                if (m_labelFormat == LabelFormat.Default)
                {
                    m_scrollAmount = m_scrollStep * (m_maxValue - m_minValue) / 100;
                }
                else
                {
                    m_scrollAmount = m_scrollStep * (m_maxDateValue - m_minDateValue) / 100;
                }
            }
        }

        /// <summary>
        /// Gets or sets the interval between refreshes, only used if the scale is scrolling automatically
        /// </summary>
        /// <value>The interval in MS.</value>
        public int ScrollInterval
        {
            get
            {
                return m_scrollInterval;
            }
            set
            {
                m_scrollInterval = value;
            }
        }
        /// <summary>
        /// Gets or sets the minor tick Y values.
        /// </summary>
        /// <value>The minor tick Y values.</value>
        internal float[] MinorTickYValues
        {
            get
            {
                return this.m_minorTickYValues;
            }
            set
            {
                this.m_minorTickYValues = value;
            }
        }
        /// <summary>
        /// Gets or sets the major tick Y values.
        /// </summary>
        /// <value>The major tick Y values.</value>
        internal float[] MajorTickYValues
        {
            get
            {
                return this.m_majorTickYValues;
            }
            set
            {
                this.m_majorTickYValues = value;
            }
        }
        /// <summary>
        /// Gets or sets the minor tick X values.
        /// </summary>
        /// <value>The minor tick X values.</value>
        internal float[] MinorTickXValues
        {
            get
            {
                return this.m_minorTickXValues;
            }
            set
            {
                this.m_minorTickXValues = value;
            }
        }
        /// <summary>
        /// Gets or sets the major tick X values.
        /// </summary>
        /// <value>The major tick X values.</value>
        internal float[] MajorTickXValues
        {
            get
            {
                return this.m_majorTickXValues;
            }
            set
            {
                this.m_majorTickXValues = value;
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is scrolling.
        /// </summary>
        /// <value><c>true</c> if this instance is scrolling; otherwise, <c>false</c>.</value>
        internal bool Scrolling
        {
            get
            {
                return m_bScrolling;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [scroll visible].
        /// </summary>
        /// <value><c>true</c> if [scroll visible]; otherwise, <c>false</c>.</value>
        internal bool ScrollVisible
        {
            get
            {
                return m_scrollVisible;
            }
            set
            {
                m_scrollVisible = value;
            }
        }
        #endregion
        /// <summary>
        /// Method to start scrolling the scale downwards. This method keeps scrolling
        /// on the calling thread until StopScroll is called.
        /// </summary>
        public void StartScrollDown()
        {
            // Both loops block the calling thread until StopScroll clears the flag, so they must
            // run off the UI thread. With a zero interval they spin without pausing.
            m_bScrolling = true;
            while (m_bScrolling)
            {
                if (m_labelFormat == LabelFormat.Default)
                {
                    // Both ends move by the same amount so the width of the range never changes
                    // while scrolling.
                    m_minValue -= m_scrollAmount;
                    m_maxValue -= m_scrollAmount;
                }
                else
                {
                    m_minDateValue -= m_scrollAmount;
                    m_maxDateValue -= m_scrollAmount;
                }
                this.m_bRedraw = true;
                this.UpdateLabels();	// update labels
                if (m_scrollInterval > 0)
                {
                    Thread.Sleep(m_scrollInterval);
                }
            }
        }
        /// <summary>
        /// Method to start scrolling the scale upwards. This method keeps scrolling
        /// on the calling thread until StopScroll is called.
        /// </summary>
        public void StartScrollUp()
        {
            m_bScrolling = true;
            while (m_bScrolling)
            {
                if (m_labelFormat == LabelFormat.Default)
                {
                    m_maxValue += m_scrollAmount;
                    m_minValue += m_scrollAmount;
                }
                else
                {
                    m_maxDateValue += m_scrollAmount;
                    m_minDateValue += m_scrollAmount;
                }
                this.m_bRedraw = true;
                this.UpdateLabels();	// update labels
                if (m_scrollInterval > 0)
                {
                    Thread.Sleep(m_scrollInterval);
                }
            }
        }
        /// <summary>
        /// Method called to stop scrolling
        /// </summary>
        public void StopScroll()
        {
            m_bScrolling = false;
        }
        /// <summary>
        /// Method called to set the minimum value of the axis range
        /// </summary>
        /// <param name="val">double value of the minimum</param>
        internal void SetMin(double val)
        {
            if (this.LabelFormat == LabelFormat.DateTime)
            {
                // The date branch writes the field directly and recomputes the scroll amount, as
                // the value setters do.
                if (m_minDateValue != val)
                {
                    m_minDateValue = val;
                    m_scrollAmount = m_scrollStep * (m_maxDateValue - m_minDateValue) / 100;
                    this.m_bRedraw = true;
                    this.UpdateLabels();	// update labels
                }
            }
            else
            {
                this.MinValue = val;
            }
        }
        /// <summary>
        /// Method called to set the maximum value of the axis range
        /// </summary>
        /// <param name="val">double value of the max</param>
        internal void SetMax(double val)
        {
            if (this.LabelFormat == LabelFormat.DateTime)
            {
                if (m_maxDateValue != val)
                {
                    m_maxDateValue = val;
                    m_scrollAmount = m_scrollStep * (m_maxDateValue - m_minDateValue) / 100;
                    this.m_bRedraw = true;
                    this.UpdateLabels();	// update labels
                }
            }
            else
            {
                this.MaxValue = val;
            }
        }
        /// <summary>
        /// Get the minimum value of the axis range
        /// </summary>
        /// <returns>double containing the minimum</returns>
        protected double GetMin()
        {
            if (this.LabelFormat == LabelFormat.DateTime)
            {
                return m_minDateValue;
            }
            else
            {
                return m_minValue;
            }
        }
        /// <summary>
        /// Method that gets the maximum value of the range
        /// </summary>
        /// <returns>double containing the max</returns>
        protected double GetMax()
        {
            
            if (this.LabelFormat == LabelFormat.DateTime)
            {
                return m_maxDateValue;
            }
            else
            {
                return m_maxValue;
            }
        }
        /// <summary>
        /// Method to draw the scroll axis
        /// </summary>
        /// <param name="Canvas">Canvas to draw to</param>
        /// <param name="rc">Rectangle to draw in</param>
        internal virtual void Draw(Canvas Canvas, RectF rc)
        {
            // The base Draw only rebuilds labels; the actual drawing is done in XAxis.
            if (this.m_updateLabels)
            {
                DoUpdateLabels();
            }
        }
        /// <summary>
        /// Method to get the allotted size of the axis bounding area
        /// </summary>
        /// <param name="Canvas">Canvas to draw to</param>
        /// <returns>Rectangle containing bounding area</returns>
        internal int GetAxisSize(Canvas Canvas)
        {
            int areaSize = 0;
            // Labels still pending from a range change are built first, so the size fits them.
            if (this.m_updateLabels)
            {
                DoUpdateLabels();
            }

            // A hidden axis takes no space in the layout.
            if (!this.m_bVisible)
            {
                return areaSize;
            }
            // update text height
            if (this is XAxis)
            {
                // get height of label string
                if (m_label != "")
                {
                    // The axis title gets 1.2 times its text height, which leaves room for a gap.
                    areaSize = (int)(1.2 * GraphicsHelper.GetStringRect(Canvas,
                        m_label,
                        m_labelTypeface,
                        m_labelFontSize,
                        m_labelColor).Height());
                }

                // get height of labels 
                areaSize += (2 * GraphicsHelper.GetStringRect(Canvas,
                Labels[0].ToString(),
                m_tickLabelTypeface,
                m_tickLabelFontSize,
                m_tickLabelColor).Height());
                // The three extra pixels give a margin under the labels.
                areaSize += 3;
            }
            else
            {
                // get width of widest character of the label
                if(m_label != "")
                {
                    // A vertical axis is sized by the widest character of its title, scaled by
                    // 1.4.
                    areaSize = (int) (1.4 * GetMaxCharSize(Canvas,
                       m_label,
                       m_labelTypeface,
                       m_labelFontSize,
                       m_labelColor));
                }

                // add label and width of widest label string
                int stringHeight = GraphicsHelper.GetStringRect(Canvas,
                   Labels[0].ToString(),
                   m_tickLabelTypeface,
                   m_tickLabelFontSize,
                   m_tickLabelColor).Height();
                // Labels[0] requires at least one label, which is only true when the maximum is
                // greater than the minimum.
                float labelWidth = GetMaxLabelSize(Canvas);

                areaSize += (int) labelWidth + stringHeight;
                areaSize += 3;
            }
            return areaSize;
        }

        /// <summary>
        /// Method to update labels on axis, requests update for later
        /// </summary>
        internal virtual void UpdateLabels()
        {
            m_updateLabels = true;
        }
        /// <summary>
        /// Method to update labels on axis, request update now
        /// </summary>
        internal virtual void DoUpdateLabels()
        {
            // check value of max and min, the dates on a date axis
            if (this.GetMax() > this.GetMin())
            {
                if (m_labelFormat == LabelFormat.Default)
                {
                    string strLabel;
                    // With precision 2 this builds "{0:f2}", so 3.14159 is shown as "3.14".
                    string formatSpec = string.Format("0:f{0}", m_labelPrecision);
                    string format = "{" + formatSpec + "}";

                    m_labels.Clear();

                    if (m_axisType == AxisType.Log)
                    {
                        this.SetLogProperties(true);
                    }
                    // calc min
                    strLabel = string.Format(format, m_minValue);
                    m_labels.Add(new TickLabel(m_minValue, strLabel));
                    for (int i = 1; i <= m_majorTickCount; i++)
                    {
                        // Ticks divide the range into majorTickCount+1 equal parts, e.g. 0..10
                        // with 4 ticks gives 2, 4, 6 and 8.
                        double tickValue = (i) * ((m_maxValue - m_minValue) / (m_majorTickCount + 1));
                        tickValue += m_minValue;
                        if (m_axisType == AxisType.Log)
                        {
                            // On a log axis each major tick is the next power of ten, e.g. a
                            // minimum of 0.1 gives 1, 10 and so on.
                            tickValue = System.Math.Pow(10.0, System.Math.Log10(m_minValue) + i);
                        }
                        strLabel = string.Format(format, tickValue);
                        m_labels.Add(new TickLabel(tickValue, strLabel));
                    }
                    // calc max
                    strLabel = string.Format(format, m_maxValue);
                    m_labels.Add(new TickLabel(m_maxValue, strLabel));
                }

                if (m_labelFormat == LabelFormat.DateTime)
                {
                    string strLabel;
                    System.DateTime labelTime = System.DateTime.Now;
                    long nowTicks = System.DateTime.Now.Ticks;
                    try
                    {
                        // The fallback is the current time, so a tick value that is out of range
                        // is labelled with now.
                        labelTime = new System.DateTime((long)m_minDateValue);
                    }
                    catch
                    {
                    }
                    m_labels.Clear();

                    strLabel = labelTime.ToString(m_strDateTimeFormat);
                    m_labels.Add(new TickLabel(m_minDateValue, strLabel));

                    for (int i = 1; i <= m_majorTickCount; i++)
                    {
                        double tickValue = (i) * ((m_maxDateValue - m_minDateValue) / (m_majorTickCount + 1));
                        tickValue += m_minDateValue;
                        try
                        {
                            labelTime = new System.DateTime((long)tickValue);
                        }
                        catch
                        {
                            // The offset from the minimum is added to now, which keeps the spacing
                            // between labels.
                            labelTime = new System.DateTime((long)(nowTicks + tickValue - m_minDateValue));
                        }

                        strLabel = labelTime.ToString(m_strDateTimeFormat);
                        m_labels.Add(new TickLabel(tickValue, strLabel));
                    }

                    try
                    {
                        labelTime = new System.DateTime((long)m_maxDateValue);
                    }
                    catch
                    {
                    }
                    strLabel = labelTime.ToString(m_strDateTimeFormat);
                    m_labels.Add(new TickLabel(m_maxDateValue, strLabel));
                }
            }
            // The flag is cleared even when the range is empty, so an empty or inverted range
            // leaves the old labels in place.
            m_updateLabels = false;
        }

        /// <summary>
        /// Method to get the maximum width string SIZE
        /// </summary>
        /// <param name="Canvas">Canvas to draw to</param>
        /// <returns>float representing the maximum string width</returns>
        internal float GetMaxLabelSize(Canvas Canvas)
        {
            float maxWidth = 0;
            float labelWidth = 0;
            string labelText = String.Empty;
            foreach (TickLabel label in m_labels)
            {
                labelText = label.Label;
                labelWidth = GraphicsHelper.GetStringRect(Canvas,
                    labelText,
                    m_tickLabelTypeface,
                    m_tickLabelFontSize,
                    m_tickLabelColor).Width();
                if (labelWidth > maxWidth)
                {
                    maxWidth = labelWidth;
                }
            }
            // The widest label gets 10% added so neighbouring labels keep a gap between them.
            maxWidth *= 1.1f;
            return maxWidth;
        }
        /// <summary>
        /// Method to get the maximum width of a single character
        /// </summary>
        /// <param name="Canvas">Canvas to draw to</param>
        /// <param name="label">string consisting of all chars to measure</param>
        /// <param name="font">Typeface to measure with</param>
        /// <param name="fontSize">float font size</param>
        /// <param name="color">Color to draw with</param>
        /// <returns>float representing the maximum character width</returns>
        internal float GetMaxCharSize(Canvas Canvas, 
            string label, 
            Typeface font, 
            float fontSize, 
            Color color)
        {
            float maxWidth = 0;
            float charWidth = 0;
            int i;
            for (i = 0; i < label.Length ; i++)
            {
                charWidth = GraphicsHelper.GetStringRect(Canvas,
                    label[i].ToString(),
                    font,
                    fontSize,
                    color).Width();
                if (charWidth > maxWidth)
                {
                    maxWidth = charWidth;
                }
            }
            return maxWidth;
        }

        /// <summary>
        /// Checks to see if the axis type is log and adjusts labels accordingly.  
        /// <param name="log">Bool indicating if this axis is a log axis or not.</param>
        /// </summary>
        protected void SetLogProperties(bool log)
        {
            //If the axis is a log axis, we need to make sure the properties are appropriate.
            if (log)
            {
                double logValue;
                //First, we can't handle values less than zero or anything between -1 and 1.
                if (m_maxValue > 0)
                {
                    //Now, we need to round the top number up to the next logical number that is a power of 10.
                    logValue = Math.Log10(m_maxValue);
                    // The log is rounded up, e.g. a maximum of 50 gives log 1.7, rounded to 2, so
                    // the top becomes 100.
                    logValue = Math.Ceiling(logValue);
                    double pow = Math.Pow(10, logValue - 1);
                    if (m_maxValue != pow)
                    {
                        m_maxValue = Math.Pow(10, logValue);
                    }
                    //Now, we need to round down the bottom value to the next logical number that is a power of 10.
                    if (m_minValue > 0 && m_minValue < m_maxValue)
                    {
                        logValue = Math.Log10(m_minValue);
                        // The log is rounded down to a power of ten, e.g. a minimum of 0.3 becomes
                        // 0.1 and 4 becomes 1.
                        pow = Math.Floor(logValue);
                        if (logValue != pow)
                        {
                            m_minValue = Math.Pow(10, pow);
                        }
                        else
                        {
                            m_minValue = Math.Pow(10, pow);
                        }
                    }
                    else
                    {
                        //in this case we should probably make the range bigger.
                        logValue = Math.Log10(m_maxValue) - 3;
                        // An invalid minimum is set to three decades below the maximum, e.g. a
                        // maximum of 100 gives a minimum of 0.1.
                        m_minValue = Math.Pow(10, logValue);
                    }
                }
                else
                {
                    // Non-positive maxima cannot be shown on a log axis, so the range resets to
                    // 0.1..100.
                    m_minValue = 0.1;
                    m_maxValue = 100;
                }
                //Because this is a log axis, our major tic count can be set and minor tick counts.
                m_minorTickCount = 8;
                logValue = Math.Log10(m_maxValue) - Math.Log10(m_minValue);
                // A range of 0.1..100 covers 3 decades, which gives 2 major ticks between its
                // ends.
                m_majorTickCount = (int)(logValue - 1);
                //We need to increase the precision on the labels to catch tenths, etc.
                if (Math.Log10(m_minValue) < 0)
                {
                    // A minimum of 0.01 forces at least 2 decimal digits.
                    m_labelPrecision = (int)Math.Max(m_labelPrecision, Math.Abs(Math.Log10(m_minValue)));
                }
            }
        }
    }
}
