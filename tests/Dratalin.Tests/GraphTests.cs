/*
 * Drives a Graph through Host. Each test sets plots, data or axes, shows the graph at 400 x 300,
 * and then reads one of three things: the pixels of its posted frame, the values its cursor and
 * marker events report, or the axis limits left by touches and zooms. Px and Py turn data values
 * into pixels from the current axis limits and PlotRectangle, so they only hold for Normal axes.
 * The inverted and log checks work their positions out from the rectangle by hand. Inked looks for
 * any dark pixel in a box, for text whose place matters but whose exact colour does not.
 */
using System;
using System.IO;
using Android.Graphics;
using Android.Views;
using Dratalin.GI;
using Xunit;

namespace Dratalin.Tests
{
    public class GraphTests
    {
        /// <summary>
        /// Eleven X positions, 0 to 10, shared by every data row given to Show, so each Y row needs
        /// eleven values.
        /// </summary>
        private static readonly double[] X = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

        private static Graph Show(double[,] y, params Plot[] plots)
        {
            Graph graph = new Graph(Host.Activity, null);
            // Plots are replaced only when some are passed; otherwise the graph keeps its own,
            // which the one-row tests rely on for their red line.
            if (plots.Length > 0)
                graph.Plots = plots;
            graph.XValues = X;
            graph.YValues = y;
            return Host.Show(graph, 400, 300);
        }

        // The pixel of a value on the linear axes, from the plot rectangle of the last frame.
        private static float Px(Graph graph, double x)
        {
            RectF plot = graph.PlotRectangle;
            // A linear mapping: on an axis from 0 to 10, x = 5.5 lands 55 % of the plot width in
            // from the left; Inverted and Log axis types are not taken into account.
            return plot.Left + (float)((x - graph.XAxis.MinValue) / (graph.XAxis.MaxValue - graph.XAxis.MinValue)) * plot.Width();
        }

        private static float Py(Graph graph, double y)
        {
            RectF plot = graph.PlotRectangle;
            // Screen y grows downward, so the fraction is measured up from the bottom: on an axis
            // from 0 to 100, y = 25 sits a quarter of the height above plot.Bottom.
            return plot.Bottom - (float)((y - graph.YLeftAxis.MinValue) / (graph.YLeftAxis.MaxValue - graph.YLeftAxis.MinValue)) * plot.Height();
        }

        private static bool Inked(Graph graph, float left, float top, float right, float bottom)
        {
            // Bounds are truncated to whole pixels, with right and bottom exclusive. The scan
            // returns true on the first pixel whose red channel is below 100, so dark text and
            // blue or green ink count, while light pixels such as Linen and red lines do not. An
            // empty box returns false.
            for (int x = (int)left; x < right; x++)
                for (int y = (int)top; y < bottom; y++)
                    if (Host.Pixel(graph, x, y).R < 100)
                        return true;
            return false;
        }

        [Fact]
        public void PlotsDrawEachTypeAtItsDataOnAutoScaledAxes()
        {
            // One row for each plot type: a constant 8, a constant 6, an alternating 5/0 and a
            // constant 2.
            Graph graph = Show(new double[,] { { 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8 }, { 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6 },
                { 5, 0, 5, 0, 5, 0, 5, 0, 5, 0, 5 }, { 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2 } },
                new Plot(Color.Red, PlotType.Line, "Line") { LineWidth = 3 }, new Plot(Color.Green, PlotType.Symbols, "Symbols"),
                new Plot(Color.RoyalBlue, PlotType.Bar, "Bar"), new Plot(Color.Aqua, PlotType.Area, "Area"));
            // Operate runs before the checks. The asserted auto-scale puts the X maximum on the
            // last X value, 10, and the Y maximum at 8.5, half a unit above the largest value, 8.
            graph.Operate();

            Assert.Equal(10, graph.XAxis.MaxValue);
            Assert.Equal(8.5, graph.YLeftAxis.MaxValue);
            // The line is sampled midway between points 5 and 6, on its segment; the symbol on
            // point 5; the bar half a unit right of point 0 (value 5) at height 3.5; and the area
            // below row 3's constant 2 at X 1.5.
            Assert.Equal(Color.Red, Host.Pixel(graph, Px(graph, 5.5), Py(graph, 8)));
            Assert.Equal(Color.Green, Host.Pixel(graph, Px(graph, 5), Py(graph, 6)));
            Assert.Equal(Color.RoyalBlue, Host.Pixel(graph, Px(graph, 0.5), Py(graph, 3.5)));
            Assert.Equal(Color.Aqua, Host.Pixel(graph, Px(graph, 1.5), Py(graph, 1)));

            // A new colour rebuilds the symbol; a hidden bar series takes no room from the shown one.
            graph.Plots[1].Color = Color.Blue;
            // Row 3 becomes a hidden bar series. The later check at X 8.5, Y 2.5 lies half a unit
            // right of point 8, whose value is 5, and above the old area top of 2.
            graph.Plots[3].PlotType = PlotType.Bar;
            graph.Plots[3].Visible = false;
            graph.Operate();
            // The same point as before: green turning blue shows the symbol redrawn in its new
            // colour.
            Assert.Equal(Color.Blue, Host.Pixel(graph, Px(graph, 5), Py(graph, 6)));
            Assert.Equal(Color.RoyalBlue, Host.Pixel(graph, Px(graph, 8.5), Py(graph, 2.5)));
        }

