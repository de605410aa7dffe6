/*
 * Checks the Keypad control through Host in three ways. A tap in the centre of a button sets Value
 * and raises Click. Keypad-wide font, colour and border settings must reach the faces of its
 * buttons. A button's text must stay centred beside an image aligned to its right. Results are
 * read from Value, from the Click event and from the posted frame's pixels inside each button's
 * Rectangle.
 */
using System.Collections;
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
            // Value is read inside the handler, so the check after Down shows Click fires on the
            // press with Value already set.
            keypad.Click += (s, e) => value = keypad.Value;
            // The twelve buttons come in reading order, so index 4 is "5".
            Assert.Equal("123456789*0#", string.Concat(keypad.Buttons.Cast<KeypadButton>().Select(b => b.Text)));
            KeypadButton five = keypad.Buttons[4];
            // Copying Buttons into an ArrayList yields the same instance at index 4.
            Assert.Same(five, new ArrayList(keypad.Buttons)[4]);
            Rect r = five.Rectangle;
            // A point on the button's face, inside its bevel.
            float x = r.Left + five.BorderSize + 3, y = r.Top + five.BorderSize + 3;

            Host.Touch(keypad, MotionEventActions.Down, r.Left + r.Width() / 2, r.Top + r.Height() / 2);
            Assert.Equal("5", value);
            // The pressed face shows SwitchOnColor until Up, then SwitchOffColor; Value still
            // holds "5" after the lift.
            Assert.Equal(five.SwitchOnColor, Host.Pixel(keypad, x, y));
            Host.Touch(keypad, MotionEventActions.Up, r.Left + r.Width() / 2, r.Top + r.Height() / 2);
            Assert.Equal("5", keypad.Value);
            Assert.Equal(five.SwitchOffColor, Host.Pixel(keypad, x, y));
        }

        [Fact]
        public void TextAndBorderSetOnTheKeypadReachItsButtons()
        {
            Keypad keypad = new Keypad(Host.Activity, null);
            // ForeColor is set before any layout, and the font and border settings after the first
            // frame, so both must reach existing buttons.
            keypad.ForeColor = Color.Lime;
            // A first layout with no height, as in a scroll container, throws nothing.
            keypad.Layout(0, 0, 180, 0);
            Host.Show(keypad, 180, 240);
            keypad.FontSize = 40;
            keypad.ButtonBorderColor = Color.Red;
            keypad.ButtonBorderShadowColor = Color.Blue;
            keypad.ButtonBorderSize = 6;

            Rect r = keypad.Buttons[4].Rectangle;
            // 5 px in from each side lies within the 6 px border: the left side shows the border
            // colour and the right side the shadow colour.
            Assert.Equal(Color.Red, Host.Pixel(keypad, r.Left + 5, r.Top + r.Height() / 2));
            Assert.Equal(Color.Blue, Host.Pixel(keypad, r.Right - 5, r.Top + r.Height() / 2));
            // The "5" is drawn in Lime and at 40 px its ink is over 20 px tall.
            int[] rows = Enumerable.Range(r.Top, r.Height()).Where(y => Enumerable.Range(r.Left, r.Width()).Any(x => Host.Pixel(keypad, x, y) == Color.Lime)).ToArray();
            Assert.True(rows.Length > 20);
        }

        [Fact]
        public void ImageOnTheRightLeavesTheTextCentredToItsLeft()
        {
            Bitmap image = Bitmap.CreateBitmap(30, 20, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas();
            canvas.SetBitmap(image);
            canvas.DrawRect(0, 0, 30, 20, new Paint { Color = Color.Blue });
            Keypad keypad = new Keypad(Host.Activity, null);
            for (int i = 1; i <= 3; i++)
                keypad.Buttons.Add(new KeypadButton(i.ToString(), Color.White, Color.DarkGray, 2));
            // Only the button at index 1 carries the image.
            keypad.Buttons[1].ImageAlignment = Alignment.Right;
            keypad.Buttons[1].ImageButtonUp = image;
            Host.Show(keypad, 180, 60);

            // The middle button's face runs from its left edge + 2 to the image, which fills the
            // last 30 px; the "2" sits whole in the middle of what is left.
            KeypadButton two = keypad.Buttons[1];
            Rect r = two.Rectangle;
            // The image's left edge lies 2 px of border plus 30 px of image in from the right.
            int imageLeft = r.Right - 2 - 30;
            // Within the 2 px border, a column counts as text ink if it holds any pixel that is
            // neither the button's off colour nor the image's blue.
            int[] ink = Enumerable.Range(r.Left + 2, r.Width() - 4).Where(x => Enumerable.Range(r.Top + 2, r.Height() - 4)
                .Any(y => Host.Pixel(keypad, x, y) != two.SwitchOffColor && Host.Pixel(keypad, x, y) != Color.Blue)).ToArray();
            Assert.True(ink.Max() < imageLeft);
            // The ink's midpoint must lie within 2 px of the middle of the face left of the image.
            // For example, a button from 60 to 120 gives an image from 88 and a centre of (62 +
            // 88) / 2 = 75.
            Assert.InRange((ink.Min() + ink.Max()) / 2f, (r.Left + 2 + imageLeft) / 2f - 2, (r.Left + 2 + imageLeft) / 2f + 2);
        }
    }
}
