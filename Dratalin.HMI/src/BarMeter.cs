/*
 * Draws a bar meter on an Android SurfaceView: a linear scale with tick labels, a bar whose length
 * follows a value held within the scale range, optional low and high alarm levels, a caption and a
 * numeric readout. Each public setter stores its setting and calls Draw, which renders OnDraw into
 * an offscreen bitmap and then copies that bitmap onto the locked surface canvas. Draw does
 * nothing until SurfaceCreated has run, and the bitmap it renders into only exists once OnLayout
 * has sized it and chosen vertical or horizontal orientation from the drawing area's shape.
 * DrawVerticalBar or DrawHorizontalBar lays out the scale and bar rectangles, and
 * CalculateBarPosition maps values into them. The m_repaint flag chooses between a full repaint
 * and the lighter value-only repaint that the Value setter asks for.
 */
#region Using directives

using System;

using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Graphics = Android.Graphics;


#endregion

namespace Dratalin.HMI
{
    /// <summary>
    /// Registers itself as the callback of its own surface holder, so the surface lifecycle methods
    /// below drive when drawing is allowed.
    /// </summary>
    public class BarMeter :SurfaceView, ISurfaceHolderCallback
	{
		#region member data
        /// <summary>
        /// Set in OnLayout from the drawing area's shape and read by OnDraw, the value-to-pixel
        /// mapping and the bar routines.
        /// </summary>
        private enum Orientation
        {
            Horizontal,
            Vertical
        }
		/// <summary>
		/// The value the bar shows. The Value setter clamps it to the scale range as that range
		/// stands when Value is set; changing MinValue or MaxValue later does not clamp it again.
		/// </summary>
		private double m_value;
		/// <summary>
		/// Mirrors m_value after every Value set; OnDraw formats this one for the readout text
		/// while the bar routines read m_value.
		/// </summary>
		private double m_internalValue;
		private Dratalin.HMI.Caption m_caption;
        private Dratalin.HMI.ReadOnlyDisplay m_displayValue;
        private AlarmedLinearScale m_scale;
		/// <summary>
		/// Cached by a full repaint and reused unchanged by value-only repaints, which skip the
		/// layout steps that compute it.
		/// </summary>
		private RectF m_drawRectF;	// the total drawable area
        /// <summary>
        /// Rebuilt on every bar draw by DrawVerticalBar or DrawHorizontalBar, and read by
        /// CalculateBarPosition, so positions are only valid after those routines have set it.
        /// </summary>
        private RectF m_scaleRectF; //The area defined to allow ticks and labeling
        /// <summary>
        /// Also rebuilt on every bar draw; CalculateBarPosition takes the bar's centre line from it
        /// for the coordinate that does not depend on the value.
        /// </summary>
        private RectF m_barRectF;	// the area in which the bar meter is drawn

		private Orientation m_orientation;
        /// <summary>
        /// Last computed tip of the bar; the striped routines stop drawing once they pass it.
        /// </summary>
        private PointF m_barPosition;
		/// <summary>
		/// Zero or less lets the bar fill whatever the scale leaves free; a positive value pins the
		/// bar to that thickness at the right or bottom edge.
		/// </summary>
		private int m_barWidth;
        private Graphics.Color m_barColor = Graphics.Color.Aqua;
        private Graphics.Color m_barGradientColor = Graphics.Color.DarkTurquoise;
        private Graphics.Color m_barBackColor = Graphics.Color.Silver;
        private Graphics.Color m_barBackGradientColor = Graphics.Color.White;
        /// <summary>
        /// Gradient.None here and below means the fill helpers receive no gradient style until one
        /// is set.
        /// </summary>
        private Gradient m_barGradient = Gradient.None;
        private Gradient m_barBackgroundGradient = Gradient.None;
        private Graphics.Color m_lowAlarmGradientColor = Graphics.Color.Green;
        private Graphics.Color m_highAlarmGradientColor = Graphics.Color.DarkRed;
        private Gradient m_lowAlarmGradient = Gradient.None;
        private Gradient m_highAlarmGradient = Gradient.None;
		private Border m_Border = new Border();
        private Graphics.Color m_ForeColor = Graphics.Color.Black;
        private Graphics.Color m_BackColor = Graphics.Color.White;
        /// <summary>
        /// When true the bar is drawn as a few gradient rectangles instead of the striped
        /// line-by-line drawing.
        /// </summary>
        private bool m_QuickDrawMode = false;
        private Typeface m_Typeface = null;
        private float m_FontSize;
        private Graphics.Color m_BackgroundGradientColor = Graphics.Color.White;
        private Gradient m_BackgroundGradient = Gradient.None;
        /// <summary>
        /// The view's size less its padding, with its origin at 0,0 because it addresses the
        /// offscreen bitmap rather than the view.
        /// </summary>
        private RectF m_DrawingRectangle;
        /// <summary>
        /// While true OnDraw returns at once, so a batch of setters can change settings without
        /// rendering each step.
        /// </summary>
        private bool m_bLayoutSuspended;
        /// <summary>
        /// True asks OnDraw for a full repaint; only the Value setter sets it false, for the span
        /// of a single Draw.
        /// </summary>
        private bool m_repaint = true;
        /// <summary>
        /// Fires once a second after SurfaceCreated starts it; timer_Tick stops it on the first
        /// tick.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer();
		#endregion

        //Manage the surface
        private ISurfaceHolder m_Surface_Holder;
        /// <summary>
        /// Guards against re-entry: a Draw requested while another is running is dropped, not
        /// queued.
        /// </summary>
        private bool m_Drawing = false;
        /// <summary>
        /// Held while OnDraw renders into the offscreen bitmap.
        /// </summary>
        private readonly object drawLock = new object();
        /// <summary>
        /// Held while the finished bitmap is copied to the surface canvas.
        /// </summary>
        private readonly object syncLock = new object();
        /// <summary>
        /// Starts true so Draw does nothing before the surface exists; SurfaceCreated clears it and
        /// SurfaceDestroyed sets it again.
        /// </summary>
        private bool m_SurfaceDestroyed = true;
        /// <summary>
        /// Offscreen image sized by OnLayout; every render goes here first and is then copied to
        /// the surface.
        /// </summary>
        private Bitmap m_Bitmap;
        /// <summary>
        /// Canvas bound to m_Bitmap; it is what OnDraw receives when called from Draw.
        /// </summary>
        private Canvas m_Canvas;
		
        #region Constructor and surface methods
        /// <summary>
        /// Builds the parts with their defaults; no drawing happens here because the surface does
        /// not exist yet.
        /// </summary>
        public BarMeter(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            m_Surface_Holder = this.Holder;
            // Ties the SurfaceCreated, SurfaceChanged and SurfaceDestroyed callbacks to this view.
            m_Surface_Holder.AddCallback(this);

            m_caption = new Caption();
            m_displayValue = new ReadOnlyDisplay();
            m_displayValue.Visible = true;
            // The scale starts on the left to match the vertical default; the bar routines set its
            // placement again on each draw.
            m_scale = new AlarmedLinearScale(AxisPlacement.Left);
            m_orientation = Orientation.Vertical;
            // Starts the bar at the bottom of the scale, so the first render shows an empty bar.
            m_value = m_internalValue = (double)m_scale.MinValue;

        }



        /// <summary>
        /// Marks the surface usable, renders once, then starts the one-second timer whose tick
        /// shows a notice.
        /// </summary>
        public void SurfaceCreated(ISurfaceHolder holder)
        {
            m_SurfaceDestroyed = false;
            //Draw on our surface
            Draw();
            // One second in milliseconds before the first and only handled tick.
            timer.Interval = 1000;
            timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Tick);
            timer.Start();
        }

