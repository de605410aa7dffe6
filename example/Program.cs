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
using Trend = Dratalin.Trend;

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
Trend.TrendGraph trend = new Trend.TrendGraph(activity, null);
trend.Title.Text = "Tank 1";
trend.Legend.Visible = true;
trend.MajorGrid.HorizontalVisible = true;
trend.MajorGrid.VerticalVisible = true;
trend.XAxis.LabelFormat = Trend.LabelFormat.DateTime;
trend.XAxis.DateTimeFormat = "HH:mm";
trend.XAxis.MinDateValue = new DateTime(2024, 1, 1, 8, 0, 0);
trend.XAxis.MaxDateValue = new DateTime(2024, 1, 1, 8, 30, 0);
trend.YRightAxis.Visible = true;
trend.Plots[0].Name = "Level";
trend.Plots[0].HighAlarmEnable = true;
trend.Plots[0].HighAlarmValue = 13;
trend.Plots[0].HighAlarmColor = Color.Magenta;
trend.Plots[1].Name = "Flow";
trend.Plots[1].YAxisIndex = 1;
activity.SetContentView(trend, new ViewGroup.LayoutParams(400, 260));
for (int i = 0; i < 60; i++)
{
    DateTime time = new DateTime(2024, 1, 1, 8, 0, 0).AddMinutes(i);
    trend.AddPoint(new[] { time, time }, new[] { 10 + 5 * Math.Sin(i / 5.0), 300 + 10.0 * i });
}
trend.Operate();
Console.WriteLine("TrendGraph: X " + trend.XAxis.MinDateValue.ToString("HH:mm") + ".." + trend.XAxis.MaxDateValue.ToString("HH:mm")
    + ", left Y " + trend.YLeftAxis.MinValue + ".." + trend.YLeftAxis.MaxValue + ", right Y " + trend.YRightAxis.MinValue + ".." + trend.YRightAxis.MaxValue);
Save(trend, "TrendGraph");

Trend.TrendGraph arrays = new Trend.TrendGraph(activity, null);
activity.SetContentView(arrays, new ViewGroup.LayoutParams(400, 260));
double[,] xValues = new double[1, 40], yValues = new double[2, 40];
for (int i = 0; i < 40; i++)
{
    xValues[0, i] = i * 0.5;
    yValues[0, i] = i % 10;
    yValues[1, i] = -0.2 * i;
}
arrays.XValues = xValues;
arrays.YValues = yValues;
arrays.Operate();
Console.WriteLine("TrendGraph arrays: X " + arrays.XAxis.MinValue + ".." + arrays.XAxis.MaxValue + ", Y " + arrays.YLeftAxis.MinValue + ".." + arrays.YLeftAxis.MaxValue);
Save(arrays, "TrendGraphArrays");

Trend.TrendGraph touch = new Trend.TrendGraph(activity, null);
touch.Markers[0].Visible = true;
touch.Markers[1].Visible = true;
touch.Markers[1].Color = Color.Blue;
touch.XAxis.MaxValue = 50;
activity.SetContentView(touch, new ViewGroup.LayoutParams(400, 260));
for (int i = 0; i < 100; i++)
    touch.AddPoint(new double[] { i, i }, new[] { 10 + 5 * Math.Sin(i / 5.0), 3 + 0.1 * i });
