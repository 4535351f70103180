/*
 * Declares a decoder that applies a solution to a world and can revert it, with entries registered
 * by template, id, name and key.
 */
using System;
using System.Collections.Generic;
using DranoNo.Simulation;

namespace DranoNo.Analysis
{
    public interface ISolutionDecoder
    {
        void Decode(ISolution s, IWorld w);
        void Revert(IWorld w);
        Guid Id { get; }
        void AddEntry(Guid templateId, Guid id, string name, string key);
        IList<BrixDecoderKey> BrixKeys { get; }
        IList<string> PropertyKeys { get; }
    }
}
