/*
 * Describes selection operators as templates: an abstract "Selector" entry and two standard
 * tournament variants whose ParentId points at it. Each concrete constructor runs InitCore, which
 * sets identity, publisher, image and the ClassInfo naming the runtime class, and then
 * InitProperties, which registers two user-editable settings. Both variants declare the same keys,
 * labels, defaults and ranges, so the selectors they describe read the same setting names. Only
 * Id, name, description and runtime class differ between them.
 */
using System;
using System.Drawing;

using RenvoDor;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using DranoNo.Platform;

namespace DranoNo.Analysis.Optimization.EA
{
    public class BaseSelectorTemplate : BrixTemplate
    {
        // Included to allow searches... optional
        public static Guid ReferenceTemplateId = new Guid("46B09C21-7CF2-4527-A06F-0E6F909300D8");

        #region [  Constructors  ]

        public BaseSelectorTemplate()
        {
            // InitCore is virtual, so when a derived template is built this call runs the derived
            // override, not the body below.
            InitCore();
        }
        #endregion

        // Initializes only the core, or 'intrinsic' properties of the brix file
        protected virtual void InitCore()
        {
            // Derived overrides don't call base.InitCore, so this Abstract type, this Id and this
            // name apply only to the base template itself.
            TemplateType = RenvoDor.Platform.TemplateType.Abstract;
            // hardcoded here
            Id = ReferenceTemplateId;
            Name = "Selector";
        }
    }

    public class TournamentSelectionTemplate : BaseSelectorTemplate
    {
        /// <summary>
        /// Each key has the form group.name. InitProperties splits it on the dot, so
        /// "Selector.TournamentSize" yields "Selector" at index 0 and "TournamentSize" at index 1,
        /// which are passed as the first two arguments in the order index 1, then index 0.
        /// </summary>
        public static string SelectorTournamentSizeKey = "Selector.TournamentSize";
        public static string SelectorProbBestKey = "Selector.ProbBest";

        // Included to allow searches... optional
        public static Guid ReferenceTemplateId = new Guid("3C5F1594-9CF9-4d6e-A409-4B3575C3251C");

        #region [  Constructors  ]

        public TournamentSelectionTemplate()
        {
            // The base constructor has already run this override once through its virtual call.
            // This second call repeats the same assignments with a fresh AuthorInformation.
            InitCore();
            // Runs after InitCore, so the properties are added to a template whose Id and ParentId
            // are already set.
            InitProperties();
        }
        #endregion

        // Initializes only the core, or 'intrinsic' properties of the brix file
        protected override void InitCore()
        {
            // hardcoded here
            Id = ReferenceTemplateId;
            // The qualified name picks the base class's Id, because this class's own static
            // ReferenceTemplateId hides it under the same name.
            ParentId = BaseSelectorTemplate.ReferenceTemplateId;
            Name = "Tournament Selection Operator";
            Description = "A selector which implements basic tournament selection.";
            TemplateType = RenvoDor.Platform.TemplateType.Standard;
            // setup publisher
            AuthorInformation publisher = new AuthorInformation();
            publisher.Firm = Resources.strCompanyName;
            publisher.Version = new DranoNo.Platform.Version(1, 0, 0);
            publisher.Web = Resources.strCompanyUrl;
            Publisher = publisher;
            Image = Resources.Selection;
            // The runtime class is given only as the string "TournamentSelection", so renaming
            // that class means changing this argument too.
            RenvoDorInstance = new ClassInfo(DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.EA", "TournamentSelection");
        }

        protected override void InitProperties()
        {
            // Tournament size is an integer from 2 to 10000, with default 2 and step 1.
            IMetaProperty newProp = new RenvoDor.Properties.IntProperty(
                SelectorTournamentSizeKey.Split('.')[1],
                SelectorTournamentSizeKey.Split('.')[0],
                "Tournament Size",
                "The number of solutions to participate in the tournament.",
                null, // classinfo
                false, // isConstant
                Visibility.Visible, // Visibility
                2, // default
                2, // min
                10000, // max
                1, // smallstep
                null, // list of state names
                null // units
            );
            AddProperty(newProp);
            // Pbest is a double from 0 to 1 with default 1.0 and step 0.1, shown with 2 decimals.
            // Unlike the integer property, its argument list carries an extra precision entry.
            newProp = new RenvoDor.Properties.DoubleProperty(
                SelectorProbBestKey.Split('.')[1],
                SelectorProbBestKey.Split('.')[0],
                "Pbest",
                "The probability that the selector will choose the best solution playing in the tournament.",
                null, // classinfo
                false, // isConstant
                Visibility.Visible, // Visibility
                1.0, // default
                0, // min
                1.0, // max
                0.1, // smallstep
                2,  // precision
                null, // list of state names
                null // units
                );
            AddProperty(newProp);
        }
    }

