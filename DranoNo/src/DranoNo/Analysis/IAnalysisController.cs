/*
 * Declares an analysis process that also holds SimProcesses and starts one for a document,
 * returning a Guid.
 */
using System;
using System.Collections.Generic;
using DranoNo.Documents;
using DranoNo.Platform;

namespace DranoNo.Analysis
{
    public interface IAnalysisController : IAnalysisProcess
    {
        ICollection<IAnalysisProcess> SimProcesses { get; }
        Guid InitProcess(IDocManager docMgr, IDocument document);
    }
}
