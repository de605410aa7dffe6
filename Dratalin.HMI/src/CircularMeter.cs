/*
 * Draws a round dial gauge with a pointer on a SurfaceView, with an optional border, background
 * gradient or image, caption and numeric readout. Most property setters store their value, either
 * in the control or in the scale, border, caption or readout object they forward to, and then call
 * Draw. Draw renders the control into an offscreen bitmap through OnDraw and then copies that
 * bitmap onto the surface canvas. Drawing happens only between SurfaceCreated and
 * SurfaceDestroyed, and it needs OnLayout to have built the bitmap first. m_repaint decides
 * whether OnDraw repaints every layer or only the face, pointer and readout after a Value change.
 */
using System;
using System.Timers;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Runtime;
using Android.App;
namespace Dratalin.HMI
{
  /// <summary>
  /// The view adds itself as the callback of its own surface holder, so the platform calls the
  /// surface lifecycle methods below on this instance.
  /// </summary>
  public class CircularMeter : SurfaceView, ISurfaceHolderCallback
    {
        /// <summary>
        /// Runs once per start: SurfaceCreated gives it a one-second interval and starts it, and
        /// the tick handler stops it before doing anything else.
        /// </summary>
        private readonly Timer timer = new Timer();

        private Border m_Border = new Border();
        private AlarmedCircularScale m_scale;
        private Color m_pointerColor;
        private PointF m_centerPoint;
        private RectF m_MeterRectF = new RectF();
        private Color m_ForeColor = Android.Graphics.Color.Black;
        private Color m_BackColor = Android.Graphics.Color.White;
        private Color m_BackgroundGradientColor = Android.Graphics.Color.White;
        private int m_horizontalOffset;
        private int m_verticalOffset;
        private int m_scaleStretch;
        private DisplayAlignment m_displayValueAlign;
        /// <summary>
        /// True makes the next OnDraw render the whole control. The Value setter sets it to false
        /// around its own Draw so that DrawMeter refreshes only the face and pointer. OnDraw sets
        /// it back to true at its end.
        /// </summary>
        private bool m_repaint = true;
        private Typeface m_Typeface;
        private float m_FontSize;
        private Gradient m_BackgroundGradient;
        private double m_value;
        /// <summary>
        /// Copy of m_value that DrawMeter and DrawDisplayValue read. The Value, MinValue and
        /// MaxValue setters keep the two equal.
        /// </summary>
        private double m_internalValue;
        /// <summary>
        /// Takes the value drawn by the last DrawMeter pass, on either branch.
        /// </summary>
        private double m_oldValue;
        private Caption m_caption;
        private ReadOnlyDisplay m_displayValue;
        private Bitmap m_BackgroundImage;
        /// <summary>
        /// Bounds of the 10-pixel center dot from the last full meter draw. The partial branch of
        /// DrawMeter reuses them, so a full pass must run first.
        /// </summary>
        private RectF m_PointerCenterRectF;
        /// <summary>
        /// Drawing area in bitmap coordinates: its origin is 0,0 and its size is the view minus its
        /// padding. OnLayout rebuilds it.
        /// </summary>
        private RectF m_DrawingRectF;
        /// <summary>
        /// While true, OnDraw returns at once and leaves the bitmap as it was. Draw still copies
        /// that unchanged bitmap to the surface.
        /// </summary>
        private bool m_bLayoutSuspended;
        /// <summary>
        /// Set for the length of a Draw call. A Draw that starts while it is set returns without
        /// drawing, for example one triggered by a setter during rendering.
        /// </summary>
        private bool m_Drawing;


        /// <summary>
        /// Sets the defaults. The scale sweeps from the eight o'clock to the four o'clock position
        /// with 9 major and 4 minor ticks, and the pointer is dark red. The readout shows no
        /// decimals at the bottom center, and the caption is hidden and placed above the meter. The
        /// value starts at the scale's MinValue.
        /// </summary>
        public CircularMeter(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            m_Surface_Holder = Holder;
            m_Surface_Holder.AddCallback(this);

            // Initialize default settings.
            m_scale = new AlarmedCircularScale();
            m_scale.StartPosition = Position.EightOClock;
            m_scale.StopPosition = Position.FourOClock;
            m_scale.MajorTickCount = 9;
            m_scale.MinorTickCount = 4;
            m_pointerColor = Android.Graphics.Color.DarkRed;
            m_centerPoint = new PointF();
            m_horizontalOffset = 0;
            m_verticalOffset = 0;
            m_scaleStretch = 0;
            m_displayValueAlign = DisplayAlignment.BottomCenter;
            m_displayValue = new ReadOnlyDisplay();
            m_displayValue.Precision = 0;
            m_displayValue.Visible = true;
            m_caption = new Caption();
            m_caption.Visible = false;
            m_caption.Placement = CaptionPlacement.Top;
            m_value = m_internalValue = (double)m_scale.MinValue;
            m_oldValue = m_value;

         }


