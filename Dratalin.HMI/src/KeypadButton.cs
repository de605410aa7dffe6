/*
* File: KeypadButton.cs
 * 
 * Contains all the properties and functions for the Keypad
*/
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Graphics = Android.Graphics;

namespace Dratalin.HMI
{
    /// <summary>
    /// The KeypadButton class is a container for all the button properties and behaviours
    /// </summary>
    public class KeypadButton
    {
        protected bool m_Value = false;
        protected Graphics.Color m_SwitchOffColor = Graphics.Color.LightGray;
        protected Graphics.Color m_SwitchOnColor = Graphics.Color.WhiteSmoke;
        protected Alignment m_ImageAlignment = Alignment.Left;
        protected Bitmap m_ImageButtonUp = null;
        protected Bitmap m_ImageButtonDown = null;
        protected Bitmap m_ImageButtonDisabled = null;
        protected bool m_Transparent = true;
        protected Graphics.Color m_TransparentColor = Graphics.Color.White;
        private Border m_Border = new Border();
        protected Graphics.Rect m_Rectangle = new Graphics.Rect();

        protected bool m_inClick = false;

        //Text properties
        protected string m_text = "";
        protected bool m_enabled = true;
        private Typeface m_Typeface;
        private float m_FontSize = 16.0f;
        protected Graphics.Color m_ForeColor = Graphics.Color.Black;
        
        /// <summary>
        /// Constructor for the KeypadButton class
        /// </summary>
        public KeypadButton()
        {

        }

        /// <summary>
        /// Constructor for the KeypadButton class
        /// </summary>
        public KeypadButton(string text, Graphics.Color borderColor, Graphics.Color borderShadowColor, short borderSize)
        {
            m_Border.Color = borderColor;
            m_Border.ShadowColor = borderShadowColor;
            m_Border.Size = borderSize;
            m_text = text;
        }

        /// <summary>
        /// Constructor for the KeypadButton class
        /// </summary>
        public KeypadButton(bool value, Graphics.Color switchOffColor, Graphics.Color switchOnColor, Alignment imageAlignment, Bitmap imageButtonUp, Bitmap imageButtonDown, Bitmap imageButtonDisabled, bool transparent, Graphics.Color transparentColor, string text, Graphics.Color borderColor, Graphics.Color borderShadowColor, short borderSize, bool enabled, Typeface Typeface, float FontSize, Graphics.Color foreColor)
        {
            m_Value = value;
            m_SwitchOffColor = switchOffColor;
            m_SwitchOnColor = switchOnColor;
            m_ImageAlignment = imageAlignment;
            m_ImageButtonUp = imageButtonUp;
            m_ImageButtonDown = imageButtonDown;
            m_ImageButtonDisabled = imageButtonDisabled;
            m_Transparent = transparent;
            m_TransparentColor = transparentColor;

            m_Border.Color = borderColor;
            m_Border.ShadowColor = borderShadowColor;
            m_Border.Size = borderSize;

            m_text = text;
            m_enabled = enabled;
            m_Typeface = Typeface;
            m_FontSize = FontSize;
            m_ForeColor = foreColor;
        }

        /// <summary>
        /// Returns the text of the keypad button
        /// </summary>
        public string Text
        {
            get { return (m_text); }
            set { m_text = value; }
        }

        /// <summary>
        /// Determines the switch "on" color
        /// </summary>
        public Graphics.Color SwitchOnColor
        {
            get { return (m_SwitchOnColor); }
            set { m_SwitchOnColor = value; }
        }

        /// <summary>
        /// Determines the switch "off" color
        /// </summary>
        public Graphics.Color SwitchOffColor
        {
            get { return (m_SwitchOffColor); }
            set { m_SwitchOffColor = value; }
        }

        /// <summary>
        /// Determines the switches value
        /// </summary>
        public bool Value
        {
            get { return (m_Value); }
            set
            {
                // Only the stored flag changes here; nothing is redrawn until the owner calls Draw
                // again.
                if (value != m_Value)
                {
                    m_Value = value;
                }
            }
        }

        /// <summary>
        /// Makes the image buttons location on the button
        /// </summary>
        public Alignment ImageAlignment
        {
            get { return (m_ImageAlignment); }
            set { m_ImageAlignment = value; }
        }

        /// <summary>
        /// The image for the up state of the button
        /// </summary> 
        public Bitmap ImageButtonUp
        {
            get { return (m_ImageButtonUp); }
            set { m_ImageButtonUp = value; }
        }

        /// <summary>
        /// The image for the down state of the button
        /// </summary> 
        public Bitmap ImageButtonDown
        {
            get { return (m_ImageButtonDown); }
            set { m_ImageButtonDown = value; }
        }

