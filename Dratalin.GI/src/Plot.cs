/*
 * Holds one chart series' settings (colour, plot type, y-axis index, line width and alarm limits)
 * and caches a small symbol bitmap. SetSymbol rebuilds that bitmap through CreateSymbolBitmap only
 * when it is needed: after Symbol or Color has changed, on the first call, or when the background
 * colour differs from the one last used. A Custom symbol is never redrawn, so it keeps the bitmap
 * given to the constructor or to SymbolBitmap.
 */
using System;
using Android.Graphics;

namespace Dratalin.GI
{
	public class Plot
	{
		protected int m_yIndex;
		protected PlotType m_PlotType;
		protected Color m_color = Color.Red;
		protected bool m_visible = true;
		protected string m_name = "";
		protected Symbol m_Symbol = Symbol.Square;
		protected Color m_backColor = Color.Transparent;
		protected int m_lineWidth = 1;
		protected Color m_highAlarmColor = Color.Red;
		protected Color m_lowAlarmColor = Color.Red;
		protected Bitmap m_SymbolBitmap;
		/// <summary>
		/// Cleared when Symbol or Color changes so the next SetSymbol call rebuilds the cached bitmap.
		/// </summary>
		protected bool m_init;
		protected bool m_highAlarmEnable;
		protected bool m_lowAlarmEnable;
		protected double m_lowAlarmValue;
		protected double m_highAlarmValue = 10;

		/// <summary>
		/// Keeps the field defaults: visible, Square symbol, line width 1, y axis 0, and both
		/// alarms disabled and red with limits 0 and 10.
		/// </summary>
		public Plot(Color color, PlotType type, string name)
		{
			m_color = color;
			m_PlotType = type;
			m_name = name;
		}

		/// <summary>
		/// Unlike the SymbolBitmap setter, this constructor stores a null bitmap as given; m_init
		/// starts false, so the first SetSymbol draws the bitmap unless the symbol is Custom.
		/// </summary>
		public Plot(Color color, bool visible, PlotType type, string name, int yAxisIndex, Symbol symbol,
			Bitmap symbolBitmap, int lineWidth, double lowAlarmValue, double highAlarmValue, Color lowAlarmColor,
			Color highAlarmColor, bool lowAlarmEnable, bool highAlarmEnable)
		{
			m_color = color;
			m_visible = visible;
			m_PlotType = type;
			m_name = name;
			m_yIndex = yAxisIndex;
			m_SymbolBitmap = symbolBitmap;

			m_Symbol = symbol;
			m_lineWidth = lineWidth;
			m_highAlarmValue = highAlarmValue;
			m_lowAlarmValue = lowAlarmValue;
			m_highAlarmColor = highAlarmColor;
			m_lowAlarmColor = lowAlarmColor;
			m_highAlarmEnable = highAlarmEnable;
			m_lowAlarmEnable = lowAlarmEnable;
		}

		public override String ToString()
		{
			// Returns an empty string whatever Name holds.
			return String.Empty;
		}

		#region Public properties
		public Color Color
		{
			// Clears m_init even when the colour is the same, so the next SetSymbol always
			// redraws.
			set
			{ m_color = value; m_init = false; }
			get
			{ return m_color; }
		}

		public bool Visible
		{
			set
			{ m_visible = value; }
			get
			{ return m_visible; }
		}

		public int YAxisIndex
		{
			set
			{ m_yIndex = value; }
			get
			{ return m_yIndex; }
		}

		public PlotType PlotType
		{
			set
			{ m_PlotType = value; }
			get
			{ return m_PlotType; }
		}

		public Symbol Symbol
		{
			set
			{
				// Only a real change clears m_init, so assigning the current symbol again keeps
				// the cached bitmap.
				if (this.m_Symbol != value)
				{
					m_Symbol = value;
					m_init = false;
				}
			}
			get
			{ return m_Symbol; }
		}

		public Bitmap SymbolBitmap
		{
			set
			{
				// A null value is ignored and the current bitmap is kept; for symbols other than
				// Custom, the next rebuild in SetSymbol replaces this bitmap anyway.
				if (value != null)
				{ m_SymbolBitmap = value; }
			}
			get
			{ return m_SymbolBitmap; }
		}

		public String Name
		{
			set
			{ m_name = value; }
			get
			{ return m_name; }
		}

		public int LineWidth
		{
			set
			{ m_lineWidth = value; }
			get
			{ return m_lineWidth; }
		}

