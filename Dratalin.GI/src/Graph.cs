/*
 * Renders an interactive chart on an Android SurfaceView. Series data comes in through the X and Y
 * properties or is appended with AddPoint, is drawn into an off-screen bitmap, and is then copied
 * onto the surface. DrawGraph is the single render path: it calls OnDraw on the bitmap canvas,
 * which lays out border, title, legend and axes by shrinking m_plotRectangle, then draws grids,
 * area, bar and line series and the markers. Touch input goes first to the scale and gesture
 * detectors, then to MouseDown, MouseMove and MouseUp, which pan the axes, drag markers or report
 * cursor values; each pinch pushes the previous limits onto a stack that ZoomOut and ZoomNormal
 * pop. The data setters and rendering share drawLock, and the touch code converts pixels using
 * rectangles from the last draw, so rendering needs both the bitmap from OnLayout and a live
 * surface from SurfaceCreated.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
namespace Dratalin.GI
{ 
   public class Graph : SurfaceView, ISurfaceHolderCallback, GestureDetector.IOnGestureListener, ScaleGestureDetector.IOnScaleGestureListener
   {
      /// <summary>
      /// Number of plot slots the constructor creates. It sizes the default Plots, marker and
      /// legend arrays and indexes c_DefaultColors, which holds exactly two colors, so raising it
      /// needs more default colors. DrawMarker also spreads unplaced markers over MaxPlots + 1
      /// intervals.
      /// </summary>
      internal const int MaxPlots = 2;
      /// <summary>
      /// Backing delegates for the public events. The add and remove accessors below update them
      /// with a compare-and-swap loop, and the Raise helpers receive them as arguments.
      /// </summary>
      private EventHandler cursorChanged;
      private EventHandler zoomedIn;
      private EventHandler zoomedOut;
      private EventHandler zoomedNormal;
      private EventHandler xAxisScrollChanged;
      private EventHandler yLeftAxisScrollChanged;
      private EventHandler yRightAxisScrollChanged;
      private EventHandler beforePlotDraw;
      private EventHandler afterPlotDraw;
      /// <summary>
      /// Whole drawable area inside the padding, in bitmap coordinates with its origin at 0,0.
      /// OnLayout replaces it on each layout; OnDraw fills it as the background, and marker hit
      /// boxes reach 25 px past its bottom.
      /// </summary>
      private Android.Graphics.RectF m_DrawingRectangle; 
      /// <summary>
      /// Area where series are drawn. OnDraw rebuilds it on each pass by insetting the border area
      /// and letting title, legend and axes cut space from it. Touch, pinch and marker code then
      /// use it to convert between pixels and axis values, so those conversions reflect the last
      /// completed draw.
      /// </summary>
      private Android.Graphics.RectF m_plotRectangle = new Android.Graphics.RectF(); 
      private Android.Graphics.RectF m_xAxisRectangle = new Android.Graphics.RectF(); 
      private Android.Graphics.RectF m_yLeftAxisRectangle = new Android.Graphics.RectF(); 
      private Android.Graphics.RectF m_yRightAxisRectangle = new Android.Graphics.RectF(); 
      /// <summary>
      /// Strip along the bottom of the plot where marker handles are hit-tested before any pan;
      /// assigned near the end of each successful OnDraw.
      /// </summary>
      private Android.Graphics.RectF m_MarkerRectangle; 
      private Android.Graphics.RectF m_titleRectangle = new Android.Graphics.RectF(); 
      private Android.Graphics.RectF m_legendRectangle = new Android.Graphics.RectF(); 
      private Android.Graphics.Typeface m_Typeface; 
      private float m_FontSize; 
      private XAxis m_xAxis = new XAxis(); 
      private YAxis m_yLeftAxis = new YAxis(AxisPlacement.Left); 
      private YAxis m_yRightAxis = new YAxis(AxisPlacement.Right); 
      private Android.Graphics.Color m_ForeColor = Android.Graphics.Color.Black; 
      private Android.Graphics.Color m_BackColor = Android.Graphics.Color.White; 
      private Android.Graphics.Color m_BackgroundGradientColor = Android.Graphics.Color.White; 
      private Gradient m_BackgroundGradient; 
      private Android.Graphics.Color m_plotBackground = Android.Graphics.Color.Linen; 
      private Android.Graphics.Color m_plotBackgroundGradientColor = Android.Graphics.Color.White; 
      private Gradient m_plotBackgroundGradient; 
      /// <summary>
      /// When true, ApplyAutoScaling recomputes that axis's limits from the data on every draw. The
      /// first pinch zoom saves these flags and turns them off, so the zoomed limits survive later
      /// redraws.
      /// </summary>
      private bool m_xAutoScale = true; 
      private bool m_yLeftAutoScale = true; 
      private bool m_yRightAutoScale = true; 
      /// <summary>
      /// Number of series drawn: the row count of m_yValues clipped to m_maxPlots. The data setters
      /// and AddPoint update it, and every drawing loop runs up to it.
      /// </summary>
      private int m_plotCount; 
      private Grid m_majorGrid = new Grid(); 
      private Grid m_minorGrid = new Grid(); 
      private Border m_Border = new Border(); 
      private Title m_Title = new Title(); 
      private Legend m_Legend = new Legend(); 
      /// <summary>
      /// Legend text and visibility per plot slot. SetLegendLabels refreshes them from the Plot
      /// objects on each draw and reallocates them when the plot count changes.
      /// </summary>
      private string[] m_SeriesLabels; 
      private bool[] m_SeriesLabelsVisible; 
      /// <summary>
      /// While set, OnDraw returns at once. SuspendLayout and ResumeLayout toggle it so that
      /// several changes produce a single redraw.
      /// </summary>
      private bool m_bLayoutSuspended; 
      /// <summary>
      /// Re-entry guard for DrawGraph. A call made while a draw is running, for example from a draw
      /// event handler or from a setter that handler uses, is dropped rather than nested.
      /// </summary>
      private bool m_Drawing; 
      /// <summary>
      /// Starts true so that DrawGraph draws nothing until SurfaceCreated; SurfaceDestroyed sets it
      /// again.
      /// </summary>
      private bool m_SurfaceDestroyed = true; 
      /// <summary>
      /// drawLock is held while OnDraw renders and while the data setters swap arrays, so a render
      /// never sees a half-replaced data set. syncLock only wraps the copy of the finished bitmap
      /// onto the surface.
      /// </summary>
      private readonly object syncLock = new object(); 
      private readonly object drawLock = new object(); 
      private ISurfaceHolder m_Surface_Holder; 
      /// <summary>
      /// Off-screen render target, recreated by OnLayout at the size of m_DrawingRectangle. OnDraw
      /// paints into m_Canvas, and DrawGraph copies m_Bitmap onto the locked surface canvas.
      /// </summary>
      private Canvas m_Canvas; 
      private Bitmap m_Bitmap;

      private string[] m_XLabels; 
      /// <summary>
      /// Column count of m_yValues, that is, points per series. Line, area and bar drawing bound
      /// their loops by it.
      /// </summary>
      private int m_numberOfPoints; 
      private double[] m_xValues;
      private DateTime[] m_xDateValues; 
      /// <summary>
      /// X values used for drawing: either one row shared by all series or one row per series. Date
      /// inputs are stored here as DateTime ticks.
      /// </summary>
      private double[,] m_xVals;
      private DateTime[,] m_xDateVals; 
      /// <summary>
      /// Y data, with one row per series and one column per point; NaN marks a gap.
      /// </summary>
      private double[,] m_yValues; 
      /// <summary>
      /// Combined input in which row 0 holds X and each further row holds one Y series. It is kept
      /// only until another data setter clears it.
      /// </summary>
      private double[,] m_xyValues; 
      private Plot[] m_Plots; 
      /// <summary>
      /// Default series colors, one for each plot slot the constructor creates.
      /// </summary>
      private Android.Graphics.Color[] c_DefaultColors = new Android.Graphics.Color[] { Android.Graphics.Color.Red, Android.Graphics.Color.RoyalBlue };

      /// <summary>
      /// Registers the view as its own surface callback, creates the pinch and gesture detectors,
      /// hides the right Y axis, and fills the plot, legend label and marker arrays with MaxPlots
      /// defaults.
      /// </summary>
      public Graph(Context context, IAttributeSet attrs) : base(context, attrs)
      {
         this.m_Surface_Holder = this.Holder;
         this.m_Surface_Holder.AddCallback(this);
         this.m_ScaleDetector = new ScaleGestureDetector(context, this);
         this.m_GestureDetector = new GestureDetector(context, this);
         this.m_yRightAxis.Visible = false;
         this.m_Plots = new Plot[MaxPlots];
         for (int i = 0; i < MaxPlots; i++)
         {
            this.m_Plots[i] = new Plot(this.c_DefaultColors[i], PlotType.Line, "Label " + (i + 1).ToString());
         }
         this.m_SeriesLabels = new string[MaxPlots];
         this.m_SeriesLabelsVisible = new bool[MaxPlots];
         for (int i = 0; i < MaxPlots; i++)
         {
            this.m_SeriesLabels[i] = "Label " + (i + 1).ToString();
            this.m_SeriesLabelsVisible[i] = true;
         }
         for (int i = 0; i < MaxPlots; i++)
         {
            // m_Markers is created by its field initializer, which runs before this body, so its
            // slots already exist here.
            this.m_Markers[i] = new Marker(Android.Graphics.Color.Black, false);
         }
      }

      /// <summary>
      /// Raised when a touch lands inside the plot; the args carry the cursor readout.
      /// </summary>
      public event EventHandler CursorChanged
      {
         add
         {
            // Lock-free subscribe. A combined delegate is built from the value read, and
            // CompareExchange installs it only if the field still holds that value. If another
            // thread changed the field in the meantime, the returned value differs, the loop
            // retries from it, and no subscription is lost.
            EventHandler handler = this.cursorChanged;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.cursorChanged, (EventHandler)System.Delegate.Combine(comparand, value), comparand);
            }
            while (handler != comparand);
         }
         remove
         {
            // Same compare-and-swap loop as add, using Delegate.Remove. Removing a handler that is
            // not subscribed leaves the field as it was.
            EventHandler handler = this.cursorChanged;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.cursorChanged, (EventHandler)System.Delegate.Remove(comparand, value), comparand);
            }
            while (handler != comparand);
         }
      }

      /// <summary>
      /// Handlers receive the values wrapped in CursorEventArgs. The caller passes the event field
      /// itself, so the handlers invoked are those subscribed at the moment of the call.
      /// </summary>
      protected void RaiseEvent(EventHandler outputEvent, object[] values)
      {
         if (outputEvent != null)
         {
            CursorEventArgs e = new CursorEventArgs(values);
            outputEvent(this, e);
         }
      }

      /// <summary>
      /// Raised with null arguments when a pinch zoom ends. Subscription uses the same
      /// compare-and-swap loop as CursorChanged.
      /// </summary>
      public event EventHandler ZoomedIn
      {
         add
         {
            EventHandler handler = this.zoomedIn;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.zoomedIn, (EventHandler)System.Delegate.Combine(comparand, value), comparand);
            }
            while (handler != comparand);
         }
         remove
         {
            EventHandler handler = this.zoomedIn;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.zoomedIn, (EventHandler)System.Delegate.Remove(comparand, value), comparand);
            }
            while (handler != comparand);
         }
      }

      /// <summary>
      /// Raised by ZoomOut after one level of limits has been restored.
      /// </summary>
      public event EventHandler ZoomedOut
      {
         add
         {
            EventHandler handler = this.zoomedOut;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.zoomedOut, (EventHandler)System.Delegate.Combine(comparand, value), comparand);
            }
            while (handler != comparand);
         }
         remove
         {
            EventHandler handler = this.zoomedOut;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.zoomedOut, (EventHandler)System.Delegate.Remove(comparand, value), comparand);
            }
            while (handler != comparand);
         }
      }

      /// <summary>
      /// Raised by ZoomNormal after the limits from before the first pinch have been restored.
      /// </summary>
      public event EventHandler ZoomedNormal
      {
         add
         {
            EventHandler handler = this.zoomedNormal;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.zoomedNormal, (EventHandler)System.Delegate.Combine(comparand, value), comparand);
            }
            while (handler != comparand);
         }
         remove
         {
            EventHandler handler = this.zoomedNormal;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.zoomedNormal, (EventHandler)System.Delegate.Remove(comparand, value), comparand);
            }
            while (handler != comparand);
         }
      }

      /// <summary>
      /// Zoom events carry no data: handlers get null as their EventArgs and read the axes
      /// themselves.
      /// </summary>
      protected void RaiseZoomEvent(EventHandler outputEvent)
      {
         if (outputEvent != null)
         {
            outputEvent(this, null);
         }
      }
      /// <summary>
      /// Raised by a drag that moved the X axis; the args carry the new limits.
      /// </summary>
      public event EventHandler XAxisScrollChanged
      {
         add
         {
            EventHandler handler = this.xAxisScrollChanged;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.xAxisScrollChanged, (EventHandler)System.Delegate.Combine(comparand, value), comparand);
            }
            while (handler != comparand);
         }
         remove
         {
            EventHandler handler = this.xAxisScrollChanged;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.xAxisScrollChanged, (EventHandler)System.Delegate.Remove(comparand, value), comparand);
            }
            while (handler != comparand);
         }
      }

      /// <summary>
      /// Raised when a drag has a vertical component; the args carry the left Y axis limits.
      /// </summary>
      public event EventHandler YLeftAxisScrollChanged
      {
         add
         {
            EventHandler handler = this.yLeftAxisScrollChanged;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.yLeftAxisScrollChanged, (EventHandler)System.Delegate.Combine(comparand, value), comparand);
            }
            while (handler != comparand);
         }
         remove
         {
            EventHandler handler = this.yLeftAxisScrollChanged;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.yLeftAxisScrollChanged, (EventHandler)System.Delegate.Remove(comparand, value), comparand);
            }
            while (handler != comparand);
         }
      }

      /// <summary>
      /// Raised only while the right Y axis is visible and the drag moved vertically.
      /// </summary>
      public event EventHandler YRightAxisScrollChanged
      {
         add
         {
            EventHandler handler = this.yRightAxisScrollChanged;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.yRightAxisScrollChanged, (EventHandler)System.Delegate.Combine(comparand, value), comparand);
            }
            while (handler != comparand);
         }
         remove
         {
            EventHandler handler = this.yRightAxisScrollChanged;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.yRightAxisScrollChanged, (EventHandler)System.Delegate.Remove(comparand, value), comparand);
            }
            while (handler != comparand);
         }
      }

      /// <summary>
      /// Builds the args from the axis after it has moved, giving both the numeric and the date
      /// limits.
      /// </summary>
      protected void RaiseScrollEvent(EventHandler outputEvent, ScrollAxis Axis)
      {
         if (outputEvent != null)
         {
            AxisScrollEventArgs e = new AxisScrollEventArgs(Axis.MinValue, Axis.MaxValue, Axis.MinDateValue, Axis.MaxDateValue);
            outputEvent(this, e);
         }
      } 
      /// <summary>
      /// Raised inside the plot clip after the grids are drawn and before any series, so handlers
      /// can paint beneath the data.
      /// </summary>
      public event EventHandler BeforePlotDraw
      {
         add
         {
            EventHandler handler = this.beforePlotDraw;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.beforePlotDraw, (EventHandler)System.Delegate.Combine(comparand, value), comparand);
            }
            while (handler != comparand);
         }
         remove
         {
            EventHandler handler = this.beforePlotDraw;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.beforePlotDraw, (EventHandler)System.Delegate.Remove(comparand, value), comparand);
            }
            while (handler != comparand);
         }
      }

      /// <summary>
      /// Raised after all series are drawn and the clip has been restored, but before the markers,
      /// so handlers can draw over the data anywhere on the canvas.
      /// </summary>
      public event EventHandler AfterPlotDraw
      {
         add
         {
            EventHandler handler = this.afterPlotDraw;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.afterPlotDraw, (EventHandler)System.Delegate.Combine(comparand, value), comparand);
            }
            while (handler != comparand);
         }
         remove
         {
            EventHandler handler = this.afterPlotDraw;
            EventHandler comparand;
            do
            {
               comparand = handler;
               handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.afterPlotDraw, (EventHandler)System.Delegate.Remove(comparand, value), comparand);
            }
            while (handler != comparand);
         }
      }

      /// <summary>
      /// Hands subscribers the live canvas and a rectangle so they can draw into the frame being
      /// built.
      /// </summary>
      protected void RaiseDrawEvent(EventHandler outputEvent, Canvas Canvas, RectF rc)
      {
         if (outputEvent != null)
         {
            DrawEventArgs e = new DrawEventArgs(Canvas, rc);
            outputEvent(this, e);
         }
      } 




      /// <summary>
      /// Appearance setters store the value and redraw at once. Before the surface exists,
      /// DrawGraph returns without drawing.
      /// </summary>
      public Border Border
      {
         get
         {
            return this.m_Border;
         }
         set
         {
            this.m_Border = value;
            DrawGraph();
         }
      }
      public Typeface Typeface
      {
         get
         {
            return this.m_Typeface;
         }
         set
         {
            this.m_Typeface = value;
            DrawGraph();
         }
      }
      public float FontSize
      {
         get
         {
            return this.m_FontSize;
         }
         set
         {
            this.m_FontSize = value;
            DrawGraph();
         }
      }
      public Android.Graphics.Color ForeColor
      {
         get
         {
            return this.m_ForeColor;
         }
         set
         {
            this.m_ForeColor = value;
            DrawGraph();
         }
      }
      public Android.Graphics.Color BackColor
      {
         get
         {
            return this.m_BackColor;
         }
         set
         {
            this.m_BackColor = value;
            DrawGraph();
         }
      }
      public Title Title
      {
         get
         {
            return this.m_Title;
         }
         set
         {
            this.m_Title = value;
            DrawGraph();
         }
      }
      public Android.Graphics.Color BackgroundGradientColor
      {
         get
         {
            return this.m_BackgroundGradientColor;
         }
         set
         {
            this.m_BackgroundGradientColor = value;
            DrawGraph();
         }
      }
      public Gradient BackgroundGradient
      {
         get
         {
            return this.m_BackgroundGradient;
         }
         set
         {
            this.m_BackgroundGradient = value;
            DrawGraph();
         }
      }
      public Android.Graphics.Color PlotBackgroundColor
      {
         get
         {
            return this.m_plotBackground;
         }
         set
         {
            this.m_plotBackground = value;
            DrawGraph();
         }
      }
      public Android.Graphics.Color PlotBackgroundGradientColor
      {
         get
         {
            return this.m_plotBackgroundGradientColor;
         }
         set
         {
            this.m_plotBackgroundGradientColor = value;
            DrawGraph();
         }
      }
      public Gradient PlotBackgroundGradient
      {
         get
         {
            return this.m_plotBackgroundGradient;
         }
         set
         {
            this.m_plotBackgroundGradient = value;
            DrawGraph();
         }
      }
      /// <summary>
      /// The autoscale setters do not redraw; a change takes effect on the next draw.
      /// </summary>
      public bool XAxisAutoScale
      {
         get
         {
            return this.m_xAutoScale;
         }
         set
         {
            this.m_xAutoScale = value;
         }
      }
      public bool YLeftAxisAutoScale
      {
         get
         {
            return this.m_yLeftAutoScale;
         }
         set
         {
            this.m_yLeftAutoScale = value;
         }
      }
      public bool YRightAxisAutoScale
      {
         get
         {
            return this.m_yRightAutoScale;
         }
         set
         {
            this.m_yRightAutoScale = value;
         }
      }
      public Grid MajorGrid
      {
         get
         {
            return this.m_majorGrid;
         }
         set
         {
            this.m_majorGrid = value;
            DrawGraph();
         }
      }
      public Grid MinorGrid
      {
         get
         {
            return this.m_minorGrid;
         }
         set
         {
            this.m_minorGrid = value;
            DrawGraph();
         }
      }
      public Legend Legend
      {
         get
         {
            return this.m_Legend;
         }
         set
         {
            this.m_Legend = value;
            DrawGraph();
         }
      }
      /// <summary>
      /// Custom X tick labels. A non-empty array becomes TickLabels placed at their index and
      /// switches the axis to Custom format; for example {"Q1","Q2","Q3"} puts labels at X = 0, 1
      /// and 2. Null or empty on a Custom axis reverts it to Default; otherwise the axis only
      /// refreshes its labels.
      /// </summary>
      public string[] XLabels
      {
         get
         {
            return this.m_XLabels;
         }
         set
         {
            this.m_XLabels = value;
            if (this.m_XLabels != null && this.m_XLabels.Length > 0)
            {
               ArrayList tickLabels = new ArrayList(this.m_XLabels.Length);
               for (int i = 0; i < this.m_XLabels.Length; i++)
               {
                  tickLabels.Add(new TickLabel(i, this.m_XLabels[i]));
               }
               this.m_xAxis.LabelFormat = LabelFormat.Custom;
               this.m_xAxis.Labels = tickLabels;
            }
            else if (this.m_xAxis.LabelFormat == LabelFormat.Custom)
            {
               this.m_xAxis.LabelFormat = LabelFormat.Default;
            }
            else
            {
               this.m_xAxis.UpdateLabels();
            }
            DrawGraph();
         }
      }
      public double[] XValues
      {
         get
         {
            return this.m_xValues;
         }
         set
         {
            // The lock keeps a render from reading the X arrays halfway through their replacement.
            lock (this.drawLock)
            {
               // The array must not be null, because its Length is read unconditionally. It is
               // copied into a one-row m_xVals that the series share, and the date and combined
               // inputs are dropped so they cannot override it.
               this.m_xValues = value;
               this.m_xVals = new double[1, this.m_xValues.Length];
               for (int i = 0; i < this.m_xValues.Length; i++)
               {
                  this.m_xVals[0, i] = this.m_xValues[i];
               }
               this.m_xDateValues = null;
               this.m_xyValues = null;
            }
         }
      }
      public DateTime[] XDateValues
      {
         get
         {
            return this.m_xDateValues;
         }
         set
         {
            lock (this.drawLock)
            {
               // Dates become DateTime ticks in a one-row m_xVals; null clears the drawing X data
               // entirely.
               this.m_xDateValues = value;
               if (this.m_xDateValues != null)
               {
                  this.m_xVals = new double[1, this.m_xDateValues.Length];
                  for (int i = 0; i < this.m_xDateValues.Length; i++)
                  {
                     this.m_xVals[0, i] = this.m_xDateValues[i].Ticks;
                  }
               }
               else
               {
                  this.m_xVals = null;
               }
               this.m_xyValues = null;
            }
         }
      }
      /// <summary>
      /// Sets per-series X rows directly. The array reference is stored, not copied, so later edits
      /// by the caller show on the next draw.
      /// </summary>
      public double[,] XSeriesValues
      {
         get
         {
            return this.m_xVals;
         }
         set
         {
            lock (this.drawLock)
            {
               this.m_xVals = value;
               this.m_xDateVals = null;
               this.m_xyValues = null;
            }
         }
      }
      /// <summary>
      /// Converts each date to ticks in a new array of the same shape, one row per series; null
      /// clears the drawing X data.
      /// </summary>
      public DateTime[,] XSeriesDateValues
      {
         get
         {
            return this.m_xDateVals;
         }
         set
         {
            lock (this.drawLock)
            {
               this.m_xDateVals = value;
               if (this.m_xDateVals != null)
               {
                  this.m_xVals = new double[this.m_xDateVals.GetLength(0), this.m_xDateVals.GetLength(1)];
                  for (int j = 0; j < this.m_xDateVals.GetLength(1); j++)
                  {
                     for (int i = 0; i < this.m_xDateVals.GetLength(0); i++)
                     {
                        this.m_xVals[i, j] = this.m_xDateVals[i, j].Ticks;
                     }
                  }
               }
               else
               {
                  this.m_xVals = null;
               }
               this.m_xyValues = null;
            }
         }
      }
      /// <summary>
      /// Rows are series and columns are points. For example, a 3 x 100 array with two plot slots
      /// gives m_plotCount 2 and m_numberOfPoints 100, so the third row is never drawn. A null
      /// value clears the data but leaves both counts as they were.
      /// </summary>
      public double[,] YValues
      {
         get
         {
            return this.m_yValues;
         }
         set
         {
            lock (this.drawLock)
            {
               this.m_yValues = value;
               if (this.m_yValues != null)
               {
                  this.m_plotCount = System.Math.Min(this.m_yValues.GetLength(0), this.m_maxPlots);
                  this.m_numberOfPoints = this.m_yValues.GetLength(1);
               }
               this.m_xyValues = null;
            }
         }
      }
      public double[,] XYValues
      {
         get
         {
            return this.m_xyValues;
         }
         set
         {
            lock (this.drawLock)
            {
               this.m_xyValues = value;
               if (this.m_xyValues != null)
               {
                  // One series fewer than the input has rows, because row 0 is X.
                  this.m_plotCount = System.Math.Min(this.m_xyValues.GetLength(0) - 1, this.m_maxPlots);
                  this.m_numberOfPoints = this.m_xyValues.GetLength(1);
                  this.m_yValues = new double[this.m_xyValues.GetLength(0) - 1, this.m_numberOfPoints];
                  // Array.Copy walks a rectangular array in row-major order. For a 3 x 4 input,
                  // elements 4 to 11 (rows 1 and 2) become a 2 x 4 m_yValues, and the first 4
                  // elements (row 0) become the one-row m_xVals below.
                  System.Array.Copy(this.m_xyValues, this.m_numberOfPoints, this.m_yValues, 0, this.m_xyValues.Length - this.m_numberOfPoints);
                  this.m_xVals = new double[1, this.m_numberOfPoints];
                  System.Array.Copy(this.m_xyValues, 0, this.m_xVals, 0, this.m_numberOfPoints);
               }
            }
         }
      }
      public XAxis XAxis
      {
         get
         {
            return this.m_xAxis;
         }
         set
         {
            this.m_xAxis = value;
            DrawGraph();
         }
      }
      public YAxis YLeftAxis
      {
         get
         {
            return this.m_yLeftAxis;
         }
         set
         {
            this.m_yLeftAxis = value;
            DrawGraph();
         }
      }
      public YAxis YRightAxis
      {
         get
         {
            return this.m_yRightAxis;
         }
         set
         {
            this.m_yRightAxis = value;
            DrawGraph();
         }
      }
      /// <summary>
      /// Replacing the plots sets m_maxPlots to the new length and clips m_plotCount to it; a null
      /// array disables all series.
      /// </summary>
      public Plot[] Plots
      {
         get
         {
            return this.m_Plots;
         }
         set
         {
            lock (this.drawLock)
            {
               this.m_Plots = value;
               if (this.m_Plots != null)
               {
                  this.m_maxPlots = this.m_Plots.Length;
               }
               else
               {
                  this.m_maxPlots = 0;
               }
               if (this.m_yValues != null)
               {
                  this.m_plotCount = System.Math.Min(this.m_yValues.GetLength(0), this.m_maxPlots);
               }
            }
            DrawGraph();
         }
      }
      /// <summary>
      /// Checked when a pinch begins and on each scale step, so turning it off during a pinch stops
      /// further scaling.
      /// </summary>
      public bool AllowZoom
      {
         get
         {
            return this.m_bAllowZoom;
         }
         set
         {
            this.m_bAllowZoom = value;
         }
      }
      public Bitmap BackgroundBitmap
      {
         get
         {
            return this.m_backgroundBitmap;
         }
         set
         {
            this.m_backgroundBitmap = value;
            DrawGraph();
         }
      }
      public Bitmap PlotBackgroundBitmap
      {
         get
         {
            return this.m_plotBackgroundBitmap;
         }
         set
         {
            this.m_plotBackgroundBitmap = value;
            DrawGraph();
         }
      }
      /// <summary>
      /// MouseDown hit-tests markers in index order, so when handles overlap the lower index is
      /// grabbed.
      /// </summary>
      public Marker[] Markers
      {
         get
         {
            return this.m_Markers;
         }
         set
         {
            this.m_Markers = value;
            DrawGraph();
         }
      }
      /// <summary>
      /// Layout rectangles from the most recent draw, for callers that position extra drawing or
      /// hit tests; OnDraw replaces them on each pass.
      /// </summary>
      public Android.Graphics.RectF PlotRectangle
      {
         get
         {
            return this.m_plotRectangle;
         }
      }
      public Android.Graphics.RectF TitleRectangle
      {
         get
         {
            return this.m_titleRectangle;
         }
      }
      public Android.Graphics.RectF LegendRectangle
      {
         get
         {
            return this.m_legendRectangle;
         }
      }
      public Android.Graphics.RectF XAxisRectangle
      {
         get
         {
            return this.m_xAxisRectangle;
         }
      }
      public Android.Graphics.RectF LeftYAxisRectangle
      {
         get
         {
            return this.m_yLeftAxisRectangle;
         }
      }
      public Android.Graphics.RectF RightYAxisRectangle
      {
         get
         {
            return this.m_yRightAxisRectangle;
         }
      }
      /// <summary>
      /// When true, OnDraw marks all three axes for a full redraw. Operate clears it for one draw,
      /// and OnDraw sets it back at its end.
      /// </summary>
      private bool m_FullRefresh = true; 
      /// <summary>
      /// Cursor readout: slot 0 is X, followed by one Y per series. CalculateCursorValues replaces
      /// it with an array sized m_plotCount + 1, and it is passed to CursorChanged and to marker
      /// handlers.
      /// </summary>
      private object[] m_CursorValues = new object[3]; 
      /// <summary>
      /// Last drag point in bitmap coordinates. Null means no pan is in progress, which makes
      /// SetScales ignore the next step.
      /// </summary>
      private Android.Graphics.PointF m_MousePosition;
      private GestureDetector m_GestureDetector;
      private bool m_bAllowZoom = true;
      private Bitmap m_backgroundBitmap;
      private Bitmap m_plotBackgroundBitmap;
      private Marker[] m_Markers = new Marker[MaxPlots];
      /// <summary>
      /// Index of the marker being dragged, or -1 when none is.
      /// </summary>
      private int m_ActiveMarkerIndex = -1;
      /// <summary>
      /// Number of plot slots, kept equal to the length of the Plots array.
      /// </summary>
      private int m_maxPlots = MaxPlots;

      private ScaleGestureDetector m_ScaleDetector;
      /// <summary>
      /// True between an allowed pinch begin and the matching pinch end.
      /// </summary>
      private bool m_bInZoom;
      /// <summary>
      /// Pinch history. Each entry is a six-element array holding the X, left Y and right Y minimum
      /// and maximum taken before that pinch. It is null whenever the view is not zoomed, and the
      /// first pinch creates it.
      /// </summary>
      private Stack m_ZoomStack;
      /// <summary>
      /// Autoscale flags saved before the first pinch and restored when the zoom stack empties.
      /// </summary>
      private bool m_xAutoScaled;
      private bool m_yLeftAutoScaled;
      private bool m_yRightAutoScaled;
      /// <summary>
      /// Pinch focus in bitmap coordinates.
      /// </summary>
      private float m_xFocus;
      private float m_yFocus;
      /// <summary>
      /// Axis values under the pinch focus, captured once when the pinch begins. ZoomScale
      /// centres the new span on these.
      /// </summary>
      private double m_xOrigin;
      /// <summary>
      /// Left and right Y values under the pinch focus, measured up from the plot bottom.
      /// </summary>
      private double m_yLeftOrigin;
      private double m_yRightOrigin; 
      /// <summary>
      /// The scale and gesture detectors see every event first. While a pinch is in progress, the
      /// event is not also treated as a drag or a marker move.
      /// </summary>
      public override bool OnTouchEvent(MotionEvent ev)
      {
         // The detectors' return values are ignored; this method decides for itself whether the
         // event is handled.
         this.m_ScaleDetector.OnTouchEvent(ev);
         this.m_GestureDetector.OnTouchEvent(ev);
         if (this.m_ScaleDetector.IsInProgress)
         {
            return true;
         }
         // Other actions, such as a second finger going down, fall to the default case and are
         // reported as unhandled.
         switch (ev.Action)
         {
            case MotionEventActions.Down:
               this.MouseDown(ev);
               return true;
            case MotionEventActions.Move:
               this.MouseMove(ev);
               return true;
            case MotionEventActions.Up:
               this.MouseUp(ev);
               return true;
            default:
               return false;
         }
      }
      bool GestureDetector.IOnGestureListener.OnDown(MotionEvent ev)
      {
         // not used
         return false;
      }
      /// <summary>
      /// Pages the view by one whole span in the fling direction. A quick marker drag is no fling:
      /// the detector sees the Up before MouseUp ends the drag.
      /// </summary>
      bool GestureDetector.IOnGestureListener.OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
      {
         if (this.m_ActiveMarkerIndex == -1)
         {
            this.ScrollFling(e1, e2, velocityX, velocityY);
         }
         return false;
      }
      void GestureDetector.IOnGestureListener.OnLongPress(MotionEvent ev)
      {
         // not used
      }
      /// <summary>
      /// Dragging is handled by MouseMove from the raw events, not by this callback.
      /// </summary>
      bool GestureDetector.IOnGestureListener.OnScroll(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
      {
         return true;
      }
      void GestureDetector.IOnGestureListener.OnShowPress(MotionEvent ev)
      {
         // not used
      }
      bool GestureDetector.IOnGestureListener.OnSingleTapUp(MotionEvent ev)
      {
         return true;
      }

      /// <summary>
      /// Runs once per pinch. It records the axis values under the focus and pushes the current
      /// limits; returning true lets the detector keep sending scale steps.
      /// </summary>
      bool ScaleGestureDetector.IOnScaleGestureListener.OnScaleBegin(ScaleGestureDetector detector)
      {
         // The first finger's drag ends here, so lifting the fingers after the pinch pans nothing.
         this.m_MousePosition = null;
         if (this.m_bAllowZoom)
         {
            // The focus is in view coordinates. The plot rectangle is in bitmap coordinates, which
            // are shifted by the padding, so the padding is taken off as MouseDown does.
            this.m_xFocus = detector.FocusX - this.PaddingLeft; 
            this.m_yFocus = detector.FocusY - this.PaddingTop; 
            // Axis units per pixel. Example: a span of 100 from 0 over 500 px gives 0.2 units per
            // px, so a focus 150 px right of the plot's left edge gives the value 30. An inverted
            // axis measures from the other edge.
            double xUnitsPerPixel = (this.m_xAxis.MaxValue - this.m_xAxis.MinValue) / m_plotRectangle.Width();
            this.m_xOrigin = this.m_xAxis.MinValue + xUnitsPerPixel * (this.m_xAxis.AxisType != AxisType.Inverted ? m_xFocus - m_plotRectangle.Left : m_plotRectangle.Right - m_xFocus);
            double yUnitsPerPixel = (this.m_yLeftAxis.MaxValue - this.m_yLeftAxis.MinValue) / m_plotRectangle.Height();
            // Screen Y grows downward, so the value is measured up from the plot bottom.
            this.m_yLeftOrigin = this.m_yLeftAxis.MinValue + yUnitsPerPixel * (this.m_yLeftAxis.AxisType != AxisType.Inverted ? this.m_plotRectangle.Bottom - this.m_yFocus : this.m_yFocus - this.m_plotRectangle.Top);
            yUnitsPerPixel = (this.m_yRightAxis.MaxValue - this.m_yRightAxis.MinValue) / this.m_plotRectangle.Height();
            this.m_yRightOrigin = this.m_yRightAxis.MinValue + yUnitsPerPixel * (this.m_yRightAxis.AxisType != AxisType.Inverted ? this.m_plotRectangle.Bottom - this.m_yFocus : this.m_yFocus - this.m_plotRectangle.Top);
            // The autoscale flags are saved only on the first zoom and then turned off, so the next
            // draw keeps the zoom. Later pinches stack on top of that saved state.
            if (this.m_ZoomStack == null)
            {
               this.m_ZoomStack = new Stack();
               this.m_xAutoScaled = this.XAxisAutoScale;
               this.m_yLeftAutoScaled = this.YLeftAxisAutoScale;
               this.m_yRightAutoScaled = this.YRightAxisAutoScale;
               this.XAxisAutoScale = false;
               this.YLeftAxisAutoScale = false;
               this.YRightAxisAutoScale = false;
            }
            // The limits are saved before any scaling, so ZoomOut returns to the view as it was
            // when this pinch began.
            double[] limits = new double[]
            {
               this.m_xAxis.MinValue,
               this.m_xAxis.MaxValue,
               this.m_yLeftAxis.MinValue,
               this.m_yLeftAxis.MaxValue,
               this.m_yRightAxis.MinValue,
               this.m_yRightAxis.MaxValue
            };
            this.m_ZoomStack.Push(limits);
            this.m_bInZoom = true;
         }
         return true;
      }

      // Called repeatedly by the system as it scales
      bool ScaleGestureDetector.IOnScaleGestureListener.OnScale(ScaleGestureDetector detector)
      {
         // Each step rescales from the current limits, so the step factors compound: two steps of
         // 1.1 narrow a span of 100 to about 82.6.
         if (this.m_bAllowZoom && this.m_bInZoom)
         {
            ZoomScale(detector);
         }
         return true;
      }

      // Called when the user ends the zoom gesture
      void ScaleGestureDetector.IOnScaleGestureListener.OnScaleEnd(ScaleGestureDetector detector)
      {
         // The final factor is applied once more, then ZoomedIn is raised. The in-zoom flag is
         // cleared even when zooming was off.
         if (this.m_bAllowZoom && this.m_bInZoom)
         {
            ZoomScale(detector);
            this.RaiseZoomEvent(this.zoomedIn);
         }
         this.m_bInZoom = false;
      }

      /// <summary>
      /// Touch coordinates are in view space while the bitmap is drawn at the padding offset, so
      /// the padding is subtracted before the point is compared with the layout rectangles.
      /// </summary>
      private void MouseDown(MotionEvent ev)
      {
         float x = ev.GetX() - this.PaddingLeft;
         float y = ev.GetY() - this.PaddingTop;
         // The marker strip overlaps the bottom 25 px of the plot and is tested first, so a touch
         // there never starts a pan. Only the first visible marker whose handle contains the point
         // is grabbed, and a touch in the strip that misses every handle does nothing.
         if (this.m_MarkerRectangle.Contains(x, y))
         {
            if (this.m_Markers != null)
            {
               for (int i = 0; i < this.m_Markers.Length; i++)
               {
                  if (this.m_Markers[i] != null && this.m_Markers[i].Visible && this.m_Markers[i].Rect.Contains(x, y))
                  {
                     this.m_ActiveMarkerIndex = i;
                     // Cursor values are recalculated for the grabbed position; the marker-changed
                     // event waits for the first move or the lift.
                     this.CalculateCursorValues(x);
                     DrawGraph();
                     return;
                  }
               }
               return;
            }
         }
         else if (this.m_plotRectangle.Contains(x, y))
         {
            // Starts a pan from this point and reports the cursor readout under the finger.
            this.m_MousePosition = new Android.Graphics.PointF(x, y);
            this.CalculateCursorValues(x);
            this.RaiseEvent(this.cursorChanged, this.m_CursorValues);
         }
      }
      /// <summary>
      /// Moves the grabbed marker, or pans by the distance from the previous point.
      /// </summary>
      private void MouseMove(MotionEvent ev)
      {
         float x = ev.GetX() - this.PaddingLeft;
         float y = ev.GetY() - this.PaddingTop;
         // A move inside the strip with no marker grabbed does nothing, and it does not pan
         // either.
         if (this.m_MarkerRectangle.Contains(x, y))
         {
            if (this.m_Markers != null && this.m_ActiveMarkerIndex > -1)
            {
               int activeMarkerIndex = this.m_ActiveMarkerIndex;
               this.m_Markers[activeMarkerIndex].XPosition = x;
               // The handle is a 50 px wide box centred on the new X, reaching from 25 px above
               // the plot bottom to 25 px below the drawing area.
               this.m_Markers[activeMarkerIndex].Rect = new Android.Graphics.RectF(this.m_Markers[activeMarkerIndex].XPosition - 25f, this.m_plotRectangle.Bottom - 25f, this.m_Markers[activeMarkerIndex].XPosition + 25f, this.m_DrawingRectangle.Bottom + 25f);
               this.CalculateCursorValues(x);
               this.m_Markers[activeMarkerIndex].RaiseMarkerChanged(this.m_CursorValues);
               DrawGraph();
               return;
            }
         }
         else if (this.m_plotRectangle.Contains(x, y))
         {
            Android.Graphics.PointF currentMousePoint = new Android.Graphics.PointF(x, y);
            // SetScales does nothing when m_MousePosition is null, for example after a touch that
            // began outside the plot. The point stored next makes the following move the first pan
            // step.
            this.SetScales(this.m_MousePosition, currentMousePoint);
            this.m_MousePosition = currentMousePoint;
            DrawGraph();
         }
      }
      /// <summary>
      /// Ends a touch: it finishes a marker drag or a pan, then clears all drag state.
      /// </summary>
      private void MouseUp(MotionEvent ev)
      {
         float x = ev.GetX() - this.PaddingLeft;
         float y = ev.GetY() - this.PaddingTop;
         // Lifting inside the strip ends a drag at the final position, releases the grab and
         // reports the marker's final values.
         if (this.m_MarkerRectangle.Contains(x, y))
         {
            if (this.m_Markers != null && this.m_ActiveMarkerIndex > -1)
            {
               int activeMarkerIndex = this.m_ActiveMarkerIndex;
               this.m_Markers[activeMarkerIndex].XPosition = x;
               this.m_Markers[activeMarkerIndex].Rect = new Android.Graphics.RectF(this.m_Markers[activeMarkerIndex].XPosition - 25f, this.m_plotRectangle.Bottom - 25f, this.m_Markers[activeMarkerIndex].XPosition + 25f, this.m_DrawingRectangle.Bottom + 25f);
               this.CalculateCursorValues(x);
               this.m_ActiveMarkerIndex = -1;
               this.m_Markers[activeMarkerIndex].RaiseMarkerChanged(this.m_CursorValues);
               DrawGraph();
            }
         }
         else if (this.m_plotRectangle.Contains(x, y))
         {
            // A lift inside the plot applies the last pan step before the drag state is cleared
            // below.
            Android.Graphics.PointF currentMousePoint = new Android.Graphics.PointF(x, y);
            this.SetScales(this.m_MousePosition, currentMousePoint);
            DrawGraph();
         }
         // Cleared on every lift, so the next touch cannot pan from a stale point or drag a
         // marker it did not touch, and flings page again.
         this.m_MousePosition = null;
         this.m_ActiveMarkerIndex = -1;
      }

      /// <summary>
      /// Restores one level of limits. OnDraw is skipped between SuspendLayout and ResumeLayout, so
      /// the six limit changes produce a single redraw. An exception during the restore is
      /// swallowed, and the redraw still follows.
      /// </summary>
      private void miZoomOut_Click(object sender, System.EventArgs e)
      {
         if (this.m_ZoomStack != null)
         {
            this.SuspendLayout();
            try
            {
               double[] limits = (double[])this.m_ZoomStack.Pop();
               this.m_xAxis.SetMin(limits[0]);
               this.m_xAxis.SetMax(limits[1]);
               this.m_yLeftAxis.SetMin(limits[2]);
               this.m_yLeftAxis.SetMax(limits[3]);
               this.m_yRightAxis.SetMin(limits[4]);
               this.m_yRightAxis.SetMax(limits[5]);
               // When the last level has been popped, the saved autoscale flags come back and the
               // stack is dropped, so the next pinch saves the flags again.
               if (this.m_ZoomStack.Count == 0)
               {
                  this.XAxisAutoScale = this.m_xAutoScaled;
                  this.YLeftAxisAutoScale = this.m_yLeftAutoScaled;
                  this.YRightAxisAutoScale = this.m_yRightAutoScaled;
                  this.m_ZoomStack = null;
               }
            }
            catch
            {
            }
            this.ResumeLayout();
            this.RaiseZoomEvent(this.zoomedOut);
            // Markers keep their pixel positions while the limits under them change, so each
            // visible marker's values are recomputed and reported.
            if (this.m_Markers != null)
            {
               for (int i = 0; i < this.m_Markers.Length; i++)
               {
                  if (this.m_Markers[i] != null && this.m_Markers[i].Visible)
                  {
                     this.CalculateCursorValues(this.m_Markers[i].XPosition);
                     this.m_Markers[i].RaiseMarkerChanged(this.m_CursorValues);
                  }
               }
            }
         }
      }
      /// <summary>
      /// Returns to the view from before the first pinch. The loop pops every level and keeps the
      /// last one popped, the bottom of the stack; for example, pinches that pushed A, B and C pop
      /// C, B and A, leaving A.
      /// </summary>
      private void miZoomNormal_Click(object sender, System.EventArgs e)
      {
         if (this.m_ZoomStack != null)
         {
            this.SuspendLayout();
            try
            {
               double[] limits = null;
               while (this.m_ZoomStack.Count > 0)
               {
                  limits = (double[])this.m_ZoomStack.Pop();
               }
               // A non-null stack holds at least one entry, because it is created together with a
               // push and dropped when emptied, so limits is set here.
               this.m_xAxis.SetMin(limits[0]);
               this.m_xAxis.SetMax(limits[1]);
               this.m_yLeftAxis.SetMin(limits[2]);
               this.m_yLeftAxis.SetMax(limits[3]);
               this.m_yRightAxis.SetMin(limits[4]);
               this.m_yRightAxis.SetMax(limits[5]);
               this.XAxisAutoScale = this.m_xAutoScaled;
               this.YLeftAxisAutoScale = this.m_yLeftAutoScaled;
               this.YRightAxisAutoScale = this.m_yRightAutoScaled;
               this.m_ZoomStack = null;
            }
            catch
            {
            }
            this.ResumeLayout();
            this.RaiseZoomEvent(this.zoomedNormal);
            if (this.m_Markers != null)
            {
               for (int i = 0; i < this.m_Markers.Length; i++)
               {
                  if (this.m_Markers[i] != null && this.m_Markers[i].Visible)
                  {
                     CalculateCursorValues(this.m_Markers[i].XPosition);
                     this.m_Markers[i].RaiseMarkerChanged(this.m_CursorValues);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Enables drawing and renders the first frame onto the new surface.
      /// </summary>
      public void SurfaceCreated(ISurfaceHolder holder)
      {
         this.m_SurfaceDestroyed = false;
         DrawGraph();
      }
      /// <summary>
      /// Single render path. OnDraw paints the off-screen bitmap under drawLock; then the surface
      /// canvas is locked, the bitmap is copied at the padding offset, and the frame is posted.
      /// </summary>
      private void DrawGraph()
      {
         Canvas canvas = null;
         if (!this.m_Drawing && !m_SurfaceDestroyed)
         {
            try
            {
               this.m_Drawing = true;
               lock (this.drawLock)
               {
                  // OnDraw is called directly on the bitmap canvas rather than through
                  // invalidation, so a setter that calls DrawGraph redraws synchronously on its
                  // own thread whenever drawing is possible.
                  this.OnDraw(m_Canvas);
               }
               // LockCanvas can return null when the surface is not ready. The copy and the post
               // are then skipped, though the bitmap has already been updated.
               canvas = this.m_Surface_Holder.LockCanvas();
               lock (this.syncLock)
               {
                  if (canvas != null)
                  {
                     // Drawn at the padding offset because m_DrawingRectangle starts at 0,0.
                     canvas.DrawBitmap(m_Bitmap, this.PaddingLeft, this.PaddingTop, null);
                  }
               }
            }
            finally
            {
               if (canvas != null)
               {
                  m_Surface_Holder.UnlockCanvasAndPost(canvas);
               }
               // Cleared in finally so that a failed draw does not block all later draws.
               this.m_Drawing = false;
            }
         }
      }
      public void SurfaceDestroyed(ISurfaceHolder holder)
      {
         this.m_SurfaceDestroyed = true;
      }
      /// <summary>
      /// Size changes reach the view through OnLayout, which rebuilds the bitmap.
      /// </summary>
      public void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int w, int h)
      {
      }
      protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
      {
         // The measure spec is passed both as the desired size and as the spec; for an exact spec
         // this yields the spec's size.
         int width = ResolveSize(widthMeasureSpec, widthMeasureSpec);
         int height = ResolveSize(heightMeasureSpec, heightMeasureSpec);
         this.SetMeasuredDimension(width, height);
      }
      protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
      {
         base.OnLayout(changed, left, top, right, bottom);
         // Size inside the padding, with its origin at 0,0 because the bitmap is later drawn at
         // the padding offset. For example, a 400 x 300 view with 10 px padding on every side
         // gives a 380 x 280 rectangle.
         this.m_DrawingRectangle = new Android.Graphics.RectF(0f, 0f, base.Right - this.PaddingRight - base.Left - this.PaddingLeft, base.Bottom - this.PaddingBottom - base.Top - this.PaddingTop);
         // The old bitmap is freed; a zero-size area gets a 1x1 bitmap, as CreateBitmap fails for it.
         if (this.m_Bitmap != null)
            this.m_Bitmap.Recycle();
         this.m_Bitmap = Bitmap.CreateBitmap(System.Math.Max(1, (int)this.m_DrawingRectangle.Width()), System.Math.Max(1, (int)this.m_DrawingRectangle.Height()), Bitmap.Config.Argb8888);
         // The canvas is rebound to the new bitmap before the redraw below paints into it.
         this.m_Canvas = new Canvas();
         this.m_Canvas.SetBitmap(m_Bitmap);
         DrawGraph();
      }
      /// <summary>
      /// Builds the frame in a fixed order: background and autoscaling, border and background
      /// bitmap, then title, legend and axes, each taking space from m_plotRectangle, and finally
      /// series, AfterPlotDraw and markers. Any exception replaces the whole area with the plot
      /// background color and is logged.
      /// </summary>
      protected override void OnDraw(Canvas canvas)
      {
         if (this.m_bLayoutSuspended)
         {
            return;
         }
         try
         {
            GraphicsHelper.GradientFillRectangle(canvas, this.m_DrawingRectangle, this.BackColor, this.m_BackgroundGradientColor, this.m_BackgroundGradient);
            // Limits are settled before any axis is measured or drawn, so labels and scaling use
            // the same values.
            this.ApplyAutoScaling();
            Android.Graphics.RectF insideBorder = this.m_Border.Draw(canvas, this.m_DrawingRectangle);
            if (this.m_backgroundBitmap != null)
            {
               // The background bitmap is stretched over the area inside the border.
               GraphicsHelper.DrawBitmap(canvas, this.m_backgroundBitmap, new Android.Graphics.Rect(0, 0, this.m_backgroundBitmap.Width, this.m_backgroundBitmap.Height), insideBorder);
            }
            this.m_plotRectangle = insideBorder;
            // An 8 px margin inside the border.
            this.m_plotRectangle = GraphicsHelper.InflateRect(this.m_plotRectangle, -8f, -8f);
            float top = this.m_plotRectangle.Top;
            float heightBeforeTitle = this.m_plotRectangle.Height();
            this.m_plotRectangle = this.m_Title.Draw(canvas, this.m_plotRectangle);
            // The title strip is the height the title took. For example, 300 px of height before
            // the title and 270 px after it give a 30 px strip starting at the old top. Without a
            // visible title, the rectangle is empty.
            if (this.m_Title.Visible && this.m_Title.Text != string.Empty)
            {
               this.m_titleRectangle = new Android.Graphics.RectF(this.m_plotRectangle.Left, top, this.m_plotRectangle.Left + this.m_plotRectangle.Width(), top + (heightBeforeTitle - this.m_plotRectangle.Height()));
            }
            else
            {
               this.m_titleRectangle = new Android.Graphics.RectF();
            }
            this.SetLegendLabels();
            this.m_plotRectangle = this.m_Legend.Draw(canvas, this.m_plotRectangle);
            // Legend.Draw returns the space left for the plot, and the legend's own rectangle is
            // kept for callers.
            this.m_legendRectangle = this.m_Legend.LegendRectangle;
            // Operate turns this off for one draw so the axes are not forced to redraw;
            // autoscaling can still flag them.
            if (this.m_FullRefresh)
            {
               this.m_xAxis.m_bRedraw = true;
               this.m_yLeftAxis.m_bRedraw = true;
               this.m_yRightAxis.m_bRedraw = true;
            }
            // Y comes before X: DrawYAxis reserves the X axis height at the bottom and records the
            // left Y axis rectangle, whose bottom DrawXAxis uses as its top.
            this.DrawYAxis(canvas);
            this.DrawXAxis(canvas);
            this.DrawPlots(canvas);
            this.RaiseDrawEvent(this.afterPlotDraw, canvas, this.m_plotRectangle);
            // Hit strip for marker handles: 2 px in from each side of the plot, reaching from 25
            // px above the plot bottom to 25 px past the drawing area.
            this.m_MarkerRectangle = new Android.Graphics.RectF(this.m_plotRectangle.Left + 2f, this.m_plotRectangle.Bottom - 25f, this.m_plotRectangle.Right - 2f, this.m_DrawingRectangle.Bottom + 25f);
            if (this.m_Markers != null)
            {
               for (int i = 0; i < this.m_Markers.Length; i++)
               {
                  if (this.m_Markers[i] != null && this.m_Markers[i].Visible)
                  {
                     // The position is passed by reference, so an unplaced marker, marked by -1,
                     // gets its default position written back to the marker.
                     this.DrawMarker(canvas, this.m_plotRectangle, ref this.m_Markers[i].XPosition, i + 1, this.m_Markers[i].Color);
                     this.m_Markers[i].Rect = new Android.Graphics.RectF(this.m_Markers[i].XPosition - 25f, this.m_plotRectangle.Bottom - 25f, this.m_Markers[i].XPosition + 25f, this.m_DrawingRectangle.Bottom + 25f);
                  }
               }
            }
         }
         catch (System.Exception ex)
         {
            GraphicsHelper.FillRectangle(canvas, this.m_DrawingRectangle, this.PlotBackgroundColor);
            Android.Util.Log.Error("OnDraw", ex.Message + ": " + ex.StackTrace);
         }
         // Reset even after a failure, so the next draw is a full refresh.
         this.m_FullRefresh = true;
      }

      // Set difference between points as scale difference, NOT as a gesture (which touch is!)
      private void SetScales(Android.Graphics.PointF PreviousPoint, Android.Graphics.PointF NewPoint)
      {
         if (PreviousPoint == null)
         {
            return;
         }
         float deltaX = NewPoint.X - PreviousPoint.X;
         float deltaY = NewPoint.Y - PreviousPoint.Y;
         double xUnitsPerPixel = (this.m_xAxis.MaxValue - this.m_xAxis.MinValue) / this.m_plotRectangle.Width();
         double xAxisShift = xUnitsPerPixel * deltaX;
         double yUnitsPerPixel = (this.m_yLeftAxis.MaxValue - this.m_yLeftAxis.MinValue) / this.m_plotRectangle.Height();
         // Screen Y grows downward, so a downward move raises the Y limits on a normal axis and
         // the data moves down with the finger; inverted axes shift the other way.
         double yAxisShift = yUnitsPerPixel * deltaY;
         if (this.m_xAxis.AxisType != AxisType.Inverted)
         {
            this.m_xAxis.SetMax(this.m_xAxis.MaxValue - xAxisShift);
            this.m_xAxis.SetMin(this.m_xAxis.MinValue - xAxisShift);
         }
         else
         {
            this.m_xAxis.SetMin(this.m_xAxis.MinValue + xAxisShift);
            this.m_xAxis.SetMax(this.m_xAxis.MaxValue + xAxisShift);
         }
         if (this.m_yLeftAxis.AxisType != AxisType.Inverted)
         {
            this.m_yLeftAxis.SetMin(this.m_yLeftAxis.MinValue + yAxisShift);
            this.m_yLeftAxis.SetMax(this.m_yLeftAxis.MaxValue + yAxisShift);
         }
         else
         {
            this.m_yLeftAxis.SetMax(this.m_yLeftAxis.MaxValue - yAxisShift);
            this.m_yLeftAxis.SetMin(this.m_yLeftAxis.MinValue - yAxisShift);
         }
         // Scroll events fire only for an axis whose direction actually moved.
         if (deltaX != 0f)
         {
            this.RaiseScrollEvent(this.xAxisScrollChanged, this.m_xAxis);
         }
         if (deltaY != 0f)
         {
            this.RaiseScrollEvent(this.yLeftAxisScrollChanged, this.m_yLeftAxis);
         }
         // The right axis is shifted by its own units per pixel, and only while it is visible.
         if (this.m_yRightAxis.Visible)
         {
            yUnitsPerPixel = (this.m_yRightAxis.MaxValue - this.m_yRightAxis.MinValue) / this.m_plotRectangle.Height();
            yAxisShift = yUnitsPerPixel * deltaY;
            if (this.m_yRightAxis.AxisType != AxisType.Inverted)
            {
               this.m_yRightAxis.SetMin(this.m_yRightAxis.MinValue + yAxisShift);
               this.m_yRightAxis.SetMax(this.m_yRightAxis.MaxValue + yAxisShift);
            }
            else
            {
               this.m_yRightAxis.SetMax(this.m_yRightAxis.MaxValue - yAxisShift);
               this.m_yRightAxis.SetMin(this.m_yRightAxis.MinValue - yAxisShift);
            }
            if (deltaY != 0f)
            {
               this.RaiseScrollEvent(this.yRightAxisScrollChanged, this.m_yRightAxis);
            }
         }
      }
      /// <summary>
      /// Pages by one whole span in the dominant direction of the fling, judged by the total finger
      /// displacement. For example, X limits of 0 to 100 flung to the right become -100 to 0, and a
      /// downward fling raises the Y limits by their span. No scroll event is raised here.
      /// </summary>
      private void ScrollFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
      {
         bool horizontal = System.Math.Abs(e1.GetX() - e2.GetX()) > System.Math.Abs(e1.GetY() - e2.GetY());
         if (horizontal)
         {
            double xSpan = this.m_xAxis.MaxValue - this.m_xAxis.MinValue;
            if (e1.GetX() < e2.GetX())
            {
               this.m_xAxis.SetMax(this.m_xAxis.MaxValue - xSpan);
               this.m_xAxis.SetMin(this.m_xAxis.MinValue - xSpan);
            }
            else
            {
               this.m_xAxis.SetMin(this.m_xAxis.MinValue + xSpan);
               this.m_xAxis.SetMax(this.m_xAxis.MaxValue + xSpan);
            }
         }
         else
         {
            double ySpan = this.m_yLeftAxis.MaxValue - this.m_yLeftAxis.MinValue;
            if (e1.GetY() < e2.GetY())
            {
               this.m_yLeftAxis.SetMax(this.m_yLeftAxis.MaxValue + ySpan);
               this.m_yLeftAxis.SetMin(this.m_yLeftAxis.MinValue + ySpan);
            }
            else
            {
               this.m_yLeftAxis.SetMin(this.m_yLeftAxis.MinValue - ySpan);
               this.m_yLeftAxis.SetMax(this.m_yLeftAxis.MaxValue - ySpan);
            }
            if (this.m_yRightAxis.Visible)
            {
               ySpan = this.m_yRightAxis.MaxValue - this.m_yRightAxis.MinValue;
               if (e1.GetY() < e2.GetY())
               {
                  this.m_yRightAxis.SetMax(this.m_yRightAxis.MaxValue + ySpan);
                  this.m_yRightAxis.SetMin(this.m_yRightAxis.MinValue + ySpan);
               }
               else
               {
                  this.m_yRightAxis.SetMin(this.m_yRightAxis.MinValue - ySpan);
                  this.m_yRightAxis.SetMax(this.m_yRightAxis.MaxValue - ySpan);
               }
            }
         }
         DrawGraph();
      }
      /// <summary>
      /// Sets each axis to its current span divided by the pinch factor, centred on the value
      /// captured at pinch begin. Example: a span of 100 with factor 2 becomes 50, so a value of
      /// 30 gives limits 5 to 55.
      /// </summary>
      private void ZoomScale(ScaleGestureDetector detector)
      {
         // ScaleFactor is relative to the previous scale step; a factor above 1, with the fingers
         // moving apart, narrows the span.
         float scale = detector.ScaleFactor;
         double xSpan = (this.m_xAxis.MaxValue - this.m_xAxis.MinValue) / scale;
         double yLeftSpan = (this.m_yLeftAxis.MaxValue - this.m_yLeftAxis.MinValue) / scale;
         double yRightSpan = (this.m_yRightAxis.MaxValue - this.m_yRightAxis.MinValue) / scale;
         // The limits are centred on a value rather than on a pixel, so normal and inverted axes
         // use the same formula.
         if (this.m_xAxis.AxisType != AxisType.Inverted)
         {
            this.m_xAxis.SetMax(m_xOrigin + (xSpan / 2));
            this.m_xAxis.SetMin(m_xOrigin - (xSpan / 2));
         }
         else
         {
            this.m_xAxis.SetMax(this.m_xOrigin + (xSpan / 2));
            this.m_xAxis.SetMin(this.m_xOrigin - (xSpan / 2));
         }
         if (this.m_yLeftAxis.AxisType != AxisType.Inverted)
         {
            this.m_yLeftAxis.SetMax(this.m_yLeftOrigin + (yLeftSpan / 2));
            this.m_yLeftAxis.SetMin(this.m_yLeftOrigin - (yLeftSpan / 2));
         }
         else
         {
            this.m_yLeftAxis.SetMax(this.m_yLeftOrigin + (yLeftSpan / 2));
            this.m_yLeftAxis.SetMin(this.m_yLeftOrigin - (yLeftSpan / 2));
         }
         // The right axis is rescaled only while visible, although its origin was captured either
         // way.
         if (this.m_yRightAxis.Visible)
         {
            if (this.m_yRightAxis.AxisType != AxisType.Inverted)
            {
               this.m_yRightAxis.SetMax(this.m_yRightOrigin + (yRightSpan / 2));
               this.m_yRightAxis.SetMin(this.m_yRightOrigin - (yRightSpan / 2));
            }
            else
            {
               this.m_yRightAxis.SetMax(this.m_yRightOrigin + (yRightSpan / 2));
               this.m_yRightAxis.SetMin(this.m_yRightOrigin - (yRightSpan / 2));
            }
         }
         DrawGraph();
      } 

      /// <summary>
      /// ApplyXAxisAutoScaling runs on every pass and checks its own flag. Y autoscaling uses
      /// series on axis index 0 for the left axis and index 1 for the right.
      /// </summary>
      protected void ApplyAutoScaling()
      {
         this.ApplyXAxisAutoScaling();
         if (this.m_yLeftAutoScale || this.m_yRightAutoScale)
         {
            if (this.m_yLeftAutoScale)
            {
               double min;
               double max;
               this.GetYMinMax(0, out min, out max);
               this.ApplyYAxisAutoScaling(this.YLeftAxis, min, max);
            }
            if (this.m_yRightAutoScale)
            {
               double min;
               double max;
               this.GetYMinMax(1, out min, out max);
               this.ApplyYAxisAutoScaling(this.YRightAxis, min, max);
            }
         }
         // The X axis is placed from the left Y axis rectangle, so a Y redraw forces an X redraw
         // too.
         if (this.m_yLeftAxis.m_bRedraw || this.m_yRightAxis.m_bRedraw)
         {
            this.m_xAxis.m_bRedraw = true;
         }
      }
      /// <summary>
      /// Scans the visible series assigned to the given axis and skips NaN. The starting sentinels
      /// leave min above max when no series qualifies, which ApplyYAxisAutoScaling treats as no
      /// data.
      /// </summary>
      protected void GetYMinMax(int axis, out double min, out double max)
      {
         min = System.Double.MaxValue;
         max = System.Double.MinValue;
         if (this.m_plotCount > 0 && this.m_yValues != null)
         {
            for (int i = 0; i < this.m_plotCount; i++)
            {
               if (this.m_Plots[i].Visible && this.m_Plots[i].YAxisIndex == axis)
               {
                  for (int j = 0; j < this.m_numberOfPoints; j++)
                  {
                     if (!System.Double.IsNaN(this.m_yValues[i, j]))
                     {
                        min = System.Math.Min(this.m_yValues[i, j], min);
                        max = System.Math.Max(this.m_yValues[i, j], max);
                     }
                  }
               }
            }
         }
      }
      /// <summary>
      /// Rounds the limits outward to tidy values. A non-negative minimum is pinned to 0, a
      /// negative one is rounded away from zero by CalcRange, and the span is then rounded up. For
      /// example, data from 3 to 47 gives min 0 and a range of 47 rounded to 50; data from -7 to 12
      /// gives min -7.5 and a range of 19.5 rounded to 20, so max 12.5.
      /// </summary>
      protected void ApplyYAxisAutoScaling(ScrollAxis axis, double min, double max)
      {
         if (this.m_plotCount > 0 && this.m_yValues != null && min <= max)
         {
            if (min >= 0.0)
            {
               min = 0.0;
            }
            else
            {
               min = -CalcRange(-min);
            }
            double range = max - min;
            // Only all-zero data reaches a zero span here. The minimum drops by 1 and a span of 2
            // is rounded to 2.5, giving limits of -1 to 1.5.
            if (range == 0.0)
            {
               min -= 1.0;
               range = 2.0;
            }
            max = CalcRange(range) + min;
            axis.SetMax(max);
            axis.SetMin(min);
         }
      }
      /// <summary>
      /// Rounds a positive value up to the next half or whole step of its leading digit. For
      /// example, 47 has power 10 and leading digit 4 with fraction 0.7, which is above 0.5, so it
      /// becomes 5 x 10 = 50. 42 has fraction 0.2 and becomes 4.5 x 10 = 45, and an exact 100 still
      /// grows to 150. Zero or less returns 0.
      /// </summary>
      protected double CalcRange(double range)
      {
         if (range <= 0.0)
         {
            return 0.0;
         }
         double exponent = System.Math.Floor(System.Math.Log10(range));
         double power = System.Math.Pow(10.0, exponent);
         double leadingDigit = System.Math.Floor(range / power);
         if (range / power - leadingDigit > 0.5)
         {
            leadingDigit += 1.0;
         }
         else
         {
            leadingDigit += 0.5;
         }
         return leadingDigit * power;
      }
      /// <summary>
      /// Fits the X axis to the X data of every row; for example, X values from 2 to 9 set the
      /// limits to exactly 2 and 9.
      /// </summary>
      protected void ApplyXAxisAutoScaling()
      {
         if (this.m_xAutoScale && this.m_xVals != null)
         {
            double min = System.Double.MaxValue;
            double max = System.Double.MinValue;
            for (int i = 0; i < this.m_xVals.GetLength(0); i++)
            {
               for (int j = 0; j < this.m_xVals.GetLength(1); j++)
               {
                  min = System.Math.Min(this.m_xVals[i, j], min);
                  max = System.Math.Max(this.m_xVals[i, j], max);
               }
            }
            if (min != max)
            {
               // The order of the two setters keeps min at or below max in the state between them:
               // max is raised first when the new max is above the current min, otherwise min is
               // lowered first.
               if (max > this.m_xAxis.MinValue)
               {
                  this.m_xAxis.SetMax(max);
                  this.m_xAxis.SetMin(min);
               }
               else
               {
                  this.m_xAxis.SetMin(min);
                  this.m_xAxis.SetMax(max);
               }
            }
            else
            {
               // A single repeated X value gives no span. A value of 0 becomes -1 to 1, and a
               // positive value is padded by 10%, so 50 becomes 45 to 55.
               if (max == 0.0)
               {
                  if (1.0 > this.m_xAxis.MinValue)
                  {
                     this.m_xAxis.MaxValue = 1.0;
                     this.m_xAxis.MinValue = -1.0;
                  }
                  else
                  {
                     this.m_xAxis.MinValue = -1.0;
                     this.m_xAxis.MaxValue = 1.0;
                  }
               }
               else
               {
                  if (max + 0.1 * max > this.m_xAxis.MinValue)
                  {
                     this.m_xAxis.SetMax(max + 0.1 * max);
                     this.m_xAxis.SetMin(min - 0.1 * min);
                  }
                  else
                  {
                     this.m_xAxis.SetMin(min - 0.1 * min);
                     this.m_xAxis.SetMax(max + 0.1 * max);
                  }
               }
            }
         }
      }
      protected Android.Graphics.Rect GetLabelSize(Canvas Canvas, string label, Typeface typeface, float fontSize, Android.Graphics.Color fontColor)
      {
         return GraphicsHelper.GetStringRect(Canvas, label, typeface, fontSize, fontColor);
      }
      /// <summary>
      /// Takes the height of the first left-axis label as the text height, so the axis must have at
      /// least one label. Half of that height is kept free at the top, and half plus the X axis
      /// height at the bottom. For example, 12 px labels and a 30 px X axis move the top down 6 px
      /// and the bottom up 36 px.
      /// </summary>
      protected virtual void DrawYAxis(Canvas Canvas)
      {
         int labelHeight = this.GetLabelSize(Canvas, this.m_yLeftAxis.Labels[0].ToString(), this.m_yLeftAxis.LabelTypeface, this.m_yLeftAxis.LabelFontSize, this.m_yLeftAxis.LabelColor).Height();
         int xAxisHeight = this.m_xAxis.GetAxisSize(Canvas);
         this.m_plotRectangle.Top += labelHeight / 2;
         this.m_plotRectangle.Bottom -= labelHeight / 2 + xAxisHeight;
         // The left axis width is taken from the plot's left side and the right axis width from
         // its right side; both axes are drawn over the same height.
         float yAxisWidth = this.m_yLeftAxis.GetAxisSize(Canvas);
         float plotHeight = this.m_plotRectangle.Height();
         Android.Graphics.RectF axisRectangle = new Android.Graphics.RectF(this.m_plotRectangle.Left, this.m_plotRectangle.Top, this.m_plotRectangle.Left + yAxisWidth, this.m_plotRectangle.Top + plotHeight);
         this.m_yLeftAxis.Draw(Canvas, axisRectangle);
         this.m_plotRectangle.Left += yAxisWidth;
         this.m_yLeftAxisRectangle = axisRectangle;
         yAxisWidth = this.m_yRightAxis.GetAxisSize(Canvas);
         axisRectangle = new Android.Graphics.RectF(this.m_plotRectangle.Right - yAxisWidth, this.m_plotRectangle.Top, this.m_plotRectangle.Right, this.m_plotRectangle.Top + plotHeight);
         this.m_yRightAxis.Draw(Canvas, axisRectangle);
         this.m_yRightAxisRectangle = axisRectangle;
         this.m_plotRectangle.Right -= this.m_yRightAxisRectangle.Width();
      }
      /// <summary>
      /// The X axis strip starts 2 px below the left Y axis and spans the final plot width.
      /// </summary>
      protected virtual void DrawXAxis(Canvas Canvas)
      {
         int xAxisHeight = this.m_xAxis.GetAxisSize(Canvas);
         Android.Graphics.RectF axisRectangle = new Android.Graphics.RectF(this.m_plotRectangle.Left, this.m_yLeftAxisRectangle.Bottom + 2f, this.m_plotRectangle.Left + this.m_plotRectangle.Width(), this.m_yLeftAxisRectangle.Bottom + 2f + xAxisHeight);
         // For custom labels, the axis is told how many tick steps the view's minimum lies past
         // the first X value. For example, a span of 10 with 4 major ticks gives steps of 2, so a
         // minimum of 6 with the first X at 0 gives index 3.
         if (this.m_xAxis.LabelFormat == LabelFormat.Custom)
         {
            double span = this.m_xAxis.MaxValue - this.m_xAxis.MinValue;
            double tickStep = span / (this.m_xAxis.MajorTickCount + 1);
            int tickIndex;
            if (this.m_xVals != null)
            {
               tickIndex = (int)((this.m_xAxis.MinValue - this.m_xVals[0, 0]) / tickStep);
            }
            else
            {
               tickIndex = 0;
            }
            this.m_xAxis.TickIndex = tickIndex;
         }
         this.m_xAxis.Draw(Canvas, axisRectangle);
         this.m_xAxisRectangle = axisRectangle;
      }
      /// <summary>
      /// Draws grid lines at the tick pixel positions held by the axes, minor lines before major so
      /// the major lines lie on top. It is called from DrawPlots, after the axes are drawn and
      /// inside the plot clip.
      /// </summary>
      protected virtual void DrawGrids(Canvas Canvas)
      {
         if (this.m_minorGrid.HorizontalVisible)
         {
            if (this.m_yLeftAxis.Visible && this.m_yLeftAxis.MinorTickYValues != null)
            {
               foreach (float y in this.m_yLeftAxis.MinorTickYValues)
               {
                  GraphicsHelper.DrawLine(Canvas, this.m_plotRectangle.Left, y, this.m_plotRectangle.Right, y, this.m_minorGrid.Color, this.m_minorGrid.LineThickness);
               }
            }
            if (this.m_yRightAxis.Visible && this.m_yRightAxis.MinorTickYValues != null)
            {
               foreach (float y in this.m_yRightAxis.MinorTickYValues)
               {
                  GraphicsHelper.DrawLine(Canvas, this.m_plotRectangle.Left, y, this.m_plotRectangle.Right, y, this.m_minorGrid.Color, this.m_minorGrid.LineThickness);
               }
            }
         }
         if (this.m_minorGrid.VerticalVisible && this.m_xAxis.MinorTickXValues != null)
         {
            foreach (float x in this.m_xAxis.MinorTickXValues)
            {
               GraphicsHelper.DrawLine(Canvas, x, this.m_plotRectangle.Top, x, this.m_plotRectangle.Bottom, this.m_minorGrid.Color, this.m_minorGrid.LineThickness);
            }
         }
         if (this.m_majorGrid.HorizontalVisible)
         {
            if (this.m_yLeftAxis.Visible && this.m_yLeftAxis.MajorTickYValues != null)
            {
               foreach (float y in this.m_yLeftAxis.MajorTickYValues)
               {
                  GraphicsHelper.DrawLine(Canvas, this.m_plotRectangle.Left, y, this.m_plotRectangle.Right, y, this.m_majorGrid.Color, this.m_majorGrid.LineThickness);
               }
            }
            if (this.m_yRightAxis.Visible && this.m_yRightAxis.MajorTickYValues != null)
            {
               foreach (float y in this.m_yRightAxis.MajorTickYValues)
               {
                  GraphicsHelper.DrawLine(Canvas, this.m_plotRectangle.Left, y, this.m_plotRectangle.Right, y, this.m_majorGrid.Color, this.m_majorGrid.LineThickness);
               }
            }
         }
         if (this.m_majorGrid.VerticalVisible && this.m_xAxis.MajorTickXValues != null)
         {
            foreach (float x in this.m_xAxis.MajorTickXValues)
            {
               GraphicsHelper.DrawLine(Canvas, x, this.m_plotRectangle.Top, x, this.m_plotRectangle.Bottom, this.m_majorGrid.Color, this.m_majorGrid.LineThickness);
            }
         }
      }
      /// <summary>
      /// Copies each plot's name, visibility and color into the legend. The label arrays are
      /// reallocated when the plot count no longer matches them.
      /// </summary>
      protected virtual void SetLegendLabels()
      {
         this.m_Legend.SeriesColors = this.GetSeriesColors();
         if (this.m_Plots != null)
         {
            if (this.m_SeriesLabels.Length != this.m_maxPlots)
            {
               this.m_SeriesLabels = new string[this.m_maxPlots];
               this.m_SeriesLabelsVisible = new bool[this.m_maxPlots];
            }
            for (int i = 0; i < this.m_maxPlots; i++)
            {
               this.m_SeriesLabelsVisible[i] = this.m_Plots[i].Visible;
               this.m_SeriesLabels[i] = this.m_Plots[i].Name;
            }
         }
         this.m_Legend.LabelsVisible = this.m_SeriesLabelsVisible;
         this.m_Legend.Labels = this.m_SeriesLabels;
      }
      /// <summary>
      /// One color per plot slot; with no plots, the entries keep their default value.
      /// </summary>
      protected Android.Graphics.Color[] GetSeriesColors()
      {
         Android.Graphics.Color[] colors = new Android.Graphics.Color[this.m_maxPlots];
         if (this.m_Plots != null)
         {
            for (int i = 0; i < this.m_maxPlots; i++)
            {
               colors[i] = this.m_Plots[i].Color;
            }
         }
         return colors;
      }
      /// <summary>
      /// Fills the plot background, frames it, clips to it, draws the grids and raises
      /// BeforePlotDraw, then draws the series when both X and Y data exist. Areas go first, bars
      /// next and lines last, so lines stay visible.
      /// </summary>
      protected void DrawPlots(Canvas Canvas)
      {
         Android.Graphics.RectF plotRectangle = this.m_plotRectangle;
         GraphicsHelper.GradientFillRectangle(Canvas, plotRectangle, this.m_plotBackground, this.m_plotBackgroundGradientColor, this.m_plotBackgroundGradient);
         if (this.m_plotBackgroundBitmap != null)
         {
            GraphicsHelper.DrawBitmap(Canvas, this.m_plotBackgroundBitmap, new Android.Graphics.Rect(0, 0, this.m_plotBackgroundBitmap.Width, this.m_plotBackgroundBitmap.Height), this.m_plotRectangle);
         }
         GraphicsHelper.DrawRectangle(Canvas, plotRectangle, this.m_xAxis.TickLabelColor, 1f);
         Canvas.Save();
         // The clip narrows to the plot rectangle; the Restore at the end puts back the clip
         // that was there before.
         Canvas.ClipRect(this.m_plotRectangle);
         this.DrawGrids(Canvas);
         // BeforePlotDraw handlers draw inside the clip, after the grids.
         this.RaiseDrawEvent(this.beforePlotDraw, Canvas, this.m_plotRectangle);
         if (!(this.m_xVals == null) & !(this.m_yValues == null))
         {
            // Pixels per axis unit. For example, a 500 px wide plot over an X span of 100 gives 5
            // px per unit; each Y axis gets its own factor.
            float xScaleFactor = (plotRectangle.Right - plotRectangle.Left) / (float)(this.m_xAxis.MaxValue - this.m_xAxis.MinValue);
            float[] yScaleFactors = new float[]
            {
               (plotRectangle.Bottom - plotRectangle.Top) / (float)(this.m_yLeftAxis.MaxValue - this.m_yLeftAxis.MinValue),
               (plotRectangle.Bottom - plotRectangle.Top) / (float)(this.m_yRightAxis.MaxValue - this.m_yRightAxis.MinValue)
            };
            // The plain routines assume normal axes. Any inverted or log axis sends drawing to the
            // Custom routines, which branch on each axis type.
            if (this.m_xAxis.AxisType == AxisType.Normal && this.m_yLeftAxis.AxisType == AxisType.Normal && this.m_yRightAxis.AxisType == AxisType.Normal)
            {
               this.DrawAreaPlots(Canvas, plotRectangle, xScaleFactor, yScaleFactors, this.m_xAxis.CenterLabels);
               this.DrawBarPlots(Canvas, plotRectangle, xScaleFactor, yScaleFactors);
               this.DrawLinePlots(Canvas, plotRectangle, xScaleFactor, yScaleFactors, this.m_xAxis.CenterLabels);
            }
            else
            {
               if (this.m_xAxis.AxisType == AxisType.Log)
               {
                  // Log axes use pixels per decade; for example, 1 to 1000 over 300 px is three
                  // decades of 100 px each.
                  xScaleFactor = (plotRectangle.Right - plotRectangle.Left) / (float)(System.Math.Log10(this.m_xAxis.MaxValue) - System.Math.Log10(this.m_xAxis.MinValue));
               }
               if (this.m_yLeftAxis.AxisType == AxisType.Log)
               {
                  yScaleFactors[0] = (plotRectangle.Bottom - plotRectangle.Top) / (float)(System.Math.Log10(this.m_yLeftAxis.MaxValue) - System.Math.Log10(this.m_yLeftAxis.MinValue));
               }
               if (this.m_yRightAxis.AxisType == AxisType.Log)
               {
                  yScaleFactors[1] = (plotRectangle.Bottom - plotRectangle.Top) / (float)(System.Math.Log10(this.m_yRightAxis.MaxValue) - System.Math.Log10(this.m_yRightAxis.MinValue));
               }
               this.DrawCustomAreaPlots(Canvas, plotRectangle, xScaleFactor, yScaleFactors, this.m_xAxis.CenterLabels);
               this.DrawCustomBarPlots(Canvas, plotRectangle, xScaleFactor, yScaleFactors);
               this.DrawCustomLinePlots(Canvas, plotRectangle, xScaleFactor, yScaleFactors, this.m_xAxis.CenterLabels);
            }
         }
         Canvas.Restore();
      }
      /// <summary>
      /// Draws line, symbol and line-plus-symbol series on normal axes. Without alarms each series
      /// is one path; with an alarm, each segment is coloured by the band it falls in. Series i
      /// uses X row i, or the last row when there are fewer rows.
      /// </summary>
      protected void DrawLinePlots(Canvas Canvas, Android.Graphics.RectF plotRectangle, float xScaleFactor, float[] yScaleFactor, bool center)
      {
         double firstX;
         double firstY;
         // Only points that have both an X and a Y are drawn.
         int pointCount = System.Math.Min(this.m_xVals.GetLength(1), this.m_numberOfPoints);
         if (pointCount > 0)
         {
            double centerOffset = 0.0;
            // With centred labels, points shift right by half the largest average X step, in
            // pixels. For example, ten X values from 0 to 9 at 50 px per unit give a step of 1 and
            // a 25 px shift. With one point the 0/0 step is NaN, which fails the test below and
            // leaves no shift.
            if (center)
            {
               double maxStep = 0.0;
               for (int i = 0; i < this.m_xVals.GetLength(0); i++)
               {
                  maxStep = System.Math.Max(maxStep, (this.m_xVals[i, this.m_numberOfPoints - 1] - this.m_xVals[i, 0]) / (this.m_numberOfPoints - 1));
               }
               if (maxStep > 0.0)
               {
                  centerOffset = xScaleFactor * maxStep / 2.0;
               }
            }
            int symbolHalfWidth = 0;
            int symbolHalfHeight = 0;
            Android.Graphics.Bitmap bitmap = null;
            double[] axisMinimums = new double[]
            {
               this.m_yLeftAxis.MinValue,
               this.m_yRightAxis.MinValue
            };
            bool connected = true;
            int xRow = 0;
            using (Paint paint = new Paint())
            {
               paint.AntiAlias = true;
               using (Android.Graphics.Path path = new Android.Graphics.Path())
               {
                  for (int i = 0; i < this.m_plotCount; i++)
                  {
                     connected = true;
                     if (this.m_Plots[i].Visible && this.m_Plots[i].PlotType != PlotType.Bar && this.m_Plots[i].PlotType != PlotType.Area)
                     {
                        // Symbol bitmaps are built for the plot background color and centred on
                        // each point by their half size.
                        if (this.m_Plots[i].PlotType != PlotType.Line)
                        {
                           this.m_Plots[i].SetSymbol(this.m_plotBackground);
                           bitmap = this.m_Plots[i].SymbolBitmap;
                           if (bitmap != null)
                           {
                              symbolHalfWidth = bitmap.Width / 2;
                              symbolHalfHeight = bitmap.Height / 2;
                           }
                        }
                        // Pixel X is the plot left plus the scale times the value's distance from
                        // the axis minimum; Y is measured up from the plot bottom the same way.
                        firstX = plotRectangle.Left + xScaleFactor * (this.m_xVals[xRow, 0] - this.m_xAxis.MinValue);
                        float yScale = yScaleFactor[this.m_Plots[i].YAxisIndex];
                        firstY = plotRectangle.Bottom - yScale * (this.m_yValues[i, 0] - axisMinimums[this.m_Plots[i].YAxisIndex]);
                        // A NaN first value starts the series disconnected, so the next valid
                        // point begins a new subpath.
                        if (System.Double.IsNaN(this.m_yValues[i, 0]))
                        {
                           connected = false;
                        }
                        double x = firstX + centerOffset;
                        double y = firstY;
                        Android.Graphics.PointF firstSymbolPosition = new Android.Graphics.PointF((float)(x - symbolHalfWidth), (float)(y - symbolHalfHeight));
                        if (this.m_Plots[i].PlotType != PlotType.Line)
                        {
                           GraphicsHelper.DrawBitmap(Canvas, this.m_Plots[i].SymbolBitmap, firstSymbolPosition.X, firstSymbolPosition.Y);
                        }
                        if (!this.m_Plots[i].LowAlarmEnable && !this.m_Plots[i].HighAlarmEnable)
                        {
                           int lineWidth = this.m_Plots[i].LineWidth;
                           Android.Graphics.Color color = this.m_Plots[i].Color;
                           path.Reset();
                           path.MoveTo((float)x, (float)y);
                           for (int j = 1; j < pointCount; j++)
                           {
                              x = centerOffset + plotRectangle.Left + xScaleFactor * (this.m_xVals[xRow, j] - this.m_xAxis.MinValue);
                              // A NaN breaks the line: the next valid point starts a new subpath
                              // with MoveTo instead of drawing across the gap. For example, values
                              // 1, NaN and 3 draw the two outer points as separate pieces.
                              if (System.Double.IsNaN(this.m_yValues[i, j]))
                              {
                                 connected = false;
                              }
                              else
                              {
                                 y = plotRectangle.Bottom - yScale * (this.m_yValues[i, j] - axisMinimums[this.m_Plots[i].YAxisIndex]);
                                 if (connected)
                                 {
                                    if (this.m_Plots[i].PlotType != PlotType.Line && bitmap != null)
                                    {
                                       GraphicsHelper.DrawBitmap(Canvas, bitmap, (float)(x - symbolHalfWidth), (float)(y - symbolHalfHeight));
                                    }
                                    // Symbols-only series still draw their symbols but add no
                                    // segments.
                                    if (this.m_Plots[i].PlotType != PlotType.Symbols)
                                    {
                                       path.LineTo((float)x, (float)y);
                                    }
                                 }
                                 else
                                 {
                                    path.MoveTo((float)x, (float)y);
                                    if (this.m_Plots[i].PlotType != PlotType.Line && bitmap != null)
                                    {
                                       GraphicsHelper.DrawBitmap(Canvas, bitmap, (float)(x - symbolHalfWidth), (float)(y - symbolHalfHeight));
                                    }
                                 }
                                 connected = true;
                              }
                           }
                           // The path is stroked once per series, after all of its points have
                           // been added.
                           paint.SetStyle(Paint.Style.Stroke);
                           paint.Color = color;
                           paint.StrokeWidth = lineWidth;
                           Canvas.DrawPath(path, paint);
                        }
                        else
                        {
                           // Alarm levels in pixels. A disabled low alarm sits 1 px below the plot
                           // and a disabled high alarm 1 px above it, so no point can fall past
                           // them.
                           float lowAlarmY;
                           if (this.m_Plots[i].LowAlarmEnable)
                           {
                              lowAlarmY = plotRectangle.Bottom - (float)(yScale * (this.m_Plots[i].LowAlarmValue - axisMinimums[this.m_Plots[i].YAxisIndex]));
                           }
                           else
                           {
                              lowAlarmY = plotRectangle.Bottom + 1f;
                           }
                           float highAlarmY;
                           if (this.m_Plots[i].HighAlarmEnable)
                           {
                              highAlarmY = plotRectangle.Bottom - (float)(yScale * (this.m_Plots[i].HighAlarmValue - axisMinimums[this.m_Plots[i].YAxisIndex]));
                           }
                           else
                           {
                              highAlarmY = plotRectangle.Top - 1f;
                           }
                           Android.Graphics.Color plotColor = this.m_Plots[i].Color;
                           Android.Graphics.Color lowAlarmColor = this.m_Plots[i].LowAlarmColor;
                           Android.Graphics.Color highAlarmColor = this.m_Plots[i].HighAlarmColor;
                           int lineWidth = this.m_Plots[i].LineWidth;
                           for (int k = 1; k < pointCount; k++)
                           {
                              // Each segment runs from the previous point to this one and is drawn
                              // on its own, so DrawAlarmLine can colour its parts.
                              Android.Graphics.PointF previousPoint = new Android.Graphics.PointF((float)x, (float)y);
                              x = centerOffset + plotRectangle.Left + xScaleFactor * (this.m_xVals[xRow, k] - this.m_xAxis.MinValue);
                              if (System.Double.IsNaN(this.m_yValues[i, k]))
                              {
                                 connected = false;
                              }
                              else
                              {
                                 y = plotRectangle.Bottom - yScale * (this.m_yValues[i, k] - axisMinimums[this.m_Plots[i].YAxisIndex]);
                                 Android.Graphics.PointF currentPoint = new Android.Graphics.PointF((float)x, (float)y);
                                 if (connected)
                                 {
                                    if (this.m_Plots[i].PlotType != PlotType.Line && bitmap != null)
                                    {
                                       Android.Graphics.PointF symbolPosition = new Android.Graphics.PointF(currentPoint.X - symbolHalfWidth, currentPoint.Y - symbolHalfHeight);
                                       GraphicsHelper.DrawBitmap(Canvas, bitmap, symbolPosition.X, symbolPosition.Y);
                                    }
                                    if (this.m_Plots[i].PlotType != PlotType.Symbols)
                                    {
                                       this.DrawAlarmLine(Canvas, plotColor, lowAlarmColor, highAlarmColor, lineWidth, previousPoint, currentPoint, lowAlarmY, highAlarmY, AxisType.Normal);
                                    }
                                 }
                                 else if (this.m_Plots[i].PlotType != PlotType.Line && bitmap != null)
                                 {
                                    Android.Graphics.PointF symbolPosition = new Android.Graphics.PointF(currentPoint.X - symbolHalfWidth, currentPoint.Y - symbolHalfHeight);
                                    GraphicsHelper.DrawBitmap(Canvas, bitmap, symbolPosition.X, symbolPosition.Y);
                                 }
                                 connected = true;
                              }
                           }
                        }
                     }
                     xRow = System.Math.Min(xRow + 1, this.m_xVals.GetLength(0) - 1);
                  }
               }
            }
         }
      }
      /// <summary>
      /// Same drawing as DrawLinePlots, with each coordinate mapped by its axis type: inverted X is
      /// measured from the right edge, inverted Y from the top, and log axes by log10 distance from
      /// the axis minimum.
      /// </summary>
      protected void DrawCustomLinePlots(Canvas Canvas, Android.Graphics.RectF plotRectangle, float xScaleFactor, float[] yScaleFactor, bool center)
      {
         double firstX = plotRectangle.Left;
         double firstY = plotRectangle.Bottom;
         int pointCount = System.Math.Min(this.m_xVals.GetLength(1), this.m_numberOfPoints);

         if (pointCount > 0)
         {
            double centerOffset = 0.0;
            if (center)
            {
               double maxStep = 0.0;
               for (int i = 0; i < this.m_xVals.GetLength(0); i++)
               {
                  maxStep = System.Math.Max(maxStep, (this.m_xVals[i, this.m_numberOfPoints - 1] - this.m_xVals[i, 0]) / (this.m_numberOfPoints - 1));
               }
               if (maxStep > 0.0)
               {
                  centerOffset = xScaleFactor * maxStep / 2.0;
               }
            }
            int symbolHalfWidth = 0;
            int symbolHalfHeight = 0;
            Android.Graphics.Bitmap bitmap = null;
            bool connected = true;
            double[] axisMinimums = new double[]
            {
               this.m_yLeftAxis.MinValue,
               this.m_yRightAxis.MinValue
            };
            // Y axis types indexed by each plot's YAxisIndex, matching axisMinimums.
            AxisType[] axisTypes = new AxisType[]
            {
               this.m_yLeftAxis.AxisType,
               this.m_yRightAxis.AxisType
            };
            int xRow = 0;
            using (Paint paint = new Paint())
            {
               paint.AntiAlias = true;
               using (Android.Graphics.Path path = new Android.Graphics.Path())
               {
                  for (int i = 0; i < this.m_plotCount; i++)
                  {
                     connected = true;
                     if (this.m_Plots[i].Visible && this.m_Plots[i].PlotType != PlotType.Bar && this.m_Plots[i].PlotType != PlotType.Area)
                     {
                        if (this.m_Plots[i].PlotType != PlotType.Line)
                        {
                           this.m_Plots[i].SetSymbol(this.m_plotBackground);
                           bitmap = this.m_Plots[i].SymbolBitmap;
                           if (bitmap != null)
                           {
                              symbolHalfWidth = bitmap.Width / 2;
                              symbolHalfHeight = bitmap.Height / 2;
                           }
                        }
                        switch (this.m_xAxis.AxisType)
                        {
                           case AxisType.Normal:
                              firstX = plotRectangle.Left + xScaleFactor * (this.m_xVals[xRow, 0] - this.m_xAxis.MinValue);
                              break;
                           case AxisType.Inverted:
                              firstX = plotRectangle.Right - xScaleFactor * (this.m_xVals[xRow, 0] - this.m_xAxis.MinValue);
                              break;
                           case AxisType.Log:
                              // A non-positive first X on a log axis leaves firstX at the value it
                              // already holds. Later non-positive values go to the left edge, and
                              // later log positions get no centre offset.
                              if (this.m_xVals[xRow, 0] > 0.0)
                              {
                                 firstX = plotRectangle.Left + (double)(float)(xScaleFactor * (System.Math.Log10(this.m_xVals[xRow, 0]) - System.Math.Log10(this.m_xAxis.MinValue)));
                              }
                              break;
                        }
                        float yScale = yScaleFactor[this.m_Plots[i].YAxisIndex];
                        switch (axisTypes[this.m_Plots[i].YAxisIndex])
                        {
                           case AxisType.Normal:
                              firstY = plotRectangle.Bottom - yScale * (this.m_yValues[i, 0] - axisMinimums[this.m_Plots[i].YAxisIndex]);
                              break;
                           case AxisType.Inverted:
                              firstY = plotRectangle.Top + yScale * (this.m_yValues[i, 0] - axisMinimums[this.m_Plots[i].YAxisIndex]);
                              break;
                           case AxisType.Log:
                              // A non-positive first Y on a log axis likewise keeps the previous
                              // firstY; later ones go to the plot bottom.
                              if (this.m_yValues[i, 0] > 0.0)
                              {
                                 firstY = plotRectangle.Bottom - yScale * (System.Math.Log10(this.m_yValues[i, 0]) - System.Math.Log10(axisMinimums[this.m_Plots[i].YAxisIndex]));
                              }
                              break;
                        }
                        if (System.Double.IsNaN(this.m_yValues[i, 0]))
                        {
                           connected = false;
                        }
                        double x = firstX + centerOffset;
                        double y = firstY;
                        Android.Graphics.PointF firstPoint = new Android.Graphics.PointF((float)x, (float)y);
                        if (this.m_Plots[i].PlotType != PlotType.Line)
                        {
                           Android.Graphics.PointF firstSymbolPosition = new Android.Graphics.PointF((float)((double)firstPoint.X - symbolHalfWidth), (float)((double)firstPoint.Y - symbolHalfHeight));
                           GraphicsHelper.DrawBitmap(Canvas, this.m_Plots[i].SymbolBitmap, firstSymbolPosition.X, firstSymbolPosition.Y);
                        }
                        if (!this.m_Plots[i].LowAlarmEnable && !this.m_Plots[i].HighAlarmEnable)
                        {
                           Android.Graphics.Color color = this.m_Plots[i].Color;
                           int lineWidth = this.m_Plots[i].LineWidth;
                           path.Reset();
                           path.MoveTo((float)x, (float)y);
                           for (int j = 1; j < pointCount; j++)
                           {
                              switch (this.m_xAxis.AxisType)
                              {
                                 case AxisType.Normal:
                                    x = centerOffset + plotRectangle.Left + xScaleFactor * (this.m_xVals[xRow, j] - this.m_xAxis.MinValue);
                                    break;
                                 case AxisType.Inverted:
                                    x = centerOffset + plotRectangle.Right - xScaleFactor * (this.m_xVals[xRow, j] - this.m_xAxis.MinValue);
                                    break;
                                 case AxisType.Log:
                                    if (this.m_xVals[xRow, j] > 0.0)
                                    {
                                       x = plotRectangle.Left + xScaleFactor * (System.Math.Log10(this.m_xVals[xRow, j]) - System.Math.Log10(this.m_xAxis.MinValue));
                                    }
                                    else
                                    {
                                       x = plotRectangle.Left;
                                    }
                                    break;
                              }
                              if (System.Double.IsNaN(this.m_yValues[i, j]))
                              {
                                 connected = false;
                              }
                              else
                              {
                                 switch (axisTypes[this.m_Plots[i].YAxisIndex])
                                 {
                                    case AxisType.Normal:
                                       y = plotRectangle.Bottom - yScale * (this.m_yValues[i, j] - axisMinimums[this.m_Plots[i].YAxisIndex]);
                                       break;
                                    case AxisType.Inverted:
                                       y = plotRectangle.Top + yScale * (this.m_yValues[i, j] - axisMinimums[this.m_Plots[i].YAxisIndex]);
                                       break;
                                    case AxisType.Log:
                                       if (this.m_yValues[i, j] > 0.0)
                                       {
                                          y = plotRectangle.Bottom - yScale * (System.Math.Log10(this.m_yValues[i, j]) - System.Math.Log10(axisMinimums[this.m_Plots[i].YAxisIndex]));
                                       }
                                       else
                                       {
                                          y = plotRectangle.Bottom;
                                       }
                                       break;
                                 }
                                 Android.Graphics.PointF currentPoint = new Android.Graphics.PointF((float)x, (float)y);
                                 if (connected)
                                 {
                                    if (this.m_Plots[i].PlotType != PlotType.Line && bitmap != null)
                                    {
                                       Android.Graphics.PointF symbolPosition = new Android.Graphics.PointF(currentPoint.X - symbolHalfWidth, currentPoint.Y - symbolHalfHeight);
                                       GraphicsHelper.DrawBitmap(Canvas, bitmap, symbolPosition.X, symbolPosition.Y);
                                    }
                                    if (this.m_Plots[i].PlotType != PlotType.Symbols)
                                    {
                                       path.LineTo((float)x, (float)y);
                                    }
                                 }
                                 else
                                 {
                                    path.MoveTo((float)x, (float)y);
                                    if (this.m_Plots[i].PlotType != PlotType.Line && bitmap != null)
                                    {
                                       Android.Graphics.PointF symbolPosition = new Android.Graphics.PointF(currentPoint.X - symbolHalfWidth, currentPoint.Y - symbolHalfHeight);
                                       GraphicsHelper.DrawBitmap(Canvas, bitmap, symbolPosition.X, symbolPosition.Y);
                                    }
                                 }
                                 connected = true;
                              }
                           }
                           paint.SetStyle(Paint.Style.Stroke);
                           paint.Color = color;
                           paint.StrokeWidth = lineWidth;
                           Canvas.DrawPath(path, paint);
                        }
                        else
                        {
                           // Initialize to bottom
                           float lowAlarmY = plotRectangle.Bottom + 1f;
                           // Alarm levels follow the same axis-type mapping as the data; a
                           // non-positive level on a log axis stays at its disabled position.
                           if (this.m_Plots[i].LowAlarmEnable)
                           {
                              switch (axisTypes[this.m_Plots[i].YAxisIndex])
                              {
                                 case AxisType.Normal:
                                    lowAlarmY = plotRectangle.Bottom - (float)(yScale * (this.m_Plots[i].LowAlarmValue - axisMinimums[this.m_Plots[i].YAxisIndex]));
                                    break;
                                 case AxisType.Inverted:
                                    lowAlarmY = plotRectangle.Top + (float)(yScale * (this.m_Plots[i].LowAlarmValue - axisMinimums[this.m_Plots[i].YAxisIndex]));
                                    break;
                                 case AxisType.Log:
                                    if (this.m_Plots[i].LowAlarmValue > 0.0)
                                    {
                                       lowAlarmY = plotRectangle.Bottom - (float)(yScale * (System.Math.Log10(this.m_Plots[i].LowAlarmValue) - System.Math.Log10(axisMinimums[this.m_Plots[i].YAxisIndex])));
                                    }
                                    break;
                              }
                           }
                           float highAlarmY = plotRectangle.Top - 1f;
                           if (this.m_Plots[i].HighAlarmEnable)
                           {
                              switch (axisTypes[this.m_Plots[i].YAxisIndex])
                              {
                                 case AxisType.Normal:
                                    highAlarmY = plotRectangle.Bottom - (float)(yScale * (this.m_Plots[i].HighAlarmValue - axisMinimums[this.m_Plots[i].YAxisIndex]));
                                    break;
                                 case AxisType.Inverted:
                                    highAlarmY = plotRectangle.Top + (float)(yScale * (this.m_Plots[i].HighAlarmValue - axisMinimums[this.m_Plots[i].YAxisIndex]));
                                    break;
                                 case AxisType.Log:
                                    if (this.m_Plots[i].HighAlarmValue > 0.0)
                                    {
                                       highAlarmY = plotRectangle.Bottom - (float)(yScale * (System.Math.Log10(this.m_Plots[i].HighAlarmValue) - System.Math.Log10(axisMinimums[this.m_Plots[i].YAxisIndex])));
                                    }
                                    break;
                              }
                           }
                           Android.Graphics.Color plotColor = this.m_Plots[i].Color;
                           Android.Graphics.Color lowAlarmColor = this.m_Plots[i].LowAlarmColor;
                           Android.Graphics.Color highAlarmColor = this.m_Plots[i].HighAlarmColor;
                           int lineWidth = this.m_Plots[i].LineWidth;
                           for (int k = 1; k < pointCount; k++)
                           {
                              Android.Graphics.PointF previousPoint = new Android.Graphics.PointF((float)x, (float)y);
                              switch (this.m_xAxis.AxisType)
                              {
                                 case AxisType.Normal:
                                    x = centerOffset + plotRectangle.Left + xScaleFactor * (this.m_xVals[xRow, k] - this.m_xAxis.MinValue);
                                    break;
                                 case AxisType.Inverted:
                                    x = centerOffset + plotRectangle.Right - xScaleFactor * (this.m_xVals[xRow, k] - this.m_xAxis.MinValue);
                                    break;
                                 case AxisType.Log:
                                    if (this.m_xVals[xRow, k] > 0.0)
                                    {
                                       x = plotRectangle.Left + xScaleFactor * (System.Math.Log10(this.m_xVals[xRow, k]) - System.Math.Log10(this.m_xAxis.MinValue));
                                    }
                                    else
                                    {
                                       x = plotRectangle.Left;
                                    }
                                    break;
                              }
                              if (System.Double.IsNaN(this.m_yValues[i, k]))
                              {
                                 connected = false;
                              }
                              else
                              {
                                 switch (axisTypes[this.m_Plots[i].YAxisIndex])
                                 {
                                    case AxisType.Normal:
                                       y = plotRectangle.Bottom - yScale * (this.m_yValues[i, k] - axisMinimums[this.m_Plots[i].YAxisIndex]);
                                       break;
                                    case AxisType.Inverted:
                                       y = plotRectangle.Top + yScale * (this.m_yValues[i, k] - axisMinimums[this.m_Plots[i].YAxisIndex]);
                                       break;
                                    case AxisType.Log:
                                       if (this.m_yValues[i, k] > 0.0)
                                       {
                                          y = plotRectangle.Bottom - yScale * (System.Math.Log10(this.m_yValues[i, k]) - System.Math.Log10(axisMinimums[this.m_Plots[i].YAxisIndex]));
                                       }
                                       else
                                       {
                                          y = plotRectangle.Bottom;
                                       }
                                       break;
                                 }
                                 Android.Graphics.PointF currentPoint = new Android.Graphics.PointF((float)x, (float)y);
                                 if (connected)
                                 {
                                    if (this.m_Plots[i].PlotType != PlotType.Line && bitmap != null)
                                    {
                                       Android.Graphics.PointF symbolPosition = new Android.Graphics.PointF(currentPoint.X - symbolHalfWidth, currentPoint.Y - symbolHalfHeight);
                                       GraphicsHelper.DrawBitmap(Canvas, bitmap, symbolPosition.X, symbolPosition.Y);
                                    }
                                    if (this.m_Plots[i].PlotType != PlotType.Symbols)
                                    {
                                       // The band comparisons flip for an inverted axis, so the Y
                                       // axis type is passed through.
                                       this.DrawAlarmLine(Canvas, plotColor, lowAlarmColor, highAlarmColor, lineWidth, previousPoint, currentPoint, lowAlarmY, highAlarmY, axisTypes[this.m_Plots[i].YAxisIndex]);
                                    }
                                 }
                                 else if (this.m_Plots[i].PlotType != PlotType.Line && bitmap != null)
                                 {
                                    Android.Graphics.PointF symbolPosition = new Android.Graphics.PointF(currentPoint.X - symbolHalfWidth, currentPoint.Y - symbolHalfHeight);
                                    GraphicsHelper.DrawBitmap(Canvas, bitmap, symbolPosition.X, symbolPosition.Y);
                                 }
                                 connected = true;
                              }
                           }
                        }
                     }
                     xRow = System.Math.Min(xRow + 1, this.m_xVals.GetLength(0) - 1);
                  }
               }
            }
         }
      }
      /// <summary>
      /// Fills each visible Area series as a polygon closed along the plot bottom: vertices 0 and 1
      /// are the bottom-right and bottom-left corners, followed by the data points from left to
      /// right. Series are drawn from last to first, so series 0 ends up on top.
      /// </summary>
      protected void DrawAreaPlots(Canvas Canvas, Android.Graphics.RectF plotRectangle, float xScaleFactor, float[] yScaleFactor, bool center)
      {
         double firstX;
         double y;
         int pointCount = System.Math.Min(this.m_xVals.GetLength(1), this.m_numberOfPoints);
         if (pointCount > 0)
         {
            double centerOffset = 0.0;
            if (center)
            {
               double maxStep = 0.0;
               for (int i = 0; i < this.m_xVals.GetLength(0); i++)
               {
                  maxStep = System.Math.Max(maxStep, (this.m_xVals[i, this.m_numberOfPoints - 1] - this.m_xVals[i, 0]) / (this.m_numberOfPoints - 1));
               }
               if (maxStep > 0.0)
               {
                  centerOffset = xScaleFactor * maxStep / 2.0;
               }
            }
            double[] axisMinimums = new double[]
            {
               this.m_yLeftAxis.MinValue,
               this.m_yRightAxis.MinValue
            };
            // One vertex array is reused for every series and each series overwrites it, so it
            // holds m_numberOfPoints + 2 entries.
            Android.Graphics.Point[] vertices = new Android.Graphics.Point[this.m_numberOfPoints + 2];
            vertices[0] = new Android.Graphics.Point((int)plotRectangle.Right, (int)plotRectangle.Bottom);
            vertices[1] = new Android.Graphics.Point((int)plotRectangle.Left + 1, (int)plotRectangle.Bottom);
            for (int i = this.m_plotCount - 1; i >= 0; i--)
            {
               // Series i uses X row i, or the last row when there are fewer rows.
               int xRow = System.Math.Min(i, this.m_xVals.GetLength(0) - 1);
               if (this.m_Plots[i].Visible && this.m_Plots[i].PlotType == PlotType.Area)
               {
                  firstX = plotRectangle.Left + 1.0 + xScaleFactor * (this.m_xVals[xRow, 0] - this.m_xAxis.MinValue);
                  float yScale = yScaleFactor[this.m_Plots[i].YAxisIndex];
                  y = plotRectangle.Bottom - yScale * (this.m_yValues[i, 0] - axisMinimums[this.m_Plots[i].YAxisIndex]);
                  Android.Graphics.Color color = this.m_Plots[i].Color;
                  double x = firstX + centerOffset;
                  vertices[2] = new Android.Graphics.Point((int)x, (int)y);
                  for (int j = 1; j < pointCount; j++)
                  {
                     x = centerOffset + plotRectangle.Left + xScaleFactor * (this.m_xVals[xRow, j] - this.m_xAxis.MinValue);
                     if (System.Double.IsNaN(this.m_yValues[i, j]))
                     {
                        // A NaN repeats the previous vertex, keeping the outline flat across the
                        // gap instead of dropping to the bottom.
                        vertices[j + 2] = vertices[j + 1];
                     }
                     else
                     {
                        y = plotRectangle.Bottom - yScale * (this.m_yValues[i, j] - axisMinimums[this.m_Plots[i].YAxisIndex]);
                        vertices[j + 2] = new Android.Graphics.Point((int)x, (int)y);
                     }
                  }
                  GraphicsHelper.FillPolygon(Canvas, vertices, color, true);
               }
            }
         }
      }
      /// <summary>
      /// Area fill for inverted and log axes, with coordinates mapped as in DrawCustomLinePlots.
      /// </summary>
      protected void DrawCustomAreaPlots(Canvas Canvas, Android.Graphics.RectF plotRectangle, float xScaleFactor, float[] yScaleFactor, bool center)
      {
         double firstX = plotRectangle.Left;
         double firstY = plotRectangle.Bottom;
         int pointCount = System.Math.Min(this.m_xVals.GetLength(1), this.m_numberOfPoints);
         if (pointCount > 0)
         {
            double centerOffset = 0.0;
            if (center)
            {
               double maxStep = 0.0;
               for (int i = 0; i < this.m_xVals.GetLength(0); i++)
               {
                  maxStep = System.Math.Max(maxStep, (this.m_xVals[i, this.m_numberOfPoints - 1] - this.m_xVals[i, 0]) / (this.m_numberOfPoints - 1));
               }
               if (maxStep > 0.0)
               {
                  centerOffset = xScaleFactor * maxStep / 2.0;
               }
            }
            double[] axisMinimums = new double[]
            {
               this.m_yLeftAxis.MinValue,
               this.m_yRightAxis.MinValue
            };
            AxisType[] axisTypes = new AxisType[]
            {
               this.m_yLeftAxis.AxisType,
               this.m_yRightAxis.AxisType
            };
            Android.Graphics.Point[] vertices = new Android.Graphics.Point[this.m_numberOfPoints + 2];
            vertices[0] = new Android.Graphics.Point((int)plotRectangle.Right, (int)plotRectangle.Bottom);
            vertices[1] = new Android.Graphics.Point((int)plotRectangle.Left + 1, (int)plotRectangle.Bottom);
            // On an inverted X axis the points run from right to left, so the two corners swap
            // and the outline does not cross itself.
            if (this.m_xAxis.AxisType == AxisType.Inverted)
            {
               vertices[0] = vertices[1];
               vertices[1] = new Android.Graphics.Point((int)plotRectangle.Right, (int)plotRectangle.Bottom);
            }
            for (int i = this.m_plotCount - 1; i >= 0; i--)
            {
               // Series i uses X row i, or the last row when there are fewer rows.
               int xRow = System.Math.Min(i, this.m_xVals.GetLength(0) - 1);
               if (this.m_Plots[i].Visible && this.m_Plots[i].PlotType == PlotType.Area)
               {
                  switch (this.m_xAxis.AxisType)
                  {
                     case AxisType.Normal:
                        firstX = plotRectangle.Left + xScaleFactor * (this.m_xVals[xRow, 0] - this.m_xAxis.MinValue);
                        break;
                     case AxisType.Inverted:
                        firstX = plotRectangle.Right - xScaleFactor * (this.m_xVals[xRow, 0] - this.m_xAxis.MinValue);
                        break;
                     case AxisType.Log:
                        if (this.m_xVals[xRow, 0] > 0.0)
                        {
                           firstX = plotRectangle.Left + (double)(float)(xScaleFactor * (System.Math.Log10(this.m_xVals[xRow, 0]) - System.Math.Log10(this.m_xAxis.MinValue)));
                        }
                        break;
                  }
                  float yScale = yScaleFactor[this.m_Plots[i].YAxisIndex];
                  switch (axisTypes[this.m_Plots[i].YAxisIndex])
                  {
                     case AxisType.Normal:
                        firstY = plotRectangle.Bottom - yScale * (this.m_yValues[i, 0] - axisMinimums[this.m_Plots[i].YAxisIndex]);
                        break;
                     case AxisType.Inverted:
                        firstY = plotRectangle.Top + yScale * (this.m_yValues[i, 0] - axisMinimums[this.m_Plots[i].YAxisIndex]);
                        break;
                     case AxisType.Log:
                        if (this.m_yValues[i, 0] > 0.0)
                        {
                           firstY = plotRectangle.Bottom - yScale * (System.Math.Log10(this.m_yValues[i, 0]) - System.Math.Log10(axisMinimums[this.m_Plots[i].YAxisIndex]));
                        }
                        break;
                  }
                  Android.Graphics.Color color = this.m_Plots[i].Color;
                  double x = firstX + centerOffset;
                  double y = firstY;
                  vertices[2] = new Android.Graphics.Point((int)x, (int)y);
                  for (int j = 1; j < pointCount; j++)
                  {
                     switch (this.m_xAxis.AxisType)
                     {
                        case AxisType.Normal:
                           x = centerOffset + plotRectangle.Left + xScaleFactor * (this.m_xVals[xRow, j] - this.m_xAxis.MinValue);
                           break;
                        case AxisType.Inverted:
                           x = centerOffset + plotRectangle.Right - xScaleFactor * (this.m_xVals[xRow, j] - this.m_xAxis.MinValue);
                           break;
                        case AxisType.Log:
                           if (this.m_xVals[xRow, j] > 0.0)
                           {
                              x = plotRectangle.Left + xScaleFactor * (System.Math.Log10(this.m_xVals[xRow, j]) - System.Math.Log10(this.m_xAxis.MinValue));
                           }
                           else
                           {
                              x = plotRectangle.Left;
                           }
                           break;
                     }
                     if (System.Double.IsNaN(this.m_yValues[i, j]))
                     {
                        vertices[j + 2] = vertices[j + 1];
                     }
                     else
                     {
                        switch (axisTypes[this.m_Plots[i].YAxisIndex])
                        {
                           case AxisType.Normal:
                              y = plotRectangle.Bottom - yScale * (this.m_yValues[i, j] - axisMinimums[this.m_Plots[i].YAxisIndex]);
                              break;
                           case AxisType.Inverted:
                              y = plotRectangle.Top + yScale * (this.m_yValues[i, j] - axisMinimums[this.m_Plots[i].YAxisIndex]);
                              break;
                           case AxisType.Log:
                              if (this.m_yValues[i, j] > 0.0)
                              {
                                 y = plotRectangle.Bottom - yScale * (System.Math.Log10(this.m_yValues[i, j]) - System.Math.Log10(axisMinimums[this.m_Plots[i].YAxisIndex]));
                              }
                              else
                              {
                                 y = plotRectangle.Bottom;
                              }
                              break;
                        }
                        vertices[j + 2] = new Android.Graphics.Point((int)x, (int)y);
                     }
                  }
                  GraphicsHelper.FillPolygon(Canvas, vertices, color, true);
               }
            }
         }
      }
      /// <summary>
      /// Draws Bar series side by side in slots, one slot per X step in view. For example, X from 0
      /// to 9 with a step of 1 and axis limits of 2 to 8 gives 6 slots (7 with centred labels) and
      /// firstIndex 2, so the first slot shows point 2.
      /// </summary>
      protected void DrawBarPlots(Canvas Canvas, Android.Graphics.RectF plotRectangle, float xScaleFactor, float[] yScaleFactor)
      {
         int visibleBarPlots = 0;
         for (int i = 0; i < this.m_plotCount; i++)
         {
            if (this.m_Plots[i].PlotType == PlotType.Bar && this.m_Plots[i].Visible)
            {
               visibleBarPlots++;
            }
         }
         // Without a usable step, one slot per major tick interval is assumed.
         int slotCount = this.m_xAxis.MajorTickCount + 1;
         // Slots are derived from row 0 of X only.
         double firstXValue = this.m_xVals[0, 0];
         double lastXValue = this.m_xVals[0, m_numberOfPoints - 1];
         int firstIndex = 0;
         double xStep = lastXValue - firstXValue;
         if (this.m_numberOfPoints > 1)
         {
            xStep = (lastXValue - firstXValue) / (this.m_numberOfPoints - 1);
            if (xStep > 0.0)
            {
               slotCount = (int)((this.m_xAxis.MaxValue - this.m_xAxis.MinValue) / xStep);
               if (this.m_xAxis.CenterLabels)
               {
                  slotCount++;
               }
               firstIndex = (int)((this.m_xAxis.MinValue - firstXValue) / xStep);
            }
         }
         if (slotCount > 0)
         {
            int barsPerSlot = 0;
            Android.Graphics.Color[] colors = new Android.Graphics.Color[this.m_plotCount];
            for (int j = 0; j < this.m_plotCount; j++)
            {
               colors[j] = this.m_Plots[j].Color;
               if (this.m_Plots[j].PlotType == PlotType.Bar && this.m_Plots[j].Visible)
               {
                  barsPerSlot++;
               }
            }
            if (barsPerSlot > 0)
            {
               // Each slot is shared by all visible bar series. For example, 420 px, 7 slots and 2
               // bar series give 30 px per bar, of which 27 px are filled and 3 px are a gap.
               double barSpacing = (double)(plotRectangle.Right - plotRectangle.Left) / (slotCount * barsPerSlot);
               float barWidth = (float)System.Math.Ceiling(barSpacing) - 3f;
               double barPosition = plotRectangle.Left;
               // Pixel row of value 0 on each Y axis. For example, a minimum of -10 at 5 px per
               // unit puts the baseline 50 px above the plot bottom.
               float[] baselines = new float[]
            {
               (float)(plotRectangle.Bottom + yScaleFactor[0] * this.m_yLeftAxis.MinValue),
               (float)(plotRectangle.Bottom + yScaleFactor[1] * this.m_yRightAxis.MinValue)
            };
               int k = 0;
               while (k < slotCount)
               {
                  // Slots that lie before the first data point, when the view starts left of the
                  // data, only advance the position; the loop stops after the last point.
                  if (k + firstIndex >= 0)
                  {
                     if (k + firstIndex >= this.m_numberOfPoints)
                     {
                        break;
                     }
                     int barInSlot = 0;
                     for (int l = 0; l < this.m_plotCount; l++)
                     {
                        if (this.m_Plots[l].PlotType == PlotType.Bar && this.m_Plots[l].Visible)
                        {
                           float barLeft = (float)System.Math.Ceiling(barPosition);
                           barPosition += barSpacing;
                           float barHeight;
                           // A NaN value draws a 1 px bar at the baseline, lifted 2 px when that
                           // is at the plot bottom.
                           if (System.Double.IsNaN(this.m_yValues[l, k + firstIndex]))
                           {
                              barHeight = 0f;
                           }
                           else
                           {
                              barHeight = (float)(yScaleFactor[this.m_Plots[l].YAxisIndex] * this.m_yValues[l, k + firstIndex]);
                           }
                           // Bars grow up from the baseline. A bar whose top is within 2 px of the
                           // plot bottom is lifted 2 px, and a zero height becomes 1 px, so the
                           // bar stays visible.
                           float barTop = baselines[this.m_Plots[l].YAxisIndex] - barHeight;
                           if (plotRectangle.Bottom - barTop <= 2f)
                           {
                              barTop -= 2f;
                           }
                           if (barHeight == 0f)
                           {
                              barHeight = 1f;
                           }
                           // A negative value gives a negative height, which is flipped so the
                           // rectangle hangs down from the baseline. For example, -4 at 5 px per
                           // unit gives a height of 20 with its top on the baseline.
                           if (barHeight < 0f)
                           {
                              barHeight = -barHeight;
                              barTop -= barHeight;
                           }
                           GraphicsHelper.FillRectangle(Canvas, barLeft, barTop, barWidth, barHeight, colors[l]);
                           GraphicsHelper.DrawRectangle(Canvas, barLeft, barTop, barWidth, barHeight, Android.Graphics.Color.Black, 1f);
                           barInSlot++;
                        }
                     }
                     k++;
                     continue;
                  }
                  // An empty slot still takes the width of every visible bar series.
                  barPosition += visibleBarPlots * barSpacing;
                  k++;
               }
            }
         }
      }
      /// <summary>
      /// Bar drawing for inverted and log Y axes, with slots laid out as in DrawBarPlots. The left
      /// axis type selects the baseline rule for both axes.
      /// </summary>
      protected void DrawCustomBarPlots(Canvas Canvas, Android.Graphics.RectF plotRectangle, float xScaleFactor, float[] yScaleFactor)
      {
         int visibleBarPlots = 0;
         for (int i = 0; i < this.m_plotCount; i++)
         {
            if (this.m_Plots[i].PlotType == PlotType.Bar && this.m_Plots[i].Visible)
            {
               visibleBarPlots++;
            }
         }
         int slotCount = this.m_xAxis.MajorTickCount + 1;
         double firstXValue = this.m_xVals[0, 0];
         double lastXValue = this.m_xVals[0, m_numberOfPoints - 1];
         int firstIndex = 0;
         double xStep = lastXValue - firstXValue;
         if (this.m_numberOfPoints > 1)
         {
            xStep = (lastXValue - firstXValue) / (this.m_numberOfPoints - 1);
            if (xStep > 0.0)
            {
               slotCount = (int)((this.m_xAxis.MaxValue - this.m_xAxis.MinValue) / xStep);
               if (this.m_xAxis.CenterLabels)
               {
                  slotCount++;
               }
               firstIndex = (int)((this.m_xAxis.MinValue - firstXValue) / xStep);
            }
         }
         if (slotCount > 0)
         {
            int barsPerSlot = 0;
            Android.Graphics.Color[] colors = new Android.Graphics.Color[this.m_plotCount];
            for (int j = 0; j < this.m_plotCount; j++)
            {
               colors[j] = this.m_Plots[j].Color;
               if (this.m_Plots[j].PlotType == PlotType.Bar && this.m_Plots[j].Visible)
               {
                  barsPerSlot++;
               }
            }
            if (barsPerSlot > 0)
            {
               double barSpacing = (double)(plotRectangle.Right - plotRectangle.Left) / (slotCount * barsPerSlot);
               float barWidth = (float)System.Math.Ceiling(barSpacing) - 3f;
               double barPosition = plotRectangle.Left;
               float[] baselines = new float[]
            {
               plotRectangle.Bottom,
               plotRectangle.Bottom
            };
               float barTop = baselines[0];
               // Normal: the baseline is at value 0. Inverted: it is measured down from the top.
               // Log: it is the plot bottom less the scale times log10 of the axis minimum when
               // that minimum is positive; otherwise it is the bottom.
               switch (this.m_yLeftAxis.AxisType)
               {
                  case AxisType.Normal:
                     baselines[0] = (float)(plotRectangle.Bottom + yScaleFactor[0] * this.m_yLeftAxis.MinValue);
                     baselines[1] = (float)(plotRectangle.Bottom + yScaleFactor[1] * this.m_yRightAxis.MinValue);
                     break;
                  case AxisType.Inverted:
                     baselines[0] = (float)(plotRectangle.Top - yScaleFactor[0] * this.m_yLeftAxis.MinValue);
                     baselines[1] = (float)(plotRectangle.Top - yScaleFactor[1] * this.m_yRightAxis.MinValue);
                     break;
                  case AxisType.Log:
                     if (this.m_yLeftAxis.MinValue > 0.0)
                     {
                        baselines[0] = (float)(plotRectangle.Bottom - yScaleFactor[0] * System.Math.Log10(this.m_yLeftAxis.MinValue));
                     }
                     if (this.m_yRightAxis.MinValue > 0.0)
                     {
                        baselines[1] = (float)(plotRectangle.Bottom - yScaleFactor[1] * System.Math.Log10(this.m_yRightAxis.MinValue));
                     }
                     break;
               }
               float barHeight = 1f;
               for (int k = 0; k < slotCount; k++)
               {
                  if (k + firstIndex >= 0)
                  {
                     if (k + firstIndex >= this.m_numberOfPoints)
                     {
                        break;
                     }
                     int barInSlot = 0;
                     for (int l = 0; l < this.m_plotCount; l++)
                     {
                        if (this.m_Plots[l].PlotType == PlotType.Bar && this.m_Plots[l].Visible)
                        {
                           float barLeft = (float)System.Math.Ceiling(barPosition);
                           barPosition += barSpacing;
                           if (System.Double.IsNaN(this.m_yValues[l, k + firstIndex]))
                           {
                              barHeight = 0f;
                           }
                           else
                           {
                              switch (this.m_yLeftAxis.AxisType)
                              {
                                 case AxisType.Normal:
                                    barHeight = (float)(yScaleFactor[this.m_Plots[l].YAxisIndex] * this.m_yValues[l, k + firstIndex]);
                                    barTop = baselines[this.m_Plots[l].YAxisIndex] - barHeight;
                                    break;
                                 case AxisType.Inverted:
                                    barHeight = (float)(yScaleFactor[this.m_Plots[l].YAxisIndex] * this.m_yValues[l, k + firstIndex]);
                                    // On an inverted axis, the bar starts at the baseline and
                                    // extends downward by its height.
                                    barTop = baselines[this.m_Plots[l].YAxisIndex];
                                    break;
                                 case AxisType.Log:
                                    {
                                       // The log branch measures the height from barTop as it
                                       // currently stands, which is the plot bottom for the first
                                       // bar, to the value's pixel row.
                                       double valueY;
                                       if (this.m_yValues[l, k + firstIndex] > 0.0)
                                       {
                                          if (this.m_Plots[l].YAxisIndex == 0)
                                          {
                                             valueY = plotRectangle.Bottom - yScaleFactor[0] * (System.Math.Log10(this.m_yValues[l, k + firstIndex]) - System.Math.Log10(this.m_yLeftAxis.MinValue));
                                          }
                                          else
                                          {
                                             valueY = plotRectangle.Bottom - yScaleFactor[1] * (System.Math.Log10(this.m_yValues[l, k + firstIndex]) - System.Math.Log10(this.m_yRightAxis.MinValue));
                                          }
                                       }
                                       else
                                       {
                                          valueY = plotRectangle.Bottom;
                                       }
                                       barHeight = barTop - (float)valueY;
                                       barTop = baselines[this.m_Plots[l].YAxisIndex] - barHeight;
                                       break;
                                    }
                              }
                              if (plotRectangle.Bottom - barTop <= 2f)
                              {
                                 barTop -= 2f;
                              }
                           }
                           if (barHeight == 0f)
                           {
                              barHeight = 1f;
                           }
                           if (barHeight < 0f)
                           {
                              barHeight = -barHeight;
                              barTop -= barHeight;
                           }
                           GraphicsHelper.FillRectangle(Canvas, barLeft, barTop, barWidth, barHeight, colors[l]);
                           GraphicsHelper.DrawRectangle(Canvas, barLeft, barTop, barWidth, barHeight, Color.Black, 1f);
                           barInSlot++;
                        }
                     }
                     continue;
                  }
                  barPosition += visibleBarPlots * barSpacing;
               }
            }
         }
      }
      /// <summary>
      /// Draws one segment coloured by alarm band. On a normal axis a larger screen Y is a lower
      /// value, so the low alarm line lies below the high one. Each end of the segment is classed
      /// as below low, between, or above high, and each of the nine pairs has a case that splits
      /// the segment at its crossings.
      /// </summary>
      protected void DrawAlarmLine(Canvas Canvas, Android.Graphics.Color plotColor, Android.Graphics.Color lowColor, Android.Graphics.Color highColor, int lineWidth, Android.Graphics.PointF point1, Android.Graphics.PointF point2, float lowAlarm, float highAlarm, AxisType axisType)
      {
         if (axisType != AxisType.Inverted)
         {
            if (point1.Y > lowAlarm && point2.Y > lowAlarm)
            {
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, point2.X, point2.Y, lowColor, lineWidth);
               return;
            }
            // For example, with low at y 200 and high at y 100, a segment from y 250 to y 150 is
            // drawn in the low colour down to the crossing at y 200, and in the plot colour from
            // there on.
            if (point1.Y > lowAlarm && point2.Y <= lowAlarm && point2.Y >= highAlarm)
            {
               float lowCrossingX = this.Interpolate(point1, point2, lowAlarm);
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, lowCrossingX, lowAlarm, lowColor, lineWidth);
               GraphicsHelper.DrawLine(Canvas, lowCrossingX, lowAlarm, point2.X, point2.Y, plotColor, lineWidth);
               return;
            }
            if (point1.Y > lowAlarm && point2.Y < highAlarm)
            {
               float lowCrossingX = this.Interpolate(point1, point2, lowAlarm);
               float highCrossingX = this.Interpolate(point1, point2, highAlarm);
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, lowCrossingX, lowAlarm, lowColor, lineWidth);
               GraphicsHelper.DrawLine(Canvas, lowCrossingX, lowAlarm, highCrossingX, highAlarm, plotColor, lineWidth);
               GraphicsHelper.DrawLine(Canvas, highCrossingX, highAlarm, point2.X, point2.Y, highColor, lineWidth);
               return;
            }
            if (point1.Y <= lowAlarm && point1.Y >= highAlarm && point2.Y > lowAlarm)
            {
               float lowCrossingX = this.Interpolate(point1, point2, lowAlarm);
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, lowCrossingX, lowAlarm, plotColor, lineWidth);
               GraphicsHelper.DrawLine(Canvas, lowCrossingX, lowAlarm, point2.X, point2.Y, lowColor, lineWidth);
               return;
            }
            if (point1.Y <= lowAlarm && point2.Y <= lowAlarm && point1.Y >= highAlarm && point2.Y >= highAlarm)
            {
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, point2.X, point2.Y, plotColor, lineWidth);
               return;
            }
            if (point1.Y <= lowAlarm && point1.Y >= highAlarm && point2.Y < highAlarm)
            {
               float highCrossingX = this.Interpolate(point1, point2, highAlarm);
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, highCrossingX, highAlarm, plotColor, lineWidth);
               GraphicsHelper.DrawLine(Canvas, highCrossingX, highAlarm, point2.X, point2.Y, highColor, lineWidth);
               return;
            }
            if (point1.Y < highAlarm && point2.Y > lowAlarm)
            {
               float lowCrossingX = this.Interpolate(point1, point2, lowAlarm);
               float highCrossingX = this.Interpolate(point1, point2, highAlarm);
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, lowCrossingX, lowAlarm, highColor, lineWidth);
               GraphicsHelper.DrawLine(Canvas, lowCrossingX, lowAlarm, highCrossingX, highAlarm, plotColor, lineWidth);
               GraphicsHelper.DrawLine(Canvas, highCrossingX, highAlarm, point2.X, point2.Y, lowColor, lineWidth);
               return;
            }
            if (point1.Y < highAlarm && point2.Y <= lowAlarm && point2.Y >= highAlarm)
            {
               float highCrossingX = this.Interpolate(point1, point2, highAlarm);
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, highCrossingX, highAlarm, highColor, lineWidth);
               GraphicsHelper.DrawLine(Canvas, highCrossingX, highAlarm, point2.X, point2.Y, plotColor, lineWidth);
               return;
            }
            if (point1.Y < highAlarm && point2.Y < highAlarm)
            {
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, point2.X, point2.Y, highColor, lineWidth);
               return;
            }
         }
         else
         {
            // Inverted axis: a smaller screen Y is a lower value, so the low line lies above the
            // high line on screen and every test is mirrored.
            if (point1.Y < lowAlarm && point2.Y < lowAlarm)
            {
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, point2.X, point2.Y, lowColor, lineWidth);
               return;
            }
            if (point1.Y < lowAlarm && point2.Y >= lowAlarm && point2.Y <= highAlarm)
            {
               float lowCrossingX = this.Interpolate(point1, point2, lowAlarm);
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, lowCrossingX, lowAlarm, lowColor, lineWidth);
               GraphicsHelper.DrawLine(Canvas, lowCrossingX, lowAlarm, point2.X, point2.Y, plotColor, lineWidth);
               return;
            }
            if (point1.Y < lowAlarm && point2.Y > highAlarm)
            {
               float lowCrossingX = this.Interpolate(point1, point2, lowAlarm);
               float highCrossingX = this.Interpolate(point1, point2, highAlarm);
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, lowCrossingX, lowAlarm, lowColor, lineWidth);
               GraphicsHelper.DrawLine(Canvas, lowCrossingX, lowAlarm, highCrossingX, highAlarm, plotColor, lineWidth);
               GraphicsHelper.DrawLine(Canvas, highCrossingX, highAlarm, point2.X, point2.Y, highColor, lineWidth);
               return;
            }
            if (point1.Y >= lowAlarm && point1.Y <= highAlarm && point2.Y < lowAlarm)
            {
               float lowCrossingX = this.Interpolate(point1, point2, lowAlarm);
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, lowCrossingX, lowAlarm, plotColor, lineWidth);
               GraphicsHelper.DrawLine(Canvas, lowCrossingX, lowAlarm, point2.X, point2.Y, lowColor, lineWidth);
               return;
            }
            if (point1.Y >= lowAlarm && point2.Y >= lowAlarm && point1.Y <= highAlarm && point2.Y <= highAlarm)
            {
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, point2.X, point2.Y, plotColor, lineWidth);
               return;
            }
            if (point1.Y >= lowAlarm && point1.Y <= highAlarm && point2.Y > highAlarm)
            {
               float highCrossingX = this.Interpolate(point1, point2, highAlarm);
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, highCrossingX, highAlarm, plotColor, lineWidth);
               GraphicsHelper.DrawLine(Canvas, highCrossingX, highAlarm, point2.X, point2.Y, highColor, lineWidth);
               return;
            }
            if (point1.Y > highAlarm && point2.Y < lowAlarm)
            {
               float lowCrossingX = this.Interpolate(point1, point2, lowAlarm);
               float highCrossingX = this.Interpolate(point1, point2, highAlarm);
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, lowCrossingX, lowAlarm, highColor, lineWidth);
               GraphicsHelper.DrawLine(Canvas, lowCrossingX, lowAlarm, highCrossingX, highAlarm, plotColor, lineWidth);
               GraphicsHelper.DrawLine(Canvas, highCrossingX, highAlarm, point2.X, point2.Y, lowColor, lineWidth);
               return;
            }
            if (point1.Y > highAlarm && point2.Y >= lowAlarm && point2.Y <= highAlarm)
            {
               float highCrossingX = this.Interpolate(point1, point2, highAlarm);
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, highCrossingX, highAlarm, highColor, lineWidth);
               GraphicsHelper.DrawLine(Canvas, highCrossingX, highAlarm, point2.X, point2.Y, plotColor, lineWidth);
               return;
            }
            if (point1.Y > highAlarm && point2.Y > highAlarm)
            {
               GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, point2.X, point2.Y, highColor, lineWidth);
               return;
            }
         }
      }
      /// <summary>
      /// Linear X at which the segment reaches the given Y; for example, from (0,100) to (10,0), y
      /// 40 gives x 6. It is only called for segments whose ends lie in different bands, so their Y
      /// values differ.
      /// </summary>
      protected float Interpolate(Android.Graphics.PointF point1, Android.Graphics.PointF point2, float y)
      {
         float x = point1.X + (y - point1.Y) * (point2.X - point1.X) / (point2.Y - point1.Y);
         return x;
      }
      /// <summary>
      /// A position of -1 marks an unplaced marker, which gets a default position spread evenly
      /// across the plot. For example, with MaxPlots 2 and a plot 300 px wide starting at 40,
      /// marker 1 goes to 140 and marker 2 to 240.
      /// </summary>
      protected void DrawMarker(Canvas Canvas, Android.Graphics.RectF plotRectangle, ref float position, int marker, Android.Graphics.Color color)
      {
         if (position == -1f)
         {
            position = plotRectangle.Left + (float)marker * plotRectangle.Width() / (float)(MaxPlots + 1);
            this.m_Markers[marker - 1].Rect = new Android.Graphics.RectF(position - 25f, this.m_plotRectangle.Bottom - 25f, position + 25f, this.m_DrawingRectangle.Bottom + 25f);
         }
         // The line spans the plot height, and the 7 px circle hangs from the plot bottom, centred
         // on the line.
         GraphicsHelper.DrawLine(Canvas, position, plotRectangle.Top, position, plotRectangle.Bottom, color, 1f);
         int diameter = 7;
         GraphicsHelper.DrawEllipse(Canvas, position - diameter / 2, plotRectangle.Bottom, diameter, diameter, color, 1f);
      }
      /// <summary>
      /// Spreads one X value per Y column evenly between the current axis limits. For example,
      /// limits of 0 to 10 with six columns give a step of 2 and X values 0, 2, 4, 6, 8 and 10.
      /// </summary>
      protected void GenerateXValues()
      {
         if (this.m_yValues == null)
         {
            return;
         }
         int length = m_yValues.GetLength(1);
         this.m_xVals = new double[1, length];
         double step = (this.m_xAxis.MaxValue - this.m_xAxis.MinValue) / (length - 1);
         for (int i = 0; i < length; i++)
         {
            this.m_xVals[0, i] = this.m_xAxis.MinValue + step * i;
         }
      }
      /// <summary>
      /// Converts a pixel X into an axis value for the axis type, snaps it to the data with
      /// GetYValues, and converts ticks back to DateTime for date axes. For example, limits of 0 to
      /// 100 over a 500 px plot starting at 40 turn pixel 290 into 50. Any exception is swallowed.
      /// </summary>
      protected virtual void CalculateCursorValues(float pos)
      {
         if (this.m_xVals == null || this.m_yValues == null)
         {
            return;
         }
         try
         {
            this.m_CursorValues = new object[this.m_plotCount + 1];
            double unitsPerPixel = 1.0;
            if (this.m_xAxis.AxisType == AxisType.Inverted)
            {
               unitsPerPixel = (this.m_xAxis.MaxValue - this.m_xAxis.MinValue) / this.m_plotRectangle.Width();
               this.m_CursorValues[0] = this.m_xAxis.MinValue + (this.m_plotRectangle.Right - pos) * unitsPerPixel;
            }
            if (this.m_xAxis.AxisType == AxisType.Normal)
            {
               unitsPerPixel = (this.m_xAxis.MaxValue - this.m_xAxis.MinValue) / this.m_plotRectangle.Width();
               this.m_CursorValues[0] = this.m_xAxis.MinValue + (pos - this.m_plotRectangle.Left) * unitsPerPixel;
            }
            // Log position: the pixel fraction times the decade count is raised to a power of 10
            // and scaled by the minimum; for example, halfway across 1 to 1000 gives 10^1.5, about
            // 31.6.
            if (this.m_xAxis.AxisType == AxisType.Log)
            {
               double xValue = (double)(pos - this.m_plotRectangle.Left) / this.m_plotRectangle.Width();
               xValue *= System.Math.Log10(this.m_xAxis.MaxValue) - System.Math.Log10(this.m_xAxis.MinValue);
               xValue = System.Math.Pow(10.0, xValue) * this.m_xAxis.MinValue;
               this.m_CursorValues[0] = xValue;
            }
            this.GetYValues(ref this.m_CursorValues);
            if (this.m_xAxis.LabelFormat == LabelFormat.DateTime)
            {
               try
               {
                  this.m_CursorValues[0] = new System.DateTime((long)((double)this.m_CursorValues[0]));
               }
               catch
               {
               }
            }
         }
         catch
         {
         }
      }
      /// <summary>
      /// Snaps the cursor X to a data point and fills in the Y for each series. Bar series take the
      /// last X at or left of the cursor, and others take the nearest X. For example, X values 0,
      /// 10 and 20 with the cursor at 16 give index 1 for bars and 2 otherwise. Slot 0 is replaced
      /// by the snapped X.
      /// </summary>
      protected void GetYValues(ref object[] values)
      {
         // values[0] must already hold the cursor X as a double.
         double cursorX = (double)values[0];
         int foundIndex = -1;
         double distance = System.Double.MaxValue;
         double minDistance = System.Double.MaxValue;
         // With one X row per series, each series is snapped on its own row. The reported X comes
         // from row 0, at the index found for the last series.
         if (this.m_xVals.GetLength(0) == this.m_plotCount)
         {
            for (int i = 0; i < this.m_plotCount; i++)
            {
               foundIndex = -1;
               distance = System.Double.MaxValue;
               minDistance = System.Double.MaxValue;
               if (this.m_Plots[i].PlotType == PlotType.Bar)
               {
                  for (int j = 0; j < this.m_xVals.GetLength(1); j++)
                  {
                     if (cursorX >= this.m_xVals[i, j])
                     {
                        foundIndex = j;
                     }
                  }
               }
               else
               {
                  for (int j = 0; j < this.m_xVals.GetLength(1); j++)
                  {
                     distance = System.Math.Abs(cursorX - this.m_xVals[i, j]);
                     if (distance < minDistance)
                     {
                        foundIndex = j;
                        minDistance = distance;
                     }
                  }
               }
               if (foundIndex != -1)
               {
                  values[0] = this.m_xVals[0, foundIndex];
                  try
                  {
                     values[i + 1] = this.m_yValues[i, foundIndex];
                  }
                  catch
                  {
                  }
               }
               else
               {
                  for (int j = 0; j < this.m_yValues.GetLength(0); j++)
                  {
                     values[i + 1] = 0.0;
                  }
               }
            }
            return;
         }
         // With shared X, the type of the first plot alone decides between bar and nearest
         // matching.
         if (this.m_Plots[0].PlotType == PlotType.Bar)
         {
            for (int i = 0; i < this.m_xVals.GetLength(1); i++)
            {
               if (cursorX >= this.m_xVals[0, i])
               {
                  foundIndex = i;
               }
            }
         }
         else
         {
            for (int i = 0; i < this.m_xVals.GetLength(1); i++)
            {
               distance = System.Math.Abs(cursorX - this.m_xVals[0, i]);
               if (distance < minDistance)
               {
                  foundIndex = i;
                  minDistance = distance;
               }
            }
         }
         if (foundIndex != -1)
         {
            values[0] = this.m_xVals[0, foundIndex];
            for (int i = 0; i < this.m_yValues.GetLength(0); i++)
            {
               try
               {
                  values[i + 1] = this.m_yValues[i, foundIndex];
               }
               catch
               {
               }
            }
            return;
         }
         // No match, such as a cursor left of every X for bars, reports 0 for each series.
         for (int i = 0; i < this.m_yValues.GetLength(0); i++)
         {
            values[i + 1] = 0.0;
         }
      }
      /// <summary>
      /// Redraws after data was added, creating X values from the axis limits if none exist. The
      /// full-refresh flag is cleared for this draw only.
      /// </summary>
      public void Operate()
      {
         if (this.m_xVals == null)
         {
            this.GenerateXValues();
         }
         this.m_FullRefresh = false;
         DrawGraph();
      }
      /// <summary>
      /// Appends one point to each series by copying both arrays into arrays one column wider, so
      /// each call costs time in proportion to the data held. It does not redraw; Operate does.
      /// </summary>
      public void AddPoint(double xValue, double[] yValues)
      {
         if (yValues == null)
         {
            return;
         }
         // With no X yet, GenerateXValues first spreads X over the existing Y columns and the new
         // X is then appended; with no Y either, a 1 x 1 X array is started.
         if (this.m_xVals == null)
         {
            this.GenerateXValues();
            if (this.m_xVals == null)
            {
               this.m_xVals = new double[1, 1];
               this.m_xVals[0, 0] = xValue;
            }
            else
            {
               double[,] newXVals = new double[this.m_xVals.GetLength(0), this.m_xVals.GetLength(1) + 1];
               for (int i = 0; i < this.m_xVals.GetLength(0); i++)
               {
                  for (int j = 0; j < this.m_xVals.GetLength(1); j++)
                  {
                     newXVals[i, j] = this.m_xVals[i, j];
                  }
               }
               // Only row 0 receives the new X; any further rows get 0.
               newXVals[0, this.m_xVals.GetLength(1)] = xValue;
               this.m_xVals = newXVals;
            }
         }
         else
         {
            double[,] newXVals = new double[this.m_xVals.GetLength(0), this.m_xVals.GetLength(1) + 1];
            for (int i = 0; i < this.m_xVals.GetLength(0); i++)
            {
               for (int j = 0; j < this.m_xVals.GetLength(1); j++)
               {
                  newXVals[i, j] = this.m_xVals[i, j];
               }
            }
            newXVals[0, this.m_xVals.GetLength(1)] = xValue;
            this.m_xVals = newXVals;
         }
         if (this.m_yValues == null)
         {
            // On the first call, the number of series is set by the length of yValues.
            this.m_yValues = new double[yValues.Length, 1];
            for (int i = 0; i < yValues.Length; i++)
            {
               this.m_yValues[i, 0] = yValues[i];
            }
         }
         else
         {
            double[,] newYVals = new double[this.m_yValues.GetLength(0), this.m_yValues.GetLength(1) + 1];
            // Inputs beyond the existing series are ignored, and missing ones leave 0. For
            // example, 2 series given 3 values keep the first two, while 2 series given 1 value
            // leave series 1 at 0.
            int usedYInputs = System.Math.Min(this.m_yValues.GetLength(0), yValues.Length);
            for (int i = 0; i < this.m_yValues.GetLength(0); i++)
            {
               for (int j = 0; j < this.m_yValues.GetLength(1); j++)
               {
                  newYVals[i, j] = this.m_yValues[i, j];
               }
            }
            for (int i = 0; i < usedYInputs; i++)
            {
               newYVals[i, this.m_yValues.GetLength(1)] = yValues[i];
            }
            this.m_yValues = newYVals;
         }
         // The counts follow the Y array, so the next draw includes the new column.
         this.m_plotCount = System.Math.Min(this.m_yValues.GetLength(0), this.m_maxPlots);
         this.m_numberOfPoints = this.m_yValues.GetLength(1);
      }
      /// <summary>
      /// Appends one point with its own X for each row, for data with one X row per series; shorter
      /// inputs leave 0 in the rows they miss.
      /// </summary>
      public void AddPoint(double[] xValues, double[] yValues)
      {
         if (yValues == null)
         {
            return;
         }
         if (this.m_xVals == null)
         {
            this.GenerateXValues();
            if (this.m_xVals == null)
            {
               // With no Y either, X starts with one row per input value.
               this.m_xVals = new double[xValues.Length, 1];
               for (int i = 0; i < xValues.Length; i++)
               {
                  this.m_xVals[i, 0] = xValues[i];
               }
            }
            else
            {
               double[,] newXVals = new double[this.m_xVals.GetLength(0), this.m_xVals.GetLength(1) + 1];
               int usedXInputs = System.Math.Min(this.m_xVals.GetLength(0), xValues.Length);
               for (int i = 0; i < this.m_xVals.GetLength(0); i++)
               {
                  for (int j = 0; j < this.m_xVals.GetLength(1); j++)
                  {
                     newXVals[i, j] = this.m_xVals[i, j];
                  }
               }
               for (int i = 0; i < usedXInputs; i++)
               {
                  newXVals[i, this.m_xVals.GetLength(1)] = xValues[i];
               }
               this.m_xVals = newXVals;
            }
         }
         else
         {
            double[,] newXVals = new double[this.m_xVals.GetLength(0), this.m_xVals.GetLength(1) + 1];
            int usedXInputs = System.Math.Min(this.m_xVals.GetLength(0), xValues.Length);
            for (int i = 0; i < this.m_xVals.GetLength(0); i++)
            {
               for (int j = 0; j < this.m_xVals.GetLength(1); j++)
               {
                  newXVals[i, j] = this.m_xVals[i, j];
               }
            }
            for (int i = 0; i < usedXInputs; i++)
            {
               newXVals[i, this.m_xVals.GetLength(1)] = xValues[i];
            }
            this.m_xVals = newXVals;
         }
         if (this.m_yValues == null)
         {
            this.m_yValues = new double[yValues.Length, 1];
            for (int i = 0; i < yValues.Length; i++)
            {
               this.m_yValues[i, 0] = yValues[i];
            }
         }
         else
         {
            double[,] newYVals = new double[this.m_yValues.GetLength(0), this.m_yValues.GetLength(1) + 1];
            int usedYInputs = System.Math.Min(this.m_yValues.GetLength(0), yValues.Length);
            for (int i = 0; i < this.m_yValues.GetLength(0); i++)
            {
               for (int j = 0; j < this.m_yValues.GetLength(1); j++)
               {
                  newYVals[i, j] = this.m_yValues[i, j];
               }
            }
            for (int i = 0; i < usedYInputs; i++)
            {
               newYVals[i, this.m_yValues.GetLength(1)] = yValues[i];
            }
            this.m_yValues = newYVals;
         }
         this.m_plotCount = System.Math.Min(this.m_yValues.GetLength(0), this.m_maxPlots);
         this.m_numberOfPoints = this.m_yValues.GetLength(1);
      }
      /// <summary>
      /// Date X values are stored as ticks, matching XDateValues.
      /// </summary>
      public void AddPoint(System.DateTime xValue, double[] yValues)
      {
         double ticks = xValue.Ticks;
         this.AddPoint(ticks, yValues);
      }
      /// <summary>
      /// Each date becomes ticks, and then the per-row overload runs.
      /// </summary>
      public void AddPoint(System.DateTime[] xValue, double[] yValues)
      {
         double[] ticks = new double[xValue.Length];
         for (int i = 0; i < ticks.Length; i++)
         {
            ticks[i] = xValue[i].Ticks;
         }
         this.AddPoint(ticks, yValues);
      }
      /// <summary>
      /// Pauses rendering: OnDraw returns at once until ResumeLayout clears the flag and draws
      /// once.
      /// </summary>
      public void SuspendLayout()
      {
         this.m_bLayoutSuspended = true;
      }
      public void ResumeLayout()
      {
         this.m_bLayoutSuspended = false;
         DrawGraph();
      }
      /// <summary>
      /// Writes one line per point, with fields separated by the delimiter and a space and the
      /// trailing separator removed. When X and Y have equal row counts, each series writes its own
      /// X and then its Y; otherwise the shared X comes first, followed by every Y. For example,
      /// precision 2 with "," gives "1.00, 2.50, 3.75".
      /// </summary>
      public void SaveToTextFile(string file, bool append, int precision, string dateFormat, string delimiter)
      {
         if (this.m_xVals != null && this.m_yValues != null)
         {
            using (StreamWriter streamWriter = new StreamWriter(file, append))
            {
            System.DateTime date = System.DateTime.Now;
            // Builds a composite format such as {0:f3} for precision 3.
            string numberFormat = string.Format("0:f{0}", precision).ToString();
            string formatItem = "{" + numberFormat + "}";
            string line = "";
            if (this.m_xVals.GetLength(0) == this.m_yValues.GetLength(0))
            {
               for (int i = 0; i < this.m_yValues.GetLength(1); i++)
               {
                  line = "";
                  for (int j = 0; j < this.m_yValues.GetLength(0); j++)
                  {
                     if (this.m_xAxis.LabelFormat == LabelFormat.DateTime)
                     {
                        // A date that cannot be built from the stored ticks leaves its X field out
                        // of the line.
                        try
                        {
                           date = new System.DateTime((long)this.m_xVals[j, i]);
                           line = line + date.ToString(dateFormat) + delimiter + " ";
                        }
                        catch
                        {
                        }
                     }
                     else
                     {
                        line = line + string.Format(formatItem, this.m_xVals[j, i]).ToString() + delimiter + " ";
                     }
                     line = line + string.Format(formatItem, this.m_yValues[j, i]).ToString() + delimiter + " ";
                  }
                  // Removes the final delimiter and its trailing space.
                  line = line.Remove(line.Length - (delimiter.Length + 1), delimiter.Length + 1);
                  streamWriter.WriteLine(line);
               }
            }
            else
            {
               // Shared-X layout: the X field from row 0 comes first, then every series' Y.
               for (int i = 0; i < this.m_yValues.GetLength(1); i++)
               {
                  line = "";
                  if (this.m_xAxis.LabelFormat == LabelFormat.DateTime)
                  {
                     try
                     {
                        date = new System.DateTime((long)this.m_xVals[0, i]);
                        line = date.ToString(dateFormat) + delimiter + " ";
                     }
                     catch
                     {
                     }
                  }
                  else
                  {
                     line = string.Format(formatItem, this.m_xVals[0, i]).ToString() + delimiter + " ";
                  }
                  for (int k = 0; k < this.m_yValues.GetLength(0); k++)
                  {
                     line = line + string.Format(formatItem, this.m_yValues[k, i]).ToString() + delimiter + " ";
                  }
                  line = line.Remove(line.Length - (delimiter.Length + 1), delimiter.Length + 1);
                  streamWriter.WriteLine(line);
               }
            }
            streamWriter.Close();
            }
         }
      }
      /// <summary>
      /// Public entry points to zoom undo; each does nothing when no pinch zoom is active.
      /// </summary>
      public void ZoomOut()
      {
         this.miZoomOut_Click(this, null);
      }
      public void ZoomNormal()
      {
         this.miZoomNormal_Click(this, null);
      }

      /// <summary>
      /// Drops all X and Y data and redraws; DrawPlots skips the series while either array is null.
      /// Axis limits and the zoom stack are kept.
      /// </summary>
      public void Clear()
      {
         this.m_xValues = null;
         this.m_xVals = null;
         this.m_xDateValues = null;
         this.m_yValues = null;
         this.m_xyValues = null;
         DrawGraph();
      }
      /// <summary>
      /// Places a marker at an axis value. The value is clamped to the limits and mapped to a pixel
      /// for the axis type; for example, limits of 0 to 100 over a plot from 40 to 540 give 5 px
      /// per unit, so 30 lands at 190, or at 390 on an inverted axis. The marker then reports its
      /// values and the view redraws.
      /// </summary>
      public void SetMarkerPosition(int MarkerIndex, double XValue)
      {
         // MarkerIndex must be non-negative and name an existing marker, because its Visible flag
         // is read directly.
         if (this.m_Markers != null && MarkerIndex < this.m_Markers.Length && this.m_Markers[MarkerIndex].Visible)
         {
            XValue = System.Math.Min(System.Math.Max(XValue, this.XAxis.MinValue), this.XAxis.MaxValue);
            double pixelsPerUnit = (this.m_plotRectangle.Right - this.m_plotRectangle.Left) / (this.m_xAxis.MaxValue - this.m_xAxis.MinValue);
            float position = this.m_plotRectangle.Left + (float)(pixelsPerUnit * (XValue - this.m_xAxis.MinValue));
            if (this.m_xAxis.AxisType == AxisType.Inverted)
            {
               position = this.m_plotRectangle.Right - (float)(pixelsPerUnit * (XValue - this.m_xAxis.MinValue));
            }
            if (this.m_xAxis.AxisType == AxisType.Log)
            {
               // On a log axis, the fraction of decades sets the position; for example, 10 on a 1
               // to 1000 axis sits a third of the way across.
               position = this.m_plotRectangle.Left + (float)((System.Math.Log10(XValue) - System.Math.Log10(this.m_xAxis.MinValue)) / (System.Math.Log10(this.m_xAxis.MaxValue) - System.Math.Log10(this.m_xAxis.MinValue)) * this.m_plotRectangle.Width());
            }
            this.m_Markers[MarkerIndex].XPosition = position;
            this.m_Markers[MarkerIndex].Rect = new Android.Graphics.RectF(this.m_Markers[MarkerIndex].XPosition - 25f, this.m_plotRectangle.Bottom - 25f, this.m_Markers[MarkerIndex].XPosition + 25f, this.m_DrawingRectangle.Bottom + 25f);
            this.CalculateCursorValues(this.m_Markers[MarkerIndex].XPosition);
            this.m_Markers[MarkerIndex].RaiseMarkerChanged(this.m_CursorValues);
            DrawGraph();
         }
      }
      /// <summary>
      /// DateTime ticks are passed as the X value, matching how date X data is stored.
      /// </summary>
      public void SetMarkerPosition(int MarkerIndex, System.DateTime XValue)
      {
         this.SetMarkerPosition(MarkerIndex, XValue.Ticks);
      }
   }
}
