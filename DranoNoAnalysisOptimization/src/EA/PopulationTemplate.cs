/*
 * Describes the Population brix template, which sits beneath the solution-group template, so a
 * population keeps the group's Max Size property and adds links to its problem variables,
 * initializer and breeder. The parameterless constructor runs InitCore to set identity, parent
 * link, publisher, image and runtime class, then InitProperties to register the editable
 * properties. The definition-based constructor instead passes stored data to the base. Initialize
 * only delegates to the base.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

using DranoNo.Analysis;
using DranoNo.Analysis.Optimization;
using DranoNo.Platform;
using DranoNo.SLX;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Platform.Value;
using RenvoDor.Properties;

namespace DranoNo.Analysis.Optimization.EA {
public class PopulationTemplate : OptSolutionGroupTemplate {
	// constants, properties and types
  public const string VariablesKey   = "Definition.Var";
  /// <summary>
  /// Each key holds two parts separated by a dot, and InitProperties splits it. "Definition.Init"
  /// gives "Init", passed first, and "Definition", passed second. A key with no dot would make
  /// index [1] throw IndexOutOfRangeException.
  /// </summary>
  public const string InitializerKey = "Definition.Init";
  public const string BreederKey     = "Definition.Breeder";

  // Unique Template identifier
  public static Guid ReferenceTemplateId =
    new Guid("153C668E-D70B-4233-AAD7-50DDE46D84E0");

	// construction/initialization
  public PopulationTemplate() {
    InitCore();
    InitProperties();
  }

  /// <summary>
  /// Initializes a new instance of the PopulationTemplate using
  /// the specified definition data.
  /// </summary>
  /// <param name="definition">The definition data used to configure the population.</param>
  public PopulationTemplate(RenvoDor.Platform.Serialization.Brix definition) : base(definition) {
  }

  protected override void InitCore() {
    Id          = ReferenceTemplateId;
    TemplateType = RenvoDor.Platform.TemplateType.Standard;
    // Id replaces the group template's Guid and ParentId points back to it, which places
    // Population beneath the group template.
    ParentId    = OptSolutionGroupTemplate.ReferenceTemplateId;
    Name        = "Population";
    Description = "A collection of solutions (individuals) for evolutionary algorithms.";

    AuthorInformation publisher = new AuthorInformation();
    publisher.Firm        = Resources.strCompanyName;
		publisher.Version     = new DranoNo.Platform.Version(1,0,0);
		publisher.Web         = Resources.strCompanyUrl;
    Publisher = publisher;

    Image = Resources.Population;

    RenvoDorInstance = new ClassInfo(DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory,
		  "OptimizationSDK", "DranoNo.Analysis.Optimization.EA", "Population");
  }

  public override void Initialize(IBrixManager mgr, IList<ITemplate> registeredTemplates) {
    base.Initialize(mgr, registeredTemplates);
  }

  protected override void InitProperties() {
    // The base call runs first, so the group's Max Size property is registered before the three
    // population references below.
    base.InitProperties();

    // Problem Space is a vector reference, so a population can name several variables, while
    // Initializer and Breeder take one reference each. Each one passes the ReferenceTemplateId of
    // the matching base template.
    AddProperty(new ReferenceBrixVectorProperty(
      VariablesKey.Split(new char[] { '.' })[1], VariablesKey.Split(new char[] { '.' })[0],
      "Problem Space", "Specifies the variables used to represent the problem space.",
      null, false, Visibility.Visible, VariableBaseTemplate.ReferenceTemplateId, false));

    AddProperty(new ReferenceBrixProperty(
      InitializerKey.Split(new char[] { '.' })[1], InitializerKey.Split(new char[] { '.' })[0],
      "Initializer", "Identifies the initializer used by the solver.",
      null, false, Visibility.Visible, InitializerBaseTemplate.ReferenceTemplateId, false));

    AddProperty(new ReferenceBrixProperty(
      BreederKey.Split(new char[] { '.' })[1], BreederKey.Split(new char[] { '.' })[0],
      "Breeder", "Identifies the breeder used by the solver.",
      null, false, Visibility.Visible, BreederBaseTemplate.ReferenceTemplateId, false));
  }
}
}
