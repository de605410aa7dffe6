using System.Linq;
using Android.Graphics;
using Dratalin.HMI;
using Xunit;

namespace Dratalin.Tests
{
    public class LedDisplayTests
    {
        [Fact]
        public void DigitsShowValueWithPrecisionOrOverloadUnderCaptionAndAboveUnits()
        {
            // 200 px wide: four 48 px cells from x = 4; a cell's right segments end 9 px before
            // its right edge and its decimal point lies in that gap.
            LedDisplay display = Host.Show(new LedDisplay(Host.Activity, null), 200, 120);
            // Laid out at zero size, as in an unbounded container, then at its size again.
            display.Layout(0, 0, 0, 0);
            display.Layout(0, 0, 200, 120);
            display.OnColor = Color.Red;
            display.CaptionText = "Flow";
            display.CaptionVisible = true;
            display.UnitsText = "l/min";
            display.UnitsVisible = true;
            display.Precision = 1;

            display.Value = 12.5; // " 12.5": the last cell shows 5, the third cell's point is lit
            Assert.Equal(Color.Red, Host.Pixel(display, 150, 40));
            Assert.Equal(Color.Rgb(0, 64, 64), Host.Pixel(display, 184, 40));
            Assert.Contains(Enumerable.Range(60, 60), y => Host.Pixel(display, 143, y) == Color.Red);
            display.Value = 12345; // " OL ": O in the second cell, the last cell blank
            Assert.Equal(Color.Red, Host.Pixel(display, 88, 40));
            Assert.Equal(Color.Rgb(0, 64, 64), Host.Pixel(display, 150, 40));
            Assert.DoesNotContain(Enumerable.Range(60, 60), y => Host.Pixel(display, 143, y) == Color.Red);
            // Caption and units drawn on the black back above and below the digits.
            Assert.Contains(Enumerable.Range(80, 40), x => Host.Pixel(display, x, 9) != Color.Black);
            Assert.Contains(Enumerable.Range(80, 40), x => Host.Pixel(display, x, 107) != Color.Black);
        }

        [Fact]
        public void ValueSetWhileSuspendedLeavesTheResumedDrawFull()
        {
            LedDisplay display = Host.Show(new LedDisplay(Host.Activity, null), 200, 120);
            display.SuspendLayout();
            display.BackColor = Color.Blue;
            display.Value = 1;
            display.ResumeLayout();

            // Beside the digits, inside the 1 px border, the back takes the new colour.
            Assert.Equal(Color.Blue, Host.Pixel(display, 2, 60));
        }
    }
}
