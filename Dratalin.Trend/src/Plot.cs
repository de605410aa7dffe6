using System;
using Android.Graphics;

namespace Dratalin.Trend
{
	/// <summary>
	/// Plot represents a collection of data points within <see cref="ObriLor"/>.
	/// </summary>
	/// <remarks>
	/// Plot as well as <see cref="ObriLor"/> and <see cref="Axis"/> serves as main
	/// components of <c>ObriLor.</c>
	/// Utilize common properites such as color and plot type for customization.
	/// </remarks>
	/// <seealso cref="ObriLor"/>
	/// <seealso cref="Axis"/>
	/// <seealso cref="Grid"/>
	public class Plot
	{
		#region Member Fields
		protected int m_yIndex;
		protected PlotType m_PlotType;
		protected Android.Graphics.Bitmap m_SymbolBitmap;
		// For caching - we don't need to draw the symbols every time.
		protected bool m_init;
		
		//alarm 
		protected bool m_highAlarmEnable;
		protected bool m_lowAlarmEnable;
		protected double m_lowAlarmValue;
		
		#endregion 
		#region Initializers
		protected Android.Graphics.Color m_color = Android.Graphics.Color.Red;
		protected bool m_visible = true;
		protected string m_name = "";
		protected Symbol m_Symbol = Symbol.Square;
		#endregion 
		#region Drawing-related members
		protected Android.Graphics.Color m_backColor = Android.Graphics.Color.Transparent;
		protected int m_lineWidth = 1;
		#endregion 
		#region Alarm-related members	
		protected Android.Graphics.Color m_highAlarmColor = Android.Graphics.Color.Red;
		protected Android.Graphics.Color m_lowAlarmColor = Android.Graphics.Color.Red;
		protected double m_highAlarmValue = 10;
		#endregion 

		#region CTORs
		public Plot (Android.Graphics.Color color, PlotType type, string name)
		{
			m_color = color;
			m_PlotType = type;
			m_name = name;
		}
		
		/// <summary>
		/// Fully Customize a Plot.
		/// </summary>
        /// <param name="color">Plot Color</param>
        /// <param name="visible">Visibility</param>
        /// <param name="type">Plot Type</param>
        /// <param name="name">Name</param>
        /// <param name="yAxisIndex">Plot secondary axis</param>
        /// <param name="symbol">Symbol type</param>
        /// <param name="symbolBitmap">Bitmap of the symbol where to use custom symbol</param>
        /// <param name="lineWidth">Width of the line of the plot</param>
        /// <param name="lowAlarmValue">Alarm low value</param>
        /// <param name="highAlarmValue">Alarm high value</param>
        /// <param name="lowAlarmColor">Alarm low color</param>
        /// <param name="highAlarmColor">Alarm high color</param>
        /// <param name="lowAlarmEnable">Enable alarm low</param>
        /// <param name="highAlarmEnable">Enable alarm high</param>
		public Plot (Android.Graphics.Color color,
 bool visible, PlotType type, string name, int yAxisIndex,
 Symbol symbol, Android.Graphics.Bitmap symbolBitmap, int lineWidth, double lowAlarmValue, double highAlarmValue,
 Android.Graphics.Color lowAlarmColor, Android.Graphics.Color highAlarmColor, bool lowAlarmEnable, bool highAlarmEnable)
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
		#endregion 

		public override string ToString ()
		{
			return String.Empty;
		}
		#region Public properties
		public Android.Graphics.Color Color {
			get { return m_color; }
			set {
				m_color = value;
				m_init = false;
			}
		}
		public bool Visible {
			get { return m_visible; }
			set { m_visible = value; }
		}
		/// <summary>
		/// Gets or sets the index of the Y axis used by plot (0 or 1).
		/// </summary>
		public int YAxisIndex {
			get { return m_yIndex; }
			set { m_yIndex = value; }
		}
		/// <summary>
		/// Gets or sets the type of the plot.
		/// </summary>
		public PlotType PlotType {
			get { return m_PlotType; }
			set { m_PlotType = value; }
		}
		/// <summary>
		/// Gets or sets the symbol used to draw plot.
		/// </summary>
		public Symbol Symbol {
			get { return m_Symbol; }
			set {
				if (m_Symbol != value) {
					m_Symbol = value;
					m_init = false;
				}
			}
		}
		/// <summary>
		/// Gets or Sets the symbol bitmap used to draw plot.
		/// </summary>
		/// <value>
		/// <see cref="Android.Graphics.Bitmap"/>
		/// </value>
		/// <remarks>
		/// Must set Symbol to Custom.
		/// </remarks>
		public Android.Graphics.Bitmap SymbolBitmap {
			get { return m_SymbolBitmap; }
			set {
				if (value != null) {
					m_SymbolBitmap = value;
				}
			}
		}
		public string Name {
			get { return m_name; }
			set { m_name = value; }
		}
		/// <summary>
		/// Gets or sets the width of the line used to draw this plot.
		/// </summary>
		/// <value> Initial value: 1</value>
		public int LineWidth {
			get { return m_lineWidth; }
			set { m_lineWidth = value; }
		}
		/// <summary>
		/// Gets or sets the color used for the low alarm.
		/// </summary>
		/// <value>
		/// Initial value: <c>Color.Red</c>
		/// </value>
		public Android.Graphics.Color LowAlarmColor {
			get { return m_lowAlarmColor; }
			set { m_lowAlarmColor = value; }
		}
		/// <summary>
		/// Gets or sets value indicasting if Low alarm is enabled.
		/// </summary>
		public bool LowAlarmEnable {
			get { return m_lowAlarmEnable; }
			set { m_lowAlarmEnable = value; }
		}
		/// <summary>
		/// Gets or sets the value of the low alarm.
		/// </summary>
		public double LowAlarmValue {
			get { return m_lowAlarmValue; }
			set { m_lowAlarmValue = value; }
		}
		/// <summary>
		/// Gets the color to used when alarming because the latest value is >= HighAlarmValue
		/// </summary>
		/// <value> 
		/// Initial value: <c>Color.Red</c>
		/// </value>
		public Android.Graphics.Color HighAlarmColor {
			get { return m_highAlarmColor; }
			set { m_highAlarmColor = value; }
		}
		/// <summary>
		/// Gets or sets value indicating if high alarm is enabled.
		/// </summary>
		public bool HighAlarmEnable {
			get { return m_highAlarmEnable; }
			set { m_highAlarmEnable = value; }
		}
		/// <summary>
		/// Gets or sets value to start alarming, that is, when the latest value is >= HighAlarmValue.
		/// </summary>
		public double HighAlarmValue {
			get { return m_highAlarmValue; }
			set { m_highAlarmValue = value; }
		}
		#endregion // End Public properties.

