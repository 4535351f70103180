/*
 * Mutable struct that pairs a return type with an array of argument types.
 */
using System;

namespace DranoNo.Functions
{
    public struct Signature
    {
        public Type tyReturn;
        public Type[] tyArgs;
    }
}
