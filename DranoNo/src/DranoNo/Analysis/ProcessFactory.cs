/*
 * Creates an analysis process from its class description through the plugin manager, returning
 * null when creation throws or the result is not an IAnalysisProcess.
 */
using System;


using RenvoDor.Platform;

namespace DranoNo.Analysis
{
    public static class ProcessFactory
    {
        public static IAnalysisProcess CreateProcess(string basepath, AnalysisProcessInfo processInfo)
        {
            IAnalysisProcess proc = null;
            try
            {
                // A null processInfo also throws here and is caught, so null is returned.
                proc = PluginManager.CreateInstance(processInfo.Process) as IAnalysisProcess;
            }
            catch (Exception e)
            {
                string msg = e.Message;
            }

            return proc;
        }
    }
}
