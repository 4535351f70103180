/*
 * ARPSOMoverTemplate registers the ARPSO mover as a child of the mover base template. It fills in
 * identity, publisher and image, and names the runtime class ARPSOMover. It then adds six double
 * properties: starting and ending inertia weights, C1, C2, and low and high diversity thresholds.
 * The constructor runs InitCore and then InitProperties.
 */
using System;
using System.Collections.Generic;

using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;

namespace DranoNo.Analysis.Optimization.PSO
{
    /// <summary>
    /// Template for a mover implementing attractive-repulsive swarm kinematics.
    /// </summary>
    public class ARPSOMoverTemplate : MoverBaseTemplate
    {
        /// <summary>
        /// Each key has the form "Group.Name". InitProperties splits it on '.' and passes the
        /// second part as the property's first argument and the first part as its second.
        /// </summary>
        public static string StartWeightKey = "Mover.StartingWeight";
        public static string EndingWeightKey = "Mover.EndingWeight";
        public static string C1Key = "Mover.ParamC1";
        public static string C2Key = "Mover.ParamC2";
        public static string LowDiversityKey = "Mover.LowDiversity";
        public static string HighDiversityKey = "Mover.HighDiversity";

        /// <summary>
        /// The `new` keyword hides MoverBaseTemplate.ReferenceTemplateId. InitCore uses this value
        /// as Id and the base value as ParentId, which links the two templates.
        /// </summary>
        public new static Guid ReferenceTemplateId = new Guid("7E21660D-D515-465e-AB93-AF595F1B4EFE");

        /// <summary>
        /// The MoverBaseTemplate constructor has already set Id to the base id. InitCore, called
        /// next, replaces it with this template's id.
        /// </summary>
        public ARPSOMoverTemplate()
          : base()
        {
            InitCore();
            InitProperties();
        }

        protected virtual void InitCore()
        {
            Id = ReferenceTemplateId;
            TemplateType = RenvoDor.Platform.TemplateType.Standard;
            ParentId = MoverBaseTemplate.ReferenceTemplateId;
            Name = "Attractive Repulsive PSO (ARPSO) Mover";
            Description = "A mover which implements attractive-repulsive PSO kinematics.";

            DranoNo.Platform.AuthorInformation author = new DranoNo.Platform.AuthorInformation();
            author.Firm = Resources.strCompanyName;
            author.Version = new DranoNo.Platform.Version(1, 0, 0);
            author.Web = Resources.strCompanyUrl;
            Publisher = author;

            Image = Resources.ARPSOMover;
            // The install directory, "OptimizationSDK", the namespace and the class name
            // ARPSOMover together identify the mover class behind this template.
            RenvoDorInstance = new ClassInfo(Optimization.Properties.Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.PSO", "ARPSOMover");
        }

        /// <summary>
        /// Adds nothing to the base initialization.
        /// </summary>
        public override void Initialize(DranoNo.Platform.IBrixManager mgr, IList<ITemplate> registeredTemplates)
        {
            base.Initialize(mgr, registeredTemplates);
        }

        protected override void InitProperties()
        {
            // The base properties are added first, and the six mover properties follow them.
            base.InitProperties();

            string[] key = StartWeightKey.Split('.');
            // The start weight defaults to 0.9 and the end weight to 0.4. By the descriptions,
            // this moves the search from global to local over the run, and both are limited to
            // 0.0–1.0.
            IMetaProperty prop = new DoubleProperty(key[1], key[0], "Starting Inertia Weight",
                "The weight assigned to inertia at the beginning of the optimization.  Higher values of weight bias toward global search (more appropriate at the beginning of optimization), while lower values bias toward local search (more appropriate toward the end of optimization).",
                null, false, Visibility.Visible, 0.9, 0.0, 1.0, 0.1, 2, null, null);
            AddProperty(prop);

            key = EndingWeightKey.Split('.');
            prop = new DoubleProperty(key[1], key[0], "Ending Inertia Weight",
                "The weight assigned to inertia at the end of the optimization.  Higher values of weight bias toward global search (more appropriate at the beginning of optimization), while lower values bias toward local search (more appropriate toward the end of optimization).",
                null, false, Visibility.Visible, 0.4, 0.0, 1.0, 0.1, 2, null, null);
            AddProperty(prop);

            key = C1Key.Split('.');
            // C1 and C2 share a default of 2.0 and a range of 0.0–4.0, and they weight the
            // personal best and the neighborhood best.
            prop = new DoubleProperty(key[1], key[0], "C1",
                "The relative weight given to a particle's personal best solution.",
                null, false, Visibility.Visible, 2.0, 0.0, 4.0, 0.1, 2, null, null);
            AddProperty(prop);

            key = C2Key.Split('.');
            prop = new DoubleProperty(key[1], key[0], "C2",
                "The relative weight given to a particle's neighborhood best solution.",
                null, false, Visibility.Visible, 2.0, 0.0, 4.0, 0.1, 2, null, null);
            AddProperty(prop);

            key = LowDiversityKey.Split('.');
            // The two diversity thresholds have no practical upper limit (double.MaxValue), unlike
            // the bounded weights. Both default to 1.0.
            prop = new DoubleProperty(key[1], key[0], "Low Diversity",
                "The threshold value of swarm diversity below which kinematics will flip to being repulsive (if currently attractive).",
                null, false, Visibility.Visible, 1.0, 0.0, double.MaxValue, 0.1, 3, null, null);
            AddProperty(prop);

            key = HighDiversityKey.Split('.');
            prop = new DoubleProperty(key[1], key[0], "High Diversity",
                "The threshold value of swarm diversity above which kinematics will flip to being attractive (if currently repulsive).",
                null, false, Visibility.Visible, 1.0, 0.0, double.MaxValue, 0.1, 3, null, null);
            AddProperty(prop);
        }
    }
}
