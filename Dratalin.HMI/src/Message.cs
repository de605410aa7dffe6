/*
 * Holds a tick value with its label, and a dialog helper that shows a demo-version notice once.
 */
using System;

namespace Dratalin.HMI
{
	public struct TickLabel
	{
		public double Value;
		public string Label;

		public TickLabel (double tickValue, string label)
		{
			this.Value = tickValue;
			this.Label = label;
		}
	}

	internal class Message
	{
		/// <summary>
		/// Static, so the notice appears at most once per process, whatever context calls Show.
		/// </summary>
		static bool shown = false;

		public static void Show(Android.Content.Context Context, string Message)
		{
			if (shown)
				return;
			shown = true;
			Android.App.AlertDialog.Builder MyAlert = new Android.App.AlertDialog.Builder(Context);	
			MyAlert.SetTitle("Demo Version");
			MyAlert.SetIcon(Android.Resource.Drawable.IcDialogAlert);
			MyAlert.SetMessage(Message);
			// The handler is empty; pressing OK only dismisses the dialog.
			MyAlert.SetPositiveButton("OK", (sender, e) =>
			{
			});
			MyAlert.Show();
		}
	}
}
