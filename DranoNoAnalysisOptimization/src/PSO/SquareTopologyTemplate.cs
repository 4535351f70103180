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
    /// Template for the square (von Neumann) neighbourhood topology used by the particle-swarm
    /// optimizer.
    /// </summary>
    public class SquareTopologyTemplate : TopologyBaseTemplate
    {
        /// <summary>
        /// The reference id of the template.
        /// </summary>
        public static Guid ReferenceTemplateId = new Guid("EDC95D98-34B8-43de-9DCE-6783E86F4413");

        /// <summary>
        /// Initializes a new instance of the SquareTopologyTemplate class.
        /// </summary>
        public SquareTopologyTemplate()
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
            base.Name = "Square Topology";
            base.Description = "A neighborhood topology in which all particles are first arranged in the best approximation of a square, and then each is connected to its nearest neighbor above, below, left, and right (wrapping around at the ends).  This is also referred to as a von Neumann topology.";

            AuthorInformation auth = new AuthorInformation();
            auth.Firm = Resources.strCompanyName;
            auth.Version = new DranoNo.Platform.Version(1, 0, 0);
            auth.Web = Resources.strCompanyUrl;
            base.Publisher = auth;

            this.Image = Resources.SquareTopology;

            // Points the runtime at the SquareTopology class in the OptimizationSDK assembly under
            // the install directory; the namespace and class name must match that class exactly or
            // it cannot be created.
            base.RenvoDorInstance = new ClassInfo(Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.PSO", "SquareTopology");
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
            // The square topology has no properties of its own beyond those of the base template.
            base.InitProperties();
        }
    }

}
