/*
 * Computes tick labels for a numeric range and draws a linear axis scale onto an Android Canvas,
 * with a subclass that adds low and high alarm settings. UpdateLabels rebuilds the label list
 * whenever the range, the major tick count or the precision changes, giving majorTickCount+2
 * evenly spaced values from min to max. Draw picks a routine by placement. Each routine splits the
 * given rectangle into major and minor intervals, draws the tick lines, records the tick
 * coordinates in arrays other code can read, and then draws the labels. Every drawing routine
 * needs the label list to hold at least majorTickCount+2 entries, and sizes its ticks and label
 * boxes from the measured label text.
 */
using System;
using System.Collections;

using Android.Graphics;



namespace Dratalin.HMI {

	//
	// A linear scale with ticks and labels (numbers representing the ticks)
	//

	public class LinearScale {

		/// <summary>
		/// Range ends of the scale; UpdateLabels only rebuilds labels while the max is greater than
		/// the min.
		/// </summary>
		private	decimal			m_minValue;
		private	decimal			m_maxValue;
		/// <summary>
		/// Number of major ticks between the two ends, so the axis has count+1 intervals and
		/// count+2 labels.
		/// </summary>
		protected int			m_majorTickCount;
		/// <summary>
		/// Number of minor ticks inside each major interval, which splits every major interval into
		/// count+1 parts.
		/// </summary>
		protected int			m_minorTickCount;
		protected Color 		m_minorTickColor;
		protected Color			m_majorTickColor;
		protected Color			m_tickLabelColor;
		/// <summary>
		/// TickLabel entries ordered from the min end; the drawing code reads indices 0 through
		/// majorTickCount+1.
		/// </summary>
		protected ArrayList		m_labels;
		protected bool			m_bShowLabels;
		private	LabelFormat		m_labelFormat;
		private	AxisPlacement	m_placement;
		/// <summary>
		/// Decimal places used in the "f" number format of each label.
		/// </summary>
		private	int				m_labelPrecision;

		private	RectF			m_rectangle;

		/// <summary>
		/// Tick coordinates recorded by the last Draw, null until then. DrawLeft fills the Y arrays
		/// and DrawTop/DrawBottom fill the X arrays. The minor arrays also hold the positions that
		/// coincide with major ticks.
		/// </summary>
		protected	float[]		m_minorTickYValues;
		protected	float[]		m_majorTickYValues;
		protected	float[]		m_minorTickXValues;
		protected	float[]		m_majorTickXValues;

		protected Typeface	m_Typeface = Typeface.SansSerif;
		protected float		m_FontSize = 12;

		public LinearScale()
		{
			SetDefaultValues();
		}

		public LinearScale(AxisPlacement placement)
		{
			SetDefaultValues();
			m_placement = placement;
		}

		/// <summary>
		/// Builds the label list right away from the given range, tick count and precision.
		/// </summary>
		public LinearScale(	decimal minValue,
								decimal maxValue, 
								int majTickCount, 
								int minTickCount,
								Color majTickColor,
								Color minTickColor,
								Color tickLabelColor,
								Typeface Typeface,
								float FontSize,
								int labelPrecision)
		{
			m_minValue			= minValue;
			m_maxValue			= maxValue;
			m_majorTickCount	= majTickCount;
			m_minorTickCount	= minTickCount;
			m_majorTickColor	= majTickColor;
			m_minorTickColor	= minTickColor;
			m_tickLabelColor	= tickLabelColor;
			m_Typeface			= Typeface;
			m_FontSize			= FontSize;
			m_labelPrecision	= labelPrecision;
			m_rectangle			= new RectF(0,0,10,10);
			m_labels			= new ArrayList(6);
			UpdateLabels();
			m_bShowLabels		= true;
			m_labelFormat		= LabelFormat.Default;
		}

		/// <summary>
		/// Returns an empty string rather than the type name.
		/// </summary>
		public override String ToString() { return String.Empty; }

		public virtual decimal MinValue
		{
			// Setting either end rebuilds the labels so their text follows the new range.
			set { m_minValue = value; UpdateLabels(); }
			get { return m_minValue; }
		}
		
