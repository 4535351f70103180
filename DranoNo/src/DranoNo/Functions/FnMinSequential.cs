/*
 * Tracks the smallest argument seen so far, comparing each new one against the current result with
 * CompareTo. Reset clears both the value and the flag so the next argument is taken unchecked.
 */
using System;

namespace DranoNo.Functions
{
    public class FnMinSequential<Result> : FunctionSequential<Result, Result> where Result : IComparable<Result>, new()
    {
        //------------------------------------------------------------------------
        public override IFunctionFamily Family { get { return family; } }
        public override Guid Id { get { return mId; } }
        public override int Instance { get { return instance; } }
        public override string Name { get { return string.Format("{0}<{1}>", Family.Name, TypeDeMangler.DeMangle(typeof(Result))); } }

        //------------------------------------------------------------------------
        public override void Reset()
        {
            result = default(Result);
            hasResult = false;
        }
        //------------------------------------------------------------------------
        public override void ProcessArgument(Result arg)
        {
            // A null result, possible only for a reference-type Result, is replaced by the next
            // argument as if none had arrived.
            if (!hasResult || result == null)
            {
                result = arg;
                hasResult = true;
            }
            else
            {
                // positive if arg < result; 0 if arg == result;  negative if arg > result;
                if (result.CompareTo(arg) > 0)
                    result = arg;
            }
        }
        //------------------------------------------------------------------------
        public override Result Compute()
        {
            // Returns default(Result) when no argument arrived; e.g. 3, 1 and 5 give 1, and on a
            // tie the earlier argument stays since only a strictly larger result is replaced.
            return result;
        }
        //------------------------------------------------------------------------

        private int instance = ++FnMinSequential<Result>.mInstanceId;
        private Result result = default(Result);
        private bool hasResult = false;
        private static IFunctionFamily family = new FnMinSequentialFamily();
        private static int mInstanceId = 0;
        /// <summary>
        /// Statics are per closed type, so each Result type keeps its own instance counter and Id.
        /// </summary>
        private static Guid mId = Platform.GuidUtil.Variation(family.Id, typeof(FnMinSequential<Result>));
    }
}
