using System;
using Android.Graphics;

namespace Dratalin.GI
{
    /// <summary>
    /// EventArgs used for the Draw event of a drawn graph
    /// </summary>
    public class DrawEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are stored as given with no null check, so a handler may receive a null
        /// canvas or rectangle.
        /// </summary>
        public DrawEventArgs(Canvas Canvas, RectF rc)
        {
            this.Canvas = Canvas;
            this.RectF = rc;
        }

        /// <summary>
        /// Canvas that can be used ot draw into
        /// </summary>
        public Canvas Canvas { get; set; }

        /// <summary>
        /// RectF that contains the client rectangle for the drawing area
        /// </summary>
        public RectF RectF { get; set; }
    }
}