		public virtual decimal MaxValue
		{
			set { m_maxValue = value; UpdateLabels(); }
			get { return m_maxValue; }
		}

		public int MajorTickCount
		{
			set 
				{ 
					// Negative counts are clamped to 0, which leaves only the two end ticks and
					// labels.
					if( value<0 )	m_majorTickCount = 0; 
									else m_majorTickCount = value; 
					UpdateLabels();
				}
			get { return m_majorTickCount; }
		}
		
		public int MinorTickCount
		{
			// Does not rebuild labels, because label values depend only on the major tick count.
			set
				{
					if( value<0 )	m_minorTickCount = 0; 
									else m_minorTickCount = value;
				}
			get { return m_minorTickCount; }
		}

		public Color MinorTickColor
		{
			set { m_minorTickColor = value;}
			get { return m_minorTickColor; }
		}

		public Color MajorTickColor
		{
			set { m_majorTickColor = value;}
			get { return m_majorTickColor; }
		}

		public Color TickLabelColor
		{
			set { m_tickLabelColor = value; }
			get { return m_tickLabelColor; }
		}

		public Typeface LabelTypeface
		{
			set { m_Typeface = value; }
			get { return m_Typeface; }
		}

		public float LabelFontSize
		{
			set { m_FontSize = value; }
			get { return m_FontSize; }
		}

		public LabelFormat LabelFormat
		{
			set { m_labelFormat = value; }
			get { return m_labelFormat; }
		}

		public ArrayList Labels
		{
			// Replaces the list itself. A later UpdateLabels clears and refills whatever list is
			// set here, and drawing still needs majorTickCount+2 TickLabel items in it.
			set { m_labels = value; }
			get { return m_labels; }
		}

		public int LabelPrecision
		{
			// Values above 5 are capped to 5; lower values are stored as given.
			set { m_labelPrecision = Math.Min(value, 5); UpdateLabels();}
			get { return m_labelPrecision; }
		}

		public AxisPlacement Placement
		{
			// Takes effect on the next Draw only; no redraw is triggered here.
			set { m_placement = value; }
			get { return m_placement; }
		}

		internal float[] MinorTickYValues
		{
			set	{m_minorTickYValues = value; }
			get { return m_minorTickYValues; }
		}

		internal float[] MajorTickYValues
		{
			set	{m_majorTickYValues = value; }
			get { return m_majorTickYValues; }
		}

		internal float[] MinorTickXValues
		{
			set { m_minorTickXValues = value; }
			get { return m_minorTickXValues; }
		}

		internal float[] MajorTickXValues
		{
			set { m_majorTickXValues = value; }
			get { return m_majorTickXValues; }
		}

		internal bool LabelsVisible
		{
			set { m_bShowLabels = value; }
			get { return m_bShowLabels; }
		}

		// Draw
		//
		// external interface to draws the scale
		internal virtual void Draw(Canvas Canvas, RectF rc)
		{
			// Left, Top and Bottom placements draw; any other placement draws nothing.
			if (m_placement==AxisPlacement.Left)
				DrawLeft(Canvas, rc);
			if (m_placement==AxisPlacement.Top)
				DrawTop(Canvas, rc);
			if (m_placement==AxisPlacement.Bottom)
				DrawBottom(Canvas, rc);
		}
		
