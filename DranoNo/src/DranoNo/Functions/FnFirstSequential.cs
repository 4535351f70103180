/*
 * Keeps the first argument it receives and ignores the rest until Reset; Compute returns that
 * argument, or default(Result) if none arrived.
 */
using System;

namespace DranoNo.Functions
{
    public class FnFirstSequential<Result> : FunctionSequential<Result, Result>
    {
        //------------------------------------------------------------------------
        public override IFunctionFamily Family { get { return family; } }
        public override Guid Id { get { return mId; } }
        public override int Instance { get { return instance; } }
        public override string Name { get { return string.Format("{0}<{1}>", Family.Name, TypeDeMangler.DeMangle(typeof(Result))); } }
        
        private int instance = ++FnFirstSequential<Result>.mInstanceId;
        private Result result = default(Result);
        /// <summary>
        /// A flag, not a null check, marks assignment, so a null or default first argument still
        /// counts as first and blocks later ones.
        /// </summary>
        private bool assigned = false;

        //------------------------------------------------------------------------
        public override void Reset()
        {
            assigned = false;
            result = default(Result);
        }
        //------------------------------------------------------------------------
        public override void ProcessArgument(Result arg)
        {
            // e.g. arguments 5, 3 and 8 leave result at 5.
            if (!assigned)
            {
                result = arg;
                assigned = true;
            }
        }
        //------------------------------------------------------------------------
        public override Result Compute()
        {
            return result;
        }
        //------------------------------------------------------------------------

        private static IFunctionFamily family = new FnFirstSequentialFamily();
        private static int mInstanceId = 0;
        /// <summary>
        /// Varies the family Id by the closed type, so each Result type gets its own Id.
        /// </summary>
        private static Guid mId = Platform.GuidUtil.Variation(family.Id, typeof(FnFirstSequential<Result>));
    }
}
