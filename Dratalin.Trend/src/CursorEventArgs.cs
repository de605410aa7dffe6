using System;

namespace Dratalin.Trend
{
	/// <summary>
	/// Event arguments carrying the values at the cursor.
	/// </summary>
	public class CursorEventArgs:EventArgs
	{
		public object[] Values;
	
		/// <summary>
		/// The array is stored as given, without a copy, so later changes by the caller show
		/// through.
		/// </summary>
		public CursorEventArgs (object[] values):base()
		{
			Values = values;
			
		}
	}
}
