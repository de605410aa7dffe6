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
            led.OnColor = Color.Lime;
            led.OffColor = Color.Blue;

            led.Value = true;
            Assert.Equal(Color.Lime, Host.Pixel(led, 60, 60));
            led.Value = false;
            Assert.Equal(Color.Blue, Host.Pixel(led, 60, 60));
        }
    }
}
