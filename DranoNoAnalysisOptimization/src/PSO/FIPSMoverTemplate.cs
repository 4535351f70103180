/*
 * Defines the template for the fully informed particle swarm mover. It sits below
 * MoverBaseTemplate and inherits that template's properties, then adds one double-valued Phi
 * property. The mover class it names is FIPSMover in the PSO namespace.
 */
using System;
using System.Collections.Generic;
using RenvoDor.Platform;
using RenvoDor.Properties;
using DranoNo.Platform;

namespace DranoNo.Analysis.Optimization.PSO
{
    public class FIPSMoverTemplate : MoverBaseTemplate
    {
        /// <summary>
        /// Unlike the "Definition." and "Def." keys in the other templates, this key splits into
        /// the prefix "Mover" and the name "Phi".
        /// </summary>
        public static string PhiKey = "Mover.Phi";

        //ReferenceTemplateId for this Brix template.
        public static Guid ReferenceTemplateId = new Guid("DE91CD75-99A4-495b-B8FA-4958164D901E");

        /// <summary>
        /// Default constructor
        /// </summary>
        public FIPSMoverTemplate()
        {
            InitCore();
            InitProperties();
        }

        protected virtual void InitCore()
        {
            Id = ReferenceTemplateId;
            TemplateType = RenvoDor.Platform.TemplateType.Standard;
            // The parent id links this template under MoverBaseTemplate, whose properties are
            // added by base.InitProperties.
            ParentId = MoverBaseTemplate.ReferenceTemplateId;
            Name = "Fully Informed Particle Swarm (FIPS) Mover";
            Description = "A mover which implements the fully informed particle swarm of Rui Mendes.  The fully informed particle swarm should be used only with the Global Topology.";
            AuthorInformation info = new AuthorInformation();
            info.Firm = Resources.strCompanyName;
            info.Version = new DranoNo.Platform.Version(1, 0, 0);
            info.Web = Resources.strCompanyUrl;
            Publisher = info;

            Image = Resources.FIPSMover;
            RenvoDorInstance = new ClassInfo(DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.PSO", "FIPSMover");
        }

        /// <summary>
        /// Adds nothing of its own and only forwards to the base template's initialization.
        /// </summary>
        public override void Initialize(IBrixManager mgr, IList<ITemplate> registeredTemplates)
        {
            base.Initialize(mgr, registeredTemplates);
        }

        /// <summary>
        /// Specify meta properties for this template.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();

            string[] keys = PhiKey.Split('.');
            // The numeric arguments 4.1, 4, 100, 0.1 and 2 are passed unchanged to DoubleProperty.
            IMetaProperty prop_phi = new DoubleProperty(keys[1], keys[0], "Phi", "The FIPS phi parameter.", null, false, Visibility.Visible, 4.1, 4, 100, 0.1, 2, null, null);
            AddProperty(prop_phi);
        }
    }
}
