namespace DranoNo.Analysis.Optimization.PSO
{
    using System;
    using System.Collections.Generic;
    using DranoNo.Platform;
    using DranoNo.Analysis;
    using RenvoDor;
    using RenvoDor.Model;
    using RenvoDor.Platform;
    using RenvoDor.Properties;
    using DranoNo.Analysis.Optimization.Properties;


    /// <summary>
    /// Template for the star (wheel) neighbourhood topology, in which the first particle is
    /// connected to all the others.
    /// </summary>
    public class StarTopologyTemplate : TopologyBaseTemplate
    {
        /// <summary>
        /// The reference id of the template.
        /// </summary>
        public static Guid ReferenceTemplateId = new Guid("4CBB9D4C-805E-4ff9-A0C0-7A4368267E5D");

        /// <summary>
        /// Initializes a new instance of the StarTopologyTemplate class.
        /// </summary>
        public StarTopologyTemplate()
        {
            // InitCore runs before InitProperties so the id and the rest of the identity are set
            // before any properties are added.
            this.InitCore();
            this.InitProperties();
        }

        /// <summary>
        /// Initializes the core class members.
        /// </summary>
        protected virtual void InitCore()
        {
            base.Id = ReferenceTemplateId;
            base.TemplateType = RenvoDor.Platform.TemplateType.Standard;
            // The parent id links this template to the topology base template.
            base.ParentId = TopologyBaseTemplate.ReferenceTemplateId;
            base.Name = "Star Topology";
            base.Description = "A neighborhood topology in which the first particle is connected to all others, but all others are connected to only the first particle, making this particle a central distribution center.  This is sometimes also called the wheel topology due to its resemblance to a spoked wheel.";

            AuthorInformation auth = new AuthorInformation();
            auth.Firm = Resources.strCompanyName;
            auth.Version = new DranoNo.Platform.Version(1, 0, 0);
            auth.Web = Resources.strCompanyUrl;
            base.Publisher = auth;

            this.Image = Resources.StarTopology;

            // Points the runtime at the StarTopology class in the OptimizationSDK assembly; the
            // namespace and class name must match that class exactly or it cannot be created.
            base.RenvoDorInstance = new ClassInfo(Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.PSO", "StarTopology");
        }

        /// <summary>
        /// Initializes the Brix.
        /// </summary>
        /// <param name="mgr">The BrixManager to use when requesting a Brix.</param>
        /// <param name="registeredTemplates">A collection of the registered templates in the simulation.</param>
        public override void Initialize(IBrixManager mgr, IList<ITemplate> registeredTemplates)
        {
            // Adds nothing to the base initialization; kept as an extension point.
            base.Initialize(mgr, registeredTemplates);
        }

        /// <summary>
        /// Initializes the brix properties.
        /// </summary>
        protected override void InitProperties()
        {
            // The star topology has no properties of its own beyond those of the base template.
            base.InitProperties();
        }
    }
}
