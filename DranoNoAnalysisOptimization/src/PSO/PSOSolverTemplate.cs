/*
 * Defines the template for a particle swarm solver. The no-argument constructor sets the
 * template's identity, its parent, its publisher details and the class that instances use, then
 * declares two reference properties: one for an evaluator and one for a swarm. The other
 * constructor builds the template from a serialized definition through the base class only.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;

using DranoNo;
using RenvoDor;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using DranoNo.Platform;
using DranoNo.Analysis.Optimization;
#endregion

namespace DranoNo.Analysis.Optimization.PSO
{
	public class PSOSolverTemplate : BrixTemplate
	{
	    /// <summary>
	    /// Keys are "group.name" strings; InitProperties splits "Def.Eval" into ["Def", "Eval"], so
	    /// a key without a dot would make keyParts[1] throw IndexOutOfRangeException.
	    /// </summary>
	    public const string EvaluatorKey = "Def.Eval";
		public const string SwarmKey = "Def.Swarm";
	    public static Guid ReferenceTemplateId = new Guid("3390ECF9-9D0F-4a8a-8668-59BF9E96D1CB");
	    
	        public PSOSolverTemplate ()
	        {
	            this.InitCore ();
	            this.InitProperties ();
	        }
	
	        /// <summary>
	        /// Runs neither InitCore nor InitProperties, so the identity and properties come only
	        /// from the definition handled by the base.
	        /// </summary>
	        public PSOSolverTemplate (RenvoDor.Platform.Serialization.Brix definition) : 
			base(definition)
	        {
	        }
	
	        // Initialize call provided by platform
	        public override void Initialize (IBrixManager mgr, IList<ITemplate> registeredTemplates)
	        {
				base.Initialize (mgr, registeredTemplates);
	        }
	
	        private void InitCore ()
	        {
	            this.TemplateType = RenvoDor.Platform.TemplateType.Standard;
	            this.Id = PSOSolverTemplate.ReferenceTemplateId;
	            this.Name = "PSO Solver";
	            // Links this template beneath the general solver template through that template's
	            // id.
	            this.ParentId = SolverTemplate.ReferenceTemplateId;
	            AuthorInformation ai = new AuthorInformation ();
	            ai.Firm = "DranoNo";
	            ai.Version = new DranoNo.Platform.Version (3, 0, 0);
	            ai.Description = "Defines a standard solver for Particle Swarm optimization";
	            this.Publisher = ai;
	            this.Image = Resources.Solver;
	            // Points instances at the PSOSolver class in the DranoNo.Analysis.Optimization.PSO
	            // namespace, under the install directory from the settings.
	            this.RenvoDorInstance = new RenvoDor.Platform.ClassInfo (
					DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory,
					"OptimizationSDK",
					"DranoNo.Analysis.Optimization.PSO",
					"PSOSolver");
	        }
	
	        protected override void InitProperties ()
	        {
	            // The base properties are added first, and the evaluator and swarm references
	            // follow them.
	            base.InitProperties ();
				IMetaProperty prop;
				string[] keyParts = EvaluatorKey.Split('.');
				prop = new ReferenceBrixProperty(keyParts[1],
					keyParts[0], 
		            "Evaluator", 
		            "Identifies the evaluator used by the solver.",
		            null, false, Visibility.Visible, EvaluatorTemplate.ReferenceTemplateId, false);
		        this.AddProperty(prop);
				
				// keyParts is reused, and "Def.Swarm" splits into ["Def", "Swarm"].
				keyParts = SwarmKey.Split('.');
				prop = new ReferenceBrixProperty(keyParts[1],
					keyParts[0], 
		            "Swarm", 
		            "Identifies the swarm used by the solver.",
		            null, false, Visibility.Visible, SwarmTemplate.ReferenceTemplateId, false);
		        this.AddProperty(prop);
		        
	        }
	}
}
