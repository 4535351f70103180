/*
 * Declares a cloneable solution holding values and metrics, tied to a decoder by its Guid.
 */
using System;
using System.Collections.Generic;

namespace DranoNo.Analysis
{
    public interface ISolution : ICloneable
    {
        Guid Id { get; }
        IList<Object> Values { get; }
        Guid SolutionDecoderId { get; set; }
        IList<double> Metrics { get; }
        void DeepCopy(Object src);
    }
}
