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
    /// Template for the uniform crossover operator; it adds no properties of its own to the
    /// recombinator template.
    /// </summary>
    public class UniformCrossoverTemplate : RecombinatorTemplate
    {
        /// <summary>
        /// The reference id of the template.
        /// </summary>
        public static Guid ReferenceTemplateId = new Guid("4D0D02BE-B2A8-43ee-BD6B-3DAAB1F909B4");

        /// <summary>
        /// Initializes a new instance of the UniformCrossoverTemplate class.
        /// </summary>
        public UniformCrossoverTemplate()
        {
            // InitCore runs before InitProperties so the identity is set first.
            this.InitCore();
            this.InitProperties();
        }

        /// <summary>
        /// Creates the template from a serialized definition.  Saving or Exporting the template will preserve the original serialization.
        /// </summary>
        /// <param name="definition">The serialized data that defines the Brix</param>
        public UniformCrossoverTemplate(RenvoDor.Platform.Serialization.Brix definition) : base(definition)
        {
        }

        /// <summary>
        /// Initializes the core class members.
        /// </summary>
        protected override void InitCore()
        {
            // Overrides the recombinator's identity with this template's id, name and publisher.
            base.Id = ReferenceTemplateId;
            base.TemplateType = RenvoDor.Platform.TemplateType.Standard;
            base.ParentId = RecombinatorTemplate.ReferenceTemplateId;
            base.Name = "Uniform Crossover";
            base.Description = "Uniform crossover operator.";

            AuthorInformation auth = new AuthorInformation();
            auth.Firm = Resources.strCompanyName;
            auth.Version = new DranoNo.Platform.Version(1, 0, 0);
            auth.Web = Resources.strCompanyUrl;
            base.Publisher = auth;

            this.Image = Resources.Crossover;

            // Points the runtime at the UniformCrossover class in the OptimizationSDK assembly;
            // the namespace and class name must match that class exactly.
            base.RenvoDorInstance = new ClassInfo(Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.EA", "UniformCrossover");
        }
   }
}
