// Test helpers: hold a control in an Activity the way an app does and read what its surface shows.
using Android.App;
using Android.Graphics;
using Android.Views;

namespace Dratalin.Tests
{
    internal static class Host
    {
        public static readonly Activity Activity = new Activity();

        public static T Show<T>(T view, int width, int height) where T : SurfaceView
        {
            Activity.SetContentView(view, new ViewGroup.LayoutParams(width, height));
            return view;
        }

        public static Color Pixel(SurfaceView view, float x, float y)
        {
            return new Color(view.PostedFrame.GetPixel((int)x, (int)y));
        }

        public static bool Touch(View view, MotionEventActions action, float x, float y, long time = 0)
        {
            return view.DispatchTouchEvent(MotionEvent.Obtain(0, time, action, x, y, 0));
        }

        private static MotionEvent Fingers(MotionEventActions action, float x1, float x2, float y)
        {
            return MotionEvent.Obtain(0, 0, action, 2, new[] { 0, 1 }, new[] { new MotionEvent.PointerCoords { X = x1, Y = y },
                new MotionEvent.PointerCoords { X = x2, Y = y } }, 0, 1, 1, 0, 0, 0, 0);
        }

        // Two fingers spread from 40 to 80 px apart around (x, y): a zoom by 2, the first finger
        // lifting where it ended.
        public static void Pinch(View view, float x, float y)
        {
            Touch(view, MotionEventActions.Down, x - 20, y);
            view.DispatchTouchEvent(Fingers((MotionEventActions)((int)MotionEventActions.PointerDown | (1 << 8)), x - 20, x + 20, y));
            view.DispatchTouchEvent(Fingers(MotionEventActions.Move, x - 40, x + 40, y));
            view.DispatchTouchEvent(Fingers((MotionEventActions)((int)MotionEventActions.PointerUp | (1 << 8)), x - 40, x + 40, y));
            Touch(view, MotionEventActions.Up, x - 40, y);
        }
    }
}
