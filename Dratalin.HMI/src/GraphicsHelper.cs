using System;

using Android.Content.Res;
using Android.Graphics;
using System.IO;

namespace Dratalin.HMI
{
	internal class GraphicsHelper
	{
		// Typefaces originallly added for use in the Display class but needed here too
		public static Typeface GetTypeface
			(string FontFamily
			,TypefaceStyle Style
			,string FontFile
			,AssetManager Assets
			)
		{
			// A font file in the assets takes priority; FontFamily and Style are ignored when
			// FontFile is given.
			if (String.IsNullOrEmpty(FontFile))	return Typeface.Create(FontFamily, Style);
			else return Typeface.CreateFromAsset(Assets, FontFile);
		}

		// Lots of places need to set the typeface & color, better to place it in one function, makes it easier to add
		// other font attributes in the future.
		public static void SetTypeface(Paint Paint, Typeface Typeface, float FontSize, Android.Graphics.Color Color)
		{
			Paint.AntiAlias = true;
			Paint.TextSize = FontSize;
			Paint.SetTypeface(Typeface);
			Paint.Color = Color;
		}

		// redundant in Android, all versions of DrawString take a RectF that should be used for clipping
		public static Android.Graphics.Rect GetStringRect(Canvas Canvas, string String, Typeface Typeface, float FontSize, Android.Graphics.Color Color)
		{
			using ( Paint Paint = new Paint() )
			{ 
				SetTypeface(Paint, Typeface, FontSize, Color);

				// Returned in Android terminology is just the string size.  Left is zero and top is negative.

				Android.Graphics.Rect rMeasured = new Android.Graphics.Rect();
				// The Paint is only used for measuring; Canvas and Color do not change the result
				// beyond the typeface and size set here.
				Paint.GetTextBounds(String, 0, String.Length, rMeasured);

				return rMeasured;
			}
		}

		public static void DrawString(Canvas Canvas, string String, Typeface Typeface, float FontSize, Color Color,
			float X, float Y)
		{
			using ( Paint Paint = new Paint() )
			{ 
				SetTypeface(Paint, Typeface, FontSize, Color);
				Canvas.DrawText(String, X, Y, Paint);
			}
		}

		public static void DrawString(Canvas Canvas, string String, Typeface Typeface, float FontSize, Color Color,
			RectF Rect)
		{
			using ( Paint Paint = new Paint() )
			{ 
				SetTypeface(Paint, Typeface, FontSize, Color);
				Android.Graphics.Rect rcMeasured = new Android.Graphics.Rect();
				Paint.GetTextBounds(String, 0, String.Length, rcMeasured);
				// GetTextBounds height is the ink height, so adding it to Top puts the baseline
				// about one text height below the top edge.
				Canvas.DrawText(String, Rect.Left, Rect.Top + rcMeasured.Height(), Paint);
			}
		}

		public static void DrawStringRight(Canvas Canvas, string String, Typeface Typeface, float FontSize, Color Color,
			RectF Rect)
		{
			using ( Paint Paint = new Paint() )
			{ 
				SetTypeface(Paint, Typeface, FontSize, Color);
				Android.Graphics.Rect rcMeasured = new Android.Graphics.Rect();
				Paint.GetTextBounds(String, 0, String.Length, rcMeasured);
				// Right-aligns with a 2 px margin from the right edge, e.g. Left 0, Width 100,
				// text 40 gives X = 58.
				float X = Rect.Left - 2 + (Rect.Width() - rcMeasured.Width());
				Canvas.DrawText(String, X, Rect.Top + rcMeasured.Height(), Paint);
			}
		}

		public static void DrawStringCenter(Canvas Canvas, string String, Typeface Typeface, float FontSize, Color Color,
			RectF Rect)
		{
			using ( Paint Paint = new Paint() )
			{ 
				SetTypeface(Paint, Typeface, FontSize, Color);
				Android.Graphics.Rect rcMeasured = new Android.Graphics.Rect();
				Paint.GetTextBounds(String, 0, String.Length, rcMeasured);
				// Centres horizontally only; the text still hangs from the top edge like
				// DrawString.
				float X = Rect.Left + (Rect.Width() - rcMeasured.Width()) / 2;
				Canvas.DrawText(String, X, Rect.Top + rcMeasured.Height(), Paint);
			}
		}

		public static void DrawStringVerticalCenter(Canvas Canvas, string String, Typeface Typeface, float FontSize, Color Color,
			RectF Rect)
		{
			using ( Paint Paint = new Paint() ) 
			{
				SetTypeface(Paint, Typeface, FontSize, Color);
				Android.Graphics.Rect rcMeasured = new Android.Graphics.Rect();
				Paint.GetTextBounds(String, 0, String.Length, rcMeasured);
				float X = Rect.Left + (Rect.Width() - rcMeasured.Width()) / 2;
				// Centres the ink box vertically, then adds its height because DrawText takes the
				// baseline, e.g. Top 0, Height 40, text 10 gives Y = 25.
				float Y = Rect.Top + (Rect.Height() - rcMeasured.Height()) / 2 + rcMeasured.Height();
				Canvas.DrawText(String, X, Y, Paint);
			}
		}
		
