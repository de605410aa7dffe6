/*
 * Draws a vertical tank gauge on an Android SurfaceView: a scale on the left, a cylinder-like bar
 * filled up to the current value, an optional caption and a text readout of the value. Every
 * drawing request goes through Draw, which renders into an offscreen bitmap via OnDraw and then
 * copies that bitmap onto the surface, but only between SurfaceCreated and SurfaceDestroyed.
 * OnLayout sizes the bitmap and forces a full repaint. Property setters redraw everything, while
 * the Value setter asks for a value-only pass that reuses the bar area cached by the last full
 * pass. The m_repaint flag, shared by Value, OnDraw and DrawVerticalBar, chooses between these two
 * passes.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Graphics;
using Android.App;
using System.Timers;

namespace Dratalin.HMI
{
	public class Tank : SurfaceView, ISurfaceHolderCallback
	{
		/// <summary>
		/// Last accepted value, clamped to the scale; the Value getter returns it.
		/// </summary>
		double m_value = 0;
		/// <summary>
		/// Copy of m_value that the drawing code reads; the constructor and the Value setter keep
		/// the two equal.
		/// </summary>
		double m_internalValue = 0;
		Caption m_caption = null;
		ReadOnlyDisplay m_displayValue = null;
		private LinearScale m_scale = null;
		
		private System.Timers.Timer timer = new System.Timers.Timer();

		private RectF m_drawRectF = new RectF();
		private RectF m_scaleRectF = new RectF();
		private RectF m_barRectF = new RectF();
		private PointF m_barPosition = new PointF();
		/// <summary>
		/// Width of the tank body in pixels; zero or less lets the bar take all the width right of
		/// the scale (see DrawVerticalBar).
		/// </summary>
		private int m_barWidth = 0;
		private Color m_barColor = Color.Blue;
		private Color m_barBackColor = Color.Silver;

		private Border m_Border = new Border();
		private Typeface m_Typeface;
		private float m_FontSize = 0;
		private Color m_ForeColor = Color.Black;
		private Color m_BackColor = Color.White;
		private Gradient m_BackgroundGradient = Gradient.None;
		private Color m_BackgroundGradientColor = Color.White;

		/// <summary>
		/// Whole content area, at the origin and sized to the view minus padding; set in OnLayout
		/// and matching the offscreen bitmap.
		/// </summary>
		private RectF m_DrawingRectF = new RectF();
		private bool m_bLayoutSuspended = false;
		/// <summary>
		/// True asks OnDraw for a full repaint, false for a redraw of only the bar and the value
		/// readout. OnDraw sets it back to true after each pass.
		/// </summary>
		bool m_repaint = true;

		/// <summary>
		/// Set while Draw runs, so a Draw call made during one returns without drawing.
		/// </summary>
		bool m_Drawing = false;
		/// <summary>
		/// drawLock guards rendering into the offscreen bitmap; syncLock guards copying it onto the
		/// surface canvas.
		/// </summary>
		object drawLock = new object();
		object syncLock = new object();

		ISurfaceHolder m_Surface_Holder = null;
		/// <summary>
		/// Starts true, so Draw does nothing until SurfaceCreated.
		/// </summary>
		bool m_SurfaceDestroyed = true;
		/// <summary>
		/// Offscreen buffer that OnDraw paints into and Draw copies to the surface; replaced on
		/// each layout.
		/// </summary>
		Bitmap m_Bitmap = null;
		Canvas m_Canvas = null;

		/// <summary>
		/// Amount subtracted from each RGB channel to derive the darker shade colors in
		/// DrawVerticalBar.
		/// </summary>
		int m_shade = 42;

		public Tank(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			// Registers the view as its own surface holder callback, so surface lifetime events
			// arrive at the methods below.
			m_Surface_Holder = Holder;
			m_Surface_Holder.AddCallback(this);
			
			m_caption = new Caption();
			m_displayValue = new ReadOnlyDisplay();
			m_displayValue.Visible = true;
			// The scale always sits left of the bar; DrawVerticalBar sets Left placement again on
			// every pass.
			m_scale = new AlarmedLinearScale(AxisPlacement.Left);
			// Overrides the field initializer, so the default fill is aqua.
			m_barColor = Color.Aqua;

			// Starts the value at the scale minimum, an empty tank.
			m_value = m_internalValue = (double)m_scale.MinValue;
		}

 //////////////////////////////////////////////
		// Events
	
		public void SurfaceCreated(ISurfaceHolder holder)
		{
			m_SurfaceDestroyed = false;
			Draw();	

			// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why timer_Tick
			// hands the message to the UI thread.
			this.timer.Interval = 1000;
			this.timer.Elapsed += new ElapsedEventHandler(timer_Tick); 
			this.timer.Start();
		}

		private void timer_Tick(Object sender, EventArgs e)
		{
			// Stopping first makes the message show once per start of the timer.
			timer.Stop();
			// The cast requires the view to be hosted with an Activity as its context.
			Activity activity = (Activity)base.Context;
			activity.RunOnUiThread(() => {
				Message.Show(Context,"Thank you for trying the Dratalin Software, LLC Instrumentation controls");
			});
		}

		void Draw()
		{
			Canvas c = null;
			// A request made while a draw is under way, or while there is no surface, is dropped,
			// not queued.
			if (!m_Drawing && !m_SurfaceDestroyed)
			{
				try
				{
					m_Drawing = true;
					
					lock (drawLock)
					{
						// Renders into the offscreen canvas rather than the surface, so the
						// surface receives a finished frame in one copy.
						this.OnDraw(m_Canvas);
					}

					// Get canvas from SurfaceHolder and copy bitmap to it
					c = m_Surface_Holder.LockCanvas();
					
					lock (syncLock)
					{
						if (c != null)
						{
							// The bitmap is placed at the padding offset, since m_DrawingRectF
							// starts at the origin.
							c.DrawBitmap(m_Bitmap, PaddingLeft, PaddingTop, null);
						}
					}
				}
				finally
				{
					// The finally block posts the surface canvas and clears m_Drawing even when
					// rendering throws, so later Draw calls are not blocked.
					if (c != null)
					{
						m_Surface_Holder.UnlockCanvasAndPost(c);
					}

					m_Drawing = false;
				}
			}
			
		}

		public void SurfaceDestroyed(ISurfaceHolder holder)
		{
			m_SurfaceDestroyed = true;
		}
		
		/// <summary>
		/// Nothing happens here; the offscreen bitmap is rebuilt only in OnLayout.
		/// </summary>
		public void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int w, int h)
		{
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			int width = ResolveSize(widthMeasureSpec, widthMeasureSpec);
			int height = ResolveSize(heightMeasureSpec, heightMeasureSpec);
			this.SetMeasuredDimension(width, height);			
		}

		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			base.OnLayout(changed, left, top, right, bottom);
			
			// Example: Left 0, Right 200 and 10 pixels of padding on each side give a width of
			// 180.
			m_DrawingRectF = new RectF(0,0,Right-PaddingRight-Left-PaddingLeft, Bottom-PaddingBottom-Top-PaddingTop);
			
			// Width, height, bitmap configuration (4 bytes per pixel); the old bitmap is freed, and a
			// zero-size area gets 1x1, as CreateBitmap fails for it.
			if (m_Bitmap != null)
				m_Bitmap.Recycle();
			m_Bitmap = Bitmap.CreateBitmap(Math.Max(1, (int)m_DrawingRectF.Width()), Math.Max(1, (int)m_DrawingRectF.Height()), Bitmap.Config.Argb8888);
			
			// Associate bitmap with canvas
			m_Canvas = new Canvas();
			m_Canvas.SetBitmap(m_Bitmap);
			// The new bitmap is blank, so its first draw is a full repaint, even when a Value set
			// before the surface existed left a value-only repaint pending.
			m_repaint = true;

			Draw();		

		}

		protected override void OnDraw(Canvas canvas)
		{
			// With layout suspended nothing is painted and m_repaint is left as it is; Draw still
			// copies the unchanged bitmap.
			if (m_bLayoutSuspended == true) return;

			try
			{
				// A full pass clears the whole area; a value-only pass clears just the readout
				// rectangle, leaving caption, border and scale pixels from the last full pass.
				if (m_repaint)
				{
					GraphicsHelper.GradientFillRectangle(canvas, m_DrawingRectF, BackColor, m_BackgroundGradientColor, m_BackgroundGradient);
				}
				else if (m_displayValue.Visible == true && !m_displayValue.Rectangle.IsEmpty)
				{
					canvas.Save();
					canvas.ClipRect(m_displayValue.Rectangle);
					GraphicsHelper.GradientFillRectangle(canvas, m_DrawingRectF, BackColor, m_BackgroundGradientColor, m_BackgroundGradient);
					canvas.Restore();
				}

				// clientRectF shrinks step by step as border, margin, caption and readout take
				// their share; what remains becomes the bar area.
				RectF clientRectF = m_DrawingRectF;

				// The border is drawn only in a full pass, which then uses the area inside it.
				if (m_Border.Style != BorderStyle.None && m_repaint)
				{
					clientRectF = m_Border.Draw(canvas, m_DrawingRectF);
				}

				clientRectF = GraphicsHelper.InflateRect(clientRectF, -8, -8);

				if (m_repaint)
				{
					// Draw Caption
					if (m_caption.Visible == true)
					{
						m_caption.Rectangle = CalculateCaptionRectF(canvas, clientRectF);
					
						if (m_repaint == true) m_caption.Draw(canvas, m_caption.Rectangle);

						float captionHeight = m_caption.Rectangle.Height();

						if (m_caption.Placement == CaptionPlacement.Top)
						{
							clientRectF.Top += captionHeight;
						}
						else
						{
							// The extra 4 pixels separate a bottom caption from the readout above
							// it.
							clientRectF.Bottom -= captionHeight + 4;
						}
					}
				}

				// Get the real display value
				string displayValue = GetDisplayValue(m_internalValue);				

				// Draw Bottom Display
				if (m_repaint == true)
				{
					// The readout rectangle is sized only in full passes; value-only passes reuse
					// it as sized for the text of the last full pass.
					if (m_displayValue.Visible == true)
					{
						// Calculate rectangle
						m_displayValue.Rectangle = CalculateValueRectF(canvas, clientRectF, m_caption.Rectangle, displayValue);
						// Adjust client rectangle
						clientRectF.Bottom -= m_displayValue.Rectangle.Height();
						// Move rectangle down for nice shadow
						m_displayValue.Rectangle.Offset(0, 2);
					}
				}

				// Calculate the drawing rectangle
				clientRectF = GraphicsHelper.InflateRect(clientRectF, -6, -12);
								
				// Only a full pass updates the cached bar area; a value-only pass draws into the
				// area of the last full pass.
				if (m_repaint == true)
				{
					m_drawRectF = clientRectF;
				}
				
					// The bar is drawn in both passes, since its fill level is what changes with
					// the value.
					DrawVerticalBar(canvas, m_drawRectF);

				if (m_displayValue.Visible == true && !m_displayValue.Rectangle.IsEmpty)
				{
					m_displayValue.Draw(canvas, m_displayValue.Rectangle, displayValue);
				}
			}
			catch
			{
				// Any drawing failure leaves the area filled with the back color instead of a
				// partial frame.
				GraphicsHelper.FillRectangle(canvas, m_DrawingRectF, BackColor);
			}

			m_repaint = true;
		}

		public Object Value
		{
			get
			{
				// Returns the clamped double, boxed, whatever type was assigned.
				return m_value;
			}
			set
			{
				// A null assignment is ignored and triggers no redraw.
				if (value != null)
				{
					System.Type valueType = value.GetType();
					if (valueType.IsArray == true)
					{
						Array valueArray = value as Array;
						int rank = valueArray.Rank;
						// Arrays of any other rank leave the value unchanged but still redraw.
						if (rank == 1)
						{
							int arrayLength = valueArray.Length;
							double total = 0;
							for (int i = 0; i < arrayLength; i++)
							{
								try
								{
									// Example: {10, 20, "x", 40} averages 10 and 20 to 15; the 40
									// after the failing entry is not counted.
									total += (double)Convert.ChangeType(valueArray.GetValue(i), TypeCode.Double, null);
								}
								catch
								{
									// The average is taken over the entries before the first one
									// that cannot be converted.
									arrayLength = i;
									break;
								}
							}
							// Like a single value, the average is clamped to the scale; with no
							// entry to average the value is unchanged.
							if (arrayLength > 0)
								m_value = Math.Min(Math.Max(total / arrayLength, (double)m_scale.MinValue), (double)m_scale.MaxValue);
						}
					}
					else
					{
						try
						{
							// Example with a 0..100 scale: "150" becomes 100 and -5 becomes 0; a
							// value that cannot be converted keeps the previous one.
							m_value = (double)Convert.ChangeType(value, TypeCode.Double, null);
							if (m_value < (double)m_scale.MinValue) m_value = (double)m_scale.MinValue;
							if (m_value > (double)m_scale.MaxValue) m_value = (double)m_scale.MaxValue;
						}
						catch
						{
						}
					}

					// The drawing code reads m_internalValue, so it follows every accepted value.
					m_internalValue = m_value;
					// Requests a value-only redraw for this Draw only (see OnDraw); one that does
					// not render (no surface yet, layout suspended) leaves the next a full repaint.
					m_repaint = false;
					Draw();
					m_repaint = true;
				}
			}
		}

		////////////////////////////////
		// Properties

		public BorderStyle BorderStyle
		{
			get	{ return m_Border.Style; }
			set	
			{ 
				// Each appearance setter below stores its value and calls Draw while m_repaint is
				// true, so the change appears in a full pass; with no surface yet it is picked up
				// by the first draw after SurfaceCreated.
				m_Border.Style = value;
				Draw();
			}
		}

		public Color BorderColor
		{
			get { return this.m_Border.Color; }
			set
			{
				m_Border.Color = value;
				Draw();
			}
		}

		public Color BorderShadowColor
		{
			get { return this.m_Border.ShadowColor; }
			set
			{
				m_Border.ShadowColor = value;
				Draw();
			}
		}

		public short BorderSize
		{
			get { return this.m_Border.Size; }
			set
			{
				m_Border.Size = value;
				Draw();
			}
		}

		public Color ForeColor
		{
			get	{ return m_ForeColor; }
			set
			{
				m_ForeColor = value;
				Draw();
			}
		}

		public Color BackColor
		{
			get	{ return m_BackColor; }
			set
			{
				m_BackColor = value;
				Draw();
			}
		}

		public Typeface Typeface
		{
			get	{ return m_Typeface; }
			set
			{
				m_Typeface = value;
				Draw();
			}
		}

		public float FontSize
		{
			get	{ return m_FontSize; }
			set
			{
				m_FontSize = value;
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
			get	{ return m_BackgroundGradient; }
			set
			{
				m_BackgroundGradient = value;
				Draw();
			}
		}

		//////////////////////////////////////
		// Caption

		public Color CaptionColor
		{
			get	{ return m_caption.Color; }
			set
			{
				m_caption.Color = value;
				Draw();
			}
		}

		public Typeface CaptionTypeface
		{
			get	{ return m_caption.Typeface; }
			set
			{
				m_caption.Typeface = value;
				Draw();
			}
		}

		public float CaptionFontSize
		{
			get	{ return m_caption.FontSize; }
			set
			{
				 m_caption.FontSize = value;
				 Draw();
			}
		}

		public CaptionPlacement CaptionPlacement
		{
			get	{ return m_caption.Placement; }
			set
			{
				m_caption.Placement = value;
				Draw();
			}
		}

		public string CaptionText
		{
			get	{ return m_caption.Text; }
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
		
		/////////////////////////////////////////
		// Value Display

		public Color DisplayValueColor
		{
			get	{ return m_displayValue.Color; }
			set
			{
				m_displayValue.Color = value;
				Draw();
			}
		}

		public Typeface DisplayValueTypeface
		{
			get	{ return m_displayValue.Typeface; }
			set
			{
				m_displayValue.Typeface = value;
				Draw();
			}
		}

		public float DisplayValueFontSize
		{
			get	{ return m_displayValue.FontSize; }
			set
			{
				m_displayValue.FontSize = value;
				Draw();
			}
		}

		public int DisplayValuePrecision
		{
			get	{ return m_displayValue.Precision; }
			set
			{
				m_displayValue.Precision = value;
				Draw();
			}
		}

		public bool DisplayValueVisible
		{
			get	{ return m_displayValue.Visible; }
			set
			{
				m_displayValue.Visible = value;
				Draw();
			}
		}
				
		/////////////////////////////////////
		// Scale

		public decimal MaxValue
		{
			get	{ return m_scale.MaxValue; }
			set
			{
				// Changing the range does not re-clamp the stored value; CalculateBarPosition maps
				// it against the new range as it stands.
				m_scale.MaxValue = value;
				Draw();
			}
		}

		public decimal MinValue
		{
			get	{ return m_scale.MinValue; }
			set
			{
				m_scale.MinValue = value;
				Draw();
			}
		}

		public Typeface LabelTypeface
		{
			get	{ return m_scale.LabelTypeface; }
			set
			{
				m_scale.LabelTypeface = value;
				Draw();
			}
		}

		public float LabelFontSize
		{
			get	{ return m_scale.LabelFontSize; }
			set
			{
				m_scale.LabelFontSize = value;
				Draw();
			}
		}

		public int LabelPrecision
		{
			get	{ return m_scale.LabelPrecision; }
			set
			{
				m_scale.LabelPrecision = value;
				Draw();
			}
		}

		public Color TickLabelColor
		{
			get	{ return m_scale.TickLabelColor; }
			set
			{
				m_scale.TickLabelColor = value;
				Draw();
			}
		}

		public int MajorTickCount
		{
			get	{ return m_scale.MajorTickCount; }
			set
			{
				m_scale.MajorTickCount = value;
				Draw();
			}
		}

		public int MinorTickCount
		{
			get	{ return m_scale.MinorTickCount; }
			set
			{
				m_scale.MinorTickCount = value;
				Draw();
			}
		}

		public Color MajorTickColor
		{
			get	{ return m_scale.MajorTickColor; }
			set
			{
				m_scale.MajorTickColor = value;
				Draw();
			}
		}

		public Color MinorTickColor
		{
			get	{ return m_scale.MinorTickColor; }
			set
			{
				m_scale.MinorTickColor = value;
				Draw();
			}
		}

		// Vertical Bar

		public int TankWidth
		{
			get	{ return m_barWidth;  }
			set	
			{ 
				// Zero or less means the bar fills the width beside the scale.
				m_barWidth = value; 
				Draw();
			}
		}

		public Color FillColor
		{
			get	{ return m_barColor; }
			set
			{
				m_barColor = value;
				Draw();
			}
		}

		public Color FillBackColor
		{
			get	{ return m_barBackColor; }
			set
			{
				m_barBackColor = value;
				Draw();
			}
		}

		public void SuspendLayout()
		{
			// While set, OnDraw returns at once, so several properties can be changed without
			// repainting between them.
			m_bLayoutSuspended = true;
		}

		public void ResumeLayout()
		{
			m_bLayoutSuspended = false;
			// One draw then applies all changes made while suspended.
			Draw();
		}
		#region Protected methods

		protected RectF CalculateCaptionRectF(Canvas Canvas, RectF clientRectF)
		{
			// Calculate the new Height
			Rect stringRect = GraphicsHelper.GetStringRect(Canvas, m_caption.Text, m_caption.Typeface, m_caption.FontSize, m_caption.Color);
			// Example: text 16 pixels tall gives a caption 20 pixels tall across the full client
			// width.
			int captionHeight = stringRect.Height() + 4; // give it some space

			RectF captionRectF = new RectF(clientRectF.Left, clientRectF.Top, clientRectF.Left + clientRectF.Width(), clientRectF.Top + captionHeight);

			if (m_caption.Placement == CaptionPlacement.Top)
			{
				// Top captions move down 1 pixel; bottom captions are aligned to the client bottom
				// and then raised 1 pixel.
				captionRectF.Offset(0, 1);
			}
			else
			{
				captionRectF.OffsetTo(captionRectF.Left, clientRectF.Bottom - captionHeight);
				captionRectF.Offset(0, -1);
			}

			return captionRectF;
		}

		protected string GetDisplayValue(double value)
		{
			// Example: Precision 2 builds "{0:f2}", so 3.14159 is shown as "3.14", formatted in
			// the current culture.
			string format = string.Format("0:f{0}", m_displayValue.Precision);
			string formatString = "{" + format + "}";
			return string.Format(formatString, value);
		}

		protected void DrawVerticalBar(Canvas Canvas, RectF drawingRectF)
		{
			m_scale.Placement = AxisPlacement.Left;

			// Create a RectF for the scale and calculate the client area
			m_scaleRectF = new RectF(drawingRectF);
			float scaleWidth;

			Rect maxLabelRect = m_scale.GetMaxLabelRect(Canvas);
			if (m_scale.LabelsVisible == true)
			{
				// The scale is 1.1 times the widest label plus half a label height wide; with
				// labels hidden it is 2 pixels plus that half height.
				scaleWidth = 1.1f * maxLabelRect.Width();
			}
			else
			{
				scaleWidth = 2.0f;
			}
			// Example: labels 30 wide and 10 tall give 33 + 5 = 38 pixels.
			m_scaleRectF.Right = m_scaleRectF.Left + (scaleWidth + .5f * maxLabelRect.Height());
			m_scaleRectF = GraphicsHelper.InflateRect(m_scaleRectF, 0, -7);
			
			// Create a RectF for the bar and calculate the client area
			m_barRectF = new RectF(drawingRectF);
			// With no fixed width the bar starts 2 pixels right of the scale and reaches the right
			// edge: for an area from 14 to 166 and a 38 pixel scale, the bar spans 54 to 166.
			if (m_barWidth <= 0)
			{
				m_barRectF.Left = m_scaleRectF.Right + 2;
				m_barRectF.Right = m_barRectF.Left + drawingRectF.Width() - m_scaleRectF.Width() - 2;
			}
			else
			{
				// A fixed width right-aligns the bar and moves the scale so it ends 2 pixels left
				// of the bar.
				m_barRectF.Left = drawingRectF.Right - m_barWidth;
				m_barRectF.Right = m_barRectF.Left + m_barWidth;
				m_scaleRectF.OffsetTo(m_barRectF.Left - 2 - m_scaleRectF.Width(), m_scaleRectF.Top);
			}

			m_barRectF = GraphicsHelper.InflateRect(m_barRectF, 0, -5);
			// Draw the scale
			if (m_repaint == true) m_scale.Draw(Canvas, m_scaleRectF);

			// Draw the bar back color so that the bar "appears" empty
			float ellipseHeight = 6;
			// The back color is painted first, so the unfilled part of the tank shows it.
			GraphicsHelper.FillRectangle(Canvas, m_barRectF, m_barBackColor);
			// Each channel is darkened by m_shade and floored at 0: (100, 30, 200) becomes (58, 0,
			// 158).
			int R = System.Math.Max(0, m_barBackColor.R - m_shade);
			int G = System.Math.Max(0, m_barBackColor.G - m_shade);
			int B = System.Math.Max(0, m_barBackColor.B - m_shade);

			Color shadowColor = Color.Rgb(R,G,B);

			// A 12 pixel tall ellipse centered on the top edge draws the open top of the cylinder.
			GraphicsHelper.FillEllipse(Canvas, m_barRectF.Left, m_barRectF.Top - ellipseHeight, m_barRectF.Width(), 2 * ellipseHeight, shadowColor);

			// Calculate the bar position
			m_barPosition = this.CalculateBarPosition(this.m_internalValue);
			
			// Draw the bar from base to bar
			float top = m_barPosition.Y;
			// The fill starts 2 pixels inside the left outline and runs from the value's height
			// down to the bar bottom; CalculateBarPosition reads m_scaleRectF, so it must run
			// after the scale rectangle is set above.
			float left = m_barRectF.Left + 2;
			float width = m_barRectF.Right - left;
			float bottom = m_barRectF.Bottom;

			GraphicsHelper.FillRectangle(Canvas, left, top, width, bottom - top, m_barColor);

			// Create the tank: draw the outline of the tank
			GraphicsHelper.DrawLine(Canvas, m_barRectF.Left, m_barRectF.Top, m_barRectF.Left, m_barRectF.Bottom, m_Border.Color, 1);
			// The left edge uses the border color, the right edge and the bottom ellipse outline
			// the shadow color.
			GraphicsHelper.DrawLine(Canvas, m_barRectF.Right, m_barRectF.Top, m_barRectF.Right, m_barRectF.Bottom, m_Border.ShadowColor, 1);
			GraphicsHelper.DrawEllipse(Canvas, m_barRectF.Left, m_barRectF.Bottom - ellipseHeight + 1, m_barRectF.Width(), 2 * ellipseHeight, m_Border.ShadowColor, 1);

			// The filled bottom ellipse rounds the base of the liquid in the fill color.
			GraphicsHelper.FillEllipse(Canvas, m_barRectF.Left, m_barRectF.Bottom - ellipseHeight, m_barRectF.Width(), 2 * ellipseHeight, m_barColor);

			// Create the bar: add shadowing to add depths
			R = System.Math.Max(0, m_barColor.R - m_shade);
			G = System.Math.Max(0, m_barColor.G - m_shade);
			B = System.Math.Max(0, m_barColor.B - m_shade);
			shadowColor = Color.Rgb(R, G, B);

			// A darker ellipse at the fill height draws the liquid surface.
			GraphicsHelper.FillEllipse(Canvas, m_barRectF.Left + 1, top - ellipseHeight, m_barRectF.Width() - 1, 2 * ellipseHeight, shadowColor);

			m_barRectF.Bottom += ellipseHeight;
		}

		protected RectF CalculateValueRectF(Canvas Canvas, RectF clientRectF, RectF captionRectF, String value)
		{
			// Calculate the new Height
			Rect stringRect = GraphicsHelper.GetStringRect(Canvas, value, m_displayValue.Typeface, m_displayValue.FontSize, m_displayValue.Color);
			// Example: text 16 pixels tall gives a 20 pixel readout along the client bottom.
			int newHeight = stringRect.Height() + 4; // give it some space

			RectF valueRectF = new RectF(clientRectF.Left,
										clientRectF.Bottom - newHeight,
										clientRectF.Right,
										clientRectF.Bottom);

			// With a bottom caption only Top moves, to sit above the caption; Bottom stays at the
			// client bottom.
			if (m_caption.Visible == true && captionRectF.IsEmpty == false && m_caption.Placement == CaptionPlacement.Bottom)
			{
				valueRectF.Top = captionRectF.Top - newHeight - 4;
			}

			return valueRectF;
		}

		protected PointF CalculateBarPosition(double barValue)
		{
			double scaleMin = (double)m_scale.MinValue;
			double scaleMax = (double)m_scale.MaxValue;

			double position;
			// A zero-width range maps every value to the bottom of the scale.
			if (scaleMax - scaleMin != 0)
			{
				position = (barValue - scaleMin) / (scaleMax - scaleMin);
			}
			else
			{
				position = 0;
			}

			// Example: scale 0..100, value 25 and a scale rectangle from 50 to 250 give position
			// 0.25 and y = 250 - 0.25 × 200 = 200.
			double y = m_scaleRectF.Bottom - position * (m_scaleRectF.Bottom - m_scaleRectF.Top);
			// X is the bar's center; DrawVerticalBar uses only Y.
			PointF barPosition = new PointF((m_barRectF.Left + m_barRectF.Right) / 2, (float)y);

			return barPosition;
		}

		#endregion

	}
}
