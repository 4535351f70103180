namespace DranoNo.Analysis.Optimization.EA
{
    using System;
    using DranoNo.Platform;
    using DranoNo.Analysis;
    using DranoNo.Analysis.Value;
    using RenvoDor.Model;
    using RenvoDor.Platform;
    using RenvoDor.Properties;
    using DranoNo.Analysis.Optimization.Properties;

    /// <summary>
    /// Defines the template for the distribution-based mutation operator.
    /// </summary>
    public class DistributionMutatorTemplate : MutatorTemplate
    {
        /// <summary>
        /// The reference id of the template.
        /// </summary>
        public static Guid ReferenceTemplateId = new Guid("9B3DE01B-8C6A-45f3-AF0F-3522440127D8");

        /// <summary>
        /// Initializes a new instance of the DistributionMutatorTemplate class.
        /// </summary>
        public DistributionMutatorTemplate()
        {
            // The base MutatorTemplate constructor has already run InitCore and InitProperties
            // through virtual dispatch; running them again here sets the same values, and the
            // probability property's second registration is ignored, as its key is already held.
            this.InitCore();
            this.InitProperties();
        }

        /// <summary>
        /// Initializes the core class members.
        /// </summary>
        protected override void InitCore()
        {
            base.Id = ReferenceTemplateId;
            // The parent id is the mutator template's id, while the Id field itself is replaced by
            // this template's own id.
            base.ParentId = MutatorTemplate.ReferenceTemplateId;
            // Changes the base template type from Abstract to Standard.
            base.TemplateType = TemplateType.Standard;
            base.Name = "Distribution Mutator";
            base.Description = "Distribution mutation operator.";

            AuthorInformation auth = new AuthorInformation();
            auth.Firm = Resources.strCompanyName;
            auth.Version = new DranoNo.Platform.Version(1, 0, 0);
            auth.Web = Resources.strCompanyUrl;
            base.Publisher = auth;

            this.Image = Resources.Mutator;

            // Points the runtime at the DistributionMutator class in the OptimizationSDK assembly;
            // the namespace and class name must match that class exactly.
            base.RenvoDorInstance = new ClassInfo(Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.EA", "DistributionMutator");
        }
    }
}
