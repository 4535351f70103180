/*
 * Stores each incoming argument over the one before, so Compute after a run of ProcessArgument
 * calls yields the final value, and Reset puts the stored value back to default(Result).
 */
using System;

namespace DranoNo.Functions
{
    /// <summary>
    /// Keeps the most recent argument after Reset.
    /// </summary>
    public class FnLastSequential<Result> : FunctionSequential<Result, Result> where Result : IComparable<Result>, new()
    {
        //------------------------------------------------------------------------
        public override IFunctionFamily Family { get { return family; } }
        public override Guid Id { get { return mId; } }
        public override int Instance { get { return instance; } }
        public override string Name { get { return string.Format("{0}<{1}>", Family.Name, TypeDeMangler.DeMangle(typeof(Result))); } }

        /// <summary>
        /// The static counter is shared by every instance with the same Result type and rises once
        /// per construction, so the first instance gets 1 and the second gets 2.
        /// </summary>
        private int instance = ++FnLastSequential<Result>.mInstanceId;
        private Result result = default(Result);

        //------------------------------------------------------------------------
        public override void Reset()
        {
            // Without this, a Compute after Reset with no new arguments would still return the
            // previous run's last value.
            result = default(Result);
        }
        //------------------------------------------------------------------------
        public override void ProcessArgument(Result arg)
        {
            // Each argument overwrites the previous one, so only the last is returned.
            result = arg;
        }
        //------------------------------------------------------------------------
        public override Result Compute()
        {
            // Returns default(Result) if no argument arrived since the last Reset.
            return result;
        }
        //------------------------------------------------------------------------

        private static IFunctionFamily family = new FnLastSequentialFamily();
        private static int mInstanceId = 0;
        /// <summary>
        /// Combines the family id with the closed generic type, giving one id per Result type that
        /// all its instances share.
        /// </summary>
        private static Guid mId = Platform.GuidUtil.Variation(family.Id, typeof(FnLastSequential<Result>));
    }
}
