namespace RenvoDor.Model
{
    using System;

    /// <summary>
    /// A ArrowStyle specification.
    /// </summary>
    [Serializable]
    public sealed class ArrowStyle : IArrowStyle
    {
        /// <summary>
        /// Fields are set only by the constructors and exposed through read-only properties, so a
        /// style never changes after creation.
        /// </summary>
        private ArrowDisplay mDisplay;
        private bool mVisible;
        private bool mFilled;
        private int mLength;
        private int mWidth;
        private int mShaftLength;

        /// <summary>
        /// Creates a default style.
        /// </summary>
        public ArrowStyle()
        {
            this.Initialize(null);
        }

        /// <summary>
        /// Creates a style based on another style.
        /// </summary>
        public ArrowStyle(IArrowStyle style)
        {
            this.Initialize(style);
        }

        /// <summary>
        /// Creates a style based on supplied parameters.
        /// </summary>
        public ArrowStyle(ArrowDisplay display, bool visible, bool filled, int length, int width, int shaftLength)
        {
            // Values are stored as given with no range checks; zero or negative sizes are accepted
            // here.
            this.mDisplay = display;
            this.mVisible = visible;
            this.mFilled = filled;
            this.mLength = length;
            this.mWidth = width;
            this.mShaftLength = shaftLength;
        }

        private void Initialize(IArrowStyle style)
        {
            // A null source is not an error; it falls back to the defaults below, so the
            // parameterless constructor and a null copy yield identical styles.
            if (style != null)
            {
                // Copies each value once at construction, so later changes to the source style do
                // not reach this instance.
                this.mDisplay = style.Display;
                this.mVisible = style.Visible;
                this.mFilled = style.Filled;
                this.mLength = style.Length;
                this.mWidth = style.Width;
                this.mShaftLength = style.ShaftLength;
            }
            else
            {
                // Default arrowhead when no source style is given: a visible, unfilled polygon 10
                // units long and 8 wide, with an 8-unit shaft.
                this.mDisplay = ArrowDisplay.Polygon;
                this.mVisible = true;
                this.mFilled = false;
                this.mLength = 10;
                this.mWidth = 8;
                this.mShaftLength = 8;
            }
        }

        /// <summary>
        /// Gets the type of arrowhead.
        /// </summary>
        public ArrowDisplay Display
        {
            get
            {
                return mDisplay;
            }
        }

        /// <summary>
        /// Gets the visibility of the arrow.
        /// </summary>
        public bool Visible
        {
            get
            {
                return this.mVisible;
            }
        }

        /// <summary>
        /// Gets the fill state.
        /// </summary>
        public bool Filled
        {
            get
            {
                return this.mFilled;
            }
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        public int Length
        {
            get
            {
                return this.mLength;
            }
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        public int Width
        {
            get
            {
                return this.mWidth;
            }
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        public int ShaftLength
        {
            get
            {
                return this.mShaftLength;
            }
        }
    }
}