		//
		// DrawLeft
		//
		// draw a vertical axis with ticks and labels
		protected virtual void DrawLeft(Canvas Canvas, RectF rc)
		{
			// Example: 4 major and 4 minor ticks give 5 major intervals, 5 parts each, so 25 minor
			// steps.
			int		nMajTicks		= m_majorTickCount+1;
			int		nMinTicks		= m_minorTickCount+1;
			int		nTotalMinTicks	= nMinTicks*nMajTicks;

			int i;

			// Tick sizes scale with the height of the first label's text, so m_labels[0] must
			// exist before any drawing.
			int		nLabelHeight = GraphicsHelper.GetStringRect(Canvas, ((TickLabel)m_labels[0]).Label, m_Typeface, m_FontSize, m_tickLabelColor).Height();
			float	fLabelWidth  = GetMaxLabelSize(Canvas);

			// minor ticks
			float		y  = rc.Top;
			// Example: a 100-pixel-high rectangle with 25 minor steps puts a tick every 4 pixels.
			float		ys = (rc.Bottom - rc.Top)/nTotalMinTicks;
			float		xe = rc.Right;
			// Integer division: a label height of 14 gives 14/4=3, so minor ticks reach from the
			// right edge 2 pixels to the left.
			float		xs = xe-nLabelHeight/4+1;
	
			m_minorTickYValues = new float[nTotalMinTicks+1];

			for( i=0; i<=nTotalMinTicks; i++ )
			{
				m_minorTickYValues[i] = y;
				// Indices that are multiples of minorTickCount+1 fall on major ticks; they are
				// stored but not drawn as minor ticks.
				if( i%(m_minorTickCount+1) != 0 )
					GraphicsHelper.DrawLine(Canvas, xe, y, xs, y, m_minorTickColor, 1);
				y+= ys;
			}
			
			// major ticks
			ys = (rc.Bottom - rc.Top)/nMajTicks;
			y  = rc.Top;
			xe = rc.Right;
			// With a label height of 14, major ticks are 14/2-2 = 5 pixels long, longer than minor
			// ticks.
			xs = xe-nLabelHeight/2 + 2; 

			m_majorTickYValues = new float[nMajTicks+1];

			for( i=0; i<=nMajTicks; i++ )
			{
				// remember this tick position
				m_majorTickYValues[i] = y;
				
				// plot it
				GraphicsHelper.DrawLine(Canvas, xe, y, xs, y, m_majorTickColor, 1);

				// calcualte next position
				y+= ys;
			}

			// Now do the text
			if( m_bShowLabels )
			{
				// Labels go bottom-up: label i is centred vertically on the tick at rc.Bottom -
				// i*ys, so the min label sits at the bottom.
				y = rc.Bottom-nLabelHeight/2;
				float x = rc.Left;
				for( i=0; i<=nMajTicks; i++ )
				{
					TickLabel tickLabel = (TickLabel)m_labels[i];
					String label = tickLabel.Label;
					// Each label is right-aligned in a column as wide as the widest label,
					// starting at rc.Left.
					RectF rcLabel = new RectF(x, y, x+fLabelWidth, y+nLabelHeight);
					GraphicsHelper.DrawStringRight(Canvas, label, m_Typeface, m_FontSize, m_tickLabelColor, rcLabel);
					y-= ys;
				}
			}
			
		}

		//
		// DrawTop
		//
		// draw an horizontal axis with ticks and labels
		
