/*
 * Lays out and paints a legend of series labels with coloured symbols, taking its space out of the
 * rectangle it is given. Draw counts the labels that are non-empty and marked visible, and sizes
 * one column to the widest of them. It then cuts a strip from the bottom, left or right of the
 * rectangle, records that strip in LegendRectangle, fills it with a gradient and draws one entry
 * per label. Labels, LabelsVisible and SeriesColors are read by the same index, so each must cover
 * every index Draw reaches. The shrunken rectangle is returned for the next element to draw into.
 */
using System;
using Android.Graphics;

namespace Dratalin.Trend
{
	/// <summary>
	/// ObriLor Legend
	/// </summary>
	/// <remarks>
	/// Represents <c>ObriLor</c> legend.
	/// Can be used to display legend at runtime or through ObriLor designer.
	/// </remarks>
	/// <seealso cref="Title"/>
	/// <seealso cref="Title"/>
	/// <seealso cref="ObriLor"/>
	/// <seealso cref="LegendPosition"/>
	public class Legend
	{
		#region Member variables
		private LegendPlacement m_Location;
		private string[] m_Labels;
		private Android.Graphics.Color[] m_SeriesColors;
		private Gradient m_BackgroundGradient;
		/// <summary>
		/// Starts false, so a legend built with the parameterless constructor draws nothing until
		/// Visible is set.
		/// </summary>
		private bool m_Visible;
		private bool[] m_LabelsVisible;
		private Typeface m_Typeface = Typeface.SansSerif;
		private float m_FontSize = 10;
		private Android.Graphics.Color m_ForeColor = Android.Graphics.Color.Black;
		private Android.Graphics.Color m_BackColor = Android.Graphics.Color.Transparent;
		private Android.Graphics.Color m_BackgroundGradientColor = Android.Graphics.Color.White;
		/// <summary>
		/// Replaced by Draw each time the legend is placed at Bottom, Left or Right; it is an empty
		/// rectangle before that.
		/// </summary>
		private RectF m_legendRectangle = new RectF ();
		private LegendSymbol m_LegendSymbol = LegendSymbol.Square;
		#endregion

		#region CTOR
		public Legend ()
		{
		}

		/// <summary>
		/// Initializes a new instance of the legend class.
		/// </summary>
		/// <param name="Visible">
		/// Visibility.
		/// </param>
		/// <param name="Typeface">
		/// Font.
		/// </param>
		/// <param name="FontSize">
		/// Size of the font.
		/// </param>
		/// <param name="ForeColor">
		/// Font color.
		/// </param>
		/// <param name="BackColor">
		/// Background color.
		/// </param>
		/// <param name="Location">
		/// Location within ObriLor.<see cref="LegendPlacement"/>
		/// </param>
		/// <param name="Symbol">
		/// Legend symbol.<see cref="LegendSymbol"/>
		/// </param>
		/// <param name="BackgroundGradientColor">
		/// Gradient color.
		/// </param>
		/// <param name="BackgroundGradient">
		/// Gradient. <see cref="Gradient"/>
		/// </param>
		public Legend (
			bool Visible, 
			Typeface Typeface, 
			float FontSize, 
			Android.Graphics.Color ForeColor, 
			Android.Graphics.Color BackColor, 
			LegendPlacement Location, 
			LegendSymbol Symbol, 
			Android.Graphics.Color BackgroundGradientColor, 
			Gradient BackgroundGradient)
		{
			m_Visible = Visible;
			m_Typeface = Typeface;
			m_FontSize = FontSize;
			m_ForeColor = ForeColor;
			m_BackColor = BackColor;
			m_Location = Location;
			m_LegendSymbol = Symbol;
			m_BackgroundGradientColor = BackgroundGradientColor;
			m_BackgroundGradient = BackgroundGradient;
		}

		#endregion

