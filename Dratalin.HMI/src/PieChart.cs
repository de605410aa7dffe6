/*
 * Draws a pie chart of a double array onto the view's drawing surface through an off-screen
 * bitmap, with an optional caption, border, gradient background and per-slice text. It reports
 * which slice a touch landed in. Draw only works between SurfaceCreated and SurfaceDestroyed, and
 * it paints into the bitmap that OnLayout builds before copying it to the surface. Assigning
 * Values does a partial draw that clears and repaints only the pie area from the last full pass,
 * leaving the border and caption as they are. DrawChart stores the centre, radius and cumulative
 * slice end angles. MouseDown uses them to set SliceIndex before raising SliceClicked.
 */
using System;

using System.Security;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

using Font = Android.Graphics.Typeface;
using View = Android.Views.View;

namespace Dratalin.HMI
{
	public partial class PieChart : SurfaceView, ISurfaceHolderCallback
	{
		#region Constructors
        /// <summary>
        /// The caption starts hidden, placed at the top, with default text.
        /// </summary>
        public PieChart(Android.Content.Context context, Android.Util.IAttributeSet attrs)
            : base(context, attrs)
		{
            m_Surface_Holder = Holder;
            m_Surface_Holder.AddCallback(this);

			m_caption = new Caption();
			m_caption.Visible = false;
			m_caption.Placement = CaptionPlacement.Top;
			m_caption.Text = "Pie Chart";
		}
		#endregion Constructors
        #region ISurfaceHolderCallback implimentation
        /// <summary>
        /// Only after this does Draw paint to the surface. The one-second timer shows a message
        /// once per start.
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
        /// Elapsed fires on a worker thread, so the message is posted to the UI thread. The view
        /// must be hosted in an Activity for the cast to succeed.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();

            Activity activity = (Activity)base.Context;
            activity.RunOnUiThread(() => {
                Dratalin.HMI.Message.Show(base.Context, "Thank you for trying the Dratalin Software, LLC Instrumentation controls");
            });

            
        }

