/*
 * Defines the identity function family and its generic member, whose Compute returns its argument
 * unchanged for any Result type.
 */
using System;

namespace DranoNo.Functions
{
    /// <summary>
    /// identity function family
    /// </summary>
    public class FnIdentityFamily : FunctionFamily
    {
        static private Guid s_id = new Guid(Resource.IdentityFamilyId);
        static private string s_name = Resource.IdentityFamilyName;

        public override System.Type GenericType { get { return typeof(FnIdentity<>); } }
        public override Guid Id { get { return s_id; } }
        public override string Name { get { return s_name; } }
        public override Traits Traits { get { return Traits.traitsStandard; } }
    }

    /// <summary>
    /// identity function for type Result
    /// </summary>
    public class FnIdentity<Result> : Function1<Result, Result>
    {
        public override IFunctionFamily Family { get { return family; } }
        public override Guid Id { get { return mId; } }
        public override int Instance { get { return instance; } }
        public override string Name { get { return Family.Name + "<" + TypeDeMangler.DeMangle(typeof(Result)) + ">"; } }

        /// <summary>
        /// Each closed type keeps its own static counter, so instances of FnIdentity&lt;A&gt; are
        /// numbered 1, 2, 3 independently of FnIdentity&lt;B&gt;.
        /// </summary>
        private int instance = ++FnIdentity<Result>.mInstanceId;

        public override Result Compute(Result x) { return x; }

        static private IFunctionFamily family = new FnIdentityFamily();
        static private int mInstanceId = 0;
        /// <summary>
        /// Relies on family being initialized first, which the textual order of static initializers
        /// guarantees; unlike the numeric families, Result has no constraint here.
        /// </summary>
        static private Guid mId = Platform.GuidUtil.Variation(family.Id, typeof(FnIdentity<Result>));
    }

}
