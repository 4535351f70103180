using System;
using System.Collections.Generic;
using System.Reflection;
using PropertyInfo = System.Reflection.PropertyInfo;

using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Simulation
{
    /// <summary>
    /// Simulation-side counterpart of a model IConnection. Source and Destination are the renvodor
    /// at its two ends.
    /// </summary>
    public interface ISimConnection
    {
        IConnection   ReferenceConnection { get; }
        IWorld        World { get; }
        Guid          Id { get; set; }

        Boolean Publish { get; set; }

        /// <summary>
        /// Binds this object to its world and the model connection it mirrors; call this before
        /// Configure.
        /// </summary>
        void InitConnection(IWorld world, IConnection refConnection);
        /// <summary>
        /// Drops the link to ReferenceConnection, matching IRenvoDor.ReleaseReference.
        /// </summary>
        void ReleaseReference();

        void Reset();
        void Configure();

        /// <summary>
        /// Source and Destination are read-only here, so the implementation resolves them from the
        /// reference connection.
        /// </summary>
        IRenvoDor    Source { get; }
        IRenvoDor    Destination { get; }

        Boolean SetValue(String key, Object value);
        Object  GetValue(String key);
        IDictionary<String, PropertyInfo>   PropertyMap { get; }

        DateTime StartDate { get; set; }
        TimeScales Timescale { get; set; }
        DateTime CurrentDateTime { get; }
    }
}
