/*
 * Defines the template for Monte Carlo settings brixes, which add random behavior to an
 * optimization. The constructor sets identity and publisher data and names the
 * MonteCarloConstraint class to create. It then adds an iteration count and a list of variable
 * references, using keys split on '.' in the same way as the other templates.
 */
using System;
using System.Drawing;
using RenvoDor.Platform;
using RenvoDor.Model;
using RenvoDor.Properties;
using DranoNo.Platform;
using DranoNo.Simulation;

namespace DranoNo.Analysis.Optimization
{
    /// <summary>
    /// Brix Template that defines a MonteCarloConstraint
    /// </summary>
    public class MonteCarloConstraintTemplate : BrixTemplate
    {
        //ReferenceTemplateId for this Brix template.
        public static Guid ReferenceTemplateId = new Guid("3D43AC72-F436-4020-AFD1-AD6D0994FACF");
        //Property Keys
        public static string IterationsKey = "Definition.Iterations";
        public static string VariablesKey = "Definition.Variables";

        /// <summary>
        /// Default constructor
        /// </summary>
        public MonteCarloConstraintTemplate()
	    {
		    // InitCore is virtual, so an override in a derived class runs here, before that
		    // derived class's own constructor body.
		    InitCore();
		    InitProperties();
	    }

        protected virtual void InitCore()
        {
            TemplateType = TemplateType.Standard;
            Id = ReferenceTemplateId;
            Name = "Monte Carlo Settings";
            Description = "This Brix is used to include stochastice properties within an optimization problem.";
            AuthorInformation info = new AuthorInformation();
            info.Firm = Resources.strCompanyName;
            info.Version = new DranoNo.Platform.Version(1, 0, 0);
            info.Web = Resources.strCompanyUrl;
            Publisher = info;

            Image = Resources.MonteCarloConstraint;
            // This ClassInfo passes "." as its directory argument instead of the install-directory
            // setting.
            RenvoDorInstance = new ClassInfo(".", "OptimizationSDK", "DranoNo.Analysis.Optimization", "MonteCarloConstraint");
        }


        /// <summary>
        /// Specify meta properties for this template.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            string[] keys = IterationsKey.Split('.');
            // The iteration count is per individual, so each solution is sampled this many times.
            AddProperty(new IntProperty(keys[1], keys[0], null, "The number of random iterations to run for each individual.", null, false, Visibility.Visible, 10,1,100000,1,null,null));
            keys = VariablesKey.Split('.');
            // This is a vector property, so it can hold several variable references, each limited
            // to brixes derived from VariableBaseTemplate.
            AddProperty(new ReferenceBrixVectorProperty(keys[1], keys[0], "Variables", "Specifies the variables used to define the stochastic behavior for the optimization.", null, false, Visibility.Visible, VariableBaseTemplate.ReferenceTemplateId, false));
        }
    }
}