		public Color LowAlarmColor
		{
			set
			{ m_lowAlarmColor = value; }
			get
			{ return m_lowAlarmColor; }
		}

		public bool LowAlarmEnable
		{
			set
			{ m_lowAlarmEnable = value; }
			get
			{ return m_lowAlarmEnable; }
		}

		public double LowAlarmValue
		{
			set
			{ m_lowAlarmValue = value; }
			get
			{ return m_lowAlarmValue; }
		}

		public Color HighAlarmColor
		{
			set
			{ m_highAlarmColor = value; }
			get
			{ return m_highAlarmColor; }
		}

		public bool HighAlarmEnable
		{
			set
			{ m_highAlarmEnable = value; }
			get
			{ return m_highAlarmEnable; }
		}

		public double HighAlarmValue
		{
			set
			{ m_highAlarmValue = value; }
			get
			{ return m_highAlarmValue; }
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Rebuilds the symbol bitmap only on first use after a symbol or colour change or when the
		/// background colour differs; a Custom symbol keeps the caller's bitmap.
		/// </summary>
		public void SetSymbol(Color backColor)
		{
			// For example, after Symbol = Diamond, SetSymbol(White) draws a diamond on white, a
			// second SetSymbol(White) does nothing, and SetSymbol(Black) draws it again.
			if (!m_init || backColor != m_backColor)
			{
				m_backColor = backColor;
				if (m_Symbol != Symbol.Custom)
				{ m_SymbolBitmap = CreateSymbolBitmap(m_Symbol, backColor); }
			}
			// Set even for Custom, where nothing was drawn, so later calls skip the check until
			// Symbol, Color or the background changes.
			m_init = true;
		}
		#endregion


		#region Protected methods

		/// <summary>
		/// Creates the symbol bitmap.
		/// </summary>
		protected Bitmap CreateSymbolBitmap(Symbol symbol, Color backColor)
		{
			// Diamond and both triangles use 8 x 8 px, Square uses 5 x 5 px and Circle uses 7 x 7
			// px.
			int w = 8;
			int h = 8;

			if (symbol == Symbol.Square)
			{
				w = 5;
				h = 5;
			}

			if (symbol == Symbol.Circle)
			{
				w = 7;
				h = 7;
			}
			Bitmap bitmap = Bitmap.CreateBitmap(w, h, Bitmap.Config.Argb8888);
			Canvas canvas = new Canvas();
			canvas.SetBitmap(bitmap);
			// The whole bitmap is filled with the background first, so pixels outside the shape
			// take backColor.
			GraphicsHelper.FillRectangle(canvas, 0, 0, w, h, backColor);

			// Custom has no case here, so it would return only the background-filled 8 x 8 bitmap.
			switch (symbol)
			{
				case Symbol.Circle:
					{
						GraphicsHelper.FillEllipse(canvas, 0, 0, w, h, this.m_color);
						break;
					}
				case Symbol.Diamond:
					{
						// The corners sit at the edge midpoints with the last pixel at w - 1; for
						// 8 x 8 they are (4,0), (7,4), (4,7) and (0,4).
						Point[] points = new Point[] {  new Point(w / 2, 0),
																				  new Point(w - 1, h / 2),
																				  new Point(w / 2, h - 1),
																				  new Point(0, h / 2)};
						GraphicsHelper.FillPolygon(canvas, points, this.m_color, true);
						break;
					}
				case Symbol.InvertedTriangle:
					{
						// The flat side runs along the top row from (0,0) to (7,0), with the point
						// at (4,7) on the bottom row.
						Point[] points = new Point[] {  new Point(0, 0),
																				  new Point(w - 1, 0),
																				  new Point(w / 2, h - 1)};
						GraphicsHelper.FillPolygon(canvas, points, this.m_color, true);
						break;
					}
				case Symbol.Square:
					{
						GraphicsHelper.FillRectangle(canvas, 0, 0, w, h, this.m_color);
						break;
					}
				case Symbol.Triangle:
					{
						// The point is at the top centre (4,0), and the base runs along the bottom
						// row from (7,7) to (0,7).
						Point[] points = new Point[] {  new Point(w / 2, 0),
																				  new Point(w - 1, h - 1),
																				  new Point(0, h - 1)};
						GraphicsHelper.FillPolygon(canvas, points, this.m_color, true);
						break;
					}
			}
			return bitmap;
		}
		#endregion
	}
}
