using System.Linq;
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
            // An array's mean, 300, is held at MaxValue like a single value: the level ends at y 13.
            tank.Value = new[] { 250.0, 350.0 };
            Assert.Equal(100.0, tank.Value);
            Assert.Equal(Color.White, Host.Pixel(tank, 70, 3));
        }

        [Fact]
        public void TankWidthKeepsTheScaleBesideTheTank()
        {
            // 200x400 with a 30 px tank at x 162 to 192: the ticks end 2 px left of it, at x 160.
            Tank tank = Host.Show(new Tank(Host.Activity, null), 200, 400);
            tank.TankWidth = 30;
            Assert.Contains(Enumerable.Range(20, 360), y => Host.Pixel(tank, 160, y) != Color.White);
        }

        [Fact]
        public void ValueSetBeforeLayoutShowsOnFirstFrame()
        {
            Tank tank = new Tank(Host.Activity, null);
            tank.MaxValue = 100;
            tank.Value = 40;
            // A first layout with no height, as in a scroll container, throws nothing.
            tank.Layout(0, 0, 100, 0);
            Host.Show(tank, 100, 400);
            Assert.Equal(Color.Aqua, Host.Pixel(tank, 70, 371 - 0.20f * 358));
            Assert.Equal(Color.Silver, Host.Pixel(tank, 70, 371 - 0.60f * 358));

            // A Value set while layout is suspended leaves ResumeLayout a full repaint.
            Tank suspended = new Tank(Host.Activity, null);
            suspended.MaxValue = 100;
            suspended.SuspendLayout();
            Host.Show(suspended, 100, 400);
            suspended.Value = 40;
            suspended.ResumeLayout();
            Assert.Equal(Color.Aqua, Host.Pixel(suspended, 70, 371 - 0.20f * 358));
            Assert.Equal(Color.Silver, Host.Pixel(suspended, 70, 371 - 0.60f * 358));
        }
    }
}