touch.Operate();
touch.CursorChanged += (s, e) => Console.WriteLine("TrendGraph cursor: " + string.Join(", ", ((Trend.CursorEventArgs)e).Values));
touch.Markers[0].MarkerChanged += (s, e) => Console.WriteLine("TrendGraph marker 1: " + string.Join(", ", ((Trend.CursorEventArgs)e).Values));
touch.Markers[1].MarkerChanged += (s, e) => Console.WriteLine("TrendGraph marker 2: " + string.Join(", ", ((Trend.CursorEventArgs)e).Values));
touch.XAxisScrollChanged += (s, e) => Console.WriteLine("TrendGraph X scrolled: " + ((Trend.AxisScrollEventArgs)e).AxisLimits.MinValue.ToString("f1") + ".." + ((Trend.AxisScrollEventArgs)e).AxisLimits.MaxValue.ToString("f1"));
touch.ZoomedIn += (s, e) => Console.WriteLine("TrendGraph zoomed in: X " + touch.XAxis.MinValue + ".." + touch.XAxis.MaxValue + ", Y " + touch.YLeftAxis.MinValue + ".." + touch.YLeftAxis.MaxValue);
touch.ZoomedOut += (s, e) => Console.WriteLine("TrendGraph zoomed out: X " + touch.XAxis.MinValue + ".." + touch.XAxis.MaxValue + ", Y " + touch.YLeftAxis.MinValue + ".." + touch.YLeftAxis.MaxValue);
touch.ZoomedNormal += (s, e) => Console.WriteLine("TrendGraph zoomed normal: X " + touch.XAxis.MinValue + ".." + touch.XAxis.MaxValue + ", Y " + touch.YLeftAxis.MinValue + ".." + touch.YLeftAxis.MaxValue);
RectF plot = touch.PlotRectangle;
float centreX = (plot.Left + plot.Right) / 2, centreY = (plot.Top + plot.Bottom) / 2;
touch.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, centreX, plot.Top + 20, 0));
touch.DispatchTouchEvent(MotionEvent.Obtain(0, 50, MotionEventActions.Up, centreX, plot.Top + 20, 0));
float markerX = plot.Left + plot.Width() / 3;
touch.DispatchTouchEvent(MotionEvent.Obtain(1000, 1000, MotionEventActions.Down, markerX, plot.Bottom - 5, 0));
touch.DispatchTouchEvent(MotionEvent.Obtain(1000, 1200, MotionEventActions.Move, markerX + 40, plot.Bottom - 5, 0));
touch.DispatchTouchEvent(MotionEvent.Obtain(1000, 1400, MotionEventActions.Up, markerX + 40, plot.Bottom - 5, 0));
touch.SetMarkerPosition(1, 90.0);
touch.Operate();
Save(touch, "TrendGraphMarkers");
touch.DispatchTouchEvent(MotionEvent.Obtain(2000, 2000, MotionEventActions.Down, centreX, centreY, 0));
touch.DispatchTouchEvent(MotionEvent.Obtain(2000, 2500, MotionEventActions.Move, centreX + 70, centreY, 0));
touch.DispatchTouchEvent(MotionEvent.Obtain(2000, 3000, MotionEventActions.Up, centreX + 70, centreY, 0));
Save(touch, "TrendGraphPan");
touch.Operate();
for (int pinch = 0; pinch < 2; pinch++)
{
    float focusX = plot.Left + plot.Width() / 4;
    MotionEvent.PointerCoords[] fingers = { new MotionEvent.PointerCoords { X = focusX - 20, Y = centreY }, new MotionEvent.PointerCoords { X = focusX + 20, Y = centreY } };
    touch.DispatchTouchEvent(MotionEvent.Obtain(4000, 4000, MotionEventActions.Down, 1, new[] { 0 }, fingers, 0, 1, 1, 0, 0, 0, 0));
    touch.DispatchTouchEvent(MotionEvent.Obtain(4000, 4010, (MotionEventActions)((int)MotionEventActions.PointerDown | (1 << 8)), 2, new[] { 0, 1 }, fingers, 0, 1, 1, 0, 0, 0, 0));
    fingers = new[] { new MotionEvent.PointerCoords { X = focusX - 40, Y = centreY }, new MotionEvent.PointerCoords { X = focusX + 40, Y = centreY } };
    touch.DispatchTouchEvent(MotionEvent.Obtain(4000, 4100, MotionEventActions.Move, 2, new[] { 0, 1 }, fingers, 0, 1, 1, 0, 0, 0, 0));
    touch.DispatchTouchEvent(MotionEvent.Obtain(4000, 4200, (MotionEventActions)((int)MotionEventActions.PointerUp | (1 << 8)), 2, new[] { 0, 1 }, fingers, 0, 1, 1, 0, 0, 0, 0));
    touch.DispatchTouchEvent(MotionEvent.Obtain(4000, 4300, MotionEventActions.Up, 1, new[] { 0 }, fingers, 0, 1, 1, 0, 0, 0, 0));
    if (pinch == 0)
        Save(touch, "TrendGraphZoom");
}
touch.ZoomOut();
touch.ZoomNormal();
touch.DispatchTouchEvent(MotionEvent.Obtain(5000, 5000, MotionEventActions.Down, centreX - 40, centreY, 0));
touch.DispatchTouchEvent(MotionEvent.Obtain(5000, 5020, MotionEventActions.Move, centreX - 10, centreY, 0));
touch.DispatchTouchEvent(MotionEvent.Obtain(5000, 5040, MotionEventActions.Up, centreX + 20, centreY, 0));
Console.WriteLine("TrendGraph flung: X " + touch.XAxis.MinValue.ToString("f1") + ".." + touch.XAxis.MaxValue.ToString("f1"));
Save(touch, "TrendGraphFling");
touch.SaveToTextFile(System.IO.Path.Combine(folder, "TrendGraph.txt"), false, 2, "", ",");
Console.WriteLine("TrendGraph saved " + File.ReadAllLines(System.IO.Path.Combine(folder, "TrendGraph.txt")).Length + " lines");

