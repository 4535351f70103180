/*
 * Declares the abstract base solver brix template with a fixed id. The default constructor runs
 * InitCore and then InitProperties. The definition constructor runs neither.
 */
namespace DranoNo.Analysis.Optimization
{
    using System;
    using System.Collections.Generic;
    using DranoNo.Platform;
    using RenvoDor.Model;
    using RenvoDor.Platform;
    using RenvoDor.Properties;

    /// <summary>
    /// Solver Brix Template.
    /// </summary>
    public class SolverTemplate : BrixTemplate
    {
        #region Static fields

        static public Guid ReferenceTemplateId = new Guid("5A79FC90-D808-49ea-B3A6-C26AFFF31447");

        #endregion

        #region Methods

        public SolverTemplate()
        {
            // InitCore is virtual, so a subclass override runs here before properties are added.
            InitCore();
            InitProperties();
        }

        /// <summary>
        /// Building from a definition skips InitCore, so Id and TemplateType are not set by this
        /// class.
        /// </summary>
        public SolverTemplate(RenvoDor.Platform.Serialization.Brix definition)
            : base(definition)
        {
        }
        #endregion

        #region Template initialization

        public override void Initialize(IBrixManager mgr, IList<ITemplate> registeredTemplates)
        {
            base.Initialize(mgr, registeredTemplates);
        }

        protected override void InitProperties()
        {
            base.InitProperties();
        }
        #endregion
      

        protected virtual void InitCore()
        {
            // Abstract: a base template that concrete solver templates derive from.
            TemplateType = TemplateType.Abstract;

            // Brix properties.
            Id = ReferenceTemplateId;
        }
    }
}
