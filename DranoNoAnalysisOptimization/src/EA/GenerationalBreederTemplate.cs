namespace DranoNo.Analysis.Optimization.EA
{
    using System;
    using System.Drawing;
    using DranoNo.Platform;
    using DranoNo.Analysis.Optimization;
    using DranoNo.Analysis.Optimization.Properties;
    using RenvoDor.Properties;
    using RenvoDor.Platform;
    using RenvoDor.Model;

    /// <summary>
    /// Represents a standard GA breeder which uses a generational update scheme.
    ///</summary>
    public class GenerationalBreederTemplate : BreederBaseTemplate
    {
        #region Static fields

        static public Guid ReferenceTemplateId = new Guid("5DDF2683-9A94-4de5-9F7C-30EBF0020079");

        #endregion

        /// <summary>
        /// Initializes a new instance of the GenerationalBreederTemplate class.
        /// </summary>
        public GenerationalBreederTemplate()
        {
            // InitProperties is not called again here; the base constructor has already added the
            // properties, and InitCore only replaces identity and metadata.
            InitCore();
        }

        #region IInitialize Members

        protected virtual void InitCore()
        {
            Id = ReferenceTemplateId;        
            // Linking to the base template id makes this breeder inherit the recombinator, mutator
            // and selector properties defined there.
            ParentId = BreederBaseTemplate.ReferenceTemplateId;

            // General Brix properties.
            Name = "Generational Breeder";
            Description = "A generational GA breeder.";
            // Standard, unlike the Abstract type of the base, marks this as a concrete breeder that
            // can be placed in a model.
            TemplateType = TemplateType.Standard;

            // Author /Publisher section in BrixManager.
            AuthorInformation pub = new AuthorInformation();
            pub.Firm = Resources.strCompanyName;
            // The publisher version is fixed in code and is independent of the assembly version.
            pub.Version = new DranoNo.Platform.Version(1, 0, 0);
            pub.Web = Resources.strCompanyUrl;
            Publisher = pub;

            // Icon on search page.
            Image = Resources.Breeder;

            // RenvoDor properties.
            RenvoDorInstance = new ClassInfo(Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.EA", "GenerationalBreeder");
        }

          #endregion
    }
}
