using Android.Graphics;
using Dratalin.HMI;
using Xunit;

namespace Dratalin.Tests
{
    public class TankTests
    {
        // In a 100x400 view the scale runs from 0 at y 371 up to MaxValue at y 13, the tank at x 70.

        [Fact]
        public void LevelStandsAtValueOnTheScale()
        {
            Tank tank = Host.Show(new Tank(Host.Activity, null), 100, 400);
            tank.MaxValue = 100;
            tank.Value = 40;
            Assert.Equal(40.0, tank.Value);
            Assert.Equal(Color.Aqua, Host.Pixel(tank, 70, 371 - 0.20f * 358));
            Assert.Equal(Color.Silver, Host.Pixel(tank, 70, 371 - 0.60f * 358));
        }

        [Fact]
        public void ValueSetBeforeLayoutShowsOnFirstFrame()
        {
            Tank tank = new Tank(Host.Activity, null);
            tank.MaxValue = 100;
            tank.Value = 40;
            Host.Show(tank, 100, 400);
            Assert.Equal(Color.Aqua, Host.Pixel(tank, 70, 371 - 0.20f * 358));
            Assert.Equal(Color.Silver, Host.Pixel(tank, 70, 371 - 0.60f * 358));
        }
    }
}
