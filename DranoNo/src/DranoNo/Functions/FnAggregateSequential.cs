/*
 * Collects every argument passed to it, in arrival order, and returns them as an array; Reset
 * starts a new empty list. Instances are numbered per closed generic type, and the Id is derived
 * from the family's Id and the concrete type.
 */
using System;
using System.Collections.Generic;

namespace DranoNo.Functions
{
    public class FnAggregateSequential<Result> : FunctionSequential<Result[], Result>
    {
        //------------------------------------------------------------------------
        public override IFunctionFamily Family { get { return family; } }
        public override Guid Id { get { return mId; } }
        public override int Instance { get { return instance; } }
        /// <summary>
        /// Joins the family name and the element type, trimming only the DranoNo.Functions prefix,
        /// so a Result of int shows System.Int32 in the brackets.
        /// </summary>
        public override string Name { get { return string.Format("{0}<{1}>", Family.Name, TypeDeMangler.DeMangle(typeof(Result))); } }
 
        /// <summary>
        /// Statics are separate for each closed generic type, so FnAggregateSequential&lt;int&gt;
        /// and FnAggregateSequential&lt;string&gt; each number their instances from 1.
        /// </summary>
        private int instance = ++FnAggregateSequential<Result>.mInstanceId;

        //------------------------------------------------------------------------
        public override void Reset()
        {
            results = new List<Result>();
        }
        //------------------------------------------------------------------------
        public override void ProcessArgument(Result arg)
        {
            results.Add(arg);
        }
        //------------------------------------------------------------------------
        public override Result[] Compute()
        {
            // Returns a new array on each call, so later arguments do not change an array already
            // handed out.
            return results.ToArray();
        }
        //------------------------------------------------------------------------

        private List<Result> results = new List<Result>();
        /// <summary>
        /// Must stay above mId, since static initializers run in textual order and mId reads
        /// family.Id.
        /// </summary>
        private static IFunctionFamily family = new FnAggregateSequentialFamily();
        private static int mInstanceId = 0;
        private static Guid mId = Platform.GuidUtil.Variation(family.Id, typeof(FnAggregateSequential<Result>));
    }
}
