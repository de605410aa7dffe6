/*
 * Lays out and paints a chart legend. Draw counts the non-empty visible labels, measures the
 * widest one, cuts a band off the bottom, left or right of the given rectangle, fills that band,
 * and draws a marker and label for each entry. Labels, LabelsVisible and SeriesColors are read as
 * parallel arrays by index, so the last two need an entry at every index of Labels. The band
 * painted last stays in LegendRectangle.
 */
using System;
using Android.Graphics;

namespace Dratalin.GI
{
	public class Legend
	{
		private Typeface m_Typeface = Typeface.SansSerif;
		private float m_FontSize = 10f;
		private Color m_ForeColor = Color.Black;
		private Color m_BackColor = Color.Transparent;
		private LegendPlacement m_Location;
		private LegendSymbol m_LegendSymbol = LegendSymbol.Square;
		private Color m_BackgroundGradientColor = Color.White;
		private Gradient m_BackgroundGradient;
		private string[] m_Labels;
		private Color[] m_SeriesColors;
		private bool m_Visible;
		/// <summary>
		/// Matched to m_Labels by index; a label is drawn only when its flag here is true and its
		/// text is not empty.
		/// </summary>
		private bool[] m_LabelsVisible;
		/// <summary>
		/// Replaced on each Draw that has at least one entry to show; a hidden or empty legend
		/// leaves the previous band here.
		/// </summary>
		private RectF m_legendRectangle = new RectF();

		/// <summary>
		/// Leaves the legend hidden, because m_Visible defaults to false, and placed at Bottom, the
		/// zero value of LegendPlacement.
		/// </summary>
		public Legend()
		{
		}

		public Legend(bool Visible, Typeface Typeface, float FontSize, Color ForeColor, Color BackColor, LegendPlacement Location,
			LegendSymbol Symbol, Color BackgroundGradientColor, Gradient BackgroundGradient)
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

		#region Public properties

		public bool Visible
		{
			get { return m_Visible; }
			set { m_Visible = value; }
		}

		public LegendPlacement Location
		{
			get { return m_Location; }
			set { m_Location = value; }
		}

		internal string[] Labels
		{
			get { return m_Labels; }
			set { m_Labels = value; }
		}

		internal bool[] LabelsVisible
		{
			get { return m_LabelsVisible; }
			set { m_LabelsVisible = value; }
		}

		internal Color[] SeriesColors
		{
			get { return m_SeriesColors; }
			set { m_SeriesColors = value; }
		}

		public Typeface Typeface
		{
			get { return m_Typeface; }
			set { m_Typeface = value; }
		}

		public float FontSize
		{
			get { return m_FontSize; }
			set { m_FontSize = value; }
		}

		public Color ForeColor
		{
			get { return m_ForeColor; }
			set { m_ForeColor = value; }
		}

		public Color BackColor
		{
			get { return m_BackColor; }
			set { m_BackColor = value; }
		}

		public Color BackgroundGradientColor
		{
			get { return m_BackgroundGradientColor; }
			set { m_BackgroundGradientColor = value; }
		}

		public Gradient BackgroundGradient
		{
			get { return m_BackgroundGradient; }
			set { m_BackgroundGradient = value; }
		}

		public LegendSymbol LegendSymbol
		{
			get { return m_LegendSymbol; }
			set { m_LegendSymbol = value; }
		}

		internal RectF LegendRectangle
		{
			get { return m_legendRectangle; }
		}
		#endregion
		#region Internal methods