		// Return width of string drawn, better where the string is altered due to clipping with ellipsis
		public static int DrawStringVertical(Canvas Canvas, string String, Typeface Typeface, float FontSize, Color Color,
			RectF Rect, bool LeftAlign)
		{
			using ( Paint Paint = new Paint() )
			{ 
				SetTypeface(Paint, Typeface, FontSize, Color);
				char[] ChArray = String.ToCharArray();
				int iHeight = 0;
				int iWidth = 0;
				// Calculate the max height and width of the string
				Android.Graphics.Rect rcMeasured = new Android.Graphics.Rect();
				for ( int i = 0; i < String.Length; i++ )
				{
					string Ch = ChArray[i].ToString();
					Paint.GetTextBounds(Ch, 0, Ch.Length, rcMeasured);
					iHeight = Math.Max(iHeight, rcMeasured.Height());
					iWidth = Math.Max(iWidth, rcMeasured.Width());
				}
				// Adds 2 px between stacked characters; the same height is used to step each cell
				// down.
				iHeight += 2;	// a little space between
				// Vertical center
				float TopOffset = (Rect.Height() - iHeight * String.Length) / 2;
				float LeftOffset;
				if ( LeftAlign )	LeftOffset = Rect.Left;
				else LeftOffset = Rect.Right - (float)(iWidth * 1.5);
				// Each cell is 1.5 times the widest glyph so narrower characters can be centred
				// inside it, e.g. a 10 px widest glyph gives a 15 px cell.
				RectF rcChar = new RectF(LeftOffset, Rect.Top + TopOffset, LeftOffset + (float)(iWidth * 1.5), Rect.Top + TopOffset + iHeight);
				for ( int i = 0; i < String.Length; i++ )
				{
					string Ch = ChArray[i].ToString();
					Paint.GetTextBounds(Ch, 0, Ch.Length, rcMeasured);
					// Horizontal center
					float X = rcChar.Left + (rcChar.Width() - rcMeasured.Width()) / 2;
					// DrawText places the baseline, so the bottom of the current cell is used as
					// the baseline.
					Canvas.DrawText(Ch, X, rcChar.Top + iHeight, Paint);
					rcChar.Offset(0, iHeight);
				}
				return iWidth;
			}
		}

		// Drawing Lines &c
		public static void DrawLine
			(Canvas Canvas
			,float X1
			,float Y1
			,float X2
			,float Y2
			,Android.Graphics.Color Color
			,float LineWidth
			)
		{
			using ( Paint Paint = new Paint() )
			{ 
				Paint.AntiAlias = true;
				Paint.SetStyle(Paint.Style.Stroke);
				Paint.StrokeWidth = LineWidth;
				Paint.Color = Color;
				Canvas.DrawLine(X1, Y1, X2, Y2, Paint);
			}
		}

		public static void FillRectangle
			(Canvas Canvas
			,RectF Rect
			,Android.Graphics.Color Color
			)
		{
			using ( Paint Paint = new Paint() )
			{ 
				Paint.SetStyle(Paint.Style.Fill);
				Paint.Color = Color;
				Canvas.DrawRect(Rect, Paint);
			}
		}

		public static void FillRectangle
			(Canvas Canvas
			,float X
			,float Y
			,float Width
			,float Height 
			,Android.Graphics.Color Color
			)
		{
			using ( Paint Paint = new Paint() )
			{ 
				Paint.SetStyle(Paint.Style.Fill);
				Paint.Color = Color;
				Canvas.DrawRect(X, Y, X + Width, Y + Height, Paint);
			}
		}

		public static void GradientFillRectangle
			(Canvas Canvas
			,RectF Rect
			,Android.Graphics.Color Color
			,Android.Graphics.Color GradientColor
			,Gradient Gradient
			)
		{
			// Gradient.None falls back to a flat fill in Color; any value other than Horizontal is
			// treated as vertical below.
			if ( Gradient == Gradient.None )
			{
				FillRectangle(Canvas, Rect, Color);
				return;
			}

			// The gradient line runs from the rectangle's left or top edge to its right or bottom
			// edge, so the whole colour ramp shows wherever the rectangle sits.
			float X1 = Rect.Left, Y1 = Rect.Top, X2, Y2;
			
			if ( Gradient == Gradient.Horizontal )
			{
				X2 = Rect.Right;
				Y2 = Rect.Top;
			}
			else
			{
				X2 = Rect.Left;
				Y2 = Rect.Bottom;
			}
			using ( Paint Paint = new Paint() )
			{ 
				Shader Grad = new LinearGradient(X1, Y1, X2, Y2, Color, GradientColor, Shader.TileMode.Clamp);
				Paint.SetShader(Grad);
				Canvas.DrawRect(Rect, Paint);
			}

		}