// Graph
Dratalin.GI.Graph giPlots = new Dratalin.GI.Graph(activity, null);
giPlots.Plots = new Dratalin.GI.Plot[] { new(Color.Red, Dratalin.GI.PlotType.Line, "Line"), new(Color.RoyalBlue, Dratalin.GI.PlotType.Bar, "Bar"),
    new(Color.Green, Dratalin.GI.PlotType.Symbols, "Symbols"), new(Color.Magenta, Dratalin.GI.PlotType.LineAndSymbols, "Line+Sym"), new(Color.Aqua, Dratalin.GI.PlotType.Area, "Area") };
giPlots.XValues = new double[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
double[,] giY = new double[5, 11];
for (int i = 0; i < 11; i++) { giY[0, i] = 20 + i; giY[1, i] = i % 3 + 1; giY[2, i] = 10 + 5 * Math.Sin(i); giY[3, i] = 30 - i; giY[4, i] = 4 + i % 2; }
giPlots.YValues = giY;
giPlots.Legend.Visible = true;
activity.SetContentView(giPlots, new ViewGroup.LayoutParams(480, 320));
giPlots.Operate();
Console.WriteLine("Graph: auto-scaled to X " + giPlots.XAxis.MinValue + ".." + giPlots.XAxis.MaxValue + ", Y " + giPlots.YLeftAxis.MinValue + ".." + giPlots.YLeftAxis.MaxValue);
Save(giPlots, "Graph");
Dratalin.GI.Graph giAxes = new Dratalin.GI.Graph(activity, null);
for (int i = 1; i <= 40; i++) giAxes.AddPoint(i, new double[] { Math.Pow(10, i / 10.0), i * i });
giAxes.Plots[1].YAxisIndex = 1;
giAxes.YRightAxis.Visible = true;
giAxes.YRightAxis.AxisType = Dratalin.GI.AxisType.Inverted;
giAxes.YLeftAxisAutoScale = false;
giAxes.YLeftAxis = new Dratalin.GI.YAxis(Dratalin.GI.AxisPlacement.Left) { AxisType = Dratalin.GI.AxisType.Log, MinValue = 1, MaxValue = 10000 };
activity.SetContentView(giAxes, new ViewGroup.LayoutParams(480, 320));
giAxes.Operate();
Console.WriteLine("Graph: log left Y " + giAxes.YLeftAxis.MinValue + ".." + giAxes.YLeftAxis.MaxValue + ", inverted right Y " + giAxes.YRightAxis.MinValue + ".." + giAxes.YRightAxis.MaxValue);
Save(giAxes, "GraphAxes");

Dratalin.GI.Graph giLabels = new Dratalin.GI.Graph(activity, null);
giLabels.XValues = new double[] { 0, 1, 2, 3, 4, 5, 6 };
giLabels.YValues = new double[,] { { 3, 5, 4, 6, 8, 7, 9 } };
giLabels.Plots[0].PlotType = Dratalin.GI.PlotType.LineAndSymbols;
giLabels.XAxis.MajorTickCount = 5;
giLabels.XLabels = new string[] { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" };
activity.SetContentView(giLabels, new ViewGroup.LayoutParams(480, 240));
Save(giLabels, "GraphLabels");
Dratalin.GI.Graph giDates = new Dratalin.GI.Graph(activity, null);
giDates.XAxis.LabelFormat = Dratalin.GI.LabelFormat.DateTime;
giDates.XAxis.DateTimeFormat = "HH:mm";
for (int i = 0; i < 25; i++) giDates.AddPoint(new DateTime(2024, 5, 1, 8, 0, 0).AddMinutes(10 * i), new double[] { 50 + 20 * Math.Sin(i / 4.0) });
activity.SetContentView(giDates, new ViewGroup.LayoutParams(480, 240));
giDates.Operate();
Console.WriteLine("Graph: dates " + giDates.XAxis.MinDateValue + " .. " + giDates.XAxis.MaxDateValue);
Save(giDates, "GraphDates");

Dratalin.GI.Graph giLooks = new Dratalin.GI.Graph(activity, null);
giLooks.XYValues = new double[,] { { 0, 1, 2, 3, 4, 5, 6, 7, 8 }, { 2, 5, 9, 6, 1, 4, 8, 3, 5 }, { 7, 6, 5, 4, 3, 4, 5, 6, 7 } };
giLooks.Title.Text = "Tank levels";
giLooks.Legend.Visible = true;
giLooks.MajorGrid = new Dratalin.GI.Grid(true, true, Color.Gray);
giLooks.MinorGrid = new Dratalin.GI.Grid(true, true, Color.LightGray);
giLooks.Plots[0] = new Dratalin.GI.Plot(Color.Green, Dratalin.GI.PlotType.Line, "Level")
    { LineWidth = 3, HighAlarmValue = 7, HighAlarmEnable = true, LowAlarmValue = 3, LowAlarmColor = Color.Blue, LowAlarmEnable = true };
activity.SetContentView(giLooks, new ViewGroup.LayoutParams(480, 320));
Save(giLooks, "GraphLooks");

Dratalin.GI.Graph giCursor = new Dratalin.GI.Graph(activity, null);
giCursor.XValues = new double[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
giCursor.YValues = new double[,] { { 0, 1, 4, 9, 16, 25, 36, 49, 64, 81, 100 } };
giCursor.Markers[0].Visible = giCursor.Markers[1].Visible = true;
giCursor.Markers[1].Color = Color.Blue;
giCursor.CursorChanged += (o, ea) => Console.WriteLine("Graph cursor: X " + ((Dratalin.GI.CursorEventArgs)ea).Values[0] + ", Y " + ((Dratalin.GI.CursorEventArgs)ea).Values[1]);
giCursor.Markers[0].MarkerChanged += (o, ea) => Console.WriteLine("Graph marker 1: X " + ((Dratalin.GI.CursorEventArgs)ea).Values[0] + ", Y " + ((Dratalin.GI.CursorEventArgs)ea).Values[1]);
giCursor.Markers[1].MarkerChanged += (o, ea) => Console.WriteLine("Graph marker 2: X " + ((Dratalin.GI.CursorEventArgs)ea).Values[0] + ", Y " + ((Dratalin.GI.CursorEventArgs)ea).Values[1]);
activity.SetContentView(giCursor, new ViewGroup.LayoutParams(480, 320));
RectF giPlot = giCursor.PlotRectangle;
giCursor.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, giPlot.Left + giPlot.Width() * 0.4f, giPlot.Top + 20, 0));
giCursor.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, giPlot.Left + giPlot.Width() * 0.4f, giPlot.Top + 20, 0));
giCursor.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, giPlot.Left + giPlot.Width() / 3, giPlot.Bottom - 5, 0));
giCursor.DispatchTouchEvent(MotionEvent.Obtain(0, 300, MotionEventActions.Move, giPlot.Left + giPlot.Width() * 0.2f, giPlot.Bottom - 5, 0));
giCursor.DispatchTouchEvent(MotionEvent.Obtain(0, 600, MotionEventActions.Up, giPlot.Left + giPlot.Width() * 0.1f, giPlot.Bottom - 5, 0));
giCursor.SetMarkerPosition(1, 8.0);
Save(giCursor, "GraphCursor");

