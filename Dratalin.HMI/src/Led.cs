/*
* File: Led.cs
 * 
 * Contains all the properties and functions for the LED
*/
using System;

using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Util;
using Android.Runtime;

using Graphics = Android.Graphics;

namespace Dratalin.HMI
{
    /// <summary>
    /// The class/control for MLedControl
    /// </summary>
    public class Led : SurfaceView, ISurfaceHolderCallback
    {
        #region Private Members
        private bool m_value;
        private Graphics.Color m_colorOn;
        private Graphics.Color m_colorOff;

        private Caption m_caption;
        private TextDisplay m_onText;
        private TextDisplay m_offText;

        private Typeface m_Typeface;
        private float m_FontSize;

        /// <summary>
        /// A one-shot timer that fires once, a second after the surface first appears.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer();

        private Graphics.Color m_BackColor = Graphics.Color.White;

        private Gradient m_BackgroundGradient;
        private Graphics.Color m_BackgroundGradientColor = Graphics.Color.White;

        //Border information
        private Border m_Border = new Border();

        protected Shape m_Shape = Shape.Rectangular;
        protected Graphics.RectF m_LedRectangle = null;

        /// <summary>
        /// Starts as true so Draw does nothing until the surface exists.
        /// </summary>
        private bool m_SurfaceDestroyed = true;

        /// <summary>
        /// When false, OnDraw skips the background, border and caption and repaints only the lamp
        /// in its cached rectangle.
        /// </summary>
        private bool m_repaint = true;
        
        private Graphics.RectF m_DrawingRectF;

        //To make sure if the Layout has been suspended or not
        private bool m_bLayoutSuspended = false;

        // lock to handle synchronization between rendering in still and active modes
        private readonly object drawLock = new object();
        // lock to handle synchronization between Surface and SurfaceView
        private readonly object syncLock = new object();

        #endregion

        #region Constructor / Destructor
        /// <summary>
        /// Guards against a re-entrant Draw while one is already running. It is a plain flag, so it
        /// does not serialise between threads.
        /// </summary>
        private bool m_Drawing = false;
        private ISurfaceHolder m_Surface_Holder;
        private Bitmap m_Bitmap;
        private Canvas m_Canvas;
        /// <summary>
        /// Constructor for the MLedControl class
        /// </summary>
        public Led(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            m_Surface_Holder = Holder;
            m_Surface_Holder.AddCallback(this);
            m_colorOff = Color.DarkRed;
            m_colorOn = Color.Red;

            m_caption = new Caption();
            m_caption.Placement = CaptionPlacement.Top;

            m_onText = new TextDisplay(false, "ON", Typeface.SansSerif, 14.0f, Color.Black);
            m_offText = new TextDisplay(false, "OFF", Typeface.SansSerif, 14.0f, Color.White);
        }

        /// <summary>
        /// This routine holds instructions after the surface is created. It starts a timer that will display the Dratalin message
        /// </summary>
        /// <param name="holder"></param>
        public void SurfaceCreated(ISurfaceHolder holder)
        {
            //Set the destroyed to false
            m_SurfaceDestroyed = false;

            // The surface may be created after layout, so the off-screen bitmap is copied again
            // once it can be shown.
            Draw();

            //Setup the timer
            timer.Interval = 1000;
            // The handler is added every time the surface is created, so after a recreate it is
            // attached more than once.
            timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Tick);
            timer.Start();
        }

        //Handle the timer event
        private void timer_Tick(object sender, System.EventArgs e)
        {
            // Stopping first makes the notice appear once per timer start.
            timer.Stop();
            // The timer fires on a worker thread, so the notice is sent to the UI thread, and the
            // context must be an Activity.
            Android.App.Activity context = (Android.App.Activity)base.Context;
            context.RunOnUiThread(() =>
            {
                Message.Show(Context, "Thank you for trying the Dratalin Software, LLC Instrumentation controls");
            });
        }
        #endregion
       
        private void Draw()
        {
            Canvas canvas = null;

            if (!m_Drawing && !m_SurfaceDestroyed)
            {
                try
                {
                    m_Drawing = true;

                    lock (drawLock)
                    {
                        // Everything is drawn into the off-screen bitmap first and then copied to
                        // the surface in one go.
                        OnDraw(m_Canvas);
                    }

                    // LockCanvas can return null while the surface is not ready, and in that case
                    // only the bitmap is updated.
                    canvas = m_Surface_Holder.LockCanvas();

                    lock (syncLock)
                    {
                        if (canvas != null)
                        {
                            canvas.DrawBitmap(m_Bitmap, this.PaddingLeft, this.PaddingTop, null);
                        }
                    }
                }
                finally
                {
                    if (canvas != null)
                    {
                        // Every canvas that was locked must be unlocked and posted, even when
                        // drawing failed, or the surface stays locked.
                        m_Surface_Holder.UnlockCanvasAndPost(canvas);
                    }
                    m_Drawing = false;
                }
            }
        }

