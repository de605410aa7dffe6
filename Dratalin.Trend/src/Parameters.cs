/*
 * Declares the option enums and the limit struct that set chart appearance: label format, border,
 * legend placement and symbol, axis scaling and side, and fill gradient direction. The
 * GraphicsHelper fills read Gradient, where None gives a solid fill. AxisLimits carries numeric
 * and DateTime bounds side by side.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Content;
using Android.Graphics;

namespace Dratalin.Trend
{
    public enum LabelFormat
    {
        Default,

        DateTime
    }

    public enum BorderStyle
    {
        None,
        FixedSingle,
        Fixed3D
    }

    public enum LegendPlacement
    {
        Bottom,
        Right,
        Left
    }

    public enum LegendSymbol
    {
        Circle,
        Square
    }

    public enum AxisType
    {
        Normal,
        Inverted,
        Log
    }

    public enum AxisPlacement
    {
        Left,
        Right
    }

    public enum Gradient
    {
        None,
        Horizontal,
        Vertical
    }

    public struct AxisLimits
    {
        public double MinValue;
        public double MaxValue;
        public DateTime MinDateValue;
        public DateTime MaxDateValue;
    }
}
