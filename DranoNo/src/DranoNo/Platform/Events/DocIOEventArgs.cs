/*
 * Carries document input/output status as either a text message or a percent complete; all
 * properties can still be set after construction.
 */
using System;

namespace DranoNo.Platform.Events
{
    public class DocIOEventArgs : EventArgs
    {
        public DocIOEventArgs(string docname, string msg)
        {
            DocumentName = docname;
            Message = msg;
            // -1 marks a message event that carries no percentage, while the percent constructor
            // leaves Message null.
            PercentComplete = -1;
        }

        public DocIOEventArgs(string docname, Int32 pctComplete)
        {
            DocumentName = docname;
            PercentComplete = pctComplete;
        }

        public string DocumentName { get; set; }
        public string Message { get; set; }
        public Int32 PercentComplete { get; set; }
    }
}
