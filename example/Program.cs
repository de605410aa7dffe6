// The example: an app's part for each control. An Activity holds it, sets a few properties and
// values, touches the input controls, prints what they report and writes <Control>.png of what the
// surface shows into the folder given on the command line.
using System;
using System.IO;
using System.Threading;
using Android.App;
using Android.Graphics;
using Android.Views;
using Dratalin.HMI;

string folder = args.Length > 0 ? args[0] : ".";
Directory.CreateDirectory(folder);
Activity activity = new Activity();

Led led = new Led(activity, null);
led.CaptionText = "Pump";
led.CaptionVisible = true;
led.Shape = Shape.Circular;
led.OnText.Visible = true;
activity.SetContentView(led, new ViewGroup.LayoutParams(160, 180));
led.Value = true;
Console.WriteLine("Led: Value = " + led.Value);
Save(led, "Led");

// HMI display controls

// HMI input controls

// TrendGraph

// Graph

// The demo notice shows a second after the first surface is created.
Thread.Sleep(1500);

void Save(SurfaceView view, string name)
{
    using (FileStream file = File.Create(System.IO.Path.Combine(folder, name + ".png")))
        view.PostedFrame.Compress(Bitmap.CompressFormat.Png, 100, file);
}
