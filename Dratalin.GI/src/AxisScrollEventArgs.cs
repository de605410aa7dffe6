using System;

namespace Dratalin.GI
{
    /// <summary>
    /// EventArgs for the axis scroll event
    /// </summary>
    public class AxisScrollEventArgs : EventArgs
    {
        /// <summary>
        /// AxisLimits new axis limits
        /// </summary>
        public AxisLimits AxisLimits;
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisScrollEventArgs"/> class.
        /// </summary>
        /// <param name="MinValue">The min value.</param>
        /// <param name="MaxValue">The max value.</param>
        /// <param name="MinDateValue">The min date value.</param>
        /// <param name="MaxDateValue">The max date value.</param>
        public AxisScrollEventArgs(double MinValue, double MaxValue, DateTime MinDateValue, DateTime MaxDateValue)
        {
            // AxisLimits is assigned field by field, so it needs to be a struct or already
            // created; if it is a class left null, this line throws.
            this.AxisLimits.MaxValue = MaxValue;
            this.AxisLimits.MinValue = MinValue;
            this.AxisLimits.MaxDateValue = MaxDateValue;
            this.AxisLimits.MinDateValue = MinDateValue;
        }
    }
}
