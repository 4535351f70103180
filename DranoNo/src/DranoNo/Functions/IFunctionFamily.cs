/*
 * Function info plus a generic System.Type and its generics count, expandable in property grids.
 */
using System.ComponentModel;

namespace DranoNo.Functions
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public interface IFunctionFamily: IFunctionInfo
    {
        System.Type GenericType { get; }
        int GenericsCount { get; }
    }
}
