/*
 * Describes the sequential aggregate family, whose name and Id come from resource strings and
 * whose GenericType is the open FnAggregateSequential<> that FunctionsRegistry.Create closes over
 * the requested types.
 */
using System;

namespace DranoNo.Functions
{
    public class FnAggregateSequentialFamily : FunctionFamily
    {
        //------------------------------------------------------------------------
        public override Type GenericType { get { return typeof(FnAggregateSequential<>); } }
        public override Guid Id { get { return s_id; } }
        public override string Name { get { return s_name; } }
        /// <summary>
        /// FunctionsRegistry.Create asserts in debug builds that each created function reports
        /// these same traits.
        /// </summary>
        public override Traits Traits { get { return Functions.Traits.traitsSequential; } }
        //------------------------------------------------------------------------
        private static Guid s_id = new Guid(Resource.AggregateSequentialFamilyId);
        private static string s_name = Resource.AggregateSequentialFamilyName;
    }
}
