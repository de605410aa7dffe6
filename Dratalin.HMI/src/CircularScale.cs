/*
 * Maps a decimal value range onto an arc of a round dial and draws dot-style major and minor ticks
 * plus numeric labels around it on an Android canvas. The arc is held as a start angle,
 * m_minAngle, and a clockwise sweep, m_range, in degrees. Each tick loop starts at the start angle
 * and adds an even step, and CalculatePointOnScale turns an angle and radius into a point; angles
 * grow clockwise because canvas y points down. Changing the value range, major tick count or
 * precision rebuilds the label list through UpdateLabels, and Draw picks the tick style and
 * whether labels appear from the dial radius.
 */
using Android.Graphics;

using System.Collections;

namespace Dratalin.HMI
{
	public class CircularScale
	{
		//These are used to plot positions around the scale.
		protected int m_minorTickCount;

		/// <summary>
		/// The stored count includes the two end ticks at the min and max values; MajorTickCount
		/// exposes it minus 2, so 11 stored means 9 ticks between the ends.
		/// </summary>
		protected int m_majorTickCount = 11; //** Includes min and max labels
		/// <summary>
		/// Positions are turned into angles: the constructors use 30 * position - 90, while the
		/// StartPosition and StopPosition setters use 15 * position - 75.
		/// </summary>
		protected int m_startPosition = 7;
		protected int m_stopPosition = 5;

		/// <summary>
		/// Degrees of the first tick, measured clockwise from the positive x axis; m_maxAngle marks
		/// the last tick and m_range is the clockwise sweep between them.
		/// </summary>
		protected float m_minAngle;
		protected float m_maxAngle;
		protected float m_range;

		/// <summary>
		/// decimal(lo, mid, hi, negative, scale) divides by 10^scale, so these defaults are 0.0 and
		/// 100 / 10 = 10.0.
		/// </summary>
		protected decimal m_minValue = new decimal(0,0,0,false,1);
		protected decimal m_maxValue = new decimal(100,0,0,false,1);

		/// <summary>
		/// Digits after the decimal point in each label; left at 0 by the parameterless
		/// constructor, which gives whole-number labels.
		/// </summary>
		protected int m_labelPrecision;
		/// <summary>
		/// Holds TickLabel items, one per major tick in order from min to max, built by
		/// UpdateLabels and read by DrawLabels and GetMaxLabelRect.
		/// </summary>
		protected System.Collections.ArrayList m_defaultLabels;

		protected Color m_tickLabelColor = Color.Black;
		protected Typeface m_Typeface = Typeface.SansSerif;
		protected float m_FontSize = 12;

		public CircularScale()
		{
			// Positions 7 and 5 give 120 and 60 degrees, so the range below is 360 - 60 = 300: the
			// arc starts lower left and sweeps clockwise over the top to lower right.
			m_minAngle = (30 * m_startPosition) - 90;
			m_maxAngle = (30 * m_stopPosition) - 90;
			//Range is the distance between the MinAngle and the MaxAngle (clockwise around the clock face)
			m_range = 360-System.Math.Abs(m_minAngle-m_maxAngle);
			
			// The list must exist before UpdateLabels runs, since that method clears and refills
			// it.
			this.m_defaultLabels = new System.Collections.ArrayList(m_majorTickCount);
			UpdateLabels();
		}

		/// <summary>
		/// majorTickCount counts only the ticks between min and max, and 2 is added for the end
		/// ticks. Labels are built last so they use the given precision.
		/// </summary>
		public CircularScale(decimal minValue, decimal maxValue, int majorTickCount, int minorTickCount, Typeface labelTypeface, float labelFontSize, int precision)
		{
			m_minValue = minValue;
			m_maxValue = maxValue;
			m_majorTickCount = majorTickCount + 2;
			m_minorTickCount = minorTickCount;

			m_minAngle = (30 * m_startPosition) - 90;
			m_maxAngle = (30 * m_stopPosition) - 90;
			//Range is the distance between the MinAngle and the MaxAngle (clockwise around the clock face)
			m_range = 360-System.Math.Abs(m_minAngle-m_maxAngle);

			m_Typeface = labelTypeface;
			m_FontSize = labelFontSize;

			m_labelPrecision = precision;

			this.m_defaultLabels = new System.Collections.ArrayList(m_majorTickCount);
			UpdateLabels();
		}

