/*
 * Defines the Template Variable template, giving it its own id, name, description and image over
 * the base variable template.
 */
using System;

using DranoNo.Platform;

using RenvoDor;
using RenvoDor.Platform;

namespace DranoNo.Analysis
{
	/// <summary>
	/// This derives from VariableBaseTemplate, not VariableBrixTemplate, so VariableBrix reports
	/// such variables as unable to bind to instances and does not clear bound instances when they
	/// are rebound.
	/// </summary>
	public class TVariableBrixTemplate : VariableBaseTemplate
	{
		#region Construction
		public TVariableBrixTemplate() : base()
		{
			// Only the parameterless constructor fills in identity and properties here; the
			// definition constructor calls neither.
			InitCore();
			InitProperties();
		}
		public TVariableBrixTemplate(RenvoDor.Platform.Serialization.Brix definition) : base(definition)
		{
		}
		protected override void InitCore()
		{
			Id = TVariableBrixTemplate.ReferenceTemplateId;
			ParentId = VariableBaseTemplate.ReferenceTemplateId;
			Name = "Template Variable";
			TemplateType = RenvoDor.Platform.TemplateType.Standard;
			Description = "Represents a variable that defines how a value in a brix template can be modified.";
			Publisher = new AuthorInformation()
			{
				Firm = Resources.strCompanyName,
				Version = new DranoNo.Platform.Version(3, 0, 0),
				Web = Resources.strCompanyUrl,
			};
			Image = Resources.TVariableBrix;
		}
		#endregion

		#region Constants
		/// <summary>
		/// Defines a brix Id for this type of variable.
		/// </summary>
		public static Guid ReferenceTemplateId = new Guid("A10F25AC-622A-48ad-840C-CBBFE1F7B5DC");
		#endregion
	}
}
