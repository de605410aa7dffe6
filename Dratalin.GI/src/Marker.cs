/*
 * Holds a marker's colour, visibility, rectangle and x position, and raises MarkerChanged to
 * report a set of values to subscribers.
 */
using System;
using Android.Graphics;

namespace Dratalin.GI
{
	public class Marker
	{
		protected Color m_Color = Color.Black;
		protected bool m_Visible;
		protected RectF m_Rect = new RectF();
		internal float XPosition = -1f;
		public event EventHandler MarkerChanged;

		public Marker()
		{
			m_Color = Color.Black;
			m_Visible = false;
		}

		public Marker(Color Color, bool Visible)
		{
			m_Color = Color;
			m_Visible = Visible;
		}

		public Color Color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public bool Visible
		{
			get { return m_Visible; }
			set { m_Visible = value; }
		}

		internal RectF Rect
		{
			get { return m_Rect; }
			set { m_Rect = value; }
		}

		/// <summary>
		/// Wraps the caller's array in CursorEventArgs and passes this marker as the sender.
		/// </summary>
		public void RaiseMarkerChanged(Object[] values)
		{
			if (MarkerChanged != null)
			{
				//Only raise event if there are delegates registered with the event.
				CursorEventArgs e = new CursorEventArgs(values);
				MarkerChanged(this, e);
			}
		}
	}

}
