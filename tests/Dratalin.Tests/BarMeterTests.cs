using System.Linq;
using Android.Graphics;
using Dratalin.HMI;
using Xunit;

namespace Dratalin.Tests
{
    public class BarMeterTests
    {
        // A 0 to 100 meter with the low alarm at 20 (Blue) and the high alarm at 80 (Red), drawn as
        // solid fills (QuickDrawMode) in BarColor Aqua over BarBackColor Silver.
        static BarMeter Meter(int width, int height)
        {
            BarMeter meter = Host.Show(new BarMeter(Host.Activity, null), width, height);
            meter.QuickDrawMode = true;
            meter.MaxValue = 100;
            meter.LowAlarmEnable = true;
            meter.LowAlarmValue = 20;
            meter.HighAlarmEnable = true;
            meter.HighAlarmValue = 80;
            return meter;
        }

        [Fact]
        public void BarFillsToValueInAlarmColoursVerticallyAndHorizontally()
        {
            // 100x400 is vertical: the scale runs from 0 at y 368 up to 100 at y 14, the bar at x 70.
            BarMeter vertical = Meter(100, 400);
            vertical.Value = 90;
            Assert.Equal(90.0, vertical.Value);
            Assert.Equal(Color.Blue, Host.Pixel(vertical, 70, 368 - 0.10f * 354));
            Assert.Equal(Color.Aqua, Host.Pixel(vertical, 70, 368 - 0.50f * 354));
            Assert.Equal(Color.Red, Host.Pixel(vertical, 70, 368 - 0.85f * 354));
            Assert.Equal(Color.Silver, Host.Pixel(vertical, 70, 368 - 0.95f * 354));
            // The readout "90" is drawn under the bar.
            Assert.Contains(Enumerable.Range(20, 60), x => Host.Pixel(vertical, x, 384).R < 100);
            // An array's mean, 300, is held at MaxValue like a single value: the bar ends at y 14.
            vertical.Value = new[] { 250.0, 350.0 };
            Assert.Equal(100.0, vertical.Value);
            Assert.Equal(Color.White, Host.Pixel(vertical, 70, 5));

            // 400x100 is horizontal: the scale runs from 0 at x 17 to 100 at x 382, the bar at y 50.
            BarMeter horizontal = Meter(400, 100);
            horizontal.Value = 60;
            Assert.Equal(Color.Blue, Host.Pixel(horizontal, 17 + 0.10f * 365, 50));
            Assert.Equal(Color.Aqua, Host.Pixel(horizontal, 17 + 0.55f * 365, 50));
            Assert.Equal(Color.Silver, Host.Pixel(horizontal, 17 + 0.70f * 365, 50));
        }

        [Fact]
        public void HorizontalScaleShowsAboveTheBar()
        {
            // The scale band is the rows above the bar (y 8 to 20) on the white background.
            BarMeter meter = Meter(400, 100);
            Assert.Contains(Enumerable.Range(8, 13), y => Enumerable.Range(17, 366).Any(x => Host.Pixel(meter, x, y) != Color.White));
        }

        [Fact]
        public void ValueSetBeforeLayoutShowsOnFirstFrame()
        {
            BarMeter early = new BarMeter(Host.Activity, null);
            early.MaxValue = 100;
            early.QuickDrawMode = true;
            early.Value = 60;
            // A first layout with no height, as in a scroll container, throws nothing.
            early.Layout(0, 0, 100, 0);
            Host.Show(early, 100, 400);
            Assert.Equal(Color.Aqua, Host.Pixel(early, 70, 368 - 0.50f * 354));

            // A Value set while layout is suspended leaves ResumeLayout a full repaint.
            BarMeter suspended = new BarMeter(Host.Activity, null);
            suspended.MaxValue = 100;
            suspended.QuickDrawMode = true;
            suspended.SuspendLayout();
            Host.Show(suspended, 100, 400);
            suspended.Value = 60;
            suspended.ResumeLayout();
            Assert.Equal(Color.Aqua, Host.Pixel(suspended, 70, 368 - 0.50f * 354));
        }

        [Fact]
        public void PositiveBarWidthKeepsTheScaleBesideTheBar()
        {
            // 200x400 with a 20 px bar at x 173 to 193: the ticks end 2 px left of it, at x 170.
            BarMeter vertical = Meter(200, 400);
            vertical.BarWidth = 20;
            Assert.Contains(Enumerable.Range(20, 360), y => Host.Pixel(vertical, 170, y) != Color.White);
            // 400x150 with a 20 px bar at y 109 to 128: the ticks end 2 px above it, at y 105.
            BarMeter horizontal = Meter(400, 150);
            horizontal.BarWidth = 20;
            Assert.Contains(Enumerable.Range(20, 360), x => Host.Pixel(horizontal, x, 105) != Color.White);
        }

        [Fact]
        public void NearSquareViewDrawsVerticalBarAlongItsScale()
        {
            // 200x210 is taller than wide, so the bar is vertical even though the area left for it
            // is wider than tall: 0 at y 178 up to 100 at y 14.
            BarMeter square = Meter(200, 210);
            square.Value = 80;
            Assert.Equal(Color.Aqua, Host.Pixel(square, 150, 178 - 0.70f * 164));
            Assert.Equal(Color.Silver, Host.Pixel(square, 150, 178 - 0.90f * 164));
        }
    }
}
