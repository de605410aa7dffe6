/*
 * Draws a vertical thermometer gauge on an Android SurfaceView: a scale, a bar column with a round
 * bulb near its foot, an optional caption and a numeric readout. Every change goes through Draw,
 * which has OnDraw render the picture into an offscreen bitmap sized in OnLayout, then locks the
 * surface and copies the bitmap onto it. Nothing reaches the screen between SurfaceDestroyed and
 * the next SurfaceCreated. The Value setter converts and clamps its input, then asks for a partial
 * repaint that redraws only the bar and the readout inside the layout saved by the last full
 * repaint. DrawVerticalBar lays out the scale and bar rectangles that CalculateBarPosition then
 * uses to turn values into heights.
 */
using System;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Graphics;
using Android.Util;


namespace Dratalin.HMI
{
    public class Thermometer : SurfaceView, ISurfaceHolderCallback
    {
        /// <summary>
        /// m_value is the clamped number the bar is drawn from, and m_internalValue is the one
        /// formatted into the readout. The Value setter assigns both together, and both start at
        /// the scale minimum.
        /// </summary>
        protected double m_value;
        protected double m_internalValue;


        /// <summary>
        /// Started in SurfaceCreated. Its handler stops it on the first tick, so each start shows
        /// the message once.
        /// </summary>
        private Timer timer = new Timer();


        protected Caption m_caption;
        protected ReadOnlyDisplay m_displayValue;

        /// <summary>
        /// Holds the range, tick counts, label settings and alarm levels and colors; many public
        /// properties below read and write straight through to it.
        /// </summary>
        protected AlarmedLinearScale m_scale;

        /// <summary>
        /// Bar-and-scale area worked out on the last full repaint. Partial repaints from the Value
        /// setter reuse it instead of laying out again.
        /// </summary>
        private RectF m_drawRectF;
        /// <summary>
        /// m_scaleRectF and m_barRectF are set by DrawVerticalBar on every pass and read by
        /// CalculateBarPosition, so heights are measured against the layout of the current pass.
        /// </summary>
        private RectF m_scaleRectF;
        private RectF m_barRectF;

        /// <summary>
        /// Bar top computed by the last DrawBarV or DrawQuickBarV call.
        /// </summary>
        private PointF m_barPosition;
        private Color m_barColor = Color.Aqua;  // (Default color)
        private Color m_barGradientColor = Color.DarkTurquoise;
        private Color m_barBackColor = Color.Silver;
        private Color m_barBackGradientColor = Color.White;
        private Color m_lowAlarmGradientColor = Color.Green;
        private Color m_highAlarmGradientColor = Color.DarkRed;
        /// <summary>
        /// Zero or less lets the bulb take all the width left beside the scale; a positive value
        /// makes the bulb twice this wide.
        /// </summary>
        private int m_barWidth;
        private Gradient m_barGradient;
        private Gradient m_barBackgroundGradient;
        private Gradient m_lowAlarmGradient;
        private Gradient m_highAlarmGradient;


        private Border m_Border = new Border();


        private Color m_ForeColor = Color.Black;
        private Color m_BackColor = Color.White;

        /// <summary>
        /// True fills the bar with gradient bands through DrawQuickBarV; false draws it as thin
        /// stripes through DrawBarV.
        /// </summary>
        private bool m_QuickDrawMode;

        private Typeface m_Typeface;
        private float m_FontSize;

        private Color m_BackgroundGradientColor = Color.White;
        private Gradient m_BackgroundGradient;

        /// <summary>
        /// The padded area with its origin at 0,0, matching the offscreen bitmap; rebuilt in
        /// OnLayout.
        /// </summary>
        private RectF m_DrawingRectF;

        /// <summary>
        /// True asks OnDraw for a full repaint, false for the bar and readout only. OnDraw sets it
        /// back to true when it ends.
        /// </summary>
        private bool m_repaint = true;

        /// <summary>
        /// While set, OnDraw returns at once, so Draw copies the bitmap as last rendered.
        /// </summary>
        private bool m_bLayoutSuspended;


        /// <summary>
        /// Set for the length of Draw, so a call that arrives while one is running returns without
        /// drawing.
        /// </summary>
        private bool m_Drawing;
        private ISurfaceHolder m_Surface_Holder;
        /// <summary>
        /// Starts true so Draw does nothing until SurfaceCreated has run.
        /// </summary>
        private bool m_SurfaceDestroyed = true;


        /// <summary>
        /// Offscreen buffer and the canvas bound to it. OnLayout recreates both, OnDraw paints into
        /// them and Draw copies the result onto the surface.
        /// </summary>
        private Bitmap m_Bitmap;
        private Canvas m_Canvas;


        /// <summary>
        /// drawLock is held while OnDraw renders into the bitmap, syncLock while the bitmap is
        /// copied onto the surface canvas.
        /// </summary>
        private readonly object drawLock = new object();
        private readonly object syncLock = new object();


