/*
 * Defines the base template for recombination operators and registers one editable property, the
 * probability of recombination, which Recombinator.InitBrix later reads under the same key. The
 * parameterless constructor runs InitCore, then InitProperties. Subclasses such as
 * TwoPointCrossoverTemplate override InitCore to replace the Id, name and runtime class, and they
 * inherit this property.
 */
using System;
using System.Collections.Generic;

using DranoNo.Analysis;
using DranoNo.Analysis.Optimization;
using DranoNo.Platform;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Platform.Value;
using RenvoDor.Properties;

namespace DranoNo.Analysis.Optimization.EA {
public class RecombinatorTemplate : BrixTemplate {
  // the unique type identifier for this template
  public static Guid ReferenceTemplateId =
    new Guid("305CEC6B-D36C-472f-9864-62B034CA77F0");

	public static string ProbRecombinationKey = "Recombinator.ProbRecombination";

  // construction/initialization
  public RecombinatorTemplate() {
		InitCore();
		InitProperties();
  }

  /// <summary>
  /// Initializes a new instance of the RecombinatorTemplate using
  /// the specified definition data..
  /// </summary>
  /// <param name="definition">The definition data used to configure the template.</param>
  public RecombinatorTemplate(RenvoDor.Platform.Serialization.Brix definition) : base(definition) {
  }

  public override void Initialize(IBrixManager mgr, IList<ITemplate> registeredTemplates) {
		base.Initialize(mgr, registeredTemplates);
  }

	protected virtual void InitCore() {
		TemplateType = TemplateType.Standard;
    Id = ReferenceTemplateId;
		RenvoDorInstance = new ClassInfo(DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory,
		  "OptimizationSDK", "DranoNo.Analysis.Optimization", "OptSolutionGroup");
  }

  protected override void InitProperties() {
		IMetaProperty p;

	  // The key splits into "ProbRecombination" and "Recombinator". UniformCrossover compares a
	  // uniform draw with the value read back: with 0.7, a draw of 0.8 copies the parents
	  // unchanged and a draw of 0.4 mixes them.
	  p = new DoubleProperty(ProbRecombinationKey.Split(new char[] { '.' })[1],
				ProbRecombinationKey.Split(new char[] { '.' })[0],
				"Probability of Recombination",
				"The probability that two parents will undergo the recombination operation to produce new children.",
				null, false, Visibility.Visible, 1.0, 0.0, 1.0, 0.1, 2, null, null);
		AddProperty(p);
	}
}
}
