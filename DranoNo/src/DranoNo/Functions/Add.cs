/*
 * Defines the add function family and its generic member, which adds two values of one numeric
 * type through INumeric's Add.
 */
using System;

namespace DranoNo.Functions
{
    /// <summary>
    /// add function family
    /// </summary>
    public class FnAddFamily : FunctionFamily
    {
        static private Guid mId = new Guid(Resource.AddFamilyId);
        static private string mName = Resource.AddFamilyName;

        public override System.Type GenericType { get { return typeof(FnAdd<>); } }
        public override Guid Id { get { return mId; } }
        public override string Name { get { return mName; } }
        public override Traits Traits { get { return Traits.traitsStandard; } }
    }

    /// <summary>
    /// add function for type Result
    /// </summary>
    public class FnAdd<Result> : Function2<Result, Result, Result>
        where Result : INumeric<Result>
    {
        public override IFunctionFamily Family { get { return family; } }
        public override Guid Id { get { return mId; } }
        public override int Instance { get { return instance; } }
        public override string Name { get { return Family.Name + "<" + TypeDeMangler.DeMangle(typeof(Result)) + ">"; } }

        public override Result Compute(Result x, Result y) { return x.Add(y); }

        /// <summary>
        /// Numbers each new instance from 1 upward; the counter is static, so each closed type such
        /// as FnAdd&lt;A&gt; and FnAdd&lt;B&gt; keeps its own count.
        /// </summary>
        private int instance = ++FnAdd<Result>.mInstanceId;

        static private IFunctionFamily family = new FnAddFamily();
        static private int mInstanceId = 0;
        /// <summary>
        /// Static initializers run in textual order, so family must be declared above this line or
        /// Variation would get a null family; each closed Result type derives its own Id here.
        /// </summary>
        static private Guid mId = Platform.GuidUtil.Variation(family.Id, typeof(FnAdd<Result>));
    }
}
