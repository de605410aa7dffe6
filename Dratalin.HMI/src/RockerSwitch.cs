/*
 * Draws a two-state rocker switch on a SurfaceView and toggles it when touched. Drawing is
 * double-buffered: OnLayout sizes an off-screen bitmap to the content area inside the padding, and
 * Draw has OnDraw paint into it and then copies it onto the surface at the padding offset. Draw
 * does anything only between SurfaceCreated and SurfaceDestroyed, and each property setter calls
 * it, so changes show at once. OnDraw places an optional caption and border, then picks a vertical
 * or horizontal switch by aspect ratio. Setting Value, by touch or from code, redraws and raises
 * ValueChanged.
 */
using System;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Util;
using System.Timers;

namespace Dratalin.HMI
{
	public class RockerSwitch : SurfaceView, ISurfaceHolderCallback
	{
		/// <summary>
		/// One-shot timer started in SurfaceCreated; its tick stops it, so the message it shows
		/// appears once per start.
		/// </summary>
		private System.Timers.Timer timer = new System.Timers.Timer();
		/// <summary>
		/// Backing delegate for ValueChanged, swapped atomically by the event's add and remove
		/// accessors.
		/// </summary>
		private EventHandler ValueChangedEvent;

		Android.Graphics.Color m_SwitchColor = Android.Graphics.Color.LightGray;
		Android.Graphics.Color m_SwitchGradientColor = Android.Graphics.Color.White;
		Android.Graphics.Color m_SwitchShadowColor = Android.Graphics.Color.Silver;
		Android.Graphics.Color m_SwitchShadowGradientColor = Android.Graphics.Color.White;
		Gradient  m_SwitchGradient;
		Gradient m_SwitchShadowGradient;
		Android.Graphics.Color m_colorOn;
		Android.Graphics.Color m_colorOff;
		Caption m_caption;

		private float m_FontSize = 16;
		private Android.Graphics.Color m_ForeColor = Android.Graphics.Color.Black;
		private Android.Graphics.Color m_BackColor = Android.Graphics.Color.White;
		private Android.Graphics.Typeface m_Typeface;
		private Border m_Border = new Border();

		/// <summary>
		/// Switch state; true selects OnColor and the "on" geometry in the draw methods.
		/// </summary>
		bool m_value = false;

		private RectF m_RockerSwitchRectangle;
		private RectF m_DrawingRectF;

		private bool m_bLayoutSuspended = false;
		/// <summary>
		/// Re-entry guard: Draw returns without drawing while a previous Draw on this instance is
		/// still running.
		/// </summary>
		private bool m_Drawing = false;
		/// <summary>
		/// Starts true so that any Draw call from setters or layout does nothing until the surface
		/// exists.
		/// </summary>
		private bool m_SurfaceDestroyed = true;

		/// <summary>
		/// Held while OnDraw renders into the off-screen bitmap.
		/// </summary>
		private readonly object drawLock = new object();
		/// <summary>
		/// Held while the finished bitmap is copied onto the locked surface canvas.
		/// </summary>
		private readonly object syncLock = new object();

		private ISurfaceHolder m_Surface_Holder;
		/// <summary>
		/// Off-screen buffer sized to the content area; m_Canvas draws into it and Draw copies it
		/// onto the surface.
		/// </summary>
		private Bitmap m_Bitmap;
		private Canvas m_Canvas;

		// Constructor //

		public RockerSwitch(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			// Registering this view as the holder's callback is what sets and clears
			// m_SurfaceDestroyed, which in turn gates Draw.
			m_Surface_Holder = this.Holder;
			m_Surface_Holder.AddCallback(this);
			// Defaults: dark red when off, green when on, caption above the switch.
			m_colorOff = Android.Graphics.Color.DarkRed;
			m_colorOn = Android.Graphics.Color.Green;
			m_caption = new Caption();
			m_caption.Placement = CaptionPlacement.Top;
		}

		/// <summary>
		/// Marks the surface usable before drawing, since Draw refuses to run while
		/// m_SurfaceDestroyed is true.
		/// </summary>
		public void SurfaceCreated (ISurfaceHolder holder)
		{
			m_SurfaceDestroyed = false;
			Draw();
			timer.Interval = 1000;
			timer.Elapsed += timer_Tick;
			timer.Start();

		}

