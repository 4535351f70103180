/*
 * A cloneable, property-owning brix with a Depth and an Evaluate call.
 */
using System;
using RenvoDor.Model;

namespace DranoNo.Functions
{
    public interface IFunctionBrix: IBrix, ICloneable, IPropertyOwner
    {
        int Depth { get; }
        void Evaluate();
    }
}