		public static void GradientFillRectangle
			(Canvas Canvas
			,float X
			,float Y
			,float Width
			,float Height 
			,Android.Graphics.Color Color
			,Android.Graphics.Color GradientColor
			,Gradient Gradient
			)
		{
			if ( Gradient == Gradient.None )
			{
				FillRectangle(Canvas, X, Y, Width, Height, Color);
				return;
			}

			// As in the RectF overload, the gradient runs from the near edge to the far edge of the
			// rectangle.
			float X1 = X, Y1 = Y, X2, Y2;
			
			if ( Gradient == Gradient.Horizontal )
			{
				X2 = X + Width;
				Y2 = Y;
			}
			else
			{
				X2 = X;
				Y2 = Y + Height;
			}
			using ( Paint Paint = new Paint() )
			{ 
				Shader Grad = new LinearGradient(X1, Y1, X2, Y2, Color, GradientColor, Shader.TileMode.Clamp);
				Paint.SetShader(Grad);
				Canvas.DrawRect(X, Y, X + Width, Y + Height, Paint);
			}
		}

		public static void DrawRectangle
			(Canvas Canvas
			,RectF Rect
			,Android.Graphics.Color Color
			,float LineWidth
			)
		{
			using ( Paint Paint = new Paint() )
			{ 
				Paint.SetStyle(Paint.Style.Stroke);
				Paint.StrokeWidth = LineWidth;
				Paint.Color = Color;
				Canvas.DrawRect(Rect, Paint);
			}
		}

		public static void DrawRectangle
			(Canvas Canvas
			,float X
			,float Y
			,float Width
			,float Height 
			,Android.Graphics.Color Color
			,float LineWidth
			)
		{
			using ( Paint Paint = new Paint() )
			{ 
				Paint.SetStyle(Paint.Style.Stroke);
				Paint.StrokeWidth = LineWidth;
				Paint.Color = Color;
				Canvas.DrawRect(X, Y, X + Width, Y + Height, Paint);
			}
		}

		// Grows a rectangle by DX in width and DY in height, half of each on either side.
		public static RectF InflateRect(RectF Rect, float DX, float DY)
		{
			float HalfDX = DX / 2;
			float HalfDY = DY / 2;
			// Halving each delta keeps the centre fixed, e.g. DX 10 moves Left by -5 and Right by
			// +5; negative values shrink the rectangle.
			return new RectF(Rect.Left - HalfDX, Rect.Top - HalfDY, Rect.Right + HalfDX, Rect.Bottom + HalfDY);
		}

		public static void FillEllipse
			(Canvas Canvas
			, RectF Rect
			, Android.Graphics.Color Color
			)
		{
			using ( Paint Paint = new Paint() )
			{ 
				Paint.AntiAlias = true;
				Paint.SetStyle(Paint.Style.Fill);
				Paint.Color = Color;
				Canvas.DrawOval(Rect, Paint);
			}
		}

		public static void FillEllipse
			( Canvas Canvas
			, float X
			, float Y
			, float Width
			, float Height
			, Android.Graphics.Color Color
			)
		{
			using ( Paint Paint = new Paint() )
			{ 
				Paint.AntiAlias = true;
				Paint.SetStyle(Paint.Style.Fill);
				Paint.Color = Color;
				Canvas.DrawOval(new RectF(X, Y, X + Width, Y + Height), Paint);
			}
		}

		public static void DrawEllipse(Canvas Canvas
			, RectF Rect
			, Android.Graphics.Color Color
			, float LineWidth
			)
		{
			using ( Paint Paint = new Paint() )
			{ 
				Paint.AntiAlias = true;
				Paint.SetStyle(Paint.Style.Stroke);
				Paint.StrokeWidth = LineWidth;
				Paint.Color = Color;
				Canvas.DrawOval(Rect, Paint);
			}
		}

		public static void DrawEllipse
			( Canvas Canvas
			, float X
			, float Y
			, float Width
			, float Height
			, Android.Graphics.Color Color
			, float LineWidth
			)
		{
			using ( Paint Paint = new Paint() )
			{ 
				Paint.AntiAlias = true;
				Paint.SetStyle(Paint.Style.Stroke);
				Paint.StrokeWidth = LineWidth;
				Paint.Color = Color;
				Canvas.DrawOval(new RectF(X, Y, X + Width, Y + Height), Paint);
			}
		}