Dratalin.GI.Graph giPan = new Dratalin.GI.Graph(activity, null);
for (int i = 0; i <= 30; i++) giPan.AddPoint(i, new double[] { 50 + 45 * Math.Sin(i * Math.PI / 5) });
giPan.XAxisAutoScale = giPan.YLeftAxisAutoScale = false;
giPan.XAxis.MaxValue = 10;
giPan.YLeftAxis.MaxValue = 100;
giPan.XAxisScrollChanged += (o, ea) => Console.WriteLine("Graph X scroll: " + ((Dratalin.GI.AxisScrollEventArgs)ea).AxisLimits.MinValue + ".." + ((Dratalin.GI.AxisScrollEventArgs)ea).AxisLimits.MaxValue);
giPan.YLeftAxisScrollChanged += (o, ea) => Console.WriteLine("Graph Y scroll: " + ((Dratalin.GI.AxisScrollEventArgs)ea).AxisLimits.MinValue + ".." + ((Dratalin.GI.AxisScrollEventArgs)ea).AxisLimits.MaxValue);
giPan.ZoomedIn += (o, ea) => Console.WriteLine("Graph zoomed in: X " + giPan.XAxis.MinValue + ".." + giPan.XAxis.MaxValue + ", Y " + giPan.YLeftAxis.MinValue + ".." + giPan.YLeftAxis.MaxValue);
giPan.ZoomedOut += (o, ea) => Console.WriteLine("Graph zoomed out: X " + giPan.XAxis.MinValue + ".." + giPan.XAxis.MaxValue);
giPan.ZoomedNormal += (o, ea) => Console.WriteLine("Graph zoomed normal: X " + giPan.XAxis.MinValue + ".." + giPan.XAxis.MaxValue);
activity.SetContentView(giPan, new ViewGroup.LayoutParams(480, 320));
giPlot = giPan.PlotRectangle;
float giCx = giPlot.Left + giPlot.Width() / 2, giCy = giPlot.Top + giPlot.Height() / 2;
Func<MotionEventActions, float, MotionEvent> giPinch = (action, half) => MotionEvent.Obtain(0, 0, action, 2, new[] { 0, 1 },
    new[] { new MotionEvent.PointerCoords { X = giCx - half, Y = giCy }, new MotionEvent.PointerCoords { X = giCx + half, Y = giCy } }, 0, 1, 1, 0, 0, 0, 0);
