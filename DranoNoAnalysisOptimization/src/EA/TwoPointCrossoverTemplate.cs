using System;
using System.Runtime.InteropServices;

using DranoNo.Analysis;
using DranoNo.Analysis.Optimization;
using DranoNo.Analysis.Optimization.PSO;
using DranoNo.Platform;
using DranoNo.Simulation;

using RenvoDor.Platform;

namespace DranoNo.Analysis.Optimization.EA {
/// <summary>
/// Template for the two point crossover operator, which inherits the recombination probability
/// property.
/// </summary>
public class TwoPointCrossoverTemplate : RecombinatorTemplate {
  // the unique type identifier for this template
  public static Guid ReferenceTemplateId =
    new Guid("C88B3685-7A08-4b76-ABAD-6C882562CCD1");

  // construction/initialization
  public TwoPointCrossoverTemplate() {
		// Runs the override InitCore, so this template's Id and runtime class replace those set by
		// the base.
		InitCore();
		InitProperties();
  }

  /// <summary>
  /// Initializes a new instance of the TwoPointCrossoverTemplate using
  /// the specified definition data..
  /// </summary>
  /// <param name="definition">The definition data used to configure the template.</param>
  public TwoPointCrossoverTemplate(RenvoDor.Platform.Serialization.Brix definition) : base(definition) {
  }

  protected override void InitCore() {
    Id = ReferenceTemplateId;
    TemplateType = RenvoDor.Platform.TemplateType.Standard;

		// ParentId links this template to the recombinator template so it counts as a
		// recombinator.
		ParentId    = RecombinatorTemplate.ReferenceTemplateId;
    Name        = "Two Point Crossover";
    Description = "Two point crossover operator.";

    AuthorInformation publisher = new AuthorInformation();
    publisher.Firm        = Resources.strCompanyName;
		publisher.Version     = new DranoNo.Platform.Version(1,0,0);
		publisher.Web         = Resources.strCompanyUrl;
    Publisher = publisher;

    Image = Resources.Crossover;

    // Runtime class is TwoPointCrossover, loaded from the configured install directory.
    RenvoDorInstance = new ClassInfo(DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory,
		  "OptimizationSDK", "DranoNo.Analysis.Optimization.EA", "TwoPointCrossover");
  }
}
}