      #region surfaceview Members
      /// <summary>
      /// Drawing is allowed only from here until SurfaceDestroyed, because m_SurfaceDestroyed
      /// starts out true. The first frame is therefore rendered here.
      /// </summary>
      public void SurfaceCreated(ISurfaceHolder holder)
      {
        m_SurfaceDestroyed = false;
        this.Draw();

        timer.Interval = 1000; // 1 seconds
        timer.Elapsed += timer_Tick;
        timer.Start();



      }
      /// <summary>
      /// Elapsed is raised on a thread-pool thread, so the handler stops the timer and posts the
      /// message to the UI thread. The cast requires the view's Context to be an Activity; any
      /// other context throws InvalidCastException here.
      /// </summary>
      void timer_Tick(object sender, System.EventArgs e)
{
  timer.Stop();
  Activity context = (Activity)this.Context;
context.RunOnUiThread(() => Message.Show(this.Context, "Thank you for trying the Dratalin Software, LLC Instrumentation controls"));
}

      /// <summary>
      /// Renders in two stages. First OnDraw paints into the offscreen m_Canvas under drawLock.
      /// Then the bitmap is copied onto a locked surface canvas under syncLock, shifted by the left
      /// and top padding. If LockCanvas returns null, the frame is rendered but not shown. The
      /// finally block posts only a canvas that was actually locked, and it clears m_Drawing even
      /// when something throws.
      /// </summary>
      private void Draw()
      {
        Canvas canvas = null;

        if (!(m_Drawing) && !(m_SurfaceDestroyed))
        {
          try
          {
            m_Drawing = true;

            lock (drawLock)
            {
              this.OnDraw(m_Canvas);
            }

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
      /// Starts true so that property setters and layout passes that run before SurfaceCreated do
      /// not draw.
      /// </summary>
      bool m_SurfaceDestroyed = true;
      public void SurfaceDestroyed(ISurfaceHolder holder)
      {
        m_SurfaceDestroyed = true;
      }

      //This method needs to be implemented for a parent that implements 
      //the interface ISurfaceHolderCallback. 
      public void SurfaceChanged(ISurfaceHolder holder, Format format, int w, int h)
      {
      }
      #endregion

      protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
      {
		    int width = ResolveSize(widthMeasureSpec, widthMeasureSpec);
		    int height = ResolveSize(heightMeasureSpec, heightMeasureSpec);
        this.SetMeasuredDimension(width, height);
      }

            ISurfaceHolder m_Surface_Holder;
      /// <summary>
      /// Offscreen image that holds the last rendered frame. OnLayout replaces it, and a partial
      /// redraw paints over what it already holds.
      /// </summary>
      Bitmap m_Bitmap;
      Canvas m_Canvas;
      /// <summary>
      /// drawLock guards the render into m_Canvas, and syncLock guards the copy of m_Bitmap onto
      /// the surface. In this class only Draw takes them.
      /// </summary>
      readonly object drawLock = new Object();
      readonly object syncLock = new Object();
      protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
      {
        base.OnLayout(changed, left, top, right, bottom);
        // The width is the view's width less its left and right padding, and the height works the
        // same way. For example, a 320x240 view with 10 pixels of padding on every side gives a
        // 300x220 area.
        m_DrawingRectF = new RectF(0, 0, Right - PaddingRight - Left - PaddingLeft, Bottom - PaddingBottom  - Top - PaddingTop);
        // A new bitmap and canvas are created on every layout pass, so anything drawn earlier is
        // discarded and a full redraw follows at once. The old bitmap is freed, and a zero-size
        // area gets a 1x1 bitmap, as CreateBitmap fails for it.
        if (m_Bitmap != null)
            m_Bitmap.Recycle();
        m_Bitmap = Bitmap.CreateBitmap(Math.Max(1, (int)m_DrawingRectF.Width()), Math.Max(1, (int)m_DrawingRectF.Height()), Bitmap.Config.Argb8888);

        m_Canvas = new Canvas();
        m_Canvas.SetBitmap(m_Bitmap);
        m_repaint = true;


        // Renders right after the bitmap is rebuilt, because the new bitmap stays blank until
        // something is drawn into it.
        Draw();
      }

      /// <summary>
      /// Renders one frame onto the canvas it is given, which Draw passes as the offscreen canvas.
      /// A full repaint draws, in this order, the background fill, border, background image,
      /// caption, meter and readout, each painting over the ones before. The border's Draw returns
      /// the area inside it. InflateRect with -8 then insets that area further before the image,
      /// caption, meter and readout are placed in it.
      /// </summary>
      protected override void OnDraw(Canvas canvas)
      {
        if (m_bLayoutSuspended)
          return;

        try
        {
            if (m_repaint)
                GraphicsHelper.GradientFillRectangle(canvas, m_DrawingRectF, BackColor, BackgroundGradientColor, BackgroundGradient);

          RectF clientRectF = m_DrawingRectF;

            if (m_Border.Style != BorderStyle.None && m_repaint)
                clientRectF = m_Border.Draw(canvas, m_DrawingRectF);

            clientRectF = GraphicsHelper.InflateRect(clientRectF, -8, -8);

            if (BackgroundImage != null && m_repaint)
            GraphicsHelper.DrawBitmap(canvas, BackgroundImage, new Rect(0, 0, BackgroundImage.Width, BackgroundImage.Height), clientRectF);

          // Calculate area for meter
          m_MeterRectF = clientRectF;

            // The caption is laid out and drawn only on a full repaint. The meter area then loses
            // the caption height at the top, or the caption height plus 4 pixels at the bottom. On
            // a partial redraw the meter area keeps its full height, but DrawMeter's cheaper
            // branch reads the scale's stored center and radius rather than this rectangle.
            if (m_repaint && m_caption.Visible )
          {
              m_caption.Rectangle = CalculateCaptionRectF(canvas, clientRectF); 
              m_caption.Draw(canvas, m_caption.Rectangle);
              float captionHeight = m_caption.Rectangle.Height();

              if (m_caption.Placement == CaptionPlacement.Top)
                  m_MeterRectF.Top += captionHeight;
              else
                  m_MeterRectF.Bottom -= (captionHeight + 4);
          }

          // Center of the meter area. DrawMeter places the pointer from the scale's CenterPoint
          // instead.
          m_centerPoint.X = m_MeterRectF.Left + m_MeterRectF.Width() / 2;
          m_centerPoint.Y = m_MeterRectF.Top + m_MeterRectF.Height() / 2;


          DrawMeter(canvas, m_MeterRectF);

          // The readout is placed relative to clientRectF, the inset area that still includes the
          // caption band.
          if (m_displayValue.Visible) 
              DrawDisplayValue(canvas, clientRectF);


        }
        catch
        {
          // Any exception while drawing fills the whole area with BackColor, so a blank face is
          // shown rather than a half-drawn frame.
          GraphicsHelper.FillRectangle(canvas, m_DrawingRectF, BackColor);
        }

         m_repaint = true;
      }

      /// <summary>
      /// Reads back the clamped value as a boxed double, not the object that was set. A null value
      /// is ignored and causes no redraw. Scalars go through Convert.ChangeType with a null format
      /// provider, so strings are parsed with the current culture. For example, with MinValue 0 and
      /// MaxValue 100, setting 150 gives 100. A value that cannot be converted keeps the old value
      /// but still redraws.
      /// </summary>
      public Object Value
      {
        get { return m_value; }
        set
        {
          if (value != null)
          {
            Type valueType = value.GetType();

            // A one-dimensional array sets the value to the mean of its elements. For {10, 20, 30}
            // the value is 20, clamped to [MinValue, MaxValue] like a scalar. If an element cannot
            // be converted, the mean covers the elements before it. Arrays of any other rank leave
            // the value as it was, but the control still redraws.
            if (valueType.IsArray)
            {
              Array valueArray = value as Array;
              int rank = valueArray.Rank;
              if (rank == 1)
              {
                int count = valueArray.Length;
                double sum = 0.0;
                for (int i = 0; i < count; i++)
                {
                  try
                  {
                      sum += (double)Convert.ChangeType(valueArray.GetValue(i), TypeCode.Double, null);
                  }
                  catch
                  {
                    count = i;
                    break;
                  }
                }
                // With no element to average, the value stays as it was.
                if (count > 0)
                  m_value = Math.Min(Math.Max(sum / count, (double)m_scale.MinValue), (double)m_scale.MaxValue);
              }
            }
            else
            {
              try
              {
                  m_value = (double)Convert.ChangeType(value, TypeCode.Double, null);
                if (m_value < (double)m_scale.MinValue)
                  m_value = (double)m_scale.MinValue;

                if (m_value > (double)m_scale.MaxValue)
                  m_value = (double)m_scale.MaxValue;
              }
              catch
              {
              }
            }
            m_internalValue = m_value;
            // Only a value change with a gradient background repaints everything. Without a
            // gradient, DrawMeter takes its cheaper branch: it fills the old face circle and draws
            // the new pointer over the previous bitmap. m_repaint is set back to true after the
            // draw, so this partial redraw lasts for one frame only, and a draw that did not render
            // (layout suspended, no surface) leaves the next a full repaint.
            m_repaint = (this.BackgroundGradient != Gradient.None);
            this.Draw();
            m_repaint = true;
          }
        }
      }

        /// <summary>
        /// This setter and those below it each store a value and then call Draw, so every change
        /// renders at once when the surface exists. To render several changes only once, wrap them
        /// in SuspendLayout and ResumeLayout.
        /// </summary>
        public Color BackgroundGradientColor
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

        /// <summary>
        /// Besides choosing the fill, this sets how Value changes redraw. With Gradient.None they
        /// repaint only the face, pointer and readout; with any other gradient they repaint
        /// everything.
        /// </summary>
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

      public Bitmap BackgroundImage
      {
        get
        {
          return m_BackgroundImage;
        }
        set
        {
          m_BackgroundImage = value;
          Draw();
        }
      }

      /// <summary>
      /// While a face image is set, DrawMeter always takes its full branch, even when a Value
      /// change asks for a partial redraw.
      /// </summary>
      public Bitmap MeterFaceImage
      {
        get
        {
          return m_scale.MeterFaceImage;
        }
        set
        {
          m_scale.MeterFaceImage = value;
          Draw();
        }
      }

        public Color MeterFaceTransparentColor
        {
          get
          {
            return m_scale.MeterFaceTransparentColor;
          }
          set
          {
            m_scale.MeterFaceTransparentColor = value;
            Draw();
          }
        }

        public bool UseBackColorOnMeterFace
        {
          get
          {
            return m_scale.UseBackColorOnMeterFace;
          }
          set
          {
            m_scale.UseBackColorOnMeterFace = value;
            Draw();
          }
        }

        public MeterFaceBorder MeterFaceBorder
        {
          get
          {
            return m_scale.MeterFaceBorder;
          }
          set
          {
            m_scale.MeterFaceBorder = value;
            Draw();
          }
        }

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

        public Color BorderColor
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

        public Color BorderShadowColor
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

        public Color CaptionColor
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

        public Color ForeColor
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

        public Color BackColor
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

        public Color DisplayValueColor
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

        public Typeface DisplayValueFont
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

        public Position StartPosition
        {
          get
          {
            return m_scale.StartPosition;
          }
          set
          {
            m_scale.StartPosition = value;
            Draw();
          }
        }

        public Position StopPosition
        {
          get
          {
            return m_scale.StopPosition;
          }
          set
          {
            m_scale.StopPosition = value;
            Draw();
          }
        }

        /// <summary>
        /// Lowers the current value to the new maximum when it lies above it. For example, a value
        /// of 80 becomes 50 when MaxValue is set to 50.
        /// </summary>
        public decimal MaxValue
        {
          get
          {
            return m_scale.MaxValue;
          }
          set
          {
            m_scale.MaxValue = value;

            if (m_value > (double)m_scale.MaxValue)
              m_value = m_internalValue = (double)m_scale.MaxValue;

            Draw();
          }
        }

        /// <summary>
        /// Raises the current value to the new minimum when it lies below it. For example, a value
        /// of 5 becomes 10 when MinValue is set to 10.
        /// </summary>
        public decimal MinValue
        {
          get
          {
            return m_scale.MinValue;
          }
          set
          {
            m_scale.MinValue = value;

            if (m_value < (double)m_scale.MinValue)
              m_value = m_internalValue = (double)m_scale.MinValue;

            Draw();
          }
        }

        public Typeface LabelFont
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

        public bool MajorTicksVisible
        {
          get
          {
            return m_scale.MajorTicksVisible;
          }
          set
          {
            m_scale.MajorTicksVisible = value;
            Draw();
          }
        }

        public Color TickLabelColor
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

        public Color MajorTickColor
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

        public Color MinorTickColor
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

        public Color PointerColor
        {
          get
          {
            return m_pointerColor;
          }
          set
          {
            m_pointerColor = value;
            Draw();
          }
        }

        /// <summary>
        /// A percentage, not pixels. DrawMeter moves the dial by this share of its area's width;
        /// for example, 10 on a 300-pixel-wide area moves it 30 pixels. DrawDisplayValue applies
        /// the same percentage to the readout, but only for BottomCenter.
        /// </summary>
        public int HorizontalOffset
        {
          get
          {
            return m_horizontalOffset;
          }
          set
          {
            m_horizontalOffset = value;
            Draw();
          }
        }

        /// <summary>
        /// A percentage of height, used in the same way. The readout applies it only in the middle
        /// and bottom rows.
        /// </summary>
        public int VerticalOffset
        {
          get
          {
            return m_verticalOffset;
          }
          set
          {
            m_verticalOffset = value;
            Draw();
          }
        }

        /// <summary>
        /// A percentage of the dial's square width, passed to InflateRect after the offsets are
        /// applied. For example, 10 on a 180-pixel dial passes 18.
        /// </summary>
        public int ScaleStretch
        {
          get
          {
            return m_scaleStretch;
          }
          set
          {
            m_scaleStretch = value;
            Draw();
          }
        }

        public DisplayAlignment DisplayValueAlignment
        {
          get
          {
            return m_displayValueAlign;
          }
          set
          {
            m_displayValueAlign = value;
            Draw();
          }
        }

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

        public Color LowAlarmColor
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

        public Color HighAlarmColor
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

        /// <summary>
        /// Replacing the scale does not redraw the control. The new object takes effect at the next
        /// Draw.
        /// </summary>
        internal AlarmedCircularScale CircularScale
        {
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
        /// Only a flag is set, with no nesting count, so a single ResumeLayout ends any number of
        /// SuspendLayout calls.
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
        /// The caption band spans the full width of the area and is as tall as the measured text
        /// plus 4 pixels. A top caption is moved down 1 pixel. A bottom caption is placed against
        /// the bottom edge and then moved up 1 pixel. For example, text 16 pixels high above a
        /// bottom edge at 400 gives a band from 379 to 399.
        /// </summary>
        protected RectF CalculateCaptionRectF(Canvas Canvas, RectF clientRectF)
        {
          Rect textRect = GraphicsHelper.GetStringRect(Canvas, m_caption.Text, m_caption.Typeface, m_caption.FontSize, m_caption.Color);
            int captionHeight = textRect.Height() + 4;

          RectF captionRectF = new RectF(clientRectF.Left, clientRectF.Top, clientRectF.Left + clientRectF.Width(), clientRectF.Top + captionHeight);

          if (m_caption.Placement == CaptionPlacement.Top)
              captionRectF.Offset(0, 1);
          else
          {
              captionRectF.OffsetTo(captionRectF.Left, clientRectF.Bottom - captionHeight);
              captionRectF.Offset(0, -1);
          }

          return captionRectF ;
        }

        /// <summary>
        /// Builds a composite format from the precision. For example, Precision 2 gives "{0:f2}",
        /// which formats 3.14159 as "3.14", and Precision 0 formats 7.6 as "8". string.Format uses
        /// the current culture, so the decimal separator follows it.
        /// </summary>
        protected string GetDisplayValue(double value)
        {
          string formatString = string.Format("0:f{0}", m_displayValue.Precision);
          string actualFormatString = "{" + formatString + "}";
          return string.Format(actualFormatString, value);
        }

        /// <summary>
        /// The full branch runs on a repaint or whenever a face image is set. It fits a square dial
        /// into the area, has the scale draw the face, then draws the pointer and center dot. The
        /// cheaper branch covers the previous face with a BackColor circle taken from the scale's
        /// stored Radius and CenterPoint. It then draws the pointer and the dot again, so anything
        /// the scale drew inside that circle is painted over.
        /// </summary>
        protected void DrawMeter(Canvas Canvas, RectF clientRectF)
        {
          RectF rc = new RectF(clientRectF);

          if (m_repaint || m_scale.MeterFaceImage != null)
          {
              rc = GraphicsHelper.InflateRect(rc, -10, -10);

              // Force square
              if (rc.Width() > rc.Height())
                  rc.Right = rc.Left + rc.Height();
              else if (rc.Height() > rc.Width())
                  rc.Bottom = rc.Top + rc.Width();

              // Center
              float centeringOffset = clientRectF.Left + (clientRectF.Width() - rc.Width()) / 2 - rc.Left;
              // Suppose the area is 300 wide at left 0 and the square is 180 wide at left 10. The
              // offset is 0 + (300 - 180) / 2 - 10 = 50, which moves the square to span 60 to 240.
              // Only horizontal centering is done, so when the area is taller than it is wide the
              // square stays at its top.
              rc.Offset(centeringOffset, 0);

              // Offset
              float horizontalShift = clientRectF.Width() * (m_horizontalOffset / 100.0F);
              float verticalShift = clientRectF.Height() * (m_verticalOffset / 100.0F);
              rc.Offset(horizontalShift, verticalShift);

              // Scale Stretch
              float scaleStretch = rc.Width() * (m_scaleStretch / 100.0F);
              rc = GraphicsHelper.InflateRect(rc, scaleStretch, scaleStretch);

              // Draw meter faceplate
              float radius = rc.Width() / 2;
              // The scale draws the face with a fixed black color and the control's BackColor. The
              // pointer below then uses the scale's own Radius property rather than the radius
              // passed here.
              m_scale.Draw(Canvas, radius, rc, Android.Graphics.Color.Black, BackColor);

              m_oldValue = m_internalValue;

              float pointerAngle = CalculatePointerAngle(m_internalValue);
              radius = m_scale.Radius;

              // CalculatePointerAngle returns radians, and they are converted back to degrees here
              // because CalculatePointOnMeter expects degrees. The pointer is a 1-pixel line from
              // the scale's center to that point.
              PointF pointerEnd = CalculatePointOnMeter(radius, m_scale.RadiansToDegrees(pointerAngle));
              GraphicsHelper.DrawLine(Canvas, m_scale.CenterPoint.X, m_scale.CenterPoint.Y, pointerEnd.X, pointerEnd.Y, m_pointerColor, 1);

              // Draw center point
              m_PointerCenterRectF = new RectF(rc.Left + (rc.Width() / 2) - 5, rc.Top + (rc.Height() / 2) - 5, rc.Left + (rc.Width() / 2) - 5 + 10, rc.Top + (rc.Height() / 2) - 5 + 10);
              // A 10-pixel dot at the middle of the square, saved in m_PointerCenterRectF so the
              // cheaper branch can draw it again.
              GraphicsHelper.FillEllipse(Canvas, m_PointerCenterRectF, m_ForeColor);
          }
          else
          {
              float radius = m_scale.Radius;
              // Going by its arguments, this FillEllipse takes left, top, width and height: a
              // square of side 2 * radius around the stored center.
              GraphicsHelper.FillEllipse(Canvas, m_scale.CenterPoint.X - radius, m_scale.CenterPoint.Y - radius, 2 * radius, 2 * radius, this.m_BackColor);

              m_oldValue = m_internalValue;

              float pointerAngle = CalculatePointerAngle(m_internalValue);
              radius = m_scale.Radius;
              PointF pointerEnd = CalculatePointOnMeter(radius, m_scale.RadiansToDegrees(pointerAngle));

              GraphicsHelper.DrawLine(Canvas, m_scale.CenterPoint.X, m_scale.CenterPoint.Y, pointerEnd.X, pointerEnd.Y, m_pointerColor, 1);
              GraphicsHelper.FillEllipse(Canvas, m_PointerCenterRectF, m_ForeColor);
          }
        }

        /// <summary>
        /// Erases the previous readout with BackColor using the old rectangle, so longer earlier
        /// text is covered too. It then measures the new text, resizes the stored rectangle to fit
        /// it and moves it into place. For example, text measuring 40x16 in a 300x300 area at 0,0,
        /// with BottomCenter and zero offsets, lands at left (300 - 40) / 2 = 130 and top 2 * (300
        /// / 3) = 200.
        /// </summary>
        protected void DrawDisplayValue(Canvas Canvas, RectF rc)
        {
          GraphicsHelper.FillRectangle(Canvas, m_displayValue.Rectangle, BackColor);

          string strValue = GetDisplayValue(m_internalValue);

          Rect stringRect = GraphicsHelper.GetStringRect(Canvas, strValue, m_displayValue.Typeface, m_displayValue.FontSize, ForeColor);
          m_displayValue.Rectangle.Bottom = m_displayValue.Rectangle.Top + stringRect.Height();
          m_displayValue.Rectangle.Right = m_displayValue.Rectangle.Left + stringRect.Width();

          float horizontalShift = rc.Width() * (m_horizontalOffset / 100.0F);
          float verticalShift = rc.Height() * (m_verticalOffset / 100.0F);

          // Vertically, the text sits at the top, at one third or at two thirds of rc. Only the
          // middle and bottom rows add verticalShift. The default case covers BottomCenter, which
          // is the constructor's choice. It is the only case that also adds horizontalShift.
          switch (m_displayValueAlign)
          {
            case DisplayAlignment.TopLeft:
                m_displayValue.Rectangle.OffsetTo(rc.Left, rc.Top);
              break;

            case DisplayAlignment.TopCenter:
                m_displayValue.Rectangle.OffsetTo(rc.Left + (rc.Width() - m_displayValue.Rectangle.Width()) / 2, rc.Top);
              break;

            case DisplayAlignment.TopRight:
                m_displayValue.Rectangle.OffsetTo(rc.Right - m_displayValue.Rectangle.Width(), rc.Top);
              break;

            case DisplayAlignment.MiddleLeft:
                m_displayValue.Rectangle.OffsetTo(rc.Left, rc.Top + rc.Height()/3 + verticalShift);
              break;

            case DisplayAlignment.MiddleCenter:
                m_displayValue.Rectangle.OffsetTo(rc.Left + (rc.Width() - m_displayValue.Rectangle.Width()) / 2, rc.Top + rc.Height() / 3 + verticalShift);
              break;

            case DisplayAlignment.MiddleRight:
                m_displayValue.Rectangle.OffsetTo(rc.Right - m_displayValue.Rectangle.Width(), rc.Top + rc.Height() / 3 + verticalShift);
              break;

            case DisplayAlignment.BottomLeft:
                m_displayValue.Rectangle.OffsetTo(rc.Left, rc.Top + (2 * (rc.Height() / 3)) + verticalShift);
              break;

            case DisplayAlignment.BottomRight:
                m_displayValue.Rectangle.OffsetTo(rc.Right - m_displayValue.Rectangle.Width(), rc.Top + (2 * (rc.Height() / 3)) + verticalShift);
              break;

            default:
                m_displayValue.Rectangle.OffsetTo(rc.Left + (rc.Width() - m_displayValue.Rectangle.Width()) / 2 + horizontalShift, rc.Top + (2 * (rc.Height() / 3)) + verticalShift);
              break;
          }

          m_displayValue.Draw(Canvas, m_displayValue.Rectangle, strValue);
        }

        /// <summary>
        /// Converts value to angle
        /// </summary>
        protected float CalculatePointerAngle(double value)
        {
          // Maps the value linearly onto the sweep. With minValue 0, maxValue 100 and a value of
          // 25, the fraction is 0.25. If Range were 240 and MinAngle 150, the angle would be 0.25
          // * 240 + 150 = 210 degrees. When maxValue equals minValue, the double division yields
          // NaN or infinity instead of throwing.
          double fraction = (value - (double)m_scale.minValue) / (double)(m_scale.maxValue - m_scale.minValue);
          float degreeAngle = (float)fraction * m_scale.Range + m_scale.MinAngle;
          return m_scale.DegreesToRadians(degreeAngle);
        }

        /// <summary>
        /// Calculate the point on the meter given the angle (degrees)
        /// </summary>
        protected PointF CalculatePointOnMeter(float radius, float angle)
        {
          // An angle above 360 loses one full turn, for example 390 becomes 30, and its cosine and
          // sine are unchanged by this.
          float wrappedAngle = angle;

          if (wrappedAngle > 360)
            wrappedAngle -= 360;

          float radians = m_scale.DegreesToRadians(wrappedAngle);
          float cos = (float)Math.Cos(radians);
          float sin = (float)Math.Sin(radians);

          // The canvas y axis points down, so the angle grows clockwise from the three o'clock
          // direction around the scale's center.
          return new PointF(m_scale.CenterPoint.X + radius * cos, m_scale.CenterPoint.Y + radius * sin);
        }
    }
}
