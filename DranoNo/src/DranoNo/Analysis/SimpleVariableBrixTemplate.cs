using System;
using System.Drawing;

using RenvoDor.Platform.Serialization;
using RenvoDor.Properties;
using IntProperty = RenvoDor.Properties.IntProperty;

using DranoNo.Platform;
using DranoNo.Analysis;
using DranoNo.Functions;
namespace DranoNo.Analysis
{
	/// <summary>
	/// Template for a simple variable that is not bound to a data model.
	/// </summary>
	public class SimpleVariableBrixTemplate : VariableBaseTemplate
	{
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Brix template Id.
		/// </summary>
		public static Guid ReferenceTemplateId = new Guid("7DB97312-370C-43f0-8CB0-4FF26E1CA09B");
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Key to the instance count property
		/// </summary>
		public const string InstanceCountKey = "Definition.Instances";
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Initialization.
		/// </summary>
		public SimpleVariableBrixTemplate()
		{
			// The core identity is set before the properties are added. This constructor does
			// both, unlike the one that takes a definition.
			InitCore();
			InitProperties();
		}
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Initialization.
		/// </summary>
		/// <param name="definition">The definition BRIX needed to initialize with.</param>
		public SimpleVariableBrixTemplate(Brix definition)
			: base(definition)
		{}
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Initializes the Brix core.
		/// </summary>
		protected override void InitCore()
		{
			// Inherited class unique id
			Id = SimpleVariableBrixTemplate.ReferenceTemplateId;

			// Parent = VariableBase
			ParentId = VariableBaseTemplate.ReferenceTemplateId;

			// Name
			Name = "Simple Variable";
			TemplateType = RenvoDor.Platform.TemplateType.Standard;

			// Description
			Description = "Represents a simple variable definition that is not bound to any element of a data model.";

			// Publisher Information
			AuthorInformation publisher = new AuthorInformation();
			// Publisher details come from resources rather than being written here.
			publisher.Firm = Resources.strCompanyName;
			publisher.Version = new DranoNo.Platform.Version(3, 0, 0);
			publisher.Web = Resources.strCompanyUrl;
			Publisher = publisher;

			// Image
			Image = Resources.SimpleVariableBrix;
		}
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Initializes the properties for the template. These are the
		/// properties that will be available throughout the constituency model.
		/// </summary>
		protected override void InitProperties()
		{
			// Base properties are added first. The key "Definition.Instances" is then split so
			// that "Definition" becomes the tab and "Instances" the property key, which needs
			// exactly one dot in the key.
			base.InitProperties();

			// Key is 2 words: Tab.Key
			string [] words = SimpleVariableBrixTemplate.InstanceCountKey.Split('.');

			// Instance #
			// Visibility: visible
			AddProperty(new IntProperty(words[1], words[0], 
				"# of Instances", "Defines the # of instances of the variable to generate.", 
				(RenvoDor.Platform.IClassInfo)null, false, RenvoDor.Properties.Visibility.Visible, 1, 1, 1000000, 1, (string[])null, (string)null));
		}
	}
}
