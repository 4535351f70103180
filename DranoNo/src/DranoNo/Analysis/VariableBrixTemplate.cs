/*
 * Defines the Variable template for changing values in specific brix instances during an analysis,
 * adding a hidden Bound Instances property to the base variable properties. VariableBrix checks
 * for this type to decide whether instance binding is allowed and whether rebinding clears the
 * bound instances.
 */
using System;
using System.Collections.Generic;

using DranoNo.Platform;

using RenvoDor;
using RenvoDor.Platform;
using RenvoDor.Properties;

namespace DranoNo.Analysis
{
	public class VariableBrixTemplate : VariableBaseTemplate
	{
		#region Construction
		public VariableBrixTemplate() : base()
		{
			InitCore();
			InitProperties();
		}
		/// <summary>
		/// When built from a definition, this constructor calls neither InitCore nor
		/// InitProperties.
		/// </summary>
		public VariableBrixTemplate(RenvoDor.Platform.Serialization.Brix definition) : base(definition)
		{
		}
		protected override void InitCore()
		{
			Id = VariableBrixTemplate.ReferenceTemplateId;
			ParentId = VariableBaseTemplate.ReferenceTemplateId;
			Name = "Variable";
			TemplateType = RenvoDor.Platform.TemplateType.Standard;
			Description = "Represents a variable that defines how a value in a brix instance can be modified as part of an analysis.";
			Publisher = new AuthorInformation()
			{
				Firm = Resources.strCompanyName,
				Version = new DranoNo.Platform.Version(3, 0, 0),
				Web = Resources.strCompanyUrl,
			};
			Image = Resources.VariableBrix;
		}
		public override void Initialize(IBrixManager mgr, IList<RenvoDor.Platform.ITemplate> registeredTemplates)
		{
			base.Initialize(mgr, registeredTemplates);
		}
		protected override void InitProperties()
		{
			base.InitProperties();
			// Splitting "Configuration.Instance" gives Configuration and Instance, which are
			// passed as Instance, then Configuration. VariableBrix reads and writes the same
			// literal key, so both must change together.
			string[] toks = BoundInstancesKey.Split('.');
			IMetaProperty pr = new ReferenceBrixVectorProperty(toks[1], toks[0], "Bound Instances", "Identifies the specific instances the variable will be modifying", null, false,
				Visibility.Hidden, Guid.Empty, true);
			AddProperty(pr);
		}
		#endregion

		#region Constants
		/// <summary>
		/// Defines a brix Id for this type of variable.
		/// </summary>
		public static Guid ReferenceTemplateId = new Guid("C42BF8BE-A53A-43a1-8F1F-9B0C05D2C0BA");
		/// <summary>
		/// Defines the key used to store the instance ids
		/// </summary>
		public const string BoundInstancesKey = "Configuration.Instance";
		#endregion

	}
}
