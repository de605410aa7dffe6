using System.Linq;
using Android.Graphics;
using Dratalin.HMI;
using Xunit;

namespace Dratalin.Tests
{
    public class LedTests
    {
        [Fact]
        public void LampCentreShowsOnColorWhenTrueAndOffColorWhenFalse()
        {
            Led led = Host.Show(new Led(Host.Activity, null), 120, 120);
            // Laid out at zero size, as in an unbounded container, then at its size again.
            led.Layout(0, 0, 0, 0);
            led.Layout(0, 0, 120, 120);
            led.OnColor = Color.Lime;
            led.OffColor = Color.Blue;

            led.Value = true;
            Assert.Equal(Color.Lime, Host.Pixel(led, 60, 60));
            led.Value = false;
            Assert.Equal(Color.Blue, Host.Pixel(led, 60, 60));
        }

        [Fact]
        public void ValueSetWhileSuspendedLeavesTheResumedDrawFull()
        {
            Led led = Host.Show(new Led(Host.Activity, null), 120, 120);
            led.SuspendLayout();
            led.Value = true;
            led.BackColor = Color.Lime;
            led.ResumeLayout();

            // The corner, inside the 1 px border and outside the lamp, takes the new back colour.
            Assert.Equal(Color.Lime, Host.Pixel(led, 3, 3));
            Assert.Equal(Color.Red, Host.Pixel(led, 60, 60));
        }

        [Fact]
        public void RoundLampShowsOnOffTextAndLeavesItsCornersSquareLampFillsThem()
        {
            Led led = Host.Show(new Led(Host.Activity, null), 120, 120);
            led.OffColor = Color.Blue;
            led.OnText.Visible = true;
            led.OffText.Visible = true;
            led.Shape = Shape.Circular;

            // The text is centred on the lamp (centre 60,60): black ON, white OFF.
            led.Value = true;
            Assert.Contains(Enumerable.Range(40, 40), x => Host.Pixel(led, x, 60) == Color.Black);
            led.Value = false;
            Assert.Contains(Enumerable.Range(40, 40), x => Host.Pixel(led, x, 60) == Color.White);
            // The lamp square runs from 10 to 110; its corner is outside the round lamp.
            Assert.Equal(Color.White, Host.Pixel(led, 14, 14));
            led.Shape = Shape.Rectangular;
            Assert.Equal(Color.Blue, Host.Pixel(led, 14, 14));
        }
    }
}
