/*
 * Defines the Subscription template. It sets its identity and publisher details and adds a visible
 * Bound Instances property listing the instances it refers to.
 */
using System;

using DranoNo.Platform;

using RenvoDor;
using RenvoDor.Platform;
using RenvoDor.Properties;

namespace DranoNo.Analysis
{
	public class SubscriptionBrixTemplate : SubscriptionBaseTemplate
	{
		#region Construction
		public SubscriptionBrixTemplate() : base()
		{
		}
		protected override void InitCore()
		{
			Id = SubscriptionBrixTemplate.ReferenceTemplateId;
			ParentId = SubscriptionBaseTemplate.ReferenceTemplateId;
			Name = "Subscription";
			TemplateType = RenvoDor.Platform.TemplateType.Standard;
			Description = "This BRIX is used to establish a connection to an observable property contained in a model or analysis.";
			Publisher = new AuthorInformation()
			{
				Firm = Resources.strCompanyName,
				Version = new DranoNo.Platform.Version(3, 0, 0),
				Web = Resources.strCompanyUrl,
			};
			Image = Resources.Subscription;
		}
		protected override void InitProperties()
		{
			base.InitProperties();
			// The key is split at its dot, and the parts are passed second part first to the
			// property constructor, so the key must contain a dot. Unlike the Variable template's,
			// this property is visible.
			string[] toks = BoundInstancesKey.Split('.');
			IMetaProperty pr = new ReferenceBrixVectorProperty(toks[1], toks[0], "Bound Instances", "Identifies the specific instances the variable will be modifying", null, false,
				Visibility.Visible, Guid.Empty, true);
			AddProperty(pr);
		}
		#endregion

		#region Constants
		/// <summary>
		/// Defines a brix Id for this type of subscription.
		/// </summary>
		public static Guid ReferenceTemplateId = new Guid("7097D158-99D6-427b-8940-C929AB465BBF");
		#endregion
	}
}
