// Stand-in for System.Printing.LocalPrintServer (WPF, absent in Mono), written from
// DranoNoUI.MainForm: the default queue is the printer that a new PrinterSettings names.
namespace System.Printing
{
    using System.Drawing.Printing;

    /// <summary>
    /// The print server of this machine, which knows the default printer.
    /// </summary>
    public class LocalPrintServer : PrintServer
    {
        /// <summary>
        /// The default printer's queue, or null when there is no printer.
        /// </summary>
        public static PrintQueue GetDefaultPrintQueue()
        {
            string name = new PrinterSettings().PrinterName;
            return string.IsNullOrEmpty(name) ? null : new PrintQueue(name);
        }
    }
}
