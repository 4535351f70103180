/*
 * Defines the connector template that links functions or subscriptions to a function, giving it a
 * fixed Id, display text, publisher and a dark blue solid line style.
 */
using System;
using RenvoDor.Model;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Drawing.Design;
using RenvoDor.Properties;

namespace DranoNo.Functions
{
    /// <summary>
    /// Summary description for FuncConnectionTemplate.
    /// </summary>
    public class FuncConnectionTemplate : ConnectionTemplate
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FuncConnectionTemplate() : base()
        {
            // ReferenceTemplateId is a static field set before any constructor runs, so each
            // template takes its current value at construction.
            this.Id = ReferenceTemplateId;
            this.Name = "Connector";
            this.Description = "Establishes a data flow connection between functions or subscriptions and a function.";
            this.Publisher = new DranoNo.Platform.AuthorInformation() { Firm = Resources.strCompanyName, Version = new Platform.Version(3, 0, 0), Web = Resources.strCompanyUrl };
            // The two line ends are styled differently: Arrow1Style draws a circle and Arrow2Style
            // draws a polygon.
            this.ConnectionStyle = new ConnectionStyle(LineStyle.Line, DashStyle.Solid, Color.DarkBlue, 1, false) { Arrow1Style = new ArrowStyle(ArrowDisplay.Circle, false, false, 0, 0, 0), Arrow2Style = new ArrowStyle(ArrowDisplay.Polygon, true, true, 8, 4, 4) };
        }
        #region IBrixTemplate Members

        /// <summary>
        /// Returns the Id of the FuncConnectionTemplate
        /// </summary>
        public static Guid ReferenceTemplateId = new Guid("F12F2944-EFC0-49c6-A272-9B8D1D8AB553");


        #endregion
    }
}