		protected virtual void DrawTop(Canvas Canvas, RectF rc)
		{
			int		nMajTicks		= m_majorTickCount+1;
			int		nMinTicks		= m_minorTickCount+1;
			int		nTotalMinTicks	= nMinTicks*nMajTicks;

			int i;

			int		nLabelHeight = GraphicsHelper.GetStringRect(Canvas, ((TickLabel)m_labels[0]).Label, m_Typeface, m_FontSize, m_tickLabelColor).Height();
			float	fLabelWidth  = GetMaxLabelSize(Canvas);

			// minor ticks
			float		x  = rc.Left;
			float		xs = (rc.Right - rc.Left)/nTotalMinTicks;
			float		ye = rc.Bottom;
			// Ticks rise from the bottom edge toward the labels drawn along rc.Top.
			float		ys = ye-nLabelHeight/4+1;

			m_minorTickXValues = new float[nTotalMinTicks+1];
	
			for( i=0; i<=nTotalMinTicks; i++ )
			{
				// remember the tick positions
				m_minorTickXValues[i] = x;

				// plot axis
				if( i%(m_minorTickCount+1) != 0 )
					GraphicsHelper.DrawLine(Canvas, x, ye, x, ys, m_minorTickColor, 1);

				x+= xs;
			}
			
			// major ticks
			xs = (rc.Right - rc.Left)/nMajTicks;
			x  = rc.Left;
			ye = rc.Bottom;
			ys = ye-nLabelHeight/2+2;

			m_majorTickXValues = new float[nMajTicks+1];

			for( i=0; i<=nMajTicks; i++ )
			{
				// remember the positions of the ticks
				m_majorTickXValues[i] = x;

				// draw the ticks
				GraphicsHelper.DrawLine(Canvas, x, ye, x, ys, m_majorTickColor, 1);

				// update x position
				x+= xs;
			}

			// Now do the text
			if( m_bShowLabels )
			{
				x = rc.Left-fLabelWidth/2;
				float y = rc.Top;
				
				String s = ((TickLabel)m_labels[0]).Label;
				// The first label box starts 2 pixels left of rc.Left and spans half a label
				// width, so the min label stays near the left end rather than being centred on it.
				RectF	rcLabel = new RectF(x+fLabelWidth/2-2, y, x+fLabelWidth, y+nLabelHeight);
				GraphicsHelper.DrawString(Canvas, s, m_Typeface, m_FontSize, m_tickLabelColor, rcLabel);
				x+= xs;	
				// Intermediate labels are centred on their major ticks: each box starts half a
				// label width before the tick.
				for( i=1; i<nMajTicks; i++ )
				{
					s = ((TickLabel)m_labels[i]).Label;
					rcLabel = new RectF(x, y, x+fLabelWidth, y+nLabelHeight);
					GraphicsHelper.DrawStringCenter(Canvas, s, m_Typeface, m_FontSize, m_tickLabelColor, rcLabel);
					x+= xs;
				}
				s = ((TickLabel)m_labels[nMajTicks]).Label;
				// The max label is right-aligned in a box ending 3 pixels past rc.Right, keeping
				// it inside the axis rather than centred on the last tick.
				rcLabel = new RectF(rc.Right-fLabelWidth+3, y, rc.Right+3, y+nLabelHeight);
				GraphicsHelper.DrawStringRight(Canvas, s, m_Typeface, m_FontSize, m_tickLabelColor, rcLabel);

			}
		}

		//
		// DrawBottom
		//
		// draw an horizontal axis with ticks and labels on the bottom of the axis.
		
		protected virtual void DrawBottom(Canvas Canvas, RectF rc)
		{
			int		nMajTicks		= m_majorTickCount+1;
			int		nMinTicks		= m_minorTickCount+1;
			int		nTotalMinTicks	= nMinTicks*nMajTicks;

			int i;

			int		nLabelHeight = GraphicsHelper.GetStringRect(Canvas, ((TickLabel)m_labels[0]).Label, m_Typeface, m_FontSize, m_tickLabelColor).Height();
			float	fLabelWidth  = GetMaxLabelSize(Canvas);

			// minor ticks
			float		xs = (rc.Right - rc.Left)/nTotalMinTicks;
			float		x  = rc.Left;
			// Minor ticks rise from a baseline one label height below rc.Top; here the quarter
			// height uses float division.
			float		y  = rc.Top + nLabelHeight;
			float		ys = y-nLabelHeight/4f;
			
			m_minorTickXValues = new float[nTotalMinTicks+1];
	
			for( i=0; i<=nTotalMinTicks; i++ )
			{
				// remember the tick positions
				m_minorTickXValues[i] = x;

				// plot axis
				if( i%(m_minorTickCount+1) != 0 )
					GraphicsHelper.DrawLine(Canvas, x, y, x, ys, m_minorTickColor, 1);

				x+= xs;
			}
			
			// major ticks
			x  = rc.Left;
			// Major ticks run from half a label height below rc.Top up to rc.Top+1, crossing the
			// baseline region above the minor ticks.
			y  = rc.Top + nLabelHeight/2;
			ys = rc.Top + 1;
			xs = (rc.Right - rc.Left)/nMajTicks;

			m_majorTickXValues = new float[nMajTicks+1];
		
			for( i=0; i<=nMajTicks; i++ )
			{
				// remember the positions of the ticks
				m_majorTickXValues[i] = x;

				// draw the ticks
				GraphicsHelper.DrawLine(Canvas, x, y, x, ys, m_majorTickColor, 1);

				// update x position
				x+= xs;
			}

			// draw the line
			GraphicsHelper.DrawLine(Canvas, rc.Left, rc.Top+nLabelHeight, rc.Right, rc.Top+nLabelHeight, m_minorTickColor, 1);

			// Now do the text
			
			if( m_bShowLabels )
			{
				// Labels are placed along the bottom of the rectangle, below the baseline drawn
				// just before.
				y = rc.Bottom - nLabelHeight;
				x = rc.Left-fLabelWidth/2;

				String s;
				RectF	rcLabel;

				TickLabel tickLabel = (TickLabel)m_labels[0];
				// Labels with negative values are skipped, but x still advances, so later labels
				// keep their tick positions.
				if( tickLabel.Value >= 0 )
				{
				s = tickLabel.Label;
				rcLabel = new RectF(x+fLabelWidth/2-2, y, x+fLabelWidth, y+nLabelHeight);
				GraphicsHelper.DrawString(Canvas, s, m_Typeface, m_FontSize, m_tickLabelColor, rcLabel);
				}
				x+= xs;	
				for( i=1; i<nMajTicks; i++ )
				{
					tickLabel = (TickLabel)m_labels[i];
					if( tickLabel.Value >= 0 )
					{
						s = tickLabel.Label;
						rcLabel = new RectF(x, y, x+fLabelWidth, y+nLabelHeight);
						GraphicsHelper.DrawStringCenter(Canvas, s, m_Typeface, m_FontSize, m_tickLabelColor, rcLabel);
					}
					x+= xs;
				}
				tickLabel = (TickLabel)m_labels[nMajTicks];
				if(tickLabel.Value >= 0)
				{
				s = tickLabel.Label;
				rcLabel = new RectF(rc.Right-fLabelWidth+3, y, rc.Right+3, y+nLabelHeight);
				GraphicsHelper.DrawStringRight(Canvas, s, m_Typeface, m_FontSize, m_tickLabelColor, rcLabel);
				}
			}
		}