        /// <summary>
        /// Handles when the surface has been destroyed
        /// </summary>
        /// <param name="holder"></param>
        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            //Set the M_Destroyed bool to true so the drawing thread knows about this change
            m_SurfaceDestroyed = true;
        }

        /// <summary>
        /// Handles when the surface is changed
        /// </summary>
        public void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int w, int h)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // The spec is used as both size and spec, so the view takes whatever size the parent
            // offers.
            int width = ResolveSize(widthMeasureSpec, widthMeasureSpec);
            int height = ResolveSize(heightMeasureSpec, heightMeasureSpec);
            this.SetMeasuredDimension(width, height);
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
            
            // The drawing area is the view size minus padding, starting at 0,0 inside the bitmap,
            // which Draw later copies at the padding offset.
            m_DrawingRectF = new RectF(0, 0,  Right - PaddingRight - Left - PaddingLeft, Bottom - PaddingBottom - Top - PaddingTop);
            // A new bitmap is made on every layout and the old one's pixels are freed. CreateBitmap
            // fails for a zero or negative width or height after padding, so such an area gets a
            // 1x1 bitmap.
            if (m_Bitmap != null)
                m_Bitmap.Recycle();
            m_Bitmap = Bitmap.CreateBitmap(Math.Max(1, (int)m_DrawingRectF.Width()), Math.Max(1, (int)m_DrawingRectF.Height()), Bitmap.Config.Argb8888);
            m_Canvas = new Canvas();
            m_Canvas.SetBitmap(m_Bitmap);

            Draw();
        }

        #region Draw functions

        /// <summary>
        /// Draws all the contents of the LED
        /// </summary>
        /// <param name="canvas"></param>
        protected override void OnDraw(Canvas canvas)
        {
            // While layout is suspended, property changes draw nothing until ResumeLayout.
            if (m_bLayoutSuspended == true)
                return;

            try
            {
                //If the LED rectangle is null,
                //try to draw it
                if (m_LedRectangle == null)
                {
                    //Flag for subsequent calls of this to skip the client fill
                    m_repaint = true;
                }
                if (m_repaint)
                {
                    GraphicsHelper.GradientFillRectangle(canvas, m_DrawingRectF, BackColor, m_BackgroundGradientColor, m_BackgroundGradient);
                }
                //Draw the border
                Graphics.RectF clientRectF = new Graphics.RectF(m_DrawingRectF);
                if (m_Border.Style != BorderStyle.None && m_repaint)
                {
                    clientRectF = m_Border.Draw(canvas, m_DrawingRectF);
                }

                // Leaves an 8-pixel margin on every side inside the border.
                clientRectF = GraphicsHelper.InflateRect(clientRectF, -8, -8);
                //Draw the caption
                if (m_repaint)
                {
                    // The lamp rectangle is worked out only on a full repaint and then reused by
                    // value-only redraws.
                    m_LedRectangle = clientRectF;
                    if (m_caption.Visible == true)
                    {
                        m_caption.Rectangle = CalculateCaptionRectF(canvas, clientRectF);
                        m_caption.Draw(canvas, m_caption.Rectangle);
                        float yoffset = m_caption.Rectangle.Height();

                        if (m_caption.Placement == CaptionPlacement.Top)
                            m_LedRectangle.Top += yoffset;
                        else
                            m_LedRectangle.Bottom = m_LedRectangle.Bottom - (yoffset + 4);
                    }
                    // The longer side is cut to match the shorter one, keeping the lamp square at
                    // its top-left corner.
                    if (m_LedRectangle.Width() > m_LedRectangle.Height())
                    {
                        m_LedRectangle.Right = m_LedRectangle.Left + m_LedRectangle.Height();
                    }
                    else if (m_LedRectangle.Height() > m_LedRectangle.Width())
                    {
                        m_LedRectangle.Bottom = m_LedRectangle.Top + m_LedRectangle.Width();
                    }

                    // This removes 10% of the width on each side, so a 50-pixel square shrinks to
                    // 40.
                    m_LedRectangle = GraphicsHelper.InflateRect(m_LedRectangle, -0.1f * m_LedRectangle.Width(), -0.1f * m_LedRectangle.Width());

                    //Try to set the X position to be in the center of the client rectangle
                    float leftdist = m_LedRectangle.Left - m_DrawingRectF.Left;
                    float rightdist = m_DrawingRectF.Right - m_LedRectangle.Right;
                    if (leftdist != rightdist)
                    {
                        // The lamp is centred horizontally in the whole drawing area, not in the
                        // client area left after the caption.
                        m_LedRectangle.Offset((rightdist - leftdist) / 2, 0F);
                    }
                }
                clientRectF = new Graphics.RectF(m_LedRectangle);

                //Draw the LED itself. If it is on, draw with m_colorOn otherwise m_colorOff
                if (m_Shape == Shape.Circular)
                {
                    GraphicsHelper.DrawEllipse(canvas, clientRectF, m_Border.Color, 1.0f);
                    // The shadow fill is shifted one pixel to the right and then moved back before
                    // the lamp color goes over it.
                    clientRectF.Offset(1, 0);
                    GraphicsHelper.FillEllipse(canvas, clientRectF, this.m_Border.ShadowColor);

                    Graphics.Color lampColor;
                    if (m_value == true)
                        lampColor = m_colorOn;
                    else
                        lampColor = m_colorOff;

                    clientRectF.Offset(-1, 0);
                    clientRectF = GraphicsHelper.InflateRect(clientRectF, -2, -2);
                    GraphicsHelper.FillEllipse(canvas, clientRectF, lampColor);
                }
                else
                {
                    //Border outside rectangle
                    GraphicsHelper.DrawLine(canvas, clientRectF.Left, clientRectF.Top, clientRectF.Right - 1, clientRectF.Top, m_Border.Color, 1);
                    GraphicsHelper.DrawLine(canvas, clientRectF.Left, clientRectF.Top, clientRectF.Left, clientRectF.Bottom - 1, m_Border.Color, 1);
                    GraphicsHelper.DrawLine(canvas, clientRectF.Right - 1, clientRectF.Top + 1, clientRectF.Right - 1, clientRectF.Bottom - 1, m_Border.ShadowColor, 1);
                    GraphicsHelper.DrawLine(canvas, clientRectF.Left + 1, clientRectF.Bottom - 1, clientRectF.Right - 1, clientRectF.Bottom - 1, m_Border.ShadowColor, 1);

                    clientRectF = GraphicsHelper.InflateRect(clientRectF, -2, -2);
                    Graphics.Color lampColor;
                    if (m_value == true)
                        lampColor = this.m_colorOn;
                    else
                        lampColor = this.m_colorOff;
                    GraphicsHelper.FillRectangle(canvas, clientRectF, lampColor);
                }

                //Draw the text
                DrawText(canvas, clientRectF);
            }
            catch
            {
                // On any failure the whole area is cleared to the back color instead of leaving a
                // partial drawing.
                GraphicsHelper.FillRectangle(canvas, m_DrawingRectF, this.m_BackColor);
            }
            // The flag is reset after every draw, so only the draw right after a Value change is
            // partial.
            m_repaint = true;
        }

        #region PropertyChanged functions
        public Graphics.Color BackColor
        {
            get { return m_BackColor; }
            // Every property setter redraws straight away, and while the surface is not alive that
            // call does nothing.
            set { m_BackColor = value; Draw(); }
        }
        public BorderStyle BorderStyle
        {
            get { return m_Border.Style; }
            set { m_Border.Style = value; Draw(); }
        }
        public Graphics.Color BorderColor
        {
            get { return m_Border.Color; }
            set { m_Border.Color = value; Draw(); }
        }
        public Graphics.Color BorderShadowColor
        {
            get { return m_Border.ShadowColor; }
            set { m_Border.ShadowColor = value; Draw(); }
        }
        public short BorderSize
        {
            get { return m_Border.Size; }
            set { m_Border.Size = value; Draw(); }
        }
        /// <summary>
        /// Returns the font object of the LED
        /// </summary>
        public Typeface Typeface
        {
            get { return m_Typeface; }
            set { m_Typeface = value; Draw(); }
        }

        /// <summary>
        /// Returns the fontsize of the LED
        /// </summary>
        public float FontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; Draw(); }
        }
        public Typeface CaptionTypeface
        {
            get { return m_caption.Typeface; }
            set { m_caption.Typeface = value; Draw(); }
        }
        public float CaptionFontSize
        {
            get { return m_caption.FontSize; }
            set { m_caption.FontSize = value; Draw(); }
        }
        public CaptionPlacement CaptionPlacement
        {
            get { return m_caption.Placement; }
            set { m_caption.Placement = value; Draw(); }
        }
        public string CaptionText
        {
            get { return m_caption.Text; }
            set { m_caption.Text = value; Draw(); }
        }
        public bool CaptionVisible
        {
            get { return m_caption.Visible; }
            set { m_caption.Visible = value; Draw(); }
        }
        public Shape Shape
        {
            get { return m_Shape; }
            set { m_Shape = value; Draw(); }
        }

        /// <summary>
        /// Get or sets the LED value
        /// </summary>
        public bool Value
        {
            get { return m_value; }
            // Only the lamp and its text change, so the background and caption are left as they
            // were; a draw skipped here leaves the next one full.
            set { m_value = value; m_repaint = false; Draw(); m_repaint = true; }
        }

        /// <summary>
        /// Get or sets the LEDs color when on
        /// </summary>
        public Graphics.Color OnColor
        {
            get { return m_colorOn; }
            set { m_colorOn = value; Draw(); }
        }

        /// <summary>
        /// Get or sets the LEDs color when off
        /// </summary>
        public Graphics.Color OffColor
        {
            get { return m_colorOff; }
            set { m_colorOff = value; Draw(); }
        }
        public TextDisplay OnText
        {
            get { return m_onText; }
            set { m_onText = value; Draw(); }
        }
        public TextDisplay OffText
        {
            get { return m_offText; }
            set { m_offText = value; Draw(); }
        }
        #endregion

        #endregion

        #region Draw helper functions
        /// <summary>
        /// Suspends the layout of the LED
        /// </summary>
        public void SuspendLayout()
        {
            m_bLayoutSuspended = true;
        }

        /// <summary>
        /// Resumes the layout of the LED
        /// </summary>
        public void ResumeLayout()
        {
            m_bLayoutSuspended = false;
            Draw();
        }

        /// <summary>
        /// Calculates the rectangle of the label
        /// </summary>
        /// <param name="Canvas"></param>
        /// <param name="clientRectF"></param>
        /// <returns>A representation of a captions rectangle</returns>
        protected Graphics.RectF CalculateCaptionRectF(Canvas Canvas, Graphics.RectF clientRectF)
        {
            Graphics.Rect textRect = GraphicsHelper.GetStringRect(Canvas, m_caption.Text, m_caption.Typeface, m_caption.FontSize, m_caption.Color);
            // Adds 4 pixels to the text height as padding for the caption band.
            int captionheight = textRect.Height() + 4;

            Graphics.RectF captionRectF = new Graphics.RectF(clientRectF.Left, clientRectF.Top, clientRectF.Left + clientRectF.Width(), clientRectF.Top + captionheight);
            if (m_caption.Placement == CaptionPlacement.Top)
            {
                captionRectF.Offset(0, 1);
            }
            else
            {
                // A bottom caption sits against the bottom of the client area and is raised by 1
                // pixel, while a top caption is lowered by 1 pixel.
                captionRectF.OffsetTo(captionRectF.Left, clientRectF.Bottom - captionheight);
                captionRectF.Offset(0, -1);
            }

            return (captionRectF);
        }

        /// <summary>
        /// Draws the text in the center of the rectangle
        /// </summary>
        /// <param name="Canvas"></param>
        /// <param name="textRectangle"></param>
        protected void DrawText(Canvas Canvas, Graphics.RectF textRectangle)
        {
            if (m_value == true)
            {
                if (m_onText.Visible == true)
                {
                    //Adjust the height of clientRectF according to the text
                    float textHeight = GraphicsHelper.GetStringRect(Canvas, m_onText.Text, m_onText.Typeface, m_onText.FontSize, m_onText.Color).Height();
                    // The rectangle keeps its centre and takes on the text height, so the label is
                    // centred on the lamp.
                    textRectangle = GraphicsHelper.InflateRect(textRectangle, 0, textHeight - textRectangle.Height());

                    m_onText.Draw(Canvas, textRectangle);
                }
            }
            else
            {
                if (m_offText.Visible == true)
                {
                    //Adjust the height of clientRectF according to the text
                    float textHeight = GraphicsHelper.GetStringRect(Canvas, m_offText.Text, m_offText.Typeface, m_offText.FontSize, m_offText.Color).Height();
                    textRectangle = GraphicsHelper.InflateRect(textRectangle, 0, textHeight - textRectangle.Height());
                    m_offText.Draw(Canvas, textRectangle);
                }
            }
        }
        #endregion
    }
}
