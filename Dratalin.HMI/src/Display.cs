using System;
using Android.Graphics;

namespace Dratalin.HMI
{
    public class ReadOnlyDisplay
    {
        /// <summary>
        /// The Draw methods return without drawing when this is false.
        /// </summary>
        protected bool			m_bVisible;					// True if we should draw
        /// <summary>
        /// The base Precision setter keeps this in range, and the TextDisplay setter goes through
        /// it; code writing the field directly bypasses that clamp.
        /// </summary>
        protected int			m_precision;				// Decimal place precision, always from 0 to 5
        protected RectF			m_rectangle;				// Whole display rectangle including any caption
        internal RectF			Rectangle = new RectF();	// Rectangle as set in control

        protected Color			m_color = Color.Black;
        protected Typeface		m_Typeface = Typeface.SansSerif;
        protected float			m_FontSize = (float)14.0;

        public ReadOnlyDisplay() {}

        public ReadOnlyDisplay 
			( bool visible
			, Typeface Typeface
			, float FontSize
			, Color color
			, int precision	
			)
        {
            m_bVisible = visible;
            m_Typeface = Typeface;
            m_FontSize = FontSize;
            m_color = color;
            m_precision = precision;
        }

        public bool Visible
        {
            get { return m_bVisible; }
            set { m_bVisible = value; }
        }

        public Color Color
        {
            set { m_color = value; }
            get { return m_color; }
        }

        public Typeface Typeface
        {
            set { m_Typeface = value; }
            get { return m_Typeface; }
        }

        public float FontSize
        {
            set { m_FontSize = value; }
            get { return m_FontSize; }
        }

        public virtual int Precision
        {
            set 
            { 
                m_precision = value;
                
                if ( m_precision < 0 )     m_precision = 0;
                // Values outside 0..5 are clamped rather than rejected, so a setter of 7 reads
                // back as 5 and -1 reads back as 0.
                if ( m_precision > 5 )     m_precision = 5;
            }
            get { return m_precision; }
        }

        // Draw - overriden in all subclasses
        internal virtual void		Draw(Canvas Canvas, RectF textRectangle, string text)
        {
            // Nothing is drawn when hidden or when the text is null or empty, so callers need not
            // check either case first.
            if ( m_bVisible && !String.IsNullOrEmpty( text ))
            {
				GraphicsHelper.DrawStringCenter(Canvas, text, m_Typeface, m_FontSize, m_color, textRectangle);
            }
        }
	}

	public class TextDisplay:ReadOnlyDisplay // All Displays, including captions
	{
		protected string	m_text;		// Used only for static text such as captions

		public TextDisplay()
		{
			// Starts empty rather than null so the Text getter never returns null unless a caller
			// sets it so.
			m_text = String.Empty; 
		}

		public TextDisplay 
			( bool visible
			, string text
			, Typeface Typeface
			, float FontSize	
			, Color color
			) : base (visible, Typeface, FontSize, color, 0)
		{
			m_text = text;
		}

		// I have to write some really ugly code for this.  When subclassing a class that
		// has properties, everything works fine.  I try to do the same with a property that
		// has both a Get/Set and still can access the base class one, and I get compilation
		// errors, telling me this is not allowed in C#.  The compiler claims the subclass
		// method has a different signature.
		//
		// Originally I had the same properties for all classes with no overridden properties.
		// Then I decided that I needed different values in some classes for the Precision,
		// but you can't simply set the base class value and not define it in the derived
		// class. But I can't set the derived class value and check once set to the limits
		// as defined in the base class.
		//
		// So now I have to define the base member as a member variable and not a property.
		//
		// I have really tried a lot but what can you do?


		public string Text
		{
			set { m_text = value; }
			get { return m_text; }
		}

		// Covered by the simple scaled integer class on TextDisplays

		public override int Precision
		{
			// Both go through the base property, so values set here are clamped to 0..5 as well.
			set    { base.Precision = value; }
			get { return base.Precision; }
		}


		// Draw - overriden in all subclasses
		internal virtual void		Draw(Canvas Canvas, RectF textRectangle)
		{
			// Draws the stored caption text rather than a passed value; an empty m_text, the
			// default from the parameterless constructor, draws nothing.
			if ( m_bVisible && !String.IsNullOrEmpty( m_text ))
			{
				GraphicsHelper.DrawStringCenter(Canvas, m_text, m_Typeface, m_FontSize, m_color, textRectangle);
			}
		}
	}

	// -----------------------------------------------------------------
	//  CAPTIONS (static text)
	// -----------------------------------------------------------------
	public class Caption:TextDisplay
	{
		private CaptionPlacement	m_placement;	// above, below, left and right

		public Caption()
		{
			// Captions default to the top when no placement is given.
			m_placement = CaptionPlacement.Top; 
		}

		public Caption
			( bool visible
			, CaptionPlacement placement
			, string text
			, Typeface Typeface
			, float		FontSize
			, Color		color
			) : base (visible, text, Typeface, FontSize, color)
		{
			m_placement = placement;
		}
		
		public CaptionPlacement Placement
		{
			set { m_placement = value; }
			get { return m_placement; }
		}
	}
}
