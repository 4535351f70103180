namespace DranoNo.Analysis.Optimization.PSO
{
	using System;
	using System.Collections.Generic;

	using RenvoDor.Properties;

	/// <summary>
	/// Simple implimentation of a ring topology.  Works on particle IDs assuming
	/// that their IDs are constantly increasing and that the number of particles
	/// can't exceed Int32.MaxValue.
	/// </summary>
	public class RingTopologyTemplate : TopologyBaseTemplate
	{
		#region Constants

		/// <summary>
		/// Key to identify the maximum number of indivduals.
		/// </summary>
		public static string NeighborhoodSizeKey = "Properties.MaxSize";

		#endregion

		#region Template Members

		/// <summary>
		/// UUID of the implimentation's instance.
		/// </summary>
		public static Guid ReferenceTemplateId = new Guid("51E4AA10-A91D-4e18-ACBB-163F87540AFB");

		#endregion

		#region Construction

		/// <summary>
		/// Constructor.
		/// </summary>
		public RingTopologyTemplate()
		{
			// InitCore runs before InitProperties, so the identity and metadata are set before
			// properties are added.
			InitCore();
			InitProperties();
		}

		/// <summary>
		/// Pre-populate the core instance.
		/// </summary>
		protected virtual void InitCore()
		{
			// ParentId ties this template to the topology base template in the platform hierarchy.
			Id = ReferenceTemplateId;
			TemplateType = RenvoDor.Platform.TemplateType.Standard;
			ParentId = TopologyBaseTemplate.ReferenceTemplateId;
			Name = "Ring Topology";
			Description = "A neighborhood topology in which each particles is connected to its nearest "
				+ "neighbors by ID.  For example, if neighborhood size = 5, then the particle with ID=7 "
				+ "is connected to ID's 5, 6, 8, and 9.";

			// RenvoDor extras.
			DranoNo.Platform.AuthorInformation ai = new DranoNo.Platform.AuthorInformation();
			ai.Firm = Resources.strCompanyName;
			ai.Version = new DranoNo.Platform.Version(1, 0, 0);
			ai.Web = Resources.strCompanyUrl;
			Publisher = ai;

			Image = Resources.RingTopology;

			// RenvoDor.
			RenvoDorInstance = new RenvoDor.Platform.ClassInfo(
				DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory,
				"OptimizationSDK",
				"DranoNo.Analysis.Optimization.PSO",
				"RingTopology");
		}

		/// <summary>
		/// Initializes the template through the base template.
		/// </summary>
		/// <param name="mgr">Pointer to the object manager.</param>
		/// <param name="registeredTemplates">List of registered templates.</param>
		public override void Initialize(DranoNo.Platform.IBrixManager mgr, System.Collections.Generic.IList < RenvoDor.Platform.ITemplate > registeredTemplates)
		{
			base.Initialize(mgr, registeredTemplates);
		}

		/// <summary>
		/// Sets up the properties for the instance.
		/// </summary>
		protected override void InitProperties()
		{
			base.InitProperties();

			// The key "Properties.MaxSize" is split on the dot into a category (index 0) and a
			// name (index 1).
			string[] keyParts = NeighborhoodSizeKey.Split(new char[] { '.' });
			// The size defaults to 3 and is limited to 1..10001 in steps of 1.
			RenvoDor.Properties.IMetaProperty prop = new RenvoDor.Properties.IntProperty(
				keyParts[1], keyParts[0], "Neighborhood Size", "The number of particles in each neighborhood.",
				null, false, RenvoDor.Properties.Visibility.Visible, 3, 1, 10001, 1);
			AddProperty(prop);
		}

		#endregion Properties
	}
}
