/*
 * Declares the option enumerations that the plots, legend, axes and labels use, along with
 * AxisLimits, which keeps numeric and date bounds side by side.
 */
using System;

namespace Dratalin.GI
{
	#region Enumerations
	public enum PlotType
	{
		Line,
		Bar,
		Symbols,
		LineAndSymbols,
		Area
	};

	public enum Symbol
	{
		Circle,
		Square,
		Diamond,
		Triangle,
		InvertedTriangle,
		Custom
	};

	public enum BorderStyle
	{
		None = 0,
		FixedSingle = 1,
		Fixed3D = 2
	};

	/// <summary>
	/// Legend.Draw draws a circle for any value other than Square.
	/// </summary>
	public enum LegendSymbol
	{
		Circle = 0,
		Square = 1
	};

	/// <summary>
	/// Bottom is the zero value, so a Legend that was never given a Location is laid out at the
	/// bottom.
	/// </summary>
	public enum LegendPlacement
	{
		Bottom = 0,
		Right = 1,
		Left = 2
	};

	public enum Gradient
	{
		None = 0,
		Horizontal = 1,
		Vertical = 2
	}

	public enum AxisType
	{
		Normal = 0,
		Inverted = 1,
		Log = 2
	};

	public enum AxisPlacement
	{
		Left = 0,
		Right = 1
	};

	public enum LabelFormat
	{
		Default = 0,
		DateTime = 1,
		Custom = 2
	};
	#endregion
	public struct AxisLimits
	{
		public double MinValue;
		public double MaxValue;
		public DateTime MinDateValue;
		public DateTime MaxDateValue;
	};
}
