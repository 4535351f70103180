using System;
using System.Collections.Generic;

using RenvoDor.Model;
using RenvoDor.Platform;

using DranoNo.Analysis;
using DranoNo.Documents;

namespace DranoNo.Simulation
{
    /// <summary>
    /// Static factory for the world of a simulation: the world class the process info names
    /// (or a given type), populated from the document by the process info's factories.
    /// </summary>
    public static class WorldFactory
    {
        /// <summary>
        /// Builds the world named by the process info (the defaults when it is null); null when
        /// it cannot be built.
        /// </summary>
        public static IWorld ConstructWorld(IAnalysisProcess process, IDocument document, SimProcessInfo processInfo)
        {
            IWorld world = null;
            SimProcessInfo info = processInfo ?? new SimProcessInfo();
            try
            {
                world = PluginManager.CreateInstance(info.World) as IWorld;
                if (world != null)
                    ConfigureWorld(process, document, info, world);
            }
            catch (Exception ex)
            {
                Fail(process, ex);
                world = null;
            }
            return world;
        }

        /// <summary>
        /// Builds a world of the given type; null when it cannot be built.
        /// </summary>
        public static IWorld ConstructWorld<WorldType>(IAnalysisProcess process, IDocument document, SimProcessInfo processInfo)
        {
            IWorld world = null;
            try
            {
                world = Activator.CreateInstance<WorldType>() as IWorld;
                if (world != null)
                    ConfigureWorld(process, document, processInfo ?? new SimProcessInfo(), world);
            }
            catch (Exception ex)
            {
                Fail(process, ex);
                world = null;
            }
            return world;
        }

        /// <summary>
        /// Hands the world its host process and factories and populates it from the document
        /// (an empty world without one).
        /// </summary>
        static void ConfigureWorld(IAnalysisProcess process, IDocument document, SimProcessInfo info, IWorld world)
        {
            world.HostProcess = process;
            string basePath = (process != null && process.DocManager != null && process.DocManager.ParentApp != null)
                ? process.DocManager.ParentApp.BasePath : AppDomain.CurrentDomain.BaseDirectory;
            world.SetFactories(basePath, info.Factories);
            if (document != null)
                world.Initialize(process, document);
            else
                world.Initialize(process, new List<IBrix>(), new List<IConnection>());
        }

        static void Fail(IAnalysisProcess process, Exception ex)
        {
            if (process != null && process.Logger != null)
                process.Logger.LogError("World Creation", ex.Message, null);
            else
                throw new InvalidOperationException(ex.Message, ex);
        }
    }
}
