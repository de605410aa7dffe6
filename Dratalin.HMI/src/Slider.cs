/*
 * Draws a draggable slider on an Android SurfaceView, with a linear tick scale, an optional
 * caption and a numeric readout, and turns touch drags into a value snapped to a step grid. All
 * painting goes to an off-screen bitmap sized in OnLayout: Draw renders it through OnDraw and then
 * copies it onto the surface canvas, but only while the surface exists. A touch Down arms
 * dragging, and each Move maps the finger position to a value through the scale rectangle, snaps
 * it by direction and step size, moves the pointer and redraws. ValueChanged is raised when the
 * snapped value differs from the last reported one. The Value setter and the MinValue and MaxValue
 * properties work the other way, from value to pointer position, and all of these paths share four
 * value fields that must stay in step.
 */
#region Using Directives

using System;
using System.Timers;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

#endregion

namespace Dratalin.HMI
{
    /// <summary>
    /// Implements ISurfaceHolderCallback so the surface holder reports creation and destruction to
    /// it. Draw checks m_SurfaceDestroyed, which starts true, so nothing reaches the screen until
    /// SurfaceCreated runs.
    /// </summary>
    public class Slider : SurfaceView, ISurfaceHolderCallback
    {
        #region Types
        /// <summary>
        /// Picked in OnLayout from the drawing area's shape: taller than wide gives Vertical, and
        /// anything else, including a square, gives Horizontal.
        /// </summary>
        private enum Orientation
        {
            Horizontal = 0,
            Vertical = 1
        };

        #endregion

        #region Constructors

        /// <summary>
        /// The order matters. UpdateValueList must run before AdjustInputValue, which reads the
        /// value list. m_bUseInitialValue is then set so the draw methods place the pointer from
        /// m_Value until the first drag. Loading ends once the initial values are set, so later
        /// Value assignments are clamped and snapped.
        /// </summary>
        public Slider(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            // Registering for surface callbacks is what lets SurfaceCreated clear
            // m_SurfaceDestroyed. Without it, Draw would never paint.
            m_Surface_Holder = this.Holder;
            m_Surface_Holder.AddCallback(this);


            // In Discrete mode MoveMouse jumps the pointer to the snapped value's position after
            // each drag step.
            m_movement = Movement.Discrete;
            m_caption = new Caption();

            m_displayValue = new ReadOnlyDisplay();
            m_displayValue.Precision = 0;
            m_displayValue.Visible = true;
            m_previousValue = 0;
            m_stepSize = 1;

            // The placement given here is overwritten on every draw, set to Left or Top by
            // orientation.
            m_scale = new LinearScale(AxisPlacement.Left);
            m_bShowTicks = true;
            m_scale.LabelsVisible = true;
            m_scale.LabelPrecision = 0;
            m_previousMousePosition = new PointF(0, 0);
            m_bUseInitialValue = false;
            m_bLoading = true;

            m_orientation = Orientation.Horizontal;
            // All three values start at the scale's minimum, as LinearScale defines it.
            m_internalValue = m_Value = m_outputValue = (double)m_scale.MinValue;
            UpdateValueList();

            m_bUseInitialValue = true;

            if (m_Value > (double)m_scale.MaxValue)
            {
                m_Value = (double)m_scale.MaxValue;
            }

            if (m_Value < (double)m_scale.MinValue)
            {
                m_Value = (double)m_scale.MinValue;
            }

            // The scale and slider rectangles are still empty here, so this position is not a real
            // screen point. The draw methods recompute it from m_Value while m_bUseInitialValue is
            // true.
            m_mousePosition = CalculateSliderPosition(m_Value);
            // Snaps down to the largest step-grid entry not above m_Value.
            m_internalValue = AdjustInputValue(m_Value);
            m_previousValue = m_internalValue;
            m_bLoading = false;
        }

        #endregion

        #region Rectangle Variables

        /// <summary>
        /// m_scaleRectangle is the tick scale's band along the slot, m_sliderRectangle is the slot
        /// itself, and m_pointerRectangle is the last drawn pointer. The draw methods rebuild all
        /// three, and value mapping and touch clamping read them.
        /// </summary>
        private RectF m_scaleRectangle = new RectF();
        private RectF m_sliderRectangle = new RectF();
        private RectF m_pointerRectangle = new RectF();

        #endregion


        #region Border Variables

        private Border m_Border = new Border();

        #endregion

        #region Color Variables

        private Color m_SlotColor = Color.WhiteSmoke;
        private Color m_PointerColor = Color.WhiteSmoke;
        private Color m_ForeColor = Color.Black;
        private Color m_BackColor = Color.White;
        private Color m_BackgroundGradientColor = Color.White;

        #endregion

        #region Scaling Variables

        private bool m_bShowTicks;
        private LinearScale m_scale;


        #endregion

        #region Pointer Variables

        private Orientation m_orientation;
        private PointF m_mousePosition;
        /// <summary>
        /// Fires once, because its handler stops it before showing the message.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer();

        #endregion

        #region Movement Variables

        /// <summary>
        /// While true, the draw methods place the pointer from m_Value. The first move to a new
        /// position clears it, and after that the pointer follows m_mousePosition.
        /// </summary>
        private bool m_bUseInitialValue;

        #endregion

        #region Value Variables

        /// <summary>
        /// True only during the constructor. While it is set, the Value setter skips clamping and
        /// snapping.
        /// </summary>
        private bool m_bLoading;
        /// <summary>
        /// Backing delegate for ValueChanged, invoked only from MouseMove.
        /// </summary>
        EventHandler m_valueChanged;
        /// <summary>
        /// m_internalValue is the working value during a drag and m_Value is what the Value
        /// property returns. m_outputValue is the last value produced by a drag or a set, and
        /// m_previousValue is the last value reported, which MoveMouse uses as the snapping anchor.
        /// </summary>
        double m_internalValue;
        double m_Value;
        double m_outputValue;
        double m_previousValue;
        /// <summary>
        /// Spacing of the step grid. At 1 or below, MoveMouse snaps arithmetically; above 1, it
        /// snaps to entries of m_valueList.
        /// </summary>
        double m_stepSize;

        private Caption m_caption;
        private ReadOnlyDisplay m_displayValue;
        /// <summary>
        /// Ascending step grid from MinValue, built by UpdateValueList. It is read by
        /// AdjustInputValue and by the snapping for steps larger than 1.
        /// </summary>
        private decimal[] m_valueList;
        private Movement m_movement;

