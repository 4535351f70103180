using System;

namespace DranoNoDocView.Events
{
    /// <summary>
    /// DranoNo UI event arguments
    /// </summary>
    public class AppUIEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// The id
        /// </summary>
        private PlatformCommand mCommand;

        /// <summary>
        /// The event
        /// </summary>
        private UIEventAction mEvent;

        /// <summary>
        /// The name of the id
        /// </summary>
        private string mName;

        /// <summary>
        /// Is checked flag
        /// </summary>
        private bool mChecked;

        /// <summary>
        /// The object
        /// </summary>
        private object mObject;

        /// <summary>
        /// The extra
        /// </summary>
        private int mExtra;
        
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AppUIEventArgs"/> class.
        /// </summary>
        public AppUIEventArgs()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppUIEventArgs"/> class.
        /// </summary>
        /// <param name="cmd">The CMD.</param>
        public AppUIEventArgs(PlatformCommand cmd)
        {
            // Name, event, object and extra keep their default values here.
            this.mCommand = cmd;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppUIEventArgs"/> class.
        /// </summary>
        /// <param name="cmd">The CMD.</param>
        /// <param name="evt">The evt.</param>
        /// <param name="src">The SRC.</param>
        public AppUIEventArgs(PlatformCommand cmd, UIEventAction evt, object src)
        {
            // Name stays null; callers tell the two forms apart by whether Command or Name was
            // set.
            this.mCommand = cmd;
            this.mEvent = evt;
            this.mObject = src;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppUIEventArgs"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="evt">The evt.</param>
        /// <param name="src">The SRC.</param>
        public AppUIEventArgs(string name, UIEventAction evt, object src)
        {
            // Command keeps its default value, since this form identifies the source by name.
            this.mName = name;
            this.mEvent = evt;
            this.mObject = src;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        /// <value>The command.</value>
        public PlatformCommand Command
        {
            get { return this.mCommand; }
            set { this.mCommand = value; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return this.mName; }
            set { this.mName = value; }
        }

        /// <summary>
        /// Gets or sets the event.
        /// </summary>
        /// <value>The event.</value>
        public UIEventAction Event
        {
            get { return this.mEvent; }
            set { this.mEvent = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="AppUIEventArgs"/> is checked.
        /// </summary>
        /// <value><c>true</c> if checked; otherwise, <c>false</c>.</value>
        public bool Checked
        {
            get { return this.mChecked; }
            set { this.mChecked = value; }
        }

        /// <summary>
        /// Gets or sets the object.
        /// </summary>
        /// <value>The object.</value>
        public object Object
        {
            get { return this.mObject; }
            set { this.mObject = value; }
        }

        /// <summary>
        /// Gets or sets the extra.
        /// </summary>
        /// <value>The extra.</value>
        public int Extra
        {
            get { return this.mExtra; }
            set { this.mExtra = value; }
        }

        #endregion
    }

    /// <summary>
    /// Carries no data; it only signals that a UI update was requested.
    /// </summary>
    public class AppUpdateUIEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AppUpdateUIEventArgs"/> class.
        /// </summary>
        public AppUpdateUIEventArgs()
        {
        }

        #endregion
    }

}
