using System;
using Android.Graphics;

namespace Dratalin.GI
{
	/// <summary>
	/// YAxis can be placed either left or right
	/// </summary>
	public class YAxis : ScrollAxis
	{
		protected AxisPlacement m_placement;

		public YAxis( AxisPlacement placement)
		{
			m_placement = placement;
		}

		public YAxis(double minValue, double maxValue,
			DateTime minDateValue, DateTime maxDateValue,
			int majTickCount, int minTickCount,
			Color majTickColor, Color minTickColor, Color tickLabelColor,
			Color labelColor, Typeface labelTypeface, float labelFontSize,
			Typeface tickLabelTypeface, float tickLabelFontSize, int labelPrecision, string label,
			string dateFormat, LabelFormat labelFormat, AxisType axisType, bool visible, double scrollStep,
            AxisPlacement placement)
            : base( minValue, maxValue, minDateValue, maxDateValue, majTickCount, minTickCount,
			majTickColor, minTickColor, tickLabelColor,
			labelColor, labelTypeface, labelFontSize, tickLabelTypeface, tickLabelFontSize, labelPrecision,
			label, dateFormat, labelFormat, axisType, visible, scrollStep)
		{
			m_placement = placement;
		}

		public AxisPlacement Placement
		{
			get{ return m_placement; }
			set{ m_placement = value; }
		}


		//=============================================
		internal override void Draw(Android.Graphics.Canvas Canvas, RectF rc)
		{
            // Both visibility and the redraw flag must be set. Otherwise nothing is drawn and the
            // recorded tick positions keep their earlier values.
            if (!m_bVisible || !m_bRedraw) 
                return;


            // Labels are rebuilt before layout because the width and tick length are measured from
            // them.
            if (m_updateLabels)
                DoUpdateLabels();

            if (m_placement == AxisPlacement.Left)
                DrawLeft(Canvas, rc);

            if (m_placement == AxisPlacement.Right)
                DrawRight(Canvas, rc);
		}


