/*
 * Describes a multi-population solver for the palette: it points at the IslandGASolver class and
 * hangs under SolverTemplate. The constructor sets the template's identity first, then builds its
 * properties. There are three reference properties: an evaluator, a vector of populations and a
 * migrator. Each one takes its group and name from a dotted key constant.
 */
using System;
using System.Drawing;

using RenvoDor;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using DranoNo;
using DranoNo.Platform;

namespace DranoNo.Analysis.Optimization.EA
{
    /// <summary>
    /// Concrete solver template of the island solver (IslandGASolver): its populations, evaluator
    /// and migrator; it is registered under SolverTemplate.
    /// </summary>
    public class MultiPopulationSolverTemplate : BrixTemplate
    {
        public static Guid ReferenceTemplateId = new Guid("A9BE0C2F-15A8-442f-BAD7-6FA5079E8BC5");
        /// <summary>
        /// Split at the dot, "Definition" becomes the group (keys[0]) and the part after it the
        /// property name (keys[1]).
        /// </summary>
        public const string EvaluatorKey = "Definition.Eval";
        public const string PopulationsKey = "Definition.Populations";
        public const string MigratorKey = "Definition.Migrator";

        #region [  Constructors  ]

        public MultiPopulationSolverTemplate()
        {
            InitCore();
            InitProperties();
        }

        #endregion

        private void InitCore()
        {
            // Standard: offered by the palette, where the base selector is Abstract.
            TemplateType = RenvoDor.Platform.TemplateType.Standard;
            Id = ReferenceTemplateId;
            Name = "Multi-Population Solver";
            ParentId = SolverTemplate.ReferenceTemplateId;
            AuthorInformation info = new AuthorInformation();
            info.Firm = "DranoNo";
            info.Version = new DranoNo.Platform.Version(3, 1, 0);
            info.Description = "Defines a multi-population solver for genetic algorithm optimization";
            Publisher = info;
            Image = Resources.Solver;
            // The runtime class is located by the install directory setting, the OptimizationSDK
            // assembly name, its namespace and IslandGASolver.
            RenvoDorInstance = new ClassInfo(DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.EA", "IslandGASolver");
        }


        protected override void InitProperties()
        {
            // Properties from the base template are added before the three references below.
            base.InitProperties();
            // The populations (islands), the evaluator that scores them and the migrator between them.
            string[] keys = EvaluatorKey.Split('.');
            AddProperty(new ReferenceBrixProperty(keys[1], keys[0], "Evaluator", "Identifies the evaluator used by the solver.", null, false, Visibility.Visible, EvaluatorTemplate.ReferenceTemplateId, false));
            keys = PopulationsKey.Split('.');
            // A vector reference, so the solver can hold several PopulationTemplate brix rather
            // than one.
            AddProperty(new ReferenceBrixVectorProperty(keys[1], keys[0], "Populations", "Identifies the populations the solver breeds.", null, false, Visibility.Visible, PopulationTemplate.ReferenceTemplateId, false));
            keys = MigratorKey.Split('.');
            // The migrator reference is restricted to RingMigratorTemplate's id.
            AddProperty(new ReferenceBrixProperty(keys[1], keys[0], "Migrator", "Identifies the migrator between the populations.", null, false, Visibility.Visible, RingMigratorTemplate.ReferenceTemplateId, false));
        }
    }
}