		#region Protected members

		/// <summary>
		/// Rebuilds the cached symbol bitmap only on first use, after a Symbol or Color change, or
		/// when the background colour changes, so it is not redrawn on every paint.
		/// </summary>
		public void SetSymbol (Android.Graphics.Color backColor)
		{
			if (m_init == false || backColor != m_backColor) {
				m_backColor = backColor;
				// A Custom symbol keeps the bitmap the caller supplied and is never overwritten
				// here.
				if (m_Symbol != Symbol.Custom) {
					m_SymbolBitmap = CreateSymbolBitmap (m_Symbol, backColor);
				}
			}
			// The flag is set even when nothing was built, so only a later Symbol or Color change
			// forces a rebuild with the same background.
			m_init = true;
		}
		/// <summary>
		/// Renders the symbol into a small ARGB bitmap filled first with backColor. Square is 5x5,
		/// Circle is 7x7, and all others are 8x8.
		/// </summary>
		protected Android.Graphics.Bitmap CreateSymbolBitmap (Symbol symbol, Android.Graphics.Color backColor)
		{
			int w = 8;
			int h = 8;
		
			if (symbol == Symbol.Square) {
				w = 5;
				h = 5;
			}
			if (symbol == Symbol.Circle) {
				w = 7;
				h = 7;
			}
			Android.Graphics.Bitmap bitmap = Android.Graphics.Bitmap.CreateBitmap (w, h, Android.Graphics.Bitmap.Config.Argb8888);
			Canvas canvas = new Canvas ();
			canvas.SetBitmap (bitmap);
			// The background fill goes first so that the pixels the shape leaves uncovered match
			// the plot background.
			GraphicsHelper.FillRectangle (canvas, 0, 0, w, h, backColor);
		
			switch (symbol) {
			case Symbol.Circle:
				GraphicsHelper.FillEllipse (canvas, 0, 0, w, h, m_color);
				break;
			case Symbol.Diamond:
				// Vertices use w - 1 and h - 1 so the shape stays inside the bitmap. For w = 8 the
				// diamond is (4,0), (7,4), (4,7) and (0,4).
				Android.Graphics.Point[] diamond = new Android.Graphics.Point[4] {
													  new Android.Graphics.Point(w / 2, 0),
													  new Android.Graphics.Point(w - 1, h / 2),
													  new Android.Graphics.Point(w / 2, h - 1),
													  new Android.Graphics.Point(0, h / 2)
												     };
				GraphicsHelper.FillPolygon (canvas, diamond, m_color, true);
				break;
			case Symbol.InvertedTriangle:
				Android.Graphics.Point[] inverted = new Android.Graphics.Point[3] {
													   new Android.Graphics.Point(0, 0),
													   new Android.Graphics.Point(w - 1, 0),
													   new Android.Graphics.Point(w / 2, h - 1)
												      };
				GraphicsHelper.FillPolygon (canvas, inverted, m_color, true);
				break;
			case Symbol.Square:
				GraphicsHelper.FillRectangle (canvas, 0, 0, w, h, m_color);
				break;
			case Symbol.Triangle:
				Android.Graphics.Point[] triangle = new Android.Graphics.Point[3] {
													   new Android.Graphics.Point(w / 2, 0),
													   new Android.Graphics.Point(w - 1, h - 1),
													   new Android.Graphics.Point(0, h - 1)
												    };
				GraphicsHelper.FillPolygon (canvas, triangle, m_color, true);
				break;
			}
			return bitmap;
		}
		#endregion
	}
}
