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
    }
}
