// Stand-in for System.Printing.PrintQueue (WPF, absent in Mono), written from DranoNoUI.MainForm.
// System.Drawing.Printing tells only whether a printer can be used, so a queue is Offline or
// Ready; paper, memory, pause and job counts are not reported there and read as none.
namespace System.Printing
{
    using System.Drawing.Printing;

    /// <summary>
    /// A printer's queue, with its status as read when the queue was made.
    /// </summary>
    public class PrintQueue
    {
        internal PrintQueue(string fullName)
        {
            FullName = fullName;
            // "\\server\share" is named by its share; a local printer by its whole name.
            Name = fullName.Substring(fullName.LastIndexOf('\\') + 1);
            IsOffline = !new PrinterSettings { PrinterName = fullName }.IsValid;
        }

        /// <summary>
        /// The printer's name without its server.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The name under which the printer is installed and printed to.
        /// </summary>
        public string FullName { get; private set; }

        /// <summary>
        /// True when the printer cannot be used.
        /// </summary>
        public bool IsOffline { get; private set; }

        /// <summary>
        /// Not reported: false.
        /// </summary>
        public bool IsOutOfMemory
        {
            get { return false; }
        }

        /// <summary>
        /// Not reported: false.
        /// </summary>
        public bool IsOutOfPaper
        {
            get { return false; }
        }

        /// <summary>
        /// Not reported: false.
        /// </summary>
        public bool IsWaiting
        {
            get { return false; }
        }

        /// <summary>
        /// Not reported: false.
        /// </summary>
        public bool IsPaused
        {
            get { return false; }
        }

        /// <summary>
        /// Not reported: 0.
        /// </summary>
        public int NumberOfJobs
        {
            get { return 0; }
        }
    }
}
