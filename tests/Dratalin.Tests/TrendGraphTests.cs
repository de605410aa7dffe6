/*
 * These tests show a TrendGraph at 400 x 260, feed it samples through AddPoint or the XValues and
 * YValues arrays, and call Operate before checking anything. They then check the axis limits,
 * pixels at points computed from PlotRectangle, and the values that the cursor, marker, scroll and
 * zoom events hand back. Touches that pass a last argument give the event time in milliseconds,
 * which lets drags and flings be timed. Linen is expected wherever nothing is plotted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Graphics;
using Android.Views;
using Dratalin.Trend;
using Xunit;

namespace Dratalin.Tests
{
    public class TrendGraphTests
    {
        // 100 samples X = 0..99 with Y = X and Y = 2X; auto-scroll keeps a span of 50, so X shows 49..99.
        private static TrendGraph ShowSamples()
        {
            // ShowSamples leaves the axes where Operate put them: X from 49 to 99, and Y from 0 to
            // 200, set by the 2X series.
            TrendGraph trend = Host.Show(new TrendGraph(Host.Activity, null), 400, 260);
            // MaxValue is set before any point is added. The last sample, 99, then becomes the
            // right end, and 99 − 50 = 49 becomes the left.
            trend.XAxis.MaxValue = 50;
            for (int i = 0; i < 100; i++)
                trend.AddPoint(new double[] { i, i }, new double[] { i, 2 * i });
            // The tests call Operate after adding points and before they read axes or pixels.
            trend.Operate();
            return trend;
        }

        private static float CentreY(TrendGraph trend)
        {
            // The plot's vertical middle keeps touches away from the strip just under the plot's
            // bottom edge, where marker drags start.
            return (trend.PlotRectangle.Top + trend.PlotRectangle.Bottom) / 2;
        }

        [Fact]
        public void AddPointThenOperateDrawsTheNewestSpan()
        {
            TrendGraph trend = Host.Show(new TrendGraph(Host.Activity, null), 400, 260);
            // A layout with no height, as in a scroll container, throws nothing.
            trend.Layout(0, 0, 400, 0);
            // The layout at full size restores the PlotRectangle that the pixel checks depend on.
            trend.Layout(0, 0, 400, 260);
            trend.Plots[0].LineWidth = 3;
            trend.XAxis.MaxValue = 50;
            for (int i = 0; i < 100; i++)
                trend.AddPoint(new double[] { i }, new double[] { 6 });
            trend.Operate();

            Assert.Equal(49, trend.XAxis.MinValue);
            Assert.Equal(99, trend.XAxis.MaxValue);
            RectF plot = trend.PlotRectangle;
            // The height of value 6 is taken as a fraction of YLeftAxis.MaxValue, which assumes
            // the axis starts at 0. For example, a maximum of 10 and a plot 200 px high give
            // Bottom − 120.
            float y = plot.Bottom - (float)(plot.Height() * 6 / trend.YLeftAxis.MaxValue);
            Assert.Equal(trend.Plots[0].Color, Host.Pixel(trend, (plot.Left + plot.Right) / 2, y));

            // Circle symbols drawn once take a colour set afterwards.
            trend.Plots[0].PlotType = PlotType.Symbols;
            trend.Plots[0].Symbol = Symbol.Circle;
            trend.Operate();
            // The colour changes after the symbols have been drawn, and the next Operate has to
            // repaint them in blue.
            trend.Plots[0].Color = Color.Blue;
            trend.Operate();
            Assert.Equal(Color.Blue, Host.Pixel(trend, (plot.Left + plot.Right) / 2, y));
        }

        [Fact]
        public void OneXRowServesBothSeriesOfYValues()
        {
            TrendGraph trend = Host.Show(new TrendGraph(Host.Activity, null), 400, 260);
            trend.Plots[0].LineWidth = 3;
            trend.Plots[1].LineWidth = 3;
            // X has one row, which both plots share; Y has one row for each plot.
            double[,] x = new double[1, 40], y = new double[2, 40];
            for (int i = 0; i < 40; i++)
            {
                x[0, i] = i;
                y[0, i] = 2;
                y[1, i] = 5;
            }
            trend.XValues = x;
            trend.YValues = y;
            trend.Operate();

            // Forty samples at X 0 to 39 end the auto-scaled axis at 39.
            Assert.Equal(39, trend.XAxis.MaxValue);
            RectF plot = trend.PlotRectangle;
            float centreX = (plot.Left + plot.Right) / 2;
            Assert.Equal(trend.Plots[0].Color, Host.Pixel(trend, centreX, plot.Bottom - (float)(plot.Height() * 2 / trend.YLeftAxis.MaxValue)));
            Assert.Equal(trend.Plots[1].Color, Host.Pixel(trend, centreX, plot.Bottom - (float)(plot.Height() * 5 / trend.YLeftAxis.MaxValue)));
        }

        [Fact]
        public void AutoScalesBothAxesAndShowsAlarmAndLegendColours()
        {
            TrendGraph trend = Host.Show(new TrendGraph(Host.Activity, null), 400, 260);
            trend.Legend.Visible = true;
            trend.YRightAxis.Visible = true;
            // Plot 1 goes on the right axis, so each axis scales to one series: 30 gives a left
            // maximum of 35, and 370 gives a right maximum of 400.
            trend.Plots[1].YAxisIndex = 1;
            trend.Plots[1].LineWidth = 3;
            trend.Plots[0].LineWidth = 3;
            trend.Plots[0].HighAlarmEnable = true;
            trend.Plots[0].HighAlarmValue = 20;
            trend.Plots[0].HighAlarmColor = Color.Magenta;
            for (int i = 0; i < 20; i++)
                trend.AddPoint(new double[] { i, i }, new double[] { 30, 370 });
            trend.Operate();

            Assert.Equal(35, trend.YLeftAxis.MaxValue);
            Assert.Equal(400, trend.YRightAxis.MaxValue);
            RectF plot = trend.PlotRectangle;
            float centreX = (plot.Left + plot.Right) / 2;
            // The samples at 30 lie above the high alarm at 20, so plot 0's line is drawn in its
            // HighAlarmColor.
            Assert.Equal(Color.Magenta, Host.Pixel(trend, centreX, plot.Bottom - plot.Height() * 30 / 35));
            Assert.Equal(trend.Plots[1].Color, Host.Pixel(trend, centreX, plot.Bottom - plot.Height() * 370 / 400));
            // A point 8 px in and 10 px down inside the legend box shows plot 0's swatch.
            Assert.Equal(trend.Plots[0].Color, Host.Pixel(trend, trend.LegendRectangle.Left + 8, trend.LegendRectangle.Top + 10));
        }

        [Fact]
        public void TouchOnADateAxisReportsTheSampleThere()
        {
            TrendGraph trend = Host.Show(new TrendGraph(Host.Activity, null), 400, 260);
            trend.XAxis.LabelFormat = LabelFormat.DateTime;
            trend.XAxis.DateTimeFormat = "HH:mm";
            DateTime start = new DateTime(2024, 1, 1, 8, 0, 0);
            trend.XAxis.MinDateValue = start;
            trend.XAxis.MaxDateValue = start.AddMinutes(30);
            // One sample a minute for an hour, against a 30-minute window; Operate scrolls the
            // window so it ends at the newest minute.
            for (int i = 0; i < 60; i++)
                trend.AddPoint(new[] { start.AddMinutes(i), start.AddMinutes(i) }, new double[] { i, 2 * i });
            trend.Operate();
            object[] values = null;
            trend.CursorChanged += (s, e) => values = ((CursorEventArgs)e).Values;

            Assert.Equal(start.AddMinutes(59), trend.XAxis.MaxDateValue);
            Assert.Equal(start.AddMinutes(29), trend.XAxis.MinDateValue);
            RectF plot = trend.PlotRectangle;
            // Two thirds of the width on the window from minute 29 to 59 is minute 49. The values
            // are that time followed by the Y of each plot, 49 and 98.
            Host.Touch(trend, MotionEventActions.Down, plot.Left + plot.Width() * 20 / 30, CentreY(trend));
            Assert.Equal(new object[] { start.AddMinutes(49), 49.0, 98.0 }, values);
            trend.Markers[0].Visible = true;
            // A visible marker set to the same minute draws over the touched point, so that pixel
            // is no longer the background.
            trend.SetMarkerPosition(0, start.AddMinutes(49));
            Assert.NotEqual(Color.Linen, Host.Pixel(trend, plot.Left + plot.Width() * 20 / 30, CentreY(trend)));

            // A date axis built with no numeric range still gets its labels, so the plot still draws.
            trend.XAxis = new XAxis(0, 0, start.AddMinutes(29), start.AddMinutes(59), 4, 4, Color.Red, Color.Black, Color.Black,
                Color.Black, Typeface.SansSerif, 10, Typeface.SansSerif, 10, 1, "", "HH:mm", LabelFormat.DateTime, AxisType.Normal, true, 10);
            // PlotRectangle is read again after the axis is replaced.
            plot = trend.PlotRectangle;
            Assert.Equal(Color.Linen, Host.Pixel(trend, plot.Left + 5, plot.Top + 5));
        }

        [Fact]
        public void MarkersDrawDragAndSetRaisingMarkerChanged()
        {
            TrendGraph trend = ShowSamples();
            trend.Markers[0].Visible = true;
            trend.Markers[1].Visible = true;
            trend.Markers[1].Color = Color.Blue;
            trend.Operate();
            object[] first = null, second = null;
            trend.Markers[0].MarkerChanged += (s, e) => first = ((CursorEventArgs)e).Values;
            trend.Markers[1].MarkerChanged += (s, e) => second = ((CursorEventArgs)e).Values;

            // The second marker starts at two thirds of the plot; drag it in the strip under the plot.
            RectF plot = trend.PlotRectangle;
            // The integer pixel where the marker starts, plus 30.5, puts the drop point in the
            // middle of a pixel.
            float to = (int)(plot.Left + plot.Width() * 2 / 3) + 30.5f;
            // The drag starts 5 px above the plot's bottom edge, in the strip where markers are
            // grabbed.
            Host.Touch(trend, MotionEventActions.Down, plot.Left + plot.Width() * 2 / 3, plot.Bottom - 5, 0);
            Host.Touch(trend, MotionEventActions.Move, to, plot.Bottom - 5, 500);
            Host.Touch(trend, MotionEventActions.Up, to, plot.Bottom - 5, 1000);

            Assert.Equal(Color.Blue, Host.Pixel(trend, to, CentreY(trend)));
            // The reported X is rounded from the pixel: 49 + offset × 50 / width.
            Assert.Equal(Math.Round(49 + (to - plot.Left) * 50 / plot.Width()), (double)second[0]);
            trend.SetMarkerPosition(0, 60.0);
            // SetMarkerPosition raises MarkerChanged with X and then each plot's Y: 60, 60 and
            // 120.
            Assert.Equal(new object[] { 60.0, 60.0, 120.0 }, first);
            // X 60 lies (60 − 49) / 50 = 11/50 of the way across the plot.
            Assert.NotEqual(Color.Linen, Host.Pixel(trend, plot.Left + plot.Width() * 11 / 50, CentreY(trend)));

            // Inverted and log X axes place the set value where a touch reads it back.
            trend.XAxis.AxisType = AxisType.Inverted;
            // The value read back equals the value set, even on an inverted axis.
            trend.SetMarkerPosition(0, 60.0);
            Assert.Equal(60.0, first[0]);
            trend.XAxis.AxisType = AxisType.Log;
            trend.SetMarkerPosition(0, 70.0);
            Assert.Equal(70.0, first[0]);
            // A log axis widens to whole decades, so a minimum of 5 shows from 1.
            trend.XAxis.MinValue = 5;
            trend.SetMarkerPosition(0, 70.0);
            // The minimum of 5 becomes 1, the start of its decade.
            Assert.Equal(1, trend.XAxis.MinValue);
        }

        [Fact]
        public void DragPansAndReportsTheNewLimits()
        {
            TrendGraph trend = ShowSamples();
            // The limits start at a default value, so the assertions only pass if
            // XAxisScrollChanged fired.
            AxisLimits limits = new AxisLimits();
            trend.XAxisScrollChanged += (s, e) => limits = ((AxisScrollEventArgs)e).AxisLimits;

            RectF plot = trend.PlotRectangle;
            float centreX = (plot.Left + plot.Right) / 2;
            Host.Touch(trend, MotionEventActions.Down, centreX, CentreY(trend), 0);
            Host.Touch(trend, MotionEventActions.Move, centreX + 50, CentreY(trend), 500);
            Host.Touch(trend, MotionEventActions.Up, centreX + 50, CentreY(trend), 1000);

            // Dragging 50 px to the right shifts the view toward earlier X by 50 px × 50 units /
            // width. For example, a 300 px plot gives 8.33, and the minimum becomes 40.67.
            double shift = 50.0 * 50 / plot.Width();
            Assert.Equal(49 - shift, trend.XAxis.MinValue, 6);
            Assert.Equal(49 - shift, limits.MinValue, 6);
            Assert.Equal(99 - shift, limits.MaxValue, 6);
        }

        [Fact]
        public void PinchZoomsAboutTheFingersAndZoomOutAndNormalGoBack()
        {
            TrendGraph trend = ShowSamples();
            List<string> zooms = new List<string>();
            trend.ZoomedIn += (s, e) => zooms.Add("in");
            trend.ZoomedOut += (s, e) => zooms.Add("out");
            trend.ZoomedNormal += (s, e) => zooms.Add("normal");
            RectF plot = trend.PlotRectangle;
            // The fingers spread from 40 to 80 px apart about a quarter of the width: 61.5 on 49..99.
            float focusX = plot.Left + plot.Width() / 4, focusY = CentreY(trend);
            // One pinch halves both spans about the focus: X from 49..99 to 49..74, and Y from
            // 0..200 to 50..150.
            Host.Pinch(trend, focusX, focusY);
            trend.Operate();
            Assert.Equal(49, trend.XAxis.MinValue, 6);
            Assert.Equal(74, trend.XAxis.MaxValue, 6);
            Assert.Equal(50, trend.YLeftAxis.MinValue, 6);
            Assert.Equal(150, trend.YLeftAxis.MaxValue, 6);
            Host.Pinch(trend, focusX, focusY);
            // ZoomOut undoes only the second pinch, so X goes back to 74.
            trend.ZoomOut();
            Assert.Equal(74, trend.XAxis.MaxValue, 6);
            // ZoomNormal returns to the unzoomed range, and each step raises its own event in
            // order.
            trend.ZoomNormal();
            Assert.Equal(99, trend.XAxis.MaxValue, 6);
            Assert.Equal(200, trend.YLeftAxis.MaxValue, 6);
            Assert.Equal(new[] { "in", "in", "out", "normal" }, zooms);
        }

        [Fact]
        public void PinchOnInvertedAxesZoomsAboutTheValueUnderTheFingers()
        {
            TrendGraph trend = ShowSamples();
            trend.XAxis.AxisType = trend.YLeftAxis.AxisType = AxisType.Inverted;
            trend.Operate();
            RectF plot = trend.PlotRectangle;

            // A quarter in from the left and the top lie X 86.5 on 49..99 and Y 50 on 0..200.
            Host.Pinch(trend, plot.Left + plot.Width() / 4, plot.Top + plot.Height() / 4);
            // With X inverted, the span of 50 halves to 25 and the range becomes 74..99; Y halves
            // to 0..100 about 50.
            Assert.Equal(74, trend.XAxis.MinValue, 6);
            Assert.Equal(0, trend.YLeftAxis.MinValue, 6);
            Assert.Equal(100, trend.YLeftAxis.MaxValue, 6);
        }

        [Fact]
        public void FlingPagesTheXAxis()
        {
            TrendGraph trend = ShowSamples();
            trend.Markers[0].Visible = true;
            trend.Operate();
            object[] marker = null;
            trend.Markers[0].MarkerChanged += (s, e) => marker = ((CursorEventArgs)e).Values;

            // Marker 1 dragged 80 px left in 40 ms from a third of the plot, the finger lifting
            // above the strip: the marker moves, the axis stays.
            RectF plot = trend.PlotRectangle;
            float m = plot.Left + plot.Width() / 3;
            Host.Touch(trend, MotionEventActions.Down, m, plot.Bottom - 5, 0);
            // A 20 ms step between the Move and the Up times the drag, so the tests can separate a
            // fling from a slow drag.
            Host.Touch(trend, MotionEventActions.Move, m - 80, plot.Bottom - 5, 20);
            Host.Touch(trend, MotionEventActions.Up, m - 80, plot.Bottom - 60, 40);
            Assert.Equal(Math.Round(49 + (m - 80 - plot.Left) * 50 / plot.Width()), (double)marker[0]);
            // Dragging a marker never moves the axis, however fast the drag.
            Assert.Equal(49, trend.XAxis.MinValue);

            // 30 px left in 40 ms: the drag pans by 30 px, the fling pages on by the span of 50.
            float centreX = (plot.Left + plot.Right) / 2;
            // The drag starts in the plot's middle rather than in the marker strip, so it pans
            // instead of moving a marker.
            Host.Touch(trend, MotionEventActions.Down, centreX + 20, CentreY(trend), 0);
            Host.Touch(trend, MotionEventActions.Move, centreX - 10, CentreY(trend), 20);
            Host.Touch(trend, MotionEventActions.Up, centreX - 10, CentreY(trend), 40);

            // The expected minimum adds the 30 px pan, in units, to one full page of 50.
            Assert.Equal(49 + 30.0 * 50 / plot.Width() + 50, trend.XAxis.MinValue, 6);
        }

        [Fact]
        public void PanPastTheNewestSampleDrawsNoLineToTheOrigin()
        {
            TrendGraph trend = Host.Show(new TrendGraph(Host.Activity, null), 400, 260);
            // Forty samples at X −60 to −21, with Y = X + 40, so they run from −20 to 19.
            for (int i = -60; i <= -21; i++)
                trend.AddPoint(new double[] { i }, new double[] { i + 40 });
            // With auto-scroll and auto-scale off, the manual X range from −11 to 9 stays as set.
            trend.XAxisAutoScroll = trend.XAxisAutoScale = false;
            trend.XAxis.MaxValue = 9;
            trend.XAxis.MinValue = -11;
            trend.Operate();

            // Halfway from the newest sample (-21, 19) to (0, 0) lies X -10.5, Y 9.5: blank on both axis types.
            RectF plot = trend.PlotRectangle;
            // The plot spans 20 units, so width / 40 is half a unit in from the −11 end, at X
            // −10.5.
            float x = plot.Width() / 40, y = plot.Bottom - (float)((9.5 - trend.YLeftAxis.MinValue) / (trend.YLeftAxis.MaxValue - trend.YLeftAxis.MinValue)) * plot.Height();
            Assert.Equal(Color.Linen, Host.Pixel(trend, plot.Left + x, y));
            trend.XAxis.AxisType = AxisType.Inverted;
            trend.Operate();
            // On the inverted axis the same X lies half a unit in from the right edge.
            Assert.Equal(Color.Linen, Host.Pixel(trend, plot.Right - x, y));
        }

        [Fact]
        public void SaveToTextFileWritesTheData()
        {
            TrendGraph trend = Host.Show(new TrendGraph(Host.Activity, null), 400, 260);
            for (int i = 0; i < 3; i++)
                trend.AddPoint(new double[] { i, i }, new double[] { 10 * i, 20 * i });
            string file = System.IO.Path.GetTempFileName();

            // Each written line holds plot 0's X and Y followed by plot 1's X and Y, one line per
            // sample.
            trend.SaveToTextFile(file, false, 0, "", ",");

            Assert.Equal(new[] { "0, 0, 0, 0", "1, 10, 1, 20", "2, 20, 2, 40" }, File.ReadAllLines(file));
            // The temporary file is removed once its lines have been read.
            File.Delete(file);
        }
    }
}
