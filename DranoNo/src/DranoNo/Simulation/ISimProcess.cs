/*
 * Extends an analysis process with the universe and world it runs, and describes by class info the
 * parts used to assemble such a process.
 */
using System;
using System.Collections.Generic;

using RenvoDor.Platform;
using RenvoDor.Model;
using DranoNo.Analysis;

namespace DranoNo.Simulation
{
    public interface ISimProcess : IAnalysisProcess
    {
        ISimUniverse Universe { get; }
        IWorld World { get; }
    }

    public interface ISimProcessInfo
    {
        IClassInfo World { get; }
        ICollection<IRenvoDorFactoryInfo> Factories { get; }
        IClassInfo Universe { get; }
        IClassInfo Scheduler { get; }
        IClassInfo SimProcess { get; }
         
        /// <summary>
        /// Plain string pairs, the same dictionary type that ISimUniverse.AddSettings accepts.
        /// </summary>
        IDictionary<String, String> Settings { get; }
    }
}
