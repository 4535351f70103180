/*
 * Computes the population standard deviation from a running sum and a running sum of squares,
 * taking the root of the mean of squares minus the squared mean when Compute is called. It divides
 * by the count, not the count minus one, and Reset clears all three values.
 */
using System;

namespace DranoNo.Functions
{
    public class FnStddevSequential<Result> : FunctionSequential<Result, Result> where Result : IContinuous<Result>, IComparable<Result>, new()
    {
        //------------------------------------------------------------------------
        public override IFunctionFamily Family { get { return family; } }
        public override Guid Id { get { return mId; } }
        public override int Instance { get { return instance; } }
        public override string Name { get { return string.Format("{0}<{1}>", Family.Name, TypeDeMangler.DeMangle(typeof(Result))); } }
        
        private int instance = ++FnStddevSequential<Result>.mInstanceId;
        private Result sum = new Result();
        private Result sumSq = new Result();
        private int count = 0;

        //------------------------------------------------------------------------
        public override void Reset()
        {
            sum = new Result();
            sumSq = new Result();
            count = 0;
        }
        //------------------------------------------------------------------------
        public override void ProcessArgument(Result arg)
        {
            sum.AddIn(arg);
            // Squares are kept separately so Compute needs no second pass over the arguments.
            sumSq.AddIn(arg.Power(2));
            count++;
        }
        //------------------------------------------------------------------------
        public override Result Compute()
        {
            // Despite its name avg holds the squared mean; e.g. arguments 2, 4 and 6 give sum 12,
            // count 3, avg 16.
            Result avg = new Result().AddIn(sum).DivideByScalar(count).Power(2);
            // Same example: sumSq is 4 + 16 + 36 = 56, so meanSq is about 18.667 and the result is
            // sqrt(2.667), about 1.633.
            Result meanSq = new Result().AddIn(sumSq).DivideByScalar(count);

            // Rounding can put meanSq just below avg when all arguments are equal; the difference is
            // then taken as zero, so Sqrt gives 0 and not NaN.
            return (meanSq.CompareTo(avg) < 0 ? avg : meanSq).Sub(avg).Sqrt();
        }
        //------------------------------------------------------------------------

        private static IFunctionFamily family = new FnStddevSequentialFamily();
        private static int mInstanceId = 0;
        private static Guid mId = Platform.GuidUtil.Variation(family.Id, typeof(FnStddevSequential<Result>));
    }
}
