/*
 * Configures the template for PSO variables. It builds on the general variable template, replaces
 * the id, the parent id and the instance class with PSO values, and adds an enum property whose
 * options are the names of all BoundaryType values, with STICK as the default.
 */
using System;

using DranoNo;
using DranoNo.Platform;
using RenvoDor;
using RenvoDor.Platform;
using RenvoDor.Model;
using RenvoDor.Topology;
using RenvoDor.Properties;
using RenvoDor.Constraints;
using RenvoDor.Constraints.Requirements;
using RenvoDor.Sets;
using RenvoDor.Sorting;

namespace DranoNo.Analysis.Optimization.PSO
{
	public class PSOVariableBrixTemplate : VariableBrixTemplate
	{
	    /// <summary>
	    /// Split on '.' into ["Definition", "Boundary"]; the second part is passed first.
	    /// </summary>
	    public const string BoundaryTypeKey = "Definition.Boundary";
		public static Guid ReferenceTemplateId = new Guid("6D1B902D-A423-4849-8B65-2376D4C0A89A");
	    
	    public PSOVariableBrixTemplate()
	    {
	    }
	    
	    protected override void InitCore()
	    {
	        base.InitCore ();
	        // base.InitCore runs first, so these assignments replace whatever values the base set.
	        this.Id = PSOVariableBrixTemplate.ReferenceTemplateId;
	        this.ParentId = VariableBrixTemplate.ReferenceTemplateId;
	        this.BrixInstance = new RenvoDor.Platform.ClassInfo(DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory,
				"OptimizationSDK",
				"DranoNo.Analysis.Optimization.PSO",
				"PSOVariable");
	    }
	
	    /// <summary>
	    /// Only the boundary property is added here; base.InitProperties is not called.
	    /// </summary>
	    protected override void InitProperties()
	    {
	        // boundary type
	        string[] varIds = BoundaryTypeKey.Split('.');
	        // The array is sized to the enum's value count and filled in the order Enum.GetValues
	        // returns, so every value gets exactly one slot.
	        string[] options = new string[Enum.GetValues(typeof(DranoNo.Analysis.Optimization.PSO.BoundaryType)).Length];
		    int i = 0;
	        foreach(DranoNo.Analysis.Optimization.PSO.BoundaryType type in Enum.GetValues(typeof(DranoNo.Analysis.Optimization.PSO.BoundaryType)))
	            options[i++] = type.ToString(); 
	        // The default is STICK's name, which is always among the options because both come
	        // from the same enum.
	        base.AddProperty(
	            new EnumProperty(
	                varIds[1], varIds[0], 
	                "Boundary Type",
	                "Determines how the values operate when they reach a boundary condition.",
	                null, // class info
	                false, // required
	                Visibility.Visible, 
	                options,
	                DranoNo.Analysis.Optimization.PSO.BoundaryType.STICK.ToString()));
	    }
	}
}
