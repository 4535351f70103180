/*
 * Defines the value function family and its generic zero-argument member for a Result type, which
 * supplies only its family, Id, instance number and name.
 */
using System;

namespace DranoNo.Functions
{
    /// <summary>
    /// value function family
    /// </summary>
    public class FnValueFamily : FunctionFamily
    {
        static private Guid mId = new Guid(Resource.ValueFamilyId);
        static private string mName = Resource.ValueFamilyName;

        public override System.Type GenericType { get { return typeof(FnValue<>); } }
        public override Guid Id { get { return mId; } }
        public override string Name { get { return mName; } }
        public override Traits Traits { get { return Traits.traitsStandard; } }
    }
    
    /// <summary>
    /// value function for type Result
    /// </summary>
    public class FnValue<Result> : Function0<Result>
    {
        public override IFunctionFamily Family { get { return family; } }
        public override Guid Id { get { return mId; } }
        public override int Instance { get { return instance; } }
        public override string Name { get { return Family.Name + "<" + TypeDeMangler.DeMangle(typeof(Result)) + ">"; } }

        /// <summary>
        /// Counted per closed type from 1, because each FnValue&lt;Result&gt; has its own static
        /// counter.
        /// </summary>
        private int instance = ++FnValue<Result>.mInstanceId;

        static private IFunctionFamily family = new FnValueFamily();
        static private int mInstanceId = 0;
        /// <summary>
        /// Needs family initialized above it, as static initializers run in textual order; the Id
        /// is a variation of the family Id by the closed type.
        /// </summary>
        static private Guid mId = Platform.GuidUtil.Variation(family.Id, typeof(FnValue<Result>));
    }

}
