/*
 * Builds the template for an evaluator that runs a simulation: the default constructor sets this
 * template's own id, parent id, name, publisher and class, then adds its properties, while the DOM
 * constructor only adds the properties. The two added properties are reference-brix properties
 * whose name and group come from splitting the dotted keys defined on EvaluatorTemplate.
 */
using System;
using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using DranoNo.Platform;
using RenvoDor.Platform;

namespace DranoNo.Analysis.Optimization
{
    /// <summary>
    /// Defines the template for a Solution Evaluator.
    /// </summary>
    public class SimEvaluatorTemplate : EvaluatorTemplate
    {
        /// <summary>
        /// Defines the reference template id.
        /// </summary>
        public static Guid ReferenceTemplateId = new Guid("{6CC09F9D-34ED-434d-BB4B-BA7FEF6EA9DF}");
        
        #region Constructors
        /// <summary>
        /// Creates a new SimEvaluatorTemplate.
        /// </summary>
        public SimEvaluatorTemplate() {
            
            InitCore();
            InitProperties();
        }

        /// <summary>
        /// Creates a new SimEvaluatorTemplate through a dom.
        /// </summary>
        /// <param name="definition"></param>
        public SimEvaluatorTemplate(RenvoDor.Platform.Serialization.Brix definition) : base(definition) {
            // InitCore is not called here, so the id, name and publisher are not set by this
            // constructor; only the properties are added.
            InitProperties();
        }

        #endregion

        #region Core methods

        private void InitCore() {
            TemplateType = TemplateType.Standard;
            Id = ReferenceTemplateId;
            // Records the base evaluator template's id as this template's parent.
            ParentId = EvaluatorTemplate.ReferenceTemplateId;
            Name = "Sim Evaluator";

            AuthorInformation p = new AuthorInformation();
            p.Firm = "DranoNo";
            p.Version = new DranoNo.Platform.Version(3, 1, 0);
            p.Description = "Defines an evaluator that runs a simulation as part of the evaluation process.";
            this.Publisher = p;
            Image = Resources.Evaluator;

            // Points the template at the SimEvaluator class in the DranoNo.Analysis.Optimization
            // namespace of OptimizationSDK.
            RenvoDorInstance = new ClassInfo(".", "OptimizationSDK", "DranoNo.Analysis.Optimization", "SimEvaluator");
        }

        /// <summary>
        /// Defines and initializes the properties
        /// </summary>
        protected override void InitProperties(){
            // Base properties are added first, so the two below come after them.
            base.InitProperties();

            // do we want monte carlo?
            string[] kInfo = EvaluatorTemplate.MonteCarloConstraintKey.Split('.');
            // "Definition.MCConstraint" splits into "Definition" and "MCConstraint"; the second
            // part is passed as the first argument and the first part as the second.
            AddProperty(new ReferenceBrixProperty(kInfo[1], kInfo[0], "Monte Carlo Constraint",
                "Adds Monte Carlo into the evaluation process.",
                null, false, default(Visibility), MonteCarloConstraintTemplate.ReferenceTemplateId, false));

            kInfo = EvaluatorTemplate.ScorerKey.Split('.');
            // "Definition.Solver" gives "Solver" and "Definition" in the same order, and the
            // property refers to scoring brix.
            AddProperty(new ReferenceBrixProperty(kInfo[1], kInfo[0],
                "Scoring Function", "Specifies the scoring function to use when evaluating a possible solution.",
                null, false, default(Visibility), ScoringTemplate.ReferenceTemplateId, false));
        }
        #endregion
    }
}
