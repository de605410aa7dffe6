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