        [Fact]
        public void AreaSeriesUseTheirOwnXRows()
        {
            Graph graph = new Graph(Host.Activity, null);
            graph.Plots = new[] { new Plot(Color.Red, PlotType.Area, "Left"), new Plot(Color.Aqua, PlotType.Area, "Right") };
            // Row 0 of XSeriesValues pairs with row 0 of YValues and row 1 with row 1. The second
            // row's X 10..20 stretches the axis, so a quarter of the plot width is X 5, inside the
            // red series.
            graph.XSeriesValues = new double[,] { { 0, 5, 10 }, { 10, 15, 20 } };
            graph.YValues = new double[,] { { 8, 8, 8 }, { 4, 4, 4 } };
            Host.Show(graph, 400, 300);
            RectF plot = graph.PlotRectangle;

            // The red series spans X 0..10, the left half; at a quarter its fill reaches 6.
            Assert.Equal(Color.Red, Host.Pixel(graph, plot.Left + plot.Width() / 4, Py(graph, 6)));
            // Inverting X mirrors the plot, so the same fill shows a quarter in from the right.
            // The rectangle read before the change is reused for this check.
            graph.XAxis.AxisType = AxisType.Inverted;
            graph.Operate();
            Assert.Equal(Color.Red, Host.Pixel(graph, plot.Right - plot.Width() / 4, Py(graph, 6)));
        }

        [Fact]
        public void LogAndInvertedYAxesPlaceTheirSeries()
        {
            Graph graph = Show(new double[,] { { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 }, { 2.5, 2.5, 2.5, 2.5, 2.5, 2.5, 2.5, 2.5, 2.5, 2.5, 2.5 } },
                new Plot(Color.Red, PlotType.Line, "Log") { LineWidth = 3 }, new Plot(Color.Blue, PlotType.Line, "Inverted") { LineWidth = 3, YAxisIndex = 1 });
            // Autoscale is turned off on both Y axes before their limits are set.
            graph.YLeftAxisAutoScale = graph.YRightAxisAutoScale = false;
            graph.YLeftAxis.AxisType = AxisType.Log;
            graph.YLeftAxis.MinValue = 4;
            graph.YLeftAxis.MaxValue = 1000;
            graph.YRightAxis.Visible = true;
            graph.YRightAxis.AxisType = AxisType.Inverted;
            graph.YRightAxis.MaxValue = 10;
            graph.Operate();

            // The minimum 4 rounds down to the decade 1.
            Assert.Equal(1, graph.YLeftAxis.MinValue);
            RectF plot = graph.PlotRectangle;
            // A log axis from 1 to 1000 spans three decades, so 10 sits one decade, a third of the
            // height, above the bottom. The inverted right axis places 2.5 a quarter of the way
            // down from the top, as a 0..10 range read top to bottom would.
            Assert.Equal(Color.Red, Host.Pixel(graph, Px(graph, 5), plot.Bottom - plot.Height() / 3));
            Assert.Equal(Color.Blue, Host.Pixel(graph, Px(graph, 5), plot.Top + plot.Height() / 4));
        }

