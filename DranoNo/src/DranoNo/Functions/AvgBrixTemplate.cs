/*
 * Describes the Average function brix template. The constructors stamp its identity, parent,
 * display text, publisher and instance class, then build its properties, and FunctionFamily names
 * the function family to evaluate.
 */
using System;
using DranoNo.Platform;
using RenvoDor.Model;
using System.Drawing.Design;
using RenvoDor.Properties;

namespace DranoNo.Functions
{
    /// <summary>
    /// Summary description for AvgBrixTemplate.
    /// </summary>
    public class AvgBrixTemplate : FunctionBrixTemplate
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public AvgBrixTemplate() : base()
        {
            // The base constructor has already set the FunctionBase values, and InitCore
            // overwrites them. InitProperties then adds the base properties plus the five
            // dimension and time rule properties defined in FunctionBrixTemplate.
            this.InitCore();
            this.InitProperties();
        }

        /// <summary>
        /// Constructor that accepts a serialized brix to consume
        /// </summary>
        /// <param name="definition">Serialized brix object to fill the template</param>
        public AvgBrixTemplate(RenvoDor.Platform.Serialization.Brix definition) : base(definition)
        {
            this.InitCore();
            this.InitProperties();
        }

        /// <summary>
        /// Builds a new Guid from the same resource string as Id on each read, so it equals the Id
        /// set by InitCore.
        /// </summary>
        public static Guid ReferenceTemplateId
        {
            get { return new Guid(Resources.FuncAvgBrixTemplateId); }
        }


        private void InitCore()
        {
            this.Id = new Guid(Resources.FuncAvgBrixTemplateId);
            this.ParentId = new Guid(Resources.FunctionBaseBrixTemplateId);
            this.Name = "Average";
            this.Description = "Calculates an average given the inputs to the BRIX.";
            this.Publisher = new DranoNo.Platform.AuthorInformation() { Firm = Resources.strCompanyName, Version = new Platform.Version(3, 0, 0), Web = Resources.strCompanyUrl };
            this.BrixInstance = new RenvoDor.Platform.ClassInfo("DranoNo", "DranoNo.Functions", "AvgFunctionBrix");
        }
        #endregion


        public override string FunctionFamily
        {
            get { return "FnAverageFamily"; }
        }
    }
}
