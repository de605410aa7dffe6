/*
 * Declares the shared enumerations that the HMI controls take as property values for layout,
 * styling and behaviour; LedDisplay, for one, uses BorderStyle, CaptionPlacement, Gradient and
 * Resolution.
 */
namespace Dratalin.HMI
{	
    public enum Alignment
        {
            Left,
            Right,
            Top,
            Bottom,
            All
        }

        public enum AxisPlacement
        {
            Top,
            Bottom,
            Right,
            Left
        }

        /// <summary>
        /// With None, LedDisplay skips both the border drawing and the border inset when it sizes
        /// its segments.
        /// </summary>
        public enum BorderStyle
        {
            None,
            FixedSingle,
            Fixed3D
        }

        public enum CaptionPlacement
        {
            Top,
            Bottom
        }

        /// <summary>
        /// Internal, so it stays out of the library's public surface.
        /// </summary>
        internal enum Direction
        {
            CounterClockWise,
            ClockWise,
            Up,
            Down
        }

        public enum DisplayAlignment
        {
            TopLeft,
            TopCenter,
            TopRight,
            MiddleLeft,
            MiddleCenter,
            MiddleRight,
            BottomLeft,
            BottomCenter,
            BottomRight
        }

        public enum Gradient
        {
            None,
            Horizontal,
            Vertical
        }

        public enum LabelFormat
        {
            Default,
            Custom
        }
		
        public enum LedPlacement
        {
            Right,
            Left
        }

        public enum MeterFaceBorder
        {
            None,
            Line
        }

        public enum Movement
        {
            Continuous,
            Discrete
        }

        public enum Orientation
        {
            Horizontal,
            Vertical
        }

        public enum PointerStyle
        {
            DualArrow,
            Arrow,
            Line
        }

        /// <summary>
        /// Numbered from 1 in half-hour steps round a clock face, so each full hour is twice the
        /// hour minus one: ThreeOClock is 5 and TwelveOClock is 23.
        /// </summary>
        public enum Position
        {
            OneOClock = 1,
            OneThirty = 2,
            TwoOClock = 3,
            TwoThirty = 4,
            ThreeOClock = 5,
            ThreeThirty = 6,
            FourOClock = 7,
            FourThirty = 8,
            FiveOClock = 9,
            FiveThirty = 10,
            SixOClock = 11,
            SixThirty = 12,
            SevenOClock = 13,
            SevenThirty = 14,
            EightOClock = 15,
            EightThirty = 16,
            NineOClock = 17,
            NineThirty = 18,
            TenOClock = 19,
            TenThirty = 20,
            ElevenOClock = 21,
            ElevenThirty = 22,
            TwelveOClock = 23,
            TwelveThirty = 24
        }

        /// <summary>
        /// LedDisplay uses the number as its count of digit cells and, minus one, as an index into
        /// its powers of ten, so ThreeAndHalf (4) gives four cells and shows OL from 1000 upward.
        /// </summary>
        public enum Resolution
        {
            TwoAndHalf = 3,
            ThreeAndHalf = 4,
            FourAndHalf = 5,
            FiveAndHalf = 6,
            SixAndHalf = 7,
            SevenAndHalf = 8
        }

        public enum Shape
        {
            Circular,
            Rectangular
        }
}