        /// <summary>
        /// The image for the Disabled state of the button
        /// </summary> 
        public Bitmap ImageButtonDisabled
        {
            get { return (m_ImageButtonDisabled); }
            set { m_ImageButtonDisabled = value; }
        }

        /// <summary>
        /// Determines whether the KeypadButton object is transparent or not
        /// Default is transparent
        /// </summary>
        public bool Transparent
        {
            get { return (m_Transparent); }
            set { m_Transparent = value; }
        }

        /// <summary>
        /// Determines what background color is transparent, if any.
        /// </summary>
        public Graphics.Color TransparentColor
        {
            get { return (m_TransparentColor); }
            set { m_TransparentColor = value; }
        }

        /// <summary>
        /// Returns the border color of the KeypadButton object
        /// </summary>
        public Graphics.Color BorderColor
        {
            get { return (m_Border.Color); }
            set { m_Border.Color = value; }
        }

        /// <summary>
        /// Returns the border shadow color of the KeypadButton object
        /// </summary>
        public Graphics.Color BorderShadowColor
        {
            get { return (m_Border.ShadowColor); }
            set { m_Border.ShadowColor = value; }
        }
        /// <summary>
        /// Returns the border size in pixels of the KeypadButton object
        /// </summary>
        public short BorderSize
        {
            get { return (m_Border.Size); }
            set { m_Border.Size = value; }
        }

        /// <summary>
        /// Determines whether KeypadButton is enabled or not
        /// </summary>
        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        /// <summary>
        /// Returns the font object of the KeypadButton
        /// </summary>
        public Typeface Typeface
        {
            get { return m_Typeface; }
            set { m_Typeface = value; }
        }

        /// <summary>
        /// Returns the font size of the KeypadButton
        /// </summary>
        public float FontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        /// <summary>
        /// Returns the foreground color of the KeypadButton
        /// </summary>
        public Graphics.Color ForeColor
        {
            get { return m_ForeColor; }
            set { m_ForeColor = value; }
        }

        /// <summary>
        /// REturns the rectangle the control is in
        /// </summary>
        public Graphics.Rect Rectangle
        { get { return m_Rectangle; } }
        
        /// <summary>
        /// Resizes the button
        /// </summary>
        public void Resize(Graphics.RectF rc)
        {
            // Each edge is truncated toward zero, so a fractional rectangle such as 10.7 to 50.9
            // becomes 10 to 50 and can lose up to one pixel on every side.
            m_Rectangle = new Graphics.Rect((int)rc.Left, (int)rc.Top, (int)rc.Right, (int)rc.Bottom);
        }

        /// <summary>
        /// Draws the button
        /// </summary>
        public void Draw(Graphics.Canvas Canvas)
        {
            // An empty rectangle means Resize has not run yet or gave no area, and in that case
            // nothing is drawn at all.
            if (!m_Rectangle.IsEmpty)
            {
                // The current value picks which bevel colors and which image are used, so setting
                // Value alone changes the look on the next Draw.
                DrawSwitch(Canvas, m_Rectangle, m_Value);
            }
        }

        #region Draw Switch routines

