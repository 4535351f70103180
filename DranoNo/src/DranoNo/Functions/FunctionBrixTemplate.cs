using System;
using DranoNo.Platform;
using RenvoDor.Model;
using System.Drawing.Design;
using RenvoDor.Properties;

namespace DranoNo.Functions
{
    /// <summary>
    /// BrixTemplate to represent the FunctionBrix
    /// </summary>
    public class FunctionBrixTemplate : BrixTemplate, IFunctionBrixTemplate
    {
        /// <summary>
        /// Reference identifier of the type
        /// </summary>
        public static Guid ReferenceTemplateId = new Guid("F906BB27-C553-46ce-B021-349F7C516BBA");

        /// <summary>
        /// Dimension rule key used by solution property
        /// </summary>
        public const string SolutionRuleKey = "Dimension.Solution";
        /// <summary>
        /// Dimension rule key used by template property
        /// </summary>
        public const string TemplateRuleKey = "Dimension.Template";
        /// <summary>
        /// Dimension rule key used by instance property
        /// </summary>
        public const string InstanceRuleKey = "Dimension.Instance";
        /// <summary>
        /// Dimension rule key used by property property
        /// </summary>
        public const string PropertyRuleKey = "Dimension.Property";
        /// <summary>
        /// Time rule key used by the time property
        /// </summary>
        public const string TimeRuleKey = "Dimension.Time";
        
        /// <summary>
        /// Constructor
        /// </summary>
        public FunctionBrixTemplate() : base()
        {
            // Sets identity fields only; properties are added through InitProperties.
            InitCore();
        }

        /// <summary>
        /// Constructor that takes a serialized brix definition
        /// </summary>
        /// <param name="definition">Serialized brix to consume</param>
        public FunctionBrixTemplate(RenvoDor.Platform.Serialization.Brix definition) : base(definition)
        {
            InitCore();
        }

        /// <summary>
        /// Subclasses call their own InitCore afterwards, overwriting Id, Name and the other fields
        /// set here.
        /// </summary>
        private void InitCore()
        {
            this.Id = FunctionBrixTemplate.ReferenceTemplateId;
            this.Name = "FunctionBase";
            this.Description = "This is a base brix type that defines properties for defining functions.";
            this.Publisher = new DranoNo.Platform.AuthorInformation() { Firm = Resources.strCompanyName, Version = new Platform.Version(3, 0, 0), Web = Resources.strCompanyUrl };
        }

        /// <summary>
        /// Initializes properties for the template
        /// </summary>
        protected override void InitProperties()
        {
            // Base properties are added first, then the five dimension rules.
            base.InitProperties();

			// Dimension Rule properties
			IMetaProperty meta = null;
			string[] parts = null;

			// Each key is "Category.Name": parts[1] becomes the property name and parts[0] its
			// category, so all rule properties share the category "Dimension".
			parts = SolutionRuleKey.Split('.');
			// Choices are the DimensionRule enum names, defaulting to ForAll.
			meta = new EnumProperty(parts[1], parts[0], "Solutions", "Defines how the function operates on solution-level data.", null, false, Visibility.Visible, Enum.GetNames(typeof(DimensionRule)), DimensionRule.ForAll.ToString());
			this.AddProperty(meta);

			parts = TemplateRuleKey.Split('.');
			meta = new EnumProperty(parts[1], parts[0], "Templates", "Defines how the function operates on template-level data.", null, false, Visibility.Visible, Enum.GetNames(typeof(DimensionRule)), DimensionRule.ForAll.ToString());
			this.AddProperty(meta);

			parts = InstanceRuleKey.Split('.');
			meta = new EnumProperty(parts[1], parts[0], "Instances", "Defines how the function operates on instance-level data.", null, false, Visibility.Visible, Enum.GetNames(typeof(DimensionRule)), DimensionRule.ForAll.ToString());
			this.AddProperty(meta);

			parts = PropertyRuleKey.Split('.');
			meta = new EnumProperty(parts[1], parts[0], "Property", "Defines how the function operates on property-level data.", null, false, Visibility.Visible, Enum.GetNames(typeof(DimensionRule)), DimensionRule.ForAll.ToString());
			this.AddProperty(meta);
			
			parts = TimeRuleKey.Split('.');
			// Time uses TimeRule instead of DimensionRule and defaults to ForEach.
			meta = new EnumProperty(parts[1], parts[0], "Time", "Defines how the function operates data over time.", null, false, Visibility.Visible, Enum.GetNames(typeof(TimeRule)), TimeRule.ForEach.ToString());
            this.AddProperty(meta);
        }

        /// <summary>
        /// Returns the family name of the function to evaluate.
        /// </summary>
        public virtual string FunctionFamily
        {
            // The base returns an empty family name; subclasses return the family to evaluate.
            get { return string.Empty; }
        }
    }
}
