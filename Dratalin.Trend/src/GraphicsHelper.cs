/*
 * Wraps Android Canvas drawing in static helpers that take plain colours, fonts, points and
 * rectangles. Each drawing method builds its own Paint in a using block, sets its style, colour
 * and stroke, makes one Canvas call and disposes the Paint, so no paint state carries over between
 * calls. The text methods share SetTypeface for font setup and measure with GetTextBounds to place
 * the baseline inside a target rect. The gradient fills fall back to the solid fills when no
 * gradient is asked for. The coordinate overloads turn X, Y, width and height into the left, top,
 * right and bottom edges.
 */
using System;
using System.Linq;
using Android.Runtime;
using Android.Views;
using Android.Content;
using Android.Graphics;

namespace Dratalin.Trend
{
    class GraphicsHelper
    {
        /// <summary>
        /// Picks the font source. With a null or empty FontFile the typeface comes from the system
        /// family name and Style; otherwise it is loaded from the asset file, and FontFamily and
        /// Style are not used.
        /// </summary>
        public static Android.Graphics.Typeface GetTypeface(string FontFamily, TypefaceStyle Style, string FontFile, Android.Content.Res.AssetManager Assets)
        {
            if (string.IsNullOrEmpty(FontFile))
            {
                return Typeface.Create(FontFamily, Style);
            }
            else
            {
                return Typeface.CreateFromAsset(Assets, FontFile);
            }
        }

        /// <summary>
        /// Sets up a Paint for text. Every text method here calls it on a fresh Paint before
        /// measuring or drawing, so measuring and drawing use the same face and size. Antialiasing
        /// is always switched on for text.
        /// </summary>
        public static void SetTypeface(Android.Graphics.Paint Paint, Android.Graphics.Typeface Typeface, float FontSize, Android.Graphics.Color Color)
        {
            Paint.AntiAlias = true;
            Paint.TextSize = FontSize;
            Paint.SetTypeface(Typeface);
            Paint.Color = Color;
        }

        /// <summary>
        /// Measures the text's tight pixel bounds with a throwaway Paint set up exactly as
        /// DrawString sets one up, so the result matches drawing with the same arguments; Canvas is
        /// not read.
        /// </summary>
        public static Android.Graphics.Rect GetStringRect(Android.Graphics.Canvas Canvas, string String, Android.Graphics.Typeface Typeface, float FontSize, Android.Graphics.Color Color)
        {

            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                SetTypeface(Paint, Typeface, FontSize, Color);
                Android.Graphics.Rect Bounds = new Android.Graphics.Rect();
                Paint.GetTextBounds(String, 0, String.Length, Bounds);
                return Bounds;
            }

        }

