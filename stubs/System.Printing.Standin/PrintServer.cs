// Stand-in for System.Printing.PrintServer (WPF, absent in Mono), written from DranoNoUI.MainForm:
// the queues are the printers that System.Drawing.Printing.PrinterSettings.InstalledPrinters lists.
namespace System.Printing
{
    using System.Collections.Generic;
    using System.Drawing.Printing;

    /// <summary>
    /// The print server of this machine.
    /// </summary>
    public class PrintServer : IDisposable
    {
        /// <summary>
        /// One queue per installed printer, each with its status read now.
        /// </summary>
        public IEnumerable<PrintQueue> GetPrintQueues()
        {
            foreach (string name in PrinterSettings.InstalledPrinters)
            {
                yield return new PrintQueue(name);
            }
        }

        /// <summary>
        /// The queue of the installed printer with this full name (case ignored), or null.
        /// </summary>
        public PrintQueue GetPrintQueue(string printQueueName)
        {
            foreach (string name in PrinterSettings.InstalledPrinters)
            {
                if (string.Equals(name, printQueueName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return new PrintQueue(name);
                }
            }
            return null;
        }

        /// <summary>
        /// Nothing is held open.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
