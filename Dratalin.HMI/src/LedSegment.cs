/*
 * Draws one seven-segment LED digit with a decimal point onto an Android canvas. Value and
 * DecimalPoint set eight on/off flags through SetSegmentOnOff: indexes 0 to 6 are the bar segments
 * and 7 is the point. Resize stores the target rectangle and builds a six-point polygon for each
 * segment in SetSegmentPolygons. Draw paints nothing until Resize has set a non-empty rectangle;
 * it then optionally fills the background gradient and fills every segment in the on or off
 * colour, so unlit segments stay visible in the off colour.
 */
using System;

using Android.Graphics;

namespace Dratalin.HMI
{
	class LedSegment
	{
		protected Gradient m_BackgroundGradient;
		protected bool m_DecimalPoint;
		protected Color m_OnColor = Color.LimeGreen;
		protected Color m_OffColor = Color.Rgb(0,64,64);
		protected Color m_BackColor = Color.Black;
		protected Color m_BackgroundGradientColor = Color.White;
		/// <summary>
		/// Indexed like m_SegmentOnOff: 0 top, 1 upper right, 2 lower right, 3 bottom, 4 lower
		/// left, 5 upper left, 6 middle, 7 decimal point; the inner arrays are null until
		/// SetSegmentPolygons fills them.
		/// </summary>
		protected Point[][] m_SegmentPoint = new Point[8][];
		/// <summary>
		/// Lit state per segment, with index 7 following DecimalPoint alone.
		/// </summary>
		protected bool[] m_SegmentOnOff = new bool[8];
		protected string m_Value = "8";
		/// <summary>
		/// Stays empty until Resize, which keeps Draw away from the not-yet-built polygons.
		/// </summary>
		protected Rect m_Rectangle = new Rect();

		/// <summary>
		/// The flags are set from value and decimalPoint right away, so the segment pattern is
		/// ready before Resize gives the digit a size.
		/// </summary>
		public LedSegment(string value,bool decimalPoint, Color onColor, Color offColor, Color backColor, Color backGradientColor, Gradient backGradient)
		{
			m_Value=value;
			m_DecimalPoint=decimalPoint;
			SetSegmentOnOff(m_Value,m_DecimalPoint);
			m_OnColor=onColor;
			m_OffColor=offColor;
			m_BackColor=backColor;
			m_BackgroundGradientColor=backGradientColor;
			m_BackgroundGradient=backGradient;
		}

		//*************************************************************************
		//**
		//**  Public Properties
		//**
		//*************************************************************************
    #region Properties
		public string Value
		{
			get
			{
				return m_Value;
			}
			set
			{
				// Each change recomputes the lit segments; a string with no matching case leaves
				// segments 0 to 6 as they were.
				m_Value=value;
				SetSegmentOnOff(m_Value,m_DecimalPoint);
			}
		}

		public bool DecimalPoint
		{
			get
			{
				return m_DecimalPoint;
			}
			set
			{
				// The value is re-applied along with the flag, which leaves its segments
				// unchanged.
				m_DecimalPoint=value;
				SetSegmentOnOff(m_Value,m_DecimalPoint);
			}
		}

		public Color OnColor
		{
			get
			{
				return m_OnColor;
			}
			set
			{
				m_OnColor=value;
			}
		}
    
		public Color OffColor
		{
			get
			{
				return m_OffColor;
			}
			set
			{
				m_OffColor=value;
			}
		}
    
		public Color BackColor
		{
			get
			{
				return m_BackColor;
			}
			set
			{
				m_BackColor=value;
			}
		}
    
		public Color BackgroundGradientColor
		{
			get
			{
				return m_BackgroundGradientColor;
			}
			set
			{
				m_BackgroundGradientColor=value; 
			}
		}
    
		public Gradient BackgroundGradient
		{
			get
			{
				return m_BackgroundGradient;
			}
			set
			{
				m_BackgroundGradient=value; 
			}
		}
    #endregion