		#region Properties
		public bool Visible {
			get { return m_Visible; }
			set { m_Visible = value; }
		}
		public LegendPlacement Location {
			get { return m_Location; }
			set { m_Location = value; }
		}
		/// <summary>
		/// May stay null; Draw then finds no entries and reserves no space.
		/// </summary>
		internal string[] Labels {
			get { return m_Labels; }
			set { m_Labels = value; }
		}
		internal bool[] LabelsVisible {
			get { return m_LabelsVisible; }
			set { m_LabelsVisible = value; }
		}
		internal Android.Graphics.Color[] SeriesColors {
			get { return m_SeriesColors; }
			set { m_SeriesColors = value; }
		}
		public Typeface Typeface {
			get { return m_Typeface; }
			set { m_Typeface = value; }
		}
		public float FontSize {
			get { return m_FontSize; }
			set { m_FontSize = value; }
		}
		public Android.Graphics.Color ForeColor {
			get { return m_ForeColor; }
			set { m_ForeColor = value; }
		}
		public Android.Graphics.Color BackColor {
			get { return m_BackColor; }
			set { m_BackColor = value; }
		}
		public Android.Graphics.Color BackgroundGradientColor {
			get { return m_BackgroundGradientColor; }
			set { m_BackgroundGradientColor = value; }
		}
		public Gradient BackgroundGradient {
			get { return m_BackgroundGradient; }
			set { m_BackgroundGradient = value; }
		}
		public LegendSymbol LegendSymbol {
			get { return m_LegendSymbol; }
			set { m_LegendSymbol = value; }
		}
		/// <summary>
		/// Get-only; it reflects the strip chosen by the most recent Draw.
		/// </summary>
		internal RectF LegendRectangle {
			get { return m_legendRectangle; }
		}
		#endregion
		#region Private methods
		internal RectF Draw (Canvas Canvas, RectF rc)
		{
			// A hidden legend returns rc untouched and takes no space.
			if (m_Visible == false) {
				return rc;
			}
		
			int count = 0;
			if ((m_Labels != null) && (m_LabelsVisible != null)) {
				for (int ki = 0; ki < m_Labels.Length; ki++) {
					// Empty labels are skipped even when visible, and this same test is used again
					// when measuring and drawing, so the counts agree.
					if ((m_Labels[ki] != "") && (m_LabelsVisible[ki] == true)) {
						count++;
					}
				}
			}
			// With no drawable entries, nothing is painted and rc is returned unchanged.
			if (count == 0) {
				return rc;
			}
		
			int columnWidth = 0;
			for (int ki = 0; ki < m_Labels.Length; ki++) {
				if ((m_Labels[ki] != "") && (m_LabelsVisible[ki] == true)) {
					columnWidth = System.Math.Max(columnWidth, GraphicsHelper.GetStringRect(Canvas, m_Labels[ki], m_Typeface, m_FontSize, m_ForeColor).Width());
				}
			}
		
			// The 20 extra units cover the 8-unit symbol and the 12-unit offset at which text
			// starts after it, plus some spacing before the next column.
			columnWidth += 20;
		
			int cols = 1;
			int rows = 0;
			if (m_Location == LegendPlacement.Bottom) {
				// At the bottom, entries wrap into as many columns as fit. For example, a width of
				// 300 with columnWidth 70 gives 4 columns, and 6 entries then need 2 rows.
				cols = System.Math.Max(1, (int)rc.Width() / columnWidth);
				rows = (int)(System.Math.Ceiling(((double)count) / cols));
			} else {
				// Left and right legends keep a single column with one row per entry.
				rows = count;
			}
		
			int textHeight = GraphicsHelper.GetStringRect(Canvas, "0", m_Typeface, m_FontSize, m_ForeColor).Height();
			// Each row is at least as tall as the 8-unit symbol, plus 4 units of spacing. For
			// example, a text height of 12 gives a line height of 16.
			int lineHeight = 4 + System.Math.Max(8, textHeight);
		
			switch (m_Location) {
			case LegendPlacement.Bottom:
				// RectF is a reference type, so this shrinks the caller's rectangle as well as the
				// one returned. The legend then starts 4 units below the new bottom.
				rc.Bottom -= rows * lineHeight + 4;
				m_legendRectangle = new RectF(rc.Left, rc.Top + rc.Height() + 4, rc.Left + rc.Width(), rc.Top + rc.Height() + 4 + rows * lineHeight + 2);
				break;
			case LegendPlacement.Left:
				m_legendRectangle = new RectF(rc.Left, rc.Top, rc.Left + columnWidth, rc.Top + rc.Height());
				// The legend spans the full height, and the remaining area starts right after its
				// column.
				rc.Left += columnWidth;
				break;
			case LegendPlacement.Right:

				
				// The strip ends 4 units inside the right edge, and the area loses columnWidth
				// plus 8, which leaves a 4-unit gap on each side of the legend.
				m_legendRectangle = new RectF(rc.Left + rc.Width() - columnWidth - 4, rc.Top, rc.Left + rc.Width() - 4, rc.Top + rc.Height());
				rc.Right -= (columnWidth + 8);
				break;
			}
		
			// The background is painted first so that the symbols and text draw over it.
			GraphicsHelper.GradientFillRectangle(Canvas, m_legendRectangle, m_BackColor, m_BackgroundGradientColor, m_BackgroundGradient);
		
			int boxSize = 8;
			float x = m_legendRectangle.Left + 4;
			// Entries are stacked upward from the bottom of the strip. In a full-height Left or
			// Right strip they therefore sit at its bottom, not its top.
			float y = m_legendRectangle.Bottom - lineHeight * rows + 4;
		
			// Integer division centres the text against the symbol; a text height of 12 gives (8 +
			// 12) / 2 - 1 = 9.
			float dy = (boxSize + textHeight) / 2 - 1;
			int row = 0;
		
			for (int ki = 0; ki < m_Labels.Length; ki++) {
				if ((m_LabelsVisible[ki] == true) && (m_Labels[ki] != "")) {
					// Every symbol other than Square is drawn as a circle.
					if (m_LegendSymbol == LegendSymbol.Square) {
						GraphicsHelper.FillRectangle(Canvas, x, y, boxSize, boxSize, m_SeriesColors[ki]);
						// Each symbol gets a black 1-unit outline whatever the series colour.
						GraphicsHelper.DrawRectangle(Canvas, x, y, boxSize, boxSize, Android.Graphics.Color.Black, 1);
					}
					else {
						GraphicsHelper.FillEllipse(Canvas, x, y, boxSize, boxSize, m_SeriesColors[ki]);
						GraphicsHelper.DrawEllipse(Canvas, x, y, boxSize, boxSize, Android.Graphics.Color.Black, 1);
					}
					GraphicsHelper.DrawString(Canvas, m_Labels[ki], m_Typeface, m_FontSize, m_ForeColor, x + 12, y + dy);
					y += lineHeight;
					row++;
		
					// After rows entries, drawing moves one column right and back to the first
					// row. In side placements rows equals count, so this only happens after the
					// last entry.
					if (row >= rows) {
						row = 0;
						x += columnWidth;
						y = m_legendRectangle.Bottom - lineHeight * rows + 4;
					}
				}
			}
			return rc;
		}
		#endregion
	}
}
