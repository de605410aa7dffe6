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
Led squareLed = new Led(activity, null);
squareLed.CaptionText = "Valve";
squareLed.CaptionVisible = true;
squareLed.Shape = Shape.Rectangular;
squareLed.OffText.Visible = true;
activity.SetContentView(squareLed, new ViewGroup.LayoutParams(160, 180));
squareLed.Value = false;
Console.WriteLine("Led (square): Value = " + squareLed.Value);
Save(squareLed, "LedSquare");

LedDisplay ledDisplay = new LedDisplay(activity, null);
ledDisplay.CaptionText = "Flow";
ledDisplay.CaptionVisible = true;
ledDisplay.UnitsText = "l/min";
ledDisplay.UnitsVisible = true;
ledDisplay.Precision = 2;
activity.SetContentView(ledDisplay, new ViewGroup.LayoutParams(240, 140));
ledDisplay.Value = 12.34;
Console.WriteLine("LedDisplay: Value = " + ledDisplay.Value);
Save(ledDisplay, "LedDisplay");
ledDisplay.Value = 12345;
Console.WriteLine("LedDisplay: Value = " + ledDisplay.Value + " (too many digits: OL)");
Save(ledDisplay, "LedDisplayOL");

CircularMeter circularMeter = new CircularMeter(activity, null);
circularMeter.CaptionText = "Pressure";
circularMeter.CaptionVisible = true;
circularMeter.MaxValue = 100;
circularMeter.LowAlarmEnable = true;
circularMeter.LowAlarmValue = 20;
circularMeter.HighAlarmEnable = true;
circularMeter.HighAlarmValue = 80;
activity.SetContentView(circularMeter, new ViewGroup.LayoutParams(240, 260));
circularMeter.Value = 65;
Console.WriteLine("CircularMeter: Value = " + circularMeter.Value);
Save(circularMeter, "CircularMeter");

RotaryMeter rotaryMeter = new RotaryMeter(activity, null);
activity.SetContentView(rotaryMeter, new ViewGroup.LayoutParams(240, 80));
rotaryMeter.Value = 37;
Console.WriteLine("RotaryMeter: Value = " + rotaryMeter.Value);
Save(rotaryMeter, "RotaryMeter");

PieChart pieChart = new PieChart(activity, null);
pieChart.CaptionText = "Energy";
pieChart.CaptionVisible = true;
pieChart.DataLabels = new string[] { "Gas", "Oil", "Coal" };
pieChart.ShowDataLabels = true;
pieChart.LabelFontSize = 12;
pieChart.SliceClicked += (sender, e) => Console.WriteLine("PieChart: SliceClicked, SliceIndex = " + pieChart.SliceIndex);
activity.SetContentView(pieChart, new ViewGroup.LayoutParams(240, 260));
pieChart.Values = new double[] { 50, 30, 20 };
pieChart.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 60, 150, 0));
Save(pieChart, "PieChart");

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