        [Fact]
        public void CustomLabelsFollowThePanAndNullBringsNumbersBack()
        {
            Graph graph = Show(new double[,] { { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 } });
            graph.XAxisAutoScale = false;
            graph.XAxis.MaxValue = 4;
            graph.XAxis.MajorTickCount = 3;
            // There is one label per X value. Only point 3 carries text; the empty strings draw
            // nothing.
            graph.XLabels = new[] { "", "", "", "MMM", "", "", "", "", "", "", "" };
            RectF plot = graph.PlotRectangle, axis = graph.XAxisRectangle;
            // One pixel below the middle of the X axis band, where the label text is looked for;
            // the first check uses a 10 px box centred on X 3.
            float row = axis.Top + axis.Height() / 2 + 1;
            Assert.True(Inked(graph, Px(graph, 3) - 5, row, Px(graph, 3) + 5, axis.Bottom));

            // A drag of 3.5 units to the left puts point 3 next to the left edge.
            Host.Touch(graph, MotionEventActions.Down, plot.Right - 10, plot.Top + 20);
            // The drag covers 3.5 of the 4-unit span in plot pixels. The lift comes 300 ms after
            // the move, unlike FlingPagesByAWholeSpan, whose 20 ms lift flings the axis a whole
            // page.
            Host.Touch(graph, MotionEventActions.Move, plot.Right - 10 - plot.Width() * 3.5f / 4, plot.Top + 20, 100);
            Host.Touch(graph, MotionEventActions.Up, plot.Right - 10 - plot.Width() * 3.5f / 4, plot.Top + 20, 400);
            Assert.True(Inked(graph, plot.Left, row, plot.Left + 10, axis.Bottom));
            // The empty labels leave the middle of the band blank.
            Assert.False(Inked(graph, plot.Left + 20, row, plot.Right - 20, axis.Bottom));

            // With the labels cleared, numbers return and the middle of the band gets ink again,
            // with no Operate call.
            graph.XLabels = null;
            Assert.True(Inked(graph, plot.Left + plot.Width() / 2 - 10, row, plot.Left + plot.Width() / 2 + 10, axis.Bottom));
        }

        [Fact]
        public void DateXValuesScaleTheAxisAndCursorReportsDates()
        {
            Graph graph = new Graph(Host.Activity, null);
            graph.XAxis.LabelFormat = LabelFormat.DateTime;
            DateTime start = new DateTime(2024, 5, 1, 8, 0, 0);
            // Eleven points six minutes apart, with values 0 to 10, so the X data spans exactly
            // one hour.
            for (int i = 0; i <= 10; i++)
                graph.AddPoint(start.AddMinutes(6 * i), new double[] { i });
            // A first layout with no height, as in a scroll container, throws nothing.
            graph.Layout(0, 0, 400, 0);
            Host.Show(graph, 400, 300);
            object[] values = null;
            // Values arrive boxed: a DateTime for X on a date axis, and a double for each series.
            graph.CursorChanged += (sender, e) => values = ((CursorEventArgs)e).Values;

            Assert.Equal(start, graph.XAxis.MinDateValue);
            Assert.Equal(start.AddHours(1), graph.XAxis.MaxDateValue);
            // 31 % of the hour is 18.6 minutes; the nearest point is number 3, at 18 minutes, with
            // the value 3.
            Host.Touch(graph, MotionEventActions.Down, graph.PlotRectangle.Left + graph.PlotRectangle.Width() * 0.31f, graph.PlotRectangle.Top + 20);
            Assert.Equal(start.AddMinutes(18), values[0]);
            Assert.Equal(3.0, values[1]);

            // Dropping custom labels that were never set keeps the dates.
            graph.XLabels = null;
            Assert.Equal(LabelFormat.DateTime, graph.XAxis.LabelFormat);
            // The marker is set by date on an inverted axis and must report that same date back.
            graph.Markers[0].Visible = true;
            graph.Markers[0].MarkerChanged += (sender, e) => values = ((CursorEventArgs)e).Values;
            graph.XAxis.AxisType = AxisType.Inverted;
            graph.SetMarkerPosition(0, start.AddMinutes(18));
            Assert.Equal(start.AddMinutes(18), values[0]);

            // A date axis built with no numeric range still gets its date labels.
            graph.XAxis = new XAxis(0, 0, start, start.AddHours(1), 4, 4, Color.Red, Color.Black, Color.Black, Color.Black,
                Typeface.SansSerif, 10, Typeface.SansSerif, 10, 1, "", "h:mm", LabelFormat.DateTime, AxisType.Normal, true, 10);
            // The left 20 px of the lower half of the rebuilt axis band must hold label ink.
            RectF axis = graph.XAxisRectangle;
            Assert.True(Inked(graph, axis.Left, axis.Top + axis.Height() / 2, axis.Left + 20, axis.Bottom));
        }

