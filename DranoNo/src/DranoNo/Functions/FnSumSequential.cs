/*
 * Adds every argument into one accumulator that starts as a new Result, and Compute returns the
 * total; Reset replaces the accumulator.
 */
using System;

namespace DranoNo.Functions
{
    public class FnSumSequential<Result> : FunctionSequential<Result, Result> where Result : INumeric<Result>, new()
    {
        //------------------------------------------------------------------------
        public override IFunctionFamily Family { get { return family; } }
        public override Guid Id { get { return mId; } }
        public override int Instance { get { return instance; } }
        public override string Name { get { return string.Format("{0}<{1}>", Family.Name, TypeDeMangler.DeMangle(typeof(Result))); } }

        //------------------------------------------------------------------------
        public override void Reset()
        {
            result = new Result();
        }
        //------------------------------------------------------------------------
        public override void ProcessArgument(Result arg)
        {
            // e.g. 2, 4 and 9 add up to 15.
            result.AddIn(arg);
        }
        //------------------------------------------------------------------------
        public override Result Compute()
        {
            // Returns the accumulator itself rather than a fresh Result as FnAverageSequential
            // does, so for a reference-type Result a value the caller holds keeps changing with
            // later ProcessArgument calls until Reset assigns a new one.
            return result;
        }
        //------------------------------------------------------------------------

        private int instance = ++FnSumSequential<Result>.mInstanceId;
        private Result result = new Result();
        private static IFunctionFamily family = new FnSumSequentialFamily();
        private static int mInstanceId = 0;
        private static Guid mId = Platform.GuidUtil.Variation(family.Id, typeof(FnSumSequential<Result>));
    }
}
