/*
 * Pairs a list of value sets with a decoder identifier fixed at construction; the list starts
 * empty and callers fill it through ValueSets, which returns the same live list.
 */
using System;
using System.Collections.Generic;

namespace DranoNo.Analysis.Optimization.PSO
{
    public class PSOSolutionSpace : ISolutionSpace
    {
        private IList<IValueSet> mValueSets;
        private Guid mDecoderId;

        public PSOSolutionSpace(Guid decoderId)
        {
            mValueSets = new List<IValueSet>();
            mDecoderId = decoderId;
        }

        public IList<IValueSet> ValueSets
        {
            get { return mValueSets; }
        }

        public Guid SolutionDecoderId
        {
            get { return mDecoderId; }
        }
    }
}