		/// <summary>
		/// Shrinks rc in place, since RectF is a reference object, and also returns it, so callers
		/// can use either to size the plot area.
		/// </summary>
		internal RectF Draw(Canvas Canvas, RectF rc)
		{
			if (!m_Visible)
			{ return rc; }

			int count = 0;
			// If either array is null, count stays 0 and the method returns before the later loops
			// index them.
			if (m_Labels != null && m_LabelsVisible != null)
			{
				for (int i = 0; i < m_Labels.Length; i++)
				{
					if (m_Labels[i] != "" && m_LabelsVisible[i])
					{ count++; }
				}
			}
			if (count == 0)
			{ return rc; }
			int columnWidth = 0;

			for (int i = 0; i < m_Labels.Length; i++)
			{
				if (m_Labels[i] != "" && m_LabelsVisible[i])
				{
					columnWidth = Math.Max(columnWidth, GraphicsHelper.GetStringRect(Canvas, m_Labels[i], m_Typeface, m_FontSize, m_ForeColor).Width());
				}
			}

			// Adds 20 px to each column: the 8 px marker, the 12 px offset of the text and some
			// spacing.
			columnWidth += 20;
			int cols = 1;
			int rows = 0;
			if (m_Location == LegendPlacement.Bottom)
			{
				// Fits as many columns as the width allows, with at least one. For example, a
				// width of 300 and a columnWidth of 100 give 3 columns, and 7 labels then need
				// Ceiling(7 / 3) = 3 rows.
				cols = Math.Max(1, (int)rc.Width() / columnWidth);
				rows = (int)Math.Ceiling(count / (double)cols);
			}
			else
			{ rows = count; }

			int textHeight = GraphicsHelper.GetStringRect(Canvas, "0", m_Typeface, m_FontSize, m_ForeColor).Height();
			// Each line is at least 12 px high, so the 8 px marker always fits.
			int lineHeight = 4 + Math.Max(8, textHeight);

			switch (m_Location)
			{
				case LegendPlacement.Bottom:
					{
						// The plot loses the legend rows plus a 4 px gap, and the band starts 4 px
						// below the new bottom, which is rc.Top + rc.Height().
						rc.Bottom -= (rows * lineHeight) + 4;
						m_legendRectangle = new RectF(rc.Left, rc.Top + rc.Height() + 4, rc.Left + rc.Width(), rc.Top + rc.Height() + 4f + rows * lineHeight + 2);
						break;
					}

				case LegendPlacement.Left:
					{
						m_legendRectangle = new RectF(rc.Left, rc.Top, rc.Left + columnWidth, rc.Top + rc.Height());
						// The band spans the full height at the left edge, and the plot moves
						// right by the same width.
						rc.Left += columnWidth;
						break;
					}

				case LegendPlacement.Right:
					{
						m_legendRectangle = new RectF(rc.Left + rc.Width() - columnWidth - 4f, rc.Top, rc.Left + rc.Width() - 4f, rc.Top + rc.Height());
						// The band stops 4 px inside the right edge, and the plot gives up 8 extra
						// px so a gap of 4 px is left on each side of the band.
						rc.Right -= columnWidth + 8;
						break;
					}
			}


			// The background is painted before the markers and text so that they end up on top.
			GraphicsHelper.GradientFillRectangle(Canvas, m_legendRectangle, m_BackColor, m_BackgroundGradientColor, m_BackgroundGradient);
			int boxSize = 8;

			float xpos = m_legendRectangle.Left + 4;
			// Starts rows lines up from the legend bottom, so bottom legends are packed at the
			// bottom of their band.
			float ypos = m_legendRectangle.Bottom - (lineHeight * rows) + 4f;
			// Centres the text baseline on the marker: with textHeight 10, (8 + 10) / 2 - 1 = 8.
			float YOffset = (boxSize + textHeight) / 2 - 1f;
			int row = 0;


			for (int i = 0; i < m_Labels.Length; i++)
			{
				if (m_LabelsVisible[i] && m_Labels[i] != "")
				{
					if (m_LegendSymbol == LegendSymbol.Square)
					{
						GraphicsHelper.FillRectangle(Canvas, xpos, ypos, boxSize, boxSize, m_SeriesColors[i]);
						GraphicsHelper.DrawRectangle(Canvas, xpos, ypos, boxSize, boxSize, Color.Black, 1f);
					}
					else
					{
						GraphicsHelper.FillEllipse(Canvas, xpos, ypos, boxSize, boxSize, m_SeriesColors[i]);
						GraphicsHelper.DrawEllipse(Canvas, xpos, ypos, boxSize, boxSize, Color.Black, 1f);
					}

					GraphicsHelper.DrawString(Canvas, m_Labels[i], m_Typeface, m_FontSize, m_ForeColor, xpos + 12, ypos + YOffset);

					ypos += lineHeight;
					row++;
					// Once a column holds rows entries, moves one column width to the right and
					// back to the top line; side legends have rows = count and so keep a single
					// column.
					if (row >= rows)
					{
						row = 0;
						xpos += columnWidth;
						ypos = m_legendRectangle.Bottom - (lineHeight * rows) + 4f;
					}
				}
			}

			// For Left and Right, only rc's horizontal edges change; for Bottom, only its bottom
			// edge changes.
			return rc;
		}
		#endregion
	}
}
