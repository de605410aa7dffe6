/*
 * Shows a number as a row of seven-segment LED cells on an Android SurfaceView. Each layout pass
 * builds an off-screen bitmap and canvas sized to the padded view and lays out the caption, units
 * and cells inside it. Draw paints that bitmap through OnDraw and then copies it to the surface,
 * and it does nothing until SurfaceCreated has run. The Value setter formats the number into one
 * character per cell, hands the characters to the segments and redraws only the segments. Other
 * setters change the shared colour, border or caption state, re-run SizeSegments when text height
 * can change, and redraw in full.
 */
using System;
using System.Timers;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;


namespace Dratalin.HMI
{
    public class LedDisplay : SurfaceView,  ISurfaceHolderCallback
    {
        /// <summary>
        /// One LedSegment per digit cell, (int)m_Resolution of them, ordered left to right.
        /// </summary>
        internal LedSegment[] m_Segments;
        protected double m_Value;
        protected bool m_init;
        private Typeface m_Typeface;
        private float m_FontSize;
       	protected Gradient m_BackgroundGradient;
		private bool m_bLayoutSuspended;
		/// <summary>
		/// Guards Draw against re-entry while a draw is still in progress.
		/// </summary>
		private bool m_Drawing = false;
		/// <summary>
		/// Starts true, so every Draw is a no-op until SurfaceCreated clears it.
		/// </summary>
		private bool m_SurfaceDestroyed = true;
		
		private ISurfaceHolder m_Surface_Holder;
		System.Timers.Timer timer = new System.Timers.Timer();
		
        /* Constants */
        private static readonly double[] TenToThePowerOf = { 1, 10, 100, 1000, 10000,100000,1000000,10000000 };
		
		/// <summary>
		/// drawLock covers painting into the off-screen bitmap and syncLock covers copying it to
		/// the surface canvas.
		/// </summary>
		private readonly object drawLock = new object();
		private readonly object syncLock = new object();

        /// <summary>
        /// Off-screen buffer rebuilt in OnLayout; OnDraw paints into m_Canvas, and Draw copies
        /// m_Bitmap to the surface.
        /// </summary>
        private Bitmap m_Bitmap;
        private Canvas m_Canvas;
		
		protected Color m_OnColor = Color.LimeGreen;
		protected Color m_OffColor = Color.Rgb(0, 64, 64);
		protected Resolution m_Resolution = Dratalin.HMI.Resolution.ThreeAndHalf;
		protected int m_Precision = 7;
		protected string m_ValueString = " 0.00000";
		/// <summary>
		/// True asks OnDraw for a full pass (background, border, captions, segments); the Value and
		/// colour setters clear it for a segments-only draw.
		/// </summary>
		protected bool m_repaint=true;
		private Color m_BackColor = Color.White;
		private Border m_Border = new Border();
		
		
		/// <summary>
		/// The caption sits above the cells and the units below by default, and both start hidden
		/// with empty text.
		/// </summary>
		protected Caption m_caption = new Caption(false, CaptionPlacement.Top, "", Typeface.Default, 14, Color.LimeGreen);
		protected Caption m_units = new Caption(false, CaptionPlacement.Bottom, "", Typeface.Default, 14, Color.LimeGreen);
		protected Color m_BackgroundGradientColor = Color.White;

        /// <summary>
        /// Drawing area in bitmap coordinates, starting at 0,0, so padding is left out of it.
        /// </summary>
        private RectF m_DrawingRectF = new RectF();
		
		
		
		/// <summary>
		/// BackColor differs from its White default here, so its setter runs and creates segments;
		/// its Draw is a no-op because the surface does not exist yet.
		/// </summary>
		public LedDisplay(Context context, IAttributeSet attrs) : base(context, attrs)
		{

			m_Surface_Holder = this.Holder;
			m_Surface_Holder.AddCallback(this);
			BackColor = Color.Black;
			
			// Rebuilds the cells with the final colours.
			CreateSegments();
			
		}

		
		/// <summary>
		/// Clearing the flag first lets the Draw that follows reach the surface.
		/// </summary>
		public void SurfaceCreated(ISurfaceHolder holder) 
		{
        	m_SurfaceDestroyed = false;

			Draw();
			// A one-second timer that fires a single notice, since the tick stops it.
			timer.Interval = 1000;  
			timer.Elapsed += new ElapsedEventHandler(timer_Tick);
			timer.Start();
			
		}
		
