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

BarMeter barMeter = new BarMeter(activity, null);
barMeter.CaptionText = "Level";
barMeter.CaptionVisible = true;
barMeter.MaxValue = 100;
barMeter.LowAlarmEnable = true;
barMeter.LowAlarmValue = 20;
barMeter.HighAlarmEnable = true;
barMeter.HighAlarmValue = 80;
activity.SetContentView(barMeter, new ViewGroup.LayoutParams(140, 320));
barMeter.Value = 90;
Console.WriteLine("BarMeter: Value = " + barMeter.Value);
Save(barMeter, "BarMeter");

BarMeter barMeterH = new BarMeter(activity, null);
barMeterH.MaxValue = 100;
barMeterH.HighAlarmEnable = true;
barMeterH.HighAlarmValue = 80;
activity.SetContentView(barMeterH, new ViewGroup.LayoutParams(360, 120));
barMeterH.Value = 60;
Console.WriteLine("BarMeter (horizontal): Value = " + barMeterH.Value);
Save(barMeterH, "BarMeterHorizontal");

Tank tank = new Tank(activity, null);
tank.CaptionText = "Tank";
tank.CaptionVisible = true;
tank.MaxValue = 100;
activity.SetContentView(tank, new ViewGroup.LayoutParams(160, 300));
tank.Value = 40;
Console.WriteLine("Tank: Value = " + tank.Value);
Save(tank, "Tank");

Thermometer thermometer = new Thermometer(activity, null);
thermometer.CaptionText = "Temp";
thermometer.CaptionVisible = true;
thermometer.LowAlarmEnable = true;
thermometer.HighAlarmEnable = true;
activity.SetContentView(thermometer, new ViewGroup.LayoutParams(140, 340));
thermometer.Value = 85;
Console.WriteLine("Thermometer: Value = " + thermometer.Value);
Save(thermometer, "Thermometer");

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