        [Fact]
        public void LegendTitleGridsAndAlarmColoursShow()
        {
            // The line is y = x, with a high alarm above 7.
            Graph graph = Show(new double[,] { { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 } }, new Plot(Color.Red, PlotType.Line, "Level")
                { LineWidth = 3, HighAlarmEnable = true, HighAlarmValue = 7, HighAlarmColor = Color.Magenta });
            graph.Title.Text = "Tank";
            graph.Legend.Visible = true;
            graph.MajorGrid = new Grid(true, true, Color.Blue, 3);

            RectF legend = graph.LegendRectangle, title = graph.TitleRectangle;
            Assert.Equal(Color.Red, Host.Pixel(graph, legend.Left + 8, legend.Top + 10));
            Assert.True(Inked(graph, title.Left, title.Top, title.Right, title.Bottom));
            // Y 13 lies above all the data and clear of the line, so blue at a fifth of the plot
            // width comes from a major grid line.
            Assert.Equal(Color.Blue, Host.Pixel(graph, graph.PlotRectangle.Left + graph.PlotRectangle.Width() / 5, Py(graph, 13)));
            // On y = x the line passes (5.5, 5.5), below the limit, in red, and (8.5, 8.5), above
            // it, in magenta.
            Assert.Equal(Color.Red, Host.Pixel(graph, Px(graph, 5.5), Py(graph, 5.5)));
            Assert.Equal(Color.Magenta, Host.Pixel(graph, Px(graph, 8.5), Py(graph, 8.5)));
        }

        [Fact]
        public void AlarmColourStartsWhereTheLineCrossesTheLowLimit()
        {
            Graph graph = Show(new double[,] { { 10, 0, 10, 0, 10, 0, 10, 0, 10, 0, 10 } }, new Plot(Color.Red, PlotType.Line, "Level")
                { LineWidth = 3, LowAlarmEnable = true, LowAlarmValue = 3, LowAlarmColor = Color.Blue });

            // Falling from 10 to 0 and rising back: plot colour above the limit, alarm colour below.
            Assert.Equal(Color.Red, Host.Pixel(graph, Px(graph, 0.5), Py(graph, 5)));
            // From 10 at X 0 to 0 at X 1 the line is y = 10 - 10x, crossing 3 at X 0.7. At X 0.9
            // it is at 1, so blue there shows the alarm colour starting within the segment; X 1.1
            // is the same height on the rising segment.
            Assert.Equal(Color.Blue, Host.Pixel(graph, Px(graph, 0.9), Py(graph, 1)));
            Assert.Equal(Color.Blue, Host.Pixel(graph, Px(graph, 1.1), Py(graph, 1)));
            Assert.Equal(Color.Red, Host.Pixel(graph, Px(graph, 1.5), Py(graph, 5)));
        }