		void timer_Tick(object sender, System.EventArgs e)
		{
			// Stopping first makes the tick fire only once; Elapsed runs on a pool thread, so the
			// message is posted to the UI thread through the hosting Activity.
			timer.Stop();
			Activity MyParent = (Activity)this.Context;
			MyParent.RunOnUiThread(() => 
			                       { 
				Dratalin.HMI.Message.Show(this.Context, "Thank you for trying the Dratalin Software, LLC Instrumentation controls"); 
			});
		}

		/// <summary>
		/// Two phases: render the whole control into m_Bitmap, then lock the surface, copy the
		/// bitmap offset by the left and top padding, and post it. The outer finally posts any
		/// locked canvas and clears m_Drawing even if rendering throws.
		/// </summary>
		private void Draw()
		{
			Canvas canvas = null;

			if ((!m_Drawing) && (!m_SurfaceDestroyed))
			{
				try
				{
					m_Drawing = true;

					bool drawLockTaken = false;
					try
					{
						System.Threading.Monitor.Enter(drawLock, ref drawLockTaken);
						OnDraw(m_Canvas);
					}
					finally
					{
						if (drawLockTaken)
							System.Threading.Monitor.Exit(drawLock);
					}

					// LockCanvas can return null, for example while the surface is not ready; then
					// the copy is skipped and nothing is posted.
					canvas = m_Surface_Holder.LockCanvas();
	
					bool syncLockTaken = false;
					try
					{
						System.Threading.Monitor.Enter(syncLock, ref syncLockTaken);
						if (canvas != null)
						{
							canvas.DrawBitmap(m_Bitmap, this.PaddingLeft, this.PaddingTop, null);
						}
					}
					finally
					{
						if (syncLockTaken)
							System.Threading.Monitor.Exit(syncLock);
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
		/// Later Draw calls, including those from property setters, become no-ops until the surface
		/// is created again.
		/// </summary>
		public void SurfaceDestroyed (ISurfaceHolder holder)
		{
			m_SurfaceDestroyed = true;
		}

		public void SurfaceChanged (ISurfaceHolder holder, Android.Graphics.Format format, int w, int h)
		{
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			int width = ResolveSize(widthMeasureSpec, widthMeasureSpec);
			int height = ResolveSize(heightMeasureSpec, heightMeasureSpec);
			SetMeasuredDimension(width, height);
		}

		protected override void OnLayout (bool changed, int left, int top, int right, int bottom)
		{
			base.OnLayout (changed, left, top, right, bottom);
			// Origin is 0,0 because this rectangle addresses the bitmap, which Draw places at the
			// padding offset; e.g. a view 200 wide with 10 padding on each side gives a width of
			// 180.
			m_DrawingRectF = new RectF (0, 0, this.Right - this.PaddingRight - this.Left - this.PaddingLeft, this.Bottom - this.PaddingBottom - this.Top - this.PaddingTop);
			// The bitmap is recreated on every layout and the old one's pixels are freed. A
			// zero-size content area gets a 1x1 bitmap, as CreateBitmap fails for it.
			if (m_Bitmap != null)
				m_Bitmap.Recycle();
			m_Bitmap = Bitmap.CreateBitmap(Math.Max(1, (int)m_DrawingRectF.Width()), Math.Max(1, (int)m_DrawingRectF.Height()), Bitmap.Config.Argb8888);
			m_Canvas = new Canvas();
			m_Canvas.SetBitmap(m_Bitmap);
			Draw();
		}

		/// <summary>
		/// Paints in order: background, caption, border, switch. The switch gets what is left of
		/// the area; any exception leaves just the background fill.
		/// </summary>
		protected override void OnDraw(Canvas canvas)
		{
			if (m_bLayoutSuspended)
				return;

			try
			{
				GraphicsHelper.FillRectangle(canvas, m_DrawingRectF, BackColor);

				RectF rectMain = new RectF(m_DrawingRectF);

				if (m_caption.Visible) 
				{
					m_caption.Rectangle = CalculateCaptionRectF(canvas, rectMain);
					m_caption.Draw(canvas, m_caption.Rectangle);
					float captionHeight = m_caption.Rectangle.Height();

					if (m_caption.Placement.Equals(CaptionPlacement.Top)) 
					{
						// Top caption pushes the switch down by its height; a bottom caption takes
						// its height plus a 4-pixel gap from the bottom.
						rectMain.Top += captionHeight;
					}
					else 
					{
						rectMain.Bottom -= captionHeight + 4;
					}
				}

				RectF rectBorder = rectMain;

				if (!m_Border.Style.Equals(BorderStyle.None)) 
				{
					// The border paints around rectBorder and returns the smaller inner rectangle
					// the switch is drawn in.
					rectMain = m_Border.Draw(canvas, rectBorder);
				}

				m_RockerSwitchRectangle = rectMain;

				// Taller than wide picks the vertical drawing, e.g. 40x100 is vertical and 100x40
				// or a square is horizontal.
				if (rectMain.Height() > rectMain.Width()) 
				{
					DrawVerticalSwitch(canvas, rectMain);
				} 
				else 
				{
					DrawHorizontalSwitch(canvas, rectMain);
				}
			}	
			catch
			{
				GraphicsHelper.FillRectangle (canvas, m_DrawingRectF, this.BackColor);
			}
		}
		
		/// <summary>
		/// Only the Down action is handled: it flips Value, which redraws and raises ValueChanged,
		/// and returning true consumes the gesture. Other actions return false.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent ev)
		{
			MotionEventActions action = ev.Action	;
			switch (action) 
			{
			case MotionEventActions.Down:
				Value = (Value == false) ? true : false;

				// To address warning CA1024: 'SurfaceView.OnTouchEvent(MotionEvent) overrides View.OnTouchEvent(MotionEvent), which has an implemented accessibility event sender. Call 'base.OnTouchEvent(MotionEvent)' to dispatch through all touch events to fire appropriate accessibility events.'
				this.PerformClick();
				return true;
			}
			return false;
		}

		#region Public Events

		/// <summary>
		/// Lock-free add and remove: each builds a new combined delegate and retries if another
		/// thread changed ValueChangedEvent between the read and the CompareExchange.
		/// </summary>
		public event System.EventHandler ValueChanged 
		{
			add 
			{
				System.EventHandler handler = ValueChangedEvent;
				System.EventHandler oldHandler;
				do 
				{
					oldHandler = handler;
					System.EventHandler newHandler = oldHandler + value;
					handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ValueChangedEvent, newHandler, oldHandler);
				} while (handler != oldHandler);
			}

			remove
			{
				System.EventHandler handler = ValueChangedEvent;
				System.EventHandler oldHandler;
				do 
				{
					oldHandler = handler;
					System.EventHandler newHandler = oldHandler - value;
					handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ValueChangedEvent, newHandler, oldHandler);
				} while (handler != oldHandler);
			}
		}
	#endregion

		#region Public Properties


		/// <summary>
		/// Each appearance setter below stores its value and calls Draw straight away, so the
		/// change shows only while the surface exists; otherwise it shows on the next Draw.
		/// </summary>
		public Android.Graphics.Color SwitchColor
		{
			get 
			{ 
				return m_SwitchColor; 
			}
			set 
			{ 
				m_SwitchColor = value; 
				Draw(); 
			}
		}
		public Android.Graphics.Color SwitchGradientColor
		{
			get 
			{ 
				return m_SwitchGradientColor; 
			}
			set 
			{ 
				m_SwitchGradientColor = value; 
				Draw(); 
			}
		}
		public Gradient SwitchGradient
		{
			get 
			{ 
				return m_SwitchGradient; 
			}
			set 
			{ 
				m_SwitchGradient = value; 
				Draw(); 
			}
		}
		public Android.Graphics.Color SwitchShadowColor
		{
			get 
			{ 
				return m_SwitchShadowColor; 
			}
			set 
			{ 
				m_SwitchShadowColor = value; 
				Draw(); 
			}
		}
		public Android.Graphics.Color SwitchShadowGradientColor
		{
			get 
			{ 
				return m_SwitchShadowGradientColor; 
			}
			set 
			{ 
				m_SwitchShadowGradientColor = value; 
				Draw(); 
			}
		}
		public Gradient SwitchShadowGradient
		{
			get 
			{ 
				return m_SwitchShadowGradient; 
			}
			set 
			{ 
				m_SwitchShadowGradient = value; 
				Draw(); 
			}
		}
		public Android.Graphics.Color BackColor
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
		public Android.Graphics.Color ForeColor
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
		public Android.Graphics.Typeface Typeface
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
		public Android.Graphics.Color BorderColor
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
		public Android.Graphics.Color BorderShadowColor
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
		public  Typeface CaptionTypeface 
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
		public string CaptionText 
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
		/// <summary>
		/// Setting the current value again does nothing; a real change redraws first and then
		/// raises ValueChanged with null event args, so handlers must not read the args.
		/// </summary>
		public bool Value
		{
			get 
			{ 
				return m_value; 
			}
			set 
			{ 
				if (value != m_value) 
				{
					m_value = value;
					Draw();

					if (ValueChangedEvent != null)
						ValueChangedEvent(this, null);
				}
			}
		}
		public Android.Graphics.Color OnColor
		{
			get 
			{ 
				return m_colorOn; 
			}
			set 
			{ 
				m_colorOn = value; 
				Draw(); 
			}
		}
		public Android.Graphics.Color OffColor
		{
			get 
			{ 
				return m_colorOff; 
			}
			set 
			{ 
				m_colorOff = value; 
				Draw(); 
			}
		}

		#endregion

		#region Public/Protected Methods
		/// <summary>
		/// While suspended, OnDraw returns without painting, so Draw keeps copying the previous
		/// bitmap; batch several property changes between this and ResumeLayout.
		/// </summary>
		public void SuspendLayout()
		{
			m_bLayoutSuspended = true;
		}

		/// <summary>
		/// Redraws once to pick up all changes made while suspended.
		/// </summary>
		public void ResumeLayout()
		{
			m_bLayoutSuspended = false;
			Draw();
		}

		/// <summary>
		/// Full-width strip whose height is the measured text height plus 4, nudged 1 pixel inside
		/// the client area. Example: text 12 high in a client area ending at 100 with bottom
		/// placement gives height 16, moved to top 84, then up 1 to 83..99.
		/// </summary>
		protected RectF CalculateCaptionRectF(Canvas Canvas, RectF clientRectF) 
		{
			Rect textRect = GraphicsHelper.GetStringRect(Canvas, m_caption.Text, m_caption.Typeface, m_caption.FontSize, m_caption.Color);
			int captionHeight = (textRect.Height() + 4);

			RectF resultRect = new RectF(clientRectF.Left, clientRectF.Top, clientRectF.Left + clientRectF.Width(), clientRectF.Top + captionHeight);

			if (m_caption.Placement.Equals(CaptionPlacement.Top)) 
			{
				resultRect.Offset(0, 1);
			}
			else 
			{
				resultRect.OffsetTo(resultRect.Left, clientRectF.Bottom - captionHeight);
				resultRect.Offset(0, -1);
			}
			return resultRect;
		}

		/// <summary>
		/// Splits rc across its width into a colour strip one tenth wide, a raised half drawn in
		/// shadow colours holding the coloured indicator, and a lower half in the switch colours.
		/// Example with width 100, on: raised half 0..50, lower part 50..90, strip 90..100; off:
		/// strip 0..10, raised part 10..50, lower half 50..100.
		/// </summary>
		protected void DrawHorizontalSwitch(Canvas Canvas, RectF rc) 
		{
			RectF rcSwitchLeft = new RectF(rc);
			RectF rcSwitch = new RectF(rc);
			RectF rcColor  = new RectF(rc);

			// Strip starts at the left edge; the on branch moves it to the right end.
			rcColor.Right = rcColor.Left + rc.Width() / 10;

			Android.Graphics.Color switchShadowColor;
			Android.Graphics.Color switchShadowGradientColor;
			Gradient switchShadowGradient;
			Android.Graphics.Color switchColor;
			Android.Graphics.Color switchGradientColor;
			Gradient switchGradient;
			Android.Graphics.Color colorSelected;

			if (m_value)
			{
				rcSwitchLeft.Right = rcSwitchLeft.Left + rc.Width() / 2;
				// Whatever width the half and the strip do not use goes to the lower part, so the
				// three pieces fill rc exactly.
				rcSwitch.Right = rcSwitch.Left + rc.Width() - rcSwitchLeft.Width() - rcColor.Width();
				rcColor.Offset(rcSwitchLeft.Width() + rcSwitch.Width(), 0);

				switchShadowColor = m_SwitchShadowColor;
				switchShadowGradientColor = m_SwitchShadowGradientColor;
				switchShadowGradient = m_SwitchShadowGradient;
				switchColor = m_SwitchColor;
				switchGradientColor = m_SwitchGradientColor;
				switchGradient = m_SwitchGradient;
				colorSelected = m_colorOn;

				GraphicsHelper.FillRectangle(Canvas, rcColor, switchShadowColor);

				GraphicsHelper.DrawLine(Canvas, rcColor.Left, rcColor.Top, rcColor.Left, rcColor.Bottom - 1, Android.Graphics.Color.Black, 1);
				GraphicsHelper.DrawLine(Canvas, rcColor.Right - 1, rcColor.Top + 1, rcColor.Right - 1, rcColor.Bottom - 1, switchColor, 1);
				GraphicsHelper.DrawLine(Canvas, rcColor.Right - 2, rcColor.Top + 1, rcColor.Right - 2, rcColor.Bottom - 1, switchColor, 1);
			}
			else
			{
				rcSwitch.Right = rcSwitch.Left + rc.Width() / 2;
				rcSwitchLeft.Right = rcSwitchLeft.Left + rc.Width() - rcSwitch.Width() - rcColor.Width();
				rcSwitchLeft.Offset(rcColor.Width(), 0);

				switchShadowColor = m_SwitchShadowColor;
				switchShadowGradientColor = m_SwitchShadowGradientColor;
				switchShadowGradient = m_SwitchShadowGradient;
				switchColor = m_SwitchColor;
				switchGradientColor = m_SwitchGradientColor;
				switchGradient = m_SwitchGradient;
				colorSelected = m_colorOff;

				GraphicsHelper.FillRectangle(Canvas, rcColor, switchColor);

				GraphicsHelper.DrawLine(Canvas, rcColor.Right - 1, rcColor.Top, rcColor.Right - 1, rcColor.Bottom - 1, Android.Graphics.Color.Black, 1);
			}

			// Must follow the branch, since it places the lower part directly right of the raised
			// part's final right edge.
			rcSwitch.Offset(rcSwitchLeft.Right - rc.Left, 0);
			GraphicsHelper.GradientFillRectangle(Canvas, rcSwitch, m_SwitchColor, switchGradientColor, switchGradient);
			GraphicsHelper.DrawLine(Canvas, rcSwitch.Left, rcSwitch.Top, rcSwitch.Left, rcSwitch.Bottom - 1, Android.Graphics.Color.Black, 1);

			GraphicsHelper.GradientFillRectangle(Canvas, rcSwitchLeft, switchShadowColor, switchShadowGradientColor, switchShadowGradient);

			// Two-pixel lines in the switch colour along the raised part's right and bottom edges
			// give it an edge against the lower part.
			GraphicsHelper.DrawLine(Canvas, rcSwitchLeft.Right - 1, rcSwitchLeft.Top + 1, rcSwitchLeft.Right - 1, rcSwitchLeft.Bottom - 1, switchColor, 1);
			GraphicsHelper.DrawLine(Canvas, rcSwitchLeft.Right - 2, rcSwitchLeft.Top + 1, rcSwitchLeft.Right - 2, rcSwitchLeft.Bottom - 1, switchColor, 1);

			GraphicsHelper.DrawLine(Canvas, rcSwitchLeft.Left, rcSwitchLeft.Bottom - 2, rcSwitchLeft.Right - 1, rcSwitchLeft.Bottom - 2, switchColor, 1);
			GraphicsHelper.DrawLine(Canvas, rcSwitchLeft.Left, rcSwitchLeft.Bottom - 1, rcSwitchLeft.Right - 1, rcSwitchLeft.Bottom - 1, switchColor, 1);

			// Indicator sits one eighth of the raised part's width from its left edge, is a
			// quarter of rc wide, starts one sixth of rc's height down and is two thirds of the
			// raised part tall. It is filled with OnColor or OffColor and bevelled with the border
			// colour on the top and left and the border shadow colour on the bottom and right.
			RectF rcInner = new RectF(rcSwitchLeft.Left + rcSwitchLeft.Width() / 8, rc.Top + rc.Height() / 6, rcSwitchLeft.Left + rcSwitchLeft.Width() / 8 + rc.Width() / 4, rc.Top + rc.Height() / 6 + 2 * rcSwitchLeft.Height() / 3);
			GraphicsHelper.FillRectangle(Canvas, rcInner, colorSelected);
			GraphicsHelper.DrawLine(Canvas, rcInner.Left, rcInner.Top, rcInner.Right - 1, rcInner.Top, m_Border.Color, 1);
			GraphicsHelper.DrawLine(Canvas, rcInner.Left, rcInner.Top, rcInner.Left, rcInner.Bottom - 1, m_Border.Color, 1);
			GraphicsHelper.DrawLine(Canvas, rcInner.Left, rcInner.Bottom - 1, rcInner.Right - 1, rcInner.Bottom - 1, m_Border.ShadowColor, 1);
			GraphicsHelper.DrawLine(Canvas, rcInner.Right - 1, rcInner.Top + 1, rcInner.Right - 1, rcInner.Bottom - 1, m_Border.ShadowColor, 1);
		}
		
		/// <summary>
		/// Same layout as DrawHorizontalSwitch turned onto the height axis. Example with height
		/// 100, on: raised half 0..50, lower part 50..90, strip 90..100; off: strip 0..10, raised
		/// part 10..50, lower half 50..100.
		/// </summary>
		protected void DrawVerticalSwitch(Canvas Canvas, RectF rc)
		{
			RectF rcSwitchTop = new RectF(rc);
			RectF rcSwitch = new RectF(rc);
			RectF rcColor  = new RectF(rc);

			rcColor.Bottom = rcColor.Top + rc.Height() / 10;

			Android.Graphics.Color switchShadowColor;
			Android.Graphics.Color switchShadowGradientColor;
			Gradient switchShadowGradient;
			Android.Graphics.Color switchColor;
			Android.Graphics.Color switchGradientColor;
			Gradient switchGradient;
			Android.Graphics.Color colorSelected;

			if (m_value)
			{
				rcSwitchTop.Bottom = rcSwitchTop.Top + rc.Height() / 2;
				// The lower part gets the height left over after the raised half and the strip.
				rcSwitch.Bottom = rcSwitch.Top + rc.Height() - rcSwitchTop.Height() - rcColor.Height();
				rcColor.Offset(0, rcSwitchTop.Height() + rcSwitch.Height());

				switchShadowColor = m_SwitchShadowColor;
				switchShadowGradientColor = m_SwitchShadowGradientColor;
				switchShadowGradient = m_SwitchShadowGradient;
				switchColor = m_SwitchColor;
				switchGradientColor = m_SwitchGradientColor;
				switchGradient = m_SwitchGradient;
				colorSelected = m_colorOn;

				GraphicsHelper.FillRectangle(Canvas, rcColor, switchShadowColor);

				GraphicsHelper.DrawLine(Canvas, rcColor.Left, rcColor.Top, rcColor.Right - 1, rcColor.Top, Android.Graphics.Color.Black, 1);
				GraphicsHelper.DrawLine(Canvas, rcColor.Right - 1, rcColor.Top + 1, rcColor.Right - 1, rcColor.Bottom - 1, switchColor, 1);
				GraphicsHelper.DrawLine(Canvas, rcColor.Right - 2, rcColor.Top + 1, rcColor.Right - 2, rcColor.Bottom - 1, switchColor, 1);
			}
			else
			{
				rcSwitch.Bottom = rcSwitch.Top + rc.Height() / 2;
				rcSwitchTop.Bottom = rcSwitchTop.Top + rc.Height() - rcSwitch.Height() - rcColor.Height();
				rcSwitchTop.Offset(0, rcColor.Height());

				switchShadowColor = m_SwitchShadowColor;
				switchShadowGradientColor = m_SwitchShadowGradientColor;
				switchShadowGradient = m_SwitchShadowGradient;
				switchColor = m_SwitchColor;
				switchGradientColor = m_SwitchGradientColor;
				switchGradient = m_SwitchGradient;
				colorSelected = m_colorOff;

				GraphicsHelper.FillRectangle(Canvas, rcColor, switchColor);

				GraphicsHelper.DrawLine(Canvas, rcColor.Left, rcColor.Bottom - 1, rcColor.Right - 1, rcColor.Bottom - 1, Android.Graphics.Color.Black, 1);
			}

			// Placed directly below the raised part's final bottom, so this offset must come after
			// the branch adjusts rcSwitchTop.
			rcSwitch.Offset(0, rcSwitchTop.Bottom - rc.Top);
			GraphicsHelper.GradientFillRectangle(Canvas, rcSwitch, switchColor, switchGradientColor, switchGradient);
			GraphicsHelper.DrawLine(Canvas, rcSwitch.Left, rcSwitch.Top, rcSwitch.Right - 1, rcSwitch.Top, Android.Graphics.Color.Black, 1);

			GraphicsHelper.GradientFillRectangle(Canvas, rcSwitchTop, switchShadowColor, switchShadowGradientColor, switchShadowGradient);

			GraphicsHelper.DrawLine(Canvas, rcSwitchTop.Right - 1, rcSwitchTop.Top + 1, rcSwitchTop.Right - 1, rcSwitchTop.Bottom - 1, switchColor, 1);
			GraphicsHelper.DrawLine(Canvas, rcSwitchTop.Right - 2, rcSwitchTop.Top + 1, rcSwitchTop.Right - 2, rcSwitchTop.Bottom - 1, switchColor, 1);

			GraphicsHelper.DrawLine(Canvas, rcSwitchTop.Left, rcSwitchTop.Bottom - 2, rcSwitchTop.Right - 1, rcSwitchTop.Bottom - 2, switchColor, 1);
			GraphicsHelper.DrawLine(Canvas, rcSwitchTop.Left, rcSwitchTop.Bottom - 1, rcSwitchTop.Right - 1, rcSwitchTop.Bottom - 1, switchColor, 1);

			// Indicator starts one sixth of rc's width in and spans two thirds of it; vertically
			// it starts one eighth into the raised part and is a quarter of rc tall, then gets the
			// same fill and bevel as the horizontal one.
			RectF rcInner = new RectF(rc.Left + rc.Width() / 6, rcSwitchTop.Top + rcSwitchTop.Height() / 8, rc.Left + rc.Width() / 6 + 2 * rc.Width() / 3, rcSwitchTop.Top + rcSwitchTop.Height() / 8 + rc.Height() / 4);
			GraphicsHelper.FillRectangle(Canvas, rcInner, colorSelected);
			GraphicsHelper.DrawLine(Canvas, rcInner.Left, rcInner.Top, rcInner.Right - 1, rcInner.Top, m_Border.Color, 1);
			GraphicsHelper.DrawLine(Canvas, rcInner.Left, rcInner.Top, rcInner.Left, rcInner.Bottom - 1, m_Border.Color, 1);
			GraphicsHelper.DrawLine(Canvas, rcInner.Left, rcInner.Bottom - 1, rcInner.Right - 1, rcInner.Bottom - 1, m_Border.ShadowColor, 1);
			GraphicsHelper.DrawLine(Canvas, rcInner.Right - 1, rcInner.Top + 1, rcInner.Right - 1, rcInner.Bottom - 1, m_Border.ShadowColor, 1);
		}

		#endregion
	}
}
