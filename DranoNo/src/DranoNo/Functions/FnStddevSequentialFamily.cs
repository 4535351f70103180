/*
 * Describes the sequential standard deviation family for FunctionsRegistry, whose GenericType is
 * closed over a continuous, comparable type.
 */
using System;

namespace DranoNo.Functions
{
    public class FnStddevSequentialFamily : FunctionFamily
    {
        //------------------------------------------------------------------------
        public override Type GenericType { get { return typeof(FnStddevSequential<>); } }
        /// <summary>
        /// Parsed by new Guid from a resource string, which throws at type initialization if the
        /// string is not a valid Guid.
        /// </summary>
        public override Guid Id { get { return mId; } }
        public override string Name { get { return mName; } }
        public override Traits Traits { get { return Functions.Traits.traitsSequential; } }
        //------------------------------------------------------------------------
        private static Guid mId = new Guid(Resource.StddevSequentialFamilyId);
        private static string mName = Resource.StddevSequentialFamilyName;
    }
}
