/*
 * A simulation process that adds the parent application's process manager to its subscription
 * managers when the document chain allows it.
 */
using System;
using DranoNo.Analysis;

namespace DranoNo.Simulation
{
    public class ModelSimProcess : SimProcess
    {
        public ModelSimProcess() : base()
        { }
        public ModelSimProcess(DranoNo.Platform.ILogger logger) : base(logger)
        { }

        public override void InitSubscriptionManagers()
        {
            if (Document != null && Document.DocManager != null && Document.DocManager.ParentApp != null)
            {
                ISubscriptionManager processMgr = Document.DocManager.ParentApp.ProcessManager;
                // Skips a missing manager and one already listed, so repeated calls add it at most
                // once.
                if (processMgr != null && !SubscriptionManagers.Contains(processMgr))
                    SubscriptionManagers.Add(processMgr);
            }
        }
    }
}
