/*
 * Computes the arithmetic mean of a run of arguments by keeping a running sum and a count,
 * dividing only when Compute is called. Reset starts again from a fresh Result and a zero count.
 */
using System;

namespace DranoNo.Functions
{
    public class FnAverageSequential<Result> : FunctionSequential<Result, Result> where Result : IContinuous<Result>, new()
    {
        //------------------------------------------------------------------------
        public override IFunctionFamily Family { get { return family; } }
        public override Guid Id { get { return mId; } }
        public override int Instance { get { return instance; } }
        public override string Name { get { return string.Format("{0}<{1}>", Family.Name, TypeDeMangler.DeMangle(typeof(Result))); } }

        private int instance = ++FnAverageSequential<Result>.mInstanceId;
        private Result result = new Result();
        private int count = 0;

        //------------------------------------------------------------------------
        public override void Reset()
        {
            result = new Result();
            count = 0;
        }
        //------------------------------------------------------------------------
        public override void ProcessArgument(Result arg)
        {
            // AddIn changes result in place; its return value is not used here.
            result.AddIn(arg);
            count++;
        }
        //------------------------------------------------------------------------
        public override Result Compute()
        {
            // The division works on a fresh Result with the sum added in, not on result itself, so
            // accumulation can go on afterwards; e.g. 2, 4 and 9 give sum 15, count 3, mean 5.
            return new Result().AddIn(result).DivideByScalar(count);
        }
        //------------------------------------------------------------------------

        private static IFunctionFamily family = new FnAverageSequentialFamily();
        private static int mInstanceId = 0;
        /// <summary>
        /// Declared after family, which static initialization needs because this line reads
        /// family.Id.
        /// </summary>
        private static Guid mId = Platform.GuidUtil.Variation(family.Id, typeof(FnAverageSequential<Result>));
    }
}
