using System.Linq;
using Android.Graphics;
using Android.Views;
using Dratalin.HMI;
using Xunit;

namespace Dratalin.Tests
{
    public class PieChartTests
    {
        [Fact]
        public void SlicesShowValuesWithLabelsAndPercentAndTapRaisesSliceClicked()
        {
            // 200 x 200: the pie's centre is 100,100, its radius 95.5; slices run clockwise from
            // 3 o'clock, so 50, 25, 25 fill the bottom half, the upper left and the upper right.
            PieChart pie = Host.Show(new PieChart(Host.Activity, null), 200, 200);
            pie.LabelFontSize = 14;
            pie.DataLabels = new string[] { "A", "B", "C" };
            pie.ShowDataLabels = true;
            int clicked = -1;
            pie.SliceClicked += (sender, e) => clicked = pie.SliceIndex;

            pie.Values = new double[] { 50, 25, 25 };
            Assert.Equal(Color.Red, Host.Pixel(pie, 100, 180));
            Assert.Equal(Color.RoyalBlue, Host.Pixel(pie, 50, 50));
            Assert.Equal(Color.Purple, Host.Pixel(pie, 150, 50));
            // "A 50%" is centred at 60% of the radius on the first slice's middle (straight down).
            Assert.Contains(Enumerable.Range(75, 50), x => Host.Pixel(pie, x, 157).R < 100);
            Host.Touch(pie, MotionEventActions.Down, 150, 50);
            Assert.Equal(2, clicked);
            Host.Touch(pie, MotionEventActions.Down, 50, 50);
            Assert.Equal(1, clicked);
        }

        [Fact]
        public void ValuesDrawThePieBelowTheCaptionAndClearTheLastPie()
        {
            PieChart pie = Host.Show(new PieChart(Host.Activity, null), 200, 200);
            pie.CaptionText = "Pie";
            pie.CaptionVisible = true;

            pie.Values = new double[] { 50, 25, 25 };
            // Inside the full-area circle but in the caption band, beside the caption's text.
            Assert.Equal(Color.White, Host.Pixel(pie, 125, 12));
            // All zero: no slice is drawn, and nothing of the red half is left.
            pie.Values = new double[] { 0, 0, 0 };
            Assert.Equal(Color.White, Host.Pixel(pie, 100, 160));
        }

        [Fact]
        public void ValuesSetWhileSuspendedLeaveTheResumedPassFull()
        {
            PieChart pie = Host.Show(new PieChart(Host.Activity, null), 200, 200);
            pie.SuspendLayout();
            pie.Values = new double[] { 50, 25, 25 };
            pie.BackColor = Color.Lime;
            pie.ResumeLayout();

            // The corner, inside the 1 px border and outside the pie, takes the new back colour.
            Assert.Equal(Color.Lime, Host.Pixel(pie, 3, 3));
            Assert.Equal(Color.Red, Host.Pixel(pie, 100, 180));
        }

        [Fact]
        public void ValuesSetBeforeLayoutShowOnTheFirstFrameAndAfterAZeroSizeLayout()
        {
            PieChart pie = new PieChart(Host.Activity, null);
            pie.Values = new double[] { 50, 25, 25 };
            Host.Show(pie, 200, 200);
            // Laid out at zero size, as in an unbounded container, then at its size again.
            pie.Layout(0, 0, 0, 0);
            pie.Layout(0, 0, 200, 200);

            Assert.Equal(Color.Red, Host.Pixel(pie, 100, 180));
        }
    }
}
