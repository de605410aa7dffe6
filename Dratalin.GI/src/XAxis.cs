using System;

using Android.Graphics;

namespace Dratalin.GI
{
    /// <summary>
    /// Class to draw XAxis
    /// </summary>
    public class XAxis : ScrollAxis
    {
        /// <summary>
        /// This is the first label shown when the labels are centred or the format is Custom.
        /// </summary>
        private int m_TickIndex = 0;

        private bool m_bCenterLabels = false;
        /// <summary>
        /// Initializes a new instance of the <see cref="XAxis"/> class.
        /// </summary>
        public XAxis()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XAxis"/> class.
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
       public XAxis(double minValue, double maxValue, DateTime minDateValue, DateTime maxDateValue,
            int majTickCount, int minTickCount, Color majTickColor, Color minTickColor, Color tickLabelColor, Color labelColor,
            Typeface labelTypeface, float labelFontSize, Typeface tickLabelTypeface, float tickLabelFontSize,
            int labelPrecision, string label, string dateFormat, LabelFormat labelFormat, AxisType axisType, bool visible, double scrollStep) 
            : base (minValue, maxValue, minDateValue, maxDateValue,
            majTickCount, minTickCount, majTickColor,minTickColor, tickLabelColor, labelColor,
            labelTypeface, labelFontSize, tickLabelTypeface, tickLabelFontSize, labelPrecision, label, dateFormat, labelFormat,axisType, visible, scrollStep)
        {
        }

        #region properties

