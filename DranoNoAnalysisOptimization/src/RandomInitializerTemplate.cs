namespace DranoNo.Analysis.Optimization
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using DranoNo.Analysis.Optimization.Properties;
    using DranoNo.Platform;
    using RenvoDor.Model;
    using RenvoDor.Platform;
    using RenvoDor.Properties;

    /// <summary>
    /// Represents a random initializer, which generates a collection of solutions at
    /// random points in the search space.
    /// </summary>
    public class RandomInitializerTemplate : InitializerBaseTemplate
    {
        #region Static fields

        static public Guid ReferenceTemplateId = new Guid("677F1031-0873-41ce-9414-CDFFB46DA43E");

        #endregion

        /// <summary>
        /// Initializes a new instance of the RandomInitlaizerTemplate class.
        /// </summary>
        public RandomInitializerTemplate()
        {
            // InitCore sets the id and metadata before InitProperties adds properties, so a
            // subclass that overrides InitCore still gets properties afterward.
            InitCore();

            // Always invoke last.  Provided incase sub-class re-implements InitCore.
            InitProperties();
        }

        /// <summary>
        /// Initializes a new instance of the RandomInitlaizerTemplate class.
        /// </summary>
        public RandomInitializerTemplate(RenvoDor.Platform.Serialization.Brix definition)
            : base(definition)
        {
        }

        #region Template initialization

        public override void Initialize(IBrixManager mgr, IList<ITemplate> registeredTemplates)
        {
            base.Initialize(mgr, registeredTemplates);
        }

        protected virtual void InitCore()
        {
            //Internal and external brix ID should be unique - therefore, the GUID is hardcoded for a brix type
            Id = ReferenceTemplateId;   
            // Links to the initializer base so this template is listed as a kind of initializer.
            ParentId = InitializerBaseTemplate.ReferenceTemplateId;

            // Brix properties.
            TemplateType = TemplateType.Standard;

            // General Brix properties.
            Name = "Random Initializer";
            Description = "Represents a random initializer, which generates a collection of solutions at random points in the search space.";

            // Author /Publisher section in BrixManager.
            AuthorInformation pub = new AuthorInformation();
            pub.Firm = Resources.strCompanyName;
            // The publisher version is fixed in code and is independent of the assembly version.
            pub.Version = new DranoNo.Platform.Version(3, 0, 0);
            pub.Web = Resources.strCompanyUrl;
            Publisher = pub;

            // Icon on search page.
            Image = Resources.RandomInitializer;

            // RenvoDor properties
            RenvoDorInstance = new ClassInfo(Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization", "RandomInitializer");
        }

        #endregion
    }
}
