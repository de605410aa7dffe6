using Android.Graphics;
using Android.Views;
using Dratalin.HMI;
using Xunit;

namespace Dratalin.Tests
{
    public class RockerSwitchTests
    {
        [Theory]
        [InlineData(120, 60)]
        [InlineData(60, 120)]
        public void TouchTogglesValueAndLampAndRaisesValueChangedAndClick(int width, int height)
        {
            RockerSwitch rocker = new RockerSwitch(Host.Activity, null);
            rocker.OnColor = Color.Lime;
            rocker.OffColor = Color.Blue;
            int changes = 0, clicks = 0;
            rocker.ValueChanged += (s, e) => changes++;
            rocker.Click += (s, e) => clicks++;
            // A first layout with no height, as in a scroll container, throws nothing.
            rocker.Layout(0, 0, width, 0);
            Host.Show(rocker, width, height);
            // The lamp sits in the raised face, a quarter of the way along the long side,
            // whether the face is at the start (on) or after the colour strip (off).
            float x = width > height ? width / 4 : width / 2, y = width > height ? height / 2 : height / 4;
            Assert.Equal(Color.Blue, Host.Pixel(rocker, x, y));

            Host.Touch(rocker, MotionEventActions.Down, width / 2, height / 2);
            Assert.True(rocker.Value);
            Assert.Equal(Color.Lime, Host.Pixel(rocker, x, y));
            Assert.Equal(1, changes);
            Assert.Equal(1, clicks);
        }
    }
}
