using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using PropertyInfo = System.Reflection.PropertyInfo;

using RenvoDor.Platform;
using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Simulation
{
    /// <summary>
    /// Simulation-side counterpart of a model brix. It is created for a world by
    /// IBrixTemplate.CreateRenvoDor and carries its own Id, parent, children and values while the
    /// simulation runs.
    /// </summary>
    public interface IRenvoDor
    {
        /// <summary>
        /// A Guid paired with an Int32. IWorld.GetRenvoDorFromIdentity looks a renvodor up by this
        /// pair, so it should stay stable for the life of the world.
        /// </summary>
        Pair<Guid, Int32> Identity { get; }
        String Name { get; }
        Guid Id { get; set; }
        Int32 CopyId { get; set; }
        Guid TemplateId { get; }
        /// <summary>
        /// A list of template ids, which IWorld.GetRenvoDorListFromTemplateId can match against.
        /// </summary>
        IList<Guid> TemplateIds { get; }
        IWorld     World { get; }
        IBrix  ReferenceBrix { get; }
        /// <summary>
        /// Releases the link to ReferenceBrix so the simulation object no longer holds the model
        /// brix.
        /// </summary>
        void ReleaseReference();
        IRandGenerator Generator { get; }
        IRenvoDor   Parent { get; set; }
        IList<IRenvoDor> Children { get; }
        IDictionary<String,IRenvoDor>  Components { get; }

        Boolean Publish { get; set; }

        /// <summary>
        /// Takes the world and the model brix this object mirrors; call this before Configure or
        /// any value access.
        /// </summary>
        void InitBrix(IWorld world, IBrix brix);
        Boolean IsValid();
        /// <summary>
        /// The Boolean argument lets callers tell a start-of-run reset from other resets.
        /// </summary>
        Boolean Reset(Boolean bStart);
        Boolean Terminate(Boolean bStart);

        /// <summary>
        /// Values are addressed by String key; PropertyMap maps those keys to reflected properties.
        /// </summary>
        Boolean SetValue(String key, Object value);
        Object  GetValue(String key);
        IDictionary<String, PropertyInfo>   PropertyMap { get; }

        /// <summary>
        /// The association name selects which port of this brix the connection attaches to.
        /// </summary>
        void AddConnectionFrom(String associationName, IRenvoDor brix);
        void AddConnectionTo(String associationName, IRenvoDor brix);
        void AddChildBrix(IRenvoDor brix);
        void AddComponent(String key, IRenvoDor brix);

        void Configure();

        DateTime StartDate { get; set; }
        TimeScales Timescale { get; set; }
        DateTime CurrentDateTime { get; }

    }
}
