/*
 * Shared identity for functions and families: a Guid Id, Traits and a Name.
 */
using System;

namespace DranoNo.Functions
{
    public interface IFunctionInfo
    {
        Guid Id { get;}
        Traits Traits { get; }
        string Name { get;}
    }
}