        /// <summary>
        /// Runs on a System.Timers thread, so the notice is posted to the UI thread rather than
        /// shown here.
        /// </summary>
        void timer_Tick(object sender, System.EventArgs e)
        {
            // Stopping first keeps the notice to a single showing per timer start.
            timer.Stop();
            // The cast requires the view's Context to be an Activity; any other context makes it
            // throw.
            Android.App.Activity r = (Android.App.Activity)Context;
            r.RunOnUiThread(() =>
            {
                // Shows a fixed notice through Message.Show on the UI thread.
                Message.Show(Context, "Thank you for trying the Dratalin Software, LLC Instrumentation controls");
            });
        }

        /// <summary>
        /// Renders into the bitmap with OnDraw, then copies the bitmap onto the surface at the
        /// padding offset and posts it. It is skipped while another Draw runs or while the surface
        /// is destroyed, so setters called at those times have no visible effect until the next
        /// Draw.
        /// </summary>
        private void Draw()
        {
            Canvas canvas = null;
            if (!m_Drawing && !m_SurfaceDestroyed)
            {
                // The bitmap is always rendered before the surface is locked, so the surface stays
                // locked only for the copy.
                try
                {
                    m_Drawing = true;

                    //Always draw on the bitmap			
                    lock (drawLock)
                        OnDraw(m_Canvas);

                    //Get the canvas
                    canvas = m_Surface_Holder.LockCanvas();

                    //Draw the bitmap
                    lock (syncLock)
                    {
                        // LockCanvas can return null when the surface is not ready; the render
                        // still lands in the bitmap and shows on a later Draw.
                        if (canvas != null)
                            canvas.DrawBitmap(m_Bitmap, this.PaddingLeft, this.PaddingTop, null);
                    }

                }
                finally
                {
                    //Post the canvas
                    if (canvas != null)
                        m_Surface_Holder.UnlockCanvasAndPost(canvas);

                    // Cleared in finally so an exception from OnDraw or the copy does not leave
                    // every later Draw blocked.
                    m_Drawing = false;
                }
            }
        }

