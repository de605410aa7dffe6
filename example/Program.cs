// The example: an app's part for each control, each job started once. An Activity holds the control,
// the app sets its properties and values, touches the input controls and graphs, prints what they
// report and writes <Control>.png of what the surface shows into the folder given on the command line.
using System;
using System.IO;
using System.Threading;
using Android.App;
using Android.Graphics;
using Android.Views;
using Dratalin.HMI;
using GI = Dratalin.GI;
using Trend = Dratalin.Trend;

// The output folder is the first command-line argument or, with none, the current directory;
// CreateDirectory makes any missing parent folders and does nothing when the folder already
// exists.
string folder = args.Length > 0 ? args[0] : ".";
Directory.CreateDirectory(folder);
// One Activity serves every control in turn. In the Activity shown here, each SetContentView
// measures the view to exactly the width and height given, lays it out at 0,0 and, for a
// SurfaceView, creates its surface. Each display block below sets its Value after that call.
Activity activity = new Activity();

// HMI display controls
Led led = new Led(activity, null) { CaptionText = "Pump", CaptionVisible = true, Shape = Shape.Circular };
led.OnText.Visible = true;
activity.SetContentView(led, new ViewGroup.LayoutParams(160, 180));
led.Value = true;
Save(led, "Led");

LedDisplay ledDisplay = new LedDisplay(activity, null) { CaptionText = "Flow", CaptionVisible = true, UnitsText = "l/min", UnitsVisible = true, Precision = 2 };
activity.SetContentView(ledDisplay, new ViewGroup.LayoutParams(240, 140));
ledDisplay.Value = 12.34;
Save(ledDisplay, "LedDisplay");

CircularMeter circularMeter = new CircularMeter(activity, null) { CaptionText = "Pressure", CaptionVisible = true, MaxValue = 100,
    LowAlarmEnable = true, LowAlarmValue = 20, HighAlarmEnable = true, HighAlarmValue = 80 };
activity.SetContentView(circularMeter, new ViewGroup.LayoutParams(240, 260));
// 65 lies between the low limit 20 and the high limit 80, while the bar meter below gets 90, above
// its own high limit of 80.
circularMeter.Value = 65;
Save(circularMeter, "CircularMeter");

RotaryMeter rotaryMeter = new RotaryMeter(activity, null);
activity.SetContentView(rotaryMeter, new ViewGroup.LayoutParams(240, 80));
rotaryMeter.Value = 37;
Save(rotaryMeter, "RotaryMeter");

PieChart pieChart = new PieChart(activity, null) { CaptionText = "Energy", CaptionVisible = true, DataLabels = new string[] { "Gas", "Oil", "Coal" },
    ShowDataLabels = true, LabelFontSize = 12 };
// The handler reads SliceIndex from the captured pieChart when the event fires, not from the event
// arguments.
pieChart.SliceClicked += (s, e) => Console.WriteLine("PieChart: SliceClicked, SliceIndex = " + pieChart.SliceIndex);
activity.SetContentView(pieChart, new ViewGroup.LayoutParams(240, 260));
pieChart.Values = new double[] { 50, 30, 20 };
// A single Down at (60, 150), with no Up, falls inside the 240 by 260 view.
Touch(pieChart, MotionEventActions.Down, 60, 150);
Save(pieChart, "PieChart");

BarMeter barMeter = new BarMeter(activity, null) { CaptionText = "Level", CaptionVisible = true, MaxValue = 100,
    LowAlarmEnable = true, LowAlarmValue = 20, HighAlarmEnable = true, HighAlarmValue = 80 };
activity.SetContentView(barMeter, new ViewGroup.LayoutParams(140, 320));
barMeter.Value = 90;
Save(barMeter, "BarMeter");

Tank tank = new Tank(activity, null) { CaptionText = "Tank", CaptionVisible = true, MaxValue = 100 };
activity.SetContentView(tank, new ViewGroup.LayoutParams(160, 300));
tank.Value = 40;
Save(tank, "Tank");

