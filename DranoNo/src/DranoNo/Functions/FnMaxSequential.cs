/*
 * Tracks the largest argument seen so far, comparing each new one against the current result with
 * CompareTo. Reset clears both the value and the flag so the next argument is taken unchecked.
 */
using System;

namespace DranoNo.Functions
{
    public class FnMaxSequential<Result> : FunctionSequential<Result, Result> where Result : IComparable<Result>, new()
    {
        //------------------------------------------------------------------------
        public override IFunctionFamily Family { get { return family; } }
        public override Guid Id { get { return mId; } }
        public override int Instance { get { return instance; } }
        public override string Name { get { return string.Format("{0}<{1}>", Family.Name, TypeDeMangler.DeMangle(typeof(Result))); } }
        
        private int instance = ++FnMaxSequential<Result>.mInstanceId;
        private Result result = default(Result);
        private bool hasResult = false;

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
                // negative if result < arg; 0 if result == arg; positive if result > arg;
                if (result.CompareTo(arg) < 0)
                    result = arg;
            }
        }
        //------------------------------------------------------------------------
        public override Result Compute()
        {
            // Returns default(Result) when no argument arrived; e.g. 3, 7 and 5 give 7, and on a
            // tie the earlier argument stays since only a strictly smaller result is replaced.
            return result;
        }
        //------------------------------------------------------------------------

        private static IFunctionFamily family = new FnMaxSequentialFamily();
        private static int mInstanceId = 0;
        /// <summary>
        /// Declared after family because static initializers run in textual order and this reads
        /// family.Id.
        /// </summary>
        private static Guid mId = Platform.GuidUtil.Variation(family.Id, typeof(FnMaxSequential<Result>));
    }
}