		/// <summary>
		/// Defaults give the range 0 to 10 with 4 major and 4 minor ticks, a bottom axis and one
		/// decimal place.
		/// </summary>
		protected void SetDefaultValues()
		{
			m_minValue			= 0;
			m_maxValue			= 10;
			m_majorTickCount	= 4;
			m_minorTickCount	= 4;
			m_majorTickColor	= Color.Red;
			m_minorTickColor	= Color.Black;
			m_tickLabelColor	= Color.Black;
			m_labelPrecision	= 1;
			m_rectangle			= new RectF(0,0,10,10);
			m_labels			= new ArrayList(6);
			UpdateLabels();
			m_bShowLabels		= true;
			m_labelFormat		= LabelFormat.Default;
			m_placement			= AxisPlacement.Bottom;
		}

		protected void UpdateLabels() 
		{
			// With any other format or an empty or inverted range, the existing labels are left as
			// they are.
			if( m_labelFormat == LabelFormat.Default && m_maxValue > m_minValue )
			{
				string label;
				// Builds "{0:fN}" with N as the precision; a precision of 1 formats 2 as "2.0".
				String labelFormat = String.Format("0:f{0}", m_labelPrecision);
				String format = "{" + labelFormat +"}";
				m_labels.Clear();
				
				// do the min tick
				label = String.Format(format, m_minValue);
				m_labels.Add(new TickLabel((double)m_minValue, label));

				// do the intermediates
				for(int i=1; i<=m_majorTickCount; i++ )
				{
					// Computed in decimal, then converted to double. Example: min 0, max 10, 4
					// major ticks gives a step of 10/5=2 and the values 2, 4, 6, 8.
					double tickValue = (double)((decimal)i * ((m_maxValue-m_minValue)/(m_majorTickCount+1)));
					tickValue += (double)m_minValue;
					label = String.Format(format, tickValue);
					m_labels.Add(new TickLabel(tickValue, label));
				}

				// then do the max tick
				label = String.Format(format, m_maxValue);
				// The max label uses m_maxValue directly, so the last label shows the exact end
				// value.
				m_labels.Add(new TickLabel((double)m_maxValue, label));
			}
		}

		internal float GetMaxLabelSize(Canvas Canvas)
		{
			Rect rcMaxLabel = GetMaxLabelRect(Canvas);
			// Adds 10% padding to the widest label; a width of 40 gives 44.
			float labelWidth = rcMaxLabel.Width()*1.1f;
			return labelWidth;
		}