        [Fact]
        public void CursorAndMarkersReportTheNearestPoint()
        {
            // Y is X squared, so each reported pair is (x, x * x).
            Graph graph = Show(new double[,] { { 0, 1, 4, 9, 16, 25, 36, 49, 64, 81, 100 } });
            graph.Markers[0].Visible = true;
            graph.Operate();
            object[] cursor = null, marker = null;
            graph.CursorChanged += (sender, e) => cursor = ((CursorEventArgs)e).Values;
            graph.Markers[0].MarkerChanged += (sender, e) => marker = ((CursorEventArgs)e).Values;
            RectF plot = graph.PlotRectangle;

            Host.Touch(graph, MotionEventActions.Down, Px(graph, 3.8), plot.Top + 20);
            // A touch at 3.8 snaps to the nearest point, 4.
            Assert.Equal(new object[] { 4.0, 16.0 }, cursor);

            // Marker 1 starts at a third of the plot; dragged along the strip below the plot.
            Host.Touch(graph, MotionEventActions.Down, plot.Left + plot.Width() / 3, plot.Bottom - 5);
            Host.Touch(graph, MotionEventActions.Move, Px(graph, 6), plot.Bottom - 5);
            // Dragged past 6 and lifted at 7.1, the marker settles on point 7. The pixel at 7.1 is
            // no longer Linen, the plot's empty colour.
            Host.Touch(graph, MotionEventActions.Up, Px(graph, 7.1), plot.Bottom - 5);
            Assert.Equal(new object[] { 7.0, 49.0 }, marker);
            Assert.NotEqual(Color.Linen, Host.Pixel(graph, Px(graph, 7.1), plot.Top + 50));

            graph.SetMarkerPosition(0, 9.0);
            Assert.Equal(new object[] { 9.0, 81.0 }, marker);
            Assert.NotEqual(Color.Linen, Host.Pixel(graph, Px(graph, 9), plot.Top + 50));
            // The old place turns back to Linen, so a moved marker leaves no trace behind.
            Assert.Equal(Color.Linen, Host.Pixel(graph, Px(graph, 7.1), plot.Top + 50));

            // Inverted and log X axes place the set value where a touch reads it back.
            graph.XAxis.AxisType = AxisType.Inverted;
            graph.SetMarkerPosition(0, 2.0);
            Assert.Equal(new object[] { 2.0, 4.0 }, marker);
            graph.XAxisAutoScale = false;
            // A log axis cannot start at 0, so autoscale is turned off and MinValue set to 1
            // before the marker is set to 5.
            graph.XAxis.AxisType = AxisType.Log;
            graph.XAxis.MinValue = 1;
            graph.SetMarkerPosition(0, 5.0);
            Assert.Equal(new object[] { 5.0, 25.0 }, marker);
        }

        [Fact]
        public void DragPansTheAxesAndReportsTheNewLimits()
        {
            Graph graph = Show(new double[,] { { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 } });
            graph.XAxisAutoScale = graph.YLeftAxisAutoScale = false;
            graph.XAxis.MaxValue = 10;
            graph.YLeftAxis.MaxValue = 100;
            graph.Plots[0].LineWidth = 3;
            graph.Operate();
            // Both start empty and are filled from the scroll events raised by the drag.
            AxisLimits x = new AxisLimits(), y = new AxisLimits();
            graph.XAxisScrollChanged += (sender, e) => x = ((AxisScrollEventArgs)e).AxisLimits;
            graph.YLeftAxisScrollChanged += (sender, e) => y = ((AxisScrollEventArgs)e).AxisLimits;
            // Positions are taken before the drag, on the 0..10 and 0..100 axes.
            float x0 = Px(graph, 6), x1 = Px(graph, 4), y0 = Py(graph, 50), y1 = Py(graph, 40);

            // Left by two units and down by ten, so the data follows the finger.
            Host.Touch(graph, MotionEventActions.Down, x0, y0);
            Host.Touch(graph, MotionEventActions.Move, x1, y1, 100);
            Host.Touch(graph, MotionEventActions.Up, x1, y1, 400);
            // Moving the finger from (6, 50) to (4, 40) shifts X by +2 and Y by +10. So 0..10
            // becomes 2..12 and 0..100 becomes 10..110, and the data under the finger moves with
            // it.
            Assert.Equal(2, x.MinValue, 3);
            Assert.Equal(12, x.MaxValue, 3);
            Assert.Equal(10, y.MinValue, 3);
            Assert.Equal(110, y.MaxValue, 3);
            Assert.Equal(12, graph.XAxis.MaxValue, 3);
            // Px and Py now read the panned limits; the line y = 10x still passes (6.5, 65).
            Assert.Equal(Color.Red, Host.Pixel(graph, Px(graph, 6.5), Py(graph, 65)));
        }

