/*
 * Holds a chart title's text, font, size, colour and visibility, and paints the text centred in a
 * rectangle. Draw receives the remaining drawing area and, when it paints, moves that area's top
 * down by the text height so later elements start below the title. A hidden title or one with
 * empty text returns the area unchanged.
 */
using System;
using Android.Graphics;
	
namespace Dratalin.Trend
{
	public class Title
	{
		
		#region Member variables
		protected bool m_Visible = true;
		protected Color m_Color = Color.Black;
		protected Typeface m_Typeface = Typeface.SansSerif;
		protected float m_FontSize = 12;
		/// <summary>
		/// Empty by default, so a title made with the parameterless constructor is visible but
		/// draws nothing until Text is set.
		/// </summary>
		protected string m_Text = "";
		#endregion
		#region CTOR
		public Title ()
		{
		}
		
		/// <summary>
		/// Create custom title.
		/// </summary>
		/// <param name="Visible">
		/// Visibility.
		/// </param>
		/// <param name="Text">
		/// Title text.<see cref="System.String"/>
		/// </param>
		/// <param name="Typeface">
		/// The font.<see cref="Typeface"/>
		/// </param>
		/// <param name="FontSize">
		/// <see cref="System.Single"/>
		/// </param>
		/// <param name="Color">
		/// A <see cref="Color"/>
		/// </param>
		public Title (bool Visible, string Text, Typeface Typeface, float FontSize, Color Color)
		{
			m_Visible = Visible;
			m_Text = Text;
			m_Typeface = Typeface;
			m_FontSize = FontSize;
			m_Color = Color;
		}
		#endregion
		#region Properties
		public string Text {
			get { return m_Text; }
			set { m_Text = value; }
		}
		public bool Visible {		
			get { return m_Visible;}
			set { m_Visible = value;}
		}
		public Color Color {	
			get { return m_Color;}
			set { m_Color = value;}
		}
		public Typeface Typeface {	
			get { return m_Typeface;}
			set { m_Typeface = value;}
		}
		public float FontSize {		
			get { return m_FontSize;}
			set { m_FontSize = value;}
		}
		#endregion
		#region Private methods
		internal virtual RectF Draw (Canvas Canvas, RectF rc)
		{
			if (m_Visible && !String.IsNullOrEmpty(m_Text)) {
				// The text is measured with the same font, size and colour it is drawn with, so
				// the space removed matches what is painted.
				Rect rcText = GraphicsHelper.GetStringRect (Canvas, m_Text, m_Typeface, m_FontSize, m_Color);
				GraphicsHelper.DrawStringCenter (Canvas, m_Text, m_Typeface, m_FontSize, m_Color, rc);
				// The top moves by exactly the text height with no margin. Because RectF is a
				// reference type, the caller's rectangle is changed as well as returned.
				rc.Top += rcText.Height ();
			}
			return rc;
		}
		#endregion
	}
}
