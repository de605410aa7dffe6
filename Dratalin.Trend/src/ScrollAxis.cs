namespace Dratalin.Trend
{
    using System;
    using System.Collections;
    using Android.Graphics;
    using System.Threading;

    /// <summary>
    /// Struct to hold the tick annotations for the axes
    /// </summary>
    public struct TickLabel
    {
        public double Value;
        public string Label;

        public TickLabel(double tickValue, string label)
        {
            Value = tickValue;
            Label = label;
        }
    }
    
    /// <summary>
    /// Class to hold the axes used on the plot object
    /// </summary>
    public class ScrollAxis
    {
        #region Public fields

        /// <summary>
        /// Min value in the axis
        /// </summary>
        protected double m_minValue = 0;

        /// <summary>
        /// Max value in the axis
        /// </summary>
        protected double m_maxValue = 10;

        /// <summary>
        /// Min datetime value in the axis
        /// </summary>
        protected double m_minDateValue = DateTime.Now.Ticks;

        /// <summary>
        /// Max datetime value in the axis
        /// </summary>
        protected double m_maxDateValue = DateTime.Now.Add(new TimeSpan(0, 10, 0)).Ticks;

        /// <summary>
        /// The number of major ticks
        /// </summary>
        protected int m_majorTickCount = 4;

        /// <summary>
        /// The number of minor ticks between major ticks
        /// </summary>
        protected int m_minorTickCount = 4;

        /// <summary>
        /// The color of the minor ticks
        /// </summary>
        protected Color m_minorTickColor = Color.Black;

        /// <summary>
        /// The color of the major ticks
        /// </summary>
        protected Color m_majorTickColor = Color.Red;

        /// <summary>
        /// The color of the numerical labels for the ticks
        /// </summary>
        protected Color m_tickLabelColor = Color.Black;

        /// <summary>
        /// The color of the numerical label for the axis
        /// </summary>
        protected Color m_labelColor = Color.Black;

        /// <summary>
        /// Array list of strings for the labels
        /// </summary>
        protected ArrayList m_labels = new ArrayList(6);

        /// <summary>
        /// The typeface for the axis label
        /// </summary>
        protected Typeface m_labelTypeface = Typeface.SansSerif;

        /// <summary>
        /// The font size for the axis label
        /// </summary>
        protected float m_labelFontSize = 10f;

        /// <summary>
        /// The typeface for the numerical labels
        /// </summary>
        protected Typeface m_tickLabelTypeface = Typeface.SansSerif;

        /// <summary>
        /// The font size for the numerical labels
        /// </summary>
        protected float m_tickLabelFontSize = 10f;

        /// <summary>
        /// The DateTime format string
        /// </summary>
        protected string m_strDateTimeFormat = "h:mm:ss";

        /// <summary>
        /// Precision of the labels
        /// </summary>
        protected int m_labelPrecision = 1;
        
        /// <summary>
        /// The rectangle to draw into
        /// </summary>
        protected RectF m_rectangle = new RectF(0f, 0f, 10f, 10f);

        /// <summary>
        /// String for the label
        /// </summary>
        protected string m_label = "";
        
        /// <summary>
        /// The format for the axis labels
        /// </summary>
        protected LabelFormat m_labelFormat;

        /// <summary>
        /// The axis type
        /// </summary>
        protected AxisType m_axisType;

        /// <summary>
        /// Property names
        /// </summary>
        protected string[] m_propNames;

        /// <summary>
        /// Visibility of the axis
        /// </summary>
        protected bool m_bVisible = true;

        /// <summary>
        /// Status of the scroll
        /// </summary>
        protected bool m_bScrolling;

        /// <summary>
        /// Size of the scroll step in percent
        /// </summary>
        protected double m_scrollStep = 10;

        /// <summary>
        /// Amount of scroll step
        /// </summary>
        protected double m_scrollAmount = 1;
                        
        /// <summary>
        /// Time interval between scroll steps
        /// </summary>
        protected int m_scrollInterval;

        /// <summary>
        /// Status to whether the scoll needs to be visible
        /// </summary>
        protected bool m_scrollVisible = true;

        #endregion

        #region Internal fields

        internal bool m_bRedraw = false;

        protected float[] m_minorTickYValues;

        protected float[] m_majorTickYValues;

        protected float[] m_minorTickXValues;

        protected float[] m_majorTickXValues;

        protected bool m_updateLabels = true;

        #endregion
        
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ScrollAxis()
        {
            // set up the labels
            DoUpdateLabels();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="minValue">
        /// Min value
        /// </param>
        /// <param name="maxValue">
        /// Max value
        /// </param>
        /// <param name="minDateValue">
        /// Min datetime value
        /// </param>
        /// <param name="maxDateValue">
        /// Max datetime value
        /// </param>
        /// <param name="majTickCount">
        /// Number of major ticks
        /// </param>
        /// <param name="minTickCount">
        /// Number of minor ticks per major
        /// </param>
        /// <param name="majTickColor">
        /// Color of major ticks
        /// </param>
        /// <param name="minTickColor">
        /// Color of minor ticks
        /// </param>
        /// <param name="tickLabelColor">
        /// Color of the numerical axis tick labels
        /// </param>
        /// <param name="labelColor">
        /// Color of the axis label
        /// </param>
        /// <param name="labelTypeface">
        /// Typeface for the axis label
        /// </param>
        /// <param name="labelFontSize">
        /// Font size for the axis label
        /// </param>
        /// <param name="tickLabelTypeface">
        /// Typeface for the numerical tick labels
        /// </param>
        /// <param name="tickLabelFontSize">
        /// Font size for the numerical tick labels
        /// </param>
        /// <param name="labelPrecision">
        /// Precision of the tick labels
        /// </param>
        /// <param name="label">
        /// Label for the axis
        /// </param>
        /// <param name="dateFormat">
        /// Format of the datetime string
        /// </param>
        /// <param name="labelFormat">
        /// Format of the tick labels
        /// </param>
        /// <param name="axisType">
        /// Type of axis
        /// </param>
        /// <param name="visible">
        /// Visibility of the axis
        /// </param>
        /// <param name="scrollStep">
        /// Size of the scroll step as a percentage
        /// </param>
        public ScrollAxis(double minValue, double maxValue, DateTime minDateValue, DateTime maxDateValue, int majTickCount, int minTickCount, Color majTickColor,
            Color minTickColor, Color tickLabelColor, Color labelColor, Typeface labelTypeface, float labelFontSize,
            Typeface tickLabelTypeface, float tickLabelFontSize, int labelPrecision,
            string label, string dateFormat, LabelFormat labelFormat, AxisType axisType, bool visible, double scrollStep)
        {
            m_minValue = minValue;
            m_maxValue = maxValue;
            MinDateValue = minDateValue;
            MaxDateValue = maxDateValue;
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
            m_rectangle = new RectF(0f, 0f, 10f, 10f);
            DateTimeFormat = dateFormat;
            m_labelFormat = labelFormat;
            m_axisType = axisType;
            m_bVisible = visible;
            m_scrollStep = scrollStep;
            if (m_labelFormat == LabelFormat.Default)
            {
                // The scroll step is a percentage of the span. A 10% step on 0 to 50 gives 5 per
                // scroll.
                m_scrollAmount = m_scrollStep * (m_maxValue - m_minValue) / 100;
            }
            else
            {
                m_scrollAmount = m_scrollStep * (m_maxDateValue - m_minDateValue) / 100;
            }
            m_labels = new ArrayList(6);
            DoUpdateLabels();
        }
        #endregion

        #region Access

        /// <summary>
        /// Convert to a string representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Empty;
        }
        
        /// <summary>
        /// Minimum value of the axis
        /// </summary>
        public virtual double MinValue
        {
            get
            {
                return GetMin();
            }            
            set
            {
                // The scroll amount is recalculated with the new span before the labels are marked
                // stale. This keeps each step a percentage of the current range.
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
                    m_bRedraw = true;
                    UpdateLabels();
                }
            }                        
        }
        
        /// <summary>
        /// Minimum datetime value of the axis
        /// </summary>
        public virtual DateTime MinDateValue
        {
            get
            {
                try
                {
                    // Stored ticks outside the DateTime range throw here, so the current time is
                    // returned instead.
                    return new DateTime((long)m_minDateValue);
                }
                catch
                {
                    return DateTime.Now;
                }
            }
            set
            {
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
                    m_bRedraw = true;
                    UpdateLabels();
                }
            }
        }

        /// <summary>
        /// Maximum value of the axis
        /// </summary>
        public virtual double MaxValue
        {
            get
            {
                return GetMax();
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
                    m_bRedraw = true;
                    UpdateLabels();
                }
            }
        }
        
        /// <summary>
        /// Maximum datetime value of the axis
        /// </summary>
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
                    m_bRedraw = true;
                    UpdateLabels();
                }
            }
        }
        
        /// <summary>
        /// The number of major ticks
        /// </summary>
        public int MajorTickCount
        {
            get
            {
                return m_majorTickCount;
            }
            set
            {
                // validate ticks
                if (value < 0)
                {
                    m_majorTickCount = 0;
                }
                else
                {
                    m_majorTickCount = value;
                }
                // update label collection
                UpdateLabels();
            }
        }
        
        /// <summary>
        /// The number of minor ticks between the major ticks
        /// </summary>
        public int MinorTickCount
        {
            get
            {
                return m_minorTickCount;
            }
            set
            {
                // validate
                if (value < 0)
                {
                    m_minorTickCount = 0;
                }
                else
                {
                    m_minorTickCount = value;
                }
            }
        }

        /// <summary>
        /// The color of the minor ticks
        /// </summary>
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
        /// The color of the major ticks
        /// </summary>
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
        /// The color of the numerical labels to identify the ticks
        /// </summary>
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
        /// The typeface used for the numerical labels
        /// </summary>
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
        /// The font size used for the numerical labels
        /// </summary>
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
        /// The label format (double or DateTime)
        /// </summary>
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
                UpdateLabels();
            }
        }
        
        /// <summary>
        /// The host datetime format string
        /// </summary>
        public string DateTimeFormat
        {
            get
            {
                return m_strDateTimeFormat;
            }
            set
            {
                m_strDateTimeFormat = value;
                UpdateLabels();
            }
        }
        
        /// <summary>
        /// Array of labels
        /// </summary>
        internal ArrayList Labels
        {
            set 
            { 
                m_labels = value; 
            }
            get 
            { 
                return m_labels; 
            }
        }
              
        /// <summary>
        /// The label precision (number of DP)
        /// </summary>
        public int LabelPrecision
        {
            set
            {
                // validate - at most 5
                m_labelPrecision = Math.Min(value, 5);
                // udpate labels
                UpdateLabels();
            }
            get 
            {
                return m_labelPrecision; 
            }
        }

        /// <summary>
        /// The axis label
        /// </summary>
        public string Label
        {
            set
            {
                m_label = value;
            }
            get 
            { 
                return m_label; 
            }
        }

        /// <summary>
        /// The typeface used for the axis label
        /// </summary>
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
        /// The font size used for the axis label
        /// </summary>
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
        /// The color of the axis label
        /// </summary>
        public Color LabelColor
        {
            set
            {
                m_labelColor = value;
            }
            get
            {
                return m_labelColor;
            }
        }

        /// <summary>
        /// The axis type (linear or log)
        /// </summary>
        public AxisType AxisType
        {
            set
            {
                m_axisType = value;
                // Switching to log rounds the value range out to powers of ten and overwrites the
                // tick counts and precision.
                if (m_axisType == AxisType.Log)
                {
                    SetLogProperties(true);
                }
                else
                {
                    SetLogProperties(false);
                }
                // update label collection
                UpdateLabels();
            }
            get
            {
                return m_axisType;
            }
        }
        
        /// <summary>
        /// Axis visibility
        /// </summary>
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
        /// Scroll step size
        /// </summary>
        public double ScrollStep
        {
            get
            {
                return m_scrollStep;
            }
            set
            {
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
        /// The time interval between scroll steps
        /// </summary>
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
        /// Minor tick Y positions
        /// </summary>
        internal float[] MinorTickYValues
        {
            set
            {
                m_minorTickYValues = value;
            }
            get
            {
                return m_minorTickYValues;
            }
        }
        
        /// <summary>
        /// Major tick Y positions
        /// </summary>
        internal float[] MajorTickYValues
        {
            set
            {
                m_majorTickYValues = value;
            }
            get
            {
                return m_majorTickYValues;
            }
        }

        /// <summary>
        /// Minor tick X positions
        /// </summary>
        internal float[] MinorTickXValues
        {
            set
            {
                m_minorTickXValues = value;
            }
            get
            {
                return m_minorTickXValues;
            }
        }

        /// <summary>
        /// Major tick X positions
        /// </summary>
        internal float[] MajorTickXValues
        {
            set
            {
                m_majorTickXValues = value;
            }
            get
            {
                return m_majorTickXValues;
            }
        }
        
        /// <summary>
        /// Scrolling status
        /// </summary>
        internal bool Scrolling
        {
            get 
            {
                return m_bScrolling;
            }
        }

        /// <summary>
        /// Scrolling visibility
        /// </summary>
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

        #region Public methods
        
        /// <summary>
        /// This loops until StopScroll clears m_bScrolling, so it blocks the thread it runs on.
        /// StopScroll has to be called from another thread.
        /// </summary>
        public void StartScrollDown()
        {
            m_bScrolling = true;
            while (m_bScrolling)
            {
                if (m_labelFormat == LabelFormat.Default)
                {
                    // Both ends move by the same amount, so the span does not change while
                    // scrolling.
                    m_minValue -= m_scrollAmount;
                    m_maxValue -= m_scrollAmount;
                }
                else
                {
                    m_minDateValue -= m_scrollAmount;
                    m_maxDateValue -= m_scrollAmount;
                }
                m_bRedraw = true;
                UpdateLabels();
                if (m_scrollInterval > 0)
                {
                    // If the interval is zero or less, the loop runs without pausing.
                    Thread.Sleep(m_scrollInterval);
                }
            }
        }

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
                m_bRedraw = true;
                UpdateLabels();
                if (m_scrollInterval > 0)
                {
                    Thread.Sleep(m_scrollInterval);
                }
            }
        }

        public void StopScroll()
        {
            m_bScrolling = false;
        }
        
        /// <summary>
        /// In date mode the raw tick value is written and the scroll amount recalculated, as the
        /// public setters do. In value mode it goes through MinValue.
        /// </summary>
        internal void SetMin(double val)
        {
            if (LabelFormat == LabelFormat.DateTime)
            {
                if (m_minDateValue != val)
                {
                    m_minDateValue = val;
                    m_scrollAmount = m_scrollStep * (m_maxDateValue - m_minDateValue) / 100;
                    m_bRedraw = true;
                    UpdateLabels();
                }
            }
            else
            {
                MinValue = val;
            }
        }

        internal void SetMax(double val)
        {
            if (LabelFormat == LabelFormat.DateTime)
            {
                if (m_maxDateValue != val)
                {
                    m_maxDateValue = val;
                    m_scrollAmount = m_scrollStep * (m_maxDateValue - m_minDateValue) / 100;
                    m_bRedraw = true;
                    UpdateLabels();
                }
            }
            else
            {
                MaxValue = val;
            }
        }

        #endregion

        #region Protected methods

        protected double GetMin()
        {
            // In date mode the min and max are raw DateTime ticks held as a double.
            if (LabelFormat == LabelFormat.DateTime)
            {
                return m_minDateValue;
            }
            return m_minValue;
        }

        protected double GetMax()
        {
            if (LabelFormat == LabelFormat.DateTime)
            {
                return m_maxDateValue;
            }
            return m_maxValue;
        }

        #endregion
        
        #region Virtuals
        
        /// <summary>
        /// Draw the axis
        /// </summary>
        internal virtual void Draw(Canvas canvas, RectF rc)
        {
            // Labels are rebuilt only on a draw; UpdateLabels just sets the flag. This flag is
            // never cleared here, so every draw rebuilds.
            if (m_updateLabels)
            {
                DoUpdateLabels();
            }
        }
        
        /// <summary>
        /// Get the size of the axis
        /// </summary>
        /// <param name="canvas">
        /// Canvas to draw into
        /// </param>
        /// <returns></returns>
        internal int GetAxisSize(Canvas canvas)
        {
            // axis size
            int size = 0;

            // validate visibility
            if (m_bVisible == false) return size;

            if (this is XAxis)
            {
                // the x axis
                // label
                if (m_label != "")
                {
                    // The axis label takes 1.2 times its text height. DrawLabelBottom shrinks the
                    // rectangle by the same factor.
                    size = (int)(1.2 * GraphicsHelper.GetStringRect(canvas, m_label, m_labelTypeface, m_labelFontSize, m_labelColor).Height());
                }

                // tick labels
                size += 2 * GraphicsHelper.GetStringRect(canvas, Labels[0].ToString(), m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor).Height();

                size += 3;
            }
            else
            {
                // the y axis
                // label
                if (m_label != "")
                {
                    // A vertical label is sized by its widest single character times 1.4.
                    size = (int)(1.4 * GetMaxCharSize(canvas, m_label, m_labelTypeface, m_labelFontSize, m_labelColor));
                }

                // tick labels
                int charSize = GraphicsHelper.GetStringRect(canvas, Labels[0].ToString(), m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor).Height();
                float maxLabelSize = GetMaxLabelSize(canvas);
                size += (int)maxLabelSize + charSize;

                size += 3;
            }
            
            return size;
        }

        /// <summary>
        /// Update the labels
        /// </summary>
        internal virtual void UpdateLabels()
        {
            m_updateLabels = true;
        }

        internal virtual void DoUpdateLabels()
        {
            // The range checked is the dates on a date axis, else the values. If it is empty or
            // reversed, the labels are left as they were.
            if (GetMax() > GetMin())
            {
                if (m_labelFormat == LabelFormat.Default)
                {
                    // This builds a format string such as "{0:f2}" from the precision. The braces
                    // are added separately so that string.Format does not consume them.
                    string formatSpec = string.Format("0:f{0}", m_labelPrecision);
                    string strFormat = "{" + formatSpec + "}";
                    m_labels.Clear();
                    if (m_axisType == AxisType.Log)
                    {
                        // set log properties
                        SetLogProperties(true);
                    }
                    // create labels for min...max
                    string strLabel = string.Format(strFormat, m_minValue);
                    m_labels.Add(new TickLabel(m_minValue, strLabel));
                    for (int i = 1; i <= m_majorTickCount; i++)
                    {
                        // calculate tick for the major ticks excluding the max and min
                        // and insert the resulting string in the collection
                        double tick = i * ((m_maxValue - m_minValue) / (m_majorTickCount + 1));
                        // adjust tick in case the minvalue is not 0
                        tick += m_minValue;
                        if (m_axisType == AxisType.Log)
                        {
                            // On a log axis the linear tick computed above is replaced by one
                            // decade per step above the minimum. This assumes SetLogProperties has
                            // already made the minimum a power of ten.
                            tick = Math.Pow(10, (Math.Log10(m_minValue) + i));
                        }
                        strLabel = string.Format(strFormat, tick);
                        m_labels.Add(new TickLabel(tick, strLabel));
                    }
                    // insert the maxvalue string into the list at the end
                    strLabel = string.Format(strFormat, m_maxValue);
                    m_labels.Add(new TickLabel(m_maxValue, strLabel));
                }

                if (m_labelFormat == LabelFormat.DateTime)
                {
                    string strLabel;
                    DateTime labelTime = DateTime.Now;
                    long nowTicks = DateTime.Now.Ticks;
                    try
                    {
                        // If the minimum date cannot be built, the label falls back to the current
                        // time that was set above.
                        labelTime = new DateTime((long)m_minDateValue);
                    }
                    catch
                    {
                        //ignore
                    }
                    m_labels.Clear();
                    // create labels for min...max
                    strLabel = labelTime.ToString(m_strDateTimeFormat);
                    m_labels.Add(new TickLabel(m_minDateValue, strLabel));

                    for (int i = 1; i <= m_majorTickCount; i++)
                    {
                        // calculate tick for the major ticks excluding the max and min
                        // and insert the resulting string in the collection
                        double tick = i * ((m_maxDateValue - m_minDateValue) / (m_majorTickCount + 1));
                        // adjust tick in case the minvalue is not 0
                        tick += m_minDateValue;
                        try
                        {
                            labelTime = new DateTime((long)tick);
                        }
                        catch
                        {
                            // If the tick's ticks are out of range for DateTime, the label is
                            // shifted to count from the current time by the same offset from the
                            // minimum.
                            labelTime = new DateTime((long)(nowTicks + tick - m_minDateValue));
                        }
                        strLabel = labelTime.ToString(m_strDateTimeFormat);
                        m_labels.Add(new TickLabel(tick, strLabel));
                    }
                    try
                    {
                        // If this fails, the last successfully built time is reused for the
                        // maximum label.
                        labelTime = new DateTime((long)m_maxDateValue);
                    }
                    catch
                    {
                        //ignore
                    }
                    strLabel = labelTime.ToString(m_strDateTimeFormat);
                    m_labels.Add(new TickLabel(m_maxDateValue, strLabel));
                }
            }
        }
        
        /// <summary>
        /// Get the width of the maximum size axis label
        /// </summary>
        /// <param name="canvas">
        /// Canvas to draw into
        /// </param>
        /// <returns></returns>
        internal float GetMaxLabelSize(Canvas canvas)
        {
            float maxSize = 0;
            float curSize = 0;
            string labelText = string.Empty;
            
            foreach (TickLabel label in m_labels)
            {
                labelText = label.Label;
                curSize = GraphicsHelper.GetStringRect(canvas, labelText, m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor).Width();
                if (curSize > maxSize)
                {
                    maxSize = curSize;
                }
            }
            // A 10% margin is added so neighbouring labels do not touch.
            maxSize *= 1.1f;
            return maxSize;
        }

        /// <summary>
        /// Get the max size
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="label"></param>
        /// <param name="font"></param>
        /// <param name="fontSize"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        internal float GetMaxCharSize(Canvas canvas, string label, Typeface font, float fontSize, Color color)
        {
            float maxSize = 0;
            float curSize = 0;

            for (int i = 0; i < label.Length; i++)
            {
                curSize = GraphicsHelper.GetStringRect(canvas, label[i].ToString(), font, fontSize, color).Width();
                if (curSize > maxSize)
                {
                    maxSize = curSize;
                }
            }
            return maxSize;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Set log properties
        /// </summary>
        /// <param name="log">log status</param>
        protected void SetLogProperties(bool log)
        {
            if (log)
            {
                double logValue;
                double endFloor;
                if (m_maxValue > 0)
                {
                    // The maximum is raised to the next power of ten. For 250, ceil(log10) is 3,
                    // so the maximum becomes 1000. An exact power such as 100 stays 100.
                    logValue = Math.Log10(m_maxValue);
                    logValue = Math.Ceiling(logValue);
                    endFloor = Math.Pow(10, logValue - 1);
                    if (m_maxValue != endFloor)
                    {
                        m_maxValue = Math.Pow(10, logValue);
                    }

                    if ((m_minValue > 0) && (m_minValue < m_maxValue))
                    {
                        logValue = Math.Log10(m_minValue);

                        // The log of the minimum is floored. For a minimum of 0.05 the power is
                        // -1.30, which floors to -2, so the minimum becomes 0.01.
                        endFloor = Math.Floor(logValue);
                        // Both branches store the same value, so the minimum always becomes 10 to
                        // the floored power.
                        if (logValue != endFloor)
                        {
                            m_minValue = (Math.Pow(10, endFloor));
                        }
                        else
                        {
                            m_minValue = (Math.Pow(10, endFloor));
                        }
                    }
                    else
                    {
                        // When the minimum is not positive or not below the maximum, the range is
                        // set to three decades under the maximum. A maximum of 1000 gives a
                        // minimum of 1.
                        logValue = Math.Log10(m_maxValue) - 3;
                        m_minValue = Math.Pow(10, logValue);
                    }
                }
                else
                {
                    // A non-positive maximum cannot take a logarithm, so a fixed range of 0.1 to
                    // 100 is used.
                    m_minValue = 0.1;
                    m_maxValue = 100;
                }
                m_minorTickCount = 8;
                logValue = (Math.Log10(m_maxValue) - Math.Log10(m_minValue));
                // There is one major tick per inner decade. The range 1 to 1000 spans three
                // decades and gives two major ticks.
                m_majorTickCount = (int)(logValue - 1);

                // set precision
                // to cope with 3 places of decimals
                if (Math.Log10(m_minValue) < 0)
                {
                    // Labels need at least as many decimals as the minimum's negative power. A
                    // minimum of 0.001 forces a precision of 3.
                    m_labelPrecision = (int)(Math.Max(m_labelPrecision, Math.Abs(Math.Log10(m_minValue))));
                }
            }
        }

        #endregion        
    }

    /// <summary>
    /// Class to hold the information for the bottom X axis
    /// </summary>
    public class XAxis : ScrollAxis
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public XAxis()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="minValue">
        /// Min value
        /// </param>
        /// <param name="maxValue">
        /// Max value
        /// </param>
        /// <param name="minDateValue">
        /// Min datetime value
        /// </param>
        /// <param name="maxDateValue">
        /// Max datetime value
        /// </param>
        /// <param name="majTickCount">
        /// Number of major ticks
        /// </param>
        /// <param name="minTickCount">
        /// Number of minor ticks per major
        /// </param>
        /// <param name="majTickColor">
        /// Color of major ticks
        /// </param>
        /// <param name="minTickColor">
        /// Color of minor ticks
        /// </param>
        /// <param name="tickLabelColor">
        /// Color of the numerical axis tick labels
        /// </param>
        /// <param name="labelColor">
        /// Color of the axis label
        /// </param>
        /// <param name="labelTypeface">
        /// Typeface for the axis label
        /// </param>
        /// <param name="labelFontSize">
        /// Font size for the axis label
        /// </param>
        /// <param name="tickLabelTypeface">
        /// Typeface for the numerical tick labels
        /// </param>
        /// <param name="tickLabelFontSize">
        /// Font size for the numerical tick labels
        /// </param>
        /// <param name="labelPrecision">
        /// Precision of the tick labels
        /// </param>
        /// <param name="label">
        /// Label for the axis
        /// </param>
        /// <param name="dateFormat">
        /// Format of the datetime string
        /// </param>
        /// <param name="labelFormat">
        /// Format of the tick labels
        /// </param>
        /// <param name="axisType">
        /// Type of axis
        /// </param>
        /// <param name="visible">
        /// Visibility of the axis
        /// </param>
        /// <param name="scrollStep">
        /// The size of the scroll step in percent
        /// </param>
        public XAxis(double minValue, double maxValue, DateTime minDateValue, DateTime maxDateValue, int majTickCount, 
            int minTickCount, Color majTickColor, Color minTickColor, 
            Color tickLabelColor, Color labelColor, 
            Typeface labelTypeface, float labelFontSize, Typeface tickLabelTypeface, float tickLabelFontSize,
            int labelPrecision, string label, 
            string dateFormat, LabelFormat labelFormat, AxisType axisType, bool visible,
            double scrollStep)
            : base(minValue, maxValue, minDateValue, maxDateValue, majTickCount, minTickCount, majTickColor,
                minTickColor, tickLabelColor, labelColor, labelTypeface, labelFontSize, tickLabelTypeface,
                tickLabelFontSize, labelPrecision, label,
                dateFormat, labelFormat, axisType, visible, scrollStep)
        {
        }
        #endregion
        
        #region Virtuals

        /// <summary>
        /// Draw the x axis
        /// </summary>
        internal override void Draw(Canvas canvas, RectF rc)
        {
            // only draw if visible flag is set
            if (!m_bVisible || !m_bRedraw) return;

            // The redraw flag is never reset here, so once set, every later call draws.
            if (m_updateLabels)
            {
                DoUpdateLabels();
            }
            // only bottom x axis is drawn
            DrawBottom(canvas, rc);
        }

        #endregion

        #region Protected methods
        /// <summary>
        /// Draw the ticks down the bottom
        /// </summary>
        protected void DrawBottom(Canvas canvas, RectF rc)
        {
            // offset the rectangle for the XAxis labels
            DrawLabelBottom(canvas, ref rc);

            // minor ticks
            int i;
            // There are minorTicks slots in each of the majorTicks gaps. With 4 and 4 this gives
            // 25 slots.
            int majorTicks = m_majorTickCount + 1;
            int minorTicks = m_minorTickCount + 1;
            int ticks = minorTicks * (majorTicks);
            int charSize = GraphicsHelper.GetStringRect(canvas, Labels[0].ToString(), m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor).Height();
            float maxLabelSize = GetMaxLabelSize(canvas);
            // graduation spacing
            float hSpacing = (rc.Right - rc.Left) / (ticks);
            // horizontal position
            float xPos = rc.Left;
            // vertical pos
            float yPos = rc.Top + charSize;
            // vertical pos
            float tickTipY = yPos - (charSize / 2f);
            
            int lastIndex;
            float decadeWidth;

            m_minorTickXValues = new float[ticks + 1];
            if (m_axisType != AxisType.Log)
            {
                // draw minor ticks
                for (i = 0; i < ticks; i++)
                {
                    m_minorTickXValues[i] = xPos;
                    // positions of major ticks are drawn separately
                    if (i % minorTicks != 0)
                    {
                        GraphicsHelper.DrawLine(canvas, xPos, yPos, xPos, tickTipY, m_minorTickColor, 1f);
                    }
                    xPos += hSpacing;
                }
            }
            else
            {
                // log value axis
                decadeWidth = (rc.Right - rc.Left) / majorTicks;
                float decadeX = xPos;
                float baseX = xPos;
                // The loop runs to ticks inclusive, which is the last slot of the ticks + 1 array.
                // The fixed 9 matches the minor count of 8 that SetLogProperties forces, since
                // eight minors plus one make a decade.
                for (i = 0; i <= ticks; i++)
                {
                    // increment the base pos every 9th loop
                    if (i % 9 == 0)
                    {
                        decadeX = baseX + (decadeWidth * (i / 9));
                    }
                    else
                    {
                        // Log minor ticks sit at log10(n) of a decade's width for n = 2..9. With a
                        // width of 100, n = 2 lands at 30 and n = 5 at 69, truncated to whole
                        // pixels.
                        xPos = decadeX + (int)(decadeWidth * Math.Log10(i % 9 + 1));
                        m_minorTickXValues[i] = xPos;

                        GraphicsHelper.DrawLine(canvas, xPos, yPos, xPos, tickTipY, m_minorTickColor, 1f);
                    }
                }
            }

            // draw major ticks
            xPos = rc.Left;
            yPos = rc.Top + charSize;
            tickTipY = rc.Top + 1f;
            hSpacing = (rc.Right - rc.Left) / majorTicks;
            // Major ticks include both ends, so there are majorTicks + 1 positions.
            m_majorTickXValues = new float[majorTicks + 1];
            for (i = 0; i <= (majorTicks); i++)
            {
                m_majorTickXValues[i] = xPos;
                // draw the major ticks up the sides
                GraphicsHelper.DrawLine(canvas, xPos, yPos, xPos, tickTipY, m_majorTickColor, 1f);
                // increment position
                xPos += hSpacing;
            }

            // draw borders for the Axis
            GraphicsHelper.DrawLine(canvas, rc.Left, rc.Top + (charSize ), rc.Right, rc.Top + (charSize ), m_minorTickColor, 1f);

            // draw labels
            yPos = rc.Bottom - charSize;
            // Each label box is centred on its tick, so the first box starts half a label width
            // left of the axis.
            xPos = rc.Left - maxLabelSize / 2f;
            string prevLabel = "";
            // This stops at the last label or the last tick, whichever comes first, so that a tick
            // with no label is never indexed.
            lastIndex = Math.Min(m_labels.Count - 1, majorTicks);
            if (m_axisType == AxisType.Inverted)
            {
                // An inverted axis places labels from the highest index down, starting from the
                // left.
                for (i = (lastIndex); i >= 0; i--)
                {
                    TickLabel tick = (TickLabel)m_labels[i];
                    // A label that repeats the one just drawn is skipped. This happens when the
                    // precision rounds neighbouring ticks to the same text.
                    if (prevLabel != tick.Label)
                    {
                        prevLabel = tick.Label;

                        RectF labelRect = new RectF(xPos, yPos, xPos + maxLabelSize, yPos + charSize);
                        if (labelRect.Left < rc.Left)
                        {
                            // move right
                            labelRect.Offset(2f, 0f);
                        }
                        if (labelRect.Right > rc.Right)
                        {
                            // move left
                            labelRect.Offset(rc.Right - labelRect.Right - 5f, 0f);
                            GraphicsHelper.DrawStringRight(canvas, prevLabel, m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor, labelRect);
                        }
                        else
                        {
                            GraphicsHelper.DrawStringCenter(canvas, prevLabel, m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor, 
                                labelRect);
                        }
                    }
                    xPos += hSpacing;
                }
            }
            else
            {
                for (i = 0; i <= (lastIndex); i++)
                {
                    TickLabel tick = (TickLabel)m_labels[i];
                    if (prevLabel != tick.Label)
                    {
                        prevLabel = tick.Label;

                        RectF labelRect = new RectF(xPos, yPos, xPos + maxLabelSize , yPos + charSize );
                        if (labelRect.Left < rc.Left)
                        {
                            // move right
                            labelRect.Offset(2f, 0f);
                        }
                        if (labelRect.Right > rc.Right)
                        {
                            // move left
                            labelRect.Offset(rc.Right - labelRect.Right - 5f, 0f);
                            GraphicsHelper.DrawStringRight(canvas, prevLabel, m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor,
                                labelRect);
                        }
                        else
                        {
                            GraphicsHelper.DrawStringCenter(canvas, prevLabel, m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor, 
                                labelRect);
                        }
                    }
                    xPos += hSpacing;
                }
            }
        }

        /// <summary>
        /// Draw the axis label
        /// </summary>
        protected virtual void DrawLabelBottom(Canvas canvas, ref RectF rc)
        {
            if (m_label != string.Empty)
            {
                Rect sizeRect = GraphicsHelper.GetStringRect(canvas, m_label, m_labelTypeface, m_labelFontSize, m_labelColor);
                int charSize = sizeRect.Height();
                RectF axisRect = new RectF(rc.Left, rc.Bottom - 1.1f * charSize, rc.Left + rc.Width(), rc.Bottom);
                // This centres the label horizontally within the axis width.
                float offSet = (axisRect.Width() - sizeRect.Width()) / 2f;
                GraphicsHelper.DrawString(canvas, m_label, m_labelTypeface, m_labelFontSize, m_labelColor,
                    axisRect.Left + offSet - 1f, axisRect.Bottom);
                // shrink the axis
                rc.Bottom -= (int)(1.2 * charSize);
            }
        }
        #endregion
    }
}
