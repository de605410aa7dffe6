/*
 * Event arguments that carry an axis's numeric and date limits, packed into one AxisLimits value
 * built from four constructor arguments.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Graphics;

namespace Dratalin.Trend
{
	public class AxisScrollEventArgs: EventArgs
	{
		public AxisLimits AxisLimits;

		/// <summary>
		/// Arguments come in min, max, min-date, max-date order, while the body sets each maximum
		/// before its minimum.
		/// </summary>
		public AxisScrollEventArgs (double MinValue, double MaxValue, DateTime MinDateValue, DateTime MaxDateValue) : base()
		{
			AxisLimits.MaxValue = MaxValue;
			AxisLimits.MinValue = MinValue;
			AxisLimits.MaxDateValue = MaxDateValue;
			AxisLimits.MinDateValue = MinDateValue;
		}
	}

}
