/*
 * Defines the convert function family and its two-type generic member, which turns an Arg into a
 * Result by calling Arg's ConvertTo and returning the value written to the out parameter.
 */
using System;

namespace DranoNo.Functions
{
    /// <summary>
    /// convert function family
    /// </summary>
    public class FnConvertFamily : FunctionFamily
    {
        static private Guid mId = new Guid(Resource.ConvertFamilyId);
        static private string mName = Resource.ConvertFamilyName;

        public override System.Type GenericType { get { return typeof(FnConvert<,>); } }
        public override Guid Id { get { return mId; } }
        public override string Name { get { return mName; } }
        public override Traits Traits { get { return Traits.traitsStandard; } }
    }

    /// <summary>
    /// convert function for conversions from type Arg to type Result
    /// </summary>
    public class FnConvert<Result, Arg> : Function1<Result, Arg>
        where Arg : IConvertTo<Result>
    {
        public override IFunctionFamily Family { get { return family; } }
        public override Guid Id { get { return mId; } }
        public override int Instance { get { return instance; } }
        public override string Name { get { return Family.Name + "<" + TypeDeMangler.DeMangle(typeof(Result)) + "," + TypeDeMangler.DeMangle(typeof(Arg)) + ">"; } }

        public override Result Compute(Arg arg) { Result conversion; arg.ConvertTo(out conversion); return conversion; }

        /// <summary>
        /// Counts instances from 1 for each closed type pair; FnConvert&lt;A,B&gt; and
        /// FnConvert&lt;B,A&gt; have separate counters.
        /// </summary>
        private int instance = ++FnConvert<Result, Arg>.mInstance;

        static private IFunctionFamily family = new FnConvertFamily();
        static private int mInstance = 0;
        /// <summary>
        /// Must stay below family, since static initializers run in textual order; the Id is
        /// derived from the family Id and the closed Result and Arg pair.
        /// </summary>
        static private Guid mId = Platform.GuidUtil.Variation(family.Id, typeof(FnConvert<Result, Arg>));
    }
}
