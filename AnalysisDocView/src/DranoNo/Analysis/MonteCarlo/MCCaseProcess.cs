/*
 * Sets how many Monte Carlo solutions to generate from the document's Definition.Iterations value,
 * or zero when the configuration carries no document.
 */
using DranoNo.Analysis;
using RenvoDor.Model;

namespace DranoNo.Analysis.MonteCarlo
{
    public class MCCaseProcess : SolutionGroupRandomInitProcess
    {
        public override void Initialize(ProcessConfigData configData)
        {
            base.Initialize(configData);
            NumSolutions = (configData.Document == null) ? 0 : (int)configData.Document.GetValue("Definition.Iterations");
        }
    }
}