		//*************************************************************************
		//**
		//**  Public Void Resize()
		//**
		//*************************************************************************
		public void Resize(Rect rc)
		{
			// Two separate copies are needed: SetSegmentPolygons shrinks the right edge of the one
			// it gets, and m_Rectangle must keep the full area for the background fill.
			m_Rectangle = new Rect (rc);
			SetSegmentPolygons(new Rect (rc));
		}
		//*************************************************************************
		//**
		//**  Public Void Draw()
		//**
		//*************************************************************************
		public void Draw(Canvas Canvas, bool repaint)
		{
			// IsEmpty holds until Resize sets a rectangle with width and height, so nothing is
			// drawn before the polygons exist.
			if (!m_Rectangle.IsEmpty)
			{
				// With repaint false only the segments are painted, over whatever is already on
				// the canvas.
				if (repaint)
				{
					GraphicsHelper.GradientFillRectangle(Canvas, new RectF(m_Rectangle), m_BackColor, m_BackgroundGradientColor, m_BackgroundGradient);
				}
				DrawSegments(Canvas);
			}
		}

		//*************************************************************************
		//**
		//**  Protected Void DrawSegments()
		//**
		//*************************************************************************
		void DrawSegments(Canvas Canvas)
		{
			Color segmentColor;
			// All eight segments are filled on each draw; unlit ones get the off colour rather
			// than being skipped.
			for (int i=0;i<8;i++)
			{
				if (m_SegmentOnOff[i])
				{
					segmentColor = m_OnColor;
				}
				else
				{
					segmentColor = m_OffColor;
				}
				GraphicsHelper.FillPolygon(Canvas, m_SegmentPoint[i], segmentColor, true);
			}
		} //*** Protected Void DrawSegments ***//

		//*************************************************************************
		//**
		//**  Protected Void SetSegmentOnOff()
		//**
		//*************************************************************************
		void SetSegmentOnOff(string value, bool decimalPoint)
		{
			//** Decimal point
			m_SegmentOnOff[7] = decimalPoint;
      
			// Recognised values are a space, the digits 0 to 9, O, L and -; null or any other
			// string matches no case and leaves segments 0 to 6 unchanged, while the decimal point
			// above is set for every value.
			switch (value)
			{
        
				case " ":
					m_SegmentOnOff[0] = false;
					m_SegmentOnOff[1] = false;
					m_SegmentOnOff[2] = false;
					m_SegmentOnOff[3] = false;
					m_SegmentOnOff[4] = false;
					m_SegmentOnOff[5] = false;
					m_SegmentOnOff[6] = false;
					break;
        
				case "0":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = true;
					m_SegmentOnOff[5] = true;
					m_SegmentOnOff[6] = false;
					break;
        
				case "1":
					m_SegmentOnOff[0] = false;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = false;
					m_SegmentOnOff[4] = false;
					m_SegmentOnOff[5] = false;
					m_SegmentOnOff[6] = false;
					break;
        
				case "2":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = false;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = true;
					m_SegmentOnOff[5] = false;
					m_SegmentOnOff[6] = true;
					break;
        
				case "3":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = false;
					m_SegmentOnOff[5] = false;
					m_SegmentOnOff[6] = true;
					break;
        
				case "4":
					m_SegmentOnOff[0] = false;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = false;
					m_SegmentOnOff[4] = false;
					m_SegmentOnOff[5] = true;
					m_SegmentOnOff[6] = true;
					break;
        
				case "5":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = false;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = false;
					m_SegmentOnOff[5] = true;
					m_SegmentOnOff[6] = true;
					break;
        
				case "6":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = false;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = true;
					m_SegmentOnOff[5] = true;
					m_SegmentOnOff[6] = true;
					break;
        
				case "7":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = false;
					m_SegmentOnOff[4] = false;
					m_SegmentOnOff[5] = false;
					m_SegmentOnOff[6] = false;
					break;
        
				case "8":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = true;
					m_SegmentOnOff[5] = true;
					m_SegmentOnOff[6] = true;
					break;
        
				case "9":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = false;
					m_SegmentOnOff[5] = true;
					m_SegmentOnOff[6] = true;
					break;
        
				// O lights the same six segments as 0.
				case "O":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = true;
					m_SegmentOnOff[5] = true;
					m_SegmentOnOff[6] = false;
					break;
        
				// L lights the bottom, lower left and upper left segments.
				case "L":
					m_SegmentOnOff[0] = false;
					m_SegmentOnOff[1] = false;
					m_SegmentOnOff[2] = false;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = true;
					m_SegmentOnOff[5] = true;
					m_SegmentOnOff[6] = false;
					break;
        
				// Only the middle bar is lit.
				case "-":
					m_SegmentOnOff[0] = false;
					m_SegmentOnOff[1] = false;
					m_SegmentOnOff[2] = false;
					m_SegmentOnOff[3] = false;
					m_SegmentOnOff[4] = false;
					m_SegmentOnOff[5] = false;
					m_SegmentOnOff[6] = true;
					break;
			}
		} //*** Protected Void SetSegmentOnOff() ***//

