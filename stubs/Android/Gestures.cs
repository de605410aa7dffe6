// A stand-in for Android: the gesture detectors. GestureDetector detects down, scroll past a touch
// slop, tap and fling from the events fed to it; ScaleGestureDetector tracks two or more pointers.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public class GestureDetector : Java.Lang.Object
    {
        /// <summary>
        /// Android calls OnShowPress and OnLongPress after its press timeouts; this stub never
        /// calls them.
        /// </summary>
        public interface IOnGestureListener : Android.Runtime.IJavaObject
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        /// <summary>
        /// These are fixed here. Android takes the slop and minimum fling velocity from
        /// ViewConfiguration and also caps fling velocity, which this stub does not.
        /// </summary>
        private const float TouchSlop = 8;
        private const float MinimumFlingVelocity = 50;
        private const long VelocityWindow = 100;

        private readonly IOnGestureListener m_Listener;
        private MotionEvent m_Down;
        private float m_LastX, m_LastY;
        private bool m_Scrolling;
        private bool m_MultiTouch;
        private readonly List<MotionEvent> m_Recent = new List<MotionEvent>();

        public GestureDetector(Context context, IOnGestureListener listener) { m_Listener = listener; }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    m_Down = e; m_LastX = e.GetX(); m_LastY = e.GetY();
                    m_Scrolling = m_MultiTouch = false;
                    m_Recent.Clear(); m_Recent.Add(e);
                    return m_Listener.OnDown(e);
                case MotionEventActions.PointerDown:
                    m_MultiTouch = true;
                    return false;
                case MotionEventActions.Move:
                    // After a second finger goes down, the stub ignores all moves and the lift;
                    // Android keeps scrolling on the fingers' focal point.
                    if (m_Down == null || m_MultiTouch)
                        return false;
                    m_Recent.Add(e);
                    // Android tests the straight-line distance against the slop, not each axis on
                    // its own.
                    if (!m_Scrolling && Math.Abs(e.GetX() - m_Down.GetX()) <= TouchSlop && Math.Abs(e.GetY() - m_Down.GetY()) <= TouchSlop)
                        return false;
                    m_Scrolling = true;
                    float dx = m_LastX - e.GetX(), dy = m_LastY - e.GetY();
                    m_LastX = e.GetX(); m_LastY = e.GetY();
                    return m_Listener.OnScroll(m_Down, e, dx, dy);
                case MotionEventActions.Up:
                    if (m_Down == null || m_MultiTouch)
                        return false;
                    MotionEvent down = m_Down;
                    m_Down = null;
                    if (!m_Scrolling)
                        return m_Listener.OnSingleTapUp(e);
                    m_Recent.Add(e);
                    MotionEvent first = m_Recent.Find(r => e.EventTime - r.EventTime <= VelocityWindow);
                    float seconds = (e.EventTime - first.EventTime) / 1000f;
                    if (seconds <= 0)
                        return false;
                    float vx = (e.GetX() - first.GetX()) / seconds, vy = (e.GetY() - first.GetY()) / seconds;
                    if (Math.Abs(vx) < MinimumFlingVelocity && Math.Abs(vy) < MinimumFlingVelocity)
                        return false;
                    return m_Listener.OnFling(down, e, vx, vy);
            }
            return false;
        }
    }

    public class ScaleGestureDetector : Java.Lang.Object
    {
        public interface IOnScaleGestureListener : Android.Runtime.IJavaObject
        {
            bool OnScale(ScaleGestureDetector detector);
            bool OnScaleBegin(ScaleGestureDetector detector);
            void OnScaleEnd(ScaleGestureDetector detector);
        }

        private readonly IOnScaleGestureListener m_Listener;
        private float m_PreviousSpan, m_CurrentSpan;

        public ScaleGestureDetector(Context context, IOnScaleGestureListener listener) { m_Listener = listener; }

        public virtual bool IsInProgress { get; private set; }
        public virtual float FocusX { get; private set; }
        public virtual float FocusY { get; private set; }
        public virtual float ScaleFactor { get { return m_PreviousSpan > 0 ? m_CurrentSpan / m_PreviousSpan : 1; } }

        /// <summary>
        /// Takes the focus as the pointers' mean and the span as twice their mean distance from it,
        /// leaving out the pointer that is going up.
        /// </summary>
        private void Measure(MotionEvent e)
        {
            int skip = e.ActionMasked == MotionEventActions.PointerUp ? e.ActionIndex : -1;
            int count = 0;
            float sumX = 0, sumY = 0, sumDistance = 0;
            for (int i = 0; i < e.PointerCount; i++)
                if (i != skip) { sumX += e.GetX(i); sumY += e.GetY(i); count++; }
            FocusX = sumX / count; FocusY = sumY / count;
            for (int i = 0; i < e.PointerCount; i++)
                if (i != skip) sumDistance += (float)Math.Sqrt(Math.Pow(e.GetX(i) - FocusX, 2) + Math.Pow(e.GetY(i) - FocusY, 2));
            m_CurrentSpan = 2 * sumDistance / count;
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            MotionEventActions action = e.ActionMasked;
            if (IsInProgress && (action == MotionEventActions.Up || action == MotionEventActions.Cancel
                || (action == MotionEventActions.PointerUp && e.PointerCount - 1 < 2)))
            {
                IsInProgress = false;
                m_Listener.OnScaleEnd(this);
                return true;
            }
            // This begins at the second finger's down; Android waits until the span has changed by
            // more than a slop.
            if (action == MotionEventActions.PointerDown && !IsInProgress && e.PointerCount >= 2)
            {
                Measure(e);
                m_PreviousSpan = m_CurrentSpan;
                IsInProgress = m_Listener.OnScaleBegin(this);
            }
            else if (action == MotionEventActions.Move && IsInProgress)
            {
                Measure(e);
                if (m_Listener.OnScale(this))
                    m_PreviousSpan = m_CurrentSpan;
            }
            return true;
        }
    }
}
