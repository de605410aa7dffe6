using Android.Graphics;
using Dratalin.HMI;
using Xunit;

namespace Dratalin.Tests
{
    public class ThermometerTests
    {
        // In a 100x400 view the 0 to 100 scale runs from 0 at y 339 up to 100 at y 17, the column
        // at x 70. The alarms are at 30 (Lime) and 70 (Red); QuickDrawMode fills in solid colours.

        [Fact]
        public void ColumnStandsAtValueInAlarmColours()
        {
            Thermometer thermometer = Host.Show(new Thermometer(Host.Activity, null), 100, 400);
            thermometer.QuickDrawMode = true;
            thermometer.LowAlarmEnable = true;
            thermometer.HighAlarmEnable = true;
            thermometer.Value = 85;
            Assert.Equal(85.0, thermometer.Value);
            Assert.Equal(Color.Lime, Host.Pixel(thermometer, 70, 339 - 0.15f * 322));
            Assert.Equal(Color.Aqua, Host.Pixel(thermometer, 70, 339 - 0.50f * 322));
            Assert.Equal(Color.Red, Host.Pixel(thermometer, 70, 339 - 0.78f * 322));
            Assert.Equal(Color.Silver, Host.Pixel(thermometer, 70, 339 - 0.95f * 322));
            // An array's mean, 300, is held at MaxValue like a single value: the column ends at y 17.
            thermometer.Value = new[] { 250.0, 350.0 };
            Assert.Equal(100.0, thermometer.Value);
            Assert.Equal(Color.White, Host.Pixel(thermometer, 70, 5));
        }

        [Fact]
        public void BarWidthSetsTheColumnWidthAtTheRightEdge()
        {
            // 200x400 with BarWidth 10: the column runs x 175 to 185, beside the 20 px bulb.
            Thermometer thermometer = Host.Show(new Thermometer(Host.Activity, null), 200, 400);
            thermometer.QuickDrawMode = true;
            thermometer.BarWidth = 10;
            thermometer.Value = 60;
            Assert.Equal(Color.Aqua, Host.Pixel(thermometer, 180, 200));
            Assert.Equal(Color.White, Host.Pixel(thermometer, 150, 200));
        }

        [Fact]
        public void ValueSetBeforeLayoutShowsOnFirstFrame()
        {
            Thermometer thermometer = new Thermometer(Host.Activity, null);
            thermometer.QuickDrawMode = true;
            thermometer.Value = 60;
            // A first layout with no height, as in a scroll container, throws nothing.
            thermometer.Layout(0, 0, 100, 0);
            Host.Show(thermometer, 100, 400);
            Assert.Equal(Color.Aqua, Host.Pixel(thermometer, 70, 339 - 0.50f * 322));
            Assert.Equal(Color.Silver, Host.Pixel(thermometer, 70, 339 - 0.70f * 322));

            // A Value set while layout is suspended leaves ResumeLayout a full repaint.
            Thermometer suspended = new Thermometer(Host.Activity, null);
            suspended.QuickDrawMode = true;
            suspended.SuspendLayout();
            Host.Show(suspended, 100, 400);
            suspended.Value = 60;
            suspended.ResumeLayout();
            Assert.Equal(Color.Aqua, Host.Pixel(suspended, 70, 339 - 0.50f * 322));
        }
    }
}