		//*************************************************************************
		//**
		//**  Protected Void SetSegmentPolygons()
		//**
		//*************************************************************************
		void SetSegmentPolygons(Rect rc)
		{
			//** Tweak the rectangle for each LED segment
			int dy = Math.Max(2,rc.Height()/16);
			// dy, the segment thickness, is a sixteenth of the height but at least 2. The right
			// edge is pulled in by dy + 4 to leave room for the decimal point, which starts 2
			// pixels past the new edge and is dy wide, so it ends 2 pixels inside the original
			// edge; height 64 gives dy 4 and an 8-pixel margin.
			rc.Right -= dy + 4;
        
			// A one-pixel gap keeps neighbouring segments from touching at the corners and at the
			// middle line.
			int gap = 1;
        
        
			for (int i=0;i<8;i++)
			{
				// Every polygon gets six points; the four-cornered segments repeat their last
				// corner in slots 4 and 5, so every array has the same length for FillPolygon.
				m_SegmentPoint[i] = new Point[6];
				switch (i)
				{
					// The outer edge runs along the top and the inner edge is dy lower and dy
					// shorter at each end, forming a trapezoid; with left 0, top 0, right 56 and
					// dy 4 this gives (1,0), (55,0), (51,4), (5,4).
					case 0: //** Top
						m_SegmentPoint[i][0] = new Point(rc.Left+gap,rc.Top);
						m_SegmentPoint[i][1] = new Point(rc.Right-gap,rc.Top);
						m_SegmentPoint[i][2] = new Point(m_SegmentPoint[i][1].X-dy,m_SegmentPoint[i][1].Y+dy);
						m_SegmentPoint[i][3] = new Point(m_SegmentPoint[i][0].X+dy,m_SegmentPoint[i][1].Y+dy);
						m_SegmentPoint[i][4] = new Point(m_SegmentPoint[i][3].X,m_SegmentPoint[i][3].Y);
						m_SegmentPoint[i][5] = new Point(m_SegmentPoint[i][3].X,m_SegmentPoint[i][3].Y);
						break;
					// The right-side bars use the right edge as their outer side, are dy thick
					// inward, and stop gap pixels short of the vertical middle.
					case 1: //** Upper right
						m_SegmentPoint[i][0] = new Point(rc.Right,rc.Top+1);
						m_SegmentPoint[i][1] = new Point(rc.Right,(rc.Top+rc.Bottom)/2-gap);
						m_SegmentPoint[i][2] = new Point(m_SegmentPoint[i][1].X-dy,m_SegmentPoint[i][1].Y-dy);
						m_SegmentPoint[i][3] = new Point(m_SegmentPoint[i][1].X-dy,m_SegmentPoint[i][0].Y+dy);
						m_SegmentPoint[i][4] = new Point(m_SegmentPoint[i][3].X,m_SegmentPoint[i][3].Y);
						m_SegmentPoint[i][5] = new Point(m_SegmentPoint[i][3].X,m_SegmentPoint[i][3].Y);
						break;
					case 2: //** Lower right
						m_SegmentPoint[i][0] = new Point(rc.Right,(rc.Top+rc.Bottom)/2+gap);
						m_SegmentPoint[i][1] = new Point(rc.Right,rc.Bottom-gap);
						m_SegmentPoint[i][2] = new Point(m_SegmentPoint[i][1].X-dy,m_SegmentPoint[i][1].Y-dy);
						m_SegmentPoint[i][3] = new Point(m_SegmentPoint[i][1].X-dy,m_SegmentPoint[i][0].Y+dy);
						m_SegmentPoint[i][4] = new Point(m_SegmentPoint[i][3].X,m_SegmentPoint[i][3].Y);
						m_SegmentPoint[i][5] = new Point(m_SegmentPoint[i][3].X,m_SegmentPoint[i][3].Y);
						break;
					case 3: //** Bottom
						m_SegmentPoint[i][0] = new Point(rc.Right-gap,rc.Bottom);
						m_SegmentPoint[i][1] = new Point(rc.Left+gap,rc.Bottom);
						m_SegmentPoint[i][2] = new Point(m_SegmentPoint[i][1].X+dy,m_SegmentPoint[i][1].Y-dy);
						m_SegmentPoint[i][3] = new Point(m_SegmentPoint[i][0].X-dy,m_SegmentPoint[i][1].Y-dy);
						m_SegmentPoint[i][4] = new Point(m_SegmentPoint[i][3].X,m_SegmentPoint[i][3].Y);
						m_SegmentPoint[i][5] = new Point(m_SegmentPoint[i][3].X,m_SegmentPoint[i][3].Y);
						break;
					case 4: //** Lower left
						m_SegmentPoint[i][0] = new Point(rc.Left,rc.Bottom-gap);
						m_SegmentPoint[i][1] = new Point(rc.Left,(rc.Top+rc.Bottom)/2+gap);
						m_SegmentPoint[i][2] = new Point(m_SegmentPoint[i][1].X+dy,m_SegmentPoint[i][1].Y+dy);
						m_SegmentPoint[i][3] = new Point(m_SegmentPoint[i][1].X+dy,m_SegmentPoint[i][0].Y-dy);
						m_SegmentPoint[i][4] = new Point(m_SegmentPoint[i][3].X,m_SegmentPoint[i][3].Y);
						m_SegmentPoint[i][5] = new Point(m_SegmentPoint[i][3].X,m_SegmentPoint[i][3].Y);
						break;
					case 5: //** Upper left
						m_SegmentPoint[i][0] = new Point(rc.Left,(rc.Top+rc.Bottom)/2-gap);
						m_SegmentPoint[i][1] = new Point(rc.Left,rc.Top+gap);
						m_SegmentPoint[i][2] = new Point(m_SegmentPoint[i][1].X+dy,m_SegmentPoint[i][1].Y+dy);
						m_SegmentPoint[i][3] = new Point(m_SegmentPoint[i][1].X+dy,m_SegmentPoint[i][0].Y-dy);
						m_SegmentPoint[i][4] = new Point(m_SegmentPoint[i][3].X,m_SegmentPoint[i][3].Y);
						m_SegmentPoint[i][5] = new Point(m_SegmentPoint[i][3].X,m_SegmentPoint[i][3].Y);
						break;
					// The middle bar is the only true hexagon: dy thick and centred on the
					// vertical middle, with tips reaching dy/2 beyond each flat end; an odd dy is
					// halved with integer division.
					case 6: //** Middle
						m_SegmentPoint[i][0] = new Point(rc.Left+dy,(rc.Top+rc.Bottom)/2-dy/2);
						m_SegmentPoint[i][1] = new Point(rc.Right-dy,(rc.Top+rc.Bottom)/2-dy/2);
						m_SegmentPoint[i][2] = new Point(m_SegmentPoint[i][1].X+dy/2,(rc.Top+rc.Bottom)/2);
						m_SegmentPoint[i][3] = new Point(rc.Right-dy,(rc.Top+rc.Bottom)/2+dy/2);
						m_SegmentPoint[i][4] = new Point(rc.Left+dy,(rc.Top+rc.Bottom)/2+dy/2);
						m_SegmentPoint[i][5] = new Point(m_SegmentPoint[i][4].X-dy/2,(rc.Top+rc.Bottom)/2);
						break;
					// A dy by dy square at the bottom, to the right of the shrunk digit area.
					case 7: //** Decimal point
						m_SegmentPoint[i][0] = new Point(rc.Right+2,rc.Bottom-dy);
						m_SegmentPoint[i][1] = new Point(m_SegmentPoint[i][0].X+dy,rc.Bottom-dy);
						m_SegmentPoint[i][2] = new Point(m_SegmentPoint[i][1].X,rc.Bottom);
						m_SegmentPoint[i][3] = new Point(m_SegmentPoint[i][0].X,rc.Bottom);
						m_SegmentPoint[i][4] = new Point(m_SegmentPoint[i][3].X,m_SegmentPoint[i][3].Y);
						m_SegmentPoint[i][5] = new Point(m_SegmentPoint[i][3].X,m_SegmentPoint[i][3].Y);
						break;
				}
			}
		} //*** SetSegmentPolygons ***//
	} //*** End Class LedSegment ***//
} //*** End Namespace Dratalin.HMI ***//