        /// <summary>
        /// True means a full repaint of background, border, caption, scale and layout rectangles.
        /// The drag path sets it false before calling Draw, so only the readout area and the slider
        /// are painted over the existing bitmap. OnDraw sets it back to true at the end.
        /// </summary>
        bool m_repaint = true;
        /// <summary>
        /// Starts true, so Draw paints nothing until the surface has been created.
        /// </summary>
        private bool m_SurfaceDestroyed = true;

        /// <summary>
        /// Draw holds drawLock while rendering into the bitmap and syncLock while copying the
        /// bitmap onto the surface canvas.
        /// </summary>
        private readonly object drawLock = new object();
        private readonly object syncLock = new object();
        #endregion

        #region Style Variables

        /// <summary>
        /// At 0 or below, the slot fills the space beside the scale. Above 0, the slot is a band
        /// this many pixels thick at the right edge (vertical) or the bottom edge (horizontal), and
        /// the scale is moved next to it.
        /// </summary>
        private int m_pointerHeight;
        private Typeface m_Typeface;
        private float m_FontSize;
        private Gradient m_BackgroundGradient;

        #endregion

        #region Mouse Variables

        PointF m_previousMousePosition;

        #endregion

        #region Canvas and Draw variables

        /// <summary>
        /// Makes OnDraw return without painting. ResumeLayout clears it and redraws.
        /// </summary>
        private bool m_bLayoutSuspended;

        /// <summary>
        /// Set by a touch Down. MouseMove ignores moves until it is set.
        /// </summary>
        private bool m_InMove;
        /// <summary>
        /// Content area inside the padding, with its origin at 0,0. It matches m_Bitmap's size
        /// unless it is empty.
        /// </summary>
        private RectF m_DrawingRectF;
        /// <summary>
        /// Area handed to the slider draw methods. It is computed only on full repaints and reused
        /// by partial ones, so the slider stays in the same place between them.
        /// </summary>
        private RectF m_invalidateRectangle = new RectF();
        #endregion

        #region Surface Variables
        /// <summary>
        /// Draw returns at once while this is set. A setter called from a PointerDrawing handler
        /// during a draw therefore paints nothing.
        /// </summary>
        private bool m_Drawing;
        private ISurfaceHolder m_Surface_Holder;
        /// <summary>
        /// Off-screen buffer. OnDraw paints into m_Canvas, which targets this bitmap, and Draw
        /// copies the bitmap to the surface at the padding offset.
        /// </summary>
        private Bitmap m_Bitmap;
        private Canvas m_Canvas;
        #endregion


        #region Methods

        #region Surface Methods

        /// <summary>
        /// Clears the destroyed flag before drawing, because Draw does nothing while it is set. It
        /// then starts a one-second timer whose handler shows a message.
        /// </summary>
        public void SurfaceCreated(ISurfaceHolder holder)
        {
            m_SurfaceDestroyed = false;
            Draw();
            timer.Interval = 1000; //1 second
            timer.Elapsed += new ElapsedEventHandler(timer_Tick);
            timer.Start();


        }
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the message is posted to
        /// the UI thread through the hosting Activity. Context must be an Activity, or the cast
        /// throws.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            Activity a = (Activity)Context;
            a.RunOnUiThread(() =>
                                {
                                    Message.Show(Context,
                                                 "Thank you for trying the Dratalin Software, LLC Instrumentation controls");
                                });

        }

