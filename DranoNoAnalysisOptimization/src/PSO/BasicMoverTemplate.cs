/*
 * Defines the template for the classical particle swarm mover: a standard template under the mover
 * base template, with publisher, image and the BasicMover class it stands for. On top of the base
 * properties it registers four double properties: a starting and an ending inertia weight, and the
 * personal-best and neighborhood-best weights C1 and C2. Initialize adds nothing to the base.
 */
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

    public class BasicMoverTemplate : MoverBaseTemplate
    {
        /// <summary>
        /// Each key has the form "group.name", and InitProperties splits it at the dot, so all four
        /// properties fall under the group "Mover"; a key without a dot would throw.
        /// </summary>
        public static string StartWeightKey = "Mover.StartingWeight";
        public static string EndingWeightKey = "Mover.EndingWeight";
        public static string C1Key = "Mover.ParamC1";
        public static string C2Key = "Mover.ParamC2";

        /// <summary>
        /// The reference id of the template.
        /// </summary>
        public static Guid ReferenceTemplateId = new Guid("EF515D84-AC05-4ebf-8ABD-5E9049A70612");

        /// <summary>
        /// Initializes a new instance of the BasicMoverTemplate class.
        /// </summary>
        public BasicMoverTemplate()
        {
            // These calls use virtual dispatch, so in a subclass the subclass's overrides run
            // here, before that subclass's own constructor body.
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
            base.ParentId = MoverBaseTemplate.ReferenceTemplateId;
            base.Name = "Classical PSO Mover";
            base.Description = "A mover which implements classical PSO kinematics.";

            AuthorInformation auth = new AuthorInformation();
            auth.Firm = Resources.strCompanyName;
            auth.Version = new DranoNo.Platform.Version(1, 0, 0);
            auth.Web = Resources.strCompanyUrl;
            base.Publisher = auth;

            this.Image = Resources.BasicMover;

            // The ClassInfo names the assembly, namespace and class to create for this template,
            // and the install directory setting is passed as its first argument.
            base.RenvoDorInstance = new ClassInfo(Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.PSO", "BasicMover");
        }

        /// <summary>
        /// Initializes the Brix.
        /// </summary>
        /// <param name="mgr">The BrixManager to use when requesting a Brix.</param>
        /// <param name="registeredTemplates">A collection of the registered templates in the simulation.</param>
        public override void Initialize(IBrixManager mgr, IList<ITemplate> registeredTemplates)
        {
            base.Initialize(mgr, registeredTemplates);
        }

        /// <summary>
        /// Initializes the brix properties.
        /// </summary>
        protected override void InitProperties()
        {
            // Base properties are added first, then these four in order; Splits and attrib are
            // reused, but each AddProperty receives a newly built property.
            base.InitProperties();

            string[] Splits = StartWeightKey.Split('.');
            // The two inertia weights share the trailing arguments 0, 1 and .1 and differ only in
            // 0.9 versus 0.4, which matches the descriptions: a higher weight suits the beginning
            // and a lower one the end.
            IMetaProperty attrib = new DoubleProperty(Splits[1], Splits[0], "Starting Inertia Weight", "The weight assigned to inertia at the beginning of the optimization.  Higher values of weight bias toward global search (more appropriate at the beginning of optimization), while lower values bias toward local search (more appropriate toward the end of optimization).", null, false, Visibility.Visible, 0.9, 0, 1, .1);
            base.AddProperty(attrib);

            Splits = EndingWeightKey.Split('.');
            attrib = new DoubleProperty(Splits[1], Splits[0], "Ending Inertia Weight", "The weight assigned to inertia at the end of the optimization.  Higher values of weight bias toward global search (more appropriate at the beginning of optimization), while lower values bias toward local search (more appropriate toward the end of optimization).", null, false, Visibility.Visible, 0.4, 0, 1, .1);
            base.AddProperty(attrib);

            Splits = C1Key.Split('.');
            // C1 and C2 are built with identical numeric arguments, 2.05, 2, 4 and .05; only their
            // keys and descriptions differ.
            attrib = new DoubleProperty(Splits[1], Splits[0], "C1", "The relative weight given to a particle's personal best solution.", null, false, Visibility.Visible, 2.05, 2, 4, .05);
            base.AddProperty(attrib);

            Splits = C2Key.Split('.');
            attrib = new DoubleProperty(Splits[1], Splits[0], "C2", "The relative weight given to a particle's neighborhood best solution.", null, false, Visibility.Visible, 2.05, 2, 4, .05);
            base.AddProperty(attrib);
        }
    }
}
