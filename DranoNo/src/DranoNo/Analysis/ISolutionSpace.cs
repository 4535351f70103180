/*
 * Declares a list of value sets and the Guid of a solution decoder.
 */
using System;
using System.Collections.Generic;
using RenvoDor.Properties;
using RenvoDor.Model;

namespace DranoNo.Analysis
{
    public interface ISolutionSpace
    {
        IList<IValueSet> ValueSets { get; }
        Guid SolutionDecoderId { get; }
    }
}