		// In Android, StartAngle is relative to the ellipse containing this partial ellipse.
		// In Dell and .NET, it was relative to the arc itself - i.e 0 always points E to W.
		// StartAngle & SweepAngle are in degrees.
		// SweepAngle can be negative for CCW movement in Andoid
		public static void DrawArc
			(Canvas Canvas
			, RectF Rect
			, float StartAngle
			, float SweepAngle
			, bool UseCenter
			, Android.Graphics.Color Color
			, float LineWidth
			)
		{
			using ( Paint Paint = new Paint() )
			{ 
				Paint.AntiAlias = true;
				Paint.SetStyle(Paint.Style.Stroke);
				Paint.StrokeWidth = LineWidth;
				Paint.Color = Color;
				Canvas.DrawArc(Rect, StartAngle, SweepAngle, UseCenter, Paint);
			}
		}

		// This is the project specific version where we pass the parts that are used to compute the rectangle
		public static void DrawArc
			(Canvas Canvas
			, PointF Center
			, float StartAngle
			, float SweepAngle
			, float Radius
			, bool UseCenter
			, Android.Graphics.Color Color
			, float LineWidth
			)
		{
			using ( Paint Paint = new Paint() )
			{ 
				Paint.AntiAlias = true;
				Paint.SetStyle(Paint.Style.Stroke);
				Paint.StrokeWidth = LineWidth;
				Paint.Color = Color;
				// Builds the square bounding a circle of Radius around Center, so the arc is
				// always circular.
				RectF Rect = new RectF(Center.X - Radius, Center.Y - Radius, Center.X + Radius, Center.Y + Radius);
				Canvas.DrawArc(Rect, StartAngle, SweepAngle, UseCenter, Paint);
			}
		}
		

		// ----------------------------------
		// My own FillArc implementations like DrawArc
		// ----------------------------------

		public static void FillArc
			(Canvas Canvas
			, RectF Rect
			, float StartAngle
			, float SweepAngle
			, bool UseCenter
			, Android.Graphics.Color Color
			)
		{
			using ( Paint Paint = new Paint() )
			{ 
				Paint.AntiAlias = true;
				Paint.SetStyle(Paint.Style.Fill);
				Paint.Color = Color;
				Canvas.DrawArc(Rect, StartAngle, SweepAngle, UseCenter, Paint);
			}
		}

		// This is the project specific version where we pass the parts that are used to compute the rectangle
		public static void FillArc
			(Canvas Canvas
			, PointF Center
			, float StartAngle
			, float SweepAngle
			, float Radius
			, bool UseCenter
			, Android.Graphics.Color Color
			)
		{
			using ( Paint Paint = new Paint() )
			{ 
				Paint.AntiAlias = true;
				Paint.SetStyle(Paint.Style.Fill);
				Paint.Color = Color;
				// Builds the square bounding a circle of Radius around Center, as in DrawArc.
				RectF Rect = new RectF(Center.X - Radius, Center.Y - Radius, Center.X + Radius, Center.Y + Radius);
				Canvas.DrawArc(Rect, StartAngle, SweepAngle, UseCenter, Paint);
			}
		}

		public static void FillPolygon(Canvas Canvas, Android.Graphics.Point[] points, Android.Graphics.Color Color, bool Aliased = true)
		{
			using ( Paint Paint = new Paint() )
			{ 
				// Aliased defaults to true, which turns anti-aliasing off; pass false for smooth
				// edges.
				Paint.AntiAlias = !Aliased;
				
				using ( Android.Graphics.Path path = new Android.Graphics.Path() )
				{
					// Needs at least one point; an empty array throws here.
					path.MoveTo(points[0].X, points[0].Y);
				
					// Runs one step past the last point so the modulo returns to points[0] and
					// closes the outline.
					for (int i = 1; i <= points.Length; i++)
						path.LineTo( points[i % points.Length].X, points[i % points.Length].Y);
					
					Paint.SetStyle(Paint.Style.Fill);
					Paint.Color = Color;
					Canvas.DrawPath(path, Paint);
				}
			}
		}

		public static void DrawBitmap(Canvas Canvas, Bitmap Bitmap, float X, float Y)
		{
			using ( Paint Paint = new Paint() )
			{ 
				Canvas.DrawBitmap(Bitmap, X, Y, Paint);
			}
		}
		
		// Source rect is the part of the source to use, stretched to fill the destination rect.
		public static void DrawBitmap
			(Canvas Canvas
			, Bitmap Bitmap
			, Rect SourceRect
			, RectF DestRect
			)
		{
			using ( Paint Paint = new Paint() )
			{ 
				Canvas.DrawBitmap(Bitmap, SourceRect, DestRect, Paint);
			}
		}
	}
}