        /// <summary>
        /// Renders the whole control into the off-screen bitmap, then locks the surface canvas and
        /// copies the bitmap onto it at the left and top padding. LockCanvas can return null, and
        /// then nothing is copied or posted. The finally block posts any locked canvas and clears
        /// m_Drawing even if OnDraw or the copy throws.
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
                    canvas = m_Surface_Holder.LockCanvas();
                    lock (syncLock)
                    {
                        if (canvas != null)
                        {
                            canvas.DrawBitmap(m_Bitmap, PaddingLeft, PaddingTop, null);
                        }

                    }
                }
                finally
                {
                    if (canvas != null) m_Surface_Holder.UnlockCanvasAndPost(canvas);
                    m_Drawing = false;
                }
            }
        }


        /// <summary>
        /// After this, Draw does nothing until SurfaceCreated runs again. Setters can still be
        /// called and only store their values.
        /// </summary>
        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            m_SurfaceDestroyed = true;
        }

        /// <summary>
        /// The bitmap is resized in OnLayout, not here.
        /// </summary>
        public void SurfaceChanged(ISurfaceHolder holder,
                           global::Android.Graphics.Format format, int w, int h)
        {

        }

        /// <summary>
        /// Each measure spec is also passed as the desired size, and the result goes straight to
        /// SetMeasuredDimension with no content-based size.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var measuredWidth = ResolveSize(widthMeasureSpec, widthMeasureSpec);
            var measuredHeight = ResolveSize(heightMeasureSpec, heightMeasureSpec);

            SetMeasuredDimension(measuredWidth, measuredHeight);
        }

        /// <summary>
        /// On every layout pass, rebuilds the drawing area and the off-screen bitmap, picks the
        /// orientation from the area's shape and redraws.
        /// </summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
            // Size of the view minus its padding on each side, placed at 0,0 because the bitmap is
            // copied at the padding offset.
            m_DrawingRectF = new RectF(0, 0, Right - PaddingRight - Left - PaddingLeft,
                                       Bottom - PaddingBottom - Top - PaddingTop);
            // The old bitmap is freed before the new one replaces it. A zero-sized area, as when
            // measured with no height in a scroll container, gets a 1x1 bitmap, as CreateBitmap
            // fails for it.
            if (m_Bitmap != null)
                m_Bitmap.Recycle();
            m_Bitmap = Bitmap.CreateBitmap(Math.Max(1, (int)m_DrawingRectF.Width()), Math.Max(1, (int)m_DrawingRectF.Height()), Bitmap.Config.Argb8888);
            m_Canvas = new Canvas();
            m_Canvas.SetBitmap(m_Bitmap);
            // A square area, or the 1x1 fallback, counts as horizontal.
            if (m_DrawingRectF.Height() > m_DrawingRectF.Width())
            {
                this.m_orientation = Orientation.Vertical;
            }
            else
            {
                this.m_orientation = Orientation.Horizontal;
            }
            Draw();
        }

        /// <summary>
        /// Paints in layers from the outside in: background, border, an 8-pixel inset, caption,
        /// readout area, then the slider in the space left, and finally the readout text. Each
        /// layer takes its area off clientRectF, so later layers fit into what remains. On a
        /// partial repaint the layout steps are skipped, and the slider is drawn into the
        /// m_invalidateRectangle kept from the last full repaint.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            // Nothing is painted while layout is suspended, and the bitmap keeps its last content.
            if (m_bLayoutSuspended)
                return;
            

            try
            {
                if (m_repaint)
                {
                    //background & other controls
                    GraphicsHelper.GradientFillRectangle(canvas, m_DrawingRectF, BackColor, m_BackgroundGradientColor,
                                                         m_BackgroundGradient);
                }
                else
                {
                    // On a partial repaint, only the readout is cleared, because its text changes
                    // with the value while the rest of the background stays as painted.
                    if (m_displayValue.Visible && (!m_displayValue.Rectangle.IsEmpty))
                    {
                        // Clipping to the readout lets the background fill be limited to that
                        // area; Restore then puts back the previous clip.
                        canvas.Save();
                        canvas.ClipRect(m_displayValue.Rectangle);
                        GraphicsHelper.GradientFillRectangle(canvas, m_DrawingRectF, BackColor,
                                                             m_BackgroundGradientColor, m_BackgroundGradient);
                        canvas.Restore();
                    }
                }
                RectF clientRectF = m_DrawingRectF;

                //border
                if (m_Border.Style != BorderStyle.None && m_repaint)
                    clientRectF = m_Border.Draw(canvas, m_DrawingRectF);

                // Keeps an 8-pixel margin on each side inside the border.
                clientRectF = GraphicsHelper.InflateRect(clientRectF, -8, -8);

                if (m_repaint)
                {
                    if (m_caption.Visible)
                    {
                        // Placed at the top or bottom of the inset area and sized to the caption
                        // text.
                        m_caption.Rectangle = CalculateCaptionRectF(canvas, clientRectF);

                        if (m_repaint)
                            m_caption.Draw(canvas, m_caption.Rectangle);

                        float captionHeight = m_caption.Rectangle.Height();
                        // A top caption moves the area's top down by its height. A bottom caption
                        // takes its height plus a 4-pixel gap off the bottom.
                        if (m_caption.Placement == CaptionPlacement.Top)
                        {
                            clientRectF.Top += captionHeight;
                        }
                        else
                        {
                            clientRectF.Bottom -= (captionHeight + 4);

                        }
                    }
                }
                // Formatted once and used both to size the readout rectangle and to draw it, so
                // the two match.
                string displayValue = GetDisplayValue(m_internalValue);

                if (m_repaint)
                {
                    if (m_displayValue.Visible)
                    {
                        // The readout takes a band at the bottom of what is left, so the slider
                        // sits above it.
                        m_displayValue.Rectangle = CalculateValueRectF(canvas, clientRectF, m_caption.Rectangle,
                                                                       displayValue);

                        clientRectF.Bottom -= m_displayValue.Rectangle.Height();

                        // Moves the readout band 2 pixels down after its height has been taken off
                        // the slider area.
                        m_displayValue.Rectangle.Offset(0, 2);
                    }

                    // Without ticks, or in vertical layout, the slider area loses 6 pixels on each
                    // side. A horizontal layout with ticks loses 12 pixels left and right and 6
                    // top and bottom.
                    if (!m_bShowTicks)
                    {
                        clientRectF = GraphicsHelper.InflateRect(clientRectF, -6, -6);
                    }
                    else if (m_orientation == Orientation.Vertical)
                    {
                        clientRectF = GraphicsHelper.InflateRect(clientRectF, -6, -6);
                    }
                    else
                    {
                        clientRectF = GraphicsHelper.InflateRect(clientRectF, -12, -6);
                    }

                    // A copy, so this kept rectangle does not share an object with clientRectF.
                    m_invalidateRectangle = new RectF(clientRectF);
                }

                //draw slider
                if (m_orientation == Orientation.Vertical)
                {
                    DrawVerticalSlider(canvas, m_invalidateRectangle);
                }
                else
                {
                    DrawHorizontalSlider(canvas, m_invalidateRectangle);
                }

                //value display
                if (m_displayValue.Visible && (!m_displayValue.Rectangle.IsEmpty))
                {
                    // Drawn last, with the same string that sized its rectangle.
                    m_displayValue.Draw(canvas, m_displayValue.Rectangle, displayValue);
                }
            }
            catch
            {
                // If anything throws while painting, the whole area is filled with BackColor
                // instead of being left half drawn.
                GraphicsHelper.FillRectangle(canvas, m_DrawingRectF, BackColor);
            }

            // Every draw, full or partial, ends by setting the flag back. Only a Draw that the
            // drag path explicitly requests is partial.
            m_repaint = true;
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Only Down and Move are consumed. Returning true for Down is what makes Android deliver
        /// the following Move events, and Up, Cancel and other actions return false.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent ev)
        {
            MotionEventActions action = ev.Action;


            switch (action)
            {
                case MotionEventActions.Down:
                    MouseDown(ev);
                    break;
                case MotionEventActions.Move:
                    MouseMove(ev);
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Arms dragging. The value changes only on the Move events that follow.
        /// </summary>
        private void MouseDown(MotionEvent ev)
        {
            PointF point;
            if (m_bUseInitialValue)
            {
                point = CalculateSliderPosition(m_internalValue);
            }
            else
            {
                point = m_mousePosition;
            }

            if (m_orientation == (Orientation.Horizontal))
            {
                point.Y = m_sliderRectangle.Top + m_sliderRectangle.Height() / 2;
            }

            m_InMove = true;
        }

        /// <summary>
        /// Converts the touch to bitmap coordinates and hands it to MoveMouse when it differs from
        /// the current pointer position. If the snapped value differs from the last reported one,
        /// it redraws the readout and raises ValueChanged.
        /// </summary>
        private void MouseMove(MotionEvent ev)
        {
            if (m_InMove)
            {
                // Padding is subtracted because the bitmap is drawn at the padding offset, so
                // bitmap coordinates start there.
                var pX = ev.GetX() - PaddingLeft;
                var pY = ev.GetY() - PaddingTop;
               
                var point = new PointF(pX, pY);


                if ((m_InMove) && (m_mousePosition != point))
                {
                    // The first real move stops the draw methods from placing the pointer from
                    // m_Value.
                    m_bUseInitialValue = false;
                    MoveMouse(point);

                    if (m_outputValue != m_previousValue)
                    {
                        // The readout is redrawn here so it shows the new value, using another
                        // partial draw.
                        if (m_displayValue.Visible && (!m_displayValue.Rectangle.IsEmpty))
                        {
                            m_repaint = false;
                            Draw();
                        }
                        // Updated before the event is raised, so the next move compares against
                        // the value just reported.
                        m_previousValue = m_outputValue;

                        if (m_valueChanged != null)
                        {
                            // Raised with null EventArgs, so handlers read Value for the new
                            // number.
                            m_valueChanged(this, null);
                        }
                    }
                }
            }
        }

        #region Event Raising

        /// <summary>
        /// Turns a touch point into a snapped value and a pointer position. It clamps the point at
        /// the scale end it is moving toward, maps it to a raw value, and snaps that by direction
        /// relative to m_previousValue. In Discrete mode it then moves the pointer to the snapped
        /// value. It redraws partially if the pointer moved on screen, and finally stores the
        /// result in m_Value and m_outputValue.
        /// </summary>
        protected void MoveMouse(PointF p)
        {
            // A new PointF is needed because the next lines change m_mousePosition's fields in
            // place.
            m_previousMousePosition = new PointF(m_mousePosition.X, m_mousePosition.Y);

            m_mousePosition.X = p.X;
            m_mousePosition.Y = p.Y;

            Direction direction;
            // Vertical: moving down the screen is Down, toward the minimum at the bottom.
            // Horizontal: moving left is Down. No movement along the axis counts as Up.
            if (this.m_orientation == Orientation.Vertical)
            {
                direction = (m_mousePosition.Y > m_previousMousePosition.Y) ? Direction.Down : Direction.Up;
            }
            else
            {
                direction = (m_mousePosition.X < m_previousMousePosition.X) ? Direction.Down : Direction.Up;
            }

            //point must stay in boundary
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


            // Horizontal example: scale band left 20, right 220, range 0 to 100, X 120 gives a
            // ratio of 0.5 and a value of 50.
            m_internalValue = CalculateInternalValue(m_mousePosition);

            // m_outputValue still holds the previous move's value, so this comparison tells
            // whether the raw value went down.
            if (m_outputValue > m_internalValue) //decrease internal value
            {
                if (m_stepSize <= 1)
                {
                    if (m_internalValue < m_previousValue)
                    {
                        // For steps up to 1, a decreasing value snaps to a step counted down from
                        // the next whole number. Example: value 4.3, step 0.25: whole = 5,
                        // distance = 0.7, steps = 2, result 5 - 0.5 = 4.5.
                        double whole = Math.Ceiling(m_internalValue);
                        double distance = whole - m_internalValue;
                        int steps = (int)(distance / m_stepSize);
                        m_internalValue = whole - m_stepSize * steps;
                    }
                    else
                    {
                        // A decrease that does not go below the last reported value keeps that
                        // value.
                        m_internalValue = m_previousValue;
                    }
                }
                else //STEP SIZE > 1
                {
                    // Scans upward from the minimum for the first grid entry between the new raw
                    // value and the last reported one. That entry becomes the value; if none
                    // matches, the value stays at m_previousValue. Example, grid 0, 5, 10, 15 with
                    // previous value 10: raw 7.2 gives 10, and raw 4.9 gives 5.
                    double snappedValue = m_internalValue;
                    for (int i = 0; i < m_valueList.Length; i++)
                    {
                        if (m_internalValue <= (double)m_valueList[i] &&
                            m_previousValue >= (double)m_valueList[i])
                        {
                            snappedValue = (double)m_valueList[i];
                            break;
                        }
                        else
                        {
                            snappedValue = m_previousValue;
                        }
                    }

                    m_internalValue = snappedValue;
                }
            }
            else //IncreaseValue
            {
                if (m_stepSize <= 1)
                {
                    if (m_internalValue > m_previousValue)
                    {
                        // Mirror of the decrease case: snaps down from the whole number below.
                        // Example: value 4.3, step 0.25: whole = 4, distance = 0.3, steps = 1,
                        // result 4.25.
                        double whole = Math.Floor(m_internalValue);
                        double distance = m_internalValue - whole;
                        int steps = (int)(distance / m_stepSize);
                        m_internalValue = whole + m_stepSize * steps;
                    }
                    else
                    {
                        // An increase that does not go above the last reported value keeps that
                        // value.
                        m_internalValue = m_previousValue;
                    }
                }
                else //STEP SIZE > 1
                {
                    // Scans downward from the top for the first grid entry between the last
                    // reported value and the new raw value. If none matches, the value stays at
                    // m_previousValue. Example, grid 0, 5, 10, 15 with previous value 10: raw 12
                    // gives 10, and raw 15.3 gives 15.
                    double snappedValue = m_internalValue;
                    for (int i = m_valueList.Length - 1; i >= 0; i--)
                    {
                        if (m_internalValue >= (double)m_valueList[i] &&
                            m_previousValue <= (double)m_valueList[i])
                        {
                            snappedValue = (double)m_valueList[i];
                            break;
                        }
                        else
                        {
                            snappedValue = m_previousValue;
                        }
                    }

                    m_internalValue = snappedValue;
                }
            }

            // In Discrete mode the pointer jumps to the snapped value's position. In other modes
            // it stays under the finger while the value is still snapped.
            if (m_movement == Movement.Discrete)
            {
                m_mousePosition = CalculateSliderPosition(m_internalValue);
            }

            // Repaints partially only when the pointer moved along the axis compared with the
            // position saved at the start.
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

            // Assigns the same object, so both fields share one PointF until the next call
            // replaces m_previousMousePosition before changing m_mousePosition.
            m_previousMousePosition = m_mousePosition;

            // Both fields take the snapped value. MouseMove then compares m_outputValue with
            // m_previousValue to decide whether to report a change.
            m_Value = m_internalValue;
            m_outputValue = m_internalValue;

        }

        #region Event Handling for the ValueChanged Event

        /// <summary>
        /// Raised only from MouseMove, after a drag changes the snapped value. Setting Value does
        /// not raise it.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add { m_valueChanged += value; }
            remove { m_valueChanged -= value; }
        }

        #endregion

        #region Event Handling for the PointerDrawing Event

        /// <summary>
        /// Raised at the end of each slider draw with the canvas and the pointer rectangle.
        /// Anything a handler paints lands on top of the pointer in the off-screen bitmap.
        /// </summary>
        public event EventHandler PointerDrawing
        {
            add { m_pointerDrawing += value; }
            remove { m_pointerDrawing -= value; }
        }

        EventHandler m_pointerDrawing;
        #endregion

        #endregion

        /// <summary>
        /// DrawEventArgs is built only when there are subscribers.
        /// </summary>
        protected void RaiseDrawEvent(EventHandler outputEvent, Canvas Canvas, RectF rc)
        {
            if (outputEvent != null)
            {
                var args = new DrawEventArgs(Canvas, rc);
                outputEvent(this, args);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Outside construction, the new value is clamped to the scale range and then snapped down
        /// to the step grid. Example, range 0 to 100, step 10: setting 123 gives 100, and setting
        /// 47 gives 40. The pointer is moved and the control redrawn, but ValueChanged is not
        /// raised.
        /// </summary>
        public double Value
        {
            get { return m_Value; }
            set
            {
                double val = value;

                if (!m_bLoading)
                {
                    if (val > (double)m_scale.MaxValue)
                        val = (double)m_scale.MaxValue;

                    if (val < (double)m_scale.MinValue)
                        val = (double)m_scale.MinValue;

                    val = AdjustInputValue(val);
                }

                // Uses the current scale and slot rectangles, so before the first layout this is
                // not a real screen point.
                m_mousePosition = CalculateSliderPosition(val);
                m_Value = val;
                m_internalValue = m_Value;

                Draw();

                // m_previousValue receives the new value too, so the next drag snaps and reports
                // changes from it.
                m_previousValue = m_internalValue;
                m_outputValue = m_internalValue;
            }
        }

        #region Color Properties

        /// <summary>
        /// Like the other appearance setters here, it stores the value and redraws with Draw.
        /// Before the surface exists, the value is only stored and appears on the first draw.
        /// </summary>
        public Color BackgroundGradientColor
        {

            get { return m_BackgroundGradientColor; }
            set
            {
                m_BackgroundGradientColor = value;
                Draw();
            }
        }

        /// <summary>
        /// Passed to GradientFillRectangle together with BackColor and BackgroundGradientColor
        /// whenever the background is filled.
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
        /// Also fills the whole area when OnDraw catches an exception.
        /// </summary>
        public Color BackColor
        {
            get { return m_BackColor; }
            set
            {
                m_BackColor = value;
                Draw();
            }
        }

        public Color ForeColor
        {
            get { return m_ForeColor; }
            set
            {
                m_ForeColor = value;
                Draw();
            }
        }
        #endregion

        #region Style Properties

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

        #region Border Properties

        /// <summary>
        /// With None, the border is skipped and the full area stays available for the contents.
        /// With any other style, the rectangle returned by m_Border.Draw becomes the new content
        /// area.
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

        public Color BorderColor
        {
            get { return m_Border.Color; }
            set
            {
                m_Border.Color = value;
                Draw();
            }
        }

        public Color BorderShadowColor
        {
            get { return m_Border.ShadowColor; }
            set
            {
                m_Border.ShadowColor = value;
                Draw();
            }
        }

        public short BorderSize
        {
            get { return m_Border.Size; }
            set
            {
                m_Border.Size = value;
                Draw();
            }
        }

        #endregion

        #region Caption Properties

        public Typeface CaptionTypeface
        {
            get { return m_caption.Typeface; }
            set
            {
                m_caption.Typeface = value;
                Draw();
            }
        }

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
        /// Top takes the caption's height off the top of the content area. Bottom takes that height
        /// plus 4 pixels off the bottom, and the readout's top is set from the caption's top.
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
        /// When false, OnDraw neither sizes nor draws the caption, and the readout ignores the
        /// caption rectangle.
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

        #endregion

        #region Value Display Properties

        public Color DisplayValueColor
        {
            get { return m_displayValue.Color; }
            set
            {
                m_displayValue.Color = value;
                Draw();
            }
        }

        public Typeface DisplayValueTypeface
        {
            get { return m_displayValue.Typeface; }
            set
            {
                m_displayValue.Typeface = value;
                Draw();
            }
        }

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
        /// Number of digits after the decimal point in the readout, used by GetDisplayValue.
        /// </summary>
        public int DisplayValuePrecision
        {
            get { return m_displayValue.Precision; }
            set
            {
                m_displayValue.Precision = value;
                Draw();
            }
        }

        /// <summary>
        /// When false, the readout is neither sized nor drawn, and the drag path skips its extra
        /// partial redraw.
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

        #endregion

        #region Scale Properties

        /// <summary>
        /// Raising MinValue rebuilds the step list, then sets Value again, which pulls the whole
        /// value up to it and redraws.
        /// </summary>
        public decimal MinValue
        {
            get { return m_scale.MinValue; }
            set
            {
                m_scale.MinValue = value;
                UpdateValueList();
                // Going through the setter also snaps the current value to the rebuilt grid.
                Value = m_internalValue;
            }
        }

        /// <summary>
        /// Lowering MaxValue rebuilds the step list, then sets Value again, which pulls the whole
        /// value down to it and redraws.
        /// </summary>
        public decimal MaxValue
        {
            get { return m_scale.MaxValue; }
            set
            {
                m_scale.MaxValue = value;
                UpdateValueList();
                Value = m_internalValue;
            }
        }

        public int MajorTickCount
        {
            set
            {
                m_scale.MajorTickCount = value;
                Draw();
            }

            get { return m_scale.MajorTickCount; }
        }

        public int MinorTickCount
        {
            set
            {
                m_scale.MinorTickCount = value;
                Draw();
            }

            get { return m_scale.MinorTickCount; }
        }

        /// <summary>
        /// Read only by MoveMouse. The setter does not redraw, because the mode has no effect until
        /// the next drag.
        /// </summary>
        public Movement Movement
        {
            get { return m_movement; }
            set { m_movement = value; }
        }

        /// <summary>
        /// Rebuilds the step grid but does not change the current value or redraw. The new grid
        /// applies from the next drag or Value assignment.
        /// </summary>
        public double StepSize
        {
            get { return m_stepSize; }
            set
            {
                m_stepSize = value;
                UpdateValueList();
            }
        }

        /// <summary>
        /// Hiding ticks also hides the labels. Showing ticks again leaves the labels hidden until
        /// ShowLabels is set.
        /// </summary>
        public bool ShowTicks
        {
            get { return m_bShowTicks; }

            set
            {
                m_bShowTicks = value;
                if (!value)
                    m_scale.LabelsVisible = value;

                Draw();
            }
        }

        /// <summary>
        /// Labels show only while ticks show. In vertical layout, the widest label sets the scale
        /// band's width.
        /// </summary>
        public bool ShowLabels
        {
            get { return m_scale.LabelsVisible; }
            set
            {
                m_scale.LabelsVisible = value;
                Draw();
            }
        }

        public int LabelPrecision
        {
            get { return m_scale.LabelPrecision; }
            set
            {
                m_scale.LabelPrecision = value;
                Draw();
            }
        }

        #region Label Style Properties

        public Typeface LabelTypeface
        {
            get { return m_scale.LabelTypeface; }
            set
            {
                m_scale.LabelTypeface = value;
                Draw();
            }
        }

        public float LabelFontSize
        {
            get { return m_scale.LabelFontSize; }
            set
            {
                m_scale.LabelFontSize = value;
                Draw();
            }
        }

        public Color TickLabelColor
        {
            get { return m_scale.TickLabelColor; }
            set
            {
                m_scale.TickLabelColor = value;
                Draw();
            }
        }

        #endregion

        #region TickMark Style Properties

        public Color MajorTickColor
        {
            get { return m_scale.MajorTickColor; }
            set
            {
                m_scale.MajorTickColor = value;
                Draw();
            }
        }

        public Color MinorTickColor
        {
            get { return m_scale.MinorTickColor; }
            set
            {
                m_scale.MinorTickColor = value;
                Draw();
            }
        }

        #endregion
        #endregion

        #region Pointer Style Properties

        public Color SlotColor
        {
            get { return m_SlotColor; }
            set
            {
                m_SlotColor = value;
                Draw();
            }
        }

        public Color PointerColor
        {
            get { return m_PointerColor; }
            set
            {
                m_PointerColor = value;
                Draw();
            }
        }

        /// <summary>
        /// Thickness of a fixed-size slot. At 0 or below, the slot fills the space beside the
        /// scale.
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
        #endregion
        #endregion

        /// <summary>
        /// Replacing the scale neither rebuilds the step grid nor redraws. Assigning MinValue or
        /// MaxValue does both.
        /// </summary>
        public LinearScale LinearScale
        {
            get { return m_scale; }
            set { m_scale = value; }
        }
        #endregion

        #region Layout Methods

        /// <summary>
        /// Lets several properties be set with one paint: the draws their setters request paint
        /// nothing new until ResumeLayout.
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


        /// <summary>
        /// Precision 2 builds "{0:f2}", so 3.14159 shows as "3.14". A zero snapped from a
        /// negative range (Math.Ceiling of -0.3, or -5 + 5 in the step list) is negative zero,
        /// shown as "0" rather than "-0".
        /// </summary>
        protected string GetDisplayValue(double value)
        {

            string format = string.Format("0:f{0}", m_displayValue.Precision);
            string formatString = "{" + format + "}";
            return string.Format(formatString, value == 0 ? 0 : value);
        }

        /// <summary>
        /// Builds a band as wide as the content area and as tall as the caption text plus 4 pixels.
        /// It sits at the top moved down 1 pixel, or at the bottom moved up 1. Example: text 14
        /// pixels high gives an 18-pixel band.
        /// </summary>
        protected RectF CalculateCaptionRectF(Canvas Canvas, RectF clientRectF)
        {
            Rect bounds = GraphicsHelper.GetStringRect(Canvas, m_caption.Text, m_caption.Typeface, m_caption.FontSize,
                                                       m_caption.Color);

            int height = bounds.Height() + 4;
            var captionRectF = new RectF(clientRectF.Left, clientRectF.Top, clientRectF.Left + clientRectF.Width(), clientRectF.Top + height);

            if (m_caption.Placement == CaptionPlacement.Top)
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
        /// Builds a band across the bottom of the content area, as tall as the formatted value's
        /// height plus 4 pixels. With a visible bottom caption, the band's top edge is instead set
        /// to that height plus 4 pixels above the caption's top.
        /// </summary>
        protected RectF CalculateValueRectF(Canvas Canvas, RectF clientRectF, RectF captionRectF, String value)
        {
            Rect bounds = GraphicsHelper.GetStringRect(Canvas, value.ToString(), m_displayValue.Typeface,
                                                       m_displayValue.FontSize, m_displayValue.Color);

            int height = bounds.Height() + 4;
            var valueRectF = new RectF(clientRectF.Left, clientRectF.Bottom - height, clientRectF.Right, clientRectF.Bottom);

            if (m_caption.Visible && !captionRectF.IsEmpty)
            {
                if (m_caption.Placement == CaptionPlacement.Bottom)
                    valueRectF.Top = captionRectF.Top - height - 4;
            }

            return valueRectF;
        }

        /// <summary>
        /// Lays out the vertical scale band on the left and the slot to its right, or at the right
        /// edge for a fixed pointer height, and draws both. It then draws the pointer at the
        /// current position. The band is shortened by 12 pixels at the top and bottom, and its ends
        /// define the value range: MinValue maps to its bottom and MaxValue to its top.
        /// </summary>
        protected void DrawVerticalSlider(Canvas Canvas, RectF drawingRectangle)
        {
            m_scale.Placement = AxisPlacement.Left;

            m_scaleRectangle = new RectF(drawingRectangle);
            
            if (m_bShowTicks)
            {
                Rect rcMaxLabel = m_scale.GetMaxLabelRect(Canvas);
                int labelsWidth;
                if (m_scale.LabelsVisible)
                {
                    labelsWidth = rcMaxLabel.Width();
                }
                else
                {
                    labelsWidth = 2;
                }

                // Band width is the widest label plus half a label height. With labels hidden, 2
                // pixels stand in for the label width. Example: a widest label 30 wide and 16 high
                // gives 38 pixels.
                m_scaleRectangle.Right = m_scaleRectangle.Left + (labelsWidth + 0.5f * (rcMaxLabel.Height()));
            }
            else
            {
                // Without ticks the band has zero width, so the slot takes the whole width.
                m_scaleRectangle.Right = m_scaleRectangle.Left;
            }

            m_scaleRectangle = GraphicsHelper.InflateRect(m_scaleRectangle, 0, -12);

            m_sliderRectangle = new RectF(drawingRectangle);
            if (m_pointerHeight <= 0)
            {
                // The slot fills the width to the right of the band, leaving a 2-pixel gap.
                m_sliderRectangle.Left = m_scaleRectangle.Right + 2;
                m_sliderRectangle.Right = m_sliderRectangle.Left + drawingRectangle.Width() - m_scaleRectangle.Width() - 2;
            }
            else
            {
                // A fixed-thickness slot at the right edge, with the scale band moved to sit 2
                // pixels to its left.
                m_sliderRectangle.Left = drawingRectangle.Right - m_pointerHeight;
                m_sliderRectangle.Right = drawingRectangle.Right;

                m_scaleRectangle.OffsetTo(m_sliderRectangle.Left - 2 - m_scaleRectangle.Width(),
                                          m_scaleRectangle.Top);
            }

            // On partial repaints the scale is left as already painted.
            if (m_bShowTicks && m_repaint)
            {
                m_scale.Draw(Canvas, m_scaleRectangle);
            }

            //slider
            if(m_sliderRectangle.Width()==0)
            {
                // A zero-width slot is widened to 2 pixels so it still shows.
                m_sliderRectangle.Right = m_sliderRectangle.Left + 2;
            }
            GraphicsHelper.FillRectangle(Canvas, m_sliderRectangle, m_SlotColor);

            // A 2-pixel groove down the slot's centre, spanning exactly the scale's value range.
            var slideAxis = new RectF(m_sliderRectangle.Left + m_sliderRectangle.Width() / 2, m_scaleRectangle.Top,
                                      m_sliderRectangle.Left + m_sliderRectangle.Width() / 2 + 2, m_scaleRectangle.Top + m_scaleRectangle.Height());
            GraphicsHelper.DrawRectangle(Canvas, slideAxis, Color.DarkGray, 1);

            //pointer
            if (m_bUseInitialValue)
            {
                // Until the first drag, the pointer is placed from m_Value using the current
                // rectangles. This replaces the position computed before any layout existed.
                m_mousePosition = CalculateSliderPosition(m_Value);
            }

            // The pointer is a 12-pixel-tall bar across the slot, inset with InflateRect(-2, -2)
            // and centred on the position's Y.
            var pointerRectF = new RectF(m_sliderRectangle.Left, m_sliderRectangle.Top, m_sliderRectangle.Right,
                              m_sliderRectangle.Top + 12);
            pointerRectF = GraphicsHelper.InflateRect(pointerRectF, -2, -2);
            pointerRectF.OffsetTo(pointerRectF.Left, m_mousePosition.Y - pointerRectF.Height() / 2);
            if (pointerRectF.Width() == 0)
            {
                pointerRectF.Right = pointerRectF.Left + 2;
            }
            m_pointerRectangle = pointerRectF;

            GraphicsHelper.FillRectangle(Canvas, pointerRectF, m_PointerColor);

            float x1 = pointerRectF.Left;
            float x2 = pointerRectF.Right;
            // A centre line in the major tick colour marks the exact value position.
            float y1 = pointerRectF.Top + pointerRectF.Height() / 2;

            GraphicsHelper.DrawLine(Canvas, x1, y1, x2, y1, m_scale.MajorTickColor, 1);

            GraphicsHelper.DrawRectangle(Canvas, pointerRectF, Color.Black, 1);
            // Raised after the pointer is painted, so a handler's drawing lands on top of it.
            RaiseDrawEvent(m_pointerDrawing, Canvas, m_pointerRectangle);
        }

        /// <summary>
        /// Horizontal counterpart of DrawVerticalSlider. The scale band lies along the top with the
        /// slot below it, or the slot sits at the bottom for a fixed pointer height. The band's
        /// left and right ends map to MinValue and MaxValue.
        /// </summary>
        protected void DrawHorizontalSlider(Canvas Canvas, RectF drawingRectangle)
        {
            m_scale.Placement = AxisPlacement.Top;

            m_scaleRectangle = new RectF(drawingRectangle);
            // The first tick label's text height sets the band height, so the scale needs at least
            // one label even when ticks are hidden.
            Rect labelRect = GraphicsHelper.GetStringRect(Canvas, ((TickLabel)m_scale.Labels[0]).Label,
                                                           m_scale.LabelTypeface, m_scale.LabelFontSize,
                                                           m_scale.MajorTickColor);
            int labelHeight = labelRect.Height();
            if (m_bShowTicks)
            {
                int labelsHeight;
                if (m_scale.LabelsVisible == true)
                {
                    // With labels the band is 1.5 label heights; without them, half a height for
                    // the ticks alone. Example: 16-pixel labels give 24 or 8.
                    labelsHeight = (int)(1.5 * labelHeight);
                }
                else
                {
                    labelsHeight = (int)(0.5 * labelHeight);
                }

                m_scaleRectangle.Bottom = m_scaleRectangle.Top + labelsHeight;
            }
            else
            {
                // Without ticks the band has zero height, so the slot takes the whole height.
                m_scaleRectangle.Bottom = m_scaleRectangle.Top;
            }

            // Insets the band 12 pixels left and right; these ends bound the value range.
            m_scaleRectangle = GraphicsHelper.InflateRect(m_scaleRectangle, -12, 0);

            m_sliderRectangle = new RectF(drawingRectangle);
            if (m_pointerHeight <= 0)
            {
                m_sliderRectangle.Top = m_scaleRectangle.Bottom + 2;
                m_sliderRectangle.Bottom = m_sliderRectangle.Top + drawingRectangle.Height() - m_scaleRectangle.Height() - 2;
            }
            else
            {
                // A fixed-thickness slot at the bottom edge, with the scale band moved to sit 2
                // pixels above it.
                m_sliderRectangle.Top = drawingRectangle.Bottom - m_pointerHeight;
                m_sliderRectangle.Bottom = drawingRectangle.Bottom;

                m_scaleRectangle.OffsetTo(m_scaleRectangle.Left,
                                          m_sliderRectangle.Top - 2 - m_scaleRectangle.Height());
            }

            if (m_bShowTicks && m_repaint)
            {
                m_scale.Draw(Canvas, m_scaleRectangle);
            }

            //slider
            if(m_sliderRectangle.Height()==0)
            {
                // A zero-height slot is raised to 2 pixels so it still shows.
                m_sliderRectangle.Bottom = m_sliderRectangle.Top + 2;
            }
            GraphicsHelper.FillRectangle(Canvas, m_sliderRectangle, m_SlotColor);

            // A 2-pixel groove across the slot's centre, spanning exactly the scale's value range.
            var slideAxis = new RectF(m_scaleRectangle.Left,
                                      m_sliderRectangle.Top + m_sliderRectangle.Height() / 2,
                                      m_scaleRectangle.Left + m_scaleRectangle.Width(), 
                                      m_sliderRectangle.Top + m_sliderRectangle.Height() / 2 + 2);
            GraphicsHelper.DrawRectangle(Canvas, slideAxis, Color.DarkGray, 1);

            //pointer
            if (m_bUseInitialValue)
            {
                m_mousePosition = CalculateSliderPosition(m_Value);
            }

            // The pointer is a 12-pixel-wide bar down the slot, inset with InflateRect(-2, -2) and
            // centred on the position's X.
            var pointerRectF = new RectF(m_sliderRectangle.Left, m_sliderRectangle.Top, m_sliderRectangle.Left + 12,
                              m_sliderRectangle.Top + m_sliderRectangle.Height());
            pointerRectF = GraphicsHelper.InflateRect(pointerRectF, -2, -2);
            pointerRectF.OffsetTo(m_mousePosition.X - pointerRectF.Width() / 2, pointerRectF.Top);
            m_pointerRectangle = pointerRectF;

            GraphicsHelper.FillRectangle(Canvas, pointerRectF, m_PointerColor);

            float y1 = pointerRectF.Top;
            float y2 = pointerRectF.Bottom;
            // The centre line's X is truncated to a whole pixel.
            int x1 = (int)((pointerRectF.Left + pointerRectF.Right)/2);
           
            GraphicsHelper.DrawLine(Canvas, x1, y1, x1, y2, m_scale.MajorTickColor, 1);

            GraphicsHelper.DrawRectangle(Canvas, pointerRectF, Color.Black, 1);
            RaiseDrawEvent(m_pointerDrawing, Canvas, m_pointerRectangle);
        }

        /// <summary>
        /// Maps a value linearly onto the scale band. Vertical puts MinValue at the bottom.
        /// Horizontal example: range 0 to 100, band 20 to 220, value 25 gives a ratio of 0.25 and x
        /// = 70, with y at the slot's centre. Nothing is clamped here, so values outside the range
        /// land outside the band.
        /// </summary>
        protected PointF CalculateSliderPosition(double sliderValue)
        {
            double min = (double)m_scale.MinValue;
            double max = (double)m_scale.MaxValue;

            double ratio = (sliderValue - min) / (max - min);

            if (m_orientation == Orientation.Vertical)
            {
                double y = (m_scaleRectangle.Bottom - ratio * (m_scaleRectangle.Bottom - m_scaleRectangle.Top));
                return new PointF((m_sliderRectangle.Left + m_sliderRectangle.Right) / 2, (float)y);
            }


            double x = (m_scaleRectangle.Left + ratio * (m_scaleRectangle.Right - m_scaleRectangle.Left));
            return new PointF((float)x, (m_sliderRectangle.Top + m_sliderRectangle.Bottom) / 2);
        }

        /// <summary>
        /// Inverse of CalculateSliderPosition. Vertical example: band top 10, bottom 210, range 0
        /// to 50, Y 60 gives a ratio of 0.75 and a value of 37.5. Points beyond the band give
        /// values outside the range.
        /// </summary>
        protected double CalculateInternalValue(PointF mousePosition)
        {
            double minValue = (double)m_scale.MinValue;
            double maxValue = (double)m_scale.MaxValue;

            if (m_orientation == Orientation.Vertical)
            {
                double ratio = (double)(m_scaleRectangle.Bottom - mousePosition.Y) / (m_scaleRectangle.Bottom - m_scaleRectangle.Top);

                return minValue + ratio * (maxValue - minValue);
            }
            else
            {
                double ratio = (double)(mousePosition.X - m_scaleRectangle.Left) / (m_scaleRectangle.Right - m_scaleRectangle.Left);

                return minValue + ratio * (maxValue - minValue);
            }
        }

        /// <summary>
        /// Builds MinValue, MinValue plus one step, and so on, for as many whole steps as fit.
        /// MaxValue is included only when the range is a whole multiple of the step. Example: range
        /// 0 to 10 with step 3 gives (int)(10 / 3) + 1 = 4 entries: 0, 3, 6, 9. When MaxValue is
        /// not above MinValue, the old list is kept.
        /// </summary>
        protected void UpdateValueList()
        {
            if (m_scale.MaxValue > m_scale.MinValue)
            {
                int listSize = (int)((double)(m_scale.MaxValue - m_scale.MinValue) / m_stepSize) + 1;

                m_valueList = new decimal[listSize];

                m_valueList[0] = m_scale.MinValue;

                for (int i = 1; i < listSize; i++)
                {
                    m_valueList[i] = m_scale.MinValue + (decimal)(i * m_stepSize);
                }
            }
        }

        /// <summary>
        /// Snaps down by scanning the whole list and keeping the last entry not above val, which
        /// with a positive step is the largest such entry. A value below every entry is returned
        /// unchanged. Example: grid 0, 3, 6, 9 turns 7.5 into 6 and 12 into 9.
        /// </summary>
        protected double AdjustInputValue(double val)
        {
            double result = val;

            int iCount = m_valueList.Length;
            for (int i = 0; i < iCount; i++)
            {
                double listValue = (double)m_valueList[i];
                if (val >= listValue)
                {
                    result = listValue;
                }
            }

            return result;
        }

        #endregion
    }
}
