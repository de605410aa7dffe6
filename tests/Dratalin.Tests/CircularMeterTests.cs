using System.Linq;
using Android.Graphics;
using Dratalin.HMI;
using Xunit;

namespace Dratalin.Tests
{
    public class CircularMeterTests
    {
        [Fact]
        public void PointerShowsValueOnTheScaleBetweenItsAlarmArcsAboveTheReadout()
        {
            // 200 x 200: the dial's centre is at 95.5,100; the scale runs clockwise from
            // 8 o'clock (0) to 4 o'clock (100), so 50 is straight up.
            CircularMeter meter = Host.Show(new CircularMeter(Host.Activity, null), 200, 200);
            meter.MaxValue = 100;
            meter.LowAlarmEnable = true;
            meter.LowAlarmValue = 25;
            meter.HighAlarmEnable = true;
            meter.HighAlarmValue = 75;

            meter.Value = 50;
            Assert.Equal(50.0, meter.Value);
            Assert.Equal(Color.DarkRed, Host.Pixel(meter, 95, 80));
            // The low arc (blue) spans 0..25 through 9 o'clock, the high arc (red) 75..100
            // through 3 o'clock; minor ticks cross both.
            Assert.Contains(Enumerable.Range(0, 95), x => Host.Pixel(meter, x, 100).B > 150 && Host.Pixel(meter, x, 100).R < 100);
            Assert.Contains(Enumerable.Range(96, 104), x => Host.Pixel(meter, x, 100).R > 150 && Host.Pixel(meter, x, 100).B < 100);
            // The readout sits two thirds down the control.
            Assert.Contains(Enumerable.Range(80, 35), x => Host.Pixel(meter, x, 137).R < 100);
        }

        [Fact]
        public void BackgroundImageKeepsCaptionVisibleAfterValue()
        {
            Bitmap image = Bitmap.CreateBitmap(10, 10, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas();
            canvas.SetBitmap(image);
            canvas.DrawRect(0, 0, 10, 10, new Paint { Color = Color.LightGray });
            CircularMeter meter = Host.Show(new CircularMeter(Host.Activity, null), 200, 220);
            meter.CaptionText = "Pressure";
            meter.CaptionVisible = true;
            meter.BackgroundImage = image;

            meter.Value = 5;
            Assert.Contains(Enumerable.Range(70, 60), x => Host.Pixel(meter, x, 11).R < 100);
        }

        [Fact]
        public void ValueSetBeforeLayoutShowsOnTheFirstFrame()
        {
            CircularMeter meter = new CircularMeter(Host.Activity, null);
            meter.MaxValue = 100;
            meter.Value = 50;
            Host.Show(meter, 200, 200);

            Assert.Equal(Color.DarkRed, Host.Pixel(meter, 95, 80));
        }
    }
}
