namespace Dratalin.Trend
{
    using System;
    using Android.Graphics;

    /// <summary>
    /// Class to handle the marker on a graph
    /// </summary>
    public class Marker
    {
        #region Protected fields

        /// <summary>
        /// Protected field for Color
        /// </summary>
        protected Color m_Color = Color.Black;

        /// <summary>
        /// Protected field for Visible
        /// </summary>
        protected bool m_Visible = false;

        /// <summary>
        /// Protected field for DispayRect
        /// </summary>
        protected RectF m_Rect = new RectF();
        #endregion

        #region Internal fields

        /// <summary>
        /// This starts at -1. A value of -1 is never assigned anywhere else in these files.
        /// </summary>
        internal float XPosition = -1f;

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public Marker()
        {
            // default color
            m_Color = Color.Black;
            m_Visible = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Color">Color</param>
        /// <param name="Visible">Visible</param>
        public Marker(Color Color, bool Visible)
        {
            // A marker built with this constructor keeps the Color and Visible values it was
            // given. The parameterless one uses black and hidden.
            m_Color = Color;
            m_Visible = Visible;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Color
        /// </summary>
        public Color Color
        {
            set
            {
                m_Color = value;
            }
            get
            {
                return m_Color;
            }
        }

        /// <summary>
        /// Visible
        /// </summary>
        public bool Visible
        {
            set
            {
                m_Visible = value;
            }
            get
            {
                return m_Visible;
            }
        }
        
        /// <summary>
        /// Rectangle
        /// </summary>
        internal RectF Rect
        {
            set
            {
                // The stored rectangle is kept by reference, so later changes the caller makes to
                // it show through.
                m_Rect = value;
            }
            get
            {
                return m_Rect;
            }
        }
        #endregion

        #region EventHandler

        /// <summary>
        /// Event handler declaration for MarkerChanged
        /// </summary>
        public event EventHandler MarkerChanged;

        /// <summary>
        /// Raises the MarkerChanged event
        /// </summary>
        /// <param name="values">The array of display values to return</param>
        public void RaiseMarkerChanged(object[] values)
        {
            // if something is assigned to the event then raise it
            if (MarkerChanged != null)
            {
                // create the parameter arguments and raize the event
                CursorEventArgs EventParams = new CursorEventArgs(values);

                // Handlers receive a CursorEventArgs carrying the values passed in, typed as plain
                // EventArgs.
                MarkerChanged(this, EventParams);
            }
        }
        #endregion
    }
}
