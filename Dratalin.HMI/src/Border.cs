using Android.Graphics;
using PointF=Android.Graphics.PointF;

namespace Dratalin.HMI
{
	/// <summary>
	/// Represents a 3D or solid rectangular border
	/// </summary>
	public class Border
	{
		protected BorderStyle m_BorderStyle = BorderStyle.Fixed3D;
		protected Android.Graphics.Color m_BorderColor = Android.Graphics.Color.Black;
		protected Android.Graphics.Color m_BorderShadowColor = Android.Graphics.Color.LightGray;
		protected short m_BorderSize = 1;

		public Border()
		{
		}

		/// <summary>
		/// Initializes the Border instance
		/// </summary>
		/// <param name="style">Border style</param>
		/// <param name="color">Border color</param>
		/// <param name="shadowColor">Border shadow color</param>
		/// <param name="size">Border size</param>
		public Border(BorderStyle style, Android.Graphics.Color color, Android.Graphics.Color shadowColor, short size)
		{
			m_BorderStyle = style;
			m_BorderColor = color;
			m_BorderShadowColor = shadowColor;
			m_BorderSize = size;
		}

		/// <summary>
		/// Gets/Sets the border style
		/// </summary>
		public BorderStyle Style
		{
			get { return m_BorderStyle; }
			set { m_BorderStyle = value; }
		}

		/// <summary>
		/// Gets/Sets the border color
		/// </summary>
		public Android.Graphics.Color Color
		{
			get { return m_BorderColor; }
			set { m_BorderColor = value; }
		}

		/// <summary>
		/// Gets/Sets the border shadow color
		/// </summary>
		public Android.Graphics.Color ShadowColor
		{
			get { return m_BorderShadowColor; }
			set { m_BorderShadowColor = value; }
		}

		/// <summary>
		/// Gets/Sets the border size
		/// </summary>
		public short Size
		{
			get { return m_BorderSize; }
			set { m_BorderSize = value; }
		}

		/// <summary>
		/// Paints the border and returns the inner rectangle, inset by the size on each side; with
		/// None returns rc unchanged.
		/// </summary>
		internal virtual RectF Draw(Canvas Canvas, RectF rc)
		{
			if (m_BorderStyle != BorderStyle.None)
			{
				Android.Graphics.Color color = m_BorderColor;
				GraphicsHelper.FillRectangle(Canvas, rc.Left, rc.Top, rc.Width(), m_BorderSize, color);
				GraphicsHelper.FillRectangle(Canvas, rc.Left, rc.Top, m_BorderSize, rc.Height(), color);
				// For solid borders, all four edges keep the main colour.
				if (m_BorderStyle == BorderStyle.Fixed3D)
					color = m_BorderShadowColor;
				GraphicsHelper.FillRectangle(Canvas, rc.Left, rc.Bottom - m_BorderSize, rc.Width(), m_BorderSize, color);
				// Starts below the top edge so the corner pixels are not painted twice.
				GraphicsHelper.FillRectangle(Canvas, rc.Right - m_BorderSize, rc.Top + m_BorderSize, m_BorderSize, rc.Height() - m_BorderSize, color);
				return GraphicsHelper.InflateRect(rc, -m_BorderSize, -m_BorderSize);
			}
			else
				return rc;
		}
	}
}
