/*
 * Defines the template for swarms, the particle groups used by PSO. It derives from
 * OptSolutionGroupTemplate and adds references to an initializer, a mover and a topology, plus a
 * vector of problem-space variables. The default constructor builds the template from InitCore and
 * InitProperties. The constructor that takes a serialized definition hands it to the base class
 * and does neither here.
 */
using System;
using RenvoDor.Platform;
using RenvoDor.Platform.Search;
using RenvoDor.Properties;
using DranoNo.Platform;
using DranoNo.Simulation;
using DranoNo.Simulation.Serialization;

namespace DranoNo.Analysis.Optimization.PSO
{
    public class SwarmTemplate : OptSolutionGroupTemplate
    {
        /// <summary>
        /// Each key splits into the prefix "Def" and a short name such as "Topology" or "Var".
        /// </summary>
        public const string TopologyKey = "Def.Topology";
        public const string VariablesKey = "Def.Var";
        public const string InitializerKey = "Def.Init";
        public const string MoverKey = "Def.Mover";


        //ReferenceTemplateId for this Brix template.
        public static Guid ReferenceTemplateId = new Guid("53E1C90C-F4C2-4169-A7B8-E15BA940777B");
        
        /// <summary>
        /// Default constructor
        /// </summary>
        public SwarmTemplate()
        {
            InitCore();
            InitProperties();
        }

        /// <summary>
        /// Builds the template from a stored definition and calls neither InitCore nor
        /// InitProperties in its own body.
        /// </summary>
        public SwarmTemplate(RenvoDor.Platform.Serialization.Brix definition)
            : base(definition)
        {
        }

        protected override void InitCore()
        {
            Id = ReferenceTemplateId;
            TemplateType = RenvoDor.Platform.TemplateType.Standard;
            ParentId = OptSolutionGroupTemplate.ReferenceTemplateId;
            Name = "Swarm";
            Description = "Represents a swarm, which is a collection of solutions (particles) for Particle Swarm Optimization.";
            AuthorInformation info = new AuthorInformation();
            info.Firm = Resources.strCompanyName;
            info.Version = new DranoNo.Platform.Version(1, 0, 0);
            info.Web = Resources.strCompanyUrl;
            Publisher = info;

            Image = Resources.Swarm;
            RenvoDorInstance = new ClassInfo(DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.PSO", "Swarm");
        }
        /// <summary>
        /// Specify meta properties for this template.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();

            string[] keys = InitializerKey.Split('.');
            // The initializer reference is limited to brixes derived from InitializerBaseTemplate.
            AddProperty(new ReferenceBrixProperty(keys[1], keys[0], "Initializer", "Identifies the initializer used by the solver.", null, false, Visibility.Visible, InitializerBaseTemplate.ReferenceTemplateId, false));

            keys = MoverKey.Split('.');
            // The mover reference is limited to MoverBaseTemplate descendants, which include the
            // FIPS mover template.
            AddProperty(new ReferenceBrixProperty(keys[1], keys[0], "Mover", "Identifies the mover used by the solver.", null, false, Visibility.Visible, MoverBaseTemplate.ReferenceTemplateId, false));

            keys = TopologyKey.Split('.');
            // The topology reference is limited to TopologyBaseTemplate descendants.
            AddProperty(new ReferenceBrixProperty(keys[1], keys[0], "Topology", "Defines the topology used by the swarm.", null, false, Visibility.Visible, TopologyBaseTemplate.ReferenceTemplateId, false));

            keys = VariablesKey.Split('.');
            // A vector property, so the problem space can be made of several variable brixes.
            AddProperty(new ReferenceBrixVectorProperty(keys[1], keys[0], "Problem Space", "Specifies the variables used to represent the problem space.", null, false, Visibility.Visible, VariableBaseTemplate.ReferenceTemplateId, false));
        }
    }
}