        /// <summary>
        /// Draws every part of the button which includes the image and text of the KeypadButton
        /// </summary>
        protected void DrawSwitch(Graphics.Canvas Canvas, Graphics.Rect rc, bool val)
        {
            // Working in float lets the inner rectangle shrink by the border size without changing
            // the stored integer rectangle.
            Graphics.RectF rect = new Graphics.RectF(rc);
            Bitmap image = null;
            string UiText = Text;

            try
            {
                Graphics.Color color;
                // The same four points are reused for all four bevel polygons, so only the
                // coordinates that differ are reassigned between fills.
                Graphics.Point[] points = new Graphics.Point[4];

                //Draw horizontal border
                if (val == false)
                    color = m_Border.Color;
                else
                    color = m_Border.ShadowColor;

                // The top band is a trapezoid whose inner edge is pulled in by the border size;
                // with a border of 3 on a rectangle 0..100, it runs from (0,0) to (100,0) to
                // (97,3) to (0,3).
                points[0] = new Graphics.Point((int)rect.Left, (int)rect.Top);
                points[1] = new Graphics.Point((int)rect.Right, (int)rect.Top);
                points[2] = new Graphics.Point((int)rect.Right - m_Border.Size, (int)rect.Top + m_Border.Size);
                points[3] = new Graphics.Point((int)rect.Left, (int)rect.Top + m_Border.Size);

                GraphicsHelper.FillPolygon(Canvas, points, color, true);

                //Draw vertical border
                points[1].X = (int)rect.Left + m_Border.Size;
                // Points 0 and 3 carry over from the top band, so the left band shares its
                // top-left corner with it.
                points[2].X = (int)rect.Left + m_Border.Size;
                points[2].Y = (int)rect.Bottom - m_Border.Size;
                points[3].Y = (int)rect.Bottom;

                GraphicsHelper.FillPolygon(Canvas, points, color, true);

                // Light and shadow colors swap when the value is on, so the bevel looks pressed in
                // instead of raised.
                if (val == false)
                    color = m_Border.ShadowColor;
                else
                    color = m_Border.Color;

                //Draw bottom shadow
                points[0].X = (int)rect.Left + m_Border.Size;
                points[0].Y = (int)rect.Bottom - m_Border.Size;
                points[1].X = (int)rect.Right;
                points[1].Y = (int)rect.Bottom - m_Border.Size;
                points[2].X = (int)rect.Right;
                points[2].Y = (int)rect.Bottom;
                points[3].X = (int)rect.Left;
                points[3].Y = (int)rect.Bottom;

                GraphicsHelper.FillPolygon(Canvas, points, color, true);

                //Draw right shadow
                points[0].X = (int)rect.Right - m_Border.Size;
                // Point 2 keeps its value from the bottom shadow, which is the bottom-right
                // corner, so the right band closes onto the bottom band.
                points[0].Y = (int)rect.Top + m_Border.Size;
                points[1].Y = (int)rect.Top;
                points[3].X = (int)rect.Right - m_Border.Size;

                GraphicsHelper.FillPolygon(Canvas, points, color, true);

                //Offset the main button rectange
                rect.Offset(m_Border.Size, m_Border.Size);
                // Shrinking by twice the border after the offset keeps a band of the border size
                // on every side; for example, 0..100 with a border of 3 becomes 3..97.
                rect.Bottom -= 2 * m_Border.Size;
                rect.Right -= 2 * m_Border.Size;

                //If the switch has the value on=true, then draw the image, then the button
                if (val)
                {
                    color = m_SwitchOnColor;
                    image = m_ImageButtonDown;
                }
                else
                {
                    color = m_SwitchOffColor;
                    image = m_ImageButtonUp;
                }
                // A disabled button always shows the disabled image, even when that image is null,
                // so nothing is drawn in that case.
                if (!Enabled)
                    image = m_ImageButtonDisabled;

                GraphicsHelper.FillRectangle(Canvas, rect, color);

                float titleRectangleLeft = rect.Left;
                float titleRectangleWidth = rect.Width();
                if (image != null)
                {
                    float _ImageLeft = 0;
                    float _ImageTop = 0;
                    // Measured with the full Text, even when a trimmed copy is drawn later.
                    Graphics.Rect textRectangle = GraphicsHelper.GetStringRect(Canvas, Text, m_Typeface, m_FontSize, m_ForeColor);
                    //Check for text. If present, then we have to keep some space for the rest of the text too
                    if (UiText != "")
                    {
                        // The gaps share the space left after the text and two image widths or
                        // heights, split into four parts. They go negative when the content does
                        // not fit, and the clamp below then catches them.
                        float mgap_horz = (rect.Width() - textRectangle.Width() - (2 * image.Width)) / 4;
                        float mgap_vert = (rect.Height() - textRectangle.Height() - (2 * image.Height)) / 4;

                        //W: Left or right, V: Center
                        _ImageLeft = mgap_horz;
                        // Left alignment keeps this default position, which is why the Left case
                        // only breaks.
                        _ImageTop = (rect.Height() - image.Height) / 2;

                        //Detecting which way the image should be aligned
                        switch (m_ImageAlignment)
                        {
                            //W: Left, V: Center
                            case Alignment.Left:
                                break;

                            //W: Center, V: Bottom
                            case Alignment.Bottom:
                                _ImageLeft = (rect.Width() - image.Width) / 2;
                                _ImageTop = (rect.Height() - image.Height - mgap_vert);
                                break;

                            //W: Right, V: Center
                            case Alignment.Right:
                                _ImageLeft = (rect.Width() - image.Width - mgap_horz);
                                _ImageTop = (rect.Height() - image.Height) / 2;
                                break;

                            //W: Center, V: Top
                            case Alignment.Top:
                                _ImageLeft = (rect.Width() - image.Width) / 2;
                                _ImageTop = mgap_vert;
                                break;
                        }
                    }
                    else
                    {
                        // With no text, the image is centred on both axes.
                        _ImageLeft = (rect.Width() - image.Width) / 2;
                        _ImageTop = (rect.Height() - image.Height) / 2;
                    }


                    // Clamping to zero keeps the image from starting before the inner rectangle
                    // when the gaps are negative.
                    _ImageLeft = Math.Max(_ImageLeft, 0);
                    _ImageLeft += rect.Left;
                    _ImageTop = Math.Max(_ImageTop, 0);
                    _ImageTop += rect.Top;
                    
                    //If the text is on the right, and it overlaps with the image, then cut the text and move the image a bit to the left
                    if (_ImageLeft == rect.Left && m_ImageAlignment == Alignment.Left && (rect.Width() - textRectangle.Width()) / 2 <= image.Width)
                    {
                        titleRectangleLeft = _ImageLeft + image.Width;
                        titleRectangleWidth = rect.Right - titleRectangleLeft;
                    }

                    //If the image is on the right, and it overlaps with the text, then cut the text and move the image a bit to the left
                    if (m_ImageAlignment == Alignment.Right && (rect.Right - _ImageLeft) <= image.Width)
                    {
                        _ImageLeft = rect.Right - image.Width;
                        // The text keeps the space from the inner rectangle's left edge to the image.
                        titleRectangleWidth = _ImageLeft - rect.Left;
                    }

                    GraphicsHelper.DrawBitmap(Canvas, image, _ImageLeft, _ImageTop);
                }

                //Determine the font color
                if (Enabled == true)
                    color = m_ForeColor;
                else
                    color = Graphics.Color.DarkGray;

                // Changing the left edge also shrinks the text area when an image takes room on
                // the left.
                rect.Left = titleRectangleLeft;
                rect.Right = titleRectangleLeft + titleRectangleWidth;

                Graphics.Rect strRect = GraphicsHelper.GetStringRect(Canvas, UiText, m_Typeface, m_FontSize, m_ForeColor);
                int strRectWidth = strRect.Width();
                int strRectHeight = strRect.Height();
                //Draw the two-lined text, if necessary
                if (strRectWidth >= titleRectangleWidth)
                {
                    // The search starts at the middle, so the break goes at the first space after
                    // the middle, and if there is none, at the last space before it.
                    int Position = UiText.IndexOf(" ", UiText.Length / 2);        //Position for the new line character
                    if (Position == -1) //No space found
                        //Search for the other way
                        Position = UiText.LastIndexOf(" ", UiText.Length / 2);

                    if (Position == -1) //No space found
                    {
                        //So don't draw the bottom line, print only the top one
                        int PointsLost = (int)((strRectWidth - titleRectangleWidth) / (strRectWidth / UiText.Length) + 1);
                        UiText = UiText.Remove(UiText.Length - PointsLost, PointsLost);        //Remove the points
                        GraphicsHelper.DrawStringCenter(Canvas, UiText, m_Typeface, m_FontSize, color, rect);
                    }
                    else    //Okay draw the two different lines
                    {
                        // The break space stays at the start of the bottom part.
                        String StringTop = UiText.Remove(Position, UiText.Length - Position);                 //Get the first part
                        String StringBottom = UiText.Remove(0, Position);                                     //Get the second part

                        int topWidth = GraphicsHelper.GetStringRect(Canvas, StringTop, m_Typeface, m_FontSize, m_ForeColor).Width();
                        int bottomWidth = GraphicsHelper.GetStringRect(Canvas, StringBottom, m_Typeface, m_FontSize, m_ForeColor).Width();

                        if (topWidth > titleRectangleWidth || bottomWidth > titleRectangleWidth)     //Check again
                        {
                            //So don't draw the bottom line, print only the top one
                            int PointsLost = (int)((strRectWidth - titleRectangleWidth) / (strRectWidth / UiText.Length) + 1);
                            UiText = UiText.Remove(UiText.Length - PointsLost, PointsLost);        //Remove the points
                            GraphicsHelper.DrawStringCenter(Canvas, UiText, m_Typeface, m_FontSize, color, rect);
                        }
                        else
                        {
                            // Both halves cover the full text area, one ending a line-height above
                            // the bottom and one starting a line-height below the top, so the two
                            // centred lines sit one line-height apart.
                            Graphics.RectF rcTop = new Graphics.RectF(rect.Left, rect.Top, rect.Left + rect.Width(), rect.Top + rect.Height() - strRectHeight);
                            GraphicsHelper.DrawStringCenter(Canvas, StringTop, m_Typeface, m_FontSize, color, rcTop);

                            Graphics.RectF rcBottom = new Graphics.RectF(rect.Left, rect.Top + strRectHeight, rect.Left + rect.Width(), rect.Top + rect.Height());
                            GraphicsHelper.DrawStringCenter(Canvas, StringBottom, m_Typeface, m_FontSize, color, rcBottom);
                        }
                    }
                }
                else
                {
                    //Draw simple text
                    GraphicsHelper.DrawStringVerticalCenter(Canvas, UiText, m_Typeface, m_FontSize, color, rect);
                }

            }
            //Unable to draw the button
            catch (Exception ex)
            {
                // Any failure while drawing is swallowed, so the button may stay partly drawn and
                // no error reaches the caller.
                string errorMessage = ex.Message;
            }
        }
        #endregion
    }
}