        public static void DrawString(Android.Graphics.Canvas Canvas, string String, Android.Graphics.Typeface Typeface, float FontSize, Android.Graphics.Color Color, float X, float Y)
        {

            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                SetTypeface(Paint, Typeface, FontSize, Color);
                // Canvas.DrawText treats X and Y as the start of the text baseline, not as the
                // top-left corner.
                Canvas.DrawText(String, X, Y, Paint);
            }

        }

        public static void DrawString(Android.Graphics.Canvas Canvas, string String, Android.Graphics.Typeface Typeface, float FontSize, Android.Graphics.Color Color, Android.Graphics.RectF Rect)
        {

            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                SetTypeface(Paint, Typeface, FontSize, Color);

                Android.Graphics.Rect Bounds = new Android.Graphics.Rect();
                Paint.GetTextBounds(String, 0, String.Length, Bounds);
                // Because DrawText takes a baseline, the baseline is set one measured text height
                // below Rect.Top to bring the glyphs down into the rect. The string starts at
                // Rect.Left and is not clipped to the rect.
                Canvas.DrawText(String, Rect.Left, Rect.Top + Bounds.Height(), Paint);
            }

        }

        public static void DrawStringRight(Android.Graphics.Canvas Canvas, string String, Android.Graphics.Typeface Typeface, float FontSize, Android.Graphics.Color Color, Android.Graphics.RectF Rect)
        {

            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                SetTypeface(Paint, Typeface, FontSize, Color);

                Android.Graphics.Rect Bounds = new Android.Graphics.Rect();
                Paint.GetTextBounds(String, 0, String.Length, Bounds);

                // Right-aligns the text so that its measured width ends 2 pixels short of
                // Rect.Right. With Left 10, width 100 and text width 30, X = 10 - 2 + 70 = 78, so
                // the text ends at 108 against a right edge of 110.
                float X = Rect.Left - 2 + (Rect.Width() - Bounds.Width());
                Canvas.DrawText(String, X, Rect.Top + Bounds.Height(), Paint);
            }

        }

        public static void DrawStringCenter(Android.Graphics.Canvas Canvas, string String, Android.Graphics.Typeface Typeface, float FontSize, Android.Graphics.Color Color, Android.Graphics.RectF Rect)
        {

            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                SetTypeface(Paint, Typeface, FontSize, Color);

                Android.Graphics.Rect Bounds = new Android.Graphics.Rect();
                Paint.GetTextBounds(String, 0, String.Length, Bounds);

                // Centres the text horizontally from its measured width. With Left 10, width 100
                // and text width 30, X = 10 + 70 / 2 = 45; vertical placement is the same as in
                // DrawString.
                float X = Rect.Left + (Rect.Width() - Bounds.Width()) / 2;
                Canvas.DrawText(String, X, Rect.Top + Bounds.Height(), Paint);
            }

        }

        /// <summary>
        /// Draws a string vertically (top down)
        /// </summary>
        /// <returns>Returns the maximum character width</returns>
        public static int DrawStringVertical(Android.Graphics.Canvas Canvas, string String, Android.Graphics.Typeface Typeface, float FontSize, Android.Graphics.Color Color, Android.Graphics.RectF Rect, bool LeftAlign)
        {

            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                SetTypeface(Paint, Typeface, FontSize, Color);

                char[] Chars = String.ToCharArray();

                Android.Graphics.Rect Bounds = new Android.Graphics.Rect();

                int MaxHeight = 0;
                int MaxWidth = 0;

                string s;
                // The first pass measures each character on its own to find the tallest and the
                // widest glyph. Every character then gets a slot of that common size, so the
                // column is evenly spaced.
                for (int i = 0; i < String.Length; i++)
                {
                    s = Chars[i].ToString();
                    Paint.GetTextBounds(s, 0, s.Length, Bounds);
                    MaxHeight = Math.Max(MaxHeight, Bounds.Height());
                    MaxWidth = Math.Max(MaxWidth, Bounds.Width());
                }

                // Add two pixels for rounding
                MaxHeight += 2;

                // Y is the offset from Rect.Top that centres the whole column vertically. For two
                // characters whose tallest glyph is 10 pixels, MaxHeight becomes 12, and in a 100
                // pixel high rect Y = (100 - 24) / 2 = 38. A column taller than the rect gives a
                // negative Y and spills out equally above and below.
                float Y = (Rect.Height() - MaxHeight * String.Length) / 2;
                float X;

                // LeftAlign chooses which side of Rect the character slot touches; when it is
                // false, the slot ends at Rect.Right.
                if (LeftAlign)
                {
                    X = Rect.Left;
                }
                else
                {
                    X = Rect.Right - (float)(1.5 * MaxWidth);
                }

                // The character slot is 1.5 times the widest glyph, so right-aligned text starts
                // one and a half widths left of Rect.Right.
                Android.Graphics.RectF CharRect = new Android.Graphics.RectF(X, Rect.Top + Y, X + (float)(1.5 * MaxWidth), Rect.Top + Y + MaxHeight);

                float CharX;
                float AvailableWidth = CharRect.Width();
                for (int i = 0; i < String.Length; i++)
                {
                    s = Chars[i].ToString();
                    Paint.GetTextBounds(s, 0, s.Length, Bounds);
                    // Each character is centred in the slot by its own measured width, and its
                    // baseline sits at the slot's bottom. The slot then moves down by one
                    // MaxHeight for the next character.
                    CharX = CharRect.Left + (AvailableWidth - Bounds.Width()) / 2;
                    Canvas.DrawText(s, CharX, CharRect.Top + MaxHeight, Paint);
                    CharRect.Offset(0, MaxHeight);

                }

                // Returns the widest glyph's width, not the 1.5-times slot width that the column
                // takes up. An empty string draws nothing and returns 0.
                return MaxWidth;
            }

        }

        /// <summary>
        /// Draws an antialiased stroke whose LineWidth is centred on the line between the two
        /// points.
        /// </summary>
        public static void DrawLine(Android.Graphics.Canvas Canvas, float X1, float Y1, float X2, float Y2, Android.Graphics.Color Color, float LineWidth)
        {
            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                Paint.AntiAlias = true;
                Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                Paint.StrokeWidth = LineWidth;
                Paint.Color = Color;

                Canvas.DrawLine(X1, Y1, X2, Y2, Paint);
            }
        }

        public static void FillRectangle(Android.Graphics.Canvas Canvas, Android.Graphics.RectF Rect, Android.Graphics.Color Color)
        {
            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                Paint.SetStyle(Android.Graphics.Paint.Style.Fill);
                Paint.Color = Color;
                Canvas.DrawRect(Rect, Paint);
            }
        }

        /// <summary>
        /// Turns X, Y, Width and Height into the left, top, right and bottom edges that
        /// Canvas.DrawRect expects; it draws the same result as the RectF overload for the matching
        /// rect.
        /// </summary>
        public static void FillRectangle(Android.Graphics.Canvas Canvas, float X, float Y, float Width, float Height, Android.Graphics.Color Color)
        {
            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                Paint.SetStyle(Android.Graphics.Paint.Style.Fill);
                Paint.Color = Color;
                Canvas.DrawRect(X, Y, X + Width, Y + Height, Paint);
            }
        }

        public static void GradientFillRectangle(Android.Graphics.Canvas Canvas, Android.Graphics.RectF Rect, Android.Graphics.Color Color, Android.Graphics.Color GradientColor, Gradient Gradient)
        {
            // Gradient.None skips the shader and fills with Color alone, and GradientColor is then
            // not used.
            if (Gradient == Dratalin.Trend.Gradient.None)
            {
                FillRectangle(Canvas, Rect, Color);
                return;
            }

            // The gradient runs from the rect's left or top edge to its right or bottom edge, so the
            // whole colour ramp shows wherever the rect sits.
            float X0= Rect.Left, Y0 = Rect.Top, X1, Y1;

            // Horizontal ramps from left to right along the top edge. Any other value, which after
            // the None check is Vertical, ramps from top to bottom along the left edge.
            if (Gradient == Dratalin.Trend.Gradient.Horizontal)
            {
                X1 = Rect.Right;
                Y1 = Rect.Top;
            }
            else
            {
                X1 = Rect.Left;
                Y1 = Rect.Bottom;
            }

            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                // Color sits at the start edge and GradientColor at the far edge. Clamp would hold
                // the end colours past the ramp, but the drawn rect spans the ramp exactly.
                Shader Shader = new LinearGradient(X0, Y0, X1, Y1, Color, GradientColor, Shader.TileMode.Clamp);
                Paint.SetShader(Shader);
                Canvas.DrawRect(Rect, Paint);
            }
        }

        public static void GradientFillRectangle(Android.Graphics.Canvas Canvas, float X, float Y, float Width, float Height, Android.Graphics.Color Color, Android.Graphics.Color GradientColor, Gradient Gradient)
        {
            if (Gradient == Dratalin.Trend.Gradient.None)
            {
                FillRectangle(Canvas, X, Y, Width, Height, Color);
                return;
            }

            // As in the RectF overload, the gradient runs from the near edge to the far edge; X1 or
            // Y1 is the far edge in canvas coordinates.
            float X0= X, Y0 = Y, X1, Y1;

            if (Gradient == Dratalin.Trend.Gradient.Horizontal)
            {
                X1 = X + Width;
                Y1 = Y;
            }
            else
            {
                X1 = X;
                Y1 = Y + Height;
            }

            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                Shader Shader = new LinearGradient(X0, Y0, X1, Y1, Color, GradientColor, Shader.TileMode.Clamp);
                Paint.SetShader(Shader);
                Canvas.DrawRect(X, Y, X + Width, Y + Height, Paint);
            }
        }

        /// <summary>
        /// Outlines the rect without antialiasing. The stroke is centred on the edges, so half of
        /// LineWidth lies outside Rect.
        /// </summary>
        public static void DrawRectangle(Android.Graphics.Canvas Canvas, Android.Graphics.RectF Rect, Android.Graphics.Color Color, float LineWidth)
        {
            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                Paint.StrokeWidth = LineWidth;
                Paint.Color = Color;
                Canvas.DrawRect(Rect, Paint);
            }
        }

        public static void DrawRectangle(Android.Graphics.Canvas Canvas, float X, float Y, float Width, float Height, Android.Graphics.Color Color, float LineWidth)
        {
            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                Paint.StrokeWidth = LineWidth;
                Paint.Color = Color;
                Canvas.DrawRect(X, Y, X + Width, Y + Height, Paint);
            }
        }

        /// <summary>
        /// Grows the rect by DX and DY in total, split evenly between opposite sides, and returns a
        /// new RectF without changing the input. For example, Rect(10, 10, 50, 30) with DX 4 and DY
        /// 2 gives (8, 9, 52, 31); negative values shrink the rect.
        /// </summary>
        public static Android.Graphics.RectF InflateRect(Android.Graphics.RectF Rect, float DX, float DY)
        {
            float HalfDX = DX / 2;
            float HalfDY = DY / 2;
            return new Android.Graphics.RectF(Rect.Left - HalfDX, Rect.Top - HalfDY, Rect.Right + HalfDX, Rect.Bottom + HalfDY);
        }

        /// <summary>
        /// Fills the oval inscribed in Rect; equal width and height give a circle.
        /// </summary>
        public static void FillEllipse(Android.Graphics.Canvas Canvas, Android.Graphics.RectF Rect, Android.Graphics.Color Color)
        {
            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                Paint.AntiAlias = true;
                Paint.SetStyle(Android.Graphics.Paint.Style.Fill);
                Paint.Color = Color;
                Canvas.DrawOval(Rect, Paint);
            }
        }

        public static void FillEllipse(Android.Graphics.Canvas Canvas, float X, float Y, float Width, float Height, Android.Graphics.Color Color)
        {
            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                Paint.AntiAlias = true;
                Paint.SetStyle(Android.Graphics.Paint.Style.Fill);
                Paint.Color = Color;
                Canvas.DrawOval(new Android.Graphics.RectF(X, Y, X + Width, Y + Height), Paint);
            }
        }

        public static void DrawEllipse(Android.Graphics.Canvas Canvas, Android.Graphics.RectF Rect, Android.Graphics.Color Color, float LineWidth)
        {
            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                Paint.AntiAlias = true;
                Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                Paint.StrokeWidth = LineWidth;
                Paint.Color = Color;
                Canvas.DrawOval(Rect, Paint);
            }
        }

        public static void DrawEllipse(Android.Graphics.Canvas Canvas, float X, float Y, float Width, float Height, Android.Graphics.Color Color, float LineWidth)
        {
            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                Paint.AntiAlias = true;
                Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                Paint.StrokeWidth = LineWidth;
                Paint.Color = Color;
                Canvas.DrawOval(new Android.Graphics.RectF(X, Y, X + Width, Y + Height), Paint);
            }
        }

        public static void DrawArc(Android.Graphics.Canvas Canvas, Android.Graphics.RectF Rect, float StartAngle, float SweepAngle, bool UseCenter, Android.Graphics.Color Color, float LineWidth)
        {
            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                Paint.AntiAlias = true;
                Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                Paint.StrokeWidth = LineWidth;
                Paint.Color = Color;
                Canvas.DrawArc(Rect, StartAngle, SweepAngle, UseCenter, Paint);
            }
        }

        /// <summary>
        /// Builds the bounding square of a circle of Radius around Center, for Canvas.DrawArc to
        /// sweep. Angles are in degrees, with 0 at the three o'clock position and positive angles
        /// running clockwise. With UseCenter true the stroke also runs to the centre, outlining a
        /// wedge.
        /// </summary>
        public static void DrawArc(Android.Graphics.Canvas Canvas, Android.Graphics.PointF Center, float StartAngle, float SweepAngle, float Radius, bool UseCenter, Android.Graphics.Color Color, float LineWidth)
        {
            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                Paint.AntiAlias = true;
                Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                Paint.StrokeWidth = LineWidth;
                Paint.Color = Color;

                Android.Graphics.RectF Rect = new Android.Graphics.RectF(Center.X - Radius, Center.Y - Radius, Center.X + Radius, Center.Y + Radius);

                Canvas.DrawArc(Rect, StartAngle, SweepAngle, UseCenter, Paint);
            }
        }

        /// <summary>
        /// Aliased defaults to true, which turns antialiasing off; pass false for smooth edges.
        /// points must hold at least one point, because points[0] is always read.
        /// </summary>
        public static void FillPolygon(Android.Graphics.Canvas Canvas, Android.Graphics.Point[] points, Android.Graphics.Color Color, bool Aliased = true)
        {

            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                Paint.AntiAlias = !Aliased;

                using (Android.Graphics.Path Path = new Android.Graphics.Path()) 
                {
                    Path.MoveTo(points[0].X, points[0].Y);
                    // Letting i run up to points.Length and wrapping it with the modulo adds a
                    // last segment back to points[0], which closes the outline. For three points
                    // the path visits 0, 1, 2 and then 0 again.
                    for (int i = 1; i <= points.Length; i++)
                    {
                        Path.LineTo(points[i % points.Length].X, points[i % points.Length].Y);
                    }

                    Paint.SetStyle(Android.Graphics.Paint.Style.Fill);
                    Paint.Color = Color;
                    Canvas.DrawPath(Path, Paint);
                }
            }
        }


        /// <summary>
        /// Draws the bitmap unscaled, with its top-left corner at X, Y.
        /// </summary>
        public static void DrawBitmap(Android.Graphics.Canvas Canvas, Android.Graphics.Bitmap Bitmap, float X, float Y)
        {
            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                Canvas.DrawBitmap(Bitmap, X, Y, Paint);
            }
        }

        /// <summary>
        /// Draws the SourceRect region of the bitmap, scaled to fill DestRect.
        /// </summary>
        public static void DrawBitmap(Android.Graphics.Canvas Canvas, Android.Graphics.Bitmap Bitmap, Android.Graphics.Rect SourceRect, Android.Graphics.RectF DestRect)
        {
            using (Android.Graphics.Paint Paint = new Android.Graphics.Paint())
            {
                Canvas.DrawBitmap(Bitmap, SourceRect, DestRect, Paint);
            }
        }
    }
}