    /// <summary>
    /// Carries the same two settings as the tournament template, under its own Id and runtime
    /// class.
    /// </summary>
    public class MultiMetricTournamentSelectionTemplate : BaseSelectorTemplate
    {
        public static string SelectorTournamentSizeKey = "Selector.TournamentSize";
        public static string SelectorProbBestKey = "Selector.ProbBest";

        // Included to allow searches... optional
        public static Guid ReferenceTemplateId = new Guid("A7F1E132-3C4D-42e1-AC56-6087C0DEFA1C");

        #region [  Constructors  ]

        public MultiMetricTournamentSelectionTemplate()
        {
            // As in the tournament template, the base constructor has already run this override
            // once.
            InitCore();
            InitProperties();
        }
        #endregion

        // Initializes only the core, or 'intrinsic' properties of the brix file
        protected override void InitCore()
        {
            // hardcoded here
            Id = ReferenceTemplateId;
            ParentId = BaseSelectorTemplate.ReferenceTemplateId;
            TemplateType = RenvoDor.Platform.TemplateType.Standard;
            Name = "Multi-Metric Tournament Selection Operator";
            Description = "A selector which implements tournament selection sequentially over all metrics.";
            // setup publisher
            AuthorInformation publisher = new AuthorInformation();
            publisher.Firm = Resources.strCompanyName;
            publisher.Version = new DranoNo.Platform.Version(1, 0, 0);
            publisher.Web = Resources.strCompanyUrl;
            Publisher = publisher;
            Image = Resources.Selection;
            // Points at the MultiMetricTournamentSelection runtime class by name.
            RenvoDorInstance = new ClassInfo(DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.EA", "MultiMetricTournamentSelection");
        }

        protected override void InitProperties()
        {
            // This definition matches the tournament template's field for field, so a change to a
            // range or default there leaves the two templates different unless it is repeated
            // here.
            IMetaProperty newProp = new RenvoDor.Properties.IntProperty(
                SelectorTournamentSizeKey.Split('.')[1],
                SelectorTournamentSizeKey.Split('.')[0],
                "Tournament Size",
                "The number of solutions to participate in the tournament.",
                null, // classinfo
                false, // isConstant
                Visibility.Visible, // Visibility
                2, // default
                2, // min
                10000, // max
                1, // smallstep
                null, // list of state names
                null // units
            );
            AddProperty(newProp);
            newProp = new RenvoDor.Properties.DoubleProperty(
                SelectorProbBestKey.Split('.')[1],
                SelectorProbBestKey.Split('.')[0],
                "Pbest",
                "The probability that the selector will choose the best solution playing in the tournament.",
                null, // classinfo
                false, // isConstant
                Visibility.Visible, // Visibility
                1.0, // default
                0, // min
                1.0, // max
                0.1, // smallstep
                2,  // precision
                null, // list of state names
                null // units
                );
            AddProperty(newProp);
        }
    }
}
