using System;
using System.Collections.Generic;
using System.Web;
using System.Xml.Serialization;


using RenvoDor.Platform;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using RenvoDor.Model;

using DranoNo.Analysis;
using DranoNo.Documents;
using DranoNo.Platform;

namespace DranoNo.Simulation
{
    #region Interfaces

    /// <summary>
    /// Holds the renvodor and connections built from a document or from explicit collections,
    /// together with the shared values, random source and timing for a run.
    /// </summary>
    public interface IWorld
    {
        #region Interface

        void Initialize(IAnalysisProcess process, IDocument document);
        /// <summary>
        /// Builds the world from the given brix and connections instead of from a document.
        /// </summary>
        void Initialize(IAnalysisProcess process, ICollection<IBrix> brix, ICollection<IConnection> connections);
        void Cleanup();

        /// <summary>
        /// The basePath is passed alongside the factory descriptions so their paths can be
        /// resolved.
        /// </summary>
        void SetFactories(String basePath, ICollection<IRenvoDorFactoryInfo> factories);

        void ReleaseReferences();

        ICollection<Guid> DocumentIds { get; }
        void RegisterDocument(Guid id);

        ILogger Logger { get; }

        IRandGenerator Generator { get; }

        IValueConverter Converter { get; set; }

        void Reset();

        /// <summary>
        /// Adds a shared named value; HasValue, Value and SetValue work on the same keys.
        /// </summary>
        void AddWorldValue(String key, Object value);

        void AddRenvoDor(IRenvoDor renvoDor);
        /// <summary>
        /// Creates a renvodor for a model brix while the run is in progress.
        /// </summary>
        IRenvoDor CreateDynamicBrix(IBrix brix);

        /// <summary>
        /// The addToUniverse flag decides whether the new brix is also handed to the running
        /// universe.
        /// </summary>
        void AddDynamicBrix(IRenvoDor renvoDor, Boolean addToUniverse);

        /// <summary>
        /// Keyed by the Guid of the model connection, so GetSimConnectionFromId can find it later.
        /// </summary>
        void AddSimConnection(Guid refConnection, ISimConnection simConnection);

        Guid ActiveSolution { get; set; }
        IList<IRenvoDor> RenvoDor { get; }
        IList<ISimConnection> SimConnections { get; }

        ISimUniverse Universe { get; set; }
        IAnalysisProcess HostProcess { get; set; }

        IRenvoDor GetRenvoDorFromId(Guid id);
        /// <summary>
        /// Looks up a specific instance, using the pair that IRenvoDor.Identity returns.
        /// </summary>
        IRenvoDor GetRenvoDorFromIdentity(Pair<Guid, Int32> identity);

        ISimConnection GetSimConnectionFromId(Guid id);

        /// <summary>
        /// Returns a single match; use GetRenvoDorListFromTemplateId when several instances share a
        /// template.
        /// </summary>
        IRenvoDor GetRenvoDorFromTemplateId(Guid templateId);
        IList<IRenvoDor> GetRenvoDorListFromTemplateId(Guid templateId);

        Boolean HasValue(String key);

        Object Value(String key);
        void SetValue(String key, Object value);

        /// <summary>
        /// StartTime, EndTime and TimeStep are TimeValues scaled by RunScale, and the universe
        /// works in Doubles.
        /// </summary>
        TimeValue StartTime { get; }
        TimeValue EndTime { get; }
        TimeValue TimeStep { get; }

        TimeScales RunScale { get; }

        Space Space { get; }

        #endregion
    }

    #endregion
}