for (int i = 0; i < 2; i++)
{
    giCx = giPan.PlotRectangle.Left + giPan.PlotRectangle.Width() / 2;
    giPan.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, giCx - 20, giCy, 0));
    giPan.DispatchTouchEvent(giPinch((MotionEventActions)((int)MotionEventActions.PointerDown | (1 << 8)), 20));
    giPan.DispatchTouchEvent(giPinch(MotionEventActions.Move, 40));
    giPan.DispatchTouchEvent(giPinch((MotionEventActions)((int)MotionEventActions.PointerUp | (1 << 8)), 40));
    giPan.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, giCx - 40, giCy, 0));
}
Save(giPan, "GraphZoom");
giPan.ZoomOut();
giPan.ZoomNormal();
giPan.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, giCx, giCy, 0));
giPan.DispatchTouchEvent(MotionEvent.Obtain(0, 100, MotionEventActions.Move, giCx - giPlot.Width() / 5, giCy + giPlot.Height() / 10, 0));
giPan.DispatchTouchEvent(MotionEvent.Obtain(0, 400, MotionEventActions.Up, giCx - giPlot.Width() / 5, giCy + giPlot.Height() / 10, 0));
Save(giPan, "GraphPan");
giPan.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, giCx + 100, giCy, 0));
giPan.DispatchTouchEvent(MotionEvent.Obtain(0, 20, MotionEventActions.Move, giCx + 50, giCy, 0));
giPan.DispatchTouchEvent(MotionEvent.Obtain(0, 40, MotionEventActions.Up, giCx, giCy, 0));
Console.WriteLine("Graph fling: X " + giPan.XAxis.MinValue + ".." + giPan.XAxis.MaxValue);
Save(giPan, "GraphFling");

Dratalin.GI.Graph giDraw = new Dratalin.GI.Graph(activity, null);
giDraw.XValues = new double[] { 0, 1, 2, 3, 4, 5 };
giDraw.YValues = new double[,] { { 1.5, 2.25, 3, 2.5, 4, 3.75 } };
giDraw.BeforePlotDraw += (o, ea) => { RectF r = ((Dratalin.GI.DrawEventArgs)ea).RectF; ((Dratalin.GI.DrawEventArgs)ea).Canvas.DrawRect(r.Left, r.Top + r.Height() / 3, r.Right, r.Bottom - r.Height() / 3, new Paint { Color = Color.Rgb(200, 240, 200) }); };
giDraw.AfterPlotDraw += (o, ea) => { RectF r = ((Dratalin.GI.DrawEventArgs)ea).RectF; ((Dratalin.GI.DrawEventArgs)ea).Canvas.DrawText("after", r.Left + 10, r.Top + 20, new Paint { Color = Color.Black, TextSize = 16 }); };
activity.SetContentView(giDraw, new ViewGroup.LayoutParams(480, 240));
giDraw.SaveToTextFile(System.IO.Path.Combine(folder, "Graph.txt"), false, 2, "", ";");
Console.WriteLine("Graph.txt: " + string.Join(" | ", File.ReadAllLines(System.IO.Path.Combine(folder, "Graph.txt"))));
Save(giDraw, "GraphDraw");

// The demo notice shows a second after the first surface is created.
Thread.Sleep(1500);

void Save(SurfaceView view, string name)
{
    using (FileStream file = File.Create(System.IO.Path.Combine(folder, name + ".png")))
        view.PostedFrame.Compress(Bitmap.CompressFormat.Png, 100, file);
}
