using Android.Graphics;

namespace Dratalin.Trend
{
	/// <summary>
	/// Border represents the <c>ObriLor</c> border.
	/// </summary>
	/// <remarks> 
	/// Could be used to add border within ObriLor at runtime or 
	/// through <c>ObriLor</c> designer.
	/// </remarks>
	/// <seealso cref="Title"/>
	/// <seealso cref="Legend"/>
	/// <seealso cref="ObriLor"/>
	/// <seealso cref="Title"/>
	/// <seealso cref="LegendPosition"/>
	public class Border
	{
		#region Member variables
		protected BorderStyle m_BorderStyle = BorderStyle.Fixed3D;
		/// <summary>
		/// <c>Color</c> used to draw border.
		/// </summary>
		protected Android.Graphics.Color m_BorderColor = Android.Graphics.Color.Black;
		/// <summary>
		/// Shadow <c>Color</c> used to draw border (<c>BorderStyle.Fixed3D </c> only).
		/// </summary>
		protected Android.Graphics.Color m_BorderShadowColor = Android.Graphics.Color.LightGray;
		/// <summary>
		/// Size of border used.
		/// </summary>
		protected short m_BorderSize = 1;
		#endregion

		#region CTOR
		public Border ()
		{
		}
		/// <summary>
		/// Represents the ObriLor border.
		/// </summary>
		/// <param name="style">
		/// BorderStyle (can be <c>Flat</c> or <c>Fixed3D</c>).<see cref="BorderStyle"/>
		/// </param>
		/// <param name="color">
		/// <c>Border color.</c>
		/// </param>
		/// <param name="shadowColor">
		/// Border shadow color (only if <c>Fixed3D</c>).
		/// </param>
		/// <param name="size">
		/// Border size.
		/// </param>
		public Border (BorderStyle style, Android.Graphics.Color color, Android.Graphics.Color shadowColor, short size)
		{
			m_BorderStyle = style;
			m_BorderColor = color;
			m_BorderShadowColor = shadowColor;
			m_BorderSize = size;
		}
		#endregion
		#region Properties
		public BorderStyle Style {
			get { return m_BorderStyle; }
			set { m_BorderStyle = value; }
		}
		public Android.Graphics.Color Color {
			get { return m_BorderColor; }
			set { m_BorderColor = value; }
		}
		public Android.Graphics.Color ShadowColor {
			get { return m_BorderShadowColor; }
			set { m_BorderShadowColor = value; }
		}
		public short Size {
			get { return m_BorderSize; }
			set { m_BorderSize = value; }
		}
		#endregion
		#region Private methods

		/// <summary>
		/// Draws the border inside rc and returns rc shrunk by m_BorderSize on every side, or rc
		/// unchanged when the style is None.
		/// </summary>
		internal virtual RectF Draw (Canvas Canvas, RectF rc)
		{
			if (m_BorderStyle != BorderStyle.None) {
				Android.Graphics.Color drawColor = m_BorderColor;
				// The top and left edges always use the border colour.
				GraphicsHelper.FillRectangle (Canvas, rc.Left, rc.Top, rc.Width (), m_BorderSize, drawColor);
				GraphicsHelper.FillRectangle (Canvas, rc.Left, rc.Top, m_BorderSize, rc.Height (), drawColor);
		
				// For Fixed3D the bottom and right edges switch to the shadow colour, which gives
				// the raised look. For Flat all four edges share one colour.
				if (m_BorderStyle == BorderStyle.Fixed3D) {
					drawColor = m_BorderShadowColor;
				}
				GraphicsHelper.FillRectangle (Canvas, rc.Left, rc.Bottom - m_BorderSize, rc.Width (), m_BorderSize, drawColor);
				// The right edge starts below the top edge, so the corner pixels are not painted
				// twice.
				GraphicsHelper.FillRectangle (Canvas, rc.Right - m_BorderSize, rc.Top + m_BorderSize, m_BorderSize, rc.Height () - m_BorderSize, drawColor);
		
				return GraphicsHelper.InflateRect (rc, -m_BorderSize, -m_BorderSize);
			}
			return rc;
		}
		#endregion
	}
}
