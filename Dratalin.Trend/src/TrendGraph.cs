/*
 * Draws a scrolling multi-series trend chart on an Android SurfaceView and lets touch gestures
 * pan, page and zoom it and drag markers across it. Samples live in ring buffers indexed [series,
 * column], filled by AddPoint or by the whole-array setters, with m_endOfBuffer as the next write
 * column and m_numberOfPoints as the filled count. Every redraw goes through DrawGraph, which runs
 * OnDraw into an off-screen bitmap under drawLock and then copies that bitmap to the surface.
 * OnDraw lays out background, border, title, legend, axes, plots and markers in that order, and
 * each step shrinks m_plotRectangle for the next. Raw touches drive panning and marker drags, a
 * GestureDetector drives one-page flings, and a ScaleGestureDetector drives pinch zoom, whose
 * earlier ranges are kept on m_ZoomStack for ZoomOut and ZoomNormal.
 */
using System;
using System.Collections;
using System.IO;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Path = Android.Graphics.Path;

namespace Dratalin.Trend
{
	/// <summary>
	/// Implements ISurfaceHolderCallback so drawing can only happen once the surface exists. Both
	/// gesture listener interfaces are implemented explicitly, so the detector callbacks are
	/// reachable only through those interfaces and are not public members of the control.
	/// </summary>
	public class TrendGraph : SurfaceView, ISurfaceHolderCallback, GestureDetector.IOnGestureListener,
		ScaleGestureDetector.IOnScaleGestureListener
	{
		#region Graph Members

		// Drawing Area Members
		private RectF m_DrawingRectangle;
		/// <summary>
		/// Hit band along the bottom of the plot, from 25 px above the plot's bottom edge to 25 px
		/// below the drawing area, rebuilt on every OnDraw. Touches inside it are tested against
		/// the markers before panning is considered.
		/// </summary>
		private RectF m_MarkerRectangle;
		
		// Trend Graph Members
		private XAxis m_xAxis = new XAxis();
		/// <summary>
		/// The left axis is Y axis index 0 and the right axis is index 1. GetYMinMax, DrawLinePlots
		/// and DrawCustomLinePlots pick between them through each plot's YAxisIndex.
		/// </summary>
		private YAxis m_yLeftAxis = new YAxis(AxisPlacement.Left);
		private YAxis m_yRightAxis = new YAxis(AxisPlacement.Right);
		/// <summary>
		/// Plot area in bitmap coordinates. OnDraw rebuilds it on every pass, starting from the
		/// border's inner rectangle and shrinking it for title, legend and axes. The pan, zoom,
		/// cursor and marker code converts pixels to axis values against its most recent value.
		/// </summary>
		private RectF m_plotRectangle = new RectF();
		/// <summary>
		/// The axis, title and legend rectangles are recorded during OnDraw for the read-only
		/// rectangle properties. Of these, only m_yLeftAxisRectangle is read back by the drawing
		/// code, where its bottom edge positions the X axis.
		/// </summary>
		private RectF m_xAxisRectangle = new RectF();
		private RectF m_yLeftAxisRectangle = new RectF();
		private RectF m_yRightAxisRectangle = new RectF();
		private RectF m_titleRectangle = new RectF();
		private RectF m_legendRectangle = new RectF();
		
		private Typeface m_Typeface;

		private float m_FontSize;
		private Color m_ForeColor = Color.Black;
		private Color m_BackColor = Color.White;
		private Color m_BackgroundGradientColor = Color.White;
		private Gradient m_BackgroundGradient;
		private Color m_plotBackground = Color.Linen;
		private Color m_plotBackgroundGradientColor = Color.White;
		private Gradient m_plotBackgroundGradient;

		/// <summary>
		/// By default the Y axes are fitted to the visible data on every draw. The X axis is not
		/// fitted; instead m_xAxisAutoScroll lets Operate slide the X window to the newest sample
		/// while keeping its current width.
		/// </summary>
		private bool m_yLeftAutoScale = true;
		private bool m_yRightAutoScale = true;

		private bool m_xAxisAutoScroll = true;
		private bool m_xAutoScale = false;

		private Grid m_majorGrid = new Grid();
		private Grid m_minorGrid = new Grid();
		private Border m_Border = new Border();
		private Title m_Title = new Title();
		private Legend m_Legend = new Legend();
		
		/// <summary>
		/// Number of series scanned and drawn. Every data setter, the Plots setter and AddPoint
		/// recompute it from the array row count, capped at m_maxPlots.
		/// </summary>
		private int m_plotCount;
		/// <summary>
		/// Legend text and visibility per plot slot. SetLegendLabels resizes them when the plot
		/// count changes and refills them from m_Plots before each legend draw.
		/// </summary>
		private string[] m_SeriesLabels;
		private bool[] m_SeriesLabelsVisible;

		/// <summary>
		/// While this is set, OnDraw returns at once, so several axis changes can be made without
		/// intermediate renders. ResumeLayout clears it and redraws.
		/// </summary>
		private bool m_bLayoutSuspended;

		/// <summary>
		/// Re-entrancy guard for DrawGraph. A redraw requested while one is running is dropped
		/// rather than nested, for instance one from a property set inside an AfterPlotDraw
		/// handler.
		/// </summary>
		private bool m_Drawing;
		/// <summary>
		/// Starts true, so nothing is drawn before SurfaceCreated. SurfaceDestroyed sets it again,
		/// so DrawGraph skips drawing while no surface exists.
		/// </summary>
		private bool m_SurfaceDestroyed = true;
		/// <summary>
		/// Held while OnDraw renders and while the setters replace the data arrays, the buffer size
		/// or the plot array. This keeps a render and a whole-array replacement from overlapping.
		/// </summary>
		private readonly object drawLock = new object();
        /// <summary>
        /// Held only while the off-screen bitmap is copied onto the locked surface canvas.
        /// </summary>
        private readonly object syncLock = new object();

		private ISurfaceHolder m_Surface_Holder;
		/// <summary>
		/// m_Bitmap and m_Canvas form the off-screen target. OnLayout recreates them at the
		/// drawing-area size, OnDraw paints into m_Canvas, and DrawGraph copies m_Bitmap to the
		/// surface.
		/// </summary>
		private Bitmap m_Bitmap;
		private Canvas m_Canvas;

		/// <summary>
		/// Count of valid samples in the ring, from 0 up to m_bufferSize. It stops growing once the
		/// ring is full, and after that new samples overwrite the oldest.
		/// </summary>
		private int m_numberOfPoints;
		/// <summary>
		/// Column where AddPoint writes the next sample; it wraps to 0 at m_bufferSize. The oldest
		/// sample sits at m_endOfBuffer - m_numberOfPoints, or at m_endOfBuffer itself when that
		/// difference is negative. Every reader of the ring finds its start this way.
		/// </summary>
		private int m_endOfBuffer;
		/// <summary>
		/// Sample arrays indexed [series, column]. X may have one row shared by all series or one
		/// row per series. m_xDateVals keeps the DateTime form when X was set as dates, and its
		/// tick counts are what m_xVals holds.
		/// </summary>
		private double[,] m_xVals = null;
		private DateTime[,] m_xDateVals = null;
		private double[,] m_yValues = null;

		/// <summary>
		/// One default colour per plot slot. The constructor indexes this array up to MaxPlots, so
		/// it needs at least MaxPlots entries.
		/// </summary>
		private Color[] c_DefaultColors = { Color.Red, Color.RoyalBlue };
		/// <summary>
		/// Ring length used when AddPoint allocates the arrays itself. The array setters replace it
		/// with the column count of the array they are given.
		/// </summary>
		private int m_bufferSize = 1000;
		private Plot[] m_Plots;
		/// <summary>
		/// Length of m_Plots, changed by the Plots setter. It caps m_plotCount and sizes the legend
		/// arrays and the colour array.
		/// </summary>
		private int m_maxPlots = MaxPlots;

		/// <summary>
		/// When true, OnDraw forces every axis to redraw. OnDraw sets it back to true at its end
		/// and only Operate clears it, so only the render started by Operate can skip the forced
		/// axis redraw.
		/// </summary>
		private bool m_FullRefresh = true;
		
		/// <summary>
		/// Pan anchor in bitmap coordinates: the last touch point inside the plot. Null means there
		/// is no anchor, and SetScales then does nothing, so a move that did not start in the plot
		/// cannot pan.
		/// </summary>
		private PointF m_MousePosition;
		/// <summary>
		/// Result of the last CalculateCursorValues call. Element 0 is the X value, a DateTime when
		/// the axis shows dates, and element n is the Y value of series n-1.
		/// </summary>
		private object[] m_CursorValues = new object[3];

		private bool m_bAllowZoom = true;

		private Bitmap m_backgroundBitmap;
		private Bitmap m_plotBackgroundBitmap;

		private GestureDetector m_GestureDetector;

		private ScaleGestureDetector m_ScaleDetector;
		/// <summary>
		/// True from a permitted scale begin until its end. OnScale and OnScaleEnd act only on a
		/// gesture whose starting ranges were pushed.
		/// </summary>
		private bool m_bInZoom;
		/// <summary>
		/// Stack of six-value range snapshots {X min, X max, left min, left max, right min, right
		/// max}, one per pinch. It is null whenever the graph is not zoomed, and Operate uses that
		/// to stop auto-scrolling while zoomed.
		/// </summary>
		private Stack m_ZoomStack = null;
		/// <summary>
		/// Auto-scale flags captured at the first pinch of a zoom session and restored when the
		/// zoom stack empties.
		/// </summary>
		private bool m_xAutoScaled;
		private bool m_yLeftAutoScaled;
		private bool m_yRightAutoScaled;
		/// <summary>
		/// Pinch focus in bitmap coordinates at the start of the gesture.
		/// </summary>
		private float m_xFocus;
		private float m_yFocus;
		
		/// <summary>
		/// Axis values under the pinch focus at the start of the gesture. ZoomScale centres each
		/// new range on them.
		/// </summary>
		private double m_xOrigin;
		private double m_yLeftOrigin;
		private double m_yRightOrigin;

		/// <summary>
		/// One marker per plot slot. An XPosition of -1 makes DrawMarker place the marker
		/// automatically on its next draw.
		/// </summary>
		private Marker[] m_Markers = new Marker[MaxPlots];
		/// <summary>
		/// Index of the marker being dragged, or -1 when no drag is active. MouseDown sets it and
		/// MouseUp clears it.
		/// </summary>
		private int m_ActiveMarkerIndex = -1;

		#endregion Graph Members

		#region Constructors
		// Constructor
		public TrendGraph(Context context, IAttributeSet attrs):base(context, attrs)
		{
			
            // Assign the Surface Holder for the Draw outputs
            m_Surface_Holder = Holder;
            // Registers for surface lifetime callbacks. Until SurfaceCreated runs,
            // m_SurfaceDestroyed stops every DrawGraph call from drawing.
            m_Surface_Holder.AddCallback(this);

			//Respond to touch gestures to Zoom
            m_ScaleDetector = new ScaleGestureDetector(context, this);
            // Both detectors receive every touch from OnTouchEvent. The scale detector drives
            // pinch zoom and the gesture detector drives one-page flings.
            m_GestureDetector = new GestureDetector(context, this);
			
			// Only the left Y axis shows by default. SetScales, ScrollFling and ZoomScale move the
			// right axis only while it is visible.
			m_yRightAxis.Visible = false;

			// Default plots, one per slot, drawn as lines in the default colours. m_maxPlots
			// already equals MaxPlots at this point, so the arrays agree in length.
			m_Plots = new Plot[MaxPlots];
			for(int i=0;i<MaxPlots;i++)
			{
				m_Plots[i] = new Plot(c_DefaultColors[i], PlotType.Line, 
					"Label " + (i+1).ToString());
			}

			// The initial legend text mirrors the default plot names. SetLegendLabels overwrites
			// both arrays from m_Plots on each draw.
			m_SeriesLabels = new string[MaxPlots];
			m_SeriesLabelsVisible = new bool[MaxPlots];
			for(int i=0;i<MaxPlots;i++)
			{
				m_SeriesLabels[i] = "Label " + (i+1).ToString();
				m_SeriesLabelsVisible[i] = true;
			}

			// Markers start black and hidden, so no marker handles touches until a caller makes
			// one visible.
			for(int i=0;i<MaxPlots;i++)
			{
				m_Markers[i] = new Marker(Color.Black, false);
			}
			
			// Shows a modal alert each time a graph is constructed. Its OK handler only lets the
			// dialog close.
			AlertDialog.Builder builder = new AlertDialog.Builder(context);
			builder.SetTitle("Demo Version");
			builder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
			builder.SetMessage("Thank you for trying the Dratalin Software, LLC Trend Graph control");
			builder.SetPositiveButton("OK", ( sender, e ) => { return; } );
			builder.Show();
		}

		#endregion Constructors

        #region ISurfaceHolderCallback Implementation
        // SurfaceCreated
        public void SurfaceCreated(ISurfaceHolder holder)
        {
            // The flag must be cleared before DrawGraph, or this first render would be stopped by
            // its guard.
            m_SurfaceDestroyed = false;
            DrawGraph();
        }

        // Draw Graph
        private void DrawGraph()
        {
            Canvas canvas = null;
            // Skips silently when a draw is already running or no surface exists. The caller is
            // not told; the next DrawGraph call paints whatever state exists then.
            if (!m_Drawing && !m_SurfaceDestroyed)
            {
                try
                {
                    m_Drawing = true;
					
                    // The whole graph is rendered into the off-screen canvas first. drawLock keeps
                    // the data setters from swapping arrays during the render.
                    lock (drawLock)
                        OnDraw(m_Canvas);

                    // LockCanvas can return null when the surface cannot be locked. The bitmap is
                    // then rendered but not shown.
                    canvas = m_Surface_Holder.LockCanvas();
                    lock (syncLock)
                    {
                        if (canvas != null)
                        {
                            // The bitmap covers only the padded interior, so it is drawn offset by
                            // the left and top padding.
                            canvas.DrawBitmap(m_Bitmap, PaddingLeft, PaddingTop, null);
                        }
                    }
                }
                finally
                {
                    // Unlocking in finally keeps the surface usable and clears m_Drawing even when
                    // OnDraw or the copy throws.
                    if (canvas != null)
                        m_Surface_Holder.UnlockCanvasAndPost(canvas);
                    m_Drawing = false;
                }
            }
        }

        // SurfaceDestroyed
        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            // DrawGraph checks this flag, so renders stop until the next SurfaceCreated.
            m_SurfaceDestroyed = true;
        }