        /// <summary>
        /// After this Draw returns at once until the surface is created again.
        /// </summary>
        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            m_SurfaceDestroyed = true;
        }

        /// <summary>
        /// Left empty: sizing and the bitmap are handled in OnLayout.
        /// </summary>
        public void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int w, int h)
        {

        }

        /// <summary>
        /// The control has no natural content size, so it takes its size from the measure specs;
        /// with an exact or at-most spec the result is the spec's size.
        /// </summary>
        protected  override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            //Define the width and height
            int width = ResolveSize(widthMeasureSpec, widthMeasureSpec);
            int height = ResolveSize(heightMeasureSpec, heightMeasureSpec);

            // Must be called from OnMeasure, or Android throws when measurement ends.
            SetMeasuredDimension(width, height);
        }


        /// <summary>
        /// Called when the layout is changed
        /// </summary>
        /// <param name="changed"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="right"></param>
        /// <param name="bottom"></param>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            // Lets the base class lay out first; the drawing area below comes from the resulting
            // bounds.
            base.OnLayout(changed, left, top, right, bottom);

            // Example: bounds from 0 to 200 wide with 10 padding on each side give a 180-wide area
            // starting at 0,0.
            m_DrawingRectangle = new RectF(0, 0, Right - this.PaddingRight - this.Left - this.PaddingLeft, Bottom - this.PaddingBottom - this.Top - this.PaddingTop);

            //Set up the bitmap, freeing the old one; a zero-size area gets 1x1, as CreateBitmap fails for it
            if (m_Bitmap != null)
                m_Bitmap.Recycle();
            // Argb8888 gives a full-colour bitmap with alpha.
            m_Bitmap = Bitmap.CreateBitmap(Math.Max(1, (int)m_DrawingRectangle.Width()), Math.Max(1, (int)m_DrawingRectangle.Height()), Bitmap.Config.Argb8888);
            m_Canvas = new Canvas();
            m_Canvas.SetBitmap(m_Bitmap);
            // The new bitmap is blank, so its first draw is a full repaint, even when a Value set
            // before the surface existed left a value-only repaint pending.
            m_repaint = true;

            // Example: a 100 by 300 area is vertical; a 300 by 300 area is horizontal because
            // equal sides fall to the else branch.
            if (m_DrawingRectangle.Height() > m_DrawingRectangle.Width())
            {
                m_orientation = Orientation.Vertical;
            }
            else
            {
                m_orientation = Orientation.Horizontal;
            }

            //Draw on our surface
            Draw();

        }

        #endregion
        /// <summary>
        /// Paints the control onto the given canvas. A full repaint fills the background, draws the
        /// border, lays out caption, readout and gauge area, and caches that area in m_drawRectF. A
        /// value-only repaint refills just the readout rectangle and redraws the bar inside the
        /// cached area, leaving scale, border and caption as they were in the bitmap. It always
        /// ends with m_repaint true, except when layout is suspended.
        /// </summary>
        protected override void OnDraw (Canvas canvas)
		{
            // Returning here skips the reset of m_repaint at the end, which the Value setter
            // restores itself.
            if (m_bLayoutSuspended)
            {
                return;
            }

		    try
            {
                // Starts as the whole area and shrinks as border, caption and readout claim their
                // space.
                RectF gaugeRectF = m_DrawingRectangle;

                // A full repaint starts from a clean background so nothing from an earlier size or
                // setting remains.
                if (m_repaint)    // repaint the background in case we are resizing
                {
                    GraphicsHelper.GradientFillRectangle(canvas, 
                        m_DrawingRectangle, 
                        BackColor,
                        m_BackgroundGradientColor,
                        m_BackgroundGradient);
                }
                else if (m_displayValue.Visible
                    && !m_displayValue.Rectangle.IsEmpty)
                {
                    // Clipping to the readout rectangle lets the full background fill
                    // erase the old digits without touching the scale or caption. The previous
                    // clip is restored afterwards so the bar drawing below is not clipped to the
                    // readout.
                    canvas.Save();
                    canvas.ClipRect(m_displayValue.Rectangle);

                    GraphicsHelper.GradientFillRectangle(canvas,
                        m_DrawingRectangle,
                        BackColor,
                        m_BackgroundGradientColor,
                        m_BackgroundGradient);

                    canvas.Restore();
                }

                // draw the border frame
                if (m_Border.Style != BorderStyle.None 
                    && m_repaint)
                {
                    // The border draw returns the area left inside the frame, which becomes the
                    // gauge area.
                    gaugeRectF = m_Border.Draw(canvas, m_DrawingRectangle);
                }


                // deflate the drawing client area by just a litle bit - 8 pixels
                gaugeRectF = GraphicsHelper.InflateRect(gaugeRectF, -8, -8);


                //align and draw the caption
                if (m_repaint && m_caption.Visible)
                {
                    // The caption takes a strip of the gauge area's full width at the top or
                    // bottom.
                    m_caption.Rectangle = CalculateCaptionRectF(canvas, gaugeRectF);

                    // Always true at this point, since the enclosing condition already requires
                    // m_repaint.
                    if (m_repaint) // no need to update caption if m_repaint equals False
                        m_caption.Draw(canvas, m_caption.Rectangle);

                    // The caption strip's height is taken off the gauge area so the bar does not
                    // overlap the caption.
                    float height = m_caption.Rectangle.Height();

                    // A bottom caption removes four more pixels than a top one, keeping a gap
                    // above the caption.
                    if (m_caption.Placement == CaptionPlacement.Top)
                        gaugeRectF.Top += height;
                    else
                        gaugeRectF.Bottom -= height + 4;
                }


                // align and draw the displayValue
                string displayValue = GetDisplayValue(m_internalValue);
                // Readout placement and the final gauge inset only change on a full repaint;
                // value-only repaints reuse the rectangles computed here.
                if (m_repaint)
                {
                    if (m_displayValue.Visible)
                    {
                        // The readout strip sits at the bottom of what is left, above a bottom
                        // caption when there is one.
                        m_displayValue.Rectangle = CalculateValueRectF(canvas, gaugeRectF, m_caption.Rectangle, displayValue);
                        // The bar area ends above the readout so the two never overlap.
                        gaugeRectF.Bottom -= m_displayValue.Rectangle.Height();
                        // Moves the readout two pixels down after its height has been removed from
                        // the gauge area.
                        m_displayValue.Rectangle.Offset(0, 2);
                    }

                    // A horizontal bar keeps twice the side margin (12 against 6) so the scale's
                    // end labels fit across.
                    if (m_orientation == Orientation.Vertical)
                        gaugeRectF = GraphicsHelper.InflateRect(gaugeRectF, -6, -6);
                    else
                        gaugeRectF = GraphicsHelper.InflateRect(gaugeRectF, -12, -6);

                    // Cached so a value-only repaint, which skips everything above, can draw the
                    // bar in the same place.
                    m_drawRectF = gaugeRectF;
                }

                // draw the gauge
                if (m_orientation == Orientation.Vertical)
                {
                    // Both branches draw in m_drawRectF, which is the area computed by the last
                    // full repaint.
                    DrawVerticalBar(canvas, m_drawRectF);
                }
                else
                {
                    DrawHorizontalBar(canvas, m_drawRectF);
                }


                // draw the displayValue
                if (m_displayValue.Visible && !m_displayValue.Rectangle.IsEmpty)
                {
                    // Drawn last so the text sits on top of the background it was cleared to.
                    m_displayValue.Draw(canvas, m_displayValue.Rectangle, displayValue);
                }
            }
            catch
            {
                // an exception may occur if the control is drawn very small zise
                GraphicsHelper.FillRectangle(canvas, m_DrawingRectangle, BackColor);
            }

            // The next Draw is a full repaint unless the Value setter asks otherwise again.
            m_repaint = true;
		}

		#region IBarMeter Members

		/// <summary>
		/// Accepts any object: numbers and numeric strings are converted to double, a
		/// one-dimensional array is averaged, and null is ignored with no redraw. The getter
		/// returns the stored double.
		/// </summary>
		public object Value
		{
			get{return m_value;}
			set
			{
				// A null value changes nothing and does not redraw.
				if (value != null)
				{
					Type type = value.GetType();
                    // A one-dimensional array is reduced to the mean of its entries, held within
                    // the scale range like a single value. For example {2, 4, 9} gives 15 / 3 = 5.
                    // The mean stops before an entry that cannot be converted. An array with no
                    // entry to average, or of higher rank, leaves m_value as it was.
                    if (type.IsArray)
                    {
                        // Rank decides the handling: only one-dimensional arrays are averaged;
                        // others leave m_value unchanged but still refresh the readout and redraw.
                        System.Array values = value as System.Array;
                        int rank = values.Rank;
                        if (rank == 1)
                        {
                            int length = values.Length;
                            double sum = 0;
                            for (int i = 0; i < length; i++)
                            {
                                try
                                {
                                    // Each entry goes through Convert.ChangeType, so numeric
                                    // strings parse with the current culture and a non-numeric
                                    // entry throws into the catch below.
                                    sum += (double)System.Convert.ChangeType(values.GetValue(i), TypeCode.Double);
                                }
                                catch
                                {
                                    // Shortens the divisor to the entries summed so far. Example:
                                    // {2, 4, "x", 9} sums 2 and 4, sets length to 2 and averages
                                    // to 3; the 9 is never read.
                                    length = i;
                                    break;  // error: do not process any more entries
                                }
                            }
                            // The mean is clamped to the scale range. Example: with a range of 0
                            // to 100, {150, 250} averages 200 and becomes 100.
                            if (length > 0)
                                m_value = Math.Min(Math.Max(sum / length, (double)m_scale.MinValue), (double)m_scale.MaxValue);
                        }
                    }
                    else
                    {
                        try
                        {
                            // Strings go through Convert.ChangeType with the current culture; a
                            // value that cannot be converted leaves m_value as it was.
                            m_value = (double)System.Convert.ChangeType(value, TypeCode.Double);

                            // test in limits
                            if (m_value < (double)m_scale.MinValue)
                                m_value = (double)m_scale.MinValue;
                            // Example: with a range of 0 to 100, setting 150 stores 100 and
                            // setting -5 stores 0.
                            if (m_value > (double)m_scale.MaxValue)
                                m_value = (double)m_scale.MaxValue;

                        }
                        catch
                        {
                            // if not convertible, do not change the value
                        }
                    }
                                           
					// Runs even when conversion failed, so the readout and bar are redrawn with
					// the unchanged value.
					m_internalValue = m_value; 
                    // Asks OnDraw for a value-only repaint, and only for this Draw: one that does
                    // not render (no surface yet, layout suspended) leaves the next a full repaint.
                    m_repaint = false;
					// This Draw refills only the readout background and redraws the bar, leaving
					// scale, border and caption from the last full repaint in the bitmap.
					Draw();
                    m_repaint = true;
				}

			}
		}


        /// <summary>
        /// Border settings only take effect on a full repaint; each setter here triggers one
        /// because m_repaint is true outside the Value setter.
        /// </summary>
        public BorderStyle BorderStyle
        {
            get
            {
                return m_Border.Style;
            }
            set
            {
                m_Border.Style = value;
                Draw();
            }
        }

        public Graphics.Color BorderColor
        {
            get
            {
                return m_Border.Color;
            }
            set
            {
                m_Border.Color = value;
                Draw();
            }
        }

        public Graphics.Color BorderShadowColor
        {
            get
            {
                return m_Border.ShadowColor;
            }
            set
            {
                m_Border.ShadowColor = value;
                Draw();
            }
        }

        /// <summary>
        /// The border size changes the gauge area the border draw hands back, so the whole layout
        /// shifts on the next full repaint.
        /// </summary>
        public short BorderSize
        {
            get
            {
                return m_Border.Size;
            }
            set
            {
                m_Border.Size = value;
                Draw();
            }
        }

        public Graphics.Color ForeColor
        {
            get
            {
                return m_ForeColor;
            }
            set
            {
                m_ForeColor = value;
                Draw();
            }
        }

        /// <summary>
        /// Used for the background fill and as the fill when OnDraw fails.
        /// </summary>
        public Graphics.Color BackColor
        {
            get
            {
                return m_BackColor;
            }
            set
            {
                m_BackColor = value;
                Draw();
            }
        }

        public Typeface Typeface
        {
            get
            {
                return m_Typeface;
            }
            set
            {
                m_Typeface = value;
                Draw();
            }
        }


        public float FontSize
        {
            get
            {
                return m_FontSize;
            }
            set
            {
                m_FontSize = value;
                Draw();
            }
        }


        public Graphics.Color CaptionColor
        {
            get 
            {
                return m_caption.Color;
            }
            set
            {
                m_caption.Color = value;
                Draw();
            }
        }


        public Typeface CaptionTypeface
        {
            get 
            {
                return m_caption.Typeface;
            }
            set
            {
                m_caption.Typeface = value;
                Draw();
            }
        }

        public float CaptionFontSize
        {
            get 
            {
                return m_caption.FontSize;
            }
            set
            {
                m_caption.FontSize = value;
                Draw();
            }
        }

        /// <summary>
        /// Placement decides whether the caption's height comes off the top or the bottom of the
        /// gauge area, and where the readout goes.
        /// </summary>
        public CaptionPlacement CaptionPlacement
        {
            get
            {
                return m_caption.Placement;
            }
            set
            {
                m_caption.Placement = value;
                Draw();
            }
        }

        /// <summary>
        /// The caption's height comes from measuring this text, so an empty text still reserves a
        /// strip of four pixels plus whatever the measurement returns.
        /// </summary>
        public String CaptionText
        {
            get
            {
                return m_caption.Text;
            }
            set
            {
                m_caption.Text = value;
                Draw();
            }
        }

        /// <summary>
        /// A hidden caption reserves no space, and the readout then sits at the very bottom of the
        /// gauge area.
        /// </summary>
        public bool CaptionVisible
        {
            get
            {
                return m_caption.Visible;
            }
            set
            {
                m_caption.Visible = value;
                Draw();
            }
        }


        public Graphics.Color DisplayValueColor
        {
            get
            {
                return m_displayValue.Color;
            }
            set
            {
                m_displayValue.Color = value;
                Draw();
            }
        }

        public Typeface DisplayValueTypeface
        {
            get
            {
                return m_displayValue.Typeface;
            }
            set
            {
                m_displayValue.Typeface = value;
                Draw();
            }
        }

        public float DisplayValueFontSize
        {
            get
            {
                return m_displayValue.FontSize;
            }
            set
            {
                m_displayValue.FontSize = value;
                Draw();
            }
        }

        /// <summary>
        /// Number of decimals the readout shows; see GetDisplayValue for the format it builds.
        /// </summary>
        public int DisplayValuePrecision
        {
            get
            {
                return m_displayValue.Precision;
            }
            set
            {
                m_displayValue.Precision = value;
                Draw();
            }
        }

        /// <summary>
        /// When hidden the readout takes no space and value-only repaints skip clearing and drawing
        /// it.
        /// </summary>
        public bool DisplayValueVisible
        {
            get
            {
                return m_displayValue.Visible;
            }
            set
            {
                m_displayValue.Visible = value;
                Draw();
            }
        }
        
        /// <summary>
        /// The upper end of the bar meter scale.
        /// </summary>
        public decimal MaxValue
        {
            // Changing the range does not clamp the stored value again; the bar position is
            // recomputed from the new range on the redraw.
            get
            {
                return m_scale.MaxValue;
            }
            set
            {
                m_scale.MaxValue = value;
                Draw();
            }
        }

        /// <summary>
        /// The lower end of the bar meter scale.
        /// </summary>
        public decimal MinValue
        {
            get
            {
                return m_scale.MinValue;
            }
            // If MinValue equals MaxValue, CalculateBarPosition puts every value at the start of
            // the scale.
            set
            {
                m_scale.MinValue = value;
                Draw();
            }
        }

        /// <summary>
        /// Switches the bar between the gradient rectangles of DrawQuickBarV or DrawQuickBarH and
        /// the striped lines of DrawBarV or DrawBarH.
        /// </summary>
        public bool QuickDrawMode
        {
            get
            {
                return m_QuickDrawMode;
            }
            set
            {
                m_QuickDrawMode = value;
                Draw();
            }
        }

        public Typeface LabelTypeface
        {
            get
            {
                return m_scale.LabelTypeface;
            }
            set
            {
                m_scale.LabelTypeface = value;
                Draw();
            }
        }

        public float LabelFontSize
        {
            get
            {
                return m_scale.LabelFontSize;
            }
            set
            {
                m_scale.LabelFontSize = value;
                Draw();
            }
        }

        /// <summary>
        /// Decimals on the scale labels; the label width measured from them sets how much room the
        /// scale takes.
        /// </summary>
        public int LabelPrecision
        {
            get
            {
                return m_scale.LabelPrecision;
            }
            set
            {
                m_scale.LabelPrecision = value;
                Draw();
            }
        }

        public Graphics.Color TickLabelColor
        {
            get
            {
                return m_scale.TickLabelColor;
            }
            set
            {
                m_scale.TickLabelColor = value;
                Draw();
            }
        }

        /// <summary>
        /// Tick settings go to the scale, which draws them only on a full repaint.
        /// </summary>
        public int MajorTickCount
        {
            get
            {
                return m_scale.MajorTickCount;
            }
            set
            {
                m_scale.MajorTickCount = value;
                Draw();
            }
        }
        public int MinorTickCount
        {
            get
            {
                return m_scale.MinorTickCount;
            }
            set
            {
                m_scale.MinorTickCount = value;
                Draw();
            }
        }

        public Graphics.Color MajorTickColor
        {
            get
            {
                return m_scale.MajorTickColor;
            }
            set
            {
                m_scale.MajorTickColor = value;
                Draw();
            }
        }

        public Graphics.Color MinorTickColor
        {
            get
            {
                return m_scale.MinorTickColor;
            }
            set
            {
                m_scale.MinorTickColor = value;
                Draw();
            }
        }

        public Graphics.Color BackgroundGradientColor
        {
            get
            {
                return m_BackgroundGradientColor;
            }
            set
            {
                m_BackgroundGradientColor = value;
                Draw();
            }
        }

        public Gradient BackgroundGradient
        {
            get
            {
                return m_BackgroundGradient;
            }
            set
            {
                m_BackgroundGradient = value;
                Draw();
            }
        }


        /// <summary>
        /// Zero or less lets the bar take all space beside or below the scale; a positive width
        /// pins the bar to the right or bottom edge and moves the scale next to it.
        /// </summary>
        public int BarWidth
        {
            get
            {
                return m_barWidth;
            }
            set
            {
                m_barWidth = value;
                Draw();
            }
        }

        public Graphics.Color BarColor
        {
            get
            {
                return m_barColor;
            }
            set
            {
                m_barColor = value;
                Draw();
            }
        }

        public Graphics.Color BarGradientColor
        {
            get
            {
                return m_barGradientColor;
            }
            set
            {
                m_barGradientColor = value;
                Draw();
            }
        }

        /// <summary>
        /// The bar gradient and its colour only apply in quick draw mode; the striped mode draws
        /// plain lines in BarColor.
        /// </summary>
        public Gradient BarGradient
        {
            get
            {
                return m_barGradient;
            }
            set
            {
                m_barGradient = value;
                Draw();
            }
        }

        public Graphics.Color BarBackColor
        {
            get
            {
                return m_barBackColor;
            }
            set
            {
                m_barBackColor = value;
                Draw();
            }
        }

        public Graphics.Color BarBackGradientColor
        {
            get
            {
                return m_barBackGradientColor;
            }
            set
            {
                m_barBackGradientColor = value;
                Draw();
            }
        }

        public Gradient BarBackgroundGradient
        {
            get
            {
                return m_barBackgroundGradient;
            }
            set
            {
                m_barBackgroundGradient = value;
                Draw();
            }
        }

        /// <summary>
        /// Alarm enables and levels feed both bar styles: they choose segment colours and draw a
        /// level line across the bar.
        /// </summary>
        public bool LowAlarmEnable
        {
            get
            {
                return m_scale.LowAlarmEnable;
            }
            set
            {
                m_scale.LowAlarmEnable = value;
                Draw();
            }
        }

        public bool HighAlarmEnable
        {
            get
            {
                return m_scale.HighAlarmEnable;
            }
            set
            {
                m_scale.HighAlarmEnable = value;
                Draw();
            }
        }

        /// <summary>
        /// The level is mapped like any value, so one outside the scale range lands beyond the
        /// scale and its line is not drawn.
        /// </summary>
        public double LowAlarmValue
        {
            get
            {
                return m_scale.LowAlarmValue;
            }
            set
            {
                m_scale.LowAlarmValue = value;
                Draw();
            }
        }

        public double HighAlarmValue
        {
            get
            {
                return m_scale.HighAlarmValue;
            }
            set
            {
                m_scale.HighAlarmValue = value;
                Draw();
            }
        }

        public Graphics.Color LowAlarmColor
        {
            get
            {
                return m_scale.LowAlarmColor;
            }
            set
            {
                m_scale.LowAlarmColor = value;
                Draw();
            }
        }

        /// <summary>
        /// The alarm gradient settings are read only by the quick draw routines.
        /// </summary>
        public Graphics.Color LowAlarmGradientColor
        {
            get
            {
                return m_lowAlarmGradientColor;
            }
            set
            {
                m_lowAlarmGradientColor = value;
                Draw();
            }
        }

        public Gradient LowAlarmGradient
        {
            get
            {
                return m_lowAlarmGradient;
            }
            set
            {
                m_lowAlarmGradient = value;
                Draw();
            }           
        }

        public Graphics.Color HighAlarmColor
        {
            get
            {
                return m_scale.HighAlarmColor;
            }
            set
            {
                m_scale.HighAlarmColor = value;
                Draw();
            }
        }

        public Graphics.Color HighAlarmGradientColor
        {
            get
            {
                return m_highAlarmGradientColor;
            }
            set
            {
                m_highAlarmGradientColor = value;
                Draw();
            }
        }

        public Gradient HighAlarmGradient
        {
            get
            {
                return m_highAlarmGradient;
            }
            set
            {
                m_highAlarmGradient = value;
                Draw();
            }
        }

        /// <summary>
        /// Returns or aet the scale for this bar.
        /// </summary>
        internal AlarmedLinearScale LinearScale
        {
            // Replaces the scale object itself without redrawing; the new scale is used from the
            // next Draw.
            get
            {
                return m_scale;
            }
            set
            {
                m_scale = value;
            }
        }

		/// <summary>
		/// Stops OnDraw from rendering until ResumeLayout, so a batch of setters does not redraw at
		/// each step.
		/// </summary>
		public void SuspendLayout()
		{
            m_bLayoutSuspended = true;
		}

        /// <summary>
        /// Clears the flag and does one full repaint with all the settings made meanwhile.
        /// </summary>
        public void ResumeLayout()
		{
            m_bLayoutSuspended = false;
			Draw();
		}

		#endregion

        #region private methods
        /// <summary>
        /// Builds a caption strip as wide as the client area and as tall as the measured text plus
        /// four pixels. Example: with the client top at 10 and text 16 high, a top caption spans 11
        /// to 31 after the one-pixel nudge down.
        /// </summary>
        protected RectF CalculateCaptionRectF(Canvas Canvas, RectF clientRectF)
        {
            Rect textRect = GraphicsHelper.GetStringRect(Canvas, m_caption.Text, m_caption.Typeface, m_caption.FontSize, m_caption.Color);

            // Four extra pixels keep the text clear of the strip's edges.
            int captionHeight = textRect.Height() + 4;

            // return the drawing rect
            RectF captionRectangle = new RectF(clientRectF.Left, clientRectF.Top, clientRectF.Left + clientRectF.Width(), clientRectF.Top + captionHeight);

            // A top caption moves one pixel down from the client edge; a bottom caption moves one
            // pixel up from it.
            if (m_caption.Placement == CaptionPlacement.Top)
                captionRectangle.Offset(0, 1);
            else
            {
                // Places the strip flush with the client bottom before the one-pixel nudge up.
                captionRectangle.OffsetTo(captionRectangle.Left, clientRectF.Bottom - captionHeight);
                captionRectangle.Offset(0, -1);
            }

            return captionRectangle;
        }

        /// <summary>
        /// Formats the readout with fixed-point digits and the current culture. Example: precision
        /// 2 turns 3.14159 into "3.14"; precision 0 gives "3".
        /// </summary>
        protected string GetDisplayValue(double value)
        {
            // Builds the inner part, for example "0:f2"; the braces are added in a separate step
            // so they are not read as format placeholders here.
            String format = String.Format("0:f{0}", m_displayValue.Precision);
            String formatString = "{" + format + "}";
            return String.Format(formatString, value);
        }


        /// <summary>
        /// Lays out a vertical scale on the left and the bar to its right, paints the empty bar
        /// background and frame, then draws the bar in the chosen style. The scale and bar
        /// rectangles it stores are what CalculateBarPosition reads.
        /// </summary>
        protected void DrawVerticalBar(Canvas Canvas, RectF drawingRectF)
        {
            // Set on every draw because OnLayout may have switched orientation since the last one.
            m_scale.Placement = AxisPlacement.Left;
            
            // scaleRectF, the rect in which the scale is drawn
            m_scaleRectF = new RectF(drawingRectF);

            // make room for major tick labels: the string 
            // width must be adapted to the max length of the labels plust room for majortick
            float scaleWidth;
            
            // The widest label decides the scale width; it is measured even when labels are hidden
            // because its height also sets the tick gap.
            Rect labelRect = m_scale.GetMaxLabelRect(Canvas);
            
            if (m_scale.LabelsVisible)
            {
                // Example: labels 30 wide and 12 high give 33 plus a 6-pixel gap, a 39-wide scale;
                // with labels hidden the scale is 2 plus 6, 8 wide.
                scaleWidth = 1.1f * labelRect.Width(); // added 10% for safety
            }
            else
            {
                scaleWidth = 2f;
            }
            m_scaleRectF.Right = m_scaleRectF.Left + (scaleWidth + 0.5f * labelRect.Height()); // add 0.5 * height for the gap between tick and labels
            // Seven pixels off top and bottom; the bar is shortened by 5 here and 2 more in the
            // bar routine, so both end at the same height.
            m_scaleRectF = GraphicsHelper.InflateRect(m_scaleRectF, 0, -7);
            
            // barRectF, the rect in which the bar will be drawn
            m_barRectF = new RectF(drawingRectF);
            // Bar to the right of the scale: its right edge works out to the drawing area's right
            // edge, since the scale width and the 2-pixel gap cancel out.
            if (m_barWidth <= 0)
            {
                m_barRectF.Left = m_scaleRectF.Right + 2;
                m_barRectF.Right = m_barRectF.Left + drawingRectF.Width() - m_scaleRectF.Width() - 2;
            }
            else
            {
                // With a fixed width the bar hugs the right edge and the scale is moved to end 2
                // pixels left of it, leaving any extra room empty on the left.
                m_barRectF.Left = drawingRectF.Right - m_barWidth;
                m_barRectF.Right = m_barRectF.Left + m_barWidth;
                m_scaleRectF.OffsetTo(m_barRectF.Left - 2 - m_scaleRectF.Width(), m_scaleRectF.Top);
            }
            // Five pixels off top and bottom, matching the scale once the bar routine takes off
            // two more.
            m_barRectF = GraphicsHelper.InflateRect(m_barRectF, 0, -5); 
            
            // draw the scale if necessary
            if (m_repaint)
            {
                // The scale is only redrawn on a full repaint; a value-only repaint leaves the one
                // already in the bitmap.
                m_scale.Draw(Canvas, m_scaleRectF);
            }


            // draw the empty value background
            GraphicsHelper.GradientFillRectangle(Canvas,
                m_barRectF,
                m_barBackColor,
                m_barBackGradientColor,
                m_barBackgroundGradient);

            // The background and frame are painted over the old bar on every draw, which is what
            // erases it before the new bar is drawn.
            m_Border.Draw(Canvas, m_barRectF); // draws a 3dpanel as defined by the m_Border object

            // draws the vertical bar
            if (m_QuickDrawMode)
            {
                // The bar routines take m_value, so the drawn bar and the readout from
                // m_internalValue agree only because the Value setter keeps them equal.
                DrawQuickBarV(Canvas, m_barRectF, m_value);
            }
            else
            {
                DrawBarV(Canvas, m_barRectF, m_value, m_scale.LowAlarmColor, m_scale.HighAlarmColor, m_barColor);
            }
        }


        // draws the bar plotter
        protected void DrawBarV(Canvas Canvas, RectF barRectF, double value, Graphics.Color lowColor, Graphics.Color highColor, Graphics.Color normalColor)
        {
            // Takes two more pixels off the top and bottom so the bar matches the scale's 7-pixel
            // inset.
            barRectF = GraphicsHelper.InflateRect(barRectF, 0, -2);
            // The alarm levels are mapped like the value, so all three positions share the scale's
            // pixel range.
            m_barPosition = CalculateBarPosition(value);
            float yLowAlarm = CalculateBarPosition(m_scale.LowAlarmValue).Y;
            float yHighAlarm = CalculateBarPosition(m_scale.HighAlarmValue).Y;

            // Stripes start one pixel above the bar's bottom and are inset two pixels from each
            // side.
            PointF vectorStart = new PointF(barRectF.Left + 2, barRectF.Bottom - 1);
            PointF vectorEnd = new PointF(barRectF.Right - 2, barRectF.Bottom - 1);

            // draw alarms (straight lines)
            // m_scale.LowAlarmValue and m_scale.HighAlarmValue are both in the interval [min max]
            // just check if the bar is under/over the alarm level
            // the case where both are triggered is treated as the low alarm case !! (alarm must be set accordingly)
            if (m_scale.LowAlarmEnable && yLowAlarm < vectorStart.Y)
            {
                // Drawn only when the level sits above the first stripe's row; a level at or below
                // the scale minimum maps to that row or lower and gets no line. The stripes are
                // drawn afterwards and can cover this line.
                GraphicsHelper.DrawLine(Canvas, vectorStart.X, yLowAlarm, vectorEnd.X, yLowAlarm, lowColor, 1f);
            }
            if (m_scale.HighAlarmEnable && yHighAlarm > barRectF.Top)
            {
                GraphicsHelper.DrawLine(Canvas, vectorStart.X, yHighAlarm, vectorEnd.X, yHighAlarm, highColor, 1f);
            }

            // draw the bar
            // the bargradient will contain n segments of alarmcolor
            while (vectorStart.Y >= m_barPosition.Y)
            {
                // Each pass draws a coloured row, a black row one pixel up, then skips a row, so
                // the bar repeats every three pixels. Example: starting at row 200 with the tip at
                // 190, rows 200, 197, 194 and 191 get colour and 199, 196, 193 and 190 get black.
                // Rows at or below the low level take the low colour, rows at or above the high
                // level take the high colour, and the low test is checked first.
                if (m_scale.LowAlarmEnable && vectorStart.Y >= yLowAlarm)
                {
                    GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, lowColor, 1f);
                    vectorStart.Y -= 1;
                    vectorEnd.Y -= 1;
					GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, Graphics.Color.Black, 1f);
					
                    // The skipped row shows the bar background between stripes.
                    vectorStart.Y -= 2;
                    vectorEnd.Y -= 2;
                }
                else if (m_scale.HighAlarmEnable && vectorStart.Y <= yHighAlarm)
                {
                    GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, highColor, 1f);
                    vectorStart.Y -= 1;
                    vectorEnd.Y -= 1;
					GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, Graphics.Color.Black, 1f);
                    vectorStart.Y -= 2;
                    vectorEnd.Y -= 2;
                }
                else
                {
					GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, normalColor, 1f);
                    vectorStart.Y -= 1;
                    vectorEnd.Y -= 1;
					GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, Graphics.Color.Black, 1f);
                    vectorStart.Y -= 2;
                    vectorEnd.Y -= 2;
                }
            }
        }



        // use to draw the bar quickly: only one gradient is drawn from the bottom to the value height
        protected void DrawQuickBarV(Canvas Canvas, RectF barRectF, double value)
        {

            // Draws the bar as up to three gradient rectangles: low colour up to the low level,
            // normal colour between the levels, high colour above the high level. Example: scale 0
            // to 100 drawn from row 210 up to 10, low 20, high 80 and value 90 give low from 170
            // to 210, normal from 50 to 170 and high from 30 to 50.
            barRectF = GraphicsHelper.InflateRect(barRectF, 0, -2);
            m_barPosition = CalculateBarPosition(value);
            float valuePosition = m_barPosition.Y;

            float lowAlarmPosition = CalculateBarPosition(m_scale.LowAlarmValue).Y;
            float highAlarmPosition = CalculateBarPosition(m_scale.HighAlarmValue).Y;

            float xCoord = barRectF.Left + 1;
            float maxXCoord = barRectF.Right - 1;
            float bottomCoord = barRectF.Bottom;

            // draw alarms (straight lines)
            Graphics.Color barColor = m_barColor;
            Graphics.Color lowColor = m_scale.LowAlarmColor;
            Graphics.Color highColor = m_scale.HighAlarmColor;

            // manage drawing parameters
            // no alarms
            RectF drawingRect;
            // With no alarms the whole bar from the value down to the bottom is one normal-colour
            // rectangle.
            if (!m_scale.LowAlarmEnable &&
                    !m_scale.HighAlarmEnable)
            {

                drawingRect = new RectF(xCoord, valuePosition, maxXCoord, bottomCoord);
                GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, barColor, m_barGradientColor, m_barGradient);
                return;
            }

            // manage value bar fill color 
            if (m_scale.LowAlarmEnable)
            {
                // At or above the low level the bottom part up to the low level is low-coloured,
                // and the rest starts from the low level.
                if (value >= m_scale.LowAlarmValue)
                {    // low alarm and value > low alarm
                drawingRect = new RectF(xCoord, lowAlarmPosition, maxXCoord, bottomCoord);
                    GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, lowColor, m_lowAlarmGradientColor, m_lowAlarmGradient);
                    // When the high alarm is off, values above and below HighAlarmValue both end
                    // in a normal-colour segment from the value down to the low level.
                    if (value > m_scale.HighAlarmValue)
                    { // low, high and value gt high

                        if (m_scale.HighAlarmEnable)
                        { // all defined case

                            // draw the point between low and high
                            // use gradient
                            drawingRect = new RectF(xCoord, highAlarmPosition, maxXCoord, lowAlarmPosition);
                            GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, barColor, m_barGradientColor, m_barGradient);

                            // draw the high segment
                            // use gradient..
                            drawingRect = new RectF(xCoord, valuePosition, maxXCoord, highAlarmPosition);
                            GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, highColor, m_highAlarmGradientColor, m_highAlarmGradient);
                        }
                        else
                        { // low and value but no high case
                        drawingRect = new RectF(xCoord, valuePosition, maxXCoord, lowAlarmPosition);
                            GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, barColor, m_barGradientColor, m_barGradient);
                        }
                    }
                    else
                    { // low, value lt high
                    drawingRect = new RectF(xCoord, valuePosition, maxXCoord, lowAlarmPosition);
                        GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, barColor, m_barGradientColor, m_barGradient);
                    }
                }
                else
                { // no high, low, value lt low
                    // Below the low level the whole bar is low-coloured, even with a high alarm
                    // enabled.
                    drawingRect = new RectF(xCoord, valuePosition, maxXCoord, bottomCoord);
                    GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, lowColor, m_lowAlarmGradientColor, m_lowAlarmGradient);
                }
            }
            else
            { // high only
            // With only the high alarm, the part above the high level is high-coloured and the
            // rest is normal.
            if (value > m_scale.HighAlarmValue)
                {
                    // draw the point
                    drawingRect = new RectF(xCoord, highAlarmPosition, maxXCoord, bottomCoord);
                    GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, barColor, m_barGradientColor, m_barGradient);

                    // draw the high segment
                    drawingRect = new RectF(xCoord, valuePosition, maxXCoord, highAlarmPosition);
                    GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, highColor, m_highAlarmGradientColor, m_highAlarmGradient);
                }
                else
                {	// no low, no high but high
                    // draw the point
                    drawingRect = new RectF(xCoord, valuePosition, maxXCoord, bottomCoord);
                    GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, barColor, m_barGradientColor, m_barGradient);
                }
            }

            // draw straight lines (alarms)
            // m_scale.LowAlarmValue and m_scale.HighAlarmValue are both in the interval [min max]
            // just check if the bar is under/over the alarm level
            // the case where both are triggered is treated as the low alarm case !! (alarm must be set accordingly)
            if (m_scale.LowAlarmEnable && lowAlarmPosition < bottomCoord)
            {
                // The level lines go on last so they sit on top of the fills; a line outside the
                // bar's span is skipped.
                GraphicsHelper.DrawLine(Canvas, xCoord, lowAlarmPosition, barRectF.Right - 2, lowAlarmPosition, lowColor, 1);
            }
            if (m_scale.HighAlarmEnable && highAlarmPosition > barRectF.Top)
            {
                GraphicsHelper.DrawLine(Canvas, xCoord, highAlarmPosition, barRectF.Right - 2, highAlarmPosition, highColor, 1);
            }
        }



        // main routine for drawing Horizontal control
        protected void DrawHorizontalBar(Canvas Canvas, RectF drawingRectF)
        {
            // Set on every draw because OnLayout may have switched orientation since the last one.
            m_scale.Placement = AxisPlacement.Top;

            // scaleRectF, the rect in which the scale is drawn
            m_scaleRectF = new RectF(drawingRectF);

            // make room for major tick labels: the string 
            // width must be adapted to the max length of the labels plust room for majortick
            float scaleHeight;
            Rect labelRect = m_scale.GetMaxLabelRect(Canvas);
            if (m_scale.LabelsVisible)
            {
                // Example: labels 12 high give an 18-high scale; with labels hidden it is 6 high,
                // enough for the ticks.
                scaleHeight = 1.5f * labelRect.Height(); // major labels are up, added 50% for safety
            }
            else
            {
                // Seven pixels come off each side below; the bar loses 5 here and 2 more in the
                // bar routine, so both end at the same x.
                scaleHeight = 0.5f * labelRect.Height();
            }
            m_scaleRectF.Bottom = m_scaleRectF.Top + scaleHeight; 
            m_scaleRectF = GraphicsHelper.InflateRect(m_scaleRectF, -7, 0);
            
            // barRectF, the rect in which the bar will be drawn
            m_barRectF = new RectF(drawingRectF);
            if (m_barWidth <= 0)
            {
                // Bar below the scale: its bottom works out to the drawing area's bottom, since
                // the scale height and the 2-pixel gap cancel out.
                m_barRectF.Top = m_scaleRectF.Bottom + 2;
                m_barRectF.Bottom = m_barRectF.Top + drawingRectF.Height() - m_scaleRectF.Height() - 2;
            }
            else
            {
                // With a fixed width the bar hugs the bottom edge and the scale is moved to end 2
                // pixels above it, leaving any extra room empty at the top.
                m_barRectF.Top = drawingRectF.Bottom - m_barWidth;
                m_barRectF.Bottom = m_barRectF.Top + m_barWidth;
                m_scaleRectF.OffsetTo(m_scaleRectF.Left, m_barRectF.Top - 2 - m_scaleRectF.Height());
            }
            // Five pixels off each side, matching the scale once the bar routine takes off two
            // more.
            m_barRectF = GraphicsHelper.InflateRect(m_barRectF, -5, 0);  

            // draw the scale if necessary
            if (m_repaint)
            {
                m_scale.Draw(Canvas, m_scaleRectF);
            }

            // draw the empty value background
            GraphicsHelper.GradientFillRectangle(Canvas, 
                m_barRectF, 
                m_barBackColor,
                m_barBackGradientColor,
                m_barBackgroundGradient);
            m_Border.Draw(Canvas, m_barRectF); // draws a 3dpanel as defined by the m_Border object

            // draws the horizontal bar
            if (m_QuickDrawMode)
            {
                DrawQuickBarH(Canvas, m_barRectF, m_value);
            }
            else
            {
                DrawBarH(Canvas, m_barRectF, m_value, m_scale.LowAlarmColor, m_scale.HighAlarmColor, m_barColor);
            }
        }


        // draws the horizontal bar plotter
        protected void DrawBarH(Canvas Canvas, RectF barRectF, double value, Graphics.Color lowColor, Graphics.Color highColor, Graphics.Color normalColor)
        {
            // Takes two more pixels off each side so the bar matches the scale's 7-pixel inset.
            barRectF = GraphicsHelper.InflateRect(barRectF, -2, 0);
            m_barPosition = CalculateBarPosition(value);
            float xLowAlarm = CalculateBarPosition(m_scale.LowAlarmValue).X;
            float xHighAlarm = CalculateBarPosition(m_scale.HighAlarmValue).X;

            // Stripes are vertical lines inset two pixels from top and bottom, moving right from
            // the bar's left edge.
            PointF vectorStart = new PointF(barRectF.Left, barRectF.Top + 2);
            PointF vectorEnd = new PointF(vectorStart.X, barRectF.Bottom - 2);

            // draw alarms (straight lines)
            // m_scale.LowAlarmValue and m_scale.HighAlarmValue are both in the interval [min max]
            // just check if the bar is under/over the alarm level
            // the case where both are triggered is treated as the low alarm case !! (alarm must be set accordingly)
            if (m_scale.LowAlarmEnable && xLowAlarm > vectorStart.X)
            {
                GraphicsHelper.DrawLine(Canvas, xLowAlarm, vectorStart.Y, xLowAlarm, vectorEnd.Y, lowColor, 1f);
            }
            if (m_scale.HighAlarmEnable && xHighAlarm < barRectF.Right)
            {
                GraphicsHelper.DrawLine(Canvas, xHighAlarm, vectorStart.Y, xHighAlarm, vectorEnd.Y, highColor, 1f);
            }

           // draw the bar
            // the bargradient will contain n segments of alarmcolor
            while (vectorStart.X <= m_barPosition.X)
            {
                // Same three-pixel pattern as the vertical bar, moving right: a coloured column, a
                // black column, then a skipped one. Columns at or left of the low level take the
                // low colour, at or right of the high level the high colour, with the low test
                // first.
                if (m_scale.LowAlarmEnable && vectorStart.X <= xLowAlarm)
                {
                    GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, lowColor, 1f);
                    vectorStart.X += 1;
                    vectorEnd.X += 1;
                    GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, Graphics.Color.Black, 1f);
                    // The skipped column shows the bar background between stripes.
                    vectorStart.X += 2;
                    vectorEnd.X += 2;
                }
                else if (m_scale.HighAlarmEnable && vectorStart.X >= xHighAlarm)
                {
                    GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, highColor, 1f);
                    vectorStart.X += 1;
                    vectorEnd.X += 1;
                    GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, Graphics.Color.Black, 1f);
                    vectorStart.X += 2;
                    vectorEnd.X += 2;
                }
                else
                {
                    GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, normalColor, 1f);
                    vectorStart.X += 1;
                    vectorEnd.X += 1;
                    GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, Graphics.Color.Black, 1f);
                    vectorStart.X += 2;
                    vectorEnd.X += 2;
                }
            }
        }



        // draws the horizontal bar plotter
        protected void DrawQuickBarH(Canvas Canvas, RectF barRectF, double value)
        {
            // Horizontal counterpart of DrawQuickBarV: up to three gradient rectangles from the
            // left edge to the value, split at the alarm levels. Example: scale 0 to 100 drawn
            // from x 10 to 210, low 20, high 80 and value 90 give low from 10 to 50, normal from
            // 50 to 170 and high from 170 to 190.
            barRectF = GraphicsHelper.InflateRect(barRectF, -2, 0);
            m_barPosition = CalculateBarPosition(value);
            float valuePosition = m_barPosition.X;

            float lowAlarmPosition = CalculateBarPosition(m_scale.LowAlarmValue).X;
            float highAlarmPosition = CalculateBarPosition(m_scale.HighAlarmValue).X;
            // The fills start at the left edge and are inset one pixel from top and bottom.
            float xCoord = barRectF.Left;
            float yCoord = barRectF.Top + 1;
            float bottomCoord = barRectF.Bottom - 1;

            // draw alarms (straight lines)
            Graphics.Color barColor = m_barColor;
            Graphics.Color lowColor = m_scale.LowAlarmColor;
            Graphics.Color highColor = m_scale.HighAlarmColor;

            RectF drawingRect;
            // manage drawing parameters
            // no alarms
            if (!m_scale.LowAlarmEnable && !m_scale.HighAlarmEnable)
            {
                // With no alarms one normal-colour rectangle spans from the left edge to the
                // value.
                drawingRect = new RectF(xCoord, yCoord, valuePosition, bottomCoord);
                GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, barColor, m_barGradientColor, m_barGradient);
                return;
            }

            // manage value bar fill color 
            if (m_scale.LowAlarmEnable)
            {
                if (value >= m_scale.LowAlarmValue)
                {    // low alarm and value > low alarm
                    // At or above the low level the part left of the low level is low-coloured and
                    // the rest starts there.
                    drawingRect = new RectF(xCoord, yCoord, lowAlarmPosition, bottomCoord);
                    GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, lowColor, m_lowAlarmGradientColor, m_lowAlarmGradient);
                    if (value > m_scale.HighAlarmValue)
                    { // low, high and value gt high
                        if (m_scale.HighAlarmEnable)
                        { // all defined case
                            // draw the point
                            drawingRect = new RectF(lowAlarmPosition, yCoord, highAlarmPosition, bottomCoord);
                            // Both alarms on and the value past the high level: normal between the
                            // levels, then high colour from the high level to the value.
                            GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, barColor, m_barGradientColor, m_barGradient);
                            drawingRect = new RectF(highAlarmPosition, yCoord, valuePosition, bottomCoord);
                            GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, highColor, m_highAlarmGradientColor, m_highAlarmGradient);
                        }
                        else
                        { // low and value but no high case
                            drawingRect = new RectF(lowAlarmPosition, yCoord, valuePosition, bottomCoord);
                            GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, barColor, m_barGradientColor, m_barGradient);
                        }
                    }
                    else
                    { // low, value lt high
                        drawingRect = new RectF(lowAlarmPosition, yCoord, valuePosition, bottomCoord);
                        GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, barColor, m_barGradientColor, m_barGradient);
                    }
                }
                else
                { // no high, low, value lt low
                    drawingRect = new RectF(xCoord, yCoord, valuePosition, bottomCoord);
                    GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, lowColor, m_lowAlarmGradientColor, m_lowAlarmGradient);
                }
            }
            else
            { // high only
                if (value > m_scale.HighAlarmValue)
                {
                    // draw the point
                    drawingRect = new RectF(xCoord, yCoord, highAlarmPosition, bottomCoord);
                    GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, barColor, m_barGradientColor, m_barGradient);
                    // draw the high segment		
                    drawingRect = new RectF(highAlarmPosition, yCoord, valuePosition, bottomCoord);
                    GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, highColor, m_highAlarmGradientColor, m_highAlarmGradient);
                }
                else
                {	// no low, no high but high
                    // draw the point
                    drawingRect = new RectF(xCoord, yCoord, valuePosition, bottomCoord);
                    GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, barColor, m_barGradientColor, m_barGradient);
                }
            }

            // draw straight lines (alarms)
            // m_scale.LowAlarmValue and m_scale.HighAlarmValue are both in the interval [min max]
            // just check if the bar is under/over the alarm level
            // the case where both are triggered is treated as the low alarm case !! (alarm must be set accordingly)
            if (m_scale.LowAlarmEnable && lowAlarmPosition > xCoord)
            {
                GraphicsHelper.DrawLine(Canvas, lowAlarmPosition, yCoord, lowAlarmPosition, barRectF.Bottom - 2, lowColor, 1f);
            }
            if (m_scale.HighAlarmEnable && highAlarmPosition < barRectF.Right)
            {
                GraphicsHelper.DrawLine(Canvas, highAlarmPosition, yCoord, highAlarmPosition, barRectF.Bottom - 2, highColor, 1f);
            }
        }

        /// <summary>
        /// Places the readout strip at the bottom of the client area, as tall as the measured text
        /// plus four pixels. With a visible bottom caption its top is set from the caption's top
        /// instead, four pixels plus its own height above it.
        /// </summary>
        protected RectF CalculateValueRectF(Canvas Canvas, RectF clientRectF, RectF captionRectF, string value)
        {
            Rect textRect = GraphicsHelper.GetStringRect(Canvas, value, m_displayValue.Typeface, m_displayValue.FontSize, m_displayValue.Color);
            // Four extra pixels keep the digits clear of the strip's edges.
            int valueHeight = textRect.Height() + 4;

            RectF valueRectangle = new RectF(
                clientRectF.Left, clientRectF.Bottom - valueHeight,
                clientRectF.Right, clientRectF.Bottom);

            // The caption's rectangle is only trusted when the caption is visible and has been
            // laid out.
            if (m_caption.Visible && !captionRectF.IsEmpty)
                if (m_caption.Placement == CaptionPlacement.Bottom)
                    valueRectangle.Top = captionRectF.Top - valueHeight - 4;

            return valueRectangle;
        }


        /// <summary>
        /// converts the m_value to a pixel value on the bar meter 
        /// </summary>
        protected PointF CalculateBarPosition(double barValue)
        {		
            // Scale bounds are decimals and are converted to double for the arithmetic.
            double min = (double)m_scale.MinValue;
            double max = (double)m_scale.MaxValue;
			double normedvalue;
			// Normalises the value to a fraction of the range. Example: range 0 to 100 and value
			// 25 give 0.25; values outside the range give fractions below 0 or above 1. An empty
			// range gives 0, the start of the scale.
			if (max - min != 0)
			{
				normedvalue = (barValue - min)/(max-min);
			}
			else
			{
				normedvalue = 0;
			}
			
            // Vertical rows grow downward, so the fraction is measured up from the scale's bottom.
            // Example: scale rows 10 to 210 and fraction 0.25 give 210 minus 50, row 160.
            if (m_orientation == Orientation.Vertical)
            {
                // vertical
                double valueY = m_scaleRectF.Bottom - normedvalue * (m_scaleRectF.Bottom - m_scaleRectF.Top);
                // The x is the bar's centre line; callers use only the y of this point.
                return new PointF((m_barRectF.Left + m_barRectF.Right) / 2, (float)valueY);	// must be 'PointF'
            }
            else
            {
                // horizontal
                double valueX = m_scaleRectF.Left + normedvalue * (m_scaleRectF.Right - m_scaleRectF.Left);
                // Horizontal positions run right from the scale's left edge, with the y at the
                // bar's centre line; callers use only the x.
                return new PointF((float)valueX, (m_barRectF.Top + m_barRectF.Bottom) / 2);	// must be 'PointF'
            }
        }
        #endregion





    }
}
