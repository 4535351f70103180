/*
 * A brix template, expandable in property grids, that also exposes a function family as a string.
 */
using System.ComponentModel;
using DranoNo.Platform;
using RenvoDor.Model;
using RenvoDor.Platform;

namespace DranoNo.Functions
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public interface IFunctionBrixTemplate: IBrixTemplate, ITemplate
    {
        string FunctionFamily { get; }
    }
}