Thermometer thermometer = new Thermometer(activity, null) { CaptionText = "Temp", CaptionVisible = true, LowAlarmEnable = true, HighAlarmEnable = true };
activity.SetContentView(thermometer, new ViewGroup.LayoutParams(140, 340));
thermometer.Value = 85;
Save(thermometer, "Thermometer");

// HMI input controls
LedSwitch ledSwitch = new LedSwitch(activity, null) { CaptionText = "Pump" };
ledSwitch.ValueChanged += (s, e) => Console.WriteLine("LedSwitch: ValueChanged, Value = " + ledSwitch.Value);
ledSwitch.Click += (s, e) => Console.WriteLine("LedSwitch: Click");
activity.SetContentView(ledSwitch, new ViewGroup.LayoutParams(160, 40));
// A Down and an Up at the same point, the Up stamped 80 ms after a down time of 0, with no
// movement between them.
Touch(ledSwitch, MotionEventActions.Down, 80, 20);
Touch(ledSwitch, MotionEventActions.Up, 80, 20, 80);
Save(ledSwitch, "LedSwitch");

RockerSwitch rocker = new RockerSwitch(activity, null);
rocker.ValueChanged += (s, e) => Console.WriteLine("RockerSwitch: ValueChanged, Value = " + rocker.Value);
rocker.Click += (s, e) => Console.WriteLine("RockerSwitch: Click");
activity.SetContentView(rocker, new ViewGroup.LayoutParams(120, 60));
Touch(rocker, MotionEventActions.Down, 60, 30);
Save(rocker, "RockerSwitch");

SliderSwitch sliderSwitch = new SliderSwitch(activity, null) { TickLabels = new string[] { "Off", "Low", "Mid", "High" } };
sliderSwitch.ValueChanged += (s, e) => Console.WriteLine("SliderSwitch: ValueChanged, SelectedIndex = " + sliderSwitch.SelectedIndex + ", SelectedValue = " + sliderSwitch.SelectedValue);
// e is cast to DrawEventArgs, so a PointerDrawing raised with any other argument type would throw
// InvalidCastException here.
sliderSwitch.PointerDrawing += (s, e) => Console.WriteLine("SliderSwitch: PointerDrawing at x = " + ((DrawEventArgs)e).RectF.Left);
activity.SetContentView(sliderSwitch, new ViewGroup.LayoutParams(300, 110));
// Drag from Off past the right end, then back onto Low.
Touch(sliderSwitch, MotionEventActions.Down, 16, 60);
// Event times run 0, 50, 100 and 150 ms, and x = 400 lies beyond the view's 300-pixel width.
Touch(sliderSwitch, MotionEventActions.Move, 400, 60, 50);
Touch(sliderSwitch, MotionEventActions.Move, 110, 60, 100);
Touch(sliderSwitch, MotionEventActions.Up, 110, 60, 150);
Save(sliderSwitch, "SliderSwitch");

Slider slider = new Slider(activity, null) { MaxValue = 100, StepSize = 10 };
slider.ValueChanged += (s, e) => Console.WriteLine("Slider: ValueChanged, Value = " + slider.Value);
activity.SetContentView(slider, new ViewGroup.LayoutParams(300, 110));
// Drag from 0 past the right end (100), then back to 62% of the way, which rests on 70.
Touch(slider, MotionEventActions.Down, 16, 60);
// Unlike the slider switch above, the slider gets no Up, so its drag ends on the Move at 100 ms.
Touch(slider, MotionEventActions.Move, 400, 60, 50);
Touch(slider, MotionEventActions.Move, 182, 60, 100);
Save(slider, "Slider");

