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
        }

        [Fact]
        public void ValueSetBeforeLayoutShowsOnFirstFrame()
        {
            Thermometer thermometer = new Thermometer(Host.Activity, null);
            thermometer.QuickDrawMode = true;
            thermometer.Value = 60;
            Host.Show(thermometer, 100, 400);
            Assert.Equal(Color.Aqua, Host.Pixel(thermometer, 70, 339 - 0.50f * 322));
            Assert.Equal(Color.Silver, Host.Pixel(thermometer, 70, 339 - 0.70f * 322));
        }
    }
}
