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
LedSwitch ledSwitch = new LedSwitch(activity, null);
ledSwitch.CaptionText = "Pump";
ledSwitch.ValueChanged += (s, e) => Console.WriteLine("LedSwitch: ValueChanged, Value = " + ledSwitch.Value);
ledSwitch.Click += (s, e) => Console.WriteLine("LedSwitch: Click");
activity.SetContentView(ledSwitch, new ViewGroup.LayoutParams(160, 40));
ledSwitch.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 80, 20, 0));
ledSwitch.DispatchTouchEvent(MotionEvent.Obtain(0, 80, MotionEventActions.Up, 80, 20, 0));
Save(ledSwitch, "LedSwitch");

RockerSwitch rocker = new RockerSwitch(activity, null);
rocker.ValueChanged += (s, e) => Console.WriteLine("RockerSwitch: ValueChanged, Value = " + rocker.Value);
rocker.Click += (s, e) => Console.WriteLine("RockerSwitch: Click");
activity.SetContentView(rocker, new ViewGroup.LayoutParams(120, 60));
rocker.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 60, 30, 0));
Save(rocker, "RockerSwitch");
RockerSwitch rockerVertical = new RockerSwitch(activity, null);
rockerVertical.ValueChanged += (s, e) => Console.WriteLine("RockerSwitch (vertical): ValueChanged, Value = " + rockerVertical.Value);
rockerVertical.Click += (s, e) => Console.WriteLine("RockerSwitch (vertical): Click");
activity.SetContentView(rockerVertical, new ViewGroup.LayoutParams(60, 120));
rockerVertical.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 30, 60, 0));
Save(rockerVertical, "RockerSwitchVertical");

SliderSwitch sliderSwitch = new SliderSwitch(activity, null);
sliderSwitch.TickLabels = new string[] { "Off", "Low", "Mid", "High" };
sliderSwitch.ValueChanged += (s, e) => Console.WriteLine("SliderSwitch: ValueChanged, SelectedIndex = " + sliderSwitch.SelectedIndex + ", SelectedValue = " + sliderSwitch.SelectedValue);
sliderSwitch.PointerDrawing += (s, e) => Console.WriteLine("SliderSwitch: PointerDrawing at x = " + ((DrawEventArgs)e).RectF.Left);
activity.SetContentView(sliderSwitch, new ViewGroup.LayoutParams(300, 110));
// Drag from Off past the right end, then back onto Low.
sliderSwitch.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 16, 60, 0));
sliderSwitch.DispatchTouchEvent(MotionEvent.Obtain(0, 50, MotionEventActions.Move, 400, 60, 0));
sliderSwitch.DispatchTouchEvent(MotionEvent.Obtain(0, 100, MotionEventActions.Move, 110, 60, 0));
sliderSwitch.DispatchTouchEvent(MotionEvent.Obtain(0, 150, MotionEventActions.Up, 110, 60, 0));
Save(sliderSwitch, "SliderSwitch");

Slider slider = new Slider(activity, null);
slider.MaxValue = 100;
slider.StepSize = 10;
slider.ValueChanged += (s, e) => Console.WriteLine("Slider: ValueChanged, Value = " + slider.Value);
activity.SetContentView(slider, new ViewGroup.LayoutParams(300, 110));
// Drag from 0 past the right end (100), then back to 62% of the way, which rests on 70.
slider.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 16, 60, 0));
slider.DispatchTouchEvent(MotionEvent.Obtain(0, 50, MotionEventActions.Move, 400, 60, 0));
slider.DispatchTouchEvent(MotionEvent.Obtain(0, 100, MotionEventActions.Move, 182, 60, 0));
Save(slider, "Slider");
Slider sliderVertical = new Slider(activity, null);
sliderVertical.MinValue = -5;
sliderVertical.MaxValue = 5;
sliderVertical.StepSize = 0.5;
sliderVertical.DisplayValuePrecision = 1;
sliderVertical.ValueChanged += (s, e) => Console.WriteLine("Slider (vertical): ValueChanged, Value = " + sliderVertical.Value);
activity.SetContentView(sliderVertical, new ViewGroup.LayoutParams(110, 300));
// Drag up from -5 to 3 quarters of the height.
sliderVertical.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 70, 270, 0));
sliderVertical.DispatchTouchEvent(MotionEvent.Obtain(0, 50, MotionEventActions.Move, 70, 75, 0));
Save(sliderVertical, "SliderVertical");

Keypad keypad = new Keypad(activity, null);
keypad.Click += (s, e) => Console.WriteLine("Keypad: Click, Value = " + keypad.Value);
activity.SetContentView(keypad, new ViewGroup.LayoutParams(180, 240));
keypad.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 90, 90, 0));
Save(keypad, "KeypadPressed");
keypad.DispatchTouchEvent(MotionEvent.Obtain(0, 80, MotionEventActions.Up, 90, 90, 0));
Save(keypad, "Keypad");

// TrendGraph

// Graph

// The demo notice shows a second after the first surface is created.
Thread.Sleep(1500);

void Save(SurfaceView view, string name)
{
    using (FileStream file = File.Create(System.IO.Path.Combine(folder, name + ".png")))
        view.PostedFrame.Compress(Bitmap.CompressFormat.Png, 100, file);
}
