using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using DranoNo.Simulation;
using DranoNo.Platform;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Platform.Value;
using RenvoDor.Properties;
using RenvoDor.Units;
using RenvoDor.Units.Value;

namespace DranoNo.Analysis.Optimization {
/// <summary>
/// Core template for groups of optimisation solutions, carrying the group size limit that derived
/// group templates inherit.
/// </summary>
public class OptSolutionGroupTemplate : BrixTemplate {
  public static Guid ReferenceTemplateId =
    new Guid("4324118F-9AAD-4fd3-B056-75EF085F905A");

  // property keys
	public static String MaxSizeKey = "Properties.MaxSize";

  public OptSolutionGroupTemplate() {
    InitCore();
    InitProperties();
  }

  /// <summary>
  /// Initializes a new instance of the OptSolutionGroupTemplate using
  /// the specified definition data.
  /// </summary>
  /// <param name="definition">The definition data used to configure the group.</param>
  public OptSolutionGroupTemplate(RenvoDor.Platform.Serialization.Brix definition) : base(definition) {
  }

  public override void Initialize(IBrixManager mgr, IList<ITemplate> registeredTemplates) {
    base.Initialize(mgr, registeredTemplates);
  }

  /// <summary>
  /// Sets the core template data of the OptSolutionGroup template.
  /// </summary>
  protected virtual void InitCore() {
    // Marked Standard and keeps its own Id; derived templates overwrite Id and point ParentId here.
    TemplateType = TemplateType.Standard;
    Id = ReferenceTemplateId;
  }


  /// <summary>
  /// Setups the optional properties of the OptSolutionGroup template.
  /// </summary>
  protected override void InitProperties() {
    base.InitProperties();
    IMetaProperty p;

		// MaxSize
		p = new IntProperty(MaxSizeKey.Split(new char[] { '.' })[1],
		  MaxSizeKey.Split(new char[] { '.' })[0],
			"Max Size",
			"The maximum number of solutions in this group.",
			null, false, Visibility.Visible, 10, 1, 100000, 1, null, null);
		// Max Size defaults to 10 and is limited to 1 through 100000 with a step of 1, so a group
		// never has zero capacity.
		AddProperty(p);
	}
}
}
