/*
 * Each test builds a SliderSwitch with four tick labels, Off, Low, Mid and High, and drives it
 * through Host touches. Pointer positions are read from the rectangle passed to the PointerDrawing
 * handler, so they come from what the control last drew rather than from layout arithmetic.
 * m_pointer and m_changes are the only state the handlers share with the tests, and xUnit makes a
 * new instance for each test, so the counter starts at zero every time.
 */
using Android.Graphics;
using Android.Views;
using Dratalin.HMI;
using Xunit;

namespace Dratalin.Tests
{
    public class SliderSwitchTests
    {
        /// <summary>
        /// Holds the rectangle from the most recent pointer draw, so it is only meaningful once the
        /// control has been shown and has drawn.
        /// </summary>
        private RectF m_pointer;
        private int m_changes;

        private SliderSwitch Show(int width, int height)
        {
            SliderSwitch sliderSwitch = new SliderSwitch(Host.Activity, null);
            sliderSwitch.TickLabels = new string[] { "Off", "Low", "Mid", "High" };
            // The event args are cast to DrawEventArgs to reach the drawn rectangle.
            sliderSwitch.PointerDrawing += (s, e) => m_pointer = ((DrawEventArgs)e).RectF;
            sliderSwitch.ValueChanged += (s, e) => m_changes++;
            return Host.Show(sliderSwitch, width, height);
        }

        /// <summary>
        /// The midpoint of the pointer along the horizontal slot; this is where a touch must land
        /// to grab it.
        /// </summary>
        private float PointerX { get { return (m_pointer.Left + m_pointer.Right) / 2; } }

        [Fact]
        public void DragSnapsPointerToTheNearestLabel()
        {
            SliderSwitch sliderSwitch = Show(300, 110);
            sliderSwitch.PointerColor = Color.Lime;
            float off = PointerX;
            // Four pixels below the pointer's top edge keeps the touch inside the pointer.
            float y = m_pointer.Top + 4;

            Host.Touch(sliderSwitch, MotionEventActions.Down, off, y);
            // The finger is moved far past the end of the slot, so the selection goes to the last
            // label, index 3.
            Host.Touch(sliderSwitch, MotionEventActions.Move, 1000, y);
            Assert.Equal(3, sliderSwitch.SelectedIndex);
            Assert.Equal("High", sliderSwitch.SelectedValue);
            // With four evenly spaced labels, Low lies a third of the way from Off to High. For
            // example, Off at 20 and High at 290 gives 20 + 270 / 3 = 110.
            float low = off + (PointerX - off) / 3;
            // Back down to a little past Low: the pointer snaps onto Low.
            Host.Touch(sliderSwitch, MotionEventActions.Move, low + 10, y);
            Assert.Equal("Low", sliderSwitch.SelectedValue);
            Assert.Equal(low, PointerX, 1);
            Assert.Equal(Color.Lime, Host.Pixel(sliderSwitch, m_pointer.Left + 2, y));
            // One change is counted going up to High and one coming back to Low.
            Assert.Equal(2, m_changes);
        }

        [Fact]
        public void SelectedIndexClampsAndADragReportsChangesFromIt()
        {
            SliderSwitch sliderSwitch = Show(300, 110);
            // An index past the last of the four labels is held at 3.
            sliderSwitch.SelectedIndex = 9;
            Assert.Equal(3, sliderSwitch.SelectedIndex);
            Assert.Equal("High", sliderSwitch.SelectedValue);

            Host.Touch(sliderSwitch, MotionEventActions.Down, PointerX, m_pointer.Top + 4);
            Host.Touch(sliderSwitch, MotionEventActions.Move, -1000, m_pointer.Top + 4);
            Assert.Equal("Off", sliderSwitch.SelectedValue);
            // Only the drag's change from High to Off is counted, so setting SelectedIndex raised
            // no ValueChanged.
            Assert.Equal(1, m_changes);
        }

        [Fact]
        public void VerticalSlotWithPointerHeightRunsTheFullLength()
        {
            SliderSwitch sliderSwitch = new SliderSwitch(Host.Activity, null);
            // Show is not used here, because PointerHeight, SlotColor and the zero-height layout
            // must all come before the control is shown. Only the pointer handler is needed.
            sliderSwitch.PointerDrawing += (s, e) => m_pointer = ((DrawEventArgs)e).RectF;
            sliderSwitch.PointerHeight = 30;
            sliderSwitch.SlotColor = Color.Blue;
            // A first layout with no height, as in a scroll container, throws nothing.
            sliderSwitch.Layout(0, 0, 110, 0);
            Host.Show(sliderSwitch, 110, 300);

            // The pointer sits on the first label, at the bottom; the slot goes on above it.
            Assert.Equal(Color.Blue, Host.Pixel(sliderSwitch, m_pointer.Left + 2, m_pointer.Top - 20));
        }
    }
}
