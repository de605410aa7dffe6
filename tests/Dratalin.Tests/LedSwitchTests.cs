using Android.Graphics;
using Android.Views;
using Dratalin.HMI;
using Xunit;

namespace Dratalin.Tests
{
    public class LedSwitchTests
    {
        [Fact]
        public void TouchTogglesValueAndLedAndRaisesValueChangedAndClick()
        {
            LedSwitch ledSwitch = new LedSwitch(Host.Activity, null);
            ledSwitch.OnColor = Color.Lime;
            ledSwitch.OffColor = Color.Blue;
            int changes = 0, clicks = 0;
            ledSwitch.ValueChanged += (s, e) => changes++;
            ledSwitch.Click += (s, e) => clicks++;
            // A first layout with no height, as in a scroll container, throws nothing.
            ledSwitch.Layout(0, 0, 160, 0);
            Host.Show(ledSwitch, 160, 40);
            // The 16 px LED starts half a diameter inside the 1 px border, centred in height.
            float x = 1 + 8 + 8, y = 20;

            Host.Touch(ledSwitch, MotionEventActions.Down, 80, 20);
            Assert.True(ledSwitch.Value);
            Assert.Equal(Color.Lime, Host.Pixel(ledSwitch, x, y));
            Host.Touch(ledSwitch, MotionEventActions.Up, 80, 20);
            Host.Touch(ledSwitch, MotionEventActions.Down, 80, 20);
            Assert.False(ledSwitch.Value);
            Assert.Equal(Color.Blue, Host.Pixel(ledSwitch, x, y));
            Assert.Equal(2, changes);
            Assert.Equal(2, clicks);
        }
    }
}
