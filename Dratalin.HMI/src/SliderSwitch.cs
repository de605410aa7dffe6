using System;
using System.Collections.Generic;
using System.Timers;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Dratalin.HMI
{
	/// <summary>
	/// A slider switch control that selects one of a set of labelled positions.
	/// </summary>
	public class SliderSwitch : SurfaceView, ISurfaceHolderCallback
	{
		#region Orientation Enumeration
		/// <summary>
		/// Used to specify the orientation of the SliderSwitch
		/// </summary>
		private enum Orientation
		{
			Horizontal,
			Vertical,
		}
		#endregion

		#region Event and Event Handling
		private EventHandler valueChanged;

		/// <summary>
		/// Occurs when value of the control is changed
		/// </summary>
		public event EventHandler ValueChanged
		{
			add
			{
				// Lock-free subscribe: combine against a snapshot and retry if another thread
				// replaced the delegate in between, so no concurrent add or remove is lost.
				EventHandler handler = this.valueChanged;
				EventHandler assumed;
				do
				{
					assumed = handler;
					EventHandler newValue = (EventHandler)System.Delegate.Combine(assumed, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.valueChanged, newValue, assumed);
				} while (handler != assumed);
			}
			remove
			{
				// Same compare-and-swap retry as add, using Delegate.Remove so that only the last
				// matching subscription is taken out.
				EventHandler handler = this.valueChanged;
				EventHandler assumed;
				do
				{
					assumed = handler;
					EventHandler newValue = (EventHandler)System.Delegate.Remove(assumed, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.valueChanged, newValue, assumed);
				} while (handler != assumed);
			}
		}

		private EventHandler pointerDrawing;

		/// <summary>
		/// Occurs when pointer is being drawing
		/// </summary>
		public event EventHandler PointerDrawing
		{
			add
			{
				EventHandler handler = this.pointerDrawing;
				EventHandler assumed;
				do
				{
					assumed = handler;
					EventHandler newValue = (EventHandler)System.Delegate.Combine(assumed, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.pointerDrawing, newValue, assumed);
				} while (handler != assumed);
			}
			remove
			{
				EventHandler handler = this.pointerDrawing;
				EventHandler assumed;
				do
				{
					assumed = handler;
					EventHandler newValue = (EventHandler)System.Delegate.Remove(assumed, value);
					handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.pointerDrawing, newValue, assumed);
				} while (handler != assumed);
			}
		}

		/// <summary>
		/// Raises the draw event.
		/// </summary>
		protected void RaiseDrawEvent(EventHandler outputEvent, Canvas Canvas, RectF rc)
		{
			// Handlers receive a DrawEventArgs carrying the canvas and pointer rectangle, so they
			// can paint over the pointer after it is drawn.
			if (outputEvent != null)
			{
				DrawEventArgs drawEventArgs = new DrawEventArgs(Canvas, rc);
				outputEvent(this, drawEventArgs);
			}
		}
		#endregion

		#region Private/Protected Members
		private LinearScale m_scale = null;
		private Orientation m_orientation = Orientation.Vertical;

		private PointF m_mousePosition = null;
		private PointF m_previousMousePosition = null;

		private RectF m_invalidateRectangle = new RectF();
		private RectF m_scaleRectangle = new RectF();
		private RectF m_sliderRectangle = new RectF();
		private RectF m_pointerRectangle = new RectF();

		private bool m_bUseInitialValue = false;

		protected int m_internalValue;
		protected int m_Value;
		protected int m_previousValue;
		protected int m_stepSize;

		protected string[] m_TickLabels = new string[] { "Item 1", "Item 2" };

		protected Caption m_caption = null;
		protected ReadOnlyDisplay m_displayValue = null;
		private Border m_Border = new Border();

		protected bool m_bLoading = true;
		protected int m_pointerHeight = 0;

		protected Color m_SlotColor = Color.WhiteSmoke;
		protected Color m_PointerColor = Color.WhiteSmoke;

		private Color m_ForeColor = Color.Black;
		private Color m_BackColor = Color.White;
		private Typeface m_Typeface = null;
		private float m_FontSize = 0;

		private Color m_BackgroundGradientColor = Color.White;
		private Gradient m_BackgroundGradient = Gradient.None;
		private bool m_InMove = false;
		private RectF m_DrawingRectF = null;
		private bool m_bLayoutSuspended = false;
		bool m_Drawing = false;
		ISurfaceHolder m_Surface_Holder = null;
		Bitmap m_Bitmap = null;
		Canvas m_Canvas = null;
		bool m_repaint = true;

		System.Timers.Timer timer = new System.Timers.Timer();
		bool m_SurfaceDestroyed = true;

		readonly object drawLock = new object();
		readonly object syncLock = new object();

		#endregion
		#region Constructors
		public SliderSwitch(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			m_Surface_Holder = Holder;
			m_Surface_Holder.AddCallback(this);

			m_caption = new Caption();
			m_displayValue = new ReadOnlyDisplay();

			m_previousValue = m_internalValue = m_Value = 0;
			m_stepSize = 1;

			m_scale = new LinearScale(AxisPlacement.Left);

			m_scale.LabelsVisible = true;
			m_scale.LabelPrecision = 0;
			m_scale.MaxValue = 1;
			m_scale.MinorTickCount = 0;
			m_scale.MinValue = 0;

			TickLabels = new string[] { "Item 1", "Item 2" };
			m_previousMousePosition = new PointF(0, 0);
			m_bUseInitialValue = false;
			m_bLoading = true;

			m_orientation = Orientation.Vertical;

			m_bUseInitialValue = true;

			if (m_Value > (int)m_scale.MaxValue)
			{
				m_Value = (int)m_scale.MaxValue;
			}
			if (m_Value < (int)m_scale.MinValue)
			{
				m_Value = (int)m_scale.MinValue;
			}

			m_mousePosition = CalculateSliderPosition(m_Value);
			m_internalValue = m_Value;
			m_previousValue = m_internalValue;
			// Loading ends here, so SelectedIndex clamps from now on.
			m_bLoading = false;
		}
		#endregion

		#region ISurfaceHolderCallback Members

		public void SurfaceCreated(ISurfaceHolder holder)
		{
			m_SurfaceDestroyed = false;
			Draw();

			// Another handler is attached each time the surface is created, so a recreated surface
			// adds duplicate Elapsed subscriptions.
			timer.Interval = 1000.0;
			timer.Elapsed += new ElapsedEventHandler(timer_Tick);
			timer.Start();
		}

		/// <summary>
		/// The timer is stopped at once, so the notice appears only once per start. Elapsed runs on
		/// a thread-pool thread, so the dialog is sent to the UI thread, and Context must be an
		/// Activity for the cast to succeed.
		/// </summary>
		void timer_Tick(object sender, EventArgs e)
		{
			timer.Stop();
			// We wish to run this part of the code in the UI thread so as not to cause cross threading issues
			Activity context = (Activity)Context;
			context.RunOnUiThread(() =>
			{
				Message.Show(Context, "Thank you for trying the Dratalin Software, LLC Instrumentation controls");
			});
		}

		void Draw()
		{
			Canvas canvas = null;

			// The m_Drawing flag drops a nested request instead of recursing, since OnDraw can
			// raise PointerDrawing and handlers may set properties that call Draw again. Nothing
			// is drawn until the surface exists and layout has created the bitmap.
			if (m_Drawing == false && m_SurfaceDestroyed == false)
			{
				try
				{
					m_Drawing = true;

					lock (drawLock)
					{
						// The whole control is rendered into the off-screen bitmap first; the
						// surface canvas is then locked only long enough to copy that bitmap in
						// one step.
						OnDraw(m_Canvas);
					}

					canvas = m_Surface_Holder.LockCanvas();

					lock (syncLock)
					{
						if (canvas != null)
						{
							// The bitmap covers only the area inside the padding, so it is placed
							// at the padding offset.
							canvas.DrawBitmap(m_Bitmap, PaddingLeft, PaddingTop, null);
						}
					}
				}
				finally
				{
					// The surface canvas must always be posted back once it has been locked, even
					// if the copy throws; otherwise later LockCanvas calls fail.
					if (canvas != null)
						m_Surface_Holder.UnlockCanvasAndPost(canvas);

					m_Drawing = false;
				}
			}

		}

		public void SurfaceDestroyed(ISurfaceHolder holder)
		{
			m_SurfaceDestroyed = true;
		}

		public void SurfaceChanged(ISurfaceHolder holder, Format format, int w, int h)
		{
		}

		#endregion

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			int width = ResolveSize(widthMeasureSpec, widthMeasureSpec);
			int height = ResolveSize(heightMeasureSpec, heightMeasureSpec);
			SetMeasuredDimension(width, height);
		}

		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			base.OnLayout(changed, left, top, right, bottom);

			// The drawing rectangle starts at the origin and excludes padding, because the bitmap
			// is later copied in at the padding offset.
			m_DrawingRectF = new RectF(
				0,
				0,
				Right - PaddingRight - Left - PaddingLeft,
				Bottom - PaddingBottom - Top - PaddingTop
			);

			// The old bitmap is freed before the new one replaces it. A zero-sized area, as when
			// measured with no height in a scroll container, gets a 1x1 bitmap, as CreateBitmap
			// fails for it.
			if (m_Bitmap != null)
				m_Bitmap.Recycle();
			m_Bitmap = Bitmap.CreateBitmap(Math.Max(1, (int)m_DrawingRectF.Width()), Math.Max(1, (int)m_DrawingRectF.Height()), Bitmap.Config.Argb8888);
			m_Canvas = new Canvas();
			m_Canvas.SetBitmap(m_Bitmap);

			// Orientation follows the aspect ratio: a taller-than-wide area is vertical, and a
			// square area counts as horizontal.
			if (m_DrawingRectF.Height() > m_DrawingRectF.Width())
			{
				m_orientation = Orientation.Vertical;
			}
			else
			{
				m_orientation = Orientation.Horizontal;
			}

			Draw();
		}


		protected override void OnDraw(Canvas canvas)
		{
			if (m_bLayoutSuspended)
			{
				return;
			}

			try
			{
				// When m_repaint is false only the pointer changed. The full background, border,
				// caption and scale are then skipped, and only the value area is cleared by
				// clipping to it.
				if (m_repaint)
				{
					GraphicsHelper.GradientFillRectangle(canvas, m_DrawingRectF, BackColor, m_BackgroundGradientColor, m_BackgroundGradient);
				}
				else
				{
					if (m_displayValue.Visible && !m_displayValue.Rectangle.IsEmpty)
					{
						canvas.Save();
						canvas.ClipRect(m_displayValue.Rectangle);

						GraphicsHelper.GradientFillRectangle(canvas, m_DrawingRectF, BackColor, m_BackgroundGradientColor, m_BackgroundGradient);

						// Restores the earlier clip so the slider drawn next is not confined to
						// the value rectangle.
						canvas.Restore();
					}
				}

				RectF clientRectangle = m_DrawingRectF;

				if (m_Border.Style != BorderStyle.None && m_repaint)
				{
					clientRectangle = m_Border.Draw(canvas, m_DrawingRectF);
				}

				// Leaves an 8 pixel margin inside the border, or inside the control edge when
				// there is no border.
				clientRectangle = GraphicsHelper.InflateRect(clientRectangle, -8, -8);

				if (m_repaint && m_caption.Visible == true)
				{
					m_caption.Rectangle = CalculateCaptionRectF(canvas, clientRectangle);
					if (m_repaint)
					{
						m_caption.Draw(canvas, m_caption.Rectangle);
					}
					float captionHeight = m_caption.Rectangle.Height();
					if (m_caption.Placement == CaptionPlacement.Top)
					{
						clientRectangle.Top += captionHeight;
					}
					else
						clientRectangle.Bottom -= (captionHeight + 4); // indent the slider by 4 pixels
				}

				string displayValue = GetDisplayValue(m_internalValue);

				if (m_repaint)
				{
					if (m_displayValue.Visible)
					{
						m_displayValue.Rectangle = CalculateValueRectF(canvas, clientRectangle, m_caption.Rectangle, displayValue);
						clientRectangle.Bottom -= m_displayValue.Rectangle.Height();
						m_displayValue.Rectangle.Offset(0, 2);
					}

					if (m_orientation == Orientation.Vertical)
					{
						clientRectangle = GraphicsHelper.InflateRect(clientRectangle, -6, -6);
					}
					else
					{
						clientRectangle = GraphicsHelper.InflateRect(clientRectangle, -12, -6);
					}

					// The slider area is cached here so partial redraws (m_repaint false) reuse
					// the layout from the last full paint.
					m_invalidateRectangle = new RectF(clientRectangle);
				}

				if (m_orientation == Orientation.Vertical)
				{
					DrawVerticalSlider(canvas, m_invalidateRectangle);
				}
				else
				{
					DrawHorizontalSlider(canvas, m_invalidateRectangle);
				}

				if (m_displayValue.Visible && m_displayValue.Rectangle.IsEmpty == false)
				{
					m_displayValue.Draw(canvas, m_displayValue.Rectangle, displayValue);
				}
			}
			catch
			{
				// Any drawing error leaves a plain background instead of a half-painted control.
				GraphicsHelper.FillRectangle(canvas, m_DrawingRectF, BackColor);
			}

			// Partial mode lasts for one pass only; the next draw is a full repaint unless the
			// caller clears the flag again.
			m_repaint = true;
		}

		/// <summary>
		/// The event handler to track the mouse down event.
		/// </summary>
		private void MouseDown(MotionEvent ev)
		{
			PointF mousePosition;
			// Until the user first drags, the pointer position is derived from the value, because
			// layout may have changed since it was last calculated.
			if (m_bUseInitialValue)
			{
				mousePosition = CalculateSliderPosition(m_internalValue);
			}
			else
			{
				mousePosition = m_mousePosition;
			}

			if (m_orientation == Orientation.Horizontal)
			{
				mousePosition.Y = (m_sliderRectangle.Top + m_sliderRectangle.Height() / 2f);
			}

			m_InMove = true;
		}

		/// <summary>
		/// The event handler to track the mouse Move event.
		/// </summary>
		private void MouseMove(MotionEvent ev)
		{
			if (m_InMove)
			{
				var x = ev.GetX() - PaddingLeft;
				var y = ev.GetY() - PaddingTop;

				PointF newPoint = new PointF(x, y);

				Log.Info("MouseMove", x.ToString() + "," + y.ToString());

				if (m_InMove)
				{
					if (!m_mousePosition.Equals(newPoint))
					{
						Log.Info("MouseMove", "Not Equal");
						m_bUseInitialValue = false;
						MoveMouse(newPoint);
						Log.Info("MouseMove", m_internalValue.ToString() + "," + m_previousValue.ToString());
						// ValueChanged is raised only when the snapped index changes, not for
						// every touch movement within the same position.
						if (m_internalValue != m_previousValue)
						{
							Log.Info("MouseMove", "Drawing");
							if (m_displayValue.Visible && m_displayValue.Rectangle.IsEmpty == false)
							{
								// A second partial redraw refreshes the value text, which changed
								// along with the index.
								m_repaint = false;
								Draw();
							}

							m_previousValue = m_internalValue;

							if (valueChanged != null)
							{
								// Raised with null event args, so handlers must not rely on the
								// args.
								valueChanged(this, null);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Move mouse to the new position
		/// </summary>
		/// <param name="p">new mouse position</param>
		protected void MoveMouse(PointF p)
		{
			// A copy, so the following writes leave the previous position as it was for the
			// direction and the redraw comparison further down.
			m_previousMousePosition = new PointF(m_mousePosition.X, m_mousePosition.Y);
			m_mousePosition.X = p.X;
			m_mousePosition.Y = p.Y;

			Direction direction;
			if (m_orientation == Orientation.Vertical)
			{
				// Vertically, down the screen means a lower value; horizontally, moving left means
				// a lower value. The direction only picks which end of the scale the point is
				// clamped against.
				direction = (m_mousePosition.Y > m_previousMousePosition.Y) ? Direction.Down : Direction.Up;
			}
			else
			{
				direction = (m_mousePosition.X < m_previousMousePosition.X) ? Direction.Down : Direction.Up;
			}

			if (direction == Direction.Down)
			{
				if (m_orientation == Orientation.Vertical)
				{
					if (m_mousePosition.Y >= m_scaleRectangle.Bottom)
					{
						m_mousePosition.X = m_sliderRectangle.Left + m_sliderRectangle.Width() / 2;
						m_mousePosition.Y = m_scaleRectangle.Bottom;
					}
				}
				else if (m_orientation == Orientation.Horizontal)
				{
					if (m_mousePosition.X <= m_scaleRectangle.Left)
					{
						m_mousePosition.X = m_scaleRectangle.Left;
						m_mousePosition.Y = m_sliderRectangle.Top + m_sliderRectangle.Height() / 2;
					}
				}
			}
			else
			{
				if (m_orientation == Orientation.Vertical)
				{
					if (m_mousePosition.Y <= m_scaleRectangle.Top)
					{
						m_mousePosition.X = m_sliderRectangle.Left + m_sliderRectangle.Width() / 2;
						m_mousePosition.Y = m_scaleRectangle.Top;
					}
				}
				else if (m_orientation == Orientation.Horizontal)
				{
					if (m_mousePosition.X >= m_scaleRectangle.Right)
					{
						m_mousePosition.X = m_scaleRectangle.Right;
						m_mousePosition.Y = m_sliderRectangle.Top + m_sliderRectangle.Height() / 2;
					}
				}
			}

			double internalValue = CalculateInternalValue(m_mousePosition);

			// Values at or below 0.1 snap to the first position; above that the value is rounded
			// to the nearest index.
			if (internalValue > 0.1)
			{
				m_internalValue = (int)Math.Round(internalValue);
			}
			else
			{
				m_internalValue = 0;
			}

			// The pointer is snapped back to the exact position of the chosen index, so it jumps
			// between labels rather than following the finger.
			m_mousePosition = CalculateSliderPosition(m_internalValue);

			if (m_orientation == Orientation.Vertical)
			{
				if (m_mousePosition.Y != m_previousMousePosition.Y)
				{
					m_repaint = false;
					Draw();
				}
			}
			else
			{
				if (m_mousePosition.X != m_previousMousePosition.X)
				{
					m_repaint = false;
					Draw();
				}
			}

			m_previousMousePosition = m_mousePosition;
			m_Value = m_internalValue;
		}

		/// <summary>
		/// Mouse event handlers.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent ev)
		{
			MotionEventActions action = ev.Action;

			switch (action)
			{
				case MotionEventActions.Down:
					MouseDown(ev);
					return true;

				case MotionEventActions.Move:
					MouseMove(ev);
					return true;
			}

			return false;
		}

		/// <summary>
		/// Gets or sets the background gradient color of the control.
		/// </summary>
		public Android.Graphics.Color BackgroundGradientColor
		{
			get { return m_BackgroundGradientColor; }
			set
			{
				m_BackgroundGradientColor = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the background color gradient for this control.
		/// </summary>
		public Gradient BackgroundGradient
		{
			get { return m_BackgroundGradient; }
			set
			{
				m_BackgroundGradient = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the custom tick labels to display on the SliderSwitch scale.
		/// </summary>
		public string[] TickLabels
		{
			get { return m_TickLabels; }
			set
			{
				m_TickLabels = value;

				if (m_TickLabels != null)
				{
					// N labels give indices 0 to N-1, with the inner N-2 labels as major ticks. A
					// single label would make MaxValue equal MinValue, and the position math would
					// divide by zero.
					m_scale.MaxValue = m_TickLabels.Length - 1;
					m_scale.MajorTickCount = m_TickLabels.Length - 2;

					m_scale.Labels.Clear();

					for (int i = 0; i < m_TickLabels.Length; ++i)
					{
						m_scale.Labels.Add(new TickLabel(i, m_TickLabels[i]));
					}
				}

				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the zero-based index of the currently selected item.
		/// </summary>
		public int SelectedIndex
		{
			get { return m_Value; }
			set
			{

				int newValue = value;

				// Clamping is skipped while m_bLoading is true. The new index also becomes the
				// previous one, so the next drag reports a change from it.
				if (!m_bLoading)
				{
					if (newValue > (int)m_scale.MaxValue)
					{
						newValue = (int)m_scale.MaxValue;
					}
					if (newValue < (int)m_scale.MinValue)
					{
						newValue = (int)m_scale.MinValue;
					}
				}

				m_mousePosition = CalculateSliderPosition(newValue);
				m_previousValue = newValue;
				m_Value = newValue;
				m_internalValue = m_Value;

				Draw();
			}
		}

		/// <summary>
		/// Gets the label of the currently selected item.
		/// </summary>
		public string SelectedValue
		{
			get
			{
				try
				{
					// An out-of-range index or null labels returns an empty string instead of
					// throwing.
					return m_TickLabels[m_Value];
				}
				catch
				{
					return "";
				}
			}
		}

		/// <summary>
		/// Gets or sets the background color of the control.
		/// </summary>		
		public Android.Graphics.Color BackColor
		{
			get { return m_BackColor; }
			set
			{
				m_BackColor = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the foreground color of the control.
		/// </summary>
		public Android.Graphics.Color ForeColor
		{
			get { return m_ForeColor; }
			set
			{
				m_ForeColor = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the font of the text displayed by the control.
		/// </summary>
		public Android.Graphics.Typeface Typeface
		{
			get { return m_Typeface; }
			set
			{
				m_Typeface = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the font size of the control.
		/// </summary>
		public float FontSize
		{
			get { return m_FontSize; }
			set
			{
				m_FontSize = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the border style of the control.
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

		/// <summary>
		/// Gets or sets the border color of the control
		/// </summary>
		public Android.Graphics.Color BorderColor
		{
			get { return m_Border.Color; }
			set
			{
				m_Border.Color = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the 3DBorder shadow color of the control
		/// </summary>
		public Android.Graphics.Color BorderShadowColor
		{
			get { return m_Border.ShadowColor; }
			set
			{
				m_Border.ShadowColor = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the size of the border
		/// </summary>
		public short BorderSize
		{
			get { return m_Border.Size; }
			set
			{
				m_Border.Size = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the font of the caption text displayed by the control.
		/// </summary>
		public Android.Graphics.Typeface CaptionTypeface
		{
			get { return m_caption.Typeface; }
			set
			{
				m_caption.Typeface = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the font size of the caption text displayed by the control.
		/// </summary>
		public float CaptionFontSize
		{
			get { return m_caption.FontSize; }
			set
			{
				m_caption.FontSize = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the caption placement.
		/// </summary>
		public CaptionPlacement CaptionPlacement
		{
			get { return m_caption.Placement; }
			set
			{
				m_caption.Placement = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the caption text.
		/// </summary>
		public string CaptionText
		{
			get { return m_caption.Text; }
			set
			{
				m_caption.Text = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets if the caption is visible.
		/// </summary>
		public bool CaptionVisible
		{
			get { return m_caption.Visible; }
			set
			{
				m_caption.Visible = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the display value color.
		/// </summary>
		public Android.Graphics.Color DisplayValueColor
		{
			get { return m_displayValue.Color; }
			set
			{
				m_displayValue.Color = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the display value font.
		/// </summary>
		public Android.Graphics.Typeface DisplayValueTypeface
		{
			get { return m_displayValue.Typeface; }
			set
			{
				m_displayValue.Typeface = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the display value font size.
		/// </summary>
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
		/// Gets or sets if the display value is visible.
		/// </summary>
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
		/// Gets or sets the label font
		/// </summary>
		public Android.Graphics.Typeface LabelTypeface
		{
			get { return m_scale.LabelTypeface; }
			set
			{
				m_scale.LabelTypeface = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the label font size
		/// </summary>
		public float LabelFontSize
		{
			get { return m_scale.LabelFontSize; }
			set
			{
				m_scale.LabelFontSize = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the label color.
		/// </summary>
		public Android.Graphics.Color TickLabelColor
		{
			get { return m_scale.TickLabelColor; }
			set
			{
				m_scale.TickLabelColor = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the color of the major ticks.
		/// </summary>		
		public Android.Graphics.Color MajorTickColor
		{
			get { return m_scale.MajorTickColor; }
			set
			{
				m_scale.MajorTickColor = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the color of minor ticks.
		/// </summary>
		public Android.Graphics.Color MinorTickColor
		{
			get { return m_scale.MinorTickColor; }
			set
			{
				m_scale.MinorTickColor = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the slider slot color.
		/// </summary>
		public Android.Graphics.Color SlotColor
		{
			get { return m_SlotColor; }
			set
			{
				m_SlotColor = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the slider pointer color.
		/// </summary>
		public Android.Graphics.Color PointerColor
		{
			get { return m_PointerColor; }
			set
			{
				m_PointerColor = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the pointer height.
		/// </summary>
		public int PointerHeight
		{
			get { return m_pointerHeight; }
			set
			{
				m_pointerHeight = value;
				Draw();
			}
		}

		/// <summary>
		/// Gets or sets the linear scale.
		/// </summary>
		public LinearScale LinearScale
		{
			get { return m_scale; }
			set
			{
				m_scale = value;
			}
		}

		public void SuspendLayout()
		{
			m_bLayoutSuspended = true;
		}

		public void ResumeLayout()
		{
			m_bLayoutSuspended = false;
			Draw();
		}

		#region Private/Protected Members

		protected string GetDisplayValue(double value)
		{
			// Builds a format string such as "{0:f2}" for Precision 2, so index 3 is shown as
			// "3.00".
			var formatString = string.Format(@"0:f{0}", m_displayValue.Precision);
			var actualFormatString = "{" + formatString + "}";
			return String.Format(actualFormatString, value);
		}

		protected RectF CalculateCaptionRectF(Canvas Canvas, RectF clientRectF)
		{
			// calculate caption height
			Rect textRect = GraphicsHelper.GetStringRect(Canvas, m_caption.Text, m_caption.Typeface, m_caption.FontSize, m_caption.Color);

			// The text height plus 4 gives 2 pixels of margin above and below the caption text.
			int captionHeight = textRect.Height() + 4; // 2 pixels indent at top + 2 pixels indent at bottom

			RectF captionRectF = new RectF(
				clientRectF.Left,
				clientRectF.Top,
				clientRectF.Left + clientRectF.Width(),
				clientRectF.Top + captionHeight
			);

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

		protected RectF CalculateValueRectF(Canvas Canvas, RectF clientRectF, RectF captionRectF, string value)
		{
			// calculate display value height
			Rect textRect = GraphicsHelper.GetStringRect(Canvas, value, m_displayValue.Typeface, m_displayValue.FontSize, m_displayValue.Color);

			int displayValueHeight = textRect.Height() + 4; // 2 pixels indent at top + 2 pixels indent at bottom

			RectF displayValueRectF = new RectF(
				clientRectF.Left,
				clientRectF.Bottom - displayValueHeight,
				clientRectF.Right,
				clientRectF.Bottom
			);

			if (m_caption.Visible && !captionRectF.IsEmpty)
			{
				if (m_caption.Placement == CaptionPlacement.Bottom)
				{
					// With a bottom caption, the value area is placed 4 pixels above the caption,
					// matching the 4 pixel indent applied to the slider.
					displayValueRectF.Top = captionRectF.Top - displayValueHeight - 4;
				}
			}

			return displayValueRectF;
		}

		protected void DrawVerticalSlider(Canvas Canvas, RectF drawingRectangle)
		{
			m_scale.Placement = AxisPlacement.Left;

			m_scaleRectangle = new RectF(drawingRectangle);
			var maxLabelRectangle = m_scale.GetMaxLabelRect(Canvas);
			float widthOfScaleRectangle;
			if (m_scale.LabelsVisible)
			{
				widthOfScaleRectangle = maxLabelRectangle.Width();
			}
			else
			{
				widthOfScaleRectangle = 2;
			}

			// The scale is as wide as the widest label plus half a label height for tick marks; it
			// is then trimmed 12 pixels at top and bottom so the end labels are not clipped.
			m_scaleRectangle.Right = m_scaleRectangle.Left + widthOfScaleRectangle + 0.5f * maxLabelRectangle.Height();
			m_scaleRectangle = GraphicsHelper.InflateRect(m_scaleRectangle, 0, -12);

			m_sliderRectangle = new RectF(drawingRectangle);
			if (m_pointerHeight <= 0)
			{
				m_sliderRectangle.Left = m_scaleRectangle.Right + 2;
				m_sliderRectangle.Right = m_sliderRectangle.Left + drawingRectangle.Width() - m_scaleRectangle.Width() - 2;
			}
			else
			{
				// A positive PointerHeight fixes the slot width at the right edge, and the scale
				// is moved so it sits 2 pixels to the left of the slot.
				m_sliderRectangle.Left = drawingRectangle.Right - m_pointerHeight;
				m_sliderRectangle.Right = drawingRectangle.Right;
				m_scaleRectangle.OffsetTo(m_sliderRectangle.Left - 2 - m_scaleRectangle.Width(), m_scaleRectangle.Top);
			}

			// draw sliderrange scale
			if (m_repaint)
			{
				m_scale.Draw(Canvas, m_scaleRectangle);
			}

			// draw slot
			if (m_sliderRectangle.Width() == 0)
			{
				m_sliderRectangle.Right = m_sliderRectangle.Left + 2;
			}

			GraphicsHelper.FillRectangle(Canvas, m_sliderRectangle, m_SlotColor);

			// Slider bar
			RectF bar = new RectF(m_sliderRectangle.Left + m_sliderRectangle.Width() / 2, m_scaleRectangle.Top, m_sliderRectangle.Left + m_sliderRectangle.Width() / 2 + 2, m_scaleRectangle.Top + m_scaleRectangle.Height());

			GraphicsHelper.DrawRectangle(Canvas, bar, Color.DarkGray, 1);

			if (m_bUseInitialValue)
			{
				m_mousePosition = CalculateSliderPosition(m_Value);
			}

			// The pointer is 12 pixels along the travel axis, minus 2 on each side, and centred on
			// the current position.
			RectF pointerRectangle = new RectF(m_sliderRectangle.Left, m_sliderRectangle.Top, m_sliderRectangle.Right, m_sliderRectangle.Top + 12);
			pointerRectangle = GraphicsHelper.InflateRect(pointerRectangle, -2, -2);
			pointerRectangle.OffsetTo(pointerRectangle.Left, m_mousePosition.Y - pointerRectangle.Height() / 2);


			if (pointerRectangle.Width() == 0)
			{
				pointerRectangle.Right = pointerRectangle.Left + 2;
			}

			m_pointerRectangle = pointerRectangle;

			GraphicsHelper.FillRectangle(Canvas, pointerRectangle, m_PointerColor);

			float targetStart = pointerRectangle.Left;
			float targetEnd = pointerRectangle.Right;
			float targetY = pointerRectangle.Top + pointerRectangle.Height() / 2;
			GraphicsHelper.DrawLine(Canvas, targetStart, targetY, targetEnd, targetY, m_scale.MajorTickColor, 1);

			GraphicsHelper.DrawRectangle(Canvas, pointerRectangle, Color.Black, 1);

			RaiseDrawEvent(pointerDrawing, Canvas, m_pointerRectangle);
		}

		protected void DrawHorizontalSlider(Canvas Canvas, RectF drawingRectangle)
		{
			m_scale.Placement = AxisPlacement.Top;

			m_scaleRectangle = new RectF(drawingRectangle);

			// The scale height is based on the first label, so the scale needs at least one label
			// or this indexing throws.
			int labelHeight = GraphicsHelper.GetStringRect(Canvas, ((TickLabel)m_scale.Labels[0]).Label, m_scale.LabelTypeface, m_scale.LabelFontSize, m_scale.MajorTickColor).Height();
			int heightOfScaleRectangle;
			if (m_scale.LabelsVisible)
			{
				heightOfScaleRectangle = (int)(1.5 * labelHeight);
			}
			else
			{
				heightOfScaleRectangle = (int)(0.5 * labelHeight);
			}

			m_scaleRectangle.Bottom = m_scaleRectangle.Top + heightOfScaleRectangle;
			// Trimmed 12 pixels at each end so the end labels fit horizontally, matching the -12
			// horizontal inset applied in OnDraw.
			m_scaleRectangle = GraphicsHelper.InflateRect(m_scaleRectangle, -12, 0);

			m_sliderRectangle = new RectF(drawingRectangle);
			if (m_pointerHeight <= 0)
			{
				m_sliderRectangle.Top = m_scaleRectangle.Bottom + 2;
				m_sliderRectangle.Bottom = m_sliderRectangle.Top + drawingRectangle.Height() - m_scaleRectangle.Height() - 2;
			}
			else
			{
				m_sliderRectangle.Top = drawingRectangle.Bottom - m_pointerHeight;
				m_sliderRectangle.Bottom = drawingRectangle.Bottom;
				m_scaleRectangle.OffsetTo(m_scaleRectangle.Left, m_sliderRectangle.Top - 2 - m_scaleRectangle.Height());
			}

			// draw sliderrange scale
			if (m_repaint)
			{
				m_scale.Draw(Canvas, m_scaleRectangle);
			}

			// draw slot
			if (m_sliderRectangle.Height() == 0)
			{
				m_sliderRectangle.Bottom = m_sliderRectangle.Top + 2;
			}

			GraphicsHelper.FillRectangle(Canvas, m_sliderRectangle, m_SlotColor);

			// Slider bar
			RectF bar = new RectF(m_scaleRectangle.Left, m_sliderRectangle.Top + m_sliderRectangle.Height() / 2, m_scaleRectangle.Left + m_scaleRectangle.Width(), m_sliderRectangle.Top + m_sliderRectangle.Height() / 2 + 2);
			GraphicsHelper.DrawRectangle(Canvas, bar, Color.DarkGray, 1);

			if (m_bUseInitialValue)
			{
				m_mousePosition = CalculateSliderPosition(m_Value);
			}

			RectF pointerRectangle = new RectF(m_sliderRectangle.Left, m_sliderRectangle.Top, m_sliderRectangle.Left + 12, m_sliderRectangle.Top + m_sliderRectangle.Height());
			pointerRectangle = GraphicsHelper.InflateRect(pointerRectangle, -2, -2);
			pointerRectangle.OffsetTo(m_mousePosition.X - pointerRectangle.Width() / 2, pointerRectangle.Top);

			m_pointerRectangle = pointerRectangle;

			GraphicsHelper.FillRectangle(Canvas, pointerRectangle, m_PointerColor);

			float targetStart = pointerRectangle.Top;
			float targetEnd = pointerRectangle.Bottom;
			float targetX = (int)((pointerRectangle.Left + pointerRectangle.Right) / 2);
			GraphicsHelper.DrawLine(Canvas, targetX, targetStart, targetX, targetEnd, m_scale.MajorTickColor, 1);

			GraphicsHelper.DrawRectangle(Canvas, pointerRectangle, Color.Black, 1);

			RaiseDrawEvent(pointerDrawing, Canvas, m_pointerRectangle);
		}

		/// <summary>
		/// Calculates the position of the slider.
		/// </summary>
		protected PointF CalculateSliderPosition(int sliderValue)
		{
			// Maps an index to a point on the scale; with MinValue 0 and MaxValue 4, index 1 gives
			// percent 0.25, so vertically the point is a quarter of the way up from the scale
			// bottom. Before the first draw the scale rectangle is empty, so every index maps to
			// the same point.
			double percent = (sliderValue - (double)m_scale.MinValue) / (double)(m_scale.MaxValue - m_scale.MinValue);

			if (m_orientation == Orientation.Vertical)
			{
				var y = m_scaleRectangle.Bottom - percent * (m_scaleRectangle.Bottom - m_scaleRectangle.Top);
				return new PointF((m_sliderRectangle.Left + m_sliderRectangle.Right) / 2, (float)y);
			}
			else
			{
				var x = m_scaleRectangle.Left + percent * (m_scaleRectangle.Right - m_scaleRectangle.Left);
				return new PointF((float)x, (m_sliderRectangle.Top + m_sliderRectangle.Bottom) / 2);
			}
		}

		protected double CalculateInternalValue(PointF mousePosition)
		{
			double percent;

			if (m_orientation == Orientation.Vertical)
			{
				// Inverse of CalculateSliderPosition: a touch halfway between scale top and bottom
				// with five labels (MaxValue 4) yields 2.0. The result is not clamped, so a touch
				// outside the scale can give values below MinValue or above MaxValue.
				percent = (double)(m_scaleRectangle.Bottom - mousePosition.Y) / (double)(m_scaleRectangle.Bottom - m_scaleRectangle.Top);
			}
			else
			{
				percent = (double)(mousePosition.X - m_scaleRectangle.Left) / (double)(m_scaleRectangle.Right - m_scaleRectangle.Left);
			}

			return (double)m_scale.MinValue + percent * (double)(m_scale.MaxValue - m_scale.MinValue);
		}
		#endregion
	}
}
