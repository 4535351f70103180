/*
 * Defines the negative function family and its generic member, which returns the negation of a
 * numeric value through INumeric's Negative.
 */
using System;

namespace DranoNo.Functions
{
    /// <summary>
    /// negative function family
    /// </summary>
    public class FnNegativeFamily : FunctionFamily
    {
        static private Guid mId = new Guid(Resource.NegativeFamilyId);
        static private string mName = Resource.NegativeFamilyName;

        public override System.Type GenericType { get { return typeof(FnNegative<>); } }
        public override Guid Id { get { return mId; } }
        public override string Name { get { return mName; } }
        public override Traits Traits { get { return Traits.traitsStandard; } }
    }

    /// <summary>
    /// negative function for type Result
    /// </summary>
    public class FnNegative<Result> : Function1<Result, Result>
        where Result : INumeric<Result>
    {
        public override IFunctionFamily Family { get { return family; } }
        public override Guid Id { get { return mId; } }
        public override int Instance { get { return instance; } }
        /// <summary>
        /// Built on each read from the family name followed by the demangled Result type in angle
        /// brackets.
        /// </summary>
        public override string Name { get { return Family.Name + "<" + TypeDeMangler.DeMangle(typeof(Result)) + ">"; } }

        public override Result Compute(Result x) { return x.Negative(); }

        /// <summary>
        /// Counts per closed type from 1, since static fields are not shared between
        /// FnNegative&lt;A&gt; and FnNegative&lt;B&gt;.
        /// </summary>
        private int instance = ++FnNegative<Result>.mInstanceId;

        static private IFunctionFamily family = new FnNegativeFamily();
        static private int mInstanceId = 0;
        /// <summary>
        /// Must stay after family, because static initializers run top to bottom and Variation
        /// needs the family Id.
        /// </summary>
        static private Guid mId = Platform.GuidUtil.Variation(family.Id, typeof(FnNegative<Result>));
    }
}