        /// <summary>
        /// Gets or sets a value indicating whether to center the tick labels
        /// </summary>
        /// <value><c>true</c> if [center labels]; otherwise, <c>false</c>.</value>
        public bool CenterLabels
        {
            get{ return m_bCenterLabels; }
            set
            {
                if (m_bCenterLabels != value)
                {
                    m_bCenterLabels = value;
                    this.m_bRedraw = true;
                    this.UpdateLabels();	// update labels
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of the tick mark being displayed left most
        /// </summary>
        /// <value>The index of the tick.</value>
        internal int TickIndex
        {
            get
            {
                return m_TickIndex;
            }
            set { m_TickIndex = value; }
        }
        #endregion
    #region private methods

        /// <summary>
        /// Method to draw the XAxis
        /// </summary>
        /// <param name="Canvas">Canvas to draw to</param>
        /// <param name="rc">>Rectangle to draw in</param>
        internal override void Draw(Canvas Canvas, RectF rc)
        {
            // The axis draws only when a redraw is pending; this method never clears the redraw
            // flag.
            if (!this.m_bVisible || !this.m_bRedraw)
            {
                return;
            }
            if (this.m_updateLabels)
            {
                DoUpdateLabels();
            }
            DrawBottom(Canvas, rc);
        }
        /// <summary>
        /// Method to draw the axis on the bottom
        /// </summary>
        /// <param name="Canvas">Canvas to draw to</param>
        /// <param name="rc">Rectangle to draw in</param>
        protected void DrawBottom(Canvas Canvas, RectF rc)
        {
            // The title is drawn first and takes space off the bottom of rc through the ref
            // parameter.
            this.DrawLabelBottom(Canvas, ref rc);
            int i;
            int majTics = this.m_majorTickCount + 1;
            int minTics = this.m_minorTickCount + 1;
            // E.g. 4 major and 4 minor ticks give 5 times 5, or 25 slots across the width.
            int ticks = minTics * majTics; // total ticks

            int fontHeight = GraphicsHelper.GetStringRect(Canvas,
                Labels[0].ToString(),
                m_tickLabelTypeface,
                m_tickLabelFontSize,
                m_tickLabelColor).Height();

            float labelWidth = GetMaxLabelSize(Canvas);

            // draw minor tick marks
            float gap = (rc.Right - rc.Left) / ticks;
            float currentX = rc.Left;
            float tickBaseY = rc.Top + fontHeight;
            float tickTipY = tickBaseY - fontHeight / 2f;
            
            // The array has one slot more than the linear loop fills, so its last entry stays
            // zero.
            this.m_minorTickXValues = new float[ticks + 1];

            if (m_axisType != AxisType.Log)
            {
                for (i = 0; i < ticks; i++)
                {
                    this.m_minorTickXValues[i] = currentX;
                    // draw minor tick
                    if (i % minTics != 0)
                    {
                        GraphicsHelper.DrawLine(Canvas, currentX, tickBaseY, currentX, tickTipY, m_minorTickColor, 1.0f);
                    }
                    currentX += gap;
                }
            }
            else
            {
                float decadeWidth = (rc.Right - rc.Left) / majTics;
                float decadeX = currentX;
                float baseX = currentX;
                for (i = 0; i <= ticks; i++)
                {
                    // Every ninth index starts a new decade; the ones between are placed at log10
                    // of 2 through 9 inside it.
                    if (i % 9 == 0)
                    {
                        decadeX = baseX + decadeWidth * (i / 9);
                    }
                    else
                    {
                        currentX = decadeX + (int)(decadeWidth * Math.Log10(i % 9 + 1));
                        this.m_minorTickXValues[i] = currentX;

                        GraphicsHelper.DrawLine(Canvas, currentX, tickBaseY, currentX, tickTipY, m_minorTickColor, 1.0f);
                    }
                }
            }
            currentX = rc.Left ;
            tickBaseY = rc.Top + fontHeight;
            tickTipY = rc.Top + 1.0f;
            // draw major tick marks
            gap = (rc.Right - rc.Left) / majTics;
            m_majorTickXValues = new float[majTics + 1];
            for (i = 0; i <= majTics; i++)
            {
                this.m_majorTickXValues[i] = currentX;
                // draw major tick
                GraphicsHelper.DrawLine(Canvas, currentX, tickBaseY, currentX, tickTipY, m_majorTickColor, 1.0f);
                currentX += gap;
            }
            GraphicsHelper.DrawLine(Canvas, rc.Left, rc.Top + fontHeight, rc.Right, rc.Top + fontHeight, m_minorTickColor, 1.0f);

            if (m_bCenterLabels)
            {
                this.DrawCustomLabels(Canvas, rc, majTics, ticks, fontHeight, labelWidth, TickIndex);
            }
            else
            {
                // draw labels
                float labelY = rc.Bottom - fontHeight;
                float labelX = rc.Left - labelWidth / 2;

                int lastIndex = Math.Min(m_labels.Count - 1, majTics);
                int first = 0;
                string lastLabel = "";

                if (this.LabelFormat == LabelFormat.Custom)
                {
                    // In Custom format the labels shown start from TickIndex and run for one axis
                    // width.
                    lastIndex = Math.Min(m_labels.Count - 1, TickIndex + majTics);
                    first = TickIndex;
                }
                if (m_axisType == AxisType.Inverted)
                {
                    for (i = lastIndex; i >= first && i >= 0; i--)
                    {
                        TickLabel label = (TickLabel)m_labels[i];

                        // A label that repeats the one before it is skipped.
                        if (lastLabel != label.Label)
                        {// only draw string once
                            lastLabel = label.Label;
                            RectF labelRect = new RectF(labelX, labelY, labelX + labelWidth, labelY + fontHeight);
                            if (labelRect.Left < rc.Left)
                            {
                                labelRect.Offset(2, 0);
                            }
                            if (labelRect.Right > rc.Right)
                            {
                                // A label that would run past the right edge is moved back inside
                                // and drawn right-aligned.
                                labelRect.Offset(rc.Right - labelRect.Right - 5, 0);
                                GraphicsHelper.DrawStringRight(Canvas, lastLabel,
                                           m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor, labelRect);
                            }
                            else
                            {
                                GraphicsHelper.DrawStringCenter(Canvas, lastLabel,
                                           m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor, labelRect);
                            }
                        }
                        labelX += gap;
                    }
                }
                else
                {
                    for (i = first; i <= lastIndex; i++)
                    {
                        // Slots left of the first point, after a pan past it, stay empty.
                        if (i < 0)
                        {
                            labelX += gap;
                            continue;
                        }
                        TickLabel label = (TickLabel)m_labels[i];

                        if (lastLabel != label.Label)
                        {// only draw string once
                            lastLabel = label.Label;
                            RectF labelRect = new RectF(labelX, labelY, labelX + labelWidth, labelY + fontHeight);
                            if (labelRect.Left < rc.Left)
                            {
                                labelRect.Offset(2, 0);
                            }
                            if (labelRect.Right > rc.Right)
                            {
                                labelRect.Offset(rc.Right - labelRect.Right - 5, 0);
                                GraphicsHelper.DrawStringRight(Canvas, lastLabel,
                                           m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor, labelRect);
                            }
                            else
                            {
                                GraphicsHelper.DrawStringCenter(Canvas, lastLabel,
                                           m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor, labelRect);
                            }
                        }
                        labelX += gap;
                    }
                }
            }
        }

        protected void DrawCustomLabels(Canvas Canvas, RectF rc, int majTics, int minTics, int fontHeight, float labelWidth, int index)
        {
            // draw labels
            float gap = (rc.Right - rc.Left) / majTics;
            float labelY = rc.Bottom - fontHeight;
            float labelX = rc.Left - labelWidth / 2;
            // Centred labels sit halfway between major ticks, so the first is moved half a gap to
            // the right.
            labelX += gap / 2;

            int maxCount = Math.Min(m_labels.Count, (index + majTics));

            for (int i = index; i < maxCount; i++)
            {
                TickLabel tlabel = (TickLabel)m_labels[i];
                string label = tlabel.Label;
                RectF labelRect = new RectF(labelX, labelY, labelX + labelWidth, labelY + fontHeight);
                GraphicsHelper.DrawStringCenter(Canvas, label,
                           m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor, labelRect);
                labelX += gap;
            }
        }
        /// <summary>
        /// Method to draw a label on the bottom of the axis
        /// </summary>
        /// <param name="Canvas">Canvas to draw to</param>
        /// <param name="rc">>Rectangle to draw in</param>
        protected virtual void DrawLabelBottom(Canvas Canvas, ref RectF rc)
        {
            // get string points
            if (m_label != string.Empty)
            {
                // The title is centred horizontally along the bottom edge, with a height of 1.1
                // times its text.
                Rect stringSize = GraphicsHelper.GetStringRect(Canvas, m_label, m_labelTypeface, m_labelFontSize, m_labelColor);
                int stringHeight = stringSize.Height();
                RectF rcLabelArea = new RectF(rc.Left, rc.Bottom - 1.1f * stringHeight, 
                    rc.Left + rc.Width(), rc.Bottom);
                
                float spareWidth = rcLabelArea.Width() - stringSize.Width();
                float halfOffset = spareWidth / 2;
                // draw label
                GraphicsHelper.DrawString(Canvas, m_label, m_labelTypeface, m_labelFontSize, m_labelColor,
                    rcLabelArea.Left + halfOffset - 1, rcLabelArea.Bottom);
                // update label rectangle
                rc.Bottom -= (int)(1.2 * stringHeight);
            }
        }

        /// <summary>
        /// Method to update labels on axis, request update now.
        /// When labels are centered, the labels are spread over the major tick intervals.
        /// </summary>
        internal override void DoUpdateLabels()
        {
            if (!m_bCenterLabels)
            {
                base.DoUpdateLabels();
                return;
            }
            // check value of max and min, the dates on a date axis
            if (this.GetMax() > this.GetMin())
            {
                if (m_labelFormat == LabelFormat.Default)
                {
                    string strLabel;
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
                    // Centred labels split the range into majorTickCount parts; a count of zero
                    // divides by zero.
                    double step = (m_maxValue - m_minValue) / m_majorTickCount;
                    for (int i = 1; i < m_majorTickCount; i++)
                    {
                        double tickValue = i * step;
                        tickValue += m_minValue;
                        if (m_axisType == AxisType.Log)
                        {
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
                        labelTime = new System.DateTime((long)m_minDateValue);
                    }
                    catch
                    {
                    }
                    m_labels.Clear();

                    strLabel = labelTime.ToString(m_strDateTimeFormat);
                    m_labels.Add(new TickLabel(m_minDateValue, strLabel));

                    for (int i = 1; i < m_majorTickCount; i++)
                    {
                        double tickValue = i * ((m_maxDateValue - m_minDateValue) / m_majorTickCount);
                        tickValue += m_minDateValue;
                        try
                        {
                            labelTime = new System.DateTime((long)tickValue);
                        }
                        catch
                        {
                            labelTime = new System.DateTime((long)(nowTicks + tickValue - m_minDateValue));
                        }

                        // Passing the previous label lets a repeated date move forward to the next
                        // day, month or year.
                        strLabel = GetDateTimeLabel(labelTime, m_strDateTimeFormat, strLabel);
                        m_labels.Add(new TickLabel(tickValue, strLabel));
                    }

                    try
                    {
                        labelTime = new System.DateTime((long)m_maxDateValue);
                    }
                    catch
                    {
                    }
                    strLabel = GetDateTimeLabel(labelTime, m_strDateTimeFormat, strLabel);
                    m_labels.Add(new TickLabel(m_maxDateValue, strLabel));
                }
            }
        }

        /// <summary>
        /// Formats a date label; when it equals the previous label, the next day, month or year
        /// is shown instead if that boundary is close enough
        /// </summary>
        /// <param name="DateTime">Date to format</param>
        /// <param name="Format">Date format string</param>
        /// <param name="PreviousLabel">Label of the previous tick</param>
        /// <returns>string containing the label</returns>
        protected string GetDateTimeLabel(System.DateTime DateTime, string Format, string PreviousLabel)
        {
            string label = DateTime.ToString(Format);
            if (label == PreviousLabel)
            {
                System.DateTime next;
                // The checks run from day to month to year, so a format with "d" never reaches the
                // month rule.
                if (Format.Contains("d"))
                {
                    next = new System.DateTime(DateTime.Year, DateTime.Month, DateTime.Day);
                    next = next.AddDays(1);
                    TimeSpan diff = next.Subtract(DateTime);
                    // The next day is used only when it is less than 12 hours away; otherwise the
                    // repeat stays.
                    if (diff.TotalHours < 12)
                    {
                        label = next.ToString(Format);
                    }
                }
                else if (Format.Contains("M"))
                {
                    next = new System.DateTime(DateTime.Year, DateTime.Month, 1);
                    next = next.AddMonths(1);
                    TimeSpan diff = next.Subtract(DateTime);
                    // The next month is used only when it is less than 15 days away.
                    if (diff.TotalDays < 15)
                    {
                        label = next.ToString(Format);
                    }
                }
                else if (Format.Contains("y"))
                {
                    next = new System.DateTime(DateTime.Year, 1, 1);
                    next = next.AddYears(1);
                    if (next.Subtract(DateTime).TotalDays < 30)
                    {
                        label = next.ToString(Format);
                    }
                }
            }
            return label;
        }
    #endregion
    }
}
