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
            // 201 x 200: the dial's centre is at 100.5,100; the scale runs clockwise from
            // 8 o'clock (0) to 4 o'clock (100), so 50 is straight up.
            CircularMeter meter = Host.Show(new CircularMeter(Host.Activity, null), 201, 200);
            meter.MaxValue = 100;
            meter.LowAlarmEnable = true;
            meter.LowAlarmValue = 25;
            meter.HighAlarmEnable = true;
            meter.HighAlarmValue = 75;

            meter.Value = 50;
            Assert.Equal(50.0, meter.Value);
            Assert.Equal(Color.DarkRed, Host.Pixel(meter, 100, 80));
            // The low arc (blue) spans 0..25 through 9 o'clock, the high arc (red) 75..100
            // through 3 o'clock; minor ticks cross both.
            Assert.Contains(Enumerable.Range(0, 100), x => Host.Pixel(meter, x, 100).B > 150 && Host.Pixel(meter, x, 100).R < 100);
            Assert.Contains(Enumerable.Range(101, 100), x => Host.Pixel(meter, x, 100).R > 150 && Host.Pixel(meter, x, 100).B < 100);
            // The readout sits two thirds down the control.
            Assert.Contains(Enumerable.Range(80, 35), x => Host.Pixel(meter, x, 137).R < 100);

            // An array's mean is held within the scale, like a single value.
            meter.Value = new[] { 250.0, 350.0 };
            Assert.Equal(100.0, meter.Value);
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
            // A first layout with no height, as in a scroll container, throws nothing.
            meter.Layout(0, 0, 201, 0);
            Host.Show(meter, 201, 200);

            Assert.Equal(Color.DarkRed, Host.Pixel(meter, 100, 80));

            // A Value set while layout is suspended leaves ResumeLayout a full repaint.
            meter.SuspendLayout();
            meter.Value = 60;
            meter.BackColor = Color.Blue;
            meter.ResumeLayout();
            Assert.Equal(Color.Blue, Host.Pixel(meter, 2, 2));
        }

        [Fact]
        public void TickCountRaisedWhileMinimumIsAboveMaximumStillDrawsTheDial()
        {
            CircularMeter meter = Host.Show(new CircularMeter(Host.Activity, null), 201, 200);
            meter.MinValue = 200; // above the default maximum of 10, so the old labels stay
            meter.MajorTickCount = 12;

            // The pointer's hub (ForeColor) at the dial's centre.
            Assert.Equal(Color.Black, Host.Pixel(meter, 100, 100));
        }

        [Fact]
        public void ScaleFromTwelveToNineOClockSweepsClockwiseThroughThreeAndSix()
        {
            // Clock positions 0 to 9 with two ticks between the ends: ticks at 12, 3, 6 and 9 o'clock.
            AlarmedCircularScale scale = new AlarmedCircularScale(0, 90, 2, 0, Typeface.SansSerif, 12, 0, 0, 9,
                Color.Black, Color.Black, false, false, 0, 0, Color.Blue, Color.Red);
            Bitmap bitmap = Bitmap.CreateBitmap(200, 200, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas();
            canvas.SetBitmap(bitmap);
            scale.Draw(canvas, 100, new RectF(0, 0, 200, 200), Color.Black, Color.White);

            // The 9 o'clock tick runs left from three quarters of the tick radius, at the centre's height.
            Assert.Contains(Enumerable.Range(95, 10), y => new Color(bitmap.GetPixel(25, y)).R < 128);
        }
    }
}
