/*
 * An LED-style toggle switch drawn on a SurfaceView. Each repaint renders into an offscreen bitmap
 * sized in OnLayout, then copies it onto the surface canvas, offset by the padding. A touch-down
 * flips Value, which redraws and raises ValueChanged, and every appearance setter also redraws at
 * once. Nothing reaches the screen until SurfaceCreated has run and OnLayout has made the bitmap.
 * SuspendLayout and ResumeLayout let several properties change with one final repaint. Creating
 * the surface also starts a one-shot timer that shows a demo-version notice.
 */
using Android.Graphics;
using Android.Util;
using Android.Views;
using System;
using System.Collections.Generic;

namespace Dratalin.HMI
{
	/// <summary>
	/// Represents an LED switch
	/// </summary>
	public class LedSwitch : SurfaceView, ISurfaceHolderCallback
	{
		/// <summary>
		/// Backing delegate for the ValueChanged accessors; only the Value setter raises it.
		/// </summary>
		private EventHandler ValueChangedEvent;
		private bool m_value = false;
		private Gradient m_SwitchOffGradient;
		private Gradient m_SwitchOnGradient;
		private Color m_SwitchOffColor = Color.Silver;
		private Color m_SwitchOffGradientColor = Color.White;
		private Color m_SwitchOnColor = Color.WhiteSmoke;
		private Color m_SwitchOnGradientColor = Color.White;
		private float m_FontSize = 16;
		private Color m_ForeColor = Color.Black;
		private Color m_BackColor = Color.White;
		/// <summary>
		/// Only its Color, ShadowColor and Size are read here; the Draw*Switch methods paint the
		/// frame themselves.
		/// </summary>
		private Border m_Border = new Border();
		private LedPlacement m_ledPlacement = LedPlacement.Left;
		private Color m_colorOn;
		private Color m_colorOff;
		private Typeface m_Typeface;
		/// <summary>
		/// Restarted on every SurfaceCreated; its handler stops it on the first tick, so it fires
		/// once per start.
		/// </summary>
		private System.Timers.Timer timer = new System.Timers.Timer();

		public LedSwitch(Android.Content.Context context, IAttributeSet attrs) : base (context, attrs)
		{
			// Registering this view as the holder callback is what routes SurfaceCreated and
			// SurfaceDestroyed here.
			m_Surface_Holder = this.Holder;
			m_Surface_Holder.AddCallback(this);

			m_colorOff = Color.DarkRed;
			m_colorOn = Color.Green;
		}
		private string m_CaptionText = "";

		/// <summary>
		/// Starts true so Draw does nothing until the surface exists.
		/// </summary>
		private bool m_SurfaceDestroyed = true;

		/// <summary>
		/// Clears the destroyed flag before Draw, since Draw skips all work while that flag is set.
		/// </summary>
		public void SurfaceCreated(ISurfaceHolder holder)
		{
			m_SurfaceDestroyed = false;
			Draw();
			timer.Interval = 1000.0d;
			timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Tick);
			timer.Start();
		}


