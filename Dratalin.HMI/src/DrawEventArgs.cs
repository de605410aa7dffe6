/*
 * Event data carrying the canvas to draw on and the target rectangle, both settable after
 * construction.
 */
using System;

using Android.Graphics;

namespace Dratalin.HMI
{
    public class DrawEventArgs: EventArgs
    {
	    public DrawEventArgs (Canvas Canvas, RectF rc)
	    {
		    this.Canvas=Canvas;
		    this.RectF=rc;
	    }
	    public Canvas Canvas { get; set; }
	    public RectF RectF { get; set; }
    }
} //*** End Namespace Dratalin.HMI ***//