        /// <summary>
        /// Paints into the off-screen bitmap through OnDraw, then copies it to the surface at the
        /// padding offset. m_Drawing turns nested calls into no-ops, and the finally block posts
        /// the canvas and clears the flag even after an exception.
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
                        OnDraw(m_Canvas);
                    }

                    // When the surface is not ready, this can be null, and then nothing is copied
                    // or posted.
                    canvas = m_Surface_Holder.LockCanvas();

                    lock (syncLock)
                    {
                        if (canvas != null)
                            canvas.DrawBitmap(m_Bitmap, this.PaddingLeft, this.PaddingTop, null);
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
        /// From here on Draw does nothing until the surface is created again.
        /// </summary>
        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            m_SurfaceDestroyed = true;
        }

        public void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int w, int h)
        {
            

        }
        #endregion ISurfaceHolderCallback implimentation

		#region Protected Member Functions
        /// <summary>
        /// Each spec is passed as its own desired size, so the chart takes the size its parent
        /// offers.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            
    
           int measuredWidth = ResolveSize(widthMeasureSpec, widthMeasureSpec);
            int measuredHeight = ResolveSize(heightMeasureSpec, heightMeasureSpec);
            SetMeasuredDimension(measuredWidth, measuredHeight);
    

        }
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);

            // This is the content area inside the padding. Its origin is 0,0 because the bitmap is
            // drawn at the padding offset.
            m_DrawingRectF = new RectF(0, 0, Right - this.PaddingRight - Left - this.PaddingLeft, Bottom - this.PaddingBottom - Top - this.PaddingTop);

            // Recreated on every layout, so the next draw is a full pass; the old one's pixels are
            // freed. CreateBitmap throws for a zero or negative size, so a zero-sized area, as in
            // an unbounded container, gets a 1x1 bitmap.
            if (m_Bitmap != null)
                m_Bitmap.Recycle();
            m_Bitmap = Bitmap.CreateBitmap(System.Math.Max(1, (int)m_DrawingRectF.Width()), System.Math.Max(1, (int)m_DrawingRectF.Height()), Bitmap.Config.Argb8888);
            m_Canvas = new Canvas();
            m_Canvas.SetBitmap(m_Bitmap);
            // Forces a full pass for the draw below, because the new bitmap is blank.
            m_repaint = true;

            Draw();

        }
        /// <summary>
        /// When m_repaint is false (set only by the Values setter) border and caption are left as
        /// they are and only the chart rectangle of the last full pass is cleared and redrawn. The
        /// flag always returns to true afterwards.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            if (m_bLayoutSuspended) return;

            try
            {
                if (m_repaint)
                {
                    // A full pass fills the whole area with the background gradient.
                    GraphicsHelper.GradientFillRectangle(canvas, m_DrawingRectF, this.BackColor, m_BackgroundGradientColor, m_BackgroundGradient);
                }
                else
                {
                    // The background is cleared under the old pie only, so no old slice is left.
                    canvas.Save();
                    canvas.ClipRect(m_ChartRectF);
                    GraphicsHelper.GradientFillRectangle(canvas, m_DrawingRectF, this.BackColor, m_BackgroundGradientColor, m_BackgroundGradient);
                    canvas.Restore();
                }
                RectF clientRectF = m_DrawingRectF;
                // With m_repaint false the border and caption are skipped, so the chart keeps the
                // rectangle of the last full pass.
                if (m_Border.Style != BorderStyle.None && m_repaint)
                {
                    clientRectF = m_Border.Draw(canvas, m_DrawingRectF);
                }

                // The pie sits 8 pixels inside the border. For example, 0,0,200,200 becomes
                // 8,8,192,192.
                clientRectF = GraphicsHelper.InflateRect(clientRectF, -8F, -8F);

                // On a partial pass, m_ChartRectF keeps the caption-adjusted rectangle from the
                // last full pass, and the rectangle just computed is discarded.
                if (m_repaint)
                    m_ChartRectF = clientRectF;

                //if drawing captions
                if ((m_repaint) && (m_caption.Visible))
                {

                    m_caption.Rectangle = CalculateCaptionRectF(canvas, clientRectF);
                    m_caption.Draw(canvas, m_caption.Rectangle);

                    float captionheight = m_caption.Rectangle.Height();
                    if (m_caption.Placement == CaptionPlacement.Top)
                    {
                        // A top caption pushes the pie down by the caption height. A bottom
                        // caption raises the pie's bottom by that height plus 4.
                        m_ChartRectF.Top += captionheight;
                    }
                    else
                    {
                        m_ChartRectF.Bottom -= captionheight + 4F;
                    }
                }
                DrawChart(canvas, m_ChartRectF);
            }
            catch
            {
                // On any failure, the whole area is cleared to the background colour.
                GraphicsHelper.FillRectangle(canvas, m_DrawingRectF, this.BackColor);
            }

            m_repaint = true;
        }

        /// <summary>
        /// Only touch down is handled, and it is consumed. Every other action returns false.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent ev)
        {

            switch (ev.Action)
            {
                //touch down code
                case MotionEventActions.Down:

                    MouseDown(ev);

                    return true;
                    break;



            }

            return false;
        }


		#endregion Protected Member Functions

        #region Private Member Functions

        /// <summary>
        /// Touches are ignored until DrawChart has set the centre, and also when they fall on or
        /// outside the circle. Inside it, the first slice whose cumulative end angle exceeds the
        /// touch angle is chosen. For example, values 1, 1, 2 give ends 90, 180, 360, so a touch at
        /// 100° selects slice 1. If no end exceeds the angle, as when every value is zero,
        /// SliceIndex keeps its previous value. The event is raised in either case.
        /// </summary>
        private void MouseDown(MotionEvent ev)
        {
            

            if (m_PieCenter != null)
            {
                PointF touchPoint = new PointF(ev.GetX() - this.PaddingLeft, ev.GetY() - this.PaddingTop);
                if (GetLength(touchPoint, m_PieCenter) < m_Radius)
                {
                    if (m_SliceAngles != null)
                    {
                        double angle = GetAngle(touchPoint, m_PieCenter);
                        for (int i = 0; i < m_SliceAngles.Length; i++)
                        {
                            if (angle < m_SliceAngles[i])
                            {
                                m_SliceIndex = i;
                                break;
                            }
                        }
                    }
                    else
                    {
                        m_SliceIndex = 0;
                    }

                    // fire the slice clicked event.
                    if (SliceClicked != null)
                    {
                        SliceClicked(this, new EventArgs());
                    }
                }
            }
        }



        #endregion Private Member Functions
        #region Public Events

        /// <summary>
        /// Raised for each touch down inside the pie. Handlers read SliceIndex to learn which slice
        /// it was.
        /// </summary>
        public event EventHandler SliceClicked;

		#endregion Public Events

		#region Public Properties

		/// <summary>
		/// A null value is ignored and the previous data stays. The array is held by reference, so
		/// later changes to its elements show on the next draw.
		/// </summary>
		public double[] Values
		{
			get { return m_values; }
			set
			{
                if (value != null)
                {
                    m_values = value;
                    // Skips the border and caption repaint for this draw only, which makes data
                    // updates cheaper; a draw skipped here leaves the next one full.
                    m_repaint = false;
                    Draw();
                    // Restored even when Draw skipped painting, so the next draw is a full one.
                    m_repaint = true;
                }
			}
		}

        public Color BackgroundGradientColor
		{
			get { return m_BackgroundGradientColor; }
            set { m_BackgroundGradientColor = value; this.Draw(); }
		}

		public Gradient BackgroundGradient
		{
			get { return m_BackgroundGradient; }
            set { m_BackgroundGradient = value; this.Draw(); }
		}

        public Color BackColor
        {
            get { return m_BackColor; }
            set { m_BackColor = value; this.Draw(); }
        }

        


        public BorderStyle BorderStyle
        {
            get { return m_Border.Style; }
            set { m_Border.Style = value; this.Draw(); }
        }

        public Color BorderColor
        {
            get { return m_Border.Color; }
            set { m_Border.Color = value; this.Draw(); }
        }
        public Color BorderShadowColor
        {
            get { return m_Border.ShadowColor; }
            set { m_Border.ShadowColor = value; this.Draw(); }
        }
        public short BorderSize
        {
            get { return m_Border.Size; }
            set { m_Border.Size = value; this.Draw(); }
        }

        public Typeface Typeface
        {
            get { return m_Typeface; }
            set { m_Typeface = value; Draw(); }
        }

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


        public Typeface LabelTypeface
        {
            get { return m_LabelTypeface; }
            set { m_LabelTypeface = value; Draw(); }
        }

        public float LabelFontSize
        {
            get { return m_LabelFontSize; }
            set { m_LabelFontSize = value; Draw(); }
        }


        public Color LabelColor
        {
            get { return m_LabelColor; }
            set { 
                m_LabelColor = value; 
                Draw(); 
            }
        }


        /// <summary>
        /// Slices take colours in turn. With the eight default colours, slice index 8 reuses the
        /// first.
        /// </summary>
        public Color[] SliceColors
        {
            get { return m_SliceColors; }
            set {
                m_SliceColors = value; 
                Draw();
            }
        }

        /// <summary>
        /// Labels are used only for slices whose index lies within this array. The default holds
        /// eight empty strings.
        /// </summary>
        public string[] DataLabels
        {
            get { return m_DataLabels; }
            set { m_DataLabels = value; Draw(); }
        }

        public bool ShowDataLabels
        {
            get { return m_ShowDataLabels; }
            set { m_ShowDataLabels = value; Draw(); }
        }

        /// <summary>
        /// On by default, so each slice shows its percentage unless this is turned off.
        /// </summary>
        public bool ShowPercentValues
        {
            get { return m_ShowPercentValues; }
            set { m_ShowPercentValues = value; Draw(); }
        }
        public bool ShowValues
        {
            get { return m_ShowValues; }
            set { m_ShowValues = value; Draw(); }
        }



		/// <summary>
		/// It is -1 until a touch lands on a slice.
		/// </summary>
		public int SliceIndex
		{
            get { return m_SliceIndex; }
		}

		#endregion Public Properties

        #region Layout Suspension

        /// <summary>
        /// While suspended, OnDraw paints nothing. ResumeLayout then does one full draw.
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


        #endregion

		#region Protected methods

        /// <summary>
        /// The caption spans the full width of the client area and is 4 pixels taller than its
        /// text. At the top, it sits 1 pixel below the client top; at the bottom, it ends 1 pixel
        /// above the client bottom. For example, a text height of 16 with the client top at 8 gives
        /// 9 to 29.
        /// </summary>
        protected RectF CalculateCaptionRectF(Canvas Canvas, RectF clientRectF)
        {
            Rect textRect = GraphicsHelper.GetStringRect(Canvas, m_caption.Text, m_caption.Typeface, m_caption.FontSize, m_caption.Color);
            int height = textRect.Height() + 4; //+4 to keep a little space around
            RectF captionBounds = new RectF(clientRectF.Left, clientRectF.Top, clientRectF.Left + (clientRectF.Width()), clientRectF.Top + height);

            if (m_caption.Placement == CaptionPlacement.Top)
            {
                captionBounds.Offset(0F, 1F);
            }
            else
            {
                captionBounds.OffsetTo(captionBounds.Left, clientRectF.Bottom - height);
                captionBounds.Offset(0F, -1F);
            }

            return captionBounds;
        }

		/// <summary>
		/// Fills the wedge and then outlines it with a 1-pixel line in LineColor. DrawChart passes
		/// the border colour here.
		/// </summary>
		protected void FillSlice(Canvas Canvas, Color FillColor, Color LineColor, PointF center, float radius, double start,
			double sweep, int count)
		{
			GraphicsHelper.FillArc(Canvas, center, (float)start, (float)sweep, radius, true, FillColor);
			GraphicsHelper.DrawArc(Canvas, center, (float)start, (float)sweep, radius, true, LineColor, 1F);
		}

		/// <summary>
		/// Draws the pie of the Values in the largest circle that fits the rectangle, one slice per
		/// value clockwise from 0 degrees at 3 o'clock, then each slice's data label and percent or
		/// value text. Keeps the centre, radius and cumulative end angles for MouseDown.
		/// </summary>
		protected void DrawChart(Canvas Canvas, RectF Rect)
		{
			if (m_values == null)
				return;

			// The sum sets each slice's share of the 360 degrees.
			double total = 0;
			foreach (double value in m_values)
				total += value;

			m_PieCenter = new PointF(Rect.Left + Rect.Width() / 2, Rect.Top + Rect.Height() / 2);
			// Half the shorter side, so the circle fits. For example, a 184×150 rectangle gives a
			// radius of 75.
			m_Radius = System.Math.Min(Rect.Width(), Rect.Height()) / 2;
			m_SliceAngles = new double[m_values.Length];

			double start = 0;
			for (int i = 0; i < m_values.Length; i++)
			{
				// For example, values 1, 1, 2 give sweeps of 90, 90 and 180. A total of 0 gives
				// zero sweeps, so no slice is visible.
				double sweep = total > 0 ? m_values[i] / total * 360 : 0;
				FillSlice(Canvas, m_SliceColors[i % m_SliceColors.Length], m_Border.Color, m_PieCenter, (float)m_Radius, start, sweep, i);
				start += sweep;
				// These are cumulative end angles in degrees. MouseDown compares touch angles
				// against them.
				m_SliceAngles[i] = start;
			}

			// The text goes on after all slices, at 60% of the radius on each slice's middle angle.
			for (int i = 0; i < m_values.Length; i++)
			{
				string text = "";
				// The text is built from the label, then the percent formatted with "0.#" (one
				// third gives "33.3%"), then the raw value. Trim removes the leading space when
				// the label is absent.
				if (m_ShowDataLabels && i < m_DataLabels.Length)
					text = m_DataLabels[i];
				if (m_ShowPercentValues && total > 0)
					text += " " + (m_values[i] / total * 100).ToString("0.#") + "%";
				if (m_ShowValues)
					text += " " + m_values[i].ToString();
				text = text.Trim();
				if (text.Length == 0)
					continue;

				// The middle of the slice, converted to radians. For example, a slice from 90 to
				// 180 degrees gives 135°.
				double middle = ((i == 0 ? 0 : m_SliceAngles[i - 1]) + m_SliceAngles[i]) / 2 * System.Math.PI / 180;
				Rect textRect = GraphicsHelper.GetStringRect(Canvas, text, m_LabelTypeface, m_LabelFontSize, m_LabelColor);
				// The text is centred horizontally on the point. It is also moved down by half its
				// height.
				float x = m_PieCenter.X + (float)(System.Math.Cos(middle) * m_Radius * 0.6) - textRect.Width() / 2;
				float y = m_PieCenter.Y + (float)(System.Math.Sin(middle) * m_Radius * 0.6) + textRect.Height() / 2;
				GraphicsHelper.DrawString(Canvas, text, m_LabelTypeface, m_LabelFontSize, m_LabelColor, x, y);
			}
		}

		/// <summary>
		/// Plain Euclidean distance, which is compared with the radius to decide whether a touch is
		/// inside the pie.
		/// </summary>
		protected double GetLength(PointF Point, PointF Center)
		{
            return System.Math.Sqrt(System.Math.Pow(Point.X - Center.X, 2) + System.Math.Pow(Point.Y - Center.Y, 2));
		}
		/// <summary>
		/// Returns degrees in the range [0, 360). Because screen y grows downward, angles increase
		/// clockwise from 3 o'clock, which matches the slice angles. For example, dx = 10 and dy =
		/// 10 give 45. When dx is 0, a point straight below gives 90, and a point above or at the
		/// centre gives 270.
		/// </summary>
		protected double GetAngle(PointF Point, PointF Center)
		{
			double dAngle = 0;
			double dx = Point.X - Center.X;
			double dy = Point.Y - Center.Y;

			if (dx != 0)
			{
                dAngle = System.Math.Atan2(dy, dx);
				dAngle *= 180 / System.Math.PI;
				if (dAngle < 0)
					dAngle += 360;
			}
			else
			{
				if (dy > 0)
					dAngle = 90;
				else
					dAngle = 270;
			}
			return dAngle;
		}
		#endregion Protected methods

        #region Data

        private System.Timers.Timer timer = new System.Timers.Timer();

        private double[] m_values;

		private Border m_Border = new Border();

		private Font m_Typeface;
		private float m_FontSize;

		private Caption m_caption;
		
		private Color m_LabelColor = Color.Black;
		private Font m_LabelTypeface;
		private float m_LabelFontSize;
        

		/// <summary>
		/// One label per slice by position. The defaults hold eight empty strings.
		/// </summary>
		private string[] m_DataLabels = new string[] { "", "", "", "", "", "", "", "" };
		private bool m_ShowDataLabels;
		private bool m_ShowPercentValues = true;
		private bool m_ShowValues;

		private Color[] m_SliceColors = new Color[] { Color.Red, Color.RoyalBlue, Color.Purple, Color.Turquoise, 
													Color.Magenta, Color.Aqua, Color.CadetBlue, Color.LightSlateGray };

		/// <summary>
		/// It stays at -1 until MouseDown selects a slice.
		/// </summary>
		private int m_SliceIndex = -1;
        
		/// <summary>
		/// Cumulative slice end angles. The last one is 360 when the total is positive.
		/// </summary>
		private double[] m_SliceAngles = null;
		/// <summary>
		/// Null until the first DrawChart, and MouseDown ignores touches while it is null.
		/// </summary>
		private PointF m_PieCenter = null;
		private double m_Radius;

		private Color m_BackColor = Color.White;
		private Color m_BackgroundGradientColor = Color.White;
		private Gradient m_BackgroundGradient;

		#endregion Data

        #region new data

        /// <summary>
        /// Set only on full passes. Partial passes clear and redraw exactly this area.
        /// </summary>
        private RectF m_ChartRectF;

        private bool m_bLayoutSuspended;
        
        
        
        private readonly object drawLock = new object();
        private readonly object syncLock = new object();
        private bool m_Drawing;

        private ISurfaceHolder m_Surface_Holder;
        private Bitmap m_Bitmap;
        private Canvas m_Canvas;

        private bool m_SurfaceDestroyed = true;


        private RectF m_DrawingRectF;

        /// <summary>
        /// When false, OnDraw skips the border and caption. It is false only during a draw started
        /// by the Values setter.
        /// </summary>
        private bool m_repaint = true;

        #endregion new data

    }

}
