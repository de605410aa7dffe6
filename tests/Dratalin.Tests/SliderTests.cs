using System.Linq;
using Android.Graphics;
using Android.Views;
using Dratalin.HMI;
using Xunit;

namespace Dratalin.Tests
{
    public class SliderTests
    {
        private RectF m_pointer;
        private int m_changes;

        private Slider Create()
        {
            Slider slider = new Slider(Host.Activity, null);
            slider.PointerDrawing += (s, e) => m_pointer = ((DrawEventArgs)e).RectF;
            slider.ValueChanged += (s, e) => m_changes++;
            return slider;
        }

        private PointF Pointer { get { return new PointF((m_pointer.Left + m_pointer.Right) / 2, (m_pointer.Top + m_pointer.Bottom) / 2); } }

        // Moves the finger to the point the given fraction of the way from a to b.
        private static void Drag(Slider slider, PointF a, PointF b, float fraction)
        {
            Host.Touch(slider, MotionEventActions.Move, a.X + fraction * (b.X - a.X), a.Y + fraction * (b.Y - a.Y));
        }

        // Whether two frames are the same from the given row down.
        private static bool SameFrame(Bitmap a, Bitmap b, int top = 0)
        {
            return Enumerable.Range(top * a.Width, (a.Height - top) * a.Width).All(i => a.GetPixel(i % a.Width, i / a.Width) == b.GetPixel(i % a.Width, i / a.Width));
        }

        [Theory]
        [InlineData(300, 110)]
        [InlineData(110, 300)]
        public void DragSetsValueInStepsWithinRangeAndRedrawsPointerAndReadout(int width, int height)
        {
            Slider slider = Create();
            slider.MaxValue = 100;
            slider.StepSize = 10;
            slider.PointerColor = Color.Lime;
            slider.TickLabelColor = Color.Blue;
            Host.Show(slider, width, height);
            Bitmap first = slider.PostedFrame;
            PointF min = Pointer;

            Host.Touch(slider, MotionEventActions.Down, min.X, min.Y);
            Host.Touch(slider, MotionEventActions.Move, min.X + 1000, min.Y - 1000);
            Assert.Equal(100, slider.Value);
            PointF max = Pointer;
            // Down from 100 to 37% of the way, the value rests on the step above: 40.
            Drag(slider, min, max, 0.37f);
            Assert.Equal(40, slider.Value);
            Assert.Equal(min.X + 0.4f * (max.X - min.X), Pointer.X, 1);
            Assert.Equal(min.Y + 0.4f * (max.Y - min.Y), Pointer.Y, 1);
            Assert.Equal(Color.Lime, Host.Pixel(slider, m_pointer.Left + 2, m_pointer.Top + 2));
            Host.Touch(slider, MotionEventActions.Move, min.X - 1000, min.Y + 1000);
            Assert.Equal(0, slider.Value);
            Assert.Equal(3, m_changes);

            // Back at 0 the screen is the first one again (pointer, readout "0"), with the
            // scale's labels drawn.
            Assert.True(SameFrame(first, slider.PostedFrame));
            Assert.Contains(Enumerable.Range(0, width * height), i => Host.Pixel(slider, i % width, i / width) == Color.Blue);
        }

        [Fact]
        public void ValueClampsAndSnapsAndADragGoesOnFromIt()
        {
            Slider slider = Create();
            slider.MinValue = -5;
            slider.MaxValue = 5;
            Host.Show(slider, 300, 110);

            slider.Value = -9;
            Assert.Equal(-5, slider.Value);
            PointF min = Pointer;
            slider.Value = 7.6;
            Assert.Equal(5, slider.Value);
            PointF max = Pointer;
            slider.Value = 2.7;
            Assert.Equal(2, slider.Value);

            // Half a step up keeps 2, with no event; down to -0.5 gives 0, and the readout below
            // the slot reads "0" like that of a slider at its default 0.
            Host.Touch(slider, MotionEventActions.Down, Pointer.X, Pointer.Y);
            Drag(slider, min, max, 0.75f);
            Assert.Equal(2, slider.Value);
            Assert.Equal(0, m_changes);
            Drag(slider, min, max, 0.45f);
            Assert.Equal(0, slider.Value);
            Assert.Equal(1, m_changes);
            Slider zero = Host.Show(new Slider(Host.Activity, null), 300, 110);
            Assert.True(SameFrame(slider.PostedFrame, zero.PostedFrame, (int)m_pointer.Bottom + 2));
        }

        [Fact]
        public void RaisingMinValuePullsValueAndPointerUpToIt()
        {
            Host.Show(Create(), 300, 110);
            float left = Pointer.X;
            Slider slider = Create();
            slider.MinValue = 20;
            slider.MaxValue = 80;
            Host.Show(slider, 300, 110);

            Assert.Equal(20, slider.Value);
            Assert.Equal(left, Pointer.X);
            // Lowering MaxValue below the value pulls it and the pointer down to the new end.
            slider.Value = 80;
            float right = Pointer.X;
            slider.MaxValue = 50;
            Assert.Equal(50, slider.Value);
            Assert.Equal(right, Pointer.X);
        }

        [Fact]
        public void VerticalSlotWithPointerHeightRunsTheFullLength()
        {
            Slider slider = Create();
            slider.PointerHeight = 30;
            slider.SlotColor = Color.Blue;
            // A first layout with no height, as in a scroll container, throws nothing.
            slider.Layout(0, 0, 110, 0);
            Host.Show(slider, 110, 300);

            // The pointer sits at 0, at the bottom; the slot goes on above it.
            Assert.Equal(Color.Blue, Host.Pixel(slider, m_pointer.Left + 2, m_pointer.Top - 20));
        }
    }
}
