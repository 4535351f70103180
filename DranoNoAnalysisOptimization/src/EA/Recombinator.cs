/*
 * Base class for recombination operators. Subclasses supply Recombine, and this class holds the
 * probability of recombining. The probability defaults to 1.0 and InitBrix replaces it with the
 * value stored on the brix.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using DranoNo.Simulation;
using DranoNo.Simulation.Random;
using DranoNo.Simulation.Generic;
using RenvoDor.Model;

namespace DranoNo.Analysis.Optimization.EA {
public abstract class Recombinator : DranoNo.Simulation.RenvoDor , IRecombinator {
	// constants
	private const string RecombinatorProbRecombination = "Recombinator.ProbRecombination";

  // properties and types
  private static Dictionary<String, PropertyInfo> mKeyPropertyMap;

  // attributes
	private Double pRecombination;

	// methods
	public abstract void Recombine(IOptSolution mom, IOptSolution dad,
	  IOptSolution daughter, IOptSolution son);

	// construct/initialize
	protected Recombinator() {
		pRecombination = 1.0;

		// Init PropertyInfo mapping
		if (mKeyPropertyMap == null) {
			InitKeyPropertyMap();
		}
	}

	/// <summary>
	/// The map is static, so it is built once for all Recombinator subclasses, from the runtime
	/// type of whichever instance is constructed first.
	/// </summary>
	private void InitKeyPropertyMap() {
		if (mKeyPropertyMap == null) {
			mKeyPropertyMap = new Dictionary<String,PropertyInfo>();
			Type type = this.GetType();
			mKeyPropertyMap.Add(RecombinatorProbRecombination,
				type.GetProperty("ProbRecombination"));
		}
	}

  public override void InitBrix(IWorld world, IBrix brix) {
    base.InitBrix(world, brix);

    // The key equals RecombinatorTemplate.ProbRecombinationKey. Changing one without the other
    // breaks the lookup of the value the template registered.
    pRecombination = World.Converter.GetDoubleVal(brix, RecombinatorProbRecombination);
  }

	// accessors/mutators
	public double ProbRecombination {
		get { return pRecombination; }
		set { pRecombination = value; }
	}
}
}