		private void timer_Tick(object sender, EventArgs e)
		{
			timer.Stop();
			Activity activity = (Activity) this.Context;
			// Elapsed runs on a thread-pool thread, so the message is posted back to the UI
			// thread.
			activity.RunOnUiThread(() =>
			{
				Message.Show(this.Context,"Thank you for trying the Dratalin Software, LLC Instrumentation controls");
			});
		}
		
		/// <summary>
		/// Paints the whole image into the off-screen bitmap under drawLock, then locks the surface
		/// canvas, copies the bitmap in at the padding offset and posts it. The finally block posts
		/// any locked canvas and clears m_Drawing even when painting throws, so later draws are not
		/// blocked.
		/// </summary>
		private void Draw()
		{
			  Canvas canvas = null;

			if (m_Drawing || m_SurfaceDestroyed)
				return;

			try
			{
			   
			   m_Drawing = true;
			    lock (drawLock){
					OnDraw(m_Canvas);
				}
		    
		        canvas = m_Surface_Holder.LockCanvas();
				lock(syncLock){
			 	// LockCanvas may return null when the surface cannot be drawn on, so the copy is
			 	// skipped.
			 	if (canvas != null)
		        {
					canvas.DrawBitmap(m_Bitmap, PaddingLeft, PaddingTop, null);
		        }
				}
			}
			finally
			{
				if (canvas != null)
		        {
		            m_Surface_Holder.UnlockCanvasAndPost(canvas);
				}
	            m_Drawing = false;
			}
			
		}

		/// <summary>
		/// Later Draw calls return at once until the surface is created again.
		/// </summary>
		public void SurfaceDestroyed(ISurfaceHolder holder) 
		{
			m_SurfaceDestroyed = true;
		}
		
		/// <summary>
		/// Sizing is handled in OnLayout, so nothing is done here.
		/// </summary>
		public void SurfaceChanged(ISurfaceHolder holder, Format format, int w, int h) 
		{
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec){
			
			
			// Each measure spec is passed as both the wanted size and the constraint, so the
			// result follows what the parent offers.
			int width = ResolveSize(widthMeasureSpec, widthMeasureSpec);
			int height = ResolveSize(heightMeasureSpec, heightMeasureSpec);
			SetMeasuredDimension(width, height);
					
		}
		

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);

			// Example: a view 200 wide with 10 of padding on each side gives a drawing rect 180
			// wide.
			m_DrawingRectF = new RectF(0, 0, Right - PaddingRight - Left - PaddingLeft,
				Bottom - PaddingBottom - Top - PaddingTop);
			
			// A new bitmap is created on every layout pass, sized to the view minus padding, and the
			// old one's pixels are freed. CreateBitmap throws for a zero or negative size, so such
			// an area, as in an unbounded container, gets a 1x1 bitmap.
			if (m_Bitmap != null)
				m_Bitmap.Recycle();
			m_Bitmap = Bitmap.CreateBitmap(Math.Max(1, (int) m_DrawingRectF.Width()), Math.Max(1, (int) m_DrawingRectF.Height()), Bitmap.Config.Argb8888);
			m_Canvas = new Canvas();
			m_Canvas.SetBitmap(m_Bitmap);

			
			// Cells and caption rectangles must match the new area before anything is drawn into
			// the new bitmap.
			SizeSegments(m_DrawingRectF);
			
			// The new bitmap is blank, so the next draw must paint the background as well.
			m_repaint = true;
			