        /// <summary>
        /// Registers this view for its own surface callbacks, then sets the scale defaults. The
        /// starting value is read back from the scale minimum, so it follows whatever minimum the
        /// scale has by default.
        /// </summary>
        public Thermometer(Context context, IAttributeSet attrs) : base (context, attrs)
        {
            m_Surface_Holder = this.Holder;
            m_Surface_Holder.AddCallback(this);


            m_caption = new Caption();
            m_displayValue = new ReadOnlyDisplay();
            m_displayValue.Visible = true;
            m_scale = new AlarmedLinearScale(AxisPlacement.Left);
            m_scale.MajorTickCount = 9;
            m_scale.MinorTickCount = 4;
            m_scale.LabelsVisible = true;
            m_scale.LowAlarmColor = Color.Lime;
            m_scale.HighAlarmColor = Color.Red;
            m_scale.MaxValue = 100.0m;
            m_scale.LowAlarmValue = 30.0;
            m_scale.HighAlarmValue = 70;
            m_value = m_internalValue = (double)m_scale.MinValue;
        }


        /// <summary>
        /// Clearing the flag first lets the Draw right after it reach the surface. The timer then
        /// fires once, a second later.
        /// </summary>
        public void SurfaceCreated(ISurfaceHolder holder)
        {
            m_SurfaceDestroyed = false;
            Draw();


            timer.Interval = 1000;
            timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Tick);
            timer.Start();
        }


        /// <summary>
        /// System.Timers raises Elapsed on a pool thread, so the message is posted to the UI thread
        /// through the hosting Activity. The view's Context must be an Activity, or the cast
        /// throws.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();


