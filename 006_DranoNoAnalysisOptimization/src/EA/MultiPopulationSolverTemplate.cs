using System;
using System.Drawing;

using RenvoDor;
using RenvoDor.Model;
using DranoNo;
using DranoNo.Platform;

namespace DranoNo.Analysis.Optimization.EA
{
    /// <summary>
    /// Concrete solver template with no tunable properties of its own; it is registered under
    /// SolverTemplate.
    /// </summary>
    public class MultiPopulationSolverTemplate : BrixTemplate
    {
        public static Guid ReferenceTemplateId = new Guid("A9BE0C2F-15A8-442f-BAD7-6FA5079E8BC5");

        #region [  Constructors  ]

        public MultiPopulationSolverTemplate()
        {
            InitCore();
            InitProperties();
        }

        #endregion

        private void InitCore()
        {
            // SELF here, where the base selector uses ABSTRACT.
            TemplateType = RenvoDor.Platform.TemplateType.SELF;
            Id = ReferenceTemplateId;
            Name = "Multi-Population Solver";
            ParentId = SolverTemplate.ReferenceTemplateId;
            AuthorInformation info = new AuthorInformation();
            info.Firm = "DranoNo";
            info.Version = new DranoNo.Platform.Version(3, 1, 0);
            info.Description = "Defines a multi-population solver for genetic algorithm optimization";
            Publisher = info;
            Image = Resources.Solver;
            RenvoDorInstance = new ClassInfo(Properties.Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.EA", "MultiPopulationSolver");
        }


        protected override void InitProperties()
        {
            base.InitProperties();
            // no properties currently attached
        }
    }
}