			Draw();
			
        }

        /// <summary>
        /// A full pass (or the very first one) paints the gradient background, then the border,
        /// caption and units; every pass then draws the segments. Any exception fills the area with
        /// BackColor instead of leaving a partial image.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            if (m_bLayoutSuspended) return;

			try
			{
				if (m_repaint || !m_init) 
				{
					m_init = true;
					
					GraphicsHelper.GradientFillRectangle(canvas, m_DrawingRectF, BackColor, 
					                                    m_BackgroundGradientColor, m_BackgroundGradient);

					// The first draw enters this block through !m_init, even with m_repaint false;
					// the border still waits for a pass with m_repaint true.
					if (m_Border.Style != BorderStyle.None && m_repaint) {
						m_Border.Draw(canvas, m_DrawingRectF);					
					}

					if (m_caption.Visible) {
						m_caption.Draw(canvas, m_caption.Rectangle);
					}

					if (m_units.Visible) {
						m_units.Draw(canvas, m_units.Rectangle);
					}
					
				}
				

				DrawSegments(canvas);

			}
			catch 
			{
				GraphicsHelper.FillRectangle(canvas, m_DrawingRectF, BackColor);
			}

			// Restores the default, so a caller that wants a segments-only draw must clear the
			// flag before each Draw.
			m_repaint = true;
			
        }
		
	#region " Properties "

        public double Value
        {
            get { return m_Value; }
            set
            {
                m_Value = value;
                // Example: with ThreeAndHalf (4 cells), any |value| of 1000 or more shows OL.
                if (Math.Abs(m_Value) >= TenToThePowerOf[(int)m_Resolution - 1])
                {
                    m_ValueString = " OL      ";
                }   
                else
                {
                    // With the default precision of 7 this gives "{0:f7}".
                    string format = "{0:f" + m_Precision.ToString() + "}";
                    if (m_Value >= 0)
                    {
                        // A leading space takes the cell that a minus sign takes for negatives.
                        m_ValueString = string.Format(" " + format, m_Value);

						
						// The decimal separator shares a cell with the digit before it, so it is
						// not counted. Example: 4 cells, precision 2, value 12.5 gives " 12.50", 5
						// cells, more than 4, so the space is dropped to give "12.50".
						int cellCount = m_ValueString.Length;
						if (m_ValueString.IndexOf(
			                         System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)!=-1){
							
							cellCount--;
						}
						
                        if (cellCount > (int)m_Resolution)
                        {
	                       // Only the one leading space is removed here.
	                       m_ValueString = m_ValueString.Remove(0, 1);
						}
                    }
                    else
                    {
                        // Negative numbers keep the minus sign in its own cell.
                        m_ValueString = string.Format(format, m_Value);
                    }
                }

                

                // This rewrites each segment's character and decimal point before the
                // segments-only draw below.
                SetSegmentValues(m_ValueString);
				
				// A value change redraws only the segments, not the background or captions; a draw
				// skipped here leaves the next one full.
				m_repaint = false;
				
				Draw();
				m_repaint = true;
            }
        }

        /// <summary>
        /// A new resolution rebuilds and resizes the cell array, then assigns Value to itself to
        /// reformat the number for the new cell count and overflow limit, and ends with a full
        /// redraw.
        /// </summary>
        public Resolution Resolution
        {
            get { return m_Resolution; }
            set
            {
                if (m_Resolution != value)
                {
                    m_Resolution = value;
                    CreateSegments();
                    SizeSegments(m_DrawingRectF);
                    Value = m_Value;
                    m_repaint = true;
					
					Draw();
                }
            }
        }
		
		/// <summary>
		/// Only stored here; the digit count changes the next time Value is set.
		/// </summary>
		public int Precision
        {
            get { return m_Precision; }
            set
            {
                m_Precision = value;            
               
				Draw();
            }
        }
		/// <summary>
		/// Each segment paints its own background, so the colour is copied into every cell; without
		/// segments they are created from the updated fields.
		/// </summary>
		public Color BackColor
        {
            get { return m_BackColor; }
            set
            {
                if (value != m_BackColor)
                {
                    m_BackColor = value;
                    if (m_Segments != null)
                    {
                        for (int i = 0; i < m_Segments.Length; i++)
                        {
                            m_Segments[i].BackColor = m_BackColor;
                        }
                    }
                    else CreateSegments();

                    m_repaint = true;
					
					Draw();
                }
            }
        }
		
		/// <summary>
		/// Passed into each cell, just as BackColor is.
		/// </summary>
		public Color BackgroundGradientColor
        {
            get { return m_BackgroundGradientColor; }
            set
            {
                if (value != m_BackgroundGradientColor)
                {
                    m_BackgroundGradientColor = value;
                    if (m_Segments != null)
                    {
                        for (int i = 0; i < m_Segments.Length; i++)
                        {
                            m_Segments[i].BackgroundGradientColor = m_BackgroundGradientColor;
                        }
                    }
                    else CreateSegments();

                    m_repaint = true;
                  	Draw();
                }
            }
        }
		
		
		/// <summary>
		/// Passed into each cell, just as BackColor is, so the cell backgrounds follow the view's
		/// gradient direction.
		/// </summary>
		public Gradient BackgroundGradient
        {
            get { return m_BackgroundGradient; }
            set
            {
                if (value != m_BackgroundGradient)
                {
                    m_BackgroundGradient = value;
                    if (m_Segments != null)
                    {
                        for (int i = 0; i < m_Segments.Length; i++)
                        {
                            m_Segments[i].BackgroundGradient= m_BackgroundGradient;
                        }
                    }
                    else CreateSegments();

                    m_repaint = true;
					
					Draw();
                }
            }
        }


        public Color OnColor
        {
            get { return m_OnColor; }
            set
            {
                if (value != m_OnColor)
                {
                    m_OnColor = value;
                    if (m_Segments != null)
                    {
                        for (int i = 0; i < m_Segments.Length; i++)
                        {
                            m_Segments[i].OnColor = m_OnColor;
                        }
                    }
                    else CreateSegments();

                    // A colour change for segments needs only the segment pass, not a full
                    // background repaint; a draw skipped here leaves the next one full.
                    m_repaint = false;
					
					Draw();
					m_repaint = true;
                }
            }
        }

        /// <summary>
        /// Unlit segments only, so a segments-only draw follows, as with OnColor.
        /// </summary>
        public Color OffColor
        {
            get { return m_OffColor; }
            set
            {
                if (value != m_OffColor)
                {
                    m_OffColor = value;
                    if (m_Segments != null)
                    {
                        for (int i = 0; i < m_Segments.Length; i++)
                        {
                            m_Segments[i].OffColor = m_OffColor;
                        }
                    }
                    else CreateSegments();
					m_repaint = false;
					Draw();
					m_repaint = true;
                }
            }
        }

        /// <summary>
        /// The border style also sets whether SizeSegments shrinks the cell area for the border,
        /// but this setter does not call SizeSegments.
        /// </summary>
        public BorderStyle BorderStyle
        {
            get { return m_Border.Style; }
            set
            {
                m_Border.Style = value;
                
				m_repaint = true;
				
				Draw();
            }
        }

        public Color BorderColor
        {
            get { return m_Border.Color; }
            set
            {
                m_Border.Color = value;
                
				m_repaint = true;
				
				Draw();
            }
        }

        public Color BorderShadowColor
        {
            get { return m_Border.ShadowColor; }
            set
            {
                m_Border.ShadowColor = value;
				
                m_repaint = true;
				
				Draw();
            }
        }

        /// <summary>
        /// The size also sets the border inset in SizeSegments, which this setter does not call.
        /// </summary>
        public short BorderSize
        {
            get { return m_Border.Size; }
            set
            {
                m_Border.Size = value;
				
                m_repaint = true;
                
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
                
				m_repaint = true;
				Draw();
            }
        }

        /// <summary>
        /// The typeface changes the caption's text height, so the caption and cell rectangles are
        /// rebuilt before the redraw.
        /// </summary>
        public Typeface CaptionTypeface
        {
            get { return m_caption.Typeface; }
            set
            {
                m_caption.Typeface = value;
                SizeSegments(m_DrawingRectF);
                m_repaint = true;
          
				Draw();
            }
        }

        public float CaptionFontSize
        {
            get { return m_caption.FontSize; }
            set
            {
                m_caption.FontSize = value;
                SizeSegments(m_DrawingRectF);
                m_repaint = true;
                Draw();
            }
        }

        public CaptionPlacement CaptionPlacement
        {
            get { return m_caption.Placement; }
            set
            {
                m_caption.Placement = value;
                SizeSegments(m_DrawingRectF);
                m_repaint = true;
              
				Draw();
            }
        }

        public string CaptionText
        {
            get { return m_caption.Text; }
            set
            {
                m_caption.Text = value;
                SizeSegments(m_DrawingRectF);
				m_repaint = true;
				
				Draw();
            }
        }

        /// <summary>
        /// Showing or hiding the caption moves the cells into or out of its strip.
        /// </summary>
        public bool CaptionVisible
        {
            get { return m_caption.Visible; }
            set
            {
                m_caption.Visible = value;
                SizeSegments(m_DrawingRectF);
                m_repaint = true;
                Draw();
            }
        }
        
        
        /// <summary>
        /// Colour alone keeps the layout, so no SizeSegments call is needed.
        /// </summary>
        public Color UnitsColor
        {
            get { return m_units.Color; }
            set
            {
                m_units.Color = value;
				
                m_repaint = true;
                
				Draw();
            }
        }

        public Typeface UnitsFont
        {
            get { return m_units.Typeface; }
            set
            {
                m_units.Typeface = value;
                SizeSegments(m_DrawingRectF);
                m_repaint = true;
                
				Draw();
            }
        }

        public float UnitsFontSize
        {
            get { return m_units.FontSize; }
            set
            {
                m_units.FontSize = value;
                SizeSegments(m_DrawingRectF);
                m_repaint = true;
                
				Draw();
            }
        }

        public CaptionPlacement UnitsPlacement
        {
            get { return m_units.Placement; }
            set
            {
                m_units.Placement = value;
                SizeSegments(m_DrawingRectF);
                m_repaint = true;
                
				Draw();
            }
        }

        public string UnitsText
        {
            get { return m_units.Text; }
            set
            {
                m_units.Text = value;
                SizeSegments(m_DrawingRectF);
				m_repaint = true;
				
				Draw();
            }
        }

        public bool UnitsVisible
        {
            get { return m_units.Visible; }
            set
            {
                m_units.Visible = value;
                SizeSegments(m_DrawingRectF);
                m_repaint = true;
                
				Draw();
            }
        }
	
		
	#endregion " Properties "
	
	#region " Methods "

        /// <summary>
        /// While suspended, OnDraw returns at once, so Draw only copies the bitmap as it already
        /// is.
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
        /// Builds a full-width strip whose height is the measured text height plus 4, placed 1 unit
        /// inside the top or bottom edge of clientRectF. Example: client top 10, bottom 110, text
        /// height 16 gives height 20; Top spans 11 to 31, Bottom spans 89 to 109.
        /// </summary>
        protected RectF CalculateCaptionRectF(Canvas Canvas, RectF clientRectF, Caption caption)
        {
            Rect textRect = GraphicsHelper.GetStringRect(Canvas, caption.Text, caption.Typeface, 
			                                         caption.FontSize, caption.Color);
			
			int height = textRect.Height() + 4;
			
            RectF captionRectF = new RectF(clientRectF.Left, clientRectF.Top, 
			                        clientRectF.Left + clientRectF.Width(), 
			                        clientRectF.Top + height);
            
			if (caption.Placement == CaptionPlacement.Top)
            {
                captionRectF.Offset(0, 1);
            }
            else
            {
                captionRectF.OffsetTo(captionRectF.Left, clientRectF.Bottom - height);
                captionRectF.Offset(0, -1);
            }
			
			return captionRectF;
        }


        /// <summary>
        /// Replaces the whole array with (int)m_Resolution new cells, each showing "8" with no
        /// decimal point in the current colours.
        /// </summary>
        protected void CreateSegments()
        {
            m_Segments = new LedSegment[(int)m_Resolution];
            for (int i = 0; i < (int)m_Resolution; i++)
            {
                m_Segments[i] = new LedSegment("8", false, m_OnColor, 
				                               m_OffColor, BackColor, m_BackgroundGradientColor, m_BackgroundGradient);
            }
        }

        /// <summary>
        /// Shrinks the area by the border allowance and a further 4-unit margin, takes the caption
        /// strip and then the units strip from what is left, and splits the rest into equal cells.
        /// </summary>
        protected void SizeSegments(RectF rc)
        {
            if (m_Border.Style != BorderStyle.None)
            {
                rc = GraphicsHelper.InflateRect(rc, -2 * m_Border.Size, -2 * m_Border.Size);
            }

            rc = GraphicsHelper.InflateRect(rc, -4, -4);
		
			
			if (m_units.Visible || m_caption.Visible) {
				Canvas measuringCanvas = new Canvas();
				
				if (m_caption.Visible) {
					m_caption.Rectangle = CalculateCaptionRectF(measuringCanvas, rc, m_caption);
					// Whichever edge the caption takes, the area loses its height, and for Top it
					// moves down by the same amount so the cells start below the caption.
					rc.Bottom -= m_caption.Rectangle.Height();
					
					if (m_caption.Placement == CaptionPlacement.Top)
					{
						rc.Offset(0, m_caption.Rectangle.Height());
					}
				}
						
				if (m_units.Visible) {
					// Units are measured against the area already reduced by the caption, so the
					// two strips do not overlap.
					m_units.Rectangle = CalculateCaptionRectF(measuringCanvas, rc, m_units);
					rc.Bottom -= m_units.Rectangle.Height();
					
					if (m_units.Placement == CaptionPlacement.Top)
					{
						rc.Offset(0, m_units.Rectangle.Height());
					}
				}
            }
			
            // Integer cell width; the remainder is split on both sides to centre the row. Example:
            // width 103 with 4 cells gives cellWidth 25 and offset (103 - 100) / 2 = 1.
            int cellWidth = (int)(rc.Width() / (int)m_Resolution);
            int cellOffset = ((int)rc.Width() - cellWidth * (int)m_Resolution) / 2;
            
			Rect cellRect = new Rect((int)rc.Left + cellOffset, (int)rc.Top, 
			                     (int)rc.Left + cellOffset + cellWidth, (int)rc.Bottom);

            if (m_Segments == null)
            {
                CreateSegments();
            }

            // Cells are placed left to right, each shifted by one cell width from the last.
            for (int i = 0; i < m_Segments.Length; i++)
            {
                m_Segments[i].Resize(cellRect);
                cellRect.Offset(cellWidth, 0);
            }

            
        }

        /// <summary>
        /// The m_repaint value goes to each segment, so a segments-only pass keeps m_repaint false
        /// down to each cell.
        /// </summary>
        protected void DrawSegments(Canvas Canvas)
        {
            if (m_Segments == null)
            {
                CreateSegments();
                SizeSegments(m_DrawingRectF);
            }
            for (int i = 0; i < m_Segments.Length; i++)
            {
                m_Segments[i].Draw(Canvas, m_repaint);
            }
        }

        protected void SetSegmentValues(string values)
        {
            // This implementation assumes that ValueString will not contain
            // more characters than there are segments

            
            if (m_Segments == null)
            {
                CreateSegments();
            }

            // The separator rides on the cell before it, so it is not counted as a cell.
            int length = values.Length;
            if (values.IndexOf(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator) != -1)
            {
                length--;
            }
            
            int index = 0;
            char decimalSeparator;
            int blanks = 0;
            // A shorter string is padded with blank cells on the left, so the number lines up
            // against the right edge.
            if (length < m_Segments.Length)
            {
                blanks = (m_Segments.Length - length);
                for (int i = 0; i < (blanks); i++)
                {
                    m_Segments[i].Value = " ";
                }
            }
            
            // Each cell takes one character; when the next character is the separator, the cell's
            // decimal point is lit and the separator is skipped. Example: "-1.5" on 4 cells gives
            // one blank, then "-", "1" with its point lit, and "5".
            for (int i = blanks; i < m_Segments.Length; i++)
            {
                m_Segments[i].Value = values[index].ToString();
                // Only the first character of the culture's separator is compared.
                decimalSeparator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0];
                if ((index + 1) < values.Length)
                {
                    if (values[index + 1] == decimalSeparator)
                    {
                        m_Segments[i].DecimalPoint = true;
                        index++;
                    }
                    else
                    {
                        m_Segments[i].DecimalPoint = false;
                    }
                }
                else
                {
                    m_Segments[i].DecimalPoint = false;
                }
                index++;
            }
			
        }
		
		#endregion " Methods "
        

    }
}
