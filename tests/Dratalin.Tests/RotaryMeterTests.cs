using Android.Graphics;
using Dratalin.HMI;
using Xunit;

namespace Dratalin.Tests
{
    public class RotaryMeterTests
    {
        [Fact]
        public void TapeMovesValueUnderThePointer()
        {
            // 233 x 80: the tape runs from x = 16.5 to 216.5, five major steps of 10 over 200 px,
            // with the pointer at its middle, x = 116.5.
            RotaryMeter meter = Host.Show(new RotaryMeter(Host.Activity, null), 233, 80);

            meter.Value = 35;
            // Major tick 40 is half a step (20 px) right of the pointer, 35 itself under it.
            Assert.Equal(Color.Black, Host.Pixel(meter, 136, 18));
            Assert.Equal(Color.White, Host.Pixel(meter, 126, 18));
            // Below zero too: at -7.5, major tick -30 is drawn 90 px left of the pointer.
            meter.Value = -7.5;
            Assert.Equal(Color.Black, Host.Pixel(meter, 26, 18));
            // The pointer's guide line takes its LineWidth: 5 px reach 2 px either side of it.
            meter.Pointer.LineWidth = 5;
            meter.Value = 30;
            Assert.Equal(Color.Black, Host.Pixel(meter, 114, 28));
        }

        [Fact]
        public void WithReadoutValueBeforeAndAfterLayoutMovesTheTape()
        {
            RotaryMeter meter = new RotaryMeter(Host.Activity, null);
            meter.DisplayValue.Visible = true;
            meter.Value = 35;
            // A first layout with no height, as in a scroll container, throws nothing.
            meter.Layout(0, 0, 233, 0);
            Host.Show(meter, 233, 80);
            Assert.Equal(Color.Black, Host.Pixel(meter, 136, 18));

            meter.Value = 30; // tick 40 now a whole step (40 px) right of the pointer
            Assert.Equal(Color.Black, Host.Pixel(meter, 156, 18));
            Assert.Equal(Color.White, Host.Pixel(meter, 136, 18));

            // A Value set while layout is suspended leaves ResumeLayout a full repaint.
            meter.SuspendLayout();
            meter.Value = 40;
            meter.BackColor = Color.Blue;
            meter.ResumeLayout();
            Assert.Equal(Color.Blue, Host.Pixel(meter, 2, 2));
        }

        [Fact]
        public void ScaleGradientRunsFromTheTapesTopEdgeToItsBottomEdge()
        {
            RotaryMeter meter = new RotaryMeter(Host.Activity, null);
            meter.RotaryScale.BackgroundGradient = Gradient.Vertical;
            meter.RotaryScale.BackgroundGradientColor = Color.Blue;
            Host.Show(meter, 233, 80);

            // The tape spans y = 14 to 64: just below its top edge the ramp from white has hardly
            // begun, near its bottom edge it is almost blue.
            Assert.True(Host.Pixel(meter, 136, 16).R > 230);
            Assert.True(Host.Pixel(meter, 136, 58).R < 60);
        }
    }
}