		//=============================================
		protected virtual void DrawLeft(Android.Graphics.Canvas Canvas, RectF rc)
		{
            DrawLabelLeft(Canvas, ref rc);//label

            //draw labels and ticks
            int i;
            int majTicks = m_majorTickCount + 1;
            int minTicks = m_minorTickCount + 1;
            // Each major interval, including the one past the last major label, is split into
            // minTicks slots. For example, 4 majors and 3 minors give 5 * 4 = 20 slots.
            int ticks = minTicks * majTicks;   //number of ticks

            //calc length in pixels of each tick
            int tickLength = GraphicsHelper.GetStringRect(Canvas,
                Labels[0].ToString(), m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor).Height();

            float labelWidth = GetMaxLabelSize(Canvas);	//longest text width

            float y = rc.Top;											//draw from top down

            // The slots are spaced evenly from top to bottom. The last slot ends at rc.Bottom,
            // which the loop does not reach.
            float yDiv = (rc.Bottom - rc.Top) / ticks;					//length divided
            float x1 = rc.Left + labelWidth + 2;									//start x1
            float x2 = x1 + (tickLength) / 2;									//end x2

            // There is one more element than there are slots, and the last one is never written.
            // In log mode the decade slots also stay at zero.
            m_minorTickYValues = new float[ticks + 1];

            if( m_axisType != AxisType.Log )
            {
                //draw minor tick marks and record y value
                for (i = 0; i < ticks; i++)
                {
                    m_minorTickYValues[i] = y;								//record y value
                    // Slot 0 and every minTicks-th slot fall on a major tick, so no minor line is
                    // drawn there. The y value is still recorded so the array stays aligned with
                    // the slot index.
                    if (i % minTicks != 0)							//1 less line each loop
                        GraphicsHelper.DrawLine(Canvas, x1, y, x2, y, m_minorTickColor, 1);

                    y += yDiv;											//move down the y axis
                }

            }
            else
            {   // log labels. We assume the label is set to Power and the labels are
                // 10^1, then going 2..9, 10^2, going 2..9 back to our two labels
                float decadeHeight = (rc.Bottom - rc.Top) / majTicks;       //length divided
                float decadeY = rc.Bottom;
                float baseY = decadeY;

                for (i = 0; i < ticks; i++)
                {
                    // Log scale: every ninth minor slot marks a decade boundary and draws no line;
                    // it only moves the base offset up one major step. This assumes the minor
                    // count gives nine slots per decade, so m_minorTickCount is expected to be 8.
                    if (i % 9 == 0)
                    {
                        // With i / 9 as integer division, the decade index rises by one every nine
                        // slots. For example, i = 18 puts the base two major steps above the
                        // bottom.
                        decadeY = baseY - (decadeHeight * (i / 9));
                        continue;
                    }

                    // Minor ticks sit at log10 of 2..9 within the decade, measured up from its
                    // base. With decadeHeight 100, the mark for 2 lands about 30 pixels above the base
                    // and the mark for 9 about 95 pixels above it.
                    y = decadeY - (int)(decadeHeight * System.Math.Log10(((i % 9) + 1)));
                    m_minorTickYValues[i] = y;
                    GraphicsHelper.DrawLine(Canvas, x1, y, x2, y, m_minorTickColor, 1);
                }
            }


            //draw major tick marks over them too...
            yDiv = (rc.Bottom - rc.Top) / majTicks;						//length divided
            y = rc.Top;											//draw from top down
            x2 = x1 + tickLength - 1;							//end x2
            // There are majTicks + 1 major lines, the first at rc.Top and the last at rc.Bottom,
            // so one label is needed per line.
            m_majorTickYValues = new float[majTicks + 1];
            for (i = 0; i <= majTicks; i++)
            {
                m_majorTickYValues[i] = y;									//record y value
                GraphicsHelper.DrawLine(Canvas, x1, y, x2, y, m_majorTickColor, 1);

                y += yDiv;											//move down the y axis
            }

            //draw our left line
            GraphicsHelper.DrawLine(Canvas, x1, rc.Top, x1, rc.Bottom, m_minorTickColor, 1);

            //check the current labels and draw them where we can read them
            y = rc.Bottom - tickLength / 2;									//middle of height of rect
            x1 = rc.Left + 2;											//x1 = left + padding
            string lastLabel = "";											//last drawn label

            if (m_axisType == AxisType.Inverted)
            {
                // Inverted axes take the labels in reverse order, so the highest index is drawn at
                // the bottom.
                for (i = majTicks; i >= 0; i--)
                {
                    // m_labels must hold at least majTicks + 1 entries. Otherwise the indexing
                    // fails.
                    TickLabel tickLabel = (TickLabel)m_labels[i];			//next label
                    // A label equal to the one drawn just before it is skipped, so repeated values
                    // are not printed twice. The y position still advances, so the later labels
                    // stay on their ticks.
                    if (lastLabel != tickLabel.Label)						//if not same, draw in proper spot
                    {
                        lastLabel = tickLabel.Label;						//record
                        RectF rectLabel = new RectF(x1, y, x1 + labelWidth, y + tickLength);

                        rectLabel.Offset(-1, 0);
                        // Labels on the left axis are right-justified inside the label column, so
                        // they end just before the tick marks.
                        GraphicsHelper.DrawStringRight(Canvas, lastLabel, m_tickLabelTypeface, 
                            m_tickLabelFontSize, m_tickLabelColor, rectLabel);
                    }
                    y -= yDiv;										//move down the y axis
                }
            }
            else
            {
                for (i = 0; i <= majTicks; i++)
                {
                    TickLabel tickLabel = (TickLabel)m_labels[i];			//next label
                    if (lastLabel != tickLabel.Label)						//if not same, draw in proper spot
                    {
                        lastLabel = tickLabel.Label;						//record
                        RectF rectLabel = new RectF(x1, y, x1 + labelWidth, y + tickLength);

                        rectLabel.Offset(-1, 0);
                        GraphicsHelper.DrawStringRight(Canvas, lastLabel, m_tickLabelTypeface,
                            m_tickLabelFontSize, m_tickLabelColor, rectLabel);
                    }
                    y -= yDiv;										//move down the y axis
                }
            }
		}

		//=============================================
		protected virtual void DrawLabelLeft(Android.Graphics.Canvas Canvas, ref RectF rc)
		{
            // With an empty caption, no space is reserved for it.
            if (m_label != string.Empty)
            {
                float width = GraphicsHelper.DrawStringVertical(Canvas, m_label, m_labelTypeface, 
                    m_labelFontSize, m_labelColor, rc, true );//justright
                // Later drawing sees the narrower rect because it is passed by ref. The factor 1.4
                // leaves a gap after the caption.
                rc.Left += (float)(1.4 * width);										//shrink our drawing rect for others
            }
		}


