/*
 * Draws a rotary meter into an off-screen bitmap and copies that bitmap onto the view's surface.
 * Draw is the single entry point: it renders through OnDraw into the bitmap canvas, then blits the
 * result at the padding offset, and it does nothing before SurfaceCreated or after
 * SurfaceDestroyed. OnLayout must run first, because it builds the bitmap and its canvas and picks
 * the orientation from the aspect ratio. On a full pass OnDraw lays out the caption, the numeric
 * readout and the dial; the m_repaint flag lets a Value change refill only the readout before the
 * dial is drawn again. Every property setter stores its value and calls Draw.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using System.Threading;
using System.Timers;

namespace Dratalin.HMI
{
    public class RotaryMeter : SurfaceView, Android.Views.ISurfaceHolderCallback 
    {
        /// <summary>
        /// Started in SurfaceCreated and stopped in its own handler, so after each start it fires
        /// once.
        /// </summary>
        System.Timers.Timer timer = new System.Timers.Timer();

        #region local variables
        /// <summary>
        /// OnLayout sets this from the drawing area's aspect ratio, which replaces any value given
        /// through the Orientation property.
        /// </summary>
        Orientation m_orientation;

        Pointer m_pointer = new Pointer();
        RotaryScale m_scale = new RotaryScale();

        Caption m_caption = new Caption();
        /// <summary>
        /// Numeric readout. Full passes set its Rectangle, and partial passes reuse it.
        /// </summary>
        ReadOnlyDisplay m_displayValue = new ReadOnlyDisplay();
        Border m_Border = new Border();

        /// <summary>
        /// Area handed to DrawMeter. It is rebuilt on each full pass and reused unchanged when only
        /// the readout is refreshed.
        /// </summary>
        RectF m_meterRectangle = new RectF();
        
        double m_value;
        
        Color m_ForeColor = Color.Black;
        Color m_BackColor = Color.White;
        Color m_BackgroundGradientColor = Color.White;

        Typeface m_Typeface ;
        float m_FontSize;
        
        Gradient m_BackgroundGradient;

        /// <summary>
        /// Drawing area in bitmap coordinates, with its origin at 0,0 and sized to the view minus
        /// its padding. Draw offsets the blit by the left and top padding.
        /// </summary>
        RectF m_DrawingRectF;

       
        /// <summary>
        /// While this is set, OnDraw returns at once, but Draw still copies the bitmap, so the last
        /// rendered image stays on screen.
        /// </summary>
        bool m_bLayoutSuspended = false;

        // flag for repainting
        bool m_repaint = true;

        // flag that a draw is in progress
        bool m_Drawing;

        // flag that the surface has been destroyed
        bool m_SurfaceDestroyed = true;

        ISurfaceHolder m_Surface_Holder;
        /// <summary>
        /// Off-screen buffer rebuilt in OnLayout. m_Canvas draws into it and is the canvas that
        /// Draw passes to OnDraw.
        /// </summary>
        Bitmap m_Bitmap;
        Canvas m_Canvas;

        /// <summary>
        /// drawLock guards rendering into the bitmap, and syncLock guards copying it to the
        /// surface.
        /// </summary>
        readonly object drawLock = new object();
        readonly object syncLock = new object();
        #endregion

        #region constructors
        /// <summary>
        /// Registers this view for its own surface callbacks, so SurfaceCreated and
        /// SurfaceDestroyed can turn drawing on and off.
        /// </summary>
        public RotaryMeter(Context context, IAttributeSet attrs) : base (context, attrs)
        {
            m_Surface_Holder = Holder;
            m_Surface_Holder.AddCallback(this);
        }

        /// <summary>
        /// Turns drawing on and renders once, then starts the one-second timer.
        /// </summary>
        public void SurfaceCreated(ISurfaceHolder holder)
        {
            m_SurfaceDestroyed = false;
            Draw();

            timer.Interval = 1000;
            timer.Elapsed += new ElapsedEventHandler(timer_Tick);
            timer.Start();

        }

        /// <summary>
        /// Elapsed is raised off the UI thread, so the message is posted through RunOnUiThread. The
        /// view's context must be an Activity or the cast throws. Stopping the timer first keeps it
        /// from firing again.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
           
            timer.Stop();
            Activity act = (Activity)base.Context; 
            act.RunOnUiThread(() =>
                {
                    Message.Show(base.Context, "Thank you for trying the Dratalin Software, LLC Instrumentation controls");
                   

                });
            

           
        }



        /// <summary>
        /// Skips the call when a draw is already under way or no surface exists. It renders into
        /// the off-screen canvas first and then locks the surface canvas. LockCanvas may return
        /// null, and then nothing is copied or posted. The finally block posts any locked canvas
        /// and clears m_Drawing even if a step throws, so a failed draw does not block later ones.
        /// </summary>
        void Draw()
        {
            Canvas canvas = null;
            if (!m_Drawing && !m_SurfaceDestroyed)
            {
                try
                {
                    m_Drawing = true;
                    lock (drawLock)
                    {
                        OnDraw(m_Canvas);
                    }

                    canvas = m_Surface_Holder.LockCanvas();
                    lock (syncLock)
                    {
                        if (canvas != null)
                            canvas.DrawBitmap(m_Bitmap, PaddingLeft, PaddingTop, null);
                    }
                }
                finally
                {
                    if (canvas != null)
                        m_Surface_Holder.UnlockCanvasAndPost(canvas);

                    m_Drawing = false;
                }
            }
        }

        /// <summary>
        /// Later Draw calls do nothing until SurfaceCreated runs again.
        /// </summary>
        public void SurfaceDestroyed (ISurfaceHolder holder)
        {
            m_SurfaceDestroyed = true;
        }

        /// <summary>
        /// Nothing happens here, because the bitmap is sized in OnLayout.
        /// </summary>
        public void SurfaceChanged(ISurfaceHolder holder, Format format, int w, int h)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int width = ResolveSize(widthMeasureSpec, widthMeasureSpec);
            int height = ResolveSize(heightMeasureSpec, heightMeasureSpec);

            SetMeasuredDimension(width, height);
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
            // The area is the view's size less its padding. For example, a 300x200 view with 10
            // padding on each side gives a 280x180 area.
            m_DrawingRectF = new RectF(0, 0, Right - PaddingRight - Left - PaddingLeft, Bottom - PaddingBottom - Top - PaddingTop);

            // create a bitmap for the off-screen drawing (double-buffering); it starts blank, so
            // the next draw is a full pass. The old bitmap is freed, and a zero-size area gets a
            // 1x1 bitmap, as CreateBitmap fails for it.
            if (m_Bitmap != null)
                m_Bitmap.Recycle();
            m_Bitmap = Bitmap.CreateBitmap(Math.Max(1, (int)m_DrawingRectF.Width()), Math.Max(1, (int)m_DrawingRectF.Height()), Bitmap.Config.Argb8888);
            m_Canvas = new Canvas();
            m_Canvas.SetBitmap(m_Bitmap);
            m_repaint = true;

            // An area taller than it is wide is vertical, and a square or wider one is horizontal,
            // so 280x180 is horizontal.
            if (m_DrawingRectF.Height() > m_DrawingRectF.Width())
                m_orientation = Orientation.Vertical;
            else
                m_orientation = Orientation.Horizontal;

            // Renders into the new bitmap. This does nothing if the surface has not been created
            // yet.
            Draw();
        }
        #endregion



        #region drawing
        /// <summary>
        /// Draw calls this with the bitmap canvas. A full pass fills the background and draws the
        /// border, caption, readout and dial, recomputing their rectangles. A partial pass refills
        /// only the readout rectangle from the last full pass and draws the readout and dial over
        /// the old image.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            if (m_bLayoutSuspended)
                return;

            try
            {
                if (m_repaint) //redraw background
                    GraphicsHelper.GradientFillRectangle(canvas, m_DrawingRectF, BackColor, 
                        m_BackgroundGradientColor, m_BackgroundGradient) ;
                else if (m_displayValue.Visible && !m_displayValue.Rectangle.IsEmpty)
                {// if the value has changed... only need to clear the display
                    canvas.Save();
                    // The readout rectangle narrows the clip, so the full-area
                    // gradient fills only the readout. The previous clip is restored afterwards.
                    canvas.ClipRect(m_displayValue.Rectangle);
                    GraphicsHelper.GradientFillRectangle(canvas, m_DrawingRectF, BackColor, 
                        m_BackgroundGradientColor, m_BackgroundGradient);
                    canvas.Restore();
                }


                // On a partial pass the border is not drawn and clientRectF stays the full area,
                // but below this point it is used only inside the full-pass blocks.
                RectF clientRectF = m_DrawingRectF;
                if (m_Border.Style != BorderStyle.None)
                    if (m_repaint) //redraw background
                        clientRectF = m_Border.Draw(canvas, m_DrawingRectF);
                clientRectF = GraphicsHelper.InflateRect(clientRectF, -8, -8);
 

                if (m_repaint)
                {
                    m_meterRectangle = clientRectF;

                    if (m_caption.Visible) //draw only if visible
                    {
                        // The caption rectangle is stored so CalculateValueRectF can place the
                        // readout above a bottom caption.
                        m_caption.Rectangle = CalculateCaptionRectF(canvas, clientRectF);
                        m_caption.Draw(canvas, m_caption.Rectangle);
                        float captionHeight = m_caption.Rectangle.Height();

                        // A bottom caption also takes the 4-unit gap above it.
                        if (m_caption.Placement == CaptionPlacement.Top)
                            m_meterRectangle.Top += captionHeight;
                        else
                            m_meterRectangle.Bottom -= captionHeight + 4;
                    }
                }

                // get display values for calculating height
                string sDisplayValue = GetDisplayValue(Value);

                
                if (m_repaint)
                {//recalculate rectangle for display
                    if (m_displayValue.Visible)
                    {
                        // Receives m_meterRectangle, already shortened by a bottom caption, so the
                        // readout lands above the caption. A worked example is at
                        // CalculateValueRectF.
                        m_displayValue.Rectangle = CalculateValueRectF(canvas, m_meterRectangle,
                            m_caption.Rectangle, sDisplayValue);

                        m_meterRectangle.Bottom -= m_displayValue.Rectangle.Height();
                        m_displayValue.Rectangle.Offset(0, 2);
                    }

                    // The dial area is taken from clientRectF again, inflated by -6,-6 when
                    // vertical or by -12,-6 when horizontal.
                    if (m_orientation == Orientation.Vertical)
                        m_meterRectangle = GraphicsHelper.InflateRect(clientRectF, -6, -6);
                    else
                        m_meterRectangle = GraphicsHelper.InflateRect(clientRectF, -12, -6);
                }   

                // The readout is drawn on both full and partial passes.
                if (m_displayValue.Visible && !m_displayValue.Rectangle.IsEmpty)
                    m_displayValue.Draw(canvas, m_displayValue.Rectangle, sDisplayValue);

                // The dial is drawn on every pass, over whatever the readout refill left.
                DrawMeter(canvas, m_meterRectangle);
            }
            catch
            {
                // Any failure in layout or drawing leaves a plain BackColor fill instead of a
                // partly drawn meter.
                GraphicsHelper.FillRectangle(canvas, m_DrawingRectF, BackColor);
            }

            // Restores the default, so the next pass is full unless the Value setter clears the
            // flag again.
            m_repaint = true;
        }

        /// <summary>
        /// The caption band is as wide as the client area and as tall as the text plus 4. For
        /// example, text 20 high gives a 24-unit band. At the top the band moves down 1; at the
        /// bottom its top goes to the client bottom minus 24 and then up 1, so with a bottom of 300
        /// it spans 275 to 299.
        /// </summary>
        protected RectF CalculateCaptionRectF(Canvas Canvas, RectF clientRectF)
        {
            Rect captionRect = GraphicsHelper.GetStringRect(Canvas, m_caption.Text,
                m_caption.Typeface, m_caption.FontSize, m_caption.Color);

            int oneUnitHeight = captionRect.Height() + 4;
            RectF captionRectF = new RectF(
                    clientRectF.Left, clientRectF.Top,
                    clientRectF.Left + clientRectF.Width(),
                    clientRectF.Top + oneUnitHeight
                );

            if (m_caption.Placement == CaptionPlacement.Top)
                captionRectF.Offset(0, 1);
            else
            {
                captionRectF.OffsetTo(captionRectF.Left, clientRectF.Bottom - oneUnitHeight);
                captionRectF.Offset(0, -1);
            }

            return captionRectF;
        }

        /// <summary>
        /// Builds a composite format from the readout's Precision. With Precision 2 the format is
        /// {0:f2}, and 3.14159 gives 3.14. The current culture is used for formatting.
        /// </summary>
        protected string GetDisplayValue(double value)
        {
            string valueFormat = string.Format("0:f{0}", m_displayValue.Precision);
            string format = "{" + valueFormat + "}";

            return string.Format(format, value);
        }

        /// <summary>
        /// The readout band is the text height plus 4, placed at the bottom of clientRectF. With a
        /// visible bottom caption, its top is lifted to the caption top less the band height and 4
        /// more, while its bottom stays put. For example, with client bottom B, a caption band of
        /// 24 and a readout band of 18, the caption top is B-25 and the meter bottom is B-28. The
        /// readout then spans B-47 to B-28, and OnDraw shifts it down 2.
        /// </summary>
        protected RectF CalculateValueRectF(Canvas Canvas, RectF clientRectF, 
            RectF captionRectF, string value)
        {
            Rect valueRect = GraphicsHelper.GetStringRect(Canvas, value,
                m_displayValue.Typeface, m_displayValue.FontSize, m_displayValue.Color);

            int oneUnitHeight = valueRect.Height() + 4;
            RectF valueRectF = new RectF(
                    clientRectF.Left, clientRectF.Bottom - oneUnitHeight,
                    clientRectF.Right, clientRectF.Bottom
                );

            if (m_caption.Visible && !captionRectF.IsEmpty && 
                    m_caption.Placement == CaptionPlacement.Bottom)
                valueRectF.Top = captionRectF.Top - oneUnitHeight - 4;

            return valueRectF;
        }

        /// <summary>
        /// Inflates the area by -10,-10 and hands it to the scale, with Value, the border colours
        /// and the pointer. Any orientation other than Horizontal counts as vertical.
        /// </summary>
        protected void DrawMeter(Canvas Canvas, RectF rectangle)
        {
            rectangle = GraphicsHelper.InflateRect(rectangle, -10, -10);
            bool bVertical = false;

            if (m_orientation != Orientation.Horizontal)
                bVertical = true;

            m_scale.Draw(Canvas, rectangle, bVertical, Value, m_Border.Color, m_Border.ShadowColor, m_pointer);
        }
       
        #endregion

        #region Properties
        public double Value
        {
            get { return m_value; }
            set 
            {
                m_value = value;
                if (m_displayValue.Visible)
                {
                    // Only the readout area is cleared and redrawn on the next pass; the dial is
                    // drawn on top without a background refill. If the readout is hidden, the
                    // whole control is repainted. A draw that did not render leaves the next a
                    // full repaint.
                    m_repaint = false;
                }
                Draw();
                m_repaint = true;
            }
        }

        /// <summary>
        /// Color of the background gradient fill ending
        /// </summary>
        public Android.Graphics.Color BackgroundGradientColor
        {
            get { return m_BackgroundGradientColor; }
            set
            {
                m_BackgroundGradientColor = value;
                Draw();
            }
        }

        /// <summary>
        /// Background gradient fill
        /// </summary>
        public Gradient BackgroundGradient
        {
            get { return m_BackgroundGradient; }
            set
            {
                m_BackgroundGradient = value;
                Draw();
            }
        }

        
        /// <summary>
        /// The value lasts only until the next OnLayout, which sets the orientation from the aspect
        /// ratio again.
        /// </summary>
        public Orientation Orientation
        {
            get { return m_orientation; }
            set 
            { 
                m_orientation = value;
                Draw();
            }
        }

        /// <summary>
        /// DrawMeter passes this object to the scale on every pass.
        /// </summary>
        public Pointer Pointer
        {
            get { return m_pointer; }
            set
            {
                m_pointer = value;
                Draw();
            }
        }

        public RotaryScale RotaryScale
        {
            get { return m_scale; }
            set
            {
                m_scale = value;
                Draw();
            }
        }

        
        public Color ForeColor
        {
            get { return m_ForeColor; }
            set
            {
                m_ForeColor = value;
                Draw();
            }
        }

        
        public Color BackColor
        {
            get { return m_BackColor; }
            set
            {
                m_BackColor = value;
                Draw();
            }
        }

        public Typeface Typeface
        {
            get { return m_Typeface; }
            set
            {
                m_Typeface = value;
                Draw();
            }
        }

        public float FontSize
        {
            get { return m_FontSize; }
            set
            {
                m_FontSize = value;
                Draw();
            }
        }

        /// <summary>
        /// Replacing the caption or readout object also drops the rectangle that OnDraw stored on
        /// the old object, and the next full pass computes a new one.
        /// </summary>
        public Caption Caption
        {
            get { return m_caption; }
            set
            {
                m_caption = value;
                Draw();
            }
        }

        public ReadOnlyDisplay DisplayValue
        {
            get { return m_displayValue; }
            set
            {
                m_displayValue = value;
                Draw();
            }
        }

        /// <summary>
        /// The border settings live on m_Border. A full pass draws the border and lays out inside
        /// the rectangle it returns, while BorderStyle.None skips both.
        /// </summary>
        public BorderStyle BorderStyle
        {
            get { return m_Border.Style; }
            set
            {
                m_Border.Style = value;
                Draw();
            }
        }

        
        /// <summary>
        /// Border color of the control
        /// </summary>
        public Color BorderColor
        {
            get { return m_Border.Color; }
            set
            {
                m_Border.Color = value;
                Draw();
            }
        }

        /// <summary>
        /// Color for the shadow edge of the border
        /// </summary>
        public Color BorderShadowColor
        {
            get { return m_Border.ShadowColor; }
            set
            {
                m_Border.ShadowColor = value;
                Draw();
            }
        }

        /// <summary>
        /// Used for setting the width/height of the border
        /// </summary>
        public short BorderSize
        {
            get { return m_Border.Size; }
            set
            {
                m_Border.Size = value;
                Draw();
            }
        }

        #endregion

        #region methods
        /// <summary>
        /// Suspend the layout of the control while upadting multiple properties.
        /// Call ResumeLayout to redraw the control.
        /// </summary>
        public void SuspendLayout()
        {
            // Setters called meanwhile still call Draw, which copies the unchanged bitmap again.
            m_bLayoutSuspended = true;
        }

        /// <summary>
        /// Resume the layout of the control.  Redraws the control.
        /// </summary>
        public void ResumeLayout()
        {
            // Clearing the flag before Draw lets this call render a full pass.
            m_bLayoutSuspended = false;
            Draw();
        }
        #endregion
    }
}
