using System;
using Android.Graphics;
using PointF = Android.Graphics.PointF;

namespace Dratalin.HMI
{
	/// <summary>
	/// Represents a gauge pointer
	/// </summary>
	public class Pointer
	{
		protected PointerStyle m_pointerStyle = PointerStyle.DualArrow;
		protected bool m_visible = true;
		protected int m_size = 8;
		protected Android.Graphics.Color m_color = Android.Graphics.Color.Black;
		protected int m_lineWidth = 1;
		protected Android.Graphics.Color m_lineColor = Android.Graphics.Color.Black;

		public Pointer()
		{
		}

		/// <summary>
		/// Initializes the pointer instance
		/// </summary>
		/// <param name="pointerStyle">Pointer style</param>
		/// <param name="visible">Pointer visibility</param>
		/// <param name="size">Pointer size</param>
		/// <param name="color">Pointer color</param>
		/// <param name="lineWidth">Pointer line width</param>
		/// <param name="lineColor">Pointer line color</param>
		public Pointer(PointerStyle pointerStyle, bool visible, int size, Android.Graphics.Color color, int lineWidth, Android.Graphics.Color lineColor)
		{
			m_pointerStyle = pointerStyle;
			m_visible = visible;
			m_size = size;
			m_color = color;
			m_lineWidth = lineWidth;
			m_lineColor = lineColor;
		}

		/// <summary>
		/// Gets/Sets the pointer style
		/// </summary>
		public PointerStyle PointerStyle
		{
			get { return m_pointerStyle; }
			set { m_pointerStyle = value; }
		}

		/// <summary>
		/// Gets/Sets whether the pointer is visible or not
		/// </summary>
		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; }
		}

		/// <summary>
		/// Gets/Sets the pointer size
		/// </summary>
		public int Size
		{
			get { return m_size; }
			set { m_size = value; }
		}

		/// <summary>
		/// Gets/Sets the pointer color
		/// </summary>
		public Android.Graphics.Color Color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		/// <summary>
		/// Gets/Sets the pointer line width
		/// </summary>
		public int LineWidth
		{
			get { return m_lineWidth; }
			set { m_lineWidth = value; }
		}

		/// <summary>
		/// Gets/Sets the pointer line color
		/// </summary>
		public Android.Graphics.Color LineColor
		{
			get { return m_lineColor; }
			set { m_lineColor = value; }
		}

		/// <summary>
		/// vertical puts the line horizontal at mid-height and the triangles on the left and right
		/// edges; otherwise the line is vertical at mid-width and the triangles are on the top and
		/// bottom edges.
		/// </summary>
		internal virtual void Draw(Android.Graphics.Canvas Canvas, Android.Graphics.RectF rectangle, bool vertical)
		{
			if (m_visible)
			{
				if (vertical)
				{
					System.Single y = rectangle.Top + rectangle.Height() / 2;
					GraphicsHelper.DrawLine(Canvas, rectangle.Left, y, rectangle.Right, y, m_lineColor, m_lineWidth);
					// Line style draws only the guide line.
					if (m_pointerStyle != PointerStyle.Line)
					{
						Android.Graphics.Point[] Pts = new Android.Graphics.Point[3];
						// Triangle tip points inward, size px from the edge, with a base size
						// wide; e.g. size 8 gives a base from y-4 to y+4.
						Pts[0] = new Android.Graphics.Point((int)rectangle.Left + m_size, (int)y);
						Pts[1] = new Android.Graphics.Point((int)rectangle.Left, (int)y + m_size / 2);
						Pts[2] = new Android.Graphics.Point((int)rectangle.Left, (int)y - m_size / 2);
						GraphicsHelper.FillPolygon(Canvas, Pts, m_color, true);
						// Only DualArrow adds the second, mirrored triangle at the opposite edge.
						if (m_pointerStyle == PointerStyle.DualArrow)
						{
							Pts[0] = new Android.Graphics.Point((int)rectangle.Right - m_size, (int)y);
							// The +1 puts the base one pixel past the edge, covering the last
							// pixel column.
							Pts[1] = new Android.Graphics.Point((int)rectangle.Right + 1, (int)y + m_size / 2);
							Pts[2] = new Android.Graphics.Point((int)rectangle.Right + 1, (int)y - m_size / 2);
							GraphicsHelper.FillPolygon(Canvas, Pts, m_color, true);
						}
					}
				}
				else
				{
					System.Single x = rectangle.Left + rectangle.Width() / 2;
					GraphicsHelper.DrawLine(Canvas, x, rectangle.Top, x, rectangle.Bottom, m_lineColor, m_lineWidth);
					if (m_pointerStyle != PointerStyle.Line)
					{
						Android.Graphics.Point[] Pts = new Android.Graphics.Point[3];
						Pts[0] = new Android.Graphics.Point((int)x, (int)rectangle.Top + m_size);
						Pts[1] = new Android.Graphics.Point((int)x + m_size / 2, (int)rectangle.Top);
						Pts[2] = new Android.Graphics.Point((int)x - m_size / 2, (int)rectangle.Top);
						GraphicsHelper.FillPolygon(Canvas, Pts, m_color, true);
						if (m_pointerStyle == PointerStyle.DualArrow)
						{
							Pts[0] = new Android.Graphics.Point((int)x, (int)rectangle.Bottom - m_size - 1);
							Pts[1] = new Android.Graphics.Point((int)x + m_size / 2, (int)rectangle.Bottom + 1);
							Pts[2] = new Android.Graphics.Point((int)x - m_size / 2, (int)rectangle.Bottom + 1);
							GraphicsHelper.FillPolygon(Canvas, Pts, m_color, true);
						}
					}
				}
			}
		}
	}
}
