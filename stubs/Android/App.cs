// A stand-in for Android: the host (Activity as the Context, the content view, the UI thread),
// the alert dialog (written as one line to standard output) and the log (written to standard error).
using System;
using Android.Content;
using Android.Views;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
    }

    public class DialogClickEventArgs : EventArgs
    {
    }
}

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
    }
}

namespace Android.App
{
    public class Activity : Context
    {
        /// <summary>
        /// Fills a window of the given size with the view: measures it exactly, lays it out at 0,0
        /// and, for a SurfaceView, creates its surface.
        /// </summary>
        public void SetContentView(View view, ViewGroup.LayoutParams @params)
        {
            view.Measure(View.MeasureSpec.MakeMeasureSpec(@params.Width, MeasureSpecMode.Exactly),
                View.MeasureSpec.MakeMeasureSpec(@params.Height, MeasureSpecMode.Exactly));
            view.Layout(0, 0, view.MeasuredWidth, view.MeasuredHeight);
            if (view is SurfaceView surfaceView)
                surfaceView.CreateSurface();
        }

        public void RunOnUiThread(Action action)
        {
            action();
        }
    }

    public class AlertDialog : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            private string m_Title;
            private string m_Message;

            public Builder(Context context)
            {
            }

            public virtual Builder SetTitle(string title) { m_Title = title; return this; }

            public virtual Builder SetMessage(string message) { m_Message = message; return this; }

            public virtual Builder SetIcon(int iconId) { return this; }

            public virtual Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { return this; }

            public virtual AlertDialog Show()
            {
                Console.WriteLine(m_Title + ": " + m_Message);
                return new AlertDialog();
            }
        }
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Drawable
        {
            public const int IcDialogAlert = 17301543;
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
    }

    public static class Log
    {
        public static int Error(string tag, string msg) { Console.Error.WriteLine("E/" + tag + ": " + msg); return 0; }

        public static int Info(string tag, string msg) { Console.Error.WriteLine("I/" + tag + ": " + msg); return 0; }
    }
}
