/*
 * Registers a brix template that describes a simple genetic-algorithm solver. The constructor
 * first fills in identity, type, parent, publisher and the class to instantiate, then adds four
 * definition properties. Each property key is a dotted constant that is split on '.', and the part
 * after the dot is passed before the part before it. The keys are public constants, so other code
 * can look up the same strings.
 */
using System;
using RenvoDor.Platform;
using RenvoDor.Properties;
using RenvoDor.Model;
using DranoNo.Platform;
using DranoNo.Simulation;
using DranoNo.Simulation.Serialization;

namespace DranoNo.Analysis.Optimization.EA
{
    /// <summary>
    /// Defines SimpleGASolverTemplate
    /// </summary>
    public class SimpleGASolverTemplate : BrixTemplate
    {
        public const string ElitistKey = "Definition.Elitist";
        public const string MaxElitesKey = "Definition.MaxElites";
        public const string EvaluatorKey = "Definition.Eval";
        public const string PopulationKey = "Definition.Population";

		//ReferenceTemplateId for this sample Brix template.
		public static Guid ReferenceTemplateId = new Guid("E80A5E65-9678-46f1-8FA4-D272CC4206AD");

        /// <summary>
        /// Default constructor
        /// </summary>
        public SimpleGASolverTemplate()
        {
            InitCore();
            InitProperties();
        }

        private void InitCore()
        {
            TemplateType = TemplateType.Standard;
            Type = BrixType.Data;
            Id = ReferenceTemplateId;
		    Name = "Simple GA Solver";
            // Makes this template a child of SolverTemplate by pointing at that template's
            // reference id.
            ParentId = SolverTemplate.ReferenceTemplateId;
            AuthorInformation info = new AuthorInformation();
            info.Firm = "DranoNo";
            info.Version = new DranoNo.Platform.Version(3, 1, 0);
            info.Description = "Defines a simple solver for genetic algorithm optimization";
            Publisher = info;

            Image = Resources.Solver;
            // The solver class is found in the OptimizationSDK assembly under the install
            // directory from the settings, in the EA namespace.
            RenvoDorInstance = new ClassInfo(DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.EA", "SimpleGASolver");
        }

        /// <summary>
        /// Specify meta properties for this template.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            // For example, "Definition.Elitist" splits into ["Definition", "Elitist"], so keys[1]
            // is "Elitist" and keys[0] is "Definition".
            string[] keys = ElitistKey.Split('.');
            AddProperty(new BooleanProperty(keys[1], keys[0], null, "Sets the elitist flag for this solver.", null, false, Visibility.Visible, false));
            keys = MaxElitesKey.Split('.');
            AddProperty(new IntProperty(keys[1], keys[0], "Maximum Elites", "Sets the maximum number of elites.", null, false, Visibility.Visible, 100, 0, 1000000, 1, null, null));
            keys = EvaluatorKey.Split('.');
            // Only brixes built from EvaluatorTemplate can be chosen here, because the property is
            // tied to that template's reference id.
            AddProperty(new ReferenceBrixProperty(keys[1], keys[0], "Evaluator", "Identifies the evaluator used by the solver.", null, false, Visibility.Visible, EvaluatorTemplate.ReferenceTemplateId, false));
            keys = PopulationKey.Split('.');
            // The population reference is limited in the same way, here to PopulationTemplate.
            AddProperty(new ReferenceBrixProperty(keys[1], keys[0], "Population", "Identifies the population used by the solver.", null, false, Visibility.Visible, PopulationTemplate.ReferenceTemplateId, false));
        }

    }
}