Keypad keypad = new Keypad(activity, null);
keypad.Click += (s, e) => Console.WriteLine("Keypad: Click, Value = " + keypad.Value);
activity.SetContentView(keypad, new ViewGroup.LayoutParams(180, 240));
Touch(keypad, MotionEventActions.Down, 90, 90);
Touch(keypad, MotionEventActions.Up, 90, 90, 80);
Save(keypad, "Keypad");

// TrendGraph: dates, title, legend, grids, the right Y axis and an alarm; then touched: cursor,
// markers, pan, zoom and fling; saved to a text file.
Trend.TrendGraph trend = new Trend.TrendGraph(activity, null);
trend.Title.Text = "Tank 1";
// A chained assignment evaluates right to left, setting all four Visible flags to true.
trend.Legend.Visible = trend.MajorGrid.HorizontalVisible = trend.MajorGrid.VerticalVisible = trend.YRightAxis.Visible = true;
trend.XAxis.LabelFormat = Trend.LabelFormat.DateTime;
trend.XAxis.DateTimeFormat = "HH:mm";
// The X window set here covers 08:00 to 08:30, while the data below spans 08:00 to 09:09.
trend.XAxis.MinDateValue = new DateTime(2024, 1, 1, 8, 0, 0);
trend.XAxis.MaxDateValue = new DateTime(2024, 1, 1, 8, 30, 0);
trend.Plots[0].Name = "Level";
trend.Plots[0].HighAlarmEnable = true;
// Level swings 10 ± 5, from 5 to 15, so 13 is passed only where sin(i / 5) exceeds 0.6.
trend.Plots[0].HighAlarmValue = 13;
trend.Plots[0].HighAlarmColor = Color.Magenta;
trend.Plots[1].Name = "Flow";
trend.Plots[1].YAxisIndex = 1;
trend.Markers[0].Visible = trend.Markers[1].Visible = true;
trend.Markers[1].Color = Color.Blue;
trend.CursorChanged += (s, e) => Console.WriteLine("TrendGraph cursor: " + string.Join(", ", ((Trend.CursorEventArgs)e).Values));
trend.Markers[0].MarkerChanged += (s, e) => Console.WriteLine("TrendGraph marker 1: " + string.Join(", ", ((Trend.CursorEventArgs)e).Values));
trend.Markers[1].MarkerChanged += (s, e) => Console.WriteLine("TrendGraph marker 2: " + string.Join(", ", ((Trend.CursorEventArgs)e).Values));
trend.XAxisScrollChanged += (s, e) => Console.WriteLine("TrendGraph X scrolled: " + ((Trend.AxisScrollEventArgs)e).AxisLimits.MinDateValue.ToString("HH:mm") + ".." + ((Trend.AxisScrollEventArgs)e).AxisLimits.MaxDateValue.ToString("HH:mm"));
trend.ZoomedIn += (s, e) => Console.WriteLine("TrendGraph zoomed in: " + TrendLimits());
trend.ZoomedOut += (s, e) => Console.WriteLine("TrendGraph zoomed out: " + TrendLimits());
trend.ZoomedNormal += (s, e) => Console.WriteLine("TrendGraph zoomed normal: " + TrendLimits());
activity.SetContentView(trend, new ViewGroup.LayoutParams(400, 260));
// An hour of history as whole arrays, then ten new samples one by one.
DateTime[,] times = new DateTime[2, 60];
double[,] values = new double[2, 60];
for (int i = 0; i < 60; i++)
{
    times[0, i] = times[1, i] = new DateTime(2024, 1, 1, 8, 0, 0).AddMinutes(i);
    values[0, i] = 10 + 5 * Math.Sin(i / 5.0);
    // Flow climbs 10 a minute, from 300 at i = 0 to 890 at i = 59.
    values[1, i] = 300 + 10.0 * i;
}
trend.XDateValues = times;
trend.YValues = values;
for (int i = 60; i < 70; i++)
{
    DateTime time = new DateTime(2024, 1, 1, 8, 0, 0).AddMinutes(i);
    // AddPoint takes one time and one value per plot and continues both formulas for i = 60 to 69,
    // so Flow ends at 990 at 09:09.
    trend.AddPoint(new[] { time, time }, new[] { 10 + 5 * Math.Sin(i / 5.0), 300 + 10.0 * i });
}
trend.Operate();
Console.WriteLine("TrendGraph: " + TrendLimits());
RectF plot = trend.PlotRectangle;
float centreX = (plot.Left + plot.Right) / 2, centreY = (plot.Top + plot.Bottom) / 2;
// A Down and an Up 50 ms later at the same point near the plot's top centre. The GestureDetector
// in this document sees no scroll here and ends in OnSingleTapUp.
Touch(trend, MotionEventActions.Down, centreX, plot.Top + 20);
Touch(trend, MotionEventActions.Up, centreX, plot.Top + 20, 50);
// The midpoint Move lies 20 px right of the Down, past the 8 px slop, so the stub detector
// scrolls. With the Up at 400 ms, the only event within 100 ms before it is the Up itself, so no
// fling follows.
Drag(trend, plot.Left + plot.Width() / 3, plot.Bottom - 5, plot.Left + plot.Width() / 3 + 40, plot.Bottom - 5, 400);
trend.SetMarkerPosition(1, new DateTime(2024, 1, 1, 9, 5, 0));
Save(trend, "TrendGraph");
// By the same rule, this 70 px drag over 1000 ms scrolls but does not fling.
Drag(trend, centreX, centreY, centreX + 70, centreY, 1000);
// These are two pinches in a row, each spreading the fingers from 40 to 80 px, so the stub scale
// detector reports a ScaleFactor of 80 / 40 = 2 each time.
Pinch(trend, centreX, centreY);
Pinch(trend, centreX, centreY);
trend.ZoomOut();
trend.ZoomNormal();
// The Down comes at 0, the Move at 20 and the Up at 40 ms. The Down lies inside the 100 ms window,
// so the velocity is 60 px / 0.04 s = 1500 px/s, above the 50 px/s minimum, and the stub detector
// calls OnFling.
Drag(trend, centreX - 40, centreY, centreX + 20, centreY, 40);
Console.WriteLine("TrendGraph flung: " + TrendLimits());
trend.SaveToTextFile(System.IO.Path.Combine(folder, "TrendGraph.txt"), false, 2, "HH:mm", ",");
// Only the first line of the file just written is printed. An empty file would give an empty
// array, and the [0] would throw IndexOutOfRangeException.
Console.WriteLine("TrendGraph.txt: " + File.ReadAllLines(System.IO.Path.Combine(folder, "TrendGraph.txt"))[0] + " ...");

