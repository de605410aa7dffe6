using System.Linq;
using Android.Graphics;
using Android.Views;
using Dratalin.HMI;
using Xunit;

namespace Dratalin.Tests
{
    public class KeypadTests
    {
        [Fact]
        public void TapSetsValueDrawsButtonPressedUntilLiftAndRaisesClick()
        {
            Keypad keypad = Host.Show(new Keypad(Host.Activity, null), 180, 240);
            string value = null;
            keypad.Click += (s, e) => value = keypad.Value;
            Assert.Equal("123456789*0#", string.Concat(keypad.Buttons.Cast<KeypadButton>().Select(b => b.Text)));
            KeypadButton five = keypad.Buttons[4];
            Rect r = five.Rectangle;
            // A point on the button's face, inside its bevel.
            float x = r.Left + five.BorderSize + 3, y = r.Top + five.BorderSize + 3;

            Host.Touch(keypad, MotionEventActions.Down, r.Left + r.Width() / 2, r.Top + r.Height() / 2);
            Assert.Equal("5", value);
            Assert.Equal(five.SwitchOnColor, Host.Pixel(keypad, x, y));
            Host.Touch(keypad, MotionEventActions.Up, r.Left + r.Width() / 2, r.Top + r.Height() / 2);
            Assert.Equal("5", keypad.Value);
            Assert.Equal(five.SwitchOffColor, Host.Pixel(keypad, x, y));
        }
    }
}