		public decimal MinValue
		{
			get
			{
				return m_minValue;
			}
			set
			{
				m_minValue=value;
				// Each set rebuilds the labels, but only while max is above min, so when moving
				// both bounds the order of the two sets decides whether the first one takes
				// effect.
				UpdateLabels();
			}
		}

		public decimal MaxValue
		{
			get
			{
				return m_maxValue;
			}
			set
			{
				m_maxValue=value;
				UpdateLabels();
			}
		}

		public int MajorTickCount
		{
			get
			{
				return m_majorTickCount-2;
			}
			set
			{
				// A negative count keeps only the two end ticks.
				if (value < 0)
				{
					m_majorTickCount = 2;
				}
				else
				{
					m_majorTickCount=value+2;
				}
				UpdateLabels();
			}
		}
		public virtual int MinorTickCount
		{
			get
			{
				return m_minorTickCount;
			}
			// Minor ticks carry no labels, so unlike the major count this does not rebuild them;
			// negative values become 0.
			set
			{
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


		internal Position StartPosition
		{
			get
			{
				return (Position) m_startPosition;
			}
			set
			{
				m_startPosition = (int)value;
				// Values outside 1..24 are forced to 24.
				if ((m_startPosition > 24) || (m_startPosition <= 0))
				{
					m_startPosition =24;
				}

				// Each position step is 15 degrees: position 7 gives 30, and position 1 gives -60,
				// which is wrapped below to 300.
				m_minAngle = (15 * m_startPosition) - 75;
				if (m_minAngle < 0)
				{
					m_minAngle += 360;
				}
        
				// Clockwise sweep from min to max angle; with min 300 and max 30, max is not
				// larger, so range is 360 - 270 = 90.
				if (m_maxAngle > m_minAngle)
				{
					m_range = m_maxAngle - m_minAngle;
				}
				else
				{
					m_range = 360 - System.Math.Abs(m_minAngle-m_maxAngle);
				}
			}
		}

		internal Position StopPosition
		{
			get
			{
				return (Position) m_stopPosition;
			}
			set
			{
				// Mirrors StartPosition, recomputing the sweep with the new max angle.
				m_stopPosition = (int)value;
				if ((m_stopPosition > 24) || (m_stopPosition <= 0))
				{
					m_stopPosition = 24;
				}

				m_maxAngle = (15 * m_stopPosition) - 75;
				if (m_maxAngle < 0)
				{
					m_maxAngle += 360;
				}
        
				if (m_maxAngle > m_minAngle)
				{
					m_range = m_maxAngle - m_minAngle;
				}
				else
				{
					m_range = 360 - System.Math.Abs(m_minAngle-m_maxAngle);
				}
			}
		}

		public Typeface LabelTypeface
		{
			get
			{
				return m_Typeface;
			}
			// Labels are measured at draw time, so typeface and size changes take effect without
			// rebuilding them.
			set
			{
				m_Typeface = value;
			}
		}
		public float LabelFontSize
		{
			get
			{
				return m_FontSize;
			}
			set
			{
				m_FontSize = value;
			}
		}

		public int LabelPrecision
		{
			get
			{
				return m_labelPrecision;
			}
			set
			{
				m_labelPrecision=value;
				UpdateLabels();
			}
		}

		/// <summary>
		/// Setting MinAngle or MaxAngle directly leaves Range unchanged; only the position setters
		/// recompute it.
		/// </summary>
		internal float MinAngle
		{
			get
			{
				return m_minAngle;
			}
			set
			{
				m_minAngle=value;
			}
		}
		internal float MaxAngle
		{
			get
			{
				return m_maxAngle;
			}
			set
			{
				m_maxAngle=value;
			}
		}

		internal float Range
		{
			get
			{
				return m_range;
			}
		}

		/// <summary>
		/// Same backing field and label rebuild as MinValue.
		/// </summary>
		internal decimal minValue
		{
			get
			{
				return m_minValue;
			}
			set
			{
				m_minValue=value;
				UpdateLabels();
			}
		}

		internal decimal maxValue
		{
			get
			{
				return m_maxValue;
			}
			set
			{
				m_maxValue=value;
				UpdateLabels();
			}
		}

		/// <summary>
		/// Returns true only when labels were drawn, which needs a radius above 20. The tick colour
		/// is the given colour with each channel lowered by 100 and floored at 0, so (200, 150, 50)
		/// becomes (100, 50, 0).
		/// </summary>
		internal virtual bool Draw(Canvas Canvas, float radius, RectF rc, Color color)
		{
			PointF centerPoint = new PointF (rc.Left+rc.Width()/2, rc.Top+rc.Height()/2);
			Color tickColor = Color.Rgb(System.Math.Max(color.R-100,0),System.Math.Max(color.G-100,0),System.Math.Max(color.B-100,0));
			// Above 25 the major tick size scales with the radius; from just above 20 up to 25,
			// major ticks use a fixed 5-pixel dot.
			if (radius > 25)
			{
				if (m_minorTickCount > 0)
				{
					DrawMinorTicks(Canvas, radius, rc, centerPoint, tickColor);
				}
				// Minor ticks go first so the major dots, which fall on every (minor count + 1)th
				// minor position, cover them.
				DrawMajorTicks(Canvas, radius, rc, centerPoint, tickColor);
				DrawLabels(Canvas, radius, centerPoint, rc);
				return true;
			}
			else if (radius > 20)
			{
				if (m_minorTickCount > 0)
				{
					DrawMinorTicks(Canvas, radius, rc, centerPoint, tickColor);
				}
				DrawMediumMajorTicks(Canvas, radius, rc, centerPoint, tickColor);
				DrawLabels(Canvas, radius, centerPoint, rc);
				return true;
			}
			else
			{
				DrawSmallMajorTicks(Canvas, radius, rc, centerPoint, tickColor);
				//When the radius gets too small, we won't be able to make heads or tails of the
				//labels, so don't draw em.
				return false;
			}
		}

		protected virtual void DrawMajorTicks(Canvas Canvas, float radius, RectF rc, PointF centerPoint, Color color)
		{
			// Ticks sit outside the radius by 30 percent or at least 4 pixels; radius 100 puts
			// them on a ring at 130, 13 pixels wide.
			float tickRadius = radius + System.Math.Max((0.3f * radius), 4f);

			RectF tickRectangle = new RectF();

			// Spreads ticks evenly with both ends on the arc: by default 300 / (11 - 1) = 30
			// degrees apart.
			float interval = m_range / (m_majorTickCount - 1);
			float pointAngle = m_minAngle;
			float tickSize = System.Math.Max(0.13f * radius, 6f);

			//Tick marks are a dark circle with a white 3d style sheen
			for (int i=0; i<m_majorTickCount; i++)
			{
				PointF tickPoint = CalculatePointOnScale(tickRadius, pointAngle, centerPoint);
				tickRectangle.Left = tickPoint.X - (tickSize /2f);
				tickRectangle.Top = tickPoint.Y - (tickSize /2f);

				tickRectangle.Right = tickRectangle.Left + tickSize;
				tickRectangle.Bottom = tickRectangle.Top + tickSize;

				// Ticks on the right half of the dial move one pixel right; the angle can pass 360
				// as it accumulates, and such values still pass the greater-than-270 test.
				if ((pointAngle > 270) || (pointAngle < 90))
				{
					tickRectangle.Offset(1,0);
				}

				// A white disc goes down first, then the tick colour over a rectangle one pixel
				// smaller on the right and bottom, leaving a thin white edge there as a sheen.
				if (tickSize > 2)
				{
					GraphicsHelper.FillEllipse(Canvas, tickRectangle, Color.White);
					tickRectangle.Right -= 1;
					tickRectangle.Bottom -= 1;
				}
	
				GraphicsHelper.FillEllipse(Canvas, tickRectangle, color);
        
				//*** Increment to next point
				pointAngle += interval;
			}
		}

		protected virtual void DrawMediumMajorTicks(Canvas Canvas, float radius, RectF rc, PointF centerPoint, Color color)
		{
			// Same layout as DrawMajorTicks, but the ring is at least 5 pixels out and the dots
			// have a fixed 5-pixel size.
			float tickRadius = radius + System.Math.Max(0.3f * radius, 5f);

			RectF tickRectangle = new RectF();

			float interval = m_range / (m_majorTickCount - 1);
			float pointAngle = m_minAngle;
			float tickSize = 5;

			for (int i=0; i<m_majorTickCount; i++)
			{
				PointF tickPoint = CalculatePointOnScale(tickRadius, pointAngle, centerPoint);
				tickRectangle.Left = tickPoint.X - (tickSize /2f);
				tickRectangle.Top = tickPoint.Y - (tickSize /2f);

				tickRectangle.Right = tickRectangle.Left + tickSize;
				tickRectangle.Bottom = tickRectangle.Top + tickSize;

				if ((pointAngle > 270) || (pointAngle < 90))
				{
					tickRectangle.Offset(1,0);
				}

				GraphicsHelper.FillEllipse(Canvas, tickRectangle, Color.White);
				tickRectangle.Right -= 1;
				tickRectangle.Bottom -= 1;
				GraphicsHelper.FillEllipse(Canvas, tickRectangle, color);
        
				pointAngle += interval;
			}
		}

		protected virtual void DrawSmallMajorTicks(Canvas Canvas, float radius, RectF rc, PointF centerPoint, Color color)
		{
			// Small dials push the ring out further, by 40 percent or at least 7 pixels, and use
			// 4-pixel dots.
			float tickRadius = radius + System.Math.Max(0.4f * radius, 7f);

			RectF tickRectangle = new RectF();

			float interval = m_range / (m_majorTickCount - 1);
			float pointAngle = m_minAngle;
			float tickSize = 4;

			for (int i=0; i<m_majorTickCount; i++)
			{
				PointF tickPoint = CalculatePointOnScale(tickRadius, pointAngle, centerPoint);
				tickRectangle.Left = tickPoint.X - (tickSize /2f);
				tickRectangle.Top = tickPoint.Y - (tickSize /2f);

				tickRectangle.Right = tickRectangle.Left + tickSize;
				tickRectangle.Bottom = tickRectangle.Top + tickSize;

				GraphicsHelper.FillEllipse(Canvas, tickRectangle, Color.White);
				tickRectangle.Right -= 1;
				tickRectangle.Bottom -= 1;
				// Here the right-half shift comes after the white disc, so only the coloured dot
				// moves and the sheen shows on its left and bottom edges.
				if ((pointAngle > 270) || (pointAngle < 90))
				{
					tickRectangle.Offset(1,0);
				}
				GraphicsHelper.FillEllipse(Canvas, tickRectangle, color);

				pointAngle += interval;
			}
		}

		protected virtual void DrawMinorTicks(Canvas Canvas, float radius, RectF rc, PointF centerPoint, Color color)
		{
			float tickRadius = radius + System.Math.Max(0.3f * radius, 4f);

			// Counts every small step, including the major positions: with 4 minors and 11 stored
			// majors, (4 + 1) * 10 + 1 = 51 dots, 300 / 50 = 6 degrees apart.
			int tickCount = ((m_minorTickCount+1)*(m_majorTickCount-1))+1;
            
			RectF tickRectangle = new RectF();
          
			float interval = m_range / (tickCount - 1);
			float pointAngle = m_minAngle;
			float tickSize = 2f;

			for (int i=0; i<tickCount; i++)
			{
				PointF tickPoint = CalculatePointOnScale(tickRadius, pointAngle, centerPoint);
				tickRectangle.Left = tickPoint.X - (tickSize/2f);
				tickRectangle.Top = tickPoint.Y - (tickSize/2f);
				tickRectangle.Right = tickRectangle.Left + tickSize;
				tickRectangle.Bottom = tickRectangle.Top + tickSize;

				GraphicsHelper.FillEllipse(Canvas, tickRectangle, color);

				pointAngle += interval;
			}
		}

		protected virtual void DrawMinorTicks(Canvas Canvas, int radius, RectF rc)
		{
		}

		protected virtual void DrawLabels(Canvas Canvas, float radius, PointF centerPoint, RectF rc)
		{
			if (m_defaultLabels.Count>0)
			{
				// Labels ring further out than ticks, at 70 percent or at least 10 pixels beyond
				// the radius; radius 100 puts them at 170.
				float tickRadius = radius + System.Math.Max(0.7f * radius, 10f);
				RectF tickRectangle = new RectF();

				float interval = m_range / (m_majorTickCount - 1);
				float angle = m_minAngle;

				// Every label gets a box sized from the widest one; adding 1.1 times its width to
				// the right edge makes the box 2.1 times as wide.
				RectF maxLabelRectangle = new RectF(GetMaxLabelRect(Canvas));
				maxLabelRectangle.Right += maxLabelRectangle.Width()*1.1f;

				for (int i=0; (i<m_majorTickCount) && (i<m_defaultLabels.Count); i++)
				{
					PointF tickPoint = CalculatePointOnScale(tickRadius, angle, centerPoint);

					// UpdateLabels keeps the old labels while max is not above min, so a changed
					// tick count can leave fewer labels than ticks.
					TickLabel tickLabel = (TickLabel)(m_defaultLabels[i]);
					string label = tickLabel.Label;

					// Coordinates are truncated to whole pixels before the box is built around the
					// point.
					tickRectangle.Left = (int)(tickPoint.X - maxLabelRectangle.Width()/2);
					tickRectangle.Top = (int)(tickPoint.Y - maxLabelRectangle.Height()/2);
        
					tickRectangle.Right = tickRectangle.Left + maxLabelRectangle.Width();
					tickRectangle.Bottom = tickRectangle.Top + maxLabelRectangle.Height();
					GraphicsHelper.DrawStringCenter(Canvas, label, m_Typeface, m_FontSize, m_tickLabelColor, tickRectangle);

					//**  Increment to next point
					angle += interval;
				}

			}
		}

		/// <summary>
		/// Angles are degrees clockwise from the positive x axis: centre (100, 100), radius 50 and
		/// angle 90 give (100, 150), straight below the centre. An angle above 360 has one turn
		/// removed first.
		/// </summary>
		protected PointF CalculatePointOnScale(float radius, double angle, PointF centerPoint)
		{
			double ang = angle;
			if (ang > 360)
			{
				ang = ang - 360;
			}
  
			double rads = ang * System.Math.PI / 180;
			double costheta = System.Math.Cos(rads);
			double sintheta = System.Math.Sin(rads);

			return new PointF((float)(centerPoint.X + radius * costheta), (float)(centerPoint.Y + radius * sintheta));
		}

		protected void UpdateLabels()
		{
			if (m_maxValue > m_minValue)
			{
				string label;
				// With precision 2 this yields 0:f2, and the braces below make {0:f2}, a
				// fixed-point format with two decimals in the current culture.
				string labelFormat = string.Format("0:f{0}", m_labelPrecision);
				string format = "{" + labelFormat + "}";

				//First, clear out any existing labels
				m_defaultLabels.Clear();
				label = string.Format(format, m_minValue);
				m_defaultLabels.Add(new TickLabel((double)m_minValue, label));

				//Now we calculate the ScaleLabels
				for (int i=1; i<=m_majorTickCount-2; i++)
				{
					// The step is (max - min) / (stored count - 1), computed in decimal and then
					// converted to double; from 0 to 10 with 11 stored ticks, tick i gets value i.
					double tickValue = (double)(i * ((m_maxValue - m_minValue) / (m_majorTickCount - 1)));
					tickValue+=(double)m_minValue;
					label = string.Format(format, tickValue);
					m_defaultLabels.Add(new TickLabel(tickValue, label));
				}

				// The last label comes from the bound itself, not from a sum of steps.
				label = string.Format(format, m_maxValue);
				m_defaultLabels.Add(new TickLabel((double)m_maxValue, label));
			}
		}

		/// <summary>
		/// Width of the widest label scaled by 1.1, so 40 pixels becomes 44.
		/// </summary>
		internal float GetMaxLabelSize(Canvas Canvas)
		{
			Rect maxLabelRect = GetMaxLabelRect(Canvas);
			float labelWidth = maxLabelRect.Width() * 1.1f;
			return labelWidth;
		}

		/// <summary>
		/// Measures each label with the label font and keeps the first rectangle of greatest width;
		/// with no labels, or only zero-width ones, the new empty Rect is returned.
		/// </summary>
		internal Rect GetMaxLabelRect(Canvas Canvas)
		{
			float maxLabelWidth = 0;
			float labelWidth = 0;
			Rect labelRect; 
			Rect maxLabelRect = new Rect();
			foreach (TickLabel tickLabel in m_defaultLabels)
			{
				labelRect = GraphicsHelper.GetStringRect(Canvas, tickLabel.Label, m_Typeface, m_FontSize, m_tickLabelColor);
				labelWidth = labelRect.Width();
				if (labelWidth > maxLabelWidth)
				{
					maxLabelWidth = labelWidth;
					maxLabelRect=labelRect;
				}
			}
			return maxLabelRect;
		}

		internal float RadiansToDegrees(float rads)
		{
			// 57.29578 is degrees per radian; a negative result gets one turn added, so -pi/2
			// gives 270.
			float degrees= (rads*57.29578f);
			if (degrees < 0)
			{
				degrees += 360;
			}
			return degrees;
		}
		internal float DegreesToRadians(float degrees)
		{
			// 0.0174532925 is radians per degree; a result above pi loses one turn, so 270 gives
			// about -1.571, and inputs from 0 to 360 map into -pi to pi.
			float rads= (degrees * 0.0174532925f);
			if (rads > System.Math.PI)
			{
				rads -= 2 * (float)System.Math.PI;
			}
			return rads;
		}
	}
} //*** End Namespace Dratalin.HMI ***//
