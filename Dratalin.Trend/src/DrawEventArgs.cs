/*
 * Event arguments that pass a drawing Canvas and its target RectF to a handler.
 */
using System;
using Android.Graphics;

namespace Dratalin.Trend
{
	
	public class DrawEventArgs : EventArgs
	{
		
		public DrawEventArgs (Canvas Canvas, RectF rc)
		{
			this.Canvas = Canvas;
			RectF = rc;
		}
		
		public Canvas Canvas{ get; set; }

		public RectF RectF{ get; set; }
	}
}