        [Fact]
        public void PinchZoomsOnTheFocusAndZoomOutAndNormalUndoIt()
        {
            Graph graph = Show(new double[,] { { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 } });
            string events = "";
            graph.ZoomedIn += (sender, e) => events += "in ";
            graph.ZoomedOut += (sender, e) => events += "out ";
            graph.ZoomedNormal += (sender, e) => events += "normal";

            // A spread by 2 halves each span and centres it on the touch. X 0..10 becomes 6 ± 2.5,
            // which is 3.5..8.5. Y's 150-unit span becomes 75 centred on 30, giving 30 - 150 / 4
            // at the bottom.
            Host.Pinch(graph, Px(graph, 6), Py(graph, 30));
            graph.Operate();
            Assert.Equal(3.5, graph.XAxis.MinValue, 3);
            Assert.Equal(8.5, graph.XAxis.MaxValue, 3);
            Assert.Equal(30 - 150 / 4.0, graph.YLeftAxis.MinValue, 3);
            // A second pinch at 7 halves the 5-unit span again, to 7 ± 1.25.
            Host.Pinch(graph, Px(graph, 7), Py(graph, 30));
            Assert.Equal(7 - 2.5 / 2, graph.XAxis.MinValue, 3);
            Assert.Equal(7 + 2.5 / 2, graph.XAxis.MaxValue, 3);

            // ZoomOut undoes one step, back to 3.5..8.5. ZoomNormal then restores the auto-scaled
            // 0..10 and turns autoscale back on.
            graph.ZoomOut();
            Assert.Equal(8.5, graph.XAxis.MaxValue, 3);
            graph.ZoomNormal();
            // Each pinch raises ZoomedIn once, then ZoomOut and ZoomNormal each raise their own
            // event.
            Assert.Equal("in in out normal", events);
            Assert.Equal(10, graph.XAxis.MaxValue);
            Assert.True(graph.XAxisAutoScale);
        }

        [Fact]
        public void InvertedAxesFillAreasAndZoomOnTheValueUnderTheFingers()
        {
            Graph graph = Show(new double[,] { { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 } }, new Plot(Color.Aqua, PlotType.Area, "Area"));
            // Both axes are inverted: X grows right to left and Y top to bottom.
            graph.XAxis.AxisType = graph.YLeftAxis.AxisType = AxisType.Inverted;
            graph.Operate();
            RectF plot = graph.PlotRectangle;

            // X 2 lies a fifth in from the right edge, Y 20 and 140 near the top and the bottom.
            Assert.Equal(Color.Linen, Host.Pixel(graph, plot.Right - plot.Width() / 5, plot.Top + plot.Height() * 10 / 150));
            Assert.Equal(Color.Aqua, Host.Pixel(graph, plot.Right - plot.Width() / 5, plot.Top + plot.Height() * 140 / 150));

            // X 8 lies a fifth in from the left edge, Y 50 a third of the way down.
            Host.Pinch(graph, plot.Left + plot.Width() / 5, plot.Top + plot.Height() / 3);
            // 8 ± 2.5 gives 5.5..10.5, the same halving around the value under the fingers as on
            // normal axes.
            Assert.Equal(5.5, graph.XAxis.MinValue, 3);
            Assert.Equal(10.5, graph.XAxis.MaxValue, 3);
            Assert.Equal(50 - 150 / 4.0, graph.YLeftAxis.MinValue, 3);
        }

