/*
 * Declares the factory contract that fills an IWorld, either directly or from one brix document,
 * and the class description that IWorld.SetFactories and ISimProcessInfo.Factories carry for each
 * factory.
 */
using System;

using RenvoDor.Platform;
using RenvoDor.Model;

using DranoNo.Platform;
using DranoNo.Documents;

namespace DranoNo.Simulation
{
    public interface IRenvoDorFactory
    {
        void PopulateWorld(IWorld world, Boolean includeProperties);

        void PopulateWorldFromDoc(IDocManager  docMgr, IWorld world, IBrixDocument brixDoc, Boolean includeProperties);

    }

    public interface IRenvoDorFactoryInfo : IClassInfo
    {
        Boolean RegisterRootDocument { get; }
        Boolean RegisterDocProperties { get; }
    }
}