		/// <summary>
		/// Elapsed runs on a thread-pool thread, so the dialog is posted to the UI thread; the cast
		/// requires the view's Context to be an Activity.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			this.timer.Stop();
			Android.App.Activity activity = (Android.App.Activity)Context;
			activity.RunOnUiThread(() =>
			{
				Message.Show(base.Context, "Thank you for trying the Dratalin Software, LLC Instrumentation controls");
			}); 
		}

		/// <summary>
		/// Held while OnDraw renders into the offscreen bitmap.
		/// </summary>
		readonly object drawLock = new object();

		/// <summary>
		/// Renders the whole control into m_Canvas, then copies m_Bitmap onto the surface at
		/// (PaddingLeft, PaddingTop). m_Drawing keeps a nested call, such as one from a setter
		/// during OnDraw, from starting a second pass.
		/// </summary>
		private void Draw()
		{
			Android.Graphics.Canvas Canvas = null;

			if (!m_Drawing && !m_SurfaceDestroyed)
			{
				try
				{
					m_Drawing = true;
					lock (drawLock)
						OnDraw(m_Canvas);
					// LockCanvas can return null when the surface cannot be drawn; then nothing is
					// copied or posted.
					Canvas = m_Surface_Holder.LockCanvas();
					lock (syncLock)
						if (Canvas != null)
							Canvas.DrawBitmap(m_Bitmap, this.PaddingLeft, this.PaddingTop, null);
				}
				finally
				{
					// Runs even if OnDraw throws, so a locked canvas is always posted and
					// m_Drawing is reset.
					if (Canvas != null)
						m_Surface_Holder.UnlockCanvasAndPost(Canvas);
					m_Drawing = false;
				}
			}
		}

		readonly object syncLock = new object();

		/// <summary>
		/// Later Draw calls become no-ops until SurfaceCreated clears the flag again.
		/// </summary>
		public void SurfaceDestroyed(ISurfaceHolder holder)
		{
			m_SurfaceDestroyed = true;
		}

		public void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int w, int h)
		{
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			var width = ResolveSize(widthMeasureSpec, widthMeasureSpec);
			var height = ResolveSize(heightMeasureSpec, heightMeasureSpec);
			SetMeasuredDimension(width, height);
		}

		private bool m_bLayoutSuspended = false;

		private RectF m_DrawingRectF;

		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			base.OnLayout(changed, left, top, right, bottom);
			// The drawing area starts at (0,0) and covers the view minus its padding; for example
			// Left 10, Right 210 and 4 padding on each side give a width of 192.
			m_DrawingRectF = new RectF(0, 0, Right - PaddingRight - Left - PaddingLeft, Bottom - PaddingBottom - Top - PaddingTop);
			// A new bitmap is made on every layout and the old one's pixels are freed. CreateBitmap
			// fails for a zero or negative width or height, so such an area gets a 1x1 bitmap.
			if (m_Bitmap != null)
				m_Bitmap.Recycle();
			m_Bitmap = Bitmap.CreateBitmap(Math.Max(1, (int)m_DrawingRectF.Width()), Math.Max(1, (int)m_DrawingRectF.Height()), Bitmap.Config.Argb8888);
			m_Canvas = new Canvas();
			m_Canvas.SetBitmap(m_Bitmap);
			// Repaints right away, since the old bitmap's contents are gone.
			Draw();
		}

		/// <summary>
		/// Paints the background, then the on or off face, into whatever canvas is passed; Draw
		/// passes the offscreen canvas. While layout is suspended it returns early and the bitmap
		/// keeps its previous image.
		/// </summary>
		protected override void OnDraw(Canvas canvas)
		{
			if (m_bLayoutSuspended)
				return;

			try
			{
				GraphicsHelper.FillRectangle(canvas, m_DrawingRectF, this.BackColor);
				// A copy is passed because the Draw*Switch methods move and shrink the rectangle
				// they receive, which would otherwise alter m_DrawingRectF.
				RectF rc = new RectF(m_DrawingRectF);
				if (m_value)
					DrawOnSwitch(canvas, rc);
				else
					DrawOffSwitch(canvas, rc);
			}
			catch
			{
				// Any drawing failure leaves just the plain background.
				GraphicsHelper.FillRectangle(canvas, m_DrawingRectF, this.BackColor);
			}
		}

		public override bool OnTouchEvent(MotionEvent ev)
		{
			// Only a touch-down acts; returning true claims the gesture, and the other actions
			// return false.
			switch (ev.Action)
			{
				case Android.Views.MotionEventActions.Down:
					Value = !Value;
					// Lets click listeners run as well, after Value has already changed.
					this.PerformClick();
					return true;

				case Android.Views.MotionEventActions.Up:
				default:
					return false;
			}
		}

		#region Properties
		private bool m_Drawing = false;
		private ISurfaceHolder m_Surface_Holder;
		private Bitmap m_Bitmap;
		private Canvas m_Canvas;

		public event EventHandler ValueChanged
		{
			// Explicit accessors over the private delegate; adding the same handler twice makes it
			// run twice.
			add { ValueChangedEvent = (EventHandler)System.Delegate.Combine(ValueChangedEvent, value); }
			remove { ValueChangedEvent = (EventHandler)System.Delegate.Remove(ValueChangedEvent, value); }
		}

		/// <summary>
		/// Each setter below stores the value and calls Draw at once; use SuspendLayout when
		/// setting several.
		/// </summary>
		public Color BackColor
		{
			get { return m_BackColor; }
			set { m_BackColor = value; Draw(); }
		}

		public Color ForeColor
		{
			get { return m_ForeColor; }
			set { m_ForeColor = value; Draw(); }
		}

		public Android.Graphics.Typeface Typeface
		{
			get { return m_Typeface; }
			set { m_Typeface = value; Draw(); }
		}

		public float FontSize
		{
			get { return m_FontSize; }
			set { m_FontSize = value; Draw(); }
		}

		public string CaptionText
		{
			get { return m_CaptionText; }
			set { m_CaptionText = value; Draw(); }
		}

		public Color SwitchOnColor
		{
			get { return m_SwitchOnColor; }
			set { m_SwitchOnColor = value; Draw(); }
		}

		public Color SwitchOnGradientColor
		{
			get { return m_SwitchOnGradientColor; }
			set { m_SwitchOnGradientColor = value; Draw(); }
		}

		public Gradient SwitchOnGradient
		{
			get { return m_SwitchOnGradient; }
			set { m_SwitchOnGradient = value; Draw(); }
		}

		public Color SwitchOffColor
		{
			get { return m_SwitchOffColor; }
			set { m_SwitchOffColor = value; Draw(); }
		}

		public Color SwitchOffGradientColor
		{
			get { return m_SwitchOffGradientColor; }
			set { m_SwitchOffGradientColor = value; Draw(); }
		}

		public Gradient SwitchOffGradient
		{
			get { return m_SwitchOffGradient; }
			set { m_SwitchOffGradient = value; Draw(); }
		}

		public Color BorderColor
		{
			get { return m_Border.Color; }
			set { m_Border.Color = value; Draw(); }
		}

		public Color BorderShadowColor
		{
			get { return m_Border.ShadowColor; }
			set { m_Border.ShadowColor = value; Draw(); }
		}

		public short BorderSize
		{
			get { return m_Border.Size; }
			set { m_Border.Size = value; Draw(); }
		}

		public bool Value
		{
			get { return m_value; }
			set
			{
				// Setting the current value again does nothing: no repaint, no event.
				if (value != m_value)
				{
					m_value = value;
					// Redraws before raising the event, so handlers see the new state on screen.
					// The event's arguments are null.
					Draw();
					if (ValueChangedEvent != null)
						ValueChangedEvent(this, null);
				}
			}
		}

		public Color OnColor
		{
			get { return m_colorOn; }
			set { m_colorOn = value; Draw(); }
		}

		public Android.Graphics.Color OffColor
		{
			get { return m_colorOff; }
			set { m_colorOff = value; Draw(); }
		}

		public LedPlacement LedPosition
		{
			get { return m_ledPlacement; }
			set { m_ledPlacement = value; Draw(); }
		}

		#endregion

		/// <summary>
		/// Does not stop Draw itself; OnDraw returns early, so the surface keeps showing the last
		/// rendered bitmap.
		/// </summary>
		public void SuspendLayout()
		{
			m_bLayoutSuspended = true;
		}

		/// <summary>
		/// Clears the flag and repaints once with all pending changes.
		/// </summary>
		public void ResumeLayout()
		{
			m_bLayoutSuspended = false;
			Draw();
		}

		#region Drawing
		/// <summary>
		/// Writes through rc, since rectangle is the same object. The frame paints top and left in
		/// the border Color and bottom and right in ShadowColor; DrawOffSwitch swaps the two.
		/// </summary>
		protected void DrawOnSwitch(Canvas Canvas, RectF rc)
		{
			RectF rectangle = rc;
			GraphicsHelper.FillRectangle(Canvas, rectangle.Left, rectangle.Top, rectangle.Width(), m_Border.Size, m_Border.Color);
			GraphicsHelper.FillRectangle(Canvas, rectangle.Left, rectangle.Top, m_Border.Size, rectangle.Height(), m_Border.Color);
			GraphicsHelper.FillRectangle(Canvas, rectangle.Left, rectangle.Bottom - m_Border.Size, rectangle.Width(), m_Border.Size, m_Border.ShadowColor);
			GraphicsHelper.FillRectangle(Canvas, rectangle.Right - m_Border.Size, rectangle.Top + m_Border.Size, m_Border.Size, rectangle.Height() - m_Border.Size, m_Border.ShadowColor);
			// Offset then shrink insets every side by the border size: rc (0,0,100,40) with size 1
			// becomes (1,1,101,41), then (1,1,99,39).
			rectangle.Offset(m_Border.Size, m_Border.Size);
			rectangle.Bottom -= 2 * m_Border.Size;
			rectangle.Right -= 2 * m_Border.Size;
			GraphicsHelper.GradientFillRectangle(Canvas, rectangle, m_SwitchOnColor, m_SwitchOnGradientColor, m_SwitchOnGradient);

			// The LED is 16 pixels wide at most and 2 less than the inner height; an inner height
			// of 10 gives 8.
			float ledDiameter = System.Math.Min(16, rectangle.Height() - 2);
			float ledLeft = rectangle.Left + ledDiameter / 2;
			// Left placement leaves half a diameter of margin, and Right ends half a diameter from
			// the right edge. With inner 1..99 and diameter 16, the LED spans 9..25 or 75..91.
			if (m_ledPlacement == LedPlacement.Right)
				ledLeft = rectangle.Right - ledDiameter * 3 / 2;
			// Centred vertically in the inner rectangle.
			RectF ledRectangle = new RectF(ledLeft, rectangle.Top + rectangle.Height() / 2 - ledDiameter / 2, ledLeft + ledDiameter, rectangle.Top + rectangle.Height() / 2 + ledDiameter / 2);
			GraphicsHelper.FillRectangle(Canvas, ledRectangle, m_colorOn);
			// The LED outline uses the same top-left and bottom-right colours in both states.
			GraphicsHelper.DrawLine(Canvas, ledRectangle.Left, ledRectangle.Top, ledRectangle.Right - 1, ledRectangle.Top, m_Border.Color, 1);
			GraphicsHelper.DrawLine(Canvas, ledRectangle.Left, ledRectangle.Top, ledRectangle.Left, ledRectangle.Bottom - 1, m_Border.Color, 1);
			GraphicsHelper.DrawLine(Canvas, ledRectangle.Left, ledRectangle.Bottom - 1, ledRectangle.Right - 1, ledRectangle.Bottom - 1, m_Border.ShadowColor, 1);
			GraphicsHelper.DrawLine(Canvas, ledRectangle.Right - 1, ledRectangle.Top + 1, ledRectangle.Right - 1, ledRectangle.Bottom - 1, m_Border.ShadowColor, 1);

			// Removes a strip 1.5 diameters wide on the LED's side for the caption. With inner
			// 1..99 and diameter 16, Right placement gives 1..75, and Left moves it to 25..99.
			rectangle.Right -= 3 * ledDiameter / 2;
			if (m_ledPlacement == LedPlacement.Left)
				rectangle.Offset(3 * ledDiameter / 2, 0);
			GraphicsHelper.DrawStringVerticalCenter(Canvas, m_CaptionText, m_Typeface, m_FontSize, m_ForeColor, rectangle);
		}

		/// <summary>
		/// Same layout as DrawOnSwitch, with the frame colours swapped and the off colours for the
		/// face and LED.
		/// </summary>
		protected void DrawOffSwitch(Canvas Canvas, RectF rc)
		{
			RectF rectangle = rc;
			GraphicsHelper.FillRectangle(Canvas, rectangle.Left, rectangle.Top, rectangle.Width(), m_Border.Size, m_Border.ShadowColor);
			GraphicsHelper.FillRectangle(Canvas, rectangle.Left, rectangle.Top, m_Border.Size, rectangle.Height(), m_Border.ShadowColor);
			GraphicsHelper.FillRectangle(Canvas, rectangle.Left, rectangle.Bottom - m_Border.Size, rectangle.Width(), m_Border.Size, m_Border.Color);
			GraphicsHelper.FillRectangle(Canvas, rectangle.Right - m_Border.Size, rectangle.Top + m_Border.Size, m_Border.Size, rectangle.Height() - m_Border.Size, m_Border.Color);
			rectangle.Offset(m_Border.Size, m_Border.Size);
			rectangle.Bottom -= 2 * m_Border.Size;
			rectangle.Right -= 2 * m_Border.Size;
			GraphicsHelper.GradientFillRectangle(Canvas, rectangle, m_SwitchOffColor, m_SwitchOffGradientColor, m_SwitchOffGradient);

			float ledDiameter = System.Math.Min(16, rectangle.Height() - 2);
			float ledLeft = rectangle.Left + ledDiameter / 2;
			if (m_ledPlacement == LedPlacement.Right)
				ledLeft = rectangle.Right - ledDiameter * 3 / 2;
			RectF ledRectangle = new RectF(ledLeft, rectangle.Top + rectangle.Height() / 2 - ledDiameter / 2, ledLeft + ledDiameter, rectangle.Top + rectangle.Height() / 2 + ledDiameter / 2);
			GraphicsHelper.FillRectangle(Canvas, ledRectangle, m_colorOff);
			GraphicsHelper.DrawLine(Canvas, ledRectangle.Left, ledRectangle.Top, ledRectangle.Right - 1, ledRectangle.Top, m_Border.Color, 1);
			GraphicsHelper.DrawLine(Canvas, ledRectangle.Left, ledRectangle.Top, ledRectangle.Left, ledRectangle.Bottom - 1, m_Border.Color, 1);
			GraphicsHelper.DrawLine(Canvas, ledRectangle.Left, ledRectangle.Bottom - 1, ledRectangle.Right - 1, ledRectangle.Bottom - 1, m_Border.ShadowColor, 1);
			GraphicsHelper.DrawLine(Canvas, ledRectangle.Right - 1, ledRectangle.Top + 1, ledRectangle.Right - 1, ledRectangle.Bottom - 1, m_Border.ShadowColor, 1);
			rectangle.Right -= 3 * ledDiameter / 2;
			if (m_ledPlacement == LedPlacement.Left)
				rectangle.Offset(3 * ledDiameter / 2, 0);
			GraphicsHelper.DrawStringVerticalCenter(Canvas, m_CaptionText, m_Typeface, m_FontSize, m_ForeColor, rectangle);
		}
		#endregion
	}
}
