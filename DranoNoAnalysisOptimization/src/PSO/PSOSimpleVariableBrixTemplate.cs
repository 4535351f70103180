/*
 * Adapts the simple variable template for particle swarm use. InitCore keeps the base setup but
 * swaps in its own Id, parent link and the PSOVariable brix class. InitProperties registers a
 * Boundary Type choice built from the BoundaryType enum.
 */
using System;
using System.Collections.Generic;

using DranoNo.Analysis;
using DranoNo.Analysis.Optimization;
using DranoNo.Analysis.Optimization.PSO;
using DranoNo.Platform;
using DranoNo.SLX;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Platform.Value;
using RenvoDor.Properties;

namespace DranoNo.Analysis.Optimization.PSO {
public class PSOSimpleVariableBrixTemplate : SimpleVariableBrixTemplate {
  public static Guid ReferenceTemplateId =
    new Guid("BD099A65-5D30-4c79-A40F-998BE9A199C0");

  public PSOSimpleVariableBrixTemplate() {
  }

  protected override void InitCore() {
    // The base call must come first so that the assignments after it win over any the base makes
    // to the same members.
    base.InitCore();
    Id = ReferenceTemplateId;
    ParentId = SimpleVariableBrixTemplate.ReferenceTemplateId;
    BrixInstance     = new ClassInfo(DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory,
		  "OptimizationSDK", "DranoNo.Analysis.Optimization.PSO", "PSOVariable");
  }

  public override void Initialize(IBrixManager mgr, IList<ITemplate> registeredTemplates) {
    base.Initialize(mgr, registeredTemplates);
  }

  protected override void InitProperties() {
    // add boundary property
    string[] keyArray = "Definition.Boundary".Split(new char[] { '.' });
    // Enum.GetValues returns the members ordered by underlying value, so the choices appear in
    // that order. Adding a member to BoundaryType adds a choice with no change here, and STICK
    // stays the default.
    string[] enumArray = new string[Enum.GetValues(typeof(BoundaryType)).Length];
    int i = 0;
    foreach (BoundaryType boundary in Enum.GetValues(typeof(BoundaryType))) {
      enumArray[i++] = boundary.ToString();
    }
    AddProperty(new EnumProperty(keyArray[1], keyArray[0], "Boundary Type",
      "Determines how the values operate when they reach a boundary condition.",
      null, false, Visibility.Visible, enumArray, BoundaryType.STICK.ToString()));
  }
}
}
