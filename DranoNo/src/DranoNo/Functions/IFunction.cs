using RenvoDor.Model;
using System.ComponentModel;

namespace DranoNo.Functions
{
    /// <summary>
    /// Expandable converter lets property grids show nested members.
    /// </summary>
    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public interface IFunction: IFunctionInfo
    {
        /// <summary>
        /// Return type and argument types of the function.
        /// </summary>
        Signature Signature { get; }
        IFunctionFamily Family { get; }

        /// <summary>
        /// Instance count of the particular family unit
        /// </summary>
        int Instance { get; }
        /// <summary>
        /// Reports whether the function is in a state it can evaluate; Reset returns it to its
        /// start state.
        /// </summary>
        bool Valid();
        void Reset();
    }
}
