using System;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using DranoNo.Platform;

namespace DranoNo.Analysis.Optimization
{
    /// <summary>
    /// Defines the template for a Solution Evaluator.
    /// </summary>
    public class EvaluatorTemplate : BrixTemplate
    {
        /// <summary>
        /// Defines the reference template id.
        /// </summary>
        public static Guid ReferenceTemplateId = new Guid("{58A8A796-EF26-47dd-B651-B8BC1A5B531B}");

        /// <summary>
        /// Defines a template key for monte carlo constraint.
        /// </summary>
        public static string MonteCarloConstraintKey = "Definition.MCConstraint";

        /// <summary>
        /// Defines a template key for solver.
        /// </summary>
        public static string ScorerKey = "Definition.Solver";

        #region Constructors
        /// <summary>
        /// Creates a new EvaluatorTemplate.
        /// </summary>
        public EvaluatorTemplate()
        {
            // The base template keeps the default template type, while derived templates such as
            // the sim evaluator set BRIX themselves.
            TemplateType = default(TemplateType);
            // Derived templates point their ParentId at this id, so changing it breaks the
            // template hierarchy.
            Id = ReferenceTemplateId;
            Name = "Evaluator";

            AuthorInformation p = new AuthorInformation();
            p.Firm = "DranoNo";
            p.Version = new DranoNo.Platform.Version(3, 0, 0);
            p.Description = "Defines the base template for all evaluator Brix";
            this.Publisher = p;
            Image = Resources.Evaluator;
        }

        /// <summary>
        /// Creates a new EvaluatorTemplate through a dom.
        /// </summary>
        /// <param name="definition"></param>
        public EvaluatorTemplate(RenvoDor.Platform.Serialization.Brix definition) : base(definition)
        {
        }
        #endregion
    }
}