		//=============================================
		protected virtual void DrawRight(Android.Graphics.Canvas Canvas, RectF rc)
		{
            // Passed by value, so the caption is drawn but takes no room. The right-hand layout
            // therefore starts at rc.Left.
            DrawLabelRight(Canvas, rc);//label

            //draw labels and ticks
            int i;
            int majTicks = m_majorTickCount + 1;
            int minTicks = m_minorTickCount + 1;
            int ticks = minTicks * majTicks;   //number of ticks

            //calc length in pixels of each tick
            int tickLength = GraphicsHelper.GetStringRect(Canvas, 
                Labels[0].ToString(), m_tickLabelTypeface, m_tickLabelFontSize, m_tickLabelColor).Height();

            float labelWidth = GetMaxLabelSize(Canvas);	//longest text width

            float y = rc.Top;											//draw from top down

            float yDiv = (rc.Bottom - rc.Top) / ticks;					//length divided
            // On the right, the minor ticks start half a tick length in from the left edge. That
            // way they end at x2, where the axis line is drawn.
            float x1 = rc.Left + tickLength / 2 + 1;							//start x1
            float x2 = x1 + (tickLength) / 2;									//end x2

            m_minorTickYValues = new float[ticks + 1];

            if( m_axisType != AxisType.Log )
            {
                //draw minor tick marks and record y value
                for (i = 0; i < ticks; i++)
                {
                    m_minorTickYValues[i] = y;								//record y value
                    if (i % minTicks != 0)							//1 less line each loop
                        GraphicsHelper.DrawLine(Canvas, x1, y, x2, y, m_minorTickColor, 1);
                    y += yDiv;											//move down the y axis
                }

            }
            else
            {   // log labels. We assume the label is set to Power and the labels are
                // 10^1, then going 2..9, 10^2, going 2..9 back to our two labels
                float decadeHeight = (rc.Bottom - rc.Top) / majTicks;       //length divided
                float decadeY = rc.Bottom;
                float baseY = decadeY;

                for (i = 0; i < ticks; i++)
                {
                    if (i % 9 == 0)
                    {
                        decadeY = baseY - (decadeHeight * (i / 9));
                        continue;
                    }

                    y = decadeY - (int)(decadeHeight * System.Math.Log10(((i % 9) + 1)));
                    m_minorTickYValues[i] = y;

                    GraphicsHelper.DrawLine(Canvas, x1, y, x2, y, m_minorTickColor, 1);
                }
            }

            //draw major tick marks
            yDiv = (rc.Bottom - rc.Top) / majTicks;						//length divided
            y = rc.Top;											//draw from top down
            x1 = rc.Left + 2;									//start x1
            x2 = x1 + tickLength - 1;							//end x2
            m_majorTickYValues = new float[majTicks + 1];

            for (i = 0; i <= majTicks; i++)
            {
                m_majorTickYValues[i] = y;									//record y value
                GraphicsHelper.DrawLine(Canvas, x1, y, x2, y, m_majorTickColor, 1);
                y += yDiv;											//move down the y axis
            }

            //draw our axis line
            GraphicsHelper.DrawLine(Canvas, x2, rc.Top, x2, rc.Bottom, m_minorTickColor, 1);

            //check the current labels and draw them where we can read them
            y = rc.Bottom - tickLength / 2;									//middle of height of rect
            x1 = x2 + 4;														//x1 = left + padding
            string lastLabel = "";											//last drawn label

            if( m_axisType == AxisType.Inverted )
            {
                for (i = majTicks; i >= 0; i--)
                {
                    TickLabel tickLabel = (TickLabel)m_labels[i];			//next label
                    if (lastLabel != tickLabel.Label)						//if not same, draw in proper spot
                    {
                        lastLabel = tickLabel.Label;						//record
                        RectF rectLabel = new RectF(x1, y, x1 + labelWidth, y + tickLength);

                        rectLabel.Offset(-1, 0);
                        GraphicsHelper.DrawString(Canvas, lastLabel, m_tickLabelTypeface,
                            m_tickLabelFontSize, m_tickLabelColor, rectLabel);
                    }
                    y -= yDiv;										//move down the y axis
                }

            }
            else
            {
                for (i = 0; i <= majTicks; i++)
                {
                    TickLabel tickLabel = (TickLabel)m_labels[i];			//next label
                    if (lastLabel != tickLabel.Label)						//if not same, draw in proper spot
                    {
                        lastLabel = tickLabel.Label;						//record
                        RectF rectLabel = new RectF(x1, y, x1 + labelWidth, y + tickLength);

                        rectLabel.Offset(-1, 0);
                        GraphicsHelper.DrawString(Canvas, lastLabel, m_tickLabelTypeface,
                            m_tickLabelFontSize, m_tickLabelColor, rectLabel);
                    }
                    y -= yDiv;										//move down the y axis
                }
            }
	    }

		//=============================================
		protected virtual void DrawLabelRight(Android.Graphics.Canvas Canvas, RectF rc)
		{
            if (m_label != string.Empty)
                GraphicsHelper.DrawStringVertical(Canvas, m_label, m_labelTypeface, 
                    m_labelFontSize, m_labelColor, rc, false );
		}
    }
}
