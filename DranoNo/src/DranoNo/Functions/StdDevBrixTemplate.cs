/*
 * Describes the standard deviation function brix template. The constructors set its identity,
 * FunctionBase parent, display text, publisher and the StdDevFunctionBrix instance class, then
 * build its properties; FunctionFamily returns the family name FnStdDevFamily.
 */
using System;
using DranoNo.Platform;
using RenvoDor.Model;
using System.Drawing.Design;
using RenvoDor.Properties;

namespace DranoNo.Functions
{
    /// <summary>
    /// Summary description for StdDevBrixTemplate.
    /// </summary>
    public class StdDevBrixTemplate : FunctionBrixTemplate
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public StdDevBrixTemplate() : base()
        {
            // InitCore replaces the FunctionBase values the base constructor set. InitProperties
            // then adds FunctionBrixTemplate's solution, template, instance, property and time
            // rule properties.
            this.InitCore();
            this.InitProperties();
        }

        /// <summary>
        /// Constructor that accepts a serialized brix to consume
        /// </summary>
        /// <param name="definition">Serialized brix object to fill the template</param>
        public StdDevBrixTemplate(RenvoDor.Platform.Serialization.Brix definition) : base(definition)
        {
            this.InitCore();
            this.InitProperties();
        }

        /// <summary>
        /// A fresh Guid parsed from the resource on each read; it equals the Id that InitCore
        /// assigns.
        /// </summary>
        public static Guid ReferenceTemplateId
        {
            get { return new Guid(Resources.FuncStdDevBrixTemplateId); }
        }


        private void InitCore()
        {
            this.Id = new Guid(Resources.FuncStdDevBrixTemplateId);
            // This is the same resource Id that FunctionEvalProcess uses to fetch the function
            // base template.
            this.ParentId = new Guid(Resources.FunctionBaseBrixTemplateId);
            this.Name = "Std. Dev.";
            this.Description = "Calculates a standard deviation given the inputs to the BRIX.";
            this.Publisher = new DranoNo.Platform.AuthorInformation() { Firm = Resources.strCompanyName, Version = new Platform.Version(3, 0, 0), Web = Resources.strCompanyUrl };
            this.BrixInstance = new RenvoDor.Platform.ClassInfo("DranoNo", "DranoNo.Functions", "StdDevFunctionBrix");
        }
        #endregion

        public override string FunctionFamily
        {
            get { return "FnStdDevFamily"; }
        }
    }
}