            Activity activity = (Activity)Context;
            activity.RunOnUiThread(() =>
            {
                Message.Show(this.Context, "Thank you for trying the Dratalin Software, LLC Instrumentation controls");
            });
        }


        /// <summary>
        /// Does nothing while the surface is gone or another draw is running. Rendering happens
        /// off-screen first, so the surface canvas is locked only for the copy. The bitmap covers
        /// only the padded area, which is why it is placed at the padding offset. The finally block
        /// posts the canvas and clears m_Drawing even when painting throws.
        /// </summary>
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
                        this.OnDraw(m_Canvas);
                    }

                    // LockCanvas can return null when the surface is not usable, hence the null
                    // checks here and in finally.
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
        /// After this, Draw returns without rendering until SurfaceCreated runs again; property
        /// values set meanwhile are still stored.
        /// </summary>
        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            m_SurfaceDestroyed = true;
        }


        public void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int w, int h) { }


        /// <summary>
        /// Passes each measure spec to ResolveSize as both the wanted size and the constraint and
        /// reports the results as the view's size.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {

            int width = View.ResolveSize(widthMeasureSpec, widthMeasureSpec);
            int height = View.ResolveSize(heightMeasureSpec, heightMeasureSpec);

            SetMeasuredDimension(width, height);
        }


        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);


            // Width and height are the view's size less padding. For example, a view 300 wide with
            // padding 10 on each side gives a 280-wide area.
            m_DrawingRectF = new RectF(0, 0, Right - PaddingRight - Left - PaddingLeft, Bottom - PaddingBottom - Top - PaddingTop);


            // A new bitmap is allocated on every layout pass so its size matches the padded view;
            // the old one is freed, and a zero-size area gets 1x1, as CreateBitmap fails for it.
            if (m_Bitmap != null)
                m_Bitmap.Recycle();
            m_Bitmap = Bitmap.CreateBitmap(Math.Max(1, (int)m_DrawingRectF.Width()), Math.Max(1, (int)m_DrawingRectF.Height()), Bitmap.Config.Argb8888);
            m_Canvas = new Canvas();
            m_Canvas.SetBitmap(m_Bitmap);
            // The new bitmap is blank, so its first draw is a full repaint, even when a Value set
            // before the surface existed left a value-only repaint pending.
            m_repaint = true;

            
            // Renders into the new bitmap at once so the surface shows the new layout.
            Draw();
        }


        /// <summary>
        /// Paints into the canvas it is given, which Draw passes as the offscreen one. A full
        /// repaint fills the background, draws the border and caption, lays out the readout and the
        /// bar area and saves that area in m_drawRectF. A partial repaint clears only the readout
        /// rectangle and reuses the saved layout, because DrawVerticalBar refills the column's own
        /// background. Any exception ends in a plain BackColor fill.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            if (m_bLayoutSuspended)
                return;

            try
            {
                if (m_repaint)
                    GraphicsHelper.GradientFillRectangle(canvas, m_DrawingRectF, BackColor, m_BackgroundGradientColor, m_BackgroundGradient);
                else if (m_displayValue.Visible && !m_displayValue.Rectangle.IsEmpty)
                {
                    // Clipping to the readout rectangle wipes only the old number, leaving the
                    // border, caption and scale from the last full repaint.
                    canvas.Save();
                    canvas.ClipRect(m_displayValue.Rectangle);
                    GraphicsHelper.GradientFillRectangle(canvas, m_DrawingRectF, BackColor, m_BackgroundGradientColor, m_BackgroundGradient);
                    canvas.Restore();
                }


                RectF clientRectF = m_DrawingRectF;

                // Border.Draw returns the area inside the border. On partial repaints this client
                // area is computed but only full repaints use it for layout.
                if (m_Border.Style != BorderStyle.None && m_repaint)
                    clientRectF = m_Border.Draw(canvas, m_DrawingRectF);

                clientRectF = GraphicsHelper.InflateRect(clientRectF, -8, -8);


                // The caption takes a strip at the top or bottom of the client area; bottom
                // placement also leaves 4 pixels between the strip and what is above it.
                if (m_repaint && m_caption.Visible)
                {
                    m_caption.Rectangle = this.CalculateCaptionRectF(canvas, clientRectF);

                    if (m_repaint)
                        m_caption.Draw(canvas, m_caption.Rectangle);

                    float captionHeight = m_caption.Rectangle.Height();

                    if (m_caption.Placement == CaptionPlacement.Top)
                        clientRectF.Top = (clientRectF.Top + captionHeight);
                    else
                        clientRectF.Bottom = (clientRectF.Bottom - (captionHeight + 4));
                }


                // Formatted with DisplayValuePrecision decimals by GetDisplayValue.
                string displayValue = this.GetDisplayValue(m_internalValue);


                if (m_repaint)
                {
                    if (m_displayValue.Visible)
                    {
                        // The readout sits along the bottom of what is left, or above a bottom
                        // caption, and the client area loses its height. Offset moves the stored
                        // RectF in place, 2 pixels down.
                        m_displayValue.Rectangle = this.CalculateValueRectF(canvas, clientRectF, m_caption.Rectangle, displayValue);
                        clientRectF.Bottom = (clientRectF.Bottom - m_displayValue.Rectangle.Height());
                        m_displayValue.Rectangle.Offset(0, 2);
                    }

                    // Saving the result lets partial repaints draw the bar in exactly the same
                    // place.
                    clientRectF = GraphicsHelper.InflateRect(clientRectF, -6, -12);

                    m_drawRectF = clientRectF;
                }

            
                // Runs on both kinds of repaint; the scale inside it is drawn only on full
                // repaints.
                DrawVerticalBar(canvas, m_drawRectF);


                // The readout is drawn last, over the cleared area, and only once a full repaint
                // has given it a non-empty rectangle.
                if (m_displayValue.Visible && !m_displayValue.Rectangle.IsEmpty)
                    m_displayValue.Draw(canvas, m_displayValue.Rectangle, displayValue);
            }
            catch
            {
                // A failure anywhere above leaves the whole area filled with BackColor instead of
                // a half-drawn gauge.
                GraphicsHelper.FillRectangle(canvas, m_DrawingRectF, BackColor);
            }


            // Full repaint is the default for the next call, whatever the caller set.
            m_repaint = true;
        }


        /// <summary>
        /// The getter returns the clamped double, boxed. The setter takes anything
        /// Convert.ChangeType can turn into a double, or a one-dimensional array whose elements are
        /// averaged. With range 0 to 100, "150" becomes 100, and { 10, 20, "x", 40 } averages the
        /// first two to 15. Null returns with no redraw; a value that will not convert, or an array
        /// of another rank, keeps the old value but still redraws.
        /// </summary>
        public object Value
        {
            get { return this.m_value; }
            set
            {
                if (value == null)
                    return;

                Type type = value.GetType();

                if (type.IsArray)
                {
                    Array values = value as Array;

                    int rank = values.Rank;

                    if (rank == 1)
                    {
                        int length = values.Length;
                        double sum = 0;

                        for (int i = 0; i < length; i++)
                        {
                            try
                            {
                                // On the first element that cannot be converted, the average is
                                // taken over the elements before it.
                                sum += (double)Convert.ChangeType(values.GetValue(i), TypeCode.Double);
                            }
                            catch
                            {
                                length = i;
                                break;
                            }
                        }

                        // Array averages are clamped to MinValue and MaxValue like single values.
                        // With no element to average, the value is unchanged.
                        if (length > 0)
                            this.m_value = Math.Min(Math.Max(sum / length, (double)m_scale.MinValue), (double)m_scale.MaxValue);
                    }
                }
                else
                {
                    try
                    {
                        // ChangeType throws before the assignment, so a failed conversion leaves
                        // m_value unchanged. Strings are parsed with the current culture.
                        this.m_value = (double)Convert.ChangeType(value, TypeCode.Double);

                        if (m_value < (double)m_scale.MinValue)
                            m_value = (double)m_scale.MinValue;

                        if (m_value > (double)m_scale.MaxValue)
                            m_value = (double)m_scale.MaxValue;
                    }
                    catch { }
                }


                // Both the readout text and the bar follow the new value.
                this.m_internalValue = this.m_value;
                // Requests the cheap partial repaint that only refreshes the bar and readout, for
                // this Draw only: one that does not render (no surface yet, layout suspended)
                // leaves the next a full repaint.
                this.m_repaint = false;

                Draw();
                this.m_repaint = true;
            }
        }


        /// <summary>
        /// Each public setter from here on stores its value and calls Draw for a full repaint.
        /// While no surface exists the value is only stored and appears at the next Draw.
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


        public Color BorderColor
        {
            get { return m_Border.Color; }
            set
            {
                m_Border.Color = value;
                Draw();
            }
        }


        public Color BorderShadowColor
        {
            get { return m_Border.ShadowColor; }
            set
            {
                m_Border.ShadowColor = value;
                Draw();
            }
        }


        public short BorderSize
        {
            get { return m_Border.Size; }
            set
            {
                m_Border.Size = value;
                Draw();
            }
        }


        public Color ForeColor
        {
            get { return m_ForeColor; }
            set
            {
                this.m_ForeColor = value;
                Draw();
            }
        }


        public Color BackColor
        {
            get { return m_BackColor; }
            set
            {
                this.m_BackColor = value;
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


        public Color CaptionColor
        {
            get { return m_caption.Color; }
            set
            {
                m_caption.Color = value;
                Draw();
            }
        }


        public Typeface CaptionTypeface
        {
            get { return m_caption.Typeface; }
            set
            {
                m_caption.Typeface = value;
                Draw();
            }
        }


        public float CaptionFontSize
        {
            get { return m_caption.FontSize; }
            set
            {
                m_caption.FontSize = value;
                Draw();
            }
        }


        public CaptionPlacement CaptionPlacement
        {
            get { return m_caption.Placement; }
            set
            {
                m_caption.Placement = value;
                Draw();
            }
        }


        public string CaptionText
        {
            get { return m_caption.Text; }
            set
            {
                m_caption.Text = value;
                Draw();
            }
        }


        public bool CaptionVisible
        {
            get { return m_caption.Visible; }
            set
            {
                m_caption.Visible = value;
                Draw();
            }
        }


        public Color DisplayValueColor
        {
            get { return m_displayValue.Color; }
            set
            {
                m_displayValue.Color = value;
                Draw();
            }
        }


        public Typeface DisplayValueTypeface
        {
            get { return m_displayValue.Typeface; }
            set
            {
                m_displayValue.Typeface = value;
                Draw();
            }
        }


        public float DisplayValueFontSize
        {
            get { return m_displayValue.FontSize; }
            set
            {
                m_displayValue.FontSize = value;
                Draw();
            }
        }


        /// <summary>
        /// Number of decimals in the readout, used as N in the fN format built by GetDisplayValue.
        /// </summary>
        public int DisplayValuePrecision
        {
            get { return m_displayValue.Precision; }
            set
            {
                m_displayValue.Precision = value;
                Draw();
            }
        }


        public bool DisplayValueVisible
        {
            get { return m_displayValue.Visible; }
            set
            {
                m_displayValue.Visible = value;
                Draw();
            }
        }


        /// <summary>
        /// Changing the range redraws the bar and scale but does not clamp the current value again,
        /// so CalculateBarPosition can place a value outside the new range beyond the ends of the
        /// scale.
        /// </summary>
        public decimal MaxValue
        {
            get { return m_scale.MaxValue; }
            set
            {
                m_scale.MaxValue = value;
                Draw();
            }
        }


        public decimal MinValue
        {
            get { return m_scale.MinValue; }
            set
            {
                m_scale.MinValue = value;
                Draw();
            }
        }


        public bool QuickDrawMode
        {
            get { return m_QuickDrawMode; }
            set
            {
                m_QuickDrawMode = value;
                Draw();
            }
        }


        public Typeface LabelTypeface
        {
            get { return m_scale.LabelTypeface; }
            set
            {
                m_scale.LabelTypeface = value;
                Draw();
            }
        }


        public float LabelFontSize
        {
            get { return m_scale.LabelFontSize; }
            set
            {
                m_scale.LabelFontSize = value;
                Draw();
            }
        }


        public int LabelPrecision
        {
            get { return m_scale.LabelPrecision; }
            set
            {
                m_scale.LabelPrecision = value;
                Draw();
            }
        }


        public Color TickLabelColor
        {
            get { return m_scale.TickLabelColor; }
            set
            {
                m_scale.TickLabelColor = value;
                Draw();
            }
        }


        public int MajorTickCount
        {
            get { return m_scale.MajorTickCount; }
            set
            {
                m_scale.MajorTickCount = value;
                Draw();
            }
        }


        public int MinorTickCount
        {
            get { return m_scale.MinorTickCount; }
            set
            {
                m_scale.MinorTickCount = value;
                Draw();
            }
        }


        public Color MajorTickColor
        {
            get { return m_scale.MajorTickColor; }
            set
            {
                m_scale.MajorTickColor = value;
                Draw();
            }
        }


        public Color MinorTickColor
        {
            get { return m_scale.MinorTickColor; }
            set
            {
                m_scale.MinorTickColor = value;
                Draw();
            }
        }


        public Color BackgroundGradientColor
        {
            get { return m_BackgroundGradientColor; }
            set
            {
                m_BackgroundGradientColor = value;
                Draw();
            }
        }


        public Gradient BackgroundGradient
        {
            get { return m_BackgroundGradient; }
            set
            {
                m_BackgroundGradient = value;
                Draw();
            }
        }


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


        public Color BarColor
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


        public Color BarGradientColor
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


        public Color BarBackColor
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


        public Color BarBackGradientColor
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
        /// Besides banding the bar, this decides with MinValue whether the bulb takes the low alarm
        /// color.
        /// </summary>
        public bool LowAlarmEnable
        {
            get
            {
                return this.m_scale.LowAlarmEnable;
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
                return this.m_scale.HighAlarmEnable;
            }
            set
            {
                m_scale.HighAlarmEnable = value;
                Draw();
            }
        }


        /// <summary>
        /// Alarm levels are in scale units and are turned into heights by CalculateBarPosition,
        /// just like the value.
        /// </summary>
        public double LowAlarmValue
        {
            get
            {
                return this.m_scale.LowAlarmValue;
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
                return this.m_scale.HighAlarmValue;
            }
            set
            {
                m_scale.HighAlarmValue = value;
                Draw();
            }
        }


        public Color LowAlarmColor
        {
            get
            {
                return this.m_scale.LowAlarmColor;
            }
            set
            {
                m_scale.LowAlarmColor = value;
                Draw();
            }
        }


        public Color LowAlarmGradientColor
        {
            get
            {
                return this.m_lowAlarmGradientColor;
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
                return this.m_lowAlarmGradient;
            }
            set
            {
                m_lowAlarmGradient = value;
                Draw();
            }
        }


        public Color HighAlarmColor
        {
            get
            {
                return this.m_scale.HighAlarmColor;
            }
            set
            {
                m_scale.HighAlarmColor = value;
                Draw();
            }
        }


        public Color HighAlarmGradientColor
        {
            get
            {
                return this.m_highAlarmGradientColor;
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
                return this.m_highAlarmGradient;
            }
            set
            {
                m_highAlarmGradient = value;
                Draw();
            }
        }


        /// <summary>
        /// Replaces the scale object itself; unlike the public properties, setting it does not
        /// redraw.
        /// </summary>
        internal AlarmedLinearScale LinearScale
        {
            get { return this.m_scale; }
            set { this.m_scale = value; }
        }


        /// <summary>
        /// Between SuspendLayout and ResumeLayout, setters still call Draw but OnDraw skips
        /// painting, so many properties can change with a single repaint at ResumeLayout.
        /// </summary>
        public void SuspendLayout()
        {
            m_bLayoutSuspended = true;
        }
        public void ResumeLayout()
        {
            m_bLayoutSuspended = false;

            Draw();
        }


        /// <summary>
        /// The strip spans the client width and is the text height plus 4. For a client area from
        /// 10 to 200 and text 16 high, the strip is 20 high: 11 to 31 at the top, or 179 to 199 at
        /// the bottom, one pixel in from the edge.
        /// </summary>
        protected RectF CalculateCaptionRectF(Canvas Canvas, RectF clientRectF)
        {
            Rect captionRect = GraphicsHelper.GetStringRect(Canvas, m_caption.Text, m_caption.Typeface, m_caption.FontSize, m_caption.Color);

            int captionHeight = captionRect.Height() + 4;

            RectF captionRectF = new RectF(clientRectF.Left, clientRectF.Top, clientRectF.Left + clientRectF.Width(), clientRectF.Top + captionHeight);

            if (m_caption.Placement == CaptionPlacement.Top)
            {
                captionRectF.Offset(0, 1);
            }
            else
            {
                captionRectF.OffsetTo(captionRectF.Left, clientRectF.Bottom - captionHeight);
                captionRectF.Offset(0, -1);
            }

            return captionRectF;
        }


        /// <summary>
        /// Builds the composite format "{0:fN}" from the precision; precision 2 turns 42.5 into
        /// "42.50". String.Format uses the current culture, so the decimal separator may be a
        /// comma.
        /// </summary>
        protected string GetDisplayValue(double value)
        {
            String format = String.Format("0:f{0}", m_displayValue.Precision);
            String strFormat = "{" + format + "}";
            String strValue = String.Format(strFormat, value);

            return strValue;
        }


        /// <summary>
        /// Lays out the scale on the left and the bar just to its right, then draws the bulb and
        /// the bar contents. barWidth, the bulb's width, is twice a positive BarWidth, and
        /// otherwise whatever width is left after the scale and 4 pixels of spacing.
        /// </summary>
        protected void DrawVerticalBar(Canvas Canvas, RectF drawingRectF)
        {
            // Left placement is forced on every pass, whatever was set on the scale.
            m_scale.Placement = AxisPlacement.Left;


            m_scaleRectF = new RectF(drawingRectF);
            float scaleWidth;
            // Measured even when labels are hidden, because its height also sets the tick
            // allowance below.
            Rect textRect = m_scale.GetMaxLabelRect(Canvas);

            if (m_scale.LabelsVisible)
                scaleWidth = 1.1f * textRect.Width();
            else
                scaleWidth = 2;

            // Calculate the actual client oriented rectangle in which we draw
            // Adjust the rect to allow for the size of the largest label
            m_scaleRectF.Right = m_scaleRectF.Left + scaleWidth + (.5f * textRect.Height()); // label width + tick width
            m_scaleRectF = GraphicsHelper.InflateRect(m_scaleRectF, 0, -14);

            // For example, BarWidth 10 gives a 20-pixel bulb; BarWidth 0 with a 100-wide area and
            // a 30-wide scale gives 100 - 30 - 4 = 66.
            float barWidth = m_barWidth > 0 ? 2 * m_barWidth : drawingRectF.Width() - m_scaleRectF.Width() - 4;

            // Shifts the scale right so the bulb ends at the right edge (by a quarter of the bar
            // width when that fills the space) and lifts its bottom by three quarters of the bar
            // width. This keeps the scale's zero level with the top of the bulb.
            m_scaleRectF.Offset(drawingRectF.Width() - m_scaleRectF.Width() - 4 - 3 * barWidth / 4, 0);
            m_scaleRectF.Bottom = m_scaleRectF.Bottom - (3 * barWidth / 4);

            // On partial repaints the scale pixels from the last full repaint stay in the bitmap.
            if (m_repaint)
                m_scale.Draw(Canvas, m_scaleRectF);



            // Draw the bar...
            m_barRectF = new RectF(drawingRectF);

            // The column starts 2 pixels right of the scale, loses 10 in height and is pulled up
            // by three quarters of the bulb width to leave room for the bulb below.
            m_barRectF.Left = m_scaleRectF.Right + 2;
            m_barRectF.Right = m_barRectF.Left + barWidth;
            m_barRectF = GraphicsHelper.InflateRect(m_barRectF, 0, -10);
            m_barRectF.Bottom = (m_barRectF.Bottom - (3 * barWidth / 4));
            // InflateRect takes a quarter of barWidth off each side, so the column is half as
            // wide as the bulb. The OffsetTo then moves it next to the scale.
            m_barRectF = GraphicsHelper.InflateRect(m_barRectF, -barWidth / 2, 0);
            m_barRectF.OffsetTo(m_scaleRectF.Right + 2, m_barRectF.Top);


            // Refilling the column background on every pass is what wipes the old bar on partial
            // repaints. The top and left edges use the border color, the bottom and right edges
            // the shadow color.
            GraphicsHelper.GradientFillRectangle(Canvas, m_barRectF, m_barBackColor, m_barBackGradientColor, m_barBackgroundGradient);
            GraphicsHelper.DrawLine(Canvas, m_barRectF.Left, m_barRectF.Top, m_barRectF.Right, m_barRectF.Top, m_Border.Color, 1.0f);
            GraphicsHelper.DrawLine(Canvas, m_barRectF.Left, m_barRectF.Top, m_barRectF.Left, m_barRectF.Bottom, m_Border.Color, 1.0f);
            GraphicsHelper.DrawLine(Canvas, m_barRectF.Left, m_barRectF.Bottom, m_barRectF.Right, m_barRectF.Bottom, m_Border.ShadowColor, 1.0f);
            GraphicsHelper.DrawLine(Canvas, m_barRectF.Right, m_barRectF.Top, m_barRectF.Right, m_barRectF.Bottom, m_Border.ShadowColor, 1.0f);


            // Draw the ball on the backdrop...
            RectF ballRectF = new RectF(drawingRectF.Right - 2 - barWidth, (m_barRectF.Bottom - (m_barRectF.Width() / 4)) + 2, drawingRectF.Right - 2, barWidth + (m_barRectF.Bottom - (m_barRectF.Width() / 4)) + 2);
            // The bulb is a barWidth square 2 pixels in from the right edge, its top a quarter of
            // the column width above the column bottom, plus 2. It takes the low alarm color only
            // when the low alarm is on and the scale minimum lies below the low alarm level;
            // otherwise BarColor.
            if (m_scale.LowAlarmEnable == true && (double)m_scale.MinValue < m_scale.LowAlarmValue)
                GraphicsHelper.FillEllipse(Canvas, ballRectF, m_scale.LowAlarmColor);
            else
                GraphicsHelper.FillEllipse(Canvas, ballRectF, m_barColor);

            GraphicsHelper.DrawEllipse(Canvas, ballRectF, m_Border.Color, 1.0f);


            if (m_QuickDrawMode)
                this.DrawQuickBarV(Canvas, m_barRectF, m_value);
            else
                this.DrawBarV(Canvas, m_barRectF, m_value, m_scale.LowAlarmColor, m_scale.HighAlarmColor, m_barColor);
        }


        /// <summary>
        /// Draws the bar upward in 3-pixel steps: one colored line, one black line above it, then
        /// one pixel left open. Starting at y 199 with the bar top at 190, colored lines fall at
        /// 199, 196, 193 and 190, black at 198, 195, 192 and 189, and the loop stops at 187. Colors
        /// come from the alarm levels as heights, without gradients.
        /// </summary>
        protected void DrawBarV(Canvas Canvas, RectF barRectF, double value, Color lowColor, Color highColor, Color normalColor)
        {
            barRectF = GraphicsHelper.InflateRect(barRectF, 0, -2);

            // Calculate the position of the needle...
            m_barPosition = this.CalculateBarPosition(value);

            // Calculate the low alarm needle position...
            float yLowAlarm = this.CalculateBarPosition(m_scale.LowAlarmValue).Y;

            // Calculate the high alarm needle position...
            float yHighAlarm = this.CalculateBarPosition(m_scale.HighAlarmValue).Y;


            // Lines are inset 2 pixels on each side and begin one pixel above the column bottom.
            PointF vectorStart = new PointF(barRectF.Left + 2, barRectF.Bottom - 1);
            PointF vectorEnd = new PointF(barRectF.Right - 2, barRectF.Bottom - 1);

            // Draw the current value...
            while (vectorStart.Y >= this.m_barPosition.Y)
            {
                // Y grows downward, so Y at or beyond yLowAlarm is at or below the low alarm line.
                // The low band is tested first and wins where the two bands overlap.
                if ((m_scale.LowAlarmEnable && vectorStart.Y >= yLowAlarm))
                {
                    GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, lowColor, 1.0f);
                    vectorStart.Y -= 1;
                    vectorEnd.Y -= 1;
                    GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, Color.Black, 1.0f);
                    vectorStart.Y -= 2;
                    vectorEnd.Y -= 2;
                }
                else if (m_scale.HighAlarmEnable && vectorStart.Y <= yHighAlarm)
                {
                    GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, highColor, 1.0f);
                    vectorStart.Y -= 1;
                    vectorEnd.Y -= 1;
                    GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, Color.Black, 1.0f);
                    vectorStart.Y -= 2;
                    vectorEnd.Y -= 2;
                }
                else
                {
                    GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, normalColor, 1.0f);
                    vectorStart.Y -= 1;
                    vectorEnd.Y -= 1;
                    GraphicsHelper.DrawLine(Canvas, vectorStart.X, vectorStart.Y, vectorEnd.X, vectorEnd.Y, Color.Black, 1.0f);
                    vectorStart.Y -= 2;
                    vectorEnd.Y -= 2;
                }
            }
        }


        /// <summary>
        /// Fills the bar as solid gradient bands. With range 0 to 100, alarms at 30 and 70 both on
        /// and value 85, the low color fills up to 30, the normal color 30 to 70 and the high color
        /// 70 to 85. With the low alarm on and value 20, the whole column up to 20 takes the low
        /// color. An enabled alarm then gets a marker line when it lies inside the column.
        /// </summary>
        protected void DrawQuickBarV(Canvas Canvas, RectF barRectF, double value)
        {
            barRectF = GraphicsHelper.InflateRect(barRectF, 0, -2);

            // Calculate the position of the needle...
            m_barPosition = this.CalculateBarPosition(value);

            // Calculate the low alarm needle position...
            float yLowAlarm = this.CalculateBarPosition(m_scale.LowAlarmValue).Y;

            // Calculate the high alarm needle position...
            float yHighAlarm = this.CalculateBarPosition(m_scale.HighAlarmValue).Y;

            // Calculate the gauge drawing area...
            float left = barRectF.Left + 1;
            // Bands are inset one pixel on each side of the column.
            float right = barRectF.Right - 1;
            float bottom = barRectF.Bottom;

            Color normalColor = m_barColor;
            Color lowColor = m_scale.LowAlarmColor;
            Color highColor = m_scale.HighAlarmColor;

            RectF drawingRect;

            // Plot the data...
            if (!m_scale.LowAlarmEnable && !m_scale.HighAlarmEnable)
            {
                // Display just the value...
                drawingRect = new RectF(left, m_barPosition.Y, right, bottom);

                // No alarm is enabled, so the column is a single band in the bar colors.
                GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, normalColor, m_barGradientColor, m_barGradient);
            }
            else
            {
                if (m_scale.LowAlarmEnable)
                {
                    // Below the low alarm the whole column takes the low color; from the level up,
                    // the low band stops at the alarm line and the rest is banded above it.
                    if (value >= m_scale.LowAlarmValue)
                    {
                        // Display the low alarm...
                        drawingRect = new RectF(left, yLowAlarm, right, bottom);

                        GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, lowColor, m_lowAlarmGradientColor, m_lowAlarmGradient);

                        // Above the high level the top band takes the high colors only if that
                        // alarm is on; otherwise the normal band runs all the way to the value.
                        if (value > m_scale.HighAlarmValue)
                        {
                            if (m_scale.HighAlarmEnable)
                            {
                                drawingRect = new RectF(left, yHighAlarm, right, yLowAlarm);

                                GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, normalColor, m_barGradientColor, m_barGradient);

                                drawingRect = new RectF(left, m_barPosition.Y, right, yHighAlarm);

                                GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, highColor, m_highAlarmGradientColor, m_highAlarmGradient);
                            }
                            else
                            {
                                drawingRect = new RectF(left, m_barPosition.Y, right, yLowAlarm);

                                GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, normalColor, m_barGradientColor, m_barGradient);
                            }
                        }
                        else
                        {
                            drawingRect = new RectF(left, m_barPosition.Y, right, yLowAlarm);

                            GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, normalColor, m_barGradientColor, m_barGradient);
                        }
                    }
                    else
                    {
                        drawingRect = new RectF(left, m_barPosition.Y, right, bottom);

                        GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, lowColor, m_lowAlarmGradientColor, m_lowAlarmGradient);
                    }
                }
                else
                {
                    // Only the high alarm is on: normal colors up to its line and the high colors
                    // above it, when the value passes it.
                    if (value > m_scale.HighAlarmValue)
                    {
                        // Display the high alarm...
                        drawingRect = new RectF(left, yHighAlarm, right, bottom);

                        GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, normalColor, m_barGradientColor, m_barGradient);

                        drawingRect = new RectF(left, m_barPosition.Y, right, yHighAlarm);

                        GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, highColor, m_highAlarmGradientColor, m_highAlarmGradient);
                    }
                    else
                    {
                        // Display the normal...
                        drawingRect = new RectF(left, m_barPosition.Y, right, bottom);

                        GraphicsHelper.GradientFillRectangle(Canvas, drawingRect, normalColor, m_barGradientColor, m_barGradient);
                    }
                }
            }


            // Draw the low alarm setting...
            if (m_scale.LowAlarmEnable && yLowAlarm < bottom)
                GraphicsHelper.DrawLine(Canvas, left, yLowAlarm, barRectF.Right - 2, yLowAlarm, lowColor, 1.0f);


            // Draw the high alarm setting...
            if (m_scale.HighAlarmEnable && yHighAlarm > barRectF.Top)
                GraphicsHelper.DrawLine(Canvas, left, yHighAlarm, barRectF.Right - 2, yHighAlarm, highColor, 1.0f);
        }


        /// <summary>
        /// The readout strip spans the client width at its bottom and is the text height plus 4.
        /// With a visible bottom caption, its top is moved up to 4 pixels plus that height above
        /// the caption's top while its bottom stays put.
        /// </summary>
        protected RectF CalculateValueRectF(Canvas Canvas, RectF clientRectF, RectF captionRectF, String value)
        {
            Rect textRect = GraphicsHelper.GetStringRect(Canvas, value, m_displayValue.Typeface, m_displayValue.FontSize, m_displayValue.Color);

            int valueHeight = textRect.Height() + 4;

            RectF valueRectF = new RectF(clientRectF.Left, clientRectF.Bottom - valueHeight, clientRectF.Right, clientRectF.Bottom);

            if (m_caption.Visible && !captionRectF.IsEmpty && m_caption.Placement == CaptionPlacement.Bottom)
                valueRectF.Top = captionRectF.Top - valueHeight - 4;

            return valueRectF;
        }


        /// <summary>
        /// Maps a value linearly onto the scale rectangle, minimum at its bottom and maximum at its
        /// top; X is the centre of the bar column. With range 0 to 100 and a scale from 20 to 220,
        /// 25 gives 0.25 and y = 220 - 0.25 × 200 = 170. Values outside the range land beyond the
        /// scale ends.
        /// </summary>
        protected PointF CalculateBarPosition(double barValue)
        {
            double minValue = (double)m_scale.MinValue;
            double maxValue = (double)m_scale.MaxValue;
            double percent;

            // An empty range puts every value at the scale bottom instead of dividing by zero.
            if ((maxValue - minValue) != 0)
                percent = (barValue - minValue) / (maxValue - minValue);
            else
                percent = 0;

            double y = m_scaleRectF.Bottom - percent * (m_scaleRectF.Bottom - m_scaleRectF.Top);

            PointF barPosition = new PointF((m_barRectF.Left + m_barRectF.Right) / 2, (float)y);

            return barPosition;
        }
    }
}
