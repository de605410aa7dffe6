/*
 * Draws a grid of touch buttons into an off-screen bitmap, copies that bitmap onto the view's
 * drawing surface, and keeps the text of the last pressed button as Value. Draw does nothing until
 * SurfaceCreated clears m_SurfaceDestroyed, and stops again after SurfaceDestroyed. OnLayout
 * builds the bitmap and its canvas, then places the buttons. If the collection is still empty on
 * the first full OnDraw, twelve default buttons are created. A touch down finds the button under
 * the finger, stores its text and redraws only that button; a touch up releases it. The property
 * setters push style values to every existing button and redraw.
 */
using System;
using System.Linq;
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
	public class Keypad : SurfaceView, ISurfaceHolderCallback
	{

		#region Constructors
        /// <summary>
        /// Registers the view for its own surface lifecycle callbacks. Any Changed event from the
        /// initial button collection re-lays out and redraws the keypad.
        /// </summary>
        public Keypad(Android.Content.Context context, Android.Util.IAttributeSet attrs)
            : base(context, attrs)
		{
            m_Surface_Holder = Holder;
            m_Surface_Holder.AddCallback(this);

			m_Buttons.Changed += new EventHandler(m_Buttons_Changed);
		}
		#endregion Constructors

        #region ISurfaceHolderCallback implimentation
        /// <summary>
        /// From this point Draw paints to the surface. The one-second timer shows a message once
        /// per start.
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
        /// System.Timers raises Elapsed on a worker thread, so the message is posted to the UI
        /// thread. Stopping the timer first keeps it from firing again. The cast requires the view
        /// to be hosted in an Activity.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();

            Activity activity = (Activity)base.Context;
            activity.RunOnUiThread(() =>
            {
                Dratalin.HMI.Message.Show(base.Context, "Thank you for trying the Dratalin Software, LLC Instrumentation controls");
            });


        }

        /// <summary>
        /// Renders in two stages. OnDraw paints into the off-screen m_Canvas, and then the finished
        /// bitmap is copied onto the locked surface canvas at the padding offset. While a draw is
        /// running, m_Drawing makes any nested call return without drawing. The finally block posts
        /// the canvas and clears the flag even if painting throws.
        /// </summary>
        private void Draw()
        {
            Canvas canvas = null;

            if (!m_Drawing && !m_SurfaceDestroyed)
            {
                try
                {
                    m_Drawing = true;



                    // m_Canvas and m_Bitmap come from OnLayout, so this path expects a layout pass
                    // to have happened.
                    lock (drawLock)
                    {
                        OnDraw(m_Canvas);
                    }

                    // LockCanvas can return null when the surface is not ready. In that case
                    // nothing is copied and nothing is posted.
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
        /// Each spec is passed as its own desired size, so the view takes the size its parent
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

            // The rectangle has its origin at 0,0 because the bitmap is later drawn at the padding
            // offset. For example, a view 300 wide with 10 padding on each side gives a width of
            // 280.
            m_DrawingRectF = new RectF(0, 0, Right - this.PaddingRight - Left - this.PaddingLeft, Bottom - this.PaddingBottom - Top - this.PaddingTop);

            // The old bitmap is freed before the new one replaces it. A zero-sized area, as when
            // measured with no height in a scroll container, gets a 1x1 bitmap, as CreateBitmap
            // fails for it.
            if (m_Bitmap != null)
                m_Bitmap.Recycle();
            m_Bitmap = Bitmap.CreateBitmap(Math.Max(1, (int)m_DrawingRectF.Width()), Math.Max(1, (int)m_DrawingRectF.Height()), Bitmap.Config.Argb8888);
            m_Canvas = new Canvas();
            m_Canvas.SetBitmap(m_Bitmap);

            // Buttons are positioned before the first draw so that hit tests match what is shown.
            SizeButtons(m_DrawingRectF);

            Draw();

        }

		/// <summary>
		/// Follows one of three paths. When layout is suspended, nothing is painted. After a press
		/// or release, only the held button is painted, over the bitmap that still holds the last
		/// full frame. Otherwise the background, border and all buttons are painted. If anything
		/// throws, the area is filled with the background colour.
		/// </summary>
		protected override void OnDraw(Canvas Canvas)
		{
			if (m_bLayoutSuspended)
				return;

			// The flag is cleared here, so the next draw not triggered by a touch is a full pass.
			if (m_ButtonInvalidate == true)
			{
				//	Just draw one of the buttons.
				m_DownButton.Draw(Canvas);

				//	Mark the control as redrawn
				m_ButtonInvalidate = false;
				return;
			}

			// Checked once per instance. Defaults are added only when no buttons were supplied
			// before the first full draw.
			if (m_Init == false)
			{
				m_Init = true;

				if (m_Buttons.Count < 1)
				{
					for (int i = 0; i < 12; i++)
					{
                        // The captions start as "1" to "12". The last three are then relabelled,
                        // so three columns read 1–9 and *, 0, #.
                        m_Buttons.Add(new KeypadButton((i + 1).ToString(), m_ButtonBorderColor, m_ButtonBorderShadowColor, m_ButtonBorderSize) { ForeColor = m_ForeColor, Typeface = m_Typeface, FontSize = m_FontSize });
					}
					m_Buttons[9].Text = "*";
					m_Buttons[10].Text = "0";
					m_Buttons[11].Text = "#";
				}
			}

			//	If the buttons changed, update the button size and location.
			if (m_ButtonCount != m_Buttons.Count)
			{
				SizeButtons(m_DrawingRectF);
			}

			try
			{
                GraphicsHelper.FillRectangle(Canvas, m_DrawingRectF, this.BackColor);

				//	Draw the border
                RectF innerRectF = new RectF(this.m_DrawingRectF);
                RectF clientRectF = innerRectF;

                if (m_Border.Style != BorderStyle.None)
				{
					innerRectF = m_Border.Draw(Canvas, clientRectF);
				}

				//	Draw the buttons
				DrawButtons(Canvas);
			}
			catch
			{
				GraphicsHelper.FillRectangle(Canvas, this.m_DrawingRectF, this.BackColor);
			}
		}

        

		/// <summary>
		/// Down records the press and calls PerformClick, so click listeners fire on touch down.
		/// Returning true for Down is what lets the view receive the later Up. Any other action
		/// returns false.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent ev)
		{

			switch (ev.Action)
			{
					//down event code
				case MotionEventActions.Down:

					MouseDown(ev);

                    PerformClick();

					return true;
					break;

					//up event code
				case MotionEventActions.Up:

					MouseUp(ev);
					return true;
					break;

			   

            }
            return false;

		}

		#endregion Protected Member Functions

		#region Protected methods

		/// <summary>
		/// Touch coordinates are shifted by the padding because button rectangles are in bitmap
		/// space. The first button whose rectangle contains the point wins. A touch that hits no
		/// button leaves Value and m_DownButton unchanged.
		/// </summary>
		protected void MouseDown(MotionEvent ev)
		{
			if (m_Buttons != null)
			{
				if (m_Buttons.Count > 0)
				{
					float X = ev.GetX() - this.PaddingLeft;
					float Y = ev.GetY() - this.PaddingTop;
					// This is a 1-based position. It is used as the value for a button without
					// text; for example, an empty fifth button gives "5".
					int buttonNumber = 1;
					foreach (KeypadButton button in m_Buttons)
					{
						if (button.Rectangle.Contains((int)X, (int)Y))
						{
							m_DownButton = button;
							if (string.IsNullOrEmpty(button.Text))
							{
								m_Value = (buttonNumber).ToString();
							}
							else
							{
								m_Value = button.Text;
							}

							button.Value = true;

							//	Just refresh the button
							m_ButtonInvalidate = true;
							// m_ButtonInvalidate makes this draw repaint only the pressed button.
							Draw();

							break;
						}
						buttonNumber += 1;
					}
				}
			}
		}

		/// <summary>
		/// Redraws the held button in its released state and forgets it. An Up with no matching
		/// Down does nothing, and Value keeps the last pressed text.
		/// </summary>
		protected void MouseUp(MotionEvent ev)
		{
			if (m_DownButton != null)
			{
				m_DownButton.Value = false;

				//	Just refresh the button
				m_ButtonInvalidate = true;
				Draw();

				m_DownButton = null;
			}


			


		}
		#endregion Protected methods

		#region Public Properties

		/// <summary>
		/// Text of the most recently pressed button. It is an empty string until the first press.
		/// </summary>
		public string Value
		{
			get { return m_Value; }
		}

        public Color BackColor
        {
			get { return m_BackColor; }
			// Like the other setters, this redraws at once. While the surface is destroyed,
			// nothing is painted.
			set { m_BackColor = value; Draw(); }
        }
        public Color ForeColor
        {
			get { return m_ForeColor; }
			set
			{
				m_ForeColor = value;
				// Updates buttons that already exist. Default buttons created later pick the value
				// up from their initialiser.
				foreach (KeypadButton button in m_Buttons)
					button.ForeColor = value;
				Draw();
			}
        }


        public Font Typeface
        {
			get { return m_Typeface; }
			set
			{
				m_Typeface = value;
				foreach (KeypadButton button in m_Buttons)
					button.Typeface = value;
				Draw();
			}
        }

        public float FontSize
        {
			get { return m_FontSize; }
			set
			{
				m_FontSize = value;
				foreach (KeypadButton button in m_Buttons)
					button.FontSize = value;
				Draw();
			}
        }




        /// <summary>
        /// The new set is laid out in the current drawing rectangle before it is redrawn.
        /// </summary>
        public KeypadButtonCollection Buttons
        {
			get { return m_Buttons; }
			set
			{
				m_Buttons = value;
                SizeButtons(m_DrawingRectF);
				Draw();
			}
        }
        /// <summary>
        /// SizeButtons uses this to work out both the button width and the row count.
        /// </summary>
        public int Columns
        {
			get { return m_Columns; }
			set
			{
				m_Columns = value;
                SizeButtons(m_DrawingRectF);
				Draw();
			}
        }
        public int Spacing
        {
			get { return m_Spacing; }
			set
			{
				m_Spacing = value;
                SizeButtons(m_DrawingRectF);
				Draw();
			}
        }

        //	Outer border style values
        public BorderStyle BorderStyle
        {
			get { return m_Border.Style; }
			set { m_Border.Style = value; Draw(); }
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

        //	Button border style values
        public BorderStyle ButtonBorderStyle
        {
			get { return m_ButtonBorderStyle; }
			set { 
				m_ButtonBorderStyle = value; 
				Draw(); 
			}
        }

        public Color ButtonBorderColor
        {
			get { return m_ButtonBorderColor; }
			set { 
				m_ButtonBorderColor = value;
				foreach (KeypadButton button in m_Buttons)
					button.BorderColor = value;
				Draw(); 
			}
        }
        public Color ButtonBorderShadowColor
        {
			get { return m_ButtonBorderShadowColor; }
			set { 
				m_ButtonBorderShadowColor = value;
				foreach (KeypadButton button in m_Buttons)
					button.BorderShadowColor = value;
				Draw(); 
			}
        }

        public short ButtonBorderSize
        {
			get { return m_ButtonBorderSize; }
			set { 
				m_ButtonBorderSize = value;
				foreach (KeypadButton button in m_Buttons)
					button.BorderSize = value;
				Draw(); 
			}
        }

		#endregion Public Properties

        #region Layout Suspension

        /// <summary>
        /// While suspended, OnDraw paints nothing, but Draw still copies the unchanged bitmap.
        /// ResumeLayout then does one full draw.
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

        #region Event Handlers
        private void m_Buttons_Changed(object sender, EventArgs e)
        {
            SizeButtons(m_DrawingRectF);
            Draw();
        }
        #endregion

        #region Private methods

		/// <summary>
		/// Lays out the buttons row by row inside the client area, which shrinks by the border size
		/// on each side when a border is shown. For example, with 12 buttons, 3 columns, spacing 2
		/// and a 200×100 client area, there are 4 rows; width = (200−2)/3−2 = 64 and height =
		/// (100−2)/4−2 = 22.5.
		/// </summary>
		protected void SizeButtons(RectF rc)
		{
			if (m_Buttons != null)
			{
				if (m_Buttons.Count > 0)
				{
                    int rows = (int)(System.Math.Ceiling(((double)m_Buttons.Count) / ((double)m_Columns)));

                    RectF rcClient = new RectF(rc);
					if (m_Border.Style != BorderStyle.None)
					{
						rcClient = GraphicsHelper.InflateRect(rcClient, -m_Border.Size, -m_Border.Size);
					}

					float buttonWidth = (rcClient.Width() - m_Spacing) / m_Columns - m_Spacing;
                    float buttonHeight = (rcClient.Height() - m_Spacing) / rows - m_Spacing;

					float left = rcClient.Left + m_Spacing;
                    float top = rcClient.Top + m_Spacing;

					RectF rect = new RectF(left, top, left + buttonWidth, top + buttonHeight);;

					int count = 0;
					foreach (KeypadButton button in m_Buttons)
					{
						button.Resize(rect);
						count += 1;
						if (count == m_Columns)
						{
							count = 0;
							// After each full row, the next row starts at the left edge, one
							// button height plus the spacing lower.
							rect.OffsetTo(rcClient.Left + m_Spacing, rect.Top + buttonHeight + m_Spacing);
						}
						else
						{
							rect.Offset(buttonWidth + m_Spacing, 0);
						}
					}

					//	Save the new button count
					m_ButtonCount = m_Buttons.Count;
				}
			}
		}
		/// <summary>
		/// Buttons are painted in collection order onto the given canvas.
		/// </summary>
		protected void DrawButtons(Canvas Canvas)
		{
			if (m_Buttons != null)
			{
                if (m_Buttons.Count > 0)
                {
                    foreach (KeypadButton button in m_Buttons)
                    {
                        button.Draw(Canvas);
                    }
                }
            }
		}
		#endregion Private methods

        #region data

        /// <summary>
        /// Its Elapsed event runs on a thread-pool thread, not on the UI thread.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer();

		//	Main components
		private Typeface m_Typeface;

		private string m_Value = "";

		/// <summary>
		/// The button held between touch down and touch up; it is null otherwise.
		/// </summary>
		private KeypadButton m_DownButton;

		private KeypadButtonCollection m_Buttons = new KeypadButtonCollection();
		private int m_Columns = 3;
		private int m_Spacing = 2;
        private Border m_Border = new Border();

		//	Keypad properties
		private float m_FontSize = 16F;
		private Android.Graphics.Color m_ForeColor = Android.Graphics.Color.Black;
		private Android.Graphics.Color m_BackColor = Android.Graphics.Color.White;

		//	button border
		private BorderStyle m_ButtonBorderStyle = BorderStyle.Fixed3D;
		private Color m_ButtonBorderColor = Color.White;
		private Color m_ButtonBorderShadowColor = Color.DarkGray;
		private short m_ButtonBorderSize = 2;

		/// <summary>
		/// Once set, the default buttons are never considered again.
		/// </summary>
		private bool m_Init = false;
		private int m_ButtonCount = 0;
		/// <summary>
		/// Set by the touch handlers so that the next OnDraw paints only m_DownButton.
		/// </summary>
		private bool m_ButtonInvalidate;

        #endregion data
        #region new data

        private bool m_bLayoutSuspended;

        /// <summary>
        /// Held while OnDraw paints into the off-screen bitmap.
        /// </summary>
        private readonly object drawLock = new object();
        /// <summary>
        /// Held while the bitmap is copied onto the surface canvas.
        /// </summary>
        private readonly object syncLock = new object();
        /// <summary>
        /// Set for the length of a Draw call so that nested calls return early.
        /// </summary>
        private bool m_Drawing;


        private ISurfaceHolder m_Surface_Holder;
        private Bitmap m_Bitmap;
        private Canvas m_Canvas;

        /// <summary>
        /// Starts true, so nothing is drawn before the surface exists.
        /// </summary>
        private bool m_SurfaceDestroyed = true;

        private RectF m_DrawingRectF = new RectF();
        #endregion
    }
}
