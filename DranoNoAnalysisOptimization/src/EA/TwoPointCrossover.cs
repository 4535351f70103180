using System;
using System.Collections.Generic;
using DranoNo.Simulation.Random;
using DranoNo.Analysis.Optimization.Properties;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;
using RenvoDor.Properties;

namespace DranoNo.Analysis.Optimization.EA
{
	/// <summary>
	/// Recombinator that exchanges the values between two random points of two parent solutions.
	/// </summary>
	public class TwoPointCrossover : Recombinator
	{

		/// <summary>
		/// public constructor.
		/// </summary>
		public TwoPointCrossover() : base()
		{
		}

		#region IReproducer interface
		/// <summary>
		/// Recombine two solutions according to the crossover probability, if 
		/// recombination doesn't occur then copy each of the incoming solutions 
		/// to their respective new children.
		/// </summary>
		/// <param name="mom">The first solution to recombine</param>
		/// <param name="dad">The second solution to recombine</param>
		/// <param name="daughter">The daughter solution that results from recombination/copy</param>
		/// <param name="son">The son solution that results from recombination/copy</param>
		public override void Recombine(IOptSolution mom, IOptSolution dad, IOptSolution daughter, IOptSolution son )
		{
			// A number in the interval [0, 1) is returned, recombination will be successful 
			// only if the probability indicates a successful crossover. Otherwise copy the 
			// parents to the children.
            if (OptiLib.MT.NextDouble() > ProbRecombination)
			{
				// Copy the parents to the respective children.
				if( daughter != null )
				{
					// Without recombination, each child becomes a deep copy of one parent; a null
					// child is skipped.
					daughter.DeepCopy(mom);
				}
				
				if( son != null )
				{
					son.DeepCopy(dad);
				}

				return;
			}
			
			// Get the set of real values from each agent. Since each solution is a real
			// valued solution, we can assume these values represent real valued parameters.
            List<Object> pMomVals = mom.Values as List<Object>;
            // Recombination happens only when all four value lists are List<Object>; otherwise the
            // children are left unchanged.
            List<Object> pDadVals = dad.Values as List<Object>;
            List<Object> pNewDaughterVals = daughter.Values as List<Object>;
            List<Object> pNewSonVals = son.Values as List<Object>;
			
			// Recombination - swap values between two points in the two solutions. 
			// Produce two new items, "child" and "sib" in the process.
			if( pMomVals != null && pDadVals != null && pNewDaughterVals != null && pNewSonVals != null ) 
			{
				// The split points are drawn from the mother's length, so the father's list must
				// have at least as many values or GetRange throws.
				int iNumMomVal = pMomVals.Count;
								
				// With the given number of real values, pick some index.
                // The split points lie between genes, 0 to iNumMomVal: two distinct ones exist for
                // any number of genes (drawn below iNumMomVal - 1, one or two genes never ended).
                int iFirstIdx = OptiLib.MT.Next(iNumMomVal + 1);
                int iSecondIdx = iFirstIdx;

				// Find a second random index that does not match the first, when the range allows one.
				while( iFirstIdx == iSecondIdx && iNumMomVal > 0 )
				{
                    // Draws again until the second index differs from the first.
                    iSecondIdx = OptiLib.MT.Next(iNumMomVal + 1);
				}
					
				// Put the smallest of the two in firstIndex
				int iTemp;
				// Ordering the indices keeps every GetRange count non-negative.
				if( iSecondIdx < iFirstIdx )
				{
					iTemp = iFirstIdx;
					iFirstIdx = iSecondIdx;
					iSecondIdx = iTemp;
				}
				
				// Reset both children
				pNewDaughterVals.Clear();
				// Both children are cleared before refilling, so their previous values are
				// discarded.
				pNewSonVals.Clear();

				// DAUGHTER
				//

				// Assign values before iFirstIdx.
				List<Object> pNewChildDadVals = new List<Object>(pMomVals.GetRange(0, iFirstIdx));
				
				// Assign values between iFirstIdx and iSecondIdx
				List<Object> pNewSonDadVals = new List<Object>(pMomVals.GetRange(iFirstIdx, iSecondIdx - iFirstIdx));

				// Assign remaining values
				List<Object> pNewChildMomVals = new List<Object>(pMomVals.GetRange(iSecondIdx, iNumMomVal - iSecondIdx));

				//
				// SON
				
				// Assign values before iFirstIdx.
				List<Object> pNewSonMomVals = new List<Object>(pDadVals.GetRange(0, iFirstIdx));
				
				// Assign values between iFirstIdx and iSecondIdx
				List<Object> pNewChildMomVals2 = new List<Object>(pDadVals.GetRange(iFirstIdx, iSecondIdx - iFirstIdx));

				// Assign remaining values
				List<Object> pNewSonDadVals2 = new List<Object>(pDadVals.GetRange(iSecondIdx, iNumMomVal - iSecondIdx));
                
				// DAUGHTER
                //
				// Add real values to the child, values stay on this parents side of the split.
                //

				// Add values from 0 to iFirstIdx.
				pNewDaughterVals.AddRange(pNewChildDadVals);
				
				// Add values from iFirstIdx to iSecondIdx.
				pNewDaughterVals.AddRange(pNewChildMomVals2);

				// Add values from iSecondIdx to the end.
				pNewDaughterVals.AddRange(pNewChildMomVals);

                //
				// SON
                //
				// Add real values to the child, values SWAP on the opposite parents side of the split.
                //

				pNewSonVals.AddRange(pNewSonMomVals);
				// For example, with 6 values split at 1 and 4: the daughter gets mom[0], dad[1..3]
				// and mom[4..5], and the son gets dad[0], mom[1..3] and dad[4..5].
				pNewSonVals.AddRange(pNewSonDadVals);
				pNewSonVals.AddRange(pNewSonDadVals2);
				
				// Marks both children for re-evaluation, since their values changed.
				daughter.Evaluated = false;
                son.Evaluated = false;

			}
		}
		#endregion
	}
}