        [Fact]
        public void FlingPagesByAWholeSpan()
        {
            Graph graph = Show(new double[,] { { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 } });
            graph.XAxisAutoScale = false;
            graph.XAxis.MaxValue = 10;
            graph.Markers[0].Visible = true;
            graph.Operate();
            RectF plot = graph.PlotRectangle;
            object[] marker = null;
            graph.Markers[0].MarkerChanged += (sender, e) => marker = ((CursorEventArgs)e).Values;

            // Marker 1 dragged 80 px in 40 ms from a third of the plot, the finger lifting above
            // the strip: the marker moves, the axis stays.
            float m = plot.Left + plot.Width() / 3;
            Host.Touch(graph, MotionEventActions.Down, m, plot.Bottom - 5, 0);
            Host.Touch(graph, MotionEventActions.Move, m + 80, plot.Bottom - 5, 20);
            Host.Touch(graph, MotionEventActions.Up, m + 80, plot.Bottom - 60, 40);
            // The marker moves 80 px on a 10-unit span, which is 80 * 10 / width units from 10/3,
            // and snaps to the nearest whole X. With a 300 px width that is 3.33 + 2.67 = 6.
            // MinValue staying 0 shows the lift did not move the axis.
            Assert.Equal(Math.Round(10 / 3.0 + 80 * 10 / plot.Width()), (double)marker[0]);
            Assert.Equal(0, graph.XAxis.MinValue);

            // 60 px in 40 ms, flung leftward: one page on, plus the two 30 px drag steps.
            float x = plot.Left + plot.Width() / 2, y = plot.Top + plot.Height() / 2;
            Host.Touch(graph, MotionEventActions.Down, x + 30, y, 0);
            Host.Touch(graph, MotionEventActions.Move, x, y, 20);
            Host.Touch(graph, MotionEventActions.Up, x - 30, y, 40);
            // The fast leftward lift moves the axis on by its whole 10-unit span, from 0..10 to
            // 10..20, plus the 60 px the drag itself moved it. The check is to two decimal places.
            Assert.Equal(10 + 60 * 10 / plot.Width(), graph.XAxis.MinValue, 2);
            Assert.Equal(20 + 60 * 10 / plot.Width(), graph.XAxis.MaxValue, 2);
        }

        [Fact]
        public void DrawEventsPaintUnderAndOverThePlotsAndTheDataSaves()
        {
            Graph graph = new Graph(Host.Activity, null);
            graph.Plots[0].LineWidth = 3;
            // Row 0 holds X and row 1 holds Y: the points (0, 1), (1, 2) and (2, 3) on the first
            // plot, drawn red.
            graph.XYValues = new double[,] { { 0, 1, 2 }, { 1, 2, 3 } };
            // BeforePlotDraw fills the whole plot area lime, and AfterPlotDraw paints a 20 px blue
            // square in its top-left corner.
            graph.BeforePlotDraw += (sender, e) => ((DrawEventArgs)e).Canvas.DrawRect(((DrawEventArgs)e).RectF, new Paint { Color = Color.Lime });
            graph.AfterPlotDraw += (sender, e) => ((DrawEventArgs)e).Canvas.DrawRect(((DrawEventArgs)e).RectF.Left, ((DrawEventArgs)e).RectF.Top,
                ((DrawEventArgs)e).RectF.Left + 20, ((DrawEventArgs)e).RectF.Top + 20, new Paint { Color = Color.Blue });
            Host.Show(graph, 400, 300);
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GraphTests.txt");

            // Three checks show the order of drawing: lime above the line at (1, 3), red on it at
            // (1, 2), and blue in the corner. So BeforePlotDraw paints under the plots and
            // AfterPlotDraw over them.
            Assert.Equal(Color.Lime, Host.Pixel(graph, Px(graph, 1), Py(graph, 3)));
            Assert.Equal(Color.Red, Host.Pixel(graph, Px(graph, 1), Py(graph, 2)));
            Assert.Equal(Color.Blue, Host.Pixel(graph, graph.PlotRectangle.Left + 10, graph.PlotRectangle.Top + 10));
            // Each point is written as one line: x and y with one decimal, separated by a
            // semicolon and a space.
            graph.SaveToTextFile(file, false, 1, "", ";");
            Assert.Equal(new[] { "0.0; 1.0", "1.0; 2.0", "2.0; 3.0" }, File.ReadAllLines(file));
            File.Delete(file);
        }

        [Fact]
        public void FirstFrameLeavesRoomForTheAutoScaledLabels()
        {
            Graph graph = Show(new double[,] { { 0, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 } });
            float left = graph.PlotRectangle.Left;

            graph.Operate();
            // The Y labels run up to 1000. The plot's left edge after a later Operate equals that
            // of the first frame, so the first frame already made room for them.
            Assert.Equal(graph.PlotRectangle.Left, left);
        }
    }
}
