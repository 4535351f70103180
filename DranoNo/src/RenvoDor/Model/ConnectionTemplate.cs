using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using DranoNo.Simulation;

using RenvoDor.Platform;

namespace RenvoDor.Model
{
    /// <summary>
    /// Describes one kind of connection, built in code or from a connection definition of a brix
    /// template file: its classes, drawing style and properties.
    /// </summary>
    public class ConnectionTemplate : Template, IConnectionTemplate
    {
        /// <summary>
        /// Id of the plain reference (associative) connection template.
        /// </summary>
        public static Guid ReferenceTemplateId = new Guid("f51fe3e7-19b6-471b-8796-0920a7056262");

        private Pen mPen;
        private Brush mBrush;

        /// <summary>
        /// Creates an empty template for subclasses that set their identity in code.
        /// </summary>
        public ConnectionTemplate()
            : base()
        {
        }

        /// <summary>
        /// Creates a template from its definition; style names are matched ignoring case, and the
        /// colour is an HTML colour name or #RRGGBB value.
        /// </summary>
        public ConnectionTemplate(Platform.Serialization.Connection definition)
            : base(definition)
        {
            if (definition == null)
                return;
            SimConnectionInstance = BrixFactory.CreateClassInfo(definition.simConnection);
            Platform.Serialization.ConnectionStyle style = definition.style;
            if (style != null)
            {
                ConnectionStyle cs = new ConnectionStyle(
                    (LineStyle)Enum.Parse(typeof(LineStyle), style.style.ToString(), true),
                    (DashStyle)Enum.Parse(typeof(DashStyle), style.dash.ToString(), true),
                    ColorTranslator.FromHtml(style.color), style.width, style.orthogonal);
                cs.Arrow1Style = CreateArrowStyle(style.arrow1);
                cs.Arrow2Style = CreateArrowStyle(style.arrow2);
                ConnectionStyle = cs;
            }
        }

        private static IArrowStyle CreateArrowStyle(Platform.Serialization.ArrowStyle arrow)
        {
            if (arrow == null)
                return null;
            return new ArrowStyle((ArrowDisplay)Enum.Parse(typeof(ArrowDisplay), arrow.display.ToString(), true),
                arrow.visible, arrow.filled, arrow.length, arrow.width, arrow.shaftLength);
        }

        /// <summary>
        /// Gets the class of the connection objects; null makes plain Connection objects.
        /// </summary>
        public IClassInfo ConnectionInstance { get; protected set; }

        /// <summary>
        /// Gets the class of the simulation counterpart; null means the connection takes no part in
        /// simulation.
        /// </summary>
        public IClassInfo SimConnectionInstance { get; protected set; }

        /// <summary>
        /// Gets the drawing style; null lets views use their default style.
        /// </summary>
        public IConnectionStyle ConnectionStyle { get; protected set; }

        public IConnection CreateConnection(IBrixOwner host, IBrix parent)
        {
            IConnection conn = null;
            if (ConnectionInstance != null)
                conn = PluginManager.CreateInstance(ConnectionInstance) as IConnection;
            if (conn == null)
                conn = new Connection();
            conn.Initialize(this);
            conn.Reset(host, parent, false);
            return conn;
        }

        /// <summary>
        /// Copies refConnection, with a new id, into the given host and parent.
        /// </summary>
        public IConnection CopyConnection(IConnection refConnection, IBrixOwner host, IBrix parent)
        {
            IConnection conn = (IConnection)refConnection.Clone();
            conn.Reset(host, parent, true);
            return conn;
        }

        public ISimConnection CreateSimConnection(IWorld world, IConnection refConnection)
        {
            ISimConnection sim = null;
            if (SimConnectionInstance != null)
                sim = PluginManager.CreateInstance(SimConnectionInstance) as ISimConnection;
            if (sim != null)
                sim.InitConnection(world, refConnection);
            return sim;
        }

        /// <summary>
        /// Gets the pen of the style (black, 1 wide, solid without a style).
        /// </summary>
        public Pen Pen
        {
            get
            {
                if (mPen == null)
                {
                    IConnectionStyle style = ConnectionStyle;
                    mPen = (style != null) ? new Pen(style.Color, style.Width) { DashStyle = style.DashStyle } : new Pen(Color.Black, 1);
                }
                return mPen;
            }
        }

        /// <summary>
        /// Gets a solid brush in the colour of the style (black without a style).
        /// </summary>
        public Brush Brush
        {
            get
            {
                if (mBrush == null)
                    mBrush = new SolidBrush((ConnectionStyle != null) ? ConnectionStyle.Color : Color.Black);
                return mBrush;
            }
        }
    }
}