// Graph: the five plot types with custom X labels, title, legend, grids, alarms and the draw
// events; saved to a text file; then touched: cursor, markers, pan, zoom and fling.
GI.Graph graph = new GI.Graph(activity, null);
graph.Plots = new GI.Plot[] { new(Color.Green, GI.PlotType.Line, "Line") { LineWidth = 3, HighAlarmValue = 24, HighAlarmEnable = true, LowAlarmValue = 21, LowAlarmColor = Color.Blue, LowAlarmEnable = true },
    new(Color.RoyalBlue, GI.PlotType.Bar, "Bar"), new(Color.Purple, GI.PlotType.Symbols, "Symbols"), new(Color.Magenta, GI.PlotType.LineAndSymbols, "Line+Sym"), new(Color.Aqua, GI.PlotType.Area, "Area") };
graph.XValues = new double[] { 0, 1, 2, 3, 4, 5, 6 };
double[,] graphY = new double[5, 7];
// Row 0 runs 20 to 26, row 1 cycles 1, 2, 3, row 2 swings 10 ± 5, row 3 falls from 30 to 24 and
// row 4 alternates 4 and 5. Row 0 starts at 20, under the Line plot's low alarm of 21, and ends at
// 25 and 26, over its high alarm of 24.
for (int i = 0; i < 7; i++) { graphY[0, i] = 20 + i; graphY[1, i] = i % 3 + 1; graphY[2, i] = 10 + 5 * Math.Sin(i); graphY[3, i] = 30 - i; graphY[4, i] = 4 + i % 2; }
graph.YValues = graphY;
// There are seven labels, one for each X value from 0 to 6.
graph.XLabels = new string[] { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" };
graph.XAxis.MajorTickCount = 5;
graph.Title.Text = "Week";
// With auto scale off, the maxima set next apply. X ends at 6, the last X value, and left Y at 35,
// above the largest value of 30.
graph.XAxisAutoScale = graph.YLeftAxisAutoScale = false;
graph.XAxis.MaxValue = 6;
graph.YLeftAxis.MaxValue = 35;
graph.Legend.Visible = true;
graph.MajorGrid = new GI.Grid(true, true, Color.Gray);
graph.MinorGrid = new GI.Grid(true, true, Color.LightGray);
// The rectangle drawn runs from a third of the height below the top to a third above the bottom,
// filling the middle third of the plot rectangle. A new Paint is made on each draw.
graph.BeforePlotDraw += (o, ea) => { RectF r = ((GI.DrawEventArgs)ea).RectF; ((GI.DrawEventArgs)ea).Canvas.DrawRect(r.Left, r.Top + r.Height() / 3, r.Right, r.Bottom - r.Height() / 3, new Paint { Color = Color.Rgb(200, 240, 200) }); };
graph.AfterPlotDraw += (o, ea) => { RectF r = ((GI.DrawEventArgs)ea).RectF; ((GI.DrawEventArgs)ea).Canvas.DrawText("after", r.Left + 10, r.Top + 20, new Paint { Color = Color.Black, TextSize = 16 }); };
graph.Markers[0].Visible = graph.Markers[1].Visible = true;
graph.Markers[1].Color = Color.Blue;
graph.CursorChanged += (o, ea) => Console.WriteLine("Graph cursor: " + string.Join(", ", ((GI.CursorEventArgs)ea).Values));
graph.Markers[0].MarkerChanged += (o, ea) => Console.WriteLine("Graph marker 1: " + string.Join(", ", ((GI.CursorEventArgs)ea).Values));
graph.Markers[1].MarkerChanged += (o, ea) => Console.WriteLine("Graph marker 2: " + string.Join(", ", ((GI.CursorEventArgs)ea).Values));
graph.XAxisScrollChanged += (o, ea) => Console.WriteLine("Graph X scrolled: " + ((GI.AxisScrollEventArgs)ea).AxisLimits.MinValue.ToString("f2") + ".." + ((GI.AxisScrollEventArgs)ea).AxisLimits.MaxValue.ToString("f2"));
graph.YLeftAxisScrollChanged += (o, ea) => Console.WriteLine("Graph Y scrolled: " + ((GI.AxisScrollEventArgs)ea).AxisLimits.MinValue.ToString("f2") + ".." + ((GI.AxisScrollEventArgs)ea).AxisLimits.MaxValue.ToString("f2"));
graph.ZoomedIn += (o, ea) => Console.WriteLine("Graph zoomed in: " + GraphLimits());
graph.ZoomedOut += (o, ea) => Console.WriteLine("Graph zoomed out: " + GraphLimits());
graph.ZoomedNormal += (o, ea) => Console.WriteLine("Graph zoomed normal: " + GraphLimits());
activity.SetContentView(graph, new ViewGroup.LayoutParams(480, 320));
// The text file is written before any touch, with an empty date format and ';' as the separator,
// unlike the trend's "HH:mm" and ','.
graph.SaveToTextFile(System.IO.Path.Combine(folder, "Graph.txt"), false, 2, "", ";");
Console.WriteLine("Graph.txt: " + File.ReadAllLines(System.IO.Path.Combine(folder, "Graph.txt"))[0] + " ...");
// The tuple assignment below reuses the centreX and centreY declared for the trend, now for the
// graph's plot rectangle.
plot = graph.PlotRectangle;
(centreX, centreY) = ((plot.Left + plot.Right) / 2, (plot.Top + plot.Bottom) / 2);
Touch(graph, MotionEventActions.Down, plot.Left + plot.Width() * 0.4f, plot.Top + 20);
Touch(graph, MotionEventActions.Up, plot.Left + plot.Width() * 0.4f, plot.Top + 20, 50);
// The drag moves left by a third minus a tenth of the plot width. Over 600 ms no other event lies
// within 100 ms of the Up, so the stub detector does not fling.
Drag(graph, plot.Left + plot.Width() / 3, plot.Bottom - 5, plot.Left + plot.Width() * 0.1f, plot.Bottom - 5, 600);
// Index 1 is the second marker, the blue one, placed at X = 5.
graph.SetMarkerPosition(1, 5.0);
Save(graph, "Graph");
// The drag goes diagonally, left by a fifth of the width and down by a tenth of the height, over
// 1000 ms, so it scrolls without a fling.
Drag(graph, centreX, centreY, centreX - plot.Width() / 5, centreY + plot.Height() / 10, 1000);
Pinch(graph, centreX, centreY);
Pinch(graph, centreX, centreY);
graph.ZoomOut();
graph.ZoomNormal();
// 100 px to the left in 40 ms gives a velocity of -100 / 0.04 = -2500 px/s, a fling to the left.
Drag(graph, centreX + 100, centreY, centreX, centreY, 40);
Console.WriteLine("Graph flung: " + GraphLimits());

// Graph: dates with a log left Y axis and an inverted right Y axis.
GI.Graph dates = new GI.Graph(activity, null);
dates.XAxis.LabelFormat = GI.LabelFormat.DateTime;
dates.XAxis.DateTimeFormat = "HH:mm";
// 41 points six minutes apart run from 08:00 to 12:00. Plot 0 gets 10^(i/10), from 1 to 10000, one
// decade every 10 points, and plot 1 gets i², from 0 to 1600.
for (int i = 0; i <= 40; i++) dates.AddPoint(new DateTime(2024, 5, 1, 8, 0, 0).AddMinutes(6 * i), new double[] { Math.Pow(10, i / 10.0), i * i });
dates.Plots[1].YAxisIndex = 1;
dates.YRightAxis.Visible = true;
dates.YRightAxis.AxisType = GI.AxisType.Inverted;
dates.YLeftAxisAutoScale = false;
// The new left axis spans 1 to 10000, exactly the range of plot 0, whose first value is 10^0 = 1.
// Plot 1 starts at 0, which has no logarithm, and sits on axis index 1.
dates.YLeftAxis = new GI.YAxis(GI.AxisPlacement.Left) { AxisType = GI.AxisType.Log, MinValue = 1, MaxValue = 10000 };
activity.SetContentView(dates, new ViewGroup.LayoutParams(480, 320));
dates.Operate();
Console.WriteLine("Graph dates: X " + dates.XAxis.MinDateValue.ToString("HH:mm") + ".." + dates.XAxis.MaxDateValue.ToString("HH:mm") + ", log left Y " + dates.YLeftAxis.MinValue + ".." + dates.YLeftAxis.MaxValue
    + ", inverted right Y " + dates.YRightAxis.MinValue + ".." + dates.YRightAxis.MaxValue);
Save(dates, "GraphDates");

// The demo notice shows a second after the first surface is created.
Thread.Sleep(1500);

void Touch(View view, MotionEventActions action, float x, float y, long time = 0)
{
    // The down time is always 0 and the event time is the given time, so callers' times count from
    // the start of the gesture. Each event carries one pointer and a metaState of 0.
    view.DispatchTouchEvent(MotionEvent.Obtain(0, time, action, x, y, 0));
}

void Save(SurfaceView view, string name)
{
    // File.Create replaces any file of the same name, and the using block closes the stream even
    // if Compress throws. PNG is lossless, so Android ignores the quality of 100.
    using (FileStream file = File.Create(System.IO.Path.Combine(folder, name + ".png")))
        view.PostedFrame.Compress(Bitmap.CompressFormat.Png, 100, file);
}

// One finger from (x1, y1) to (x2, y2) in the given milliseconds: a drag, or a fling if quick.
void Drag(SurfaceView view, float x1, float y1, float x2, float y2, long time)
{
    // For the GestureDetector in this document, the Move at half time is a scroll only if it lies
    // more than 8 px from the Down on some axis, so a drag of 16 px or less on both axes ends as a
    // tap. The Up measures speed from the first event within 100 ms before it, so a fling needs a
    // time above 0 and at most 200 ms, and at least 50 px/s.
    Touch(view, MotionEventActions.Down, x1, y1);
    Touch(view, MotionEventActions.Move, (x1 + x2) / 2, (y1 + y2) / 2, time / 2);
    Touch(view, MotionEventActions.Up, x2, y2, time);
}

// Two fingers spread from 40 to 80 px apart around (x, y): a zoom in by 2.
void Pinch(SurfaceView view, float x, float y)
{
    // One finger goes down at x - 20, and the second joins at x + 20 with the PointerDown, so the
    // span starts at 40. The Move spreads them to x ∓ 40, and the PointerUp ends the scale, since
    // one pointer would remain.
    Touch(view, MotionEventActions.Down, x - 20, y);
    // (1 << 8) sets the action's pointer-index bits, so ActionMasked reads PointerDown and
    // ActionIndex reads 1, the second finger.
    view.DispatchTouchEvent(Fingers((MotionEventActions)((int)MotionEventActions.PointerDown | (1 << 8)), x, y, 20));
    view.DispatchTouchEvent(Fingers(MotionEventActions.Move, x, y, 40));
    view.DispatchTouchEvent(Fingers((MotionEventActions)((int)MotionEventActions.PointerUp | (1 << 8)), x, y, 40));
    // The last Up sits at x - 40, where the Move left the first finger. The stub GestureDetector
    // marked the gesture as multi-touch at the PointerDown, so it ignores this Up and neither taps
    // nor flings.
    Touch(view, MotionEventActions.Up, x - 40, y);
}

MotionEvent Fingers(MotionEventActions action, float x, float y, float half)
{
    // After the pointer ids and coordinates, this Obtain overload takes metaState 0, x and y
    // precision 1, then deviceId, edgeFlags, source and flags, all 0. Both fingers share y and sit
    // half apart on either side of x, so their span is twice half.
    return MotionEvent.Obtain(0, 0, action, 2, new[] { 0, 1 }, new[] { new MotionEvent.PointerCoords { X = x - half, Y = y },
        new MotionEvent.PointerCoords { X = x + half, Y = y } }, 0, 1, 1, 0, 0, 0, 0);
}

string TrendLimits()
{
    // The trend's axis limits are read at the moment of the call, so each zoom handler prints them
    // as they stand then: X as clock times and left Y to one decimal.
    return "X " + trend.XAxis.MinDateValue.ToString("HH:mm") + ".." + trend.XAxis.MaxDateValue.ToString("HH:mm") + ", left Y " + trend.YLeftAxis.MinValue.ToString("f1") + ".." + trend.YLeftAxis.MaxValue.ToString("f1");
}

string GraphLimits()
{
    // This reads the first graph, not the dates graph, giving both axes to two decimals.
    return "X " + graph.XAxis.MinValue.ToString("f2") + ".." + graph.XAxis.MaxValue.ToString("f2") + ", Y " + graph.YLeftAxis.MinValue.ToString("f2") + ".." + graph.YLeftAxis.MaxValue.ToString("f2");
}