		internal Rect GetMaxLabelRect(Canvas Canvas)
		{
			float maxLabelWidth = 0, labelWidth;
			Rect rcMaxLabel, rcLabel;

			rcMaxLabel = new Rect();
			// The strict comparison keeps the first of several equally wide labels.
			foreach (TickLabel tickLabel in m_labels)
			{
				rcLabel = GraphicsHelper.GetStringRect(Canvas, tickLabel.Label, m_Typeface, m_FontSize, m_tickLabelColor);
				labelWidth = rcLabel.Width();
				if( labelWidth > maxLabelWidth )
				{
					maxLabelWidth = labelWidth;
					rcMaxLabel = rcLabel;
				}
			}

			// An empty label list, or one whose labels all measure zero width, returns an empty
			// Rect.
			return rcMaxLabel;
		}

		
	}

	/// <summary>
	/// Adds on/off flags, threshold values and colors for a low and a high alarm; it only stores
	/// them, and drawing is inherited unchanged from LinearScale.
	/// </summary>
	public class AlarmedLinearScale : LinearScale 
	{
		private bool m_bLowAlarmEnable;
		private bool m_bHighAlarmEnable;
		
		private double m_lowAlarmValue;
		private double m_highAlarmValue;

		private Color m_lowAlarmColor;
		private Color m_highAlarmColor;

		public AlarmedLinearScale()
		{
			// This constructor uses Lime for the low alarm, while the placement constructor uses
			// Blue.
			m_lowAlarmColor = Color.Lime;
			m_highAlarmColor = Color.Red;
			m_bLowAlarmEnable = false;
			m_bHighAlarmEnable = false;
			// Thresholds of 2.5 and 7.5 sit at the quarter and three-quarter points of the default
			// 0 to 10 range.
			m_lowAlarmValue = 2.5;
			m_highAlarmValue = 7.5;
		}

		public AlarmedLinearScale(AxisPlacement placement) : base(placement)
		{
			m_lowAlarmColor = Color.Blue;
			m_highAlarmColor = Color.Red;
			m_bLowAlarmEnable = false;
			m_bHighAlarmEnable = false;
			m_lowAlarmValue = 2.5;
			m_highAlarmValue = 7.5;
		}

		public AlarmedLinearScale(	decimal minValue,
									decimal maxValue, 
									int majTickCount, 
									int minTickCount,
									Color majTickColor,
									Color minTickColor,
									Color tickLabelColor,
										Typeface Typeface,
										float FontSize,
										int labelPrecision,
									bool lowAlarmEnable,
									bool highAlarmEnable,
									double lowAlarmValue,
									double highAlarmValue,
									Color lowAlarmColor,
									Color highAlarmColor) : base(minValue, maxValue, majTickCount, minTickCount, majTickColor, minTickColor, tickLabelColor, Typeface, FontSize, labelPrecision)
		{
			// Alarms are stored as doubles, while the scale range is decimal.
			m_bLowAlarmEnable	= lowAlarmEnable;
			m_bHighAlarmEnable	= highAlarmEnable;
			m_lowAlarmValue		= lowAlarmValue;
			m_highAlarmValue	= highAlarmValue;
			m_lowAlarmColor		= lowAlarmColor;
			m_highAlarmColor	= highAlarmColor;
		}

		public bool LowAlarmEnable 
		{
			set { m_bLowAlarmEnable = value;}
			get { return m_bLowAlarmEnable; }
		}

		public bool HighAlarmEnable
		{
			set { m_bHighAlarmEnable = value; }
			get { return m_bHighAlarmEnable; }
		}

		public double LowAlarmValue
		{
			set { m_lowAlarmValue = value; }
			get { return m_lowAlarmValue; }
		}

		public double HighAlarmValue
		{
			set { m_highAlarmValue = value; }
			get { return m_highAlarmValue; }
		}

		public Color LowAlarmColor
		{
			set { m_lowAlarmColor = value; }
			get { return m_lowAlarmColor; }
		}

		public Color HighAlarmColor
		{
			set { m_highAlarmColor = value; }
			get { return m_highAlarmColor; }
		}


	}
}
