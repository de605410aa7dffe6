/*
 * Holds grid line settings: whether horizontal and vertical lines are shown, their colour and
 * their thickness. It only stores these values and draws nothing itself.
 */
using Android.Graphics;

namespace Dratalin.Trend
{
	public class Grid
	{
		#region Member Fields
		protected bool m_bVerticalVisible;
		protected bool m_bHorizontalVisible;
		protected Color m_color;
		protected int m_LineThickness;
		#endregion // End of Member Fields

		#region Constructors
		/// <summary>
		/// Both directions start hidden, so a default grid shows no lines until HorizontalVisible
		/// or VerticalVisible is set.
		/// </summary>
		public Grid ()
		{
			m_bHorizontalVisible = false;
			m_bVerticalVisible = false;
			m_color = Color.Gray;
			m_LineThickness = 1;
		}

		/// <summary>
		/// In every constructor the horizontal flag comes before the vertical one.
		/// </summary>
		public Grid (bool horizontalVisible, bool verticalVisible, Color color)
		{
			m_bHorizontalVisible = horizontalVisible;
			m_bVerticalVisible = verticalVisible;
			m_color = color;
			m_LineThickness = 1;
		}
		
		public Grid (bool horizontalVisible, bool verticalVisible, Color color, int lineThickness)
		{
			m_bHorizontalVisible = horizontalVisible;
			m_bVerticalVisible = verticalVisible;
			m_color = color;
			m_LineThickness = lineThickness;
		}
		#endregion // End Constructors

		#region Public Properties
		public bool HorizontalVisible {
			get { return m_bHorizontalVisible; }
			set { m_bHorizontalVisible = value; }
		}

		public bool VerticalVisible {
			get { return m_bVerticalVisible; }
			set { m_bVerticalVisible = value; }
		}

		public Color Color {
			get { return m_color; }
			set { m_color = value; }
		}

		/// <summary>
		/// No range check is made, so zero or negative thicknesses are stored as given.
		/// </summary>
		public int LineThickness {
			get { return m_LineThickness; }
			set { m_LineThickness = value; }
		}
		#endregion // End Public Properties
	}
}
