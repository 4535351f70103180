/*
 * Expands the solution space handed over by the previous process into a solution group holding
 * every combination of its value sets' values. Initialize takes the decoder and the space from the
 * previous process when it is an ISolutionSpaceGenerator, and starts an empty group. Run, which
 * needs that space, starts the recursion with no partial solution. AppendValueToCase walks the
 * value sets in order, branching once per value that Values yields and copying the partial
 * solution for each branch. It adds a solution to the group once every value set has contributed.
 */
using DranoNo.Analysis;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DranoNo.Analysis.SolutionMatrix
{
    public class SMCaseProcess : NonModelProcess, ISolutionGroupInitProcess
    {
        #region ISolutionGroupInitProcess
        public ISolutionDecoder Decoder
        {
            get { return mDecoder; }
        }
        #endregion

        #region IProcess
        public ISolutionGroup SolutionGroup
        {
            get { return mSolutions; }
        }
        #endregion

        #region Members
        private ISolutionDecoder mDecoder;
        private ISolutionSpace mSpace;
        private ISolutionGroup mSolutions;
        private int mNumCases;
        #endregion

        #region Methods
        public override void Initialize(ProcessConfigData configData)
        {
            base.Initialize(configData);

            mSolutions = new SolutionGroup();
            ISolutionSpaceGenerator prev = configData.PreviousProcess as ISolutionSpaceGenerator;
            mDecoder = (prev == null) ? null : prev.Decoder;
            mSpace = (prev == null) ? null : prev.SolutionSpace;

            mNumCases = 0;
        }
        public override void Run()
        {
            if (Logger != null)
            {
                Logger.LogInformation("Cases", "Converting solution space into cases to process.", null);
            }
            AppendValueToCase(null, -1);
        }

        private void AppendValueToCase(Solution c, int callerVSIndex)
        {
            IValueSet vs = null;
            // The loop advances past the caller's index and skips null entries, leaving vs as the
            // next non-null value set, or null when none remain. The index is passed by value, so
            // each recursion level resumes after its caller's set.
            for (; (vs == null) && (++callerVSIndex < mSpace.ValueSets.Count); vs = mSpace.ValueSets[callerVSIndex]) ;

            // c is null here only when the space has no non-null value set, in which case no
            // solution is added.
            if (vs == null)
            {//reached the end of the set of vsets
                if (c != null)
                {
                    mSolutions.AddSolution(c);
                    mNumCases++;
                }
            }
            else
            {
                // Two value sets with values a, b and 1, 2, 3 yield six solutions in the order a1,
                // a2, a3, b1, b2, b3. A value set that yields no values ends every branch through
                // it, so no solution is produced at all.
                foreach (object value in Values(vs))
                {
                    // Each branch gets its own copy of the values so far, so sibling branches
                    // never share a Values list.
                    Solution cpy = new Solution();
                    cpy.SolutionDecoderId = mSpace.SolutionDecoderId;
                    if (c != null)
                    {
                        foreach (var val in c.Values)
                        {
                            cpy.Values.Add(val);
                        }
                    }
                    cpy.Values.Add(value);
                    AppendValueToCase(cpy, callerVSIndex);
                }
            }
        }

        /// <summary>
        /// The values a value set takes: each item of a collection; First to Last by Step (1 when
        /// not set) for a range; otherwise the reference value alone.
        /// </summary>
        private static IEnumerable<object> Values(IValueSet vs)
        {
            // A missing Mode, or one that is not a VariableMode, counts as None and falls through
            // to the reference value.
            VariableMode mode = vs[MetaValueSetKeys.Mode] is VariableMode ? (VariableMode)vs[MetaValueSetKeys.Mode] : VariableMode.None;
            IEnumerable items = vs[MetaValueSetKeys.Collection] as IEnumerable;
            if (mode == VariableMode.Collection && items != null)
            {
                foreach (object item in items)
                    yield return item;
            }
            else if ((mode == VariableMode.ContinuousRange || mode == VariableMode.DiscreteRange) && vs[MetaValueSetKeys.First] != null && vs[MetaValueSetKeys.Last] != null)
            {
                double first = Convert.ToDouble(vs[MetaValueSetKeys.First]);
                double last = Convert.ToDouble(vs[MetaValueSetKeys.Last]);
                double step = vs[MetaValueSetKeys.Step] != null ? Convert.ToDouble(vs[MetaValueSetKeys.Step]) : 1.0;
                // For first 0, last 1 and step 0.25 the quotient is 4, giving five values: 0,
                // 0.25, 0.5, 0.75 and 1. The 1e-9 keeps a quotient that lands just below a whole
                // number from losing the last value. A step of zero or less yields only First, and
                // Last below First gives a count of zero or less, so nothing is yielded.
                int count = step > 0 ? (int)Math.Floor((last - first) / step + 1e-9) + 1 : 1;
                for (int i = 0; i < count; i++)
                {
                    // For an Int value set each value is rounded to the nearest integer, so
                    // fractional steps can repeat or skip integers; with first 0 and step 0.5 the
                    // first three values are 0, 0 and 1.
                    if (vs.Type == RenvoDor.Properties.PropertyType.Int)
                        yield return (int)Math.Round(first + i * step);
                    else
                        yield return first + i * step;
                }
            }
            else
            {
                yield return vs.ReferenceValue;
            }
        }


        #endregion
    }
}