        // SurfaceChanged
        public void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int w, int h)
        {

        }
        #endregion ISurfaceHolderCallback Implementation

        #region Control Overrides
        // OnMeasure
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // width
            int w = ResolveSize(widthMeasureSpec, widthMeasureSpec);
            // height
            int h = ResolveSize(heightMeasureSpec, heightMeasureSpec);
            // set measurements
            SetMeasuredDimension(w, h);
        }		
		
		// OnLayout
		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			// The drawing rectangle is the view's size minus its padding, with its origin at 0,0
			// in bitmap coordinates. For example, a 400 px wide view with 10 px padding on each
			// side gives a 380 px wide area.
			base.OnLayout(changed, left, top, right, bottom);
			
			// Setup the Drawing Rectangle
			m_DrawingRectangle = new Android.Graphics.RectF(0, 0, Right - PaddingRight
			                                                 - Left - PaddingLeft, 
				Bottom - PaddingBottom - Top - PaddingTop);

            // Setup ther Bitmap Object and the Canvas, freeing the old bitmap; a zero-size area
            // gets a 1x1 bitmap, as CreateBitmap fails for it.
            if (m_Bitmap != null)
                m_Bitmap.Recycle();
            m_Bitmap = Bitmap.CreateBitmap(Math.Max(1, (int)m_DrawingRectangle.Width()),
                Math.Max(1, (int)m_DrawingRectangle.Height()), Android.Graphics.Bitmap.Config.Argb8888);

            // Setup the m_Canvas
            m_Canvas = new Canvas();
            // The canvas targets the new bitmap, so everything OnDraw paints lands in m_Bitmap at
            // drawing-area coordinates.
            m_Canvas.SetBitmap(m_Bitmap);
			
			// Draw the Graph
			DrawGraph();
		}
		
		// OnDraw
		protected override void OnDraw(Canvas canvas)
		{
			// While layout is suspended nothing is painted, and m_FullRefresh is left as it is.
			if(m_bLayoutSuspended == true)
			{
				return;
			}
			
			try
			{
                // The whole drawing area is first painted with the background colour or gradient,
                // so any area not covered later shows the background.
                GraphicsHelper.GradientFillRectangle(canvas, m_DrawingRectangle,
					BackColor, m_BackgroundGradientColor, m_BackgroundGradient);

				// Ensure Axis is scaled
				ApplyAutoScaling();
				
				// Draw the Border and Background Gradient
				RectF rc = m_Border.Draw(canvas, m_DrawingRectangle);
				
				// Draw the Background Image
				if(m_backgroundBitmap != null)
				{
					// The background image is stretched over the rectangle inside the border.
					GraphicsHelper.DrawBitmap(canvas, m_backgroundBitmap, 
						new Rect(0, 0, m_backgroundBitmap.Width, m_backgroundBitmap.Height),
						rc);
				}

				// Inflate the Drawing Rectangle by -horizontal and -vertical 8 px
				m_plotRectangle = rc;
				m_plotRectangle = GraphicsHelper.InflateRect(m_plotRectangle, -8f, -8f);

				// Remember the Top and Height of the Draw Rectangle 
				// in case we don't draw the title
				float titleTop = m_plotRectangle.Top;
				// These values capture the plot area before Title.Draw shrinks it, so the title
				// strip can be rebuilt from the difference.
				float titleHeight = m_plotRectangle.Height();

				// Draw the Title
				m_plotRectangle = m_Title.Draw(canvas,m_plotRectangle);
				
				// Determine the Title Rectangle 
				if(m_Title.Visible == true && m_Title.Text != String.Empty)
				{
					// The title strip runs down from the old top by the height Title.Draw removed.
					// For example, an area 400 px high that is left 370 px high gives a 30 px
					// strip.
					m_titleRectangle = new RectF(m_plotRectangle.Left, titleTop,
						m_plotRectangle.Left + m_plotRectangle.Width(), 
						titleTop + titleHeight - m_plotRectangle.Height());
				}
				else
				{
					// An empty RectF reports no title area when the title is hidden or blank.
					m_titleRectangle = new RectF();
				}
				
				// Set Legend Labels for Drawing
				SetLegendLabels();
				
				// Draw the Legend
				m_plotRectangle = m_Legend.Draw(canvas, m_plotRectangle);
				
				// Get the Legend Rectangle
				m_legendRectangle = m_Legend.LegendRectangle;
				
				// See if we should do a full refresh - like if we panned
				if(m_FullRefresh)
				{
					// All three axes are forced to redraw on a normal pass. After Operate only the
					// X axis is forced, and Operate forces it itself.
					m_xAxis.m_bRedraw = true;
					m_yLeftAxis.m_bRedraw = true;
					m_yRightAxis.m_bRedraw = true;
				}
				
				// Draw the Y Axes
				DrawYAxis(canvas);

				// Draw the X Axis
				DrawXAxis(canvas);

				// DrawYAxis must run before DrawXAxis, because the X axis hangs below the left Y
				// axis rectangle. Both must run before DrawPlots, which uses the plot rectangle
				// they shrink.
				DrawPlots(canvas);

				// AfterPlotDraw subscribers can paint over the finished plot area. DrawPlots has
				// already restored its clip, so they are not limited to the plot.
				RaiseDrawEvent(AfterPlotDraw, canvas, m_plotRectangle);

				// Define Marker Area for mouse captures
				m_MarkerRectangle = new RectF(m_plotRectangle.Left + 2,
					m_plotRectangle.Bottom - 25,
					m_plotRectangle.Right - 2,
					m_DrawingRectangle.Bottom + 25);

				// Markers are drawn last so their lines sit above the plot lines. Each visible
				// marker's hit rectangle is rebuilt around its current position.
				if(m_Markers != null)
				{
					for(int i=0;i<m_Markers.Length;i++)
					{
						if(m_Markers[i] != null && m_Markers[i].Visible)
						{
							// Passed by ref so DrawMarker can store the automatic position of a
							// marker that is still at -1.
							DrawMarker(canvas, m_plotRectangle, ref m_Markers[i].XPosition,
								i+1, m_Markers[i].Color);
							
							m_Markers[i].Rect = new RectF(
								m_Markers[i].XPosition-25,
								m_plotRectangle.Bottom-25,
								m_Markers[i].XPosition+25,
								m_DrawingRectangle.Bottom+25);
						}
					}
				}
			}
			catch
			{
				// Any exception during the render leaves a plain background fill instead of a
				// half-drawn graph. The exception is not rethrown.
				GraphicsHelper.FillRectangle(canvas, m_DrawingRectangle, BackColor);
			}
			m_FullRefresh = true;
		}
		#endregion Control Overrides

        #region OnTouchEvent
        /// <summary>
        /// Returns true for the handled Down, Move and Up actions so the view keeps receiving the
        /// rest of the gesture. While a pinch is in progress, the single-pointer handlers are
        /// skipped entirely.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent ev)
        {
            
			// Send to the scale detector
            m_ScaleDetector.OnTouchEvent(ev);
			// and to the gesture detector, so a one-finger fling pages the axes
			m_GestureDetector.OnTouchEvent(ev);
			
			// See if we are scaling
            if (m_ScaleDetector.IsInProgress)
                return true;
         
			
			// ev.Action is compared as a whole, so secondary-pointer actions fall through and
			// return false.
			switch (ev.Action) {
                // If the pointer is down, record the values
                case MotionEventActions.Down:
                    // A down touch either grabs a marker or sets the pan anchor and reports cursor
                    // values.
                    MouseDown(ev);
                    return true;
        
                // Pointer is down and moving, record the positions
                // and modify the rectangle
                case MotionEventActions.Move:
                    // Each move pans by the distance since the previous move, or drags the active
                    // marker.
                    MouseMove(ev);
                    return true;
					
                // Pointer is up, record the position to force a final
                // update of the rectange then invalidate it to force
                // a full redraw
                case MotionEventActions.Up:
                    // The final position is applied before the anchor and the active marker are
                    // cleared.
                    MouseUp(ev);
                    return true;
			}
			return false;
		}

		#endregion

		#region GestureDetector.IOnGestureListener
		/// <summary>
		/// OnTouchEvent ignores what the gesture detector returns, so the return values of these
		/// listener methods do not change what the view reports.
		/// </summary>
		bool GestureDetector.IOnGestureListener.OnDown(MotionEvent ev)
		{
			// Not Used
			return false;
		}
		
		bool GestureDetector.IOnGestureListener.OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			// A quick marker drag is no fling: the detector sees the Up before MouseUp ends the drag.
			if(m_ActiveMarkerIndex == -1)
				ScrollFling(e1, e2, velocityX, velocityY);
			return false;
		}
		
		void GestureDetector.IOnGestureListener.OnLongPress(MotionEvent ev)
		{
			// Not Used
		}
		
		/// <summary>
		/// Continuous panning comes from MouseMove on raw move events, not from this callback.
		/// </summary>
		bool GestureDetector.IOnGestureListener.OnScroll(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			// Not Used
			return true;
		}
		
		void GestureDetector.IOnGestureListener.OnShowPress(MotionEvent ev)
		{
			// Not Used
		}
		
		bool GestureDetector.IOnGestureListener.OnSingleTapUp(MotionEvent ev)
		{
			// Not Used
			return true;
		}
		#endregion GestureDetector.IOnGestureListener

		#region ScaleGestureDetector.IOnScaleGestureListener
		bool ScaleGestureDetector.IOnScaleGestureListener.OnScaleBegin(ScaleGestureDetector detector)
		{
			// When zoom is not allowed, the gesture still begins because this method returns true.
			// OnTouchEvent's in-progress check therefore still blocks panning during any
			// two-finger gesture.
			if(m_bAllowZoom == true)
			{
				// The focus is in view coordinates; the padding is taken off as MouseDown does.
				m_xFocus = detector.FocusX - PaddingLeft;
				m_yFocus = detector.FocusY - PaddingTop;

				double unitsPerPixel = (m_xAxis.MaxValue - m_xAxis.MinValue) / m_plotRectangle.Width();
				// The axis value under the focus, which ZoomScale centres on. For an X range of
				// 0..100 on 200 px with the focus 50 px in, it is 25. An inverted axis measures
				// from the other edge.
				m_xOrigin = m_xAxis.MinValue + unitsPerPixel * (m_xAxis.AxisType != AxisType.Inverted ? m_xFocus - m_plotRectangle.Left : m_plotRectangle.Right - m_xFocus);

				// The Y origins use the same mapping measured up from the plot bottom, since
				// screen Y grows downward. For example, a 0..50 axis 100 px high with the focus 20
				// px above the bottom gives 10.
				unitsPerPixel = (m_yLeftAxis.MaxValue - m_yLeftAxis.MinValue) / m_plotRectangle.Height();
				m_yLeftOrigin = m_yLeftAxis.MinValue + unitsPerPixel * (m_yLeftAxis.AxisType != AxisType.Inverted ? m_plotRectangle.Bottom - m_yFocus : m_yFocus - m_plotRectangle.Top);

				unitsPerPixel = (m_yRightAxis.MaxValue - m_yRightAxis.MinValue) / m_plotRectangle.Height();
				m_yRightOrigin = m_yRightAxis.MinValue + unitsPerPixel * (m_yRightAxis.AxisType != AxisType.Inverted ? m_plotRectangle.Bottom - m_yFocus : m_yFocus - m_plotRectangle.Top);

				// Only the first pinch of a zoom session saves the auto-scale flags. Later pinches
				// would otherwise save the flags that are already disabled.
				if(m_ZoomStack == null)
				{
					m_ZoomStack = new Stack();
					// Save auto scale data
					m_xAutoScaled = XAxisAutoScale;
					m_yLeftAutoScaled = YLeftAxisAutoScale;
					m_yRightAutoScaled = YRightAxisAutoScale;
					// Auto-scaling is off while zoomed, or the next draw would undo the zoom.
					XAxisAutoScale = false;
					YLeftAxisAutoScale = false;
					YRightAxisAutoScale = false;
				}

				// Save the current zoom state
				double[] ranges = new double[] { m_xAxis.MinValue, m_xAxis.MaxValue,
					m_yLeftAxis.MinValue, m_yLeftAxis.MaxValue, 
					m_yRightAxis.MinValue, m_yRightAxis.MaxValue };
				// Each pinch pushes the ranges as they were before it, so ZoomOut undoes one pinch
				// at a time.
				m_ZoomStack.Push(ranges);

				// Marks a gesture whose ranges were saved, which OnScale and OnScaleEnd require.
				m_bInZoom = true;
			}
			// The pan anchor is dropped, so the finger left after a pinch does not pan from
			// where the pinch began.
			m_MousePosition = null;
			// Returning true accepts the gesture, and the detector then calls OnScale and
			// OnScaleEnd.
			return true;
		}

		bool ScaleGestureDetector.IOnScaleGestureListener.OnScale(ScaleGestureDetector detector)
		{
			if(m_bAllowZoom == true && m_bInZoom == true)
			{
				// Applies the ratio for this step only. ZoomScale reads the current ranges, so
				// successive steps compound.
				ZoomScale(detector);
			}
			return true;
		}
		
		void ScaleGestureDetector.IOnScaleGestureListener.OnScaleEnd(ScaleGestureDetector detector)
		{
			if(m_bAllowZoom == true && m_bInZoom == true)
			{
				// The final step is applied before ZoomedIn is raised, so handlers see the zoomed
				// ranges.
				ZoomScale(detector);
				RaiseZoomEvent(ZoomedIn);
			}
			// Cleared even when zoom is not allowed, so a later gesture starts fresh.
			m_bInZoom = false;
		}
		#endregion ScaleGestureDetector.IOnScaleGestureListener
		
        #region Event Handlers

		private void MouseDown(MotionEvent ev)
		{
			// Touch coordinates are in view space. Subtracting the padding converts them to the
			// bitmap coordinates that all the rectangles use.
			float x = ev.GetX() - PaddingLeft;
			float y = ev.GetY() - PaddingTop;
			// The marker band is tested first, so a touch there never sets a pan anchor, even when
			// it also lies inside the plot.
			if(m_MarkerRectangle.Contains(x,y))
			{
				if(m_Markers != null)
				{
					for(int i=0;i<m_Markers.Length;i++)
					{
						// The first visible marker whose rectangle contains the touch becomes the
						// dragged one. When markers overlap, the lower index wins.
						if(m_Markers[i] != null && m_Markers[i].Visible 
							&& 	m_Markers[i].Rect.Contains(x,y))
						{
							m_ActiveMarkerIndex = i;
							// Cursor values are recomputed for the touch position, but
							// MarkerChanged is raised only once the marker moves.
							CalculateCursorValues(x);
							DrawGraph();
							return;
						}
					}
				}
			}
			else if(m_plotRectangle.Contains(x,y))
			{
				// Records the pan anchor and reports the values under the finger through
				// CursorChanged.
				m_MousePosition = new PointF(x, y);
				CalculateCursorValues(x);
				RaiseEvent(CursorChanged, m_CursorValues);
			}
		}

		private void MouseMove(MotionEvent ev)
		{
			float x = ev.GetX() - PaddingLeft;
			float y = ev.GetY() - PaddingTop;
			
			// Inside the band, a move with no active marker does nothing: it neither pans nor
			// moves a marker.
			if(m_MarkerRectangle.Contains(x,y))
			{
				if(m_Markers != null && m_ActiveMarkerIndex > -1)
				{
					int index = m_ActiveMarkerIndex;
					// The marker follows the finger exactly. Its hit rectangle is rebuilt 50 px
					// wide around the new position so the next touch can find it.
					m_Markers[index].XPosition = x;
					m_Markers[index].Rect = new RectF(
						m_Markers[index].XPosition-25,
						m_plotRectangle.Bottom-25,
						m_Markers[index].XPosition+25,
						m_DrawingRectangle.Bottom+25);
					
					CalculateCursorValues(x);
					// MarkerChanged carries the X value and the per-series Y values nearest the
					// new position.
					m_Markers[index].RaiseMarkerChanged(m_CursorValues);
					DrawGraph();
				}
			}
			else if(m_plotRectangle.Contains(x,y))
			{
				PointF mousePosition = new PointF(x, y);
				// Pans from the previous point, then makes the new point the anchor, so each move
				// applies only its own increment.
				SetScales(m_MousePosition, mousePosition);
				m_MousePosition = mousePosition;
				DrawGraph();
			}
		}
		
		
		private void MouseUp(MotionEvent ev)
		{
			float x = ev.GetX() - PaddingLeft;
			float y = ev.GetY() - PaddingTop;
			
			if(m_MarkerRectangle.Contains(x,y))
			{
				if(m_Markers != null && m_ActiveMarkerIndex > -1)
				{
					int index = m_ActiveMarkerIndex;
					m_Markers[index].XPosition = x;
					m_Markers[index].Rect = new RectF(
						m_Markers[index].XPosition-25,
						m_plotRectangle.Bottom-25,
						m_Markers[index].XPosition+25,
						m_DrawingRectangle.Bottom+25);
					
					
					CalculateCursorValues(x);
					m_ActiveMarkerIndex = -1;
					m_Markers[index].RaiseMarkerChanged(m_CursorValues);
					DrawGraph();
				}
			}
			else if(m_plotRectangle.Contains(x,y))
			{
				PointF mousePosition = new PointF(x, y);
				// The last increment is applied without moving the anchor, because the anchor is
				// cleared just below.
				SetScales(m_MousePosition, mousePosition);
				DrawGraph();
			}
			// Clearing the anchor and the marker stops the next gesture from panning relative to
			// this touch or dragging a marker it did not touch, and lets flings page again.
			m_MousePosition = null;
			m_ActiveMarkerIndex = -1;
		}

		private void SetScales(PointF PreviousPoint, PointF NewPoint)
		{
			// With no anchor there is nothing to pan from. This happens when the touch started
			// outside the plot or right after a pinch.
			if(PreviousPoint == null)
			{
				return;
			}

			double deltaX = NewPoint.X - PreviousPoint.X;
			double deltaY = NewPoint.Y - PreviousPoint.Y;

			// Pixel deltas become axis units through the current scale. A 0..100 X axis 200 px
			// wide gives 0.5 units per pixel, so a 20 px drag to the right shifts the range by 10
			// to -10..90, and the data follows the finger.
			double unitsPerPixel = (m_xAxis.MaxValue - m_xAxis.MinValue) / m_plotRectangle.Width();
			double xAxisShift = unitsPerPixel * deltaX;

			unitsPerPixel = (m_yLeftAxis.MaxValue - m_yLeftAxis.MinValue) / 
				m_plotRectangle.Height();
			double yAxisShift = unitsPerPixel * deltaY;

			// On an inverted X axis the larger values sit on the left, so the shift is added
			// instead of subtracted.
			if(m_xAxis.AxisType != AxisType.Inverted)
			{
				m_xAxis.SetMax(m_xAxis.MaxValue - xAxisShift);
				m_xAxis.SetMin(m_xAxis.MinValue - xAxisShift);
			}
			else
			{
				m_xAxis.SetMin(m_xAxis.MinValue + xAxisShift);
				m_xAxis.SetMax(m_xAxis.MaxValue + xAxisShift);
			}

			// Screen Y grows downward, so a downward drag (a positive delta) raises both Y bounds
			// and the data moves down with the finger.
			if(m_yLeftAxis.AxisType != AxisType.Inverted)
			{
				m_yLeftAxis.SetMin(m_yLeftAxis.MinValue + yAxisShift);
				m_yLeftAxis.SetMax(m_yLeftAxis.MaxValue + yAxisShift);
			}
			else
			{
				m_yLeftAxis.SetMax(m_yLeftAxis.MaxValue - yAxisShift);
				m_yLeftAxis.SetMin(m_yLeftAxis.MinValue - yAxisShift);
			}
			// A scroll event is raised only for an axis that actually moved. It carries the new
			// minimum and maximum, both as numbers and as dates.
			if(deltaX != 0)
			{
				RaiseScrollEvent(XAxisScrollChanged, m_xAxis);
			}
			if(deltaY !=0)
			{
				RaiseScrollEvent(YLeftAxisScrollChanged, m_yLeftAxis);
			}
			// The right axis pans with its own units per pixel, so both Y axes move by the same
			// distance on screen.
			if(m_yRightAxis.Visible == true)
			{
				unitsPerPixel = (m_yRightAxis.MaxValue - m_yRightAxis.MinValue) /
					m_plotRectangle.Height();
				yAxisShift = unitsPerPixel * deltaY;

				if(m_yRightAxis.AxisType != AxisType.Inverted)
				{
					m_yRightAxis.SetMin(m_yRightAxis.MinValue + yAxisShift);
					m_yRightAxis.SetMax(m_yRightAxis.MaxValue + yAxisShift);
				}
				else
				{
					m_yRightAxis.SetMax(m_yRightAxis.MaxValue - yAxisShift);
					m_yRightAxis.SetMin(m_yRightAxis.MinValue - yAxisShift);
				}
				if(deltaY != 0)
				{
					RaiseScrollEvent(YRightAxisScrollChanged, m_yRightAxis);
				}
			}
		}
		
		private void ScrollFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			// The fling direction is the axis of larger total travel between the down event and
			// the final event. Velocity only decides, inside the detector, that the gesture is a
			// fling.
			bool horizontalScroll = (Math.Abs(e1.GetX() - e2.GetX())
				> Math.Abs(e1.GetY() - e2.GetY()));

			if(horizontalScroll)
			{
				// One page per fling
				double axisDistance = m_xAxis.MaxValue - m_xAxis.MinValue;
				// A swipe to the right shows the previous page: a 0..100 axis becomes -100..0. A
				// swipe to the left shows 100..200.
				if(e1.GetX() < e2.GetX())
				{
					m_xAxis.SetMax(m_xAxis.MaxValue - axisDistance);
					m_xAxis.SetMin(m_xAxis.MinValue - axisDistance);
				}
				else
				{
					m_xAxis.SetMin(m_xAxis.MinValue + axisDistance);
					m_xAxis.SetMax(m_xAxis.MaxValue + axisDistance);
				}
			}
			else
			{
				// One page per fling
				double axisDistance = m_yLeftAxis.MaxValue - m_yLeftAxis.MinValue;
				// A downward swipe raises the Y window by one full range, as panning does, and an
				// upward swipe lowers it.
				if(e1.GetY() < e2.GetY())
				{
					m_yLeftAxis.SetMax(m_yLeftAxis.MaxValue + axisDistance);
					m_yLeftAxis.SetMin(m_yLeftAxis.MinValue + axisDistance);
				}
				else
				{
					m_yLeftAxis.SetMin(m_yLeftAxis.MinValue - axisDistance);
					m_yLeftAxis.SetMax(m_yLeftAxis.MaxValue - axisDistance);
				}
				// A hidden right axis keeps its range.
				if(m_yRightAxis.Visible == true)
				{
					axisDistance = m_yRightAxis.MaxValue - m_yRightAxis.MinValue;
					if(e1.GetY() < e2.GetY())
					{
						m_yRightAxis.SetMax(m_yRightAxis.MaxValue + axisDistance);
						m_yRightAxis.SetMin(m_yRightAxis.MinValue + axisDistance);
					}
					else
					{
						m_yRightAxis.SetMin(m_yRightAxis.MinValue - axisDistance);
						m_yRightAxis.SetMax(m_yRightAxis.MaxValue - axisDistance);
					}
				}
			}
			// Redraws once after the whole page shift.
			DrawGraph();
		}
		
		private void ZoomScale(ScaleGestureDetector detector)
		{
			// ScaleFactor is this step's ratio of finger spans; a value above 1 means the fingers
			// are spreading apart.
			float scaleFactor = detector.ScaleFactor; 

				// Each new range is the current one divided by the factor and centred on the
				// origin saved at the start. For example, a 0..100 X axis with origin 25 and
				// factor 2 gets a 50-unit range, so 0..50. The value under the focus therefore
				// moves to the centre of the plot.
				double xAxisRange = (m_xAxis.MaxValue - m_xAxis.MinValue) / scaleFactor;
				double yLeftAxisRange = (m_yLeftAxis.MaxValue - m_yLeftAxis.MinValue) / scaleFactor;
				double yRightAxisRange = (m_yRightAxis.MaxValue - m_yRightAxis.MinValue) / scaleFactor;

				if(m_xAxis.AxisType != AxisType.Inverted)
				{
					m_xAxis.SetMax(m_xOrigin + xAxisRange / 2);
					m_xAxis.SetMin(m_xOrigin - xAxisRange / 2);
				}
				else
				{
					m_xAxis.SetMax(m_xOrigin + xAxisRange / 2);
					m_xAxis.SetMin(m_xOrigin - xAxisRange / 2);
				}

				if(m_yLeftAxis.AxisType != AxisType.Inverted)
				{
					m_yLeftAxis.SetMax(m_yLeftOrigin + yLeftAxisRange / 2);
					m_yLeftAxis.SetMin(m_yLeftOrigin - yLeftAxisRange / 2);
				}
				else
				{
					m_yLeftAxis.SetMax(m_yLeftOrigin + yLeftAxisRange / 2);
					m_yLeftAxis.SetMin(m_yLeftOrigin - yLeftAxisRange / 2);
				}
				// The right axis keeps its range while hidden.
				if(m_yRightAxis.Visible == true)
				{
					if(m_yRightAxis.AxisType != AxisType.Inverted)
					{
						m_yRightAxis.SetMax(m_yRightOrigin + yRightAxisRange / 2);
						m_yRightAxis.SetMin(m_yRightOrigin - yRightAxisRange / 2);
					}
					else
					{
						m_yRightAxis.SetMax(m_yRightOrigin + yRightAxisRange / 2);
						m_yRightAxis.SetMin(m_yRightOrigin - yRightAxisRange / 2);
					}
				}
			DrawGraph();
		}
		
		private void miZoomOut_Click(object sender, System.EventArgs e)
		{
			// Does nothing when the graph is not zoomed.
			if(m_ZoomStack != null)
			{
				// Layout stays suspended while the six bounds are restored, so no render sees a
				// mix of old and new ranges. ResumeLayout then draws once.
				SuspendLayout();
				try
				{
					// The popped array holds the ranges from before the most recent pinch.
					double[] ranges = (double[])m_ZoomStack.Pop();
					m_xAxis.SetMin(ranges[0]);
					m_xAxis.SetMax(ranges[1]);
					m_yLeftAxis.SetMin(ranges[2]);
					m_yLeftAxis.SetMax(ranges[3]);
					m_yRightAxis.SetMin(ranges[4]);
					m_yRightAxis.SetMax(ranges[5]);
					
					// When the last snapshot is gone the graph is back at its original view. The
					// saved auto-scale flags return, and the stack is dropped so Operate can
					// auto-scroll again.
					if(m_ZoomStack.Count == 0)
					{
						//Restore auto scale data
						XAxisAutoScale = m_xAutoScaled;
						YLeftAxisAutoScale = m_yLeftAutoScaled;
						YRightAxisAutoScale = m_yRightAutoScaled;
						
						m_ZoomStack = null;
					}
				}
				catch{}
				ResumeLayout();
				RaiseZoomEvent(ZoomedOut);
				//Update markers
				if(m_Markers != null)
				{
					// Each visible marker keeps its pixel position, so the X value under it
					// changed along with the ranges. MarkerChanged reports the new values.
					for(int i=0;i<m_Markers.Length;i++)
					{
						if(m_Markers[i] != null && m_Markers[i].Visible)
						{
							CalculateCursorValues(m_Markers[i].XPosition);
							m_Markers[i].RaiseMarkerChanged(m_CursorValues);
						}
					}
				}
			}
		}

		private void miZoomNormal_Click(object sender, System.EventArgs e)
		{
			if(m_ZoomStack != null)
			{
				SuspendLayout();
				try
				{
					double[] ranges = null;
					// Pops every snapshot. The last one popped is the first one pushed, which
					// holds the ranges from before any pinch.
					while(m_ZoomStack.Count > 0)
					{
						ranges = (double[])m_ZoomStack.Pop();
					}
					m_xAxis.SetMin(ranges[0]);
					m_xAxis.SetMax(ranges[1]);
					m_yLeftAxis.SetMin(ranges[2]);
					m_yLeftAxis.SetMax(ranges[3]);
					m_yRightAxis.SetMin(ranges[4]);
					m_yRightAxis.SetMax(ranges[5]);
					
					//Restore auto scale data
					XAxisAutoScale = m_xAutoScaled;
					YLeftAxisAutoScale = m_yLeftAutoScaled;
					YRightAxisAutoScale = m_yRightAutoScaled;
					
					m_ZoomStack = null;
				}
				catch{}
				ResumeLayout();
				RaiseZoomEvent(ZoomedNormal);
			//Update markers
			if(m_Markers != null)
			{
				for(int i=0;i<m_Markers.Length;i++)
				{
					if(m_Markers[i] != null && m_Markers[i].Visible)
					{
						CalculateCursorValues(m_Markers[i].XPosition);
						m_Markers[i].RaiseMarkerChanged(m_CursorValues);
					}
				}
			}
			}
		}

		#endregion Event Handlers

		#region Events

		//Cursor Event
		public event EventHandler CursorChanged;
		protected void RaiseEvent(EventHandler outputEvent, object[] values)
		{
			// Raises the event with the cursor array wrapped in CursorEventArgs. With no
			// subscriber, nothing is allocated.
			if(outputEvent != null)
			{
				CursorEventArgs e = new CursorEventArgs(values);
				outputEvent(this, e);
			}
		}

		//Zoom Events
		public event EventHandler ZoomedIn;
		public event EventHandler ZoomedOut;
		public event EventHandler ZoomedNormal;
		protected void RaiseZoomEvent(EventHandler outputEvent)
		{
			if(outputEvent != null)
			{
				// Zoom events carry no arguments; handlers read the new ranges from the axes.
				outputEvent(this, null);
			}
		}

		//Scroll Events
		public event EventHandler XAxisScrollChanged;
		public event EventHandler YLeftAxisScrollChanged;
		public event EventHandler YRightAxisScrollChanged;
		protected void RaiseScrollEvent(EventHandler outputEvent, ScrollAxis Axis)
		{
			if(outputEvent != null)
			{
				// The args carry the axis bounds as they are after the move, as numbers and as
				// dates.
				AxisScrollEventArgs e = new AxisScrollEventArgs(Axis.MinValue,
					Axis.MaxValue, Axis.MinDateValue,
					Axis.MaxDateValue);
				outputEvent(this, e);
			}
		}

		//Draw Events
		public event EventHandler BeforePlotDraw;
		public event EventHandler AfterPlotDraw;

		protected void RaiseDrawEvent(EventHandler outputEvent, Canvas Canvas, RectF rc)
		{
			if(outputEvent != null)
			{
				// Handlers receive the canvas itself and the current plot rectangle, so they draw
				// in bitmap coordinates.
				DrawEventArgs e = new DrawEventArgs(Canvas, rc);
				outputEvent(this, e);
			}
		}

		#endregion

		#region Properties

		// Border Property
		public Border Border
		{
			get { return m_Border; }
			// Setters of the appearance and layout properties store the value and redraw at once.
			// The auto-scale, auto-scroll and zoom flags further down only store the value.
			set 
			{ 
				m_Border = value;
				DrawGraph();
			}
		}
		
		// Typeface Property
		public Typeface Typeface
		{
			get { return m_Typeface; }
			set 
			{ 
				m_Typeface = value;
				DrawGraph();
			}
		}

		// FontSize Property
		public float FontSize
		{
			get { return m_FontSize; }
			set 
			{ 
				m_FontSize = value;
				DrawGraph();
			}
		}

		// ForeColorProperty
		public Color ForeColor
		{
			get {	return m_ForeColor; }
			set 
			{ 
				m_ForeColor = value;
				DrawGraph();
			}
		}

		// BackColor Property
		public Color BackColor
		{
			get { return m_BackColor; }
			set 
			{ 
				m_BackColor = value;
				DrawGraph();
			}
		}

		// Title Property
		public Title Title
		{
			get { return m_Title; }
			set 
			{ 
				m_Title = value;
				DrawGraph();
			}
		}

		// BackgroundGradientColor Property
		public Color BackgroundGradientColor
		{
			get { return m_BackgroundGradientColor; }
			set 
			{ 
				m_BackgroundGradientColor = value;
				DrawGraph();
			}
		}

		// BackgroundGradient Property
		public Gradient BackgroundGradient
		{
			get { return m_BackgroundGradient; }
			set 
			{ 
				m_BackgroundGradient = value;
				DrawGraph();
			}
		}

		// PlotBackgroundColor Property
		public Color PlotBackgroundColor
		{
			get { return m_plotBackground; }
			set 
			{ 
				m_plotBackground = value;
				DrawGraph();
			}
		}

		// PlotBackgroundGradientColor Property
		public Color PlotBackgroundGradientColor
		{
			get { return m_plotBackgroundGradientColor; }
			set 
			{ 
				m_plotBackgroundGradientColor = value;
				DrawGraph();
			}
		}

		// PlotBackgroundGradient Property
		public Gradient PlotBackgroundGradient
		{
			get { return m_plotBackgroundGradient; }
			set 
			{ 
				m_plotBackgroundGradient = value;
				DrawGraph();
			}
		}

		public bool XAxisAutoScale
		{
			get { return m_xAutoScale; }
			// Only a flag. The next OnDraw, through ApplyAutoScaling, or the next Operate, through
			// ScrollXAxis, picks up the change.
			set { m_xAutoScale = value; }
		}

		public bool YLeftAxisAutoScale
		{
			get { return m_yLeftAutoScale; }
			set { m_yLeftAutoScale = value; }
		}

		public bool YRightAxisAutoScale
		{
			get { return m_yRightAutoScale; }
			set { m_yRightAutoScale = value; }
		}

		// MajorGrid Property
		public Grid MajorGrid
		{
			get { return m_majorGrid; }
			set 
			{ 
				m_majorGrid = value;
				DrawGraph();
			}
		}

		// MinorGrid Property
		public Grid MinorGrid
		{
			get { return m_minorGrid; }
			set 
			{ 
				m_minorGrid = value;
				DrawGraph();
			}
		}

		// Legend Property
		public Legend Legend
		{
			get { return m_Legend; }
			set 
			{ 
				m_Legend = value;
				DrawGraph();
			}
		}

		// XValues Property
		public double[,] XValues
		{
			get { return m_xVals; }
			set 
			{
				// Replacing the X values restarts the ring. With m_endOfBuffer at 0 and
				// m_numberOfPoints equal to the column count, the whole array counts as full and
				// column 0 is the oldest sample.
				lock(drawLock)
				{
					m_xVals = value;
					// A numeric X array discards any DateTime copy.
					m_xDateVals = null;
					if(m_xVals != null)
					{
						// The ring length and the plot count follow the shape of the new array.
						m_bufferSize = m_xVals.GetLength(1);
						m_plotCount = Math.Min(m_xVals.GetLength(0), m_maxPlots);
						m_endOfBuffer = 0;
						m_numberOfPoints = m_bufferSize;
					}
					else
					{
						m_endOfBuffer = 0;
						m_numberOfPoints = 0;
					}
				}
			}
		}

		// XDateValues Property
		public DateTime[,] XDateValues
		{
			get { return m_xDateVals; }
			set 
			{
				lock(drawLock)	
				{
					m_xDateVals = value;
					if(m_xDateVals != null)
					{
						// Each DateTime becomes its tick count, so all scaling and drawing work on
						// ticks. DateTime-labelled output converts the ticks back.
						m_xVals = new double[m_xDateVals.GetLength(0), m_xDateVals.GetLength(1)];
						// Values are stored in Columns
						for(int x=0;x<m_xDateVals.GetLength(1);x++)
						{
							for(int y=0;y<m_xDateVals.GetLength(0);y++)
							{
								m_xVals[y,x] = m_xDateVals[y,x].Ticks;
							}			
						}
						m_bufferSize = m_xVals.GetLength(1);
						m_plotCount = Math.Min(m_xVals.GetLength(0), m_maxPlots);
						m_endOfBuffer = 0;
						m_numberOfPoints = m_bufferSize;
					}
					else
					{
						m_endOfBuffer = 0;
						m_xVals = null;
						m_numberOfPoints = 0;
					}
				}
			}
		}

		// YValues Property
		public double[,] YValues
		{
			get { return m_yValues; }
			set { 
				lock(drawLock)
				{
					m_yValues = value;
					if(m_yValues != null)
					{
						// The Y array's row count sets the series count, capped at the plot slots,
						// and its column count sets the ring length.
						m_plotCount = Math.Min(m_yValues.GetLength(0), m_maxPlots);
						m_numberOfPoints = m_yValues.GetLength(1);
						m_bufferSize = m_yValues.GetLength(1);
						m_endOfBuffer = 0;
						m_numberOfPoints = m_bufferSize;
					}
					else
					{
						m_endOfBuffer = 0;
						m_numberOfPoints = 0;
					}
				}
			}
		}

		// BufferSize Property
		public int BufferSize
		{
			get { return m_bufferSize;	}
			set 
			{ 
				// Changing the size discards all data. Both arrays are reallocated with two rows,
				// and Clear resets the counters and redraws, all under drawLock.
				lock(drawLock)
				{
					m_bufferSize = value;
					m_xVals = new Double[2, m_bufferSize];
					m_yValues = new Double[2, m_bufferSize];
					Clear();
				}
			}
		}
		
		public bool XAxisAutoScroll
		{
			get { return m_xAxisAutoScroll; }
			set { m_xAxisAutoScroll = value; }
		}

		// XAxis Property
		public XAxis XAxis
		{
			get { return m_xAxis; }
			set 
			{
				m_xAxis = value;
				DrawGraph();
			}
		}

		// YLeftAxis Property
		public YAxis YLeftAxis
		{
			get { return m_yLeftAxis; }
			set 
			{ 
				m_yLeftAxis = value;
				DrawGraph();
			}
		}
		// YRightAxis Property
		public YAxis YRightAxis
		{
			get { return m_yRightAxis; }
			set 
			{
				m_yRightAxis = value;
				DrawGraph();
			}
		}

		// Plot Property
		public Plot[] Plots
		{
			get { return m_Plots; }
			set 
			{ 
				// Replacing the plots changes m_maxPlots, and the plot count is recomputed against
				// it. The drawing loops index m_Plots only below m_plotCount.
				lock(drawLock)
				{
					m_Plots = value;
					if(m_Plots != null)
					{
						m_maxPlots = m_Plots.Length;
					}
					else
					{
						m_maxPlots = 0;
					}

					if(m_yValues != null)
					{
						m_plotCount = Math.Min(m_yValues.GetLength(0), m_maxPlots);
					}
					else
					{
						// With no Y data yet, every plot slot counts as a series.
						m_plotCount = m_maxPlots;
					}
				}

				DrawGraph();
			}
		}

		// AllowZoom Property
		public bool AllowZoom
		{
			get { return m_bAllowZoom; }
			set { m_bAllowZoom = value; }
		}

		// BackgroundBitmap Property
		public Bitmap BackgroundBitmap
		{
			get { return m_backgroundBitmap; }
			set 
			{ 
				m_backgroundBitmap = value;
				DrawGraph();
			}
		}

		// PlotBackgroundBitmap Property
		public Bitmap PlotBackgroundBitmap
		{
			get { return m_plotBackgroundBitmap; }
			set 
			{ 
				m_plotBackgroundBitmap = value;
				DrawGraph();
			}
		}

		// Markers Property
		public Marker[] Markers
		{
			get { return m_Markers; }
			set 
			{ 
				m_Markers = value;
				DrawGraph();
			}
		}

		// PlotRectangle Property
		public RectF PlotRectangle
		{
			// The rectangle properties report the layout of the last completed OnDraw. Before the
			// first draw they are empty.
			get { return m_plotRectangle; }
		}

		// TitleRectangle Property
		public RectF TitleRectangle
		{
			get { return m_titleRectangle; }
		}

		// LegendRectangle Property
		public RectF LegendRectangle
		{
			get { return m_legendRectangle; }
		}

		// XAxisRectangle Property
		public RectF XAxisRectangle
		{
			get { return m_xAxisRectangle; }
		}

		// LeftYAxisRectangle Property
		public RectF LeftYAxisRectangle
		{
			get { return m_yLeftAxisRectangle; }
		}

		// RighttYAxisRectangle Property
		public RectF RightYAxisRectangle
		{
			get { return m_yRightAxisRectangle; }
		}

		#endregion Properties

		#region Public Methods

		// Operate
		public void Operate()
		{
			// Auto-scroll is skipped while zoomed, so new samples do not pull the view away from
			// the zoomed ranges.
			if(m_xAxisAutoScroll == true && m_ZoomStack == null)
			{
				// A scroll changes only the X axis, so only that axis is forced to redraw.
				m_xAxis.m_bRedraw = true;
				ScrollXAxis();
			}
			// Clearing m_FullRefresh lets this render skip forcing every axis to redraw. OnDraw
			// sets it again at its end.
			m_FullRefresh = false;
			DrawGraph();
		}

		#region Add Point

		// AddPoint - Double
		public void AddPoint(double[] xValues, double[] yValues)
		{
			// The arrays are allocated on first use, with one row per plot slot and m_bufferSize
			// columns.
			if(m_xVals == null)
			{
				m_xVals = new Double[m_maxPlots, m_bufferSize];
			}
			if(m_yValues == null)
			{
				m_yValues = new Double[m_maxPlots, m_bufferSize];
			}

			// Only as many series are written as both arrays have rows and xValues has entries.
			// The rest of the column keeps older data.
			int length = Math.Min(m_yValues.GetLength(0), 
				Math.Min(xValues.Length, m_xVals.GetLength(0)));
			for(int i=0;i<length;i++)
			{
				// Each call fills one column, the same column for every series.
				m_xVals[i,m_endOfBuffer] = xValues[i];
				m_yValues[i,m_endOfBuffer] = yValues[i];
			}
			m_endOfBuffer++;

			// Wraps the write position. With a buffer of 3, four calls leave m_endOfBuffer at 1,
			// and the fourth sample has overwritten the first.
			if(m_endOfBuffer >= m_bufferSize)
			{
				m_endOfBuffer = 0;
			}
			m_plotCount = Math.Min(length, m_maxPlots);
			// The count saturates at the buffer size, which is what marks the ring as full for its
			// readers.
			m_numberOfPoints = Math.Min(m_numberOfPoints+1, 
				m_bufferSize);
		}

		// AddPoint - DateTime
		public void AddPoint(DateTime[] xValue, double[] yValues)
		{
			// Dates are stored as tick counts, matching the XDateValues setter.
			double[] xValueConverted = new double[xValue.Length];
			for(int i=0;i<xValueConverted.Length;i++)
			{
				xValueConverted[i] = xValue[i].Ticks;
			}
			AddPoint(xValueConverted, yValues);
		}
		#endregion Add Point

		// SuspendLayout
		public void SuspendLayout()
		{
			m_bLayoutSuspended = true;
		}

		// ResumeLayout
		public void ResumeLayout()
		{
			m_bLayoutSuspended = false;
			// One render covers every change made while layout was suspended.
			DrawGraph();
		}

		// SaveToTextFile
		public void SaveToTextFile(string file, bool append, int precision, 
			string dateFormat,
			string delimiter)
		{
			// Writes nothing when either array is missing. Otherwise it writes one line per
			// sample, appending or overwriting as requested.
			if(m_xVals != null && m_yValues != null)
			{
				using(StreamWriter sw = new StreamWriter(file, append))
				{
				DateTime date = DateTime.Now;
				// Builds a composite format such as {0:f3} for precision 3, which gives
				// fixed-point numbers with that many decimals.
				string numberFormat = "{"+string.Format("0:f{0}", precision)+"}";
				string line = "";
				
				// Starts at the oldest sample of the ring, the same way the drawing code does.
				int startIndex = m_endOfBuffer - m_numberOfPoints;
				if(startIndex < 0)
				{
					startIndex = m_endOfBuffer;
				}
				int index = startIndex;

				// Multi X axis and 1 Y axis
				if(m_xVals.GetLength(0) == m_yValues.GetLength(0))
				{
					// With one X row per series, each line holds an X and Y pair for every series,
					// in plot order.
					for(int j=0;j<m_numberOfPoints;j++)
					{
						line = "";
						for(int i=0;i<m_plotCount;i++)
						{
							if(m_xAxis.LabelFormat == LabelFormat.DateTime)
							{
								try
								{
									// For a DateTime axis the stored ticks become a date. If the
									// conversion fails, that X field is left out of the line.
									date = new DateTime((long)m_xVals[i, index]);
									line = line + date.ToString(dateFormat) + delimiter + " ";
								}
								catch
								{
								}
							}
							else
							{
								line = line + 
									string.Format(numberFormat, m_xVals[i, index]) + 
									delimiter + " ";
							}
							line = line + string.Format(numberFormat, m_yValues[i,index])
								+ delimiter + " ";
						}
						// Drops the last delimiter and its trailing space. With a comma delimiter,
						// the final two characters are removed.
						line = line.Remove(line.Length - (delimiter.Length + 1), 
							delimiter.Length + 1);
						sw.WriteLine(line);
						index++;
						if(index >= m_bufferSize)
						{
							index = 0;
						}
					}
				}
				// 1 X axis and multi Y axis
				else
				{
					// With a shared X row, each line holds one X value followed by every series' Y
					// value. This loop runs over every column of the Y array.
					for(int j=0;j<m_yValues.GetLength(1);j++)
					{
						line = "";
						if(m_xAxis.LabelFormat == LabelFormat.DateTime)
						{
							try
							{
								date = new DateTime((long)m_xVals[0, index]);
								line = date.ToString(dateFormat) + delimiter + " ";
							}
							catch
							{
							}
						}
						else
						{
							line = string.Format(numberFormat, m_xVals[0, index])
								+ delimiter + " ";
						}
						for(int i=0;i<m_yValues.GetLength(0);i++)
						{
							line = line + string.Format(numberFormat, m_yValues[i,index])
								+ delimiter + " ";
						}
						line = line.Remove(line.Length - (delimiter.Length + 1), 
							delimiter.Length + 1);
						sw.WriteLine(line);
						index++;
						if(index >= m_bufferSize)
						{
							index = 0;
						}
					}
				}
				sw.Close();
				}
			}
		}

		public void ZoomOut()
		{
			miZoomOut_Click(this, null);
		}
		
		public void ZoomNormal()
		{
			miZoomNormal_Click(this, null);
		}

		public void Clear()
		{
			m_numberOfPoints = 0;
			m_endOfBuffer = 0;
			DrawGraph();
		}

		public void SetMarkerPosition(int MarkerIndex, double XValue)
		{
			// Ignored unless the marker exists and is visible.
			if(m_Markers != null && MarkerIndex < m_Markers.Length
				&& m_Markers[MarkerIndex].Visible)
			{
				// The value is clamped to the current X range, so the marker stays inside the
				// plot.
				XValue = Math.Min(Math.Max(XValue, this.XAxis.MinValue), this.XAxis.MaxValue);
				// Maps the value to a pixel. For 0..100 on a plot from 10 to 210 px, 25 maps to 10
				// + 2 * 25 = 60. An inverted axis measures from the right edge instead, giving
				// 160.
				double pixelsPerUnit = (m_plotRectangle.Right - m_plotRectangle.Left) / (m_xAxis.MaxValue - m_xAxis.MinValue);
				float pos = m_plotRectangle.Left + (float)(pixelsPerUnit * (XValue - m_xAxis.MinValue));
				if(m_xAxis.AxisType == AxisType.Inverted)
					pos = m_plotRectangle.Right - (float)(pixelsPerUnit * (XValue - m_xAxis.MinValue));
				// A log axis places the value by its share of the decades. For example, 10 on a
				// 1..1000 axis 300 px wide sits one third along, 100 px from the left.
				if(m_xAxis.AxisType == AxisType.Log)
					pos = m_plotRectangle.Left + (float)((Math.Log10(XValue) - Math.Log10(m_xAxis.MinValue)) / (Math.Log10(m_xAxis.MaxValue) - Math.Log10(m_xAxis.MinValue)) * m_plotRectangle.Width());
				m_Markers[MarkerIndex].XPosition = pos;
				m_Markers[MarkerIndex].Rect = new RectF(
					m_Markers[MarkerIndex].XPosition-25,
					m_plotRectangle.Bottom-25,
					m_Markers[MarkerIndex].XPosition+25,
					m_DrawingRectangle.Bottom+25);
				
				// Cursor values are taken at the new pixel position, so MarkerChanged reports the
				// sample nearest to it rather than the exact value passed in.
				CalculateCursorValues(m_Markers[MarkerIndex].XPosition);
				m_Markers[MarkerIndex].RaiseMarkerChanged(m_CursorValues);
				DrawGraph();
			}
		}
		
		public void SetMarkerPosition(int MarkerIndex, DateTime XValue)
		{
			// Dates are positioned by their tick count, the same units the X data uses.
			SetMarkerPosition(MarkerIndex, XValue.Ticks);
		}

		#endregion Public Methods

		#region Protected Methods

		
		// ApplyAutoScaling
		// Sets the X and Y axis scales to fit the data
		protected void ApplyAutoScaling()
		{
			// X is fitted first; that method itself checks whether X auto-scaling is on.
			ApplyXAxisAutoScaling();
            if(m_yLeftAutoScale == true || m_yRightAutoScale == true)
            {
				double min;
				double max;

				if(m_yLeftAutoScale == true)
				{
					m_yLeftAxis.m_bRedraw = true;
					// Axis index 0 gathers the plots on the left axis; index 1 gathers those on
					// the right.
					GetYMinMax(0, out min, out max);
					ApplyYAxisAutoScaling(m_yLeftAxis, min, max);
				}
				if(m_yRightAutoScale == true)
				{
					m_yRightAxis.m_bRedraw = true;
					GetYMinMax(1, out min, out max);
					ApplyYAxisAutoScaling(m_yRightAxis, min, max);
				}
            }
			
			// A redraw of either Y axis also forces the X axis to redraw. The Y axis widths set
			// the left edge and the width DrawXAxis uses.
			if(m_yLeftAxis.m_bRedraw == true || 
				m_yRightAxis.m_bRedraw == true)
			{
				m_xAxis.m_bRedraw = true;
			}
		}

		protected void GetYMinMax(int axis, out double min, out double max)
		{
			// min starts above max. If no visible plot on this axis has a non-NaN sample, they
			// stay that way, and ApplyYAxisAutoScaling treats that as nothing to fit.
			min = double.MaxValue;
			max = double.MinValue;

			if(m_plotCount > 0 && m_yValues != null && m_numberOfPoints > 0)
			{
				int startIndex = m_endOfBuffer - m_numberOfPoints;
				if(startIndex < 0)
				{
					startIndex = m_endOfBuffer;
				}
				int index = 0;

				for(int i=0;i<m_plotCount;i++)
				{
					// Hidden plots and plots on the other axis do not affect the range.
					if(m_Plots[i].Visible == true
						&& m_Plots[i].YAxisIndex == axis)
					{
						index = startIndex;
						for(int j=0;j<m_numberOfPoints;j++)
						{
							if(index >= m_bufferSize)
							{
								index = 0;
							}

							// NaN samples mark gaps and are left out of the range.
							if(!Double.IsNaN(m_yValues[i, index]))
							{
								min = Math.Min(m_yValues[i, index], min);
								max = Math.Max(m_yValues[i, index], max);
							}
							index++;
						}
					}
				}
			}
		}
		
		protected void ApplyYAxisAutoScaling(ScrollAxis axis, double min, double max)
		{
			// The min <= max test fails after an empty scan, which leaves the axis as it was.
			if(m_plotCount > 0 && m_yValues != null && min <= max)
			{
				// Non-negative data always gets a zero baseline. A negative minimum is pushed
				// further down to a rounded value; for example, -3 becomes -3.5.
				if(min >= 0)
				{
					min = 0;
				}
				else
				{
					min = -CalcRange(-min);
				}
				double range = max - min;
				// Flat data at zero still gets a range: min 0 becomes -1 with a span of 2, and
				// CalcRange(2) = 2.5 gives -1..1.5.
				if(range == 0)
				{
					min--;
					range = 2;
				}

				// The span is rounded up and laid out from the new minimum. Data from 3 to 47
				// gives min 0 and span 47; CalcRange turns that into 50, so the axis is 0..50.
				max = CalcRange(range) + min;
				
				axis.SetMax(max);
				axis.SetMin(min);
			}
		}

		protected double CalcRange(double range)
		{
			// A zero or negative span returns 0 rather than taking its logarithm.
			if(range <= 0)
			{
				return 0;
			}

			// Splits the span into a leading digit and a power of ten: 47 gives exponent 1, power
			// 10 and leading digit 4.
			double exponent =  Math.Floor(Math.Log10(range));
			double power = Math.Pow(10, exponent);
			double leadingDigit = Math.Floor(range / power);

			// The leading digit is rounded up to the next half or whole step. 4.7 becomes 5,
			// giving 50, while 4.2 and even an exact 4.0 become 4.5, giving 45.
			if((range / power - leadingDigit) > 0.5)
			{
				leadingDigit += 1;
			}
			else
			{
				leadingDigit += 0.5;
			}

			return leadingDigit * power;
		}


		// ScrollXAxis
		protected void ScrollXAxis()
		{
			// Applies only while X auto-scaling is off, because auto-scaling already fits the
			// whole axis to the data.
			if(m_xAutoScale == false && m_xVals != null && m_numberOfPoints > 0)
			{
				if(m_xAxis.LabelFormat == LabelFormat.Default)
				{
					// Keeps the current span. The maximum moves to the newest data and the minimum
					// follows it, so a 60-unit window with a latest X of 130 becomes 70..130.
					double range = m_xAxis.MaxValue - m_xAxis.MinValue;
					ApplyXAxisAutoScaling(true, false);
					m_xAxis.MinValue = m_xAxis.MaxValue - range;
				}
				else
				{
					// Date axes keep the span as a TimeSpan between their date bounds instead of
					// using the numeric bounds.
					TimeSpan range = m_xAxis.MaxDateValue - m_xAxis.MinDateValue;
					ApplyXAxisAutoScaling(true, false);
					m_xAxis.MinDateValue = m_xAxis.MaxDateValue.Subtract(range);
				}
				// Subscribers learn of the new window after each auto-scroll.
				RaiseScrollEvent(XAxisScrollChanged, m_xAxis);
			}
		}
		
		protected void ApplyXAxisAutoScaling()
		{
			// Fits both ends only when X auto-scaling is on and data exists.
			if(m_xAutoScale == true && m_xVals != null && m_numberOfPoints > 0)
			{
				ApplyXAxisAutoScaling(true, true);
			}
		}
		
		// ApplyXAxisAutoScaling
		protected void ApplyXAxisAutoScaling(bool scaleMax, bool scaleMin)
		{
			// min and max start at opposite extremes, so the first sample replaces both.
			double min = double.MaxValue;
			double max = double.MinValue;

			int startIndex = m_endOfBuffer - m_numberOfPoints;
			if(startIndex < 0)
			{
				startIndex = m_endOfBuffer;
			}
			int index = 0;

			// A single X row serves every series, so only the rows that exist are scanned.
			for(int i=0;i<Math.Min(m_plotCount, m_xVals.GetLength(0));i++)
			{
				// Each row is read from the oldest sample forward, wrapping at the buffer end.
				index = startIndex;
				for(int j=0;j<m_numberOfPoints;j++)
				{
					if(index >= m_bufferSize)
					{
						index = 0;
					}

					min = Math.Min(m_xVals[i, index], min);
					max = Math.Max(m_xVals[i, index], max);
					index++;
				}
			}

			// Data that varies sets the bounds to the exact data range, with no margin.
			if(min != max)
			{
				// The bound that moves away is set first, which keeps the minimum below the
				// maximum after every call. If the new maximum is above the current minimum, the
				// maximum is set first; otherwise the minimum is lowered first.
				if(max > m_xAxis.MinValue)
				{
					if(scaleMax == true)
					{
						m_xAxis.SetMax(max);
					}
					if(scaleMin == true)
					{
						m_xAxis.SetMin(min);
						return;
					}
				}
				else
				{
					if(scaleMin == true)
					{
						m_xAxis.SetMin(min);
					}
					if(scaleMax == true)
					{
						m_xAxis.SetMax(max);
						return;
					}
				}
			}
			else if(max == 0)
			{
				// When every sample is zero, the axis gets a fixed -1..1 window.
				if(1 > m_xAxis.MinValue)
				{
					if(scaleMax == true)
					{
						m_xAxis.MaxValue = 1;
					}
					if(scaleMin == true)
					{
						m_xAxis.MinValue = -1;
						return;
					}
				}
				else
				{
					if(scaleMin == true)
					{
						m_xAxis.MinValue = -1;
					}
					if(scaleMax == true)
					{
						m_xAxis.MaxValue = 1;
						return;
					}
				}
			}
			else
			{
				// When every sample has the same nonzero value, it gets a 10% margin on each side;
				// all samples at 50 give 45..55.
				if(max + .1 * max > m_xAxis.MinValue)
				{
					if(scaleMax == true)
						m_xAxis.SetMax(max + .1 * max);
					if(scaleMin == true)
					{
						m_xAxis.SetMin(min - .1 * min);
						return;
					}

				}
				else
				{
					if(scaleMin == true)
					{
						m_xAxis.SetMin(min - .1 * min);
					}
					if(scaleMax == true)
					{
						m_xAxis.SetMax(max + .1 * max);
					}
				}
			}
		}

		// GetLabelSize
		protected Rect GetLabelSize(Canvas Canvas, string label, 
			Typeface typeface, float fontSize, Color fontColor)
		{
			// Measures the text through the helper. DrawYAxis uses only the height of the first
			// left-axis label.
			return GraphicsHelper.GetStringRect(Canvas, label, typeface, fontSize, fontColor);
		}
		
		// DrawYAxis
		protected virtual void DrawYAxis(Canvas Canvas)
		{
			// The first left-axis label's height sets the vertical inset: half of it comes off the
			// top and the bottom, leaving room for half a label at each end. The bottom also loses
			// the X axis height.
			int labelHeight = GetLabelSize(Canvas, m_yLeftAxis.Labels[0].ToString(),
				m_yLeftAxis.LabelTypeface, m_yLeftAxis.LabelFontSize, m_yLeftAxis.LabelColor).Height();
			int xAxisHeight = m_xAxis.GetAxisSize(Canvas);

			m_plotRectangle.Top += labelHeight/2;
			m_plotRectangle.Bottom -= labelHeight/2 + xAxisHeight;
			// The left axis takes its width from the left side of the plot, and the plot then
			// starts after it.
			float size = m_yLeftAxis.GetAxisSize(Canvas);
			float height = m_plotRectangle.Height();
			
			// Draw YLeftAxis
			RectF rc = new RectF(m_plotRectangle.Left, m_plotRectangle.Top,
				m_plotRectangle.Left + size, m_plotRectangle.Top + height);

			m_yLeftAxis.Draw(Canvas, rc);
			m_plotRectangle.Left += size;
			m_yLeftAxisRectangle = rc;
			
			// Draw YRightAxis
			size = m_yRightAxis.GetAxisSize(Canvas);
			// The right axis is carved from the right edge the same way, with the same top and
			// height.
			rc = new RectF(m_plotRectangle.Right-size, m_plotRectangle.Top,
				m_plotRectangle.Right, m_plotRectangle.Top + height);

			m_yRightAxis.Draw(Canvas, rc);
			m_yRightAxisRectangle = rc;
			m_plotRectangle.Right -= rc.Width();
		}
		
		// DrawXAxis
		protected virtual void DrawXAxis(Canvas Canvas)
		{
			// Placed 2 px below the bottom of the left Y axis and as wide as the plot, so it lines
			// up with the plot area DrawYAxis left.
			int size = m_xAxis.GetAxisSize(Canvas);
			RectF rc = new RectF(m_plotRectangle.Left, m_yLeftAxisRectangle.Bottom + 2,
				m_plotRectangle.Left + m_plotRectangle.Width(),
				m_yLeftAxisRectangle.Bottom + 2 + size);

			m_xAxis.Draw(Canvas, rc);
			m_xAxisRectangle = rc;
		}

		// DrawGrids
		protected virtual void DrawGrids(Canvas Canvas)
		{
			// Draw Minor Grid Lines
			if(m_minorGrid.HorizontalVisible == true)
			{
				// Grid lines are drawn at the tick pixel positions the axes hold. Minor lines go
				// first so the major lines cover them where the two coincide.
				if(m_yLeftAxis.Visible && (m_yLeftAxis.MinorTickYValues != null))
				{
					foreach(float yValue in m_yLeftAxis.MinorTickYValues)
					{
						GraphicsHelper.DrawLine(Canvas, m_plotRectangle.Left, yValue,
                            m_plotRectangle.Right, yValue, 
							m_minorGrid.Color, m_minorGrid.LineThickness);
					}
				}
				if(m_yRightAxis.Visible && (m_yRightAxis.MinorTickYValues != null))
				{
					foreach(float yValue in m_yRightAxis.MinorTickYValues)
					{
					GraphicsHelper.DrawLine(Canvas, m_plotRectangle.Left, yValue,
                        m_plotRectangle.Right, yValue,
						m_minorGrid.Color, m_minorGrid.LineThickness);
					}
				}
			}
			// Vertical lines span the full plot height at each X tick.
			if(m_minorGrid.VerticalVisible == true)
			{
				if(m_xAxis.MinorTickXValues != null)
				{
					foreach(float xValue in m_xAxis.MinorTickXValues)
					{
					GraphicsHelper.DrawLine(Canvas, xValue, m_plotRectangle.Top,
                        xValue, m_plotRectangle.Bottom,
						m_minorGrid.Color, m_minorGrid.LineThickness);
					}
				}
			}

			// Draw Major Grid Lines
			if(m_majorGrid.HorizontalVisible == true)
			{
				// Major horizontal lines follow the major ticks of each visible Y axis.
				if(m_yLeftAxis.Visible && (m_yLeftAxis.MajorTickYValues != null))
				{
					foreach(float yValue in m_yLeftAxis.MajorTickYValues)
					{
						GraphicsHelper.DrawLine(Canvas, m_plotRectangle.Left, yValue, 
                            m_plotRectangle.Right, yValue,
							m_majorGrid.Color, m_majorGrid.LineThickness);
					}
				}
				if(m_yRightAxis.Visible && (m_yRightAxis.MajorTickYValues != null))
				{
					foreach(float yValue in m_yRightAxis.MajorTickYValues)
					{
						GraphicsHelper.DrawLine(Canvas, m_plotRectangle.Left, yValue,
                            m_plotRectangle.Right, yValue,
							m_majorGrid.Color, m_majorGrid.LineThickness);
					}
				}
			}
			if(m_majorGrid.VerticalVisible == true)
			{
				if(m_xAxis.MajorTickXValues != null)
				{
					foreach(float xValue in m_xAxis.MajorTickXValues)
					{
						GraphicsHelper.DrawLine(Canvas, xValue, m_plotRectangle.Top,
                            xValue, m_plotRectangle.Bottom,
							m_majorGrid.Color, m_majorGrid.LineThickness);
					}
				}
			}
		}
		
		// SetLegendlabels
		protected virtual void SetLegendLabels()
		{
			// Colours are refreshed on every draw, so plot colour changes reach the legend without
			// a separate call.
			m_Legend.SeriesColors = GetSeriesColors();
			if(m_Plots != null)
			{
				// The label arrays are reallocated only when the plot count has changed. They are
				// then refilled from each plot's name and visibility.
				if(m_SeriesLabels.Length != m_maxPlots)
				{
					m_SeriesLabels = new string[m_maxPlots];
					m_SeriesLabelsVisible = new bool[m_maxPlots];
				}
				
				
				for(int i=0;i<m_maxPlots;i++)
				{
					m_SeriesLabelsVisible[i] = m_Plots[i].Visible;
					m_SeriesLabels[i] = m_Plots[i].Name;
				}
			}
			m_Legend.LabelsVisible = m_SeriesLabelsVisible;
			m_Legend.Labels = m_SeriesLabels;
		}
		
		// GetSeriesColors
		protected Color[] GetSeriesColors()
		{
			// Returns one colour per plot slot. With no plots, every entry keeps the default Color
			// value.
			Color[] colors = new Color[m_maxPlots];
			
			if(m_Plots != null)
			{
				for(int i=0;i<m_maxPlots;i++)
				{
					colors[i] = m_Plots[i].Color;
				}
			}
			return colors;
		}

		// DrawPlots
		protected void DrawPlots(Canvas Canvas)
		{
			// rc and area both refer to the plot rectangle as the axes left it.
			RectF rc = m_plotRectangle;
			RectF area = m_plotRectangle;
			
			// Draw the Background Gradient and/or Background Color
			GraphicsHelper.GradientFillRectangle(Canvas, area, m_plotBackground,
				m_plotBackgroundGradientColor, m_plotBackgroundGradient);

			// Draw the Background Image
			if(m_plotBackgroundBitmap != null)
			{
				GraphicsHelper.DrawBitmap(Canvas, m_plotBackgroundBitmap, 
					new Rect(0,0,m_plotBackgroundBitmap.Width, m_plotBackgroundBitmap.Height), 
					m_plotRectangle);
			}
			// Draw the Rectangle around the graph
			GraphicsHelper.DrawRectangle(Canvas, area, m_xAxis.TickLabelColor, 1f);

			// Saving and clipping to the plot area cuts everything drawn before the matching
			// Restore at the plot edges, including anything BeforePlotDraw handlers draw.
			Canvas.Save();
			Canvas.ClipRect(m_plotRectangle);

			// Draw Grids
			DrawGrids(Canvas);
			
			// Raise Before OnDraw Event
			RaiseDrawEvent(BeforePlotDraw, Canvas, m_plotRectangle);
			if(m_xVals != null && m_yValues != null)
			{
				// Determine X Axis Scaling Factor
				float xScaleFactor = (rc.Right - rc.Left)/(float)(m_xAxis.MaxValue - m_xAxis.MinValue);
				// Determine Y Axis Scaling Factor
                float[] yScaleFactor = new float[2];
                // Scale factors are pixels per axis unit; 300 px for a 0..60 axis gives 5 px per
                // unit. Index 0 is the left axis and index 1 the right.
                yScaleFactor[0] = (rc.Bottom - rc.Top) / (float)(m_yLeftAxis.MaxValue - m_yLeftAxis.MinValue);
                yScaleFactor[1] = (rc.Bottom - rc.Top) / (float)(m_yRightAxis.MaxValue - m_yRightAxis.MinValue);
                // The fast path covers only the case where all three axes are plain linear. Any
                // inverted or log axis sends every plot through DrawCustomLinePlots.
                if ((m_xAxis.AxisType == AxisType.Normal) &&
                    (m_yLeftAxis.AxisType == AxisType.Normal) &&
                    (m_yRightAxis.AxisType == AxisType.Normal))
                {
                    // Draw Line Plots
                    DrawLinePlots(Canvas, rc, xScaleFactor, yScaleFactor);
                }
                else
                {
				
				// For a log axis the factor becomes pixels per decade; 300 px for 1..1000 gives
				// 100 px per decade.
				if(m_xAxis.AxisType == AxisType.Log)
				{
					xScaleFactor = (rc.Right - rc.Left) /
						(float)(Math.Log10(m_xAxis.MaxValue) - Math.Log10(m_xAxis.MinValue));
				}
					if (m_yLeftAxis.AxisType == AxisType.Log)
					{
						yScaleFactor[0] = (rc.Bottom - rc.Top) /
							(float)(Math.Log10(m_yLeftAxis.MaxValue) - Math.Log10(m_yLeftAxis.MinValue));
					}
					if (m_yRightAxis.AxisType == AxisType.Log)
					{
						yScaleFactor[1] = (rc.Bottom - rc.Top) /
							(float)(Math.Log10(m_yRightAxis.MaxValue) - Math.Log10(m_yRightAxis.MinValue));
					}
	
                    // Draw Line Plots
                    DrawCustomLinePlots(Canvas, rc, xScaleFactor, yScaleFactor);
                }
			}
			// Restores the state saved before clipping, so later drawing such as the markers is
			// not clipped.
			Canvas.Restore();
		}
		
		// DrawLinePlots
		protected void DrawLinePlots(Canvas Canvas, RectF plotRectangle, 
                                        float xScaleFactor, float[] yScaleFactor)
		{
			// Nothing is drawn when there are no samples.
			if(m_numberOfPoints > 0)
			{
				double x;
				double y;

				int symbolWidth = 0;
				int symbolHeight = 0;
				Bitmap symbolImage = null;

                double[] baseValue = new double[2];
                // Each Y axis minimum is the value that maps to the bottom edge of the plot.
                baseValue[0] = m_yLeftAxis.MinValue;
                baseValue[1] = m_yRightAxis.MinValue;
				
				bool bDrawing = true;

				int index = 0;
				int xIndex = 0;

				// Attempt At Range Limiting
				int startIndex = m_endOfBuffer - m_numberOfPoints;
				if(startIndex < 0)
				{
					startIndex = m_endOfBuffer;
				}
				
				// This first pass skips leading samples left of the X minimum and stops one sample
				// early, so the line enters from beyond the left edge. With X values 0, 10, 20, 30
				// from column 0 and a minimum of 15, column 1 (X 10) is chosen as the start, one
				// sample is skipped and three are drawn.
				int firstDrawnIndex = 0;
                float yScale = 0;

				int skippedPoints = 0;
				for(int i=0;i<m_plotCount;i++)
				{
					if(m_Plots[i].Visible)
					{
						firstDrawnIndex = startIndex;
						for(int j=1;j<m_numberOfPoints;j++)
						{
							firstDrawnIndex++;
							if(firstDrawnIndex >= m_bufferSize)
							{
								firstDrawnIndex = 0;
							}
							if(m_xVals[xIndex, firstDrawnIndex] >= m_xAxis.MinValue)
							{
								firstDrawnIndex--;
								if(firstDrawnIndex < 0)
								{
									firstDrawnIndex = m_bufferSize-1;
								}
								// skippedPoints keeps the largest number of skipped leading samples over
								// all visible plots. pointsToDraw is the count that remains to draw.
								skippedPoints = Math.Max(skippedPoints, j-1);
								break;
							}
							// A plot whose samples all lie left of the minimum counts every sample
							// except the first as skipped.
							skippedPoints = Math.Max(skippedPoints, j);
						}
						// The X row advances for each visible plot and stops at the last row, so a
						// single X row is shared by all plots.
						xIndex = Math.Min(xIndex+1, m_xVals.GetLength(0)-1);
					}
				}
				// The start column found for the last visible plot is used for every plot.
				startIndex = firstDrawnIndex;
				int pointsToDraw = (m_numberOfPoints - skippedPoints);
				
				// The drawing pass starts again from the first X row.
				xIndex = 0;

				// Use Anti Alias with Paint
                using(Paint paint = new Paint())
                {
				paint.AntiAlias = true;
                // One path is reused for every plot: it is built for a plot, stroked once, then
                // reset.
                using(Path gPath = new Path())
                {

				for(int i=0;i<m_plotCount;i++)
				{
					bDrawing = true;
					
					if(m_Plots[i].Visible)
					{
						// Symbol plots refresh their bitmap against the plot background. The
						// bitmap is centred on each point using half its width and height.
						if(m_Plots[i].PlotType != PlotType.Line)
						{
							// Ensure Symbol is set (Changes based plot background)
							m_Plots[i].SetSymbol(m_plotBackground);
							symbolImage = m_Plots[i].SymbolBitmap;
							if(symbolImage !=null)
							{
								symbolWidth = symbolImage.Width/2;
								symbolHeight = symbolImage.Height/2;
							}
						}
						// The first point maps a value to a pixel. With the plot's left edge at
						// 10, 5 px per unit and an X minimum of 0, X 20 lands at 110. Y uses the
						// plot's own axis scale and minimum, measured up from the bottom.
						x = plotRectangle.Left + xScaleFactor *
							(m_xVals[xIndex, startIndex] - m_xAxis.MinValue);
						yScale = yScaleFactor[m_Plots[i].YAxisIndex];
						y = plotRectangle.Bottom - yScale *
							(m_yValues[i, startIndex] - baseValue[m_Plots[i].YAxisIndex]);

						bool bOutOfRange = false;
						double tempX = x;
						double tempY = y;

						PointF point1 = new PointF((float)tempX, (float)tempY);

						if(m_Plots[i].PlotType != PlotType.Line)
						{
							PointF symbolPoint = new PointF(point1.X - symbolWidth, point1.Y - symbolHeight);
							GraphicsHelper.DrawBitmap(Canvas, m_Plots[i].SymbolBitmap, symbolPoint.X, symbolPoint.Y);
						}

						// Without alarms the line is one path in the plot colour. With any alarm
						// enabled, each segment is split and coloured against the thresholds.
						if(m_Plots[i].LowAlarmEnable == false && m_Plots[i].HighAlarmEnable == false)
						{
							int lineWidth = m_Plots[i].LineWidth;
							Color plotColor = m_Plots[i].Color;
							index = startIndex;
							bOutOfRange = false;
                            gPath.MoveTo((float)tempX, (float)tempY);
							// Walks forward through the ring from the start column, wrapping at
							// the buffer end.
							for(int j=1;j<pointsToDraw;j++)
							{
								index++;
								if(index >= m_bufferSize)
								{
									index = 0;
								}
								if(bOutOfRange == true)
								{
									break;
								}
								tempX = plotRectangle.Left + xScaleFactor *
									(m_xVals[xIndex, index] - m_xAxis.MinValue);
								
								// The first point past the right edge is still added, so the line
								// reaches the edge under the clip. The loop stops before the point
								// after it.
								if(tempX > plotRectangle.Right)
								{
									bOutOfRange = true;
								}

								// A NaN sample breaks the line: the next valid sample starts a new
								// subpath with MoveTo instead of joining the last point.
								if(double.IsNaN(m_yValues[i, index]))
								{
									bDrawing = false;
								}
								else
								{
									tempY = plotRectangle.Bottom - yScale *
										(m_yValues[i, index] -
										baseValue[m_Plots[i].YAxisIndex]);
									if(bDrawing == true)
									{
										if(m_Plots[i].PlotType != PlotType.Line
											&& symbolImage != null)
										{
											GraphicsHelper.DrawBitmap(Canvas, symbolImage, (float)tempX - 
												symbolWidth, (float)tempY - symbolHeight);
										}
										// Symbols-only plots add no line segments, and line-only
										// plots draw no symbols.
										if(m_Plots[i].PlotType != PlotType.Symbols)
										{
                                            gPath.LineTo((float)tempX, (float)tempY);
										}
									}
                                    else
                                    {
                                        gPath.MoveTo((float)tempX, (float)tempY);
                                        if (m_Plots[i].PlotType != PlotType.Line
                                            && symbolImage != null)
                                        {
                                            GraphicsHelper.DrawBitmap(Canvas, symbolImage, (float)tempX -
                                                symbolWidth, (float)tempY - symbolHeight);
                                        }
                                    }
									bDrawing = true;
								}	
							}
							{
								// Draw Lines in One Shot
								paint.SetStyle(Paint.Style.Stroke);
								paint.Color = plotColor;
								paint.StrokeWidth = lineWidth;
                                // The whole plot's path is stroked in one call and then cleared
                                // for the next plot.
                                Canvas.DrawPath(gPath, paint);
                                gPath.Reset();
							}
						}
						else
						{
							// Alarm Enabled
							float LowAlarmYValue = 0;
							if(m_Plots[i].LowAlarmEnable == true)
							{
								// Alarm values map to pixel Y the same way samples do. A disabled
								// low alarm sits just below the plot and a disabled high alarm
								// just above it, so no on-screen segment crosses them.
								LowAlarmYValue = plotRectangle.Bottom - (float)(yScale *
									(m_Plots[i].LowAlarmValue -
									baseValue[m_Plots[i].YAxisIndex]));
							}
							else
							{
								LowAlarmYValue = plotRectangle.Bottom + 1;
							}
							float HighAlarmYValue = 0;
							if(m_Plots[i].HighAlarmEnable == true)
							{
								HighAlarmYValue = plotRectangle.Bottom - (float)(yScale *
									(m_Plots[i].HighAlarmValue -
									baseValue[m_Plots[i].YAxisIndex]));
							}
							else
							{
								HighAlarmYValue = plotRectangle.Top - 1;
							}

							Color plotColor = m_Plots[i].Color;
							Color lowColor = m_Plots[i].LowAlarmColor;
							Color highColor = m_Plots[i].HighAlarmColor;

							int lineWidth = m_Plots[i].LineWidth;

														
							index = startIndex;
							bOutOfRange = false;
							for(int j=1;j<pointsToDraw;j++)
							{
								index++;
								if(index >= m_bufferSize)
								{
									index = 0;
								}
								if(bOutOfRange == true)
								{
									break;
								}
								// Each segment runs from the previous point to the new one, and
								// DrawAlarmLine colours it.
								PointF lastPoint = new PointF((float)tempX, (float)tempY);
								tempX = plotRectangle.Left + xScaleFactor *
									(m_xVals[xIndex, index] - m_xAxis.MinValue);
								
								if(tempX > plotRectangle.Right)
								{
									bOutOfRange = true;
								}

								if(double.IsNaN(m_yValues[i, index]))
								{
									bDrawing = false;
								}
								else
								{
									tempY = plotRectangle.Bottom - yScale *
										(m_yValues[i, index] -
										baseValue[m_Plots[i].YAxisIndex]);
									point1 = new PointF((float)tempX, (float)tempY);
									if(bDrawing == true)
									{
										if(m_Plots[i].PlotType != PlotType.Line
											&& symbolImage != null)
										{
											PointF symbolPoint = new PointF(point1.X - symbolWidth, point1.Y - symbolHeight);
											GraphicsHelper.DrawBitmap(Canvas, symbolImage, symbolPoint.X, symbolPoint.Y);
										}
										if(m_Plots[i].PlotType != PlotType.Symbols)
										{
											DrawAlarmLine(Canvas, plotColor,
												lowColor, highColor, lineWidth,
												lastPoint, point1,
												LowAlarmYValue, HighAlarmYValue, AxisType.Normal);
										}
									}
									else
									{
										if(m_Plots[i].PlotType != PlotType.Line
											&& symbolImage != null)
										{
											PointF symbolPoint = new PointF(point1.X - symbolWidth, point1.Y - symbolHeight);
											GraphicsHelper.DrawBitmap(Canvas, symbolImage, symbolPoint.X, symbolPoint.Y);
										}
									}
									bDrawing = true;
								}	
							}
						}
					}
					// The X row advances for every plot, visible or not, capped at the last row.
					xIndex = Math.Min(xIndex+1, m_xVals.GetLength(0)-1);
				}
                }
                }
			}
		}

        // DrawCustomLinePlots
        protected void DrawCustomLinePlots(Canvas Canvas, RectF plotRectangle,
                                        float xScaleFactor, float[] yScaleFactor)
        {
            // x and y start at the bottom-left corner. A first sample that a log axis cannot place
            // keeps whatever value they last held.
            double x = plotRectangle.Left;
            double y = plotRectangle.Bottom;
            if (m_numberOfPoints > 0)
            {
                int symbolWidth = 0;
                int symbolHeight = 0;
                Bitmap symbolImage = null;

                bool bDrawing = true;

                double[] baseValue = new double[2];
                baseValue[0] = m_yLeftAxis.MinValue;
                baseValue[1] = m_yRightAxis.MinValue;
                // Axis types are stored by Y axis index, so each plot uses the transform of its
                // own axis.
                AxisType[] axisType = new AxisType[2];
                axisType[0] = m_yLeftAxis.AxisType;
                axisType[1] = m_yRightAxis.AxisType;

                int index = 0;
                int xIndex = 0;

                // Attempt At Range Limiting
                int startIndex = m_endOfBuffer - m_numberOfPoints;
                if (startIndex < 0)
                {
                    startIndex = m_endOfBuffer;
                }

                int firstDrawnIndex = 0;
                float yScale = 0;

                int skippedPoints = 0;
                // The same leading-sample search as in DrawLinePlots. It compares in data units,
                // so it works for every axis type.
                for (int i = 0; i < m_plotCount; i++)
                {
                    if (m_Plots[i].Visible)
                    {
                        firstDrawnIndex = startIndex;
                        for (int j = 1; j < m_numberOfPoints; j++)
                        {
                            firstDrawnIndex++;

                            // Circle Buffer
                            if (firstDrawnIndex >= m_bufferSize)
                            {
                                firstDrawnIndex = 0;
                            }

                            // Multi or single X axis
                            if (m_xVals[xIndex, firstDrawnIndex] >= m_xAxis.MinValue)
                            {
                                firstDrawnIndex--;
                                // Circle buffer
                                if (firstDrawnIndex < 0)
                                {
                                    firstDrawnIndex = m_bufferSize - 1;
                                }
                                skippedPoints = Math.Max(skippedPoints, j - 1);
                                break;
                            }
                            skippedPoints = Math.Max(skippedPoints, j);
                        }
                        xIndex = Math.Min(xIndex + 1, m_xVals.GetLength(0) - 1);
                    }
                }
                startIndex = firstDrawnIndex;
                int pointsToDraw = (m_numberOfPoints - skippedPoints);

                xIndex = 0;

                // Use Anti Alias with Paint
                using (Paint paint = new Paint())
                {
                paint.AntiAlias = true;
                using (Path gPath = new Path())
                {

                for (int i = 0; i < m_plotCount; i++)
                {
                    bDrawing = true;

                    if (m_Plots[i].Visible)
                    {
                        if (m_Plots[i].PlotType != PlotType.Line)
                        {
                            // Ensure Symbol is set (Changes based plot background)
                            m_Plots[i].SetSymbol(m_plotBackground);
                            symbolImage = m_Plots[i].SymbolBitmap;
                            if (symbolImage != null)
                            {
                                symbolWidth = symbolImage.Width / 2;
                                symbolHeight = symbolImage.Height / 2;
                            }
                        }

						// Inverted X measures from the right edge. Log X measures decades above
						// the minimum: 100 on a 1..1000 axis at 100 px per decade lands 200 px
						// from the left.
						switch (m_xAxis.AxisType)
						{
							case AxisType.Normal:
		                        x = plotRectangle.Left + xScaleFactor *
		                            (m_xVals[xIndex, startIndex] - m_xAxis.MinValue);
								break;
							case AxisType.Inverted:
		                        x = plotRectangle.Right - xScaleFactor *
		                            (m_xVals[xIndex, startIndex] - m_xAxis.MinValue);
								break;
							case AxisType.Log:
								if (m_xVals[xIndex, startIndex] > 0)
								{
									x = plotRectangle.Left + (float)(xScaleFactor * 
										(Math.Log10(m_xVals[xIndex, startIndex]) - 
											Math.Log10(m_xAxis.MinValue)));
								}
								break;
						}

                        yScale = yScaleFactor[m_Plots[i].YAxisIndex];
						// Inverted Y measures down from the top, and log Y measures decades up
						// from the bottom.
						switch (axisType[m_Plots[i].YAxisIndex])
						{
							case AxisType.Normal:
		                        y = plotRectangle.Bottom - yScale *
		                            (m_yValues[i, startIndex] - baseValue[m_Plots[i].YAxisIndex]);
								break;
							case AxisType.Inverted:
		                        y = plotRectangle.Top + yScale *
		                            (m_yValues[i, startIndex] - baseValue[m_Plots[i].YAxisIndex]);
								break;
							case AxisType.Log:
                                if (m_yValues[i, startIndex] > 0.0)
                                {
                                    y = plotRectangle.Bottom - yScale *
                                        ((Math.Log10(m_yValues[i, startIndex])) -
                                        (Math.Log10(baseValue[m_Plots[i].YAxisIndex])));
                                }
								break;
						}
                                        
                        bool bOutOfRange = false;
                        double tempX = x;
                        double tempY = y;

                        PointF point1 = new PointF((float)tempX, (float)tempY);

						// Draw Symbol
                        if (m_Plots[i].PlotType != PlotType.Line)
                        {
                            PointF symbolPoint = new PointF(point1.X - symbolWidth, point1.Y - symbolHeight);
                            GraphicsHelper.DrawBitmap(Canvas, m_Plots[i].SymbolBitmap, symbolPoint.X, symbolPoint.Y);
                        }

                        if (!m_Plots[i].LowAlarmEnable && !m_Plots[i].HighAlarmEnable)
                        {
                            int lineWidth = m_Plots[i].LineWidth;
                            Color plotColor = m_Plots[i].Color;
                            index = startIndex;
                            bOutOfRange = false;

							// Move Pen to the Start Position
							gPath.MoveTo((float)tempX, (float)tempY);
                            for (int j = 1; j < pointsToDraw; j++)
                            {
                                index++;
                                if (index >= m_bufferSize)
                                {
                                    index = 0;
                                }
                                if (bOutOfRange == true)
                                {
                                    break;
                                }
                                // Here the stop test is in data units. The first sample at or past
                                // the X maximum is still drawn, and the loop ends after it.
                                if(m_xVals[xIndex, index] >= m_xAxis.MaxValue)
                                {
                                    bOutOfRange = true;
                                }
								switch (m_xAxis.AxisType)
								{
									case AxisType.Normal:
		                                tempX = plotRectangle.Left + xScaleFactor *
		                                    (m_xVals[xIndex, index] - m_xAxis.MinValue);
										break;
									case AxisType.Inverted:
		                                tempX = plotRectangle.Right - xScaleFactor *
		                                    (m_xVals[xIndex, index] - m_xAxis.MinValue);
										break;
									// Non-positive X values have no logarithm, so they are pinned
									// to the left edge.
									case AxisType.Log:
										if (m_xVals[xIndex, index] > 0.0)
										{
											tempX = plotRectangle.Left + (xScaleFactor * 
											                               (Math.Log10(m_xVals[xIndex, index]) - 
												                            Math.Log10(m_xAxis.MinValue)));
										}
										else
										{
											tempX = plotRectangle.Left;
										}
										break;
								}

                                if (double.IsNaN(m_yValues[i, index]))
                                {
                                    bDrawing = false;
                                }
                                else
                                {
									switch (axisType[m_Plots[i].YAxisIndex])
									{
										case AxisType.Normal:
											tempY = plotRectangle.Bottom - yScale *
		                                        (m_yValues[i, index] -
		                                        baseValue[m_Plots[i].YAxisIndex]);
											break;
										case AxisType.Inverted:
		                                    tempY = plotRectangle.Top + yScale *
		                                        (m_yValues[i, index] -
		                                        baseValue[m_Plots[i].YAxisIndex]);
											break;
										// Non-positive Y values on a log axis are pinned to the
										// bottom edge.
										case AxisType.Log:
                                            if (m_yValues[i, index] > 0.0)
                                            {
                                                tempY = plotRectangle.Bottom - yScale *
                                                    ((Math.Log10(m_yValues[i, index])) -
                                                    (Math.Log10(baseValue[m_Plots[i].YAxisIndex])));
                                            }
                                            else
                                            {
                                                tempY = plotRectangle.Bottom;
                                            }
											break;
									}

                                    point1 = new PointF((float)tempX, (float)tempY);
                                    if (bDrawing == true)
                                    {
                                        if (m_Plots[i].PlotType != PlotType.Line
                                            && symbolImage != null)
                                        {
                                            PointF symbolPoint = new PointF(point1.X - symbolWidth,
                                                                            point1.Y - symbolHeight);
                                            GraphicsHelper.DrawBitmap(Canvas, symbolImage,
                                                                symbolPoint.X, symbolPoint.Y);
                                        }
                                        if (m_Plots[i].PlotType != PlotType.Symbols)
                                        {
                                            gPath.LineTo((float)tempX, (float)tempY);
                                        }
                                    }
                                    else
                                    {
                                        // After a NaN gap, the path jumps to this point without a
                                        // connecting line.
                                        gPath.MoveTo((float)tempX, (float)tempY);

                                        if (m_Plots[i].PlotType != PlotType.Line
                                            && symbolImage != null)
                                        {
                                            PointF symbolPoint = new PointF(point1.X - symbolWidth,
                                                                            point1.Y - symbolHeight);
                                            GraphicsHelper.DrawBitmap(Canvas, symbolImage,
                                                                symbolPoint.X, symbolPoint.Y);
                                        }
                                    }
                                    bDrawing = true;
                                }
                            }
                            {
                                // Draw Lines in One Shot
                                paint.SetStyle(Paint.Style.Stroke);
                                paint.Color = plotColor;
                                paint.StrokeWidth = lineWidth;
                                Canvas.DrawPath(gPath, paint);
                                gPath.Reset();
                            }
                        }
                        else
                        {
                            // Alarm Enabled
                            float LowAlarmYValue = plotRectangle.Bottom + 1;
                            // Alarm thresholds go through the same axis transform as the samples.
                            // A log threshold that is not positive keeps its default position just
                            // outside the plot.
                            if (m_Plots[i].LowAlarmEnable == true)
                            {
								switch (axisType[m_Plots[i].YAxisIndex])
								{
									case AxisType.Normal:
	                                    LowAlarmYValue = plotRectangle.Bottom - (float)(yScale *
	                                        (m_Plots[i].LowAlarmValue -
	                                        baseValue[m_Plots[i].YAxisIndex]));
										break;
									case AxisType.Inverted:
	                                    LowAlarmYValue = plotRectangle.Top + (float)(yScale *
	                                        (m_Plots[i].LowAlarmValue -
	                                        baseValue[m_Plots[i].YAxisIndex]));
										break;
									case AxisType.Log:

										if (m_Plots[i].LowAlarmValue > 0)
                                        {
                                            LowAlarmYValue = plotRectangle.Bottom - (float)(yScale *
                                                ((Math.Log10(m_Plots[i].LowAlarmValue)) -
                                                (Math.Log10(baseValue[m_Plots[i].YAxisIndex]))));
                                        }
										break;
								}
                            }
                            float HighAlarmYValue = plotRectangle.Top - 1;
                            if (m_Plots[i].HighAlarmEnable == true)
                            {
								switch (axisType[m_Plots[i].YAxisIndex])
								{
									case AxisType.Normal:
	                                    HighAlarmYValue = plotRectangle.Bottom - (float)(yScale *
	                                        (m_Plots[i].HighAlarmValue -
	                                        baseValue[m_Plots[i].YAxisIndex]));
										break;
									case AxisType.Inverted:
	                                    HighAlarmYValue = plotRectangle.Top + (float)(yScale *
	                                        (m_Plots[i].HighAlarmValue -
	                                        baseValue[m_Plots[i].YAxisIndex]));
										break;
									case AxisType.Log:
                                        if (m_Plots[i].HighAlarmValue > 0)
                                        {
                                            HighAlarmYValue = plotRectangle.Bottom - (float)(yScale *
                                                ((Math.Log10(m_Plots[i].HighAlarmValue)) -
                                                (Math.Log10(baseValue[m_Plots[i].YAxisIndex]))));
                                        }
										break;
								}
                            }

                            Color plotColor = m_Plots[i].Color;
                            Color lowColor = m_Plots[i].LowAlarmColor;
                            Color highColor = m_Plots[i].HighAlarmColor;

                            int lineWidth = m_Plots[i].LineWidth;


                            index = startIndex;
                            bOutOfRange = false;
                            for (int j = 1; j < pointsToDraw; j++)
                            {
                                index++;
                                if (index >= m_bufferSize)
                                {
                                    index = 0;
                                }
                                if (bOutOfRange == true)
                                {
                                    break;
                                }
                                // The previous point is captured before the new one is computed,
                                // so each DrawAlarmLine call gets exactly one segment.
                                PointF lastPoint = new PointF((float)tempX, (float)tempY);

                                if (m_xVals[xIndex, index] >= m_xAxis.MaxValue)
                                {
                                    bOutOfRange = true;
                                }

								switch (m_xAxis.AxisType)
								{
									case AxisType.Normal:
		                                tempX = plotRectangle.Left + xScaleFactor *
		                                    (m_xVals[xIndex, index] - m_xAxis.MinValue);
										break;
									case AxisType.Inverted:
		                                tempX = plotRectangle.Right - xScaleFactor *
		                                    (m_xVals[xIndex, index] - m_xAxis.MinValue);
										break;
									case AxisType.Log:
										if (m_xVals[xIndex, index] > 0.0)
										{
											tempX = plotRectangle.Left + (xScaleFactor * 
											                              (Math.Log10(m_xVals[xIndex, index]) -
												                           Math.Log10(m_xAxis.MinValue)));
										}
										else
										{
											tempX = plotRectangle.Left;
										}
										break;
								}

                                if (double.IsNaN(m_yValues[i, index]))
                                {
                                    bDrawing = false;
                                }
                                else
                                {
									switch (axisType[m_Plots[i].YAxisIndex])
									{
										case AxisType.Normal:
		                                    tempY = plotRectangle.Bottom - yScale *
		                                        (m_yValues[i, index] -
		                                        baseValue[m_Plots[i].YAxisIndex]);
											break;
										case AxisType.Inverted:
		                                    tempY = plotRectangle.Top + yScale *
		                                        (m_yValues[i, index] -
		                                        baseValue[m_Plots[i].YAxisIndex]);
											break;
										case AxisType.Log:
                                            if( m_yValues[i, index] > 0.0)
                                            {
                                            tempY = plotRectangle.Bottom - yScale *
                                                ((Math.Log10(m_yValues[i, index])) -
                                                (Math.Log10(baseValue[m_Plots[i].YAxisIndex])));
                                            }
                                            else
                                            {
                                                tempY = plotRectangle.Bottom;
                                            }
											break;
									}
                                    point1 = new PointF((float)tempX, (float)tempY);

                                    if (bDrawing == true)
                                    {
                                        if (m_Plots[i].PlotType != PlotType.Line
                                            && symbolImage != null)
                                        {
                                            PointF symbolPoint = new PointF(point1.X - symbolWidth,
                                                                            point1.Y - symbolHeight);
                                            GraphicsHelper.DrawBitmap(Canvas, symbolImage,
                                                                symbolPoint.X, symbolPoint.Y);
                                        }
                                        if (m_Plots[i].PlotType != PlotType.Symbols)
                                        {
											// With Custom Line Plots we need to know the axis type and scaling factor
                                            DrawAlarmLine(Canvas, plotColor,
                                                lowColor, highColor, lineWidth,
                                                lastPoint, point1,
                                                LowAlarmYValue, HighAlarmYValue, 
												axisType[m_Plots[i].YAxisIndex]);
                                        }
                                    }
                                    else
                                    {
                                        if (m_Plots[i].PlotType != PlotType.Line
                                            && symbolImage != null)
                                        {
                                            PointF symbolPoint = new PointF(point1.X - symbolWidth,
                                                                            point1.Y - symbolHeight);
                                            GraphicsHelper.DrawBitmap(Canvas, symbolImage,
                                                                symbolPoint.X, symbolPoint.Y);
                                        }
                                    }
                                    bDrawing = true;
                                }
                            }
                        }
                    }
                    // Advances the X row for every plot, visible or not, capped at the last row.
                    xIndex = Math.Min(xIndex + 1, m_xVals.GetLength(0) - 1);
                }
                }
                }
            }
        }

		// DrawAlarmLine
		protected void DrawAlarmLine(Canvas Canvas, Color plotColor, Color lowColor, Color highColor,
			int lineWidth, PointF point1, PointF point2, float lowAlarm, float highAlarm, AxisType axisType)
		{
			float crossingX;

			// Pixel Y grows downward, so on a normal axis a larger Y means a lower value. A point
			// with Y greater than lowAlarm lies under the low threshold, and one with Y less than
			// highAlarm lies above the high threshold.
			if (axisType != AxisType.Inverted)
			{
				// Both Points over lowAlarm
				if (point1.Y > lowAlarm && point2.Y > lowAlarm)
				{
					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, point2.X, point2.Y, lowColor, lineWidth);
					return;
				}

				// Point 1 over low Alarm, Point 2 is in the middle
				if (point1.Y > lowAlarm && point2.Y <= lowAlarm && point2.Y >= highAlarm)
				{
					// Where a segment crosses a threshold it is split at the crossing X. Each
					// piece takes the colour of its zone: the low colour under the low line, the
					// plot colour between the lines, and the high colour above.
					crossingX = Interpolate(point1, point2, lowAlarm);
					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, crossingX, lowAlarm, lowColor, lineWidth);
					GraphicsHelper.DrawLine(Canvas, crossingX, lowAlarm, point2.X, point2.Y, plotColor, lineWidth);
					return;
				}

				// Point 1 over low alarm, point 2 over high alarm
				if (point1.Y > lowAlarm && point2.Y < highAlarm)
				{
					// A segment that crosses both thresholds is split twice, once at each line,
					// into three pieces.
					crossingX = Interpolate(point1, point2, lowAlarm);
					float highCrossingX = Interpolate(point1, point2, highAlarm);

					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, crossingX, lowAlarm, lowColor, lineWidth);
					GraphicsHelper.DrawLine(Canvas, crossingX, lowAlarm, highCrossingX, highAlarm, plotColor, lineWidth);
					GraphicsHelper.DrawLine(Canvas, highCrossingX, highAlarm, point2.X, point2.Y, highColor, lineWidth);
					return;
				}

				// Point 1 between alarms, Point 2 Below low
				if (point1.Y <= lowAlarm && point1.Y >= highAlarm && point2.Y > lowAlarm)
				{
					crossingX = Interpolate(point1, point2, lowAlarm);
					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, crossingX, lowAlarm, plotColor, lineWidth);
					GraphicsHelper.DrawLine(Canvas, crossingX, lowAlarm, point2.X, point2.Y, lowColor, lineWidth);
					return;
				}

				// Both Points between alarms
				if (point1.Y <= lowAlarm && point2.Y <= lowAlarm && point1.Y >= highAlarm && point2.Y >= highAlarm)
				{
					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, point2.X, point2.Y, plotColor, lineWidth);
					return;
				}

				// Point 1 between alarms, point 2 over high alarm
				if (point1.Y <= lowAlarm && point1.Y >= highAlarm && point2.Y < highAlarm)
				{
					crossingX = Interpolate(point1, point2, highAlarm);
					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, crossingX, highAlarm, plotColor, lineWidth);
					GraphicsHelper.DrawLine(Canvas, crossingX, highAlarm, point2.X, point2.Y, highColor, lineWidth);
					return;
				}

				// Point 1 over high alarm, point 2 is under the low alarm
				if (point1.Y < highAlarm && point2.Y > lowAlarm)
				{
					// Falling from above the high line to below the low line, the pieces run high
					// colour, plot colour, then low colour.
					crossingX = Interpolate(point1, point2, lowAlarm);
					float highCrossingX = Interpolate(point1, point2, highAlarm);

					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, crossingX, lowAlarm, highColor, lineWidth);
					GraphicsHelper.DrawLine(Canvas, crossingX, lowAlarm, highCrossingX, highAlarm, plotColor, lineWidth);
					GraphicsHelper.DrawLine(Canvas, highCrossingX, highAlarm, point2.X, point2.Y, lowColor, lineWidth);
					return;
				}

				// Point 1 is over the high alarm, point 2 is between the alarms
				if (point1.Y < highAlarm && point2.Y <= lowAlarm && point2.Y >= highAlarm)
				{
					crossingX = Interpolate(point1, point2, highAlarm);
					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, crossingX, highAlarm, highColor, lineWidth);
					GraphicsHelper.DrawLine(Canvas, crossingX, highAlarm, point2.X, point2.Y, plotColor, lineWidth);
					return;
				}

				// Both points are over the high alarm
				if (point1.Y < highAlarm && point2.Y < highAlarm)
				{
					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, point2.X, point2.Y, highColor, lineWidth);
					return;
				}
			}
			else
			{
				// Both Points Under lowAlarm
				if (point1.Y < lowAlarm && point2.Y < lowAlarm)
				{
					// On an inverted axis low values sit near the top, so every comparison is
					// reversed: a Y less than lowAlarm is under the low threshold.
					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, point2.X, point2.Y, lowColor, lineWidth);
					return;
				}

				// Point 1 under low Alarm, Point 2 is in the middle
				if (point1.Y < lowAlarm && point2.Y >= lowAlarm && point2.Y <= highAlarm)
				{
					crossingX = Interpolate(point1, point2, lowAlarm);
					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, crossingX, lowAlarm, lowColor, lineWidth);
					GraphicsHelper.DrawLine(Canvas, crossingX, lowAlarm, point2.X, point2.Y, plotColor, lineWidth);
					return;
				}

				// Point 1 under low alarm, point 2 over high alarm
				if (point1.Y < lowAlarm && point2.Y > highAlarm)
				{
					crossingX = Interpolate(point1, point2, lowAlarm);
					float highCrossingX = Interpolate(point1, point2, highAlarm);

					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, crossingX, lowAlarm, lowColor, lineWidth);
					GraphicsHelper.DrawLine(Canvas, crossingX, lowAlarm, highCrossingX, highAlarm, plotColor, lineWidth);
					GraphicsHelper.DrawLine(Canvas, highCrossingX, highAlarm, point2.X, point2.Y, highColor, lineWidth);
					return;
				}

				// Point 1 between alarms, Point 2 under low
				if (point1.Y >= lowAlarm && point1.Y <= highAlarm && point2.Y < lowAlarm)
				{
					crossingX = Interpolate(point1, point2, lowAlarm);
					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, crossingX, lowAlarm, plotColor, lineWidth);
					GraphicsHelper.DrawLine(Canvas, crossingX, lowAlarm, point2.X, point2.Y, lowColor, lineWidth);
					return;
				}

				// Both Points between alarms
				if (point1.Y >= lowAlarm && point2.Y >= lowAlarm && point1.Y <= highAlarm && point2.Y <= highAlarm)
				{
					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, point2.X, point2.Y, plotColor, lineWidth);
					return;
				}

				// Point 1 between alarms, point 2 over high alarm
				if (point1.Y >= lowAlarm && point1.Y <= highAlarm && point2.Y > highAlarm)
				{
					crossingX = Interpolate(point1, point2, highAlarm);
					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, crossingX, highAlarm, plotColor, lineWidth);
					GraphicsHelper.DrawLine(Canvas, crossingX, highAlarm, point2.X, point2.Y, highColor, lineWidth);
					return;
				}

				// Point 1 over high alarm, point 2 is under the low alarm
				if (point1.Y > highAlarm && point2.Y < lowAlarm)
				{
					crossingX = Interpolate(point1, point2, lowAlarm);
					float highCrossingX = Interpolate(point1, point2, highAlarm);

					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, crossingX, lowAlarm, highColor, lineWidth);
					GraphicsHelper.DrawLine(Canvas, crossingX, lowAlarm, highCrossingX, highAlarm, plotColor, lineWidth);
					GraphicsHelper.DrawLine(Canvas, highCrossingX, highAlarm, point2.X, point2.Y, lowColor, lineWidth);
					return;
				}

				// Point 1 is over the high alarm, point 2 is between the alarms
				if (point1.Y > highAlarm && point2.Y >= lowAlarm && point2.Y <= highAlarm)
				{
					crossingX = Interpolate(point1, point2, highAlarm);
					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, crossingX, highAlarm, highColor, lineWidth);
					GraphicsHelper.DrawLine(Canvas, crossingX, highAlarm, point2.X, point2.Y, plotColor, lineWidth);
					return;
				}

				// Both points are over the high alarm
				if (point1.Y > highAlarm && point2.Y > highAlarm)
				{
					GraphicsHelper.DrawLine(Canvas, point1.X, point1.Y, point2.X, point2.Y, highColor, lineWidth);
					return;
				}
			}
		}

		// Interpolate
		protected float Interpolate(PointF point1, PointF point2, float y)
		{
			// Linear interpolation of X at the given Y along the segment: from (0,100) to (10,0),
			// Y 50 gives X 5. Callers pass only segments that cross y, so the two Y values differ.
			float x = point1.X +
				(y-point1.Y)*(point2.X-point1.X)/(point2.Y-point1.Y);
			return x;
		}
		
		// DrawMarker
		protected void DrawMarker(Canvas Canvas, RectF plotRectangle, ref float position, 
			int marker, Color color)
		{
			// A position of -1 places marker n at n thirds of the plot width. On a plot that
			// starts at 10 px and is 300 px wide, marker 1 goes to 110 and marker 2 to 210. The
			// position is written back through ref, and the hit rectangle is rebuilt.
			if(position == -1)
			{
				position = plotRectangle.Left + (marker*plotRectangle.Width())/3;
				m_Markers[marker-1].Rect = new RectF(
					position-25,
					m_plotRectangle.Bottom-25,
					position+25,
					m_DrawingRectangle.Bottom+25);
			}
			GraphicsHelper.DrawLine(Canvas, position, plotRectangle.Top, position, 
                            plotRectangle.Bottom, color, 1f);
			// The handle is a small circle under the line. radius/2 is integer division, so the
			// circle is offset by 3 px.
			int radius = 7;
			GraphicsHelper.DrawEllipse(Canvas, position-radius/2, plotRectangle.Bottom, 
				radius, radius,
				color, 1f);
		}
		
		// CalculateCursorValues
		protected virtual void CalculateCursorValues(float pos)
		{
			// Without data, the previous cursor values are kept.
			if(m_xVals == null || m_yValues == null)
			{
				return;
			}
			try
			{
				
				// A new array each call, with one X slot plus one slot per drawn series, so an
				// array handed out earlier does not change.
				m_CursorValues = new object[m_plotCount+1];

                double unitsPerPixel = 1;
				if(m_xAxis.AxisType == AxisType.Inverted)
				{
                    unitsPerPixel = (m_xAxis.MaxValue - m_xAxis.MinValue) / m_plotRectangle.Width();
                    m_CursorValues[0] = m_xAxis.MinValue + (m_plotRectangle.Right - pos) * unitsPerPixel; } if(m_xAxis.AxisType == AxisType.Normal)
				{
                    unitsPerPixel = (m_xAxis.MaxValue - m_xAxis.MinValue) / m_plotRectangle.Width();
                    // On a normal axis, 0..100 on a plot 200 px wide starting at 10 with a touch
                    // at 110 gives 50. The inverted branch above measures from the right edge
                    // instead.
                    m_CursorValues[0] = m_xAxis.MinValue + (pos - m_plotRectangle.Left) * unitsPerPixel;
				}

				if(m_xAxis.AxisType == AxisType.Log)
				{
					// On a log axis, the fraction of the width becomes a fraction of the decades:
					// halfway across 1..1000 gives 10^1.5, about 31.6.
					double number = (double)(pos - m_plotRectangle.Left) / m_plotRectangle.Width();
					number *= Math.Log10(m_xAxis.MaxValue) - Math.Log10(m_xAxis.MinValue);

					number = Math.Pow(10, number) * m_xAxis.MinValue;
					
					m_CursorValues[0] = number;
				}

				// GetYValues then snaps the X value to the nearest stored sample and fills in the
				// Y values.
				GetYValues(ref m_CursorValues);

				if(m_xAxis.LabelFormat == LabelFormat.DateTime) 
				{
					try
					{
						// DateTime axes report the X value as a date rebuilt from ticks. If the
						// conversion fails, the number is left in place.
						m_CursorValues[0] = new DateTime((long)(double)m_CursorValues[0]);
					}
					catch{}
				}
			}
			catch{}
		}

		protected void GetYValues(ref object[] values)
		{
			// values[0] must hold a double, because the search uses it as the target X.
			double time = (double)values[0];

			int nearestIndex = -1;
			double distance = double.MaxValue;
			double minDistance = double.MaxValue;

			// Multi X axis and 1 Y axis
			if(m_xVals.GetLength(0) == m_plotCount)
			{
				// With one X row per series, each series is searched on its own row for the column
				// whose X is nearest. Ties go to the lower column.
				for(int series=0;series<m_plotCount;series++)
				{
					nearestIndex = -1;
					distance = double.MaxValue;
					minDistance = double.MaxValue;

					// The scan covers every column of the array, not only the filled part of the
					// ring.
					for(int i=0;i<m_xVals.GetLength(1);i++)
					{
						distance = Math.Abs(time - m_xVals[series, i]);
						if(distance < minDistance)
						{
							nearestIndex = i;
							minDistance = distance;
						}
					}
					
					if(nearestIndex != -1)
					{
						// values[0] takes the row-0 X at each series' nearest column, so after the
						// loop it reflects the last series.
						values[0] = m_xVals[0, nearestIndex];
						try
						{
                            // If the Y array has no row for this series, the write is skipped.
                            values[series + 1] = m_yValues[series, nearestIndex];
						}
						catch{}
					}
				}
			}
			else
			{
				// With a shared X row, one nearest column serves every series.
				for(int i=0;i<m_xVals.GetLength(1);i++)
				{
					distance = Math.Abs(time - m_xVals[0, i]);
					if(distance < minDistance)
					{
						nearestIndex = i;
						minDistance = distance;
					}
				}
				
				if(nearestIndex != -1)
				{
					values[0] = m_xVals[0, nearestIndex];
					// Get Y Values for Each Selected Series
					for(int index=0;index<m_yValues.GetLength(0);index++)
					{
						try
						{
							// Every Y row is read. A row beyond the length of the value array is
							// skipped by the catch.
							values[index+1] = m_yValues[index, nearestIndex];
						}
						catch{}
					}
				}
			}
		}
		
		#endregion Protected Methods

		#region Private Members
		// Constants
		internal const int MaxPlots = 2;

		#endregion Private Members
    }
}
