/*
 * Shows a read-only HTML rendering of the current document in the inherited browser control.
 * Refresh builds the page once with DocWriter, as soon as a Document is available. The File Save
 * and File Print commands are offered through a matching pair of methods: GetControlState enables
 * exactly those two, and GetEventHandler returns their handlers. Saving writes the browser's
 * current DocumentText to a file the user picks, and printing hands the page to the browser.
 */
namespace DranoNoDocView
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using DranoNo;
    using DranoNo.Documents;
    using DranoNo.Platform;
    using DranoNoDocView.Documents;
    using RenvoDor.Model;

    public class DocContentsView : WebView
    {
        /// <summary>
        /// Set after the first successful generation and never cleared in this class, so later
        /// Refresh calls keep the first output even if the document changes.
        /// </summary>
        private bool mGenerated;

        public DocContentsView()
            : base()
        {
            // The browser shows an empty page until Refresh sets the generated text.
            Browser.Navigate("about:blank");
        }

        /// <summary>
        /// Initializes the specified mgr.
        /// </summary>
        /// <param name="mgr">The MGR.</param>
        /// <param name="template">The template.</param>
        /// <param name="brix">The brix.</param>
        public override void Initialize(IDocManager mgr, DranoNo.Views.IViewTemplate template, IBrix brix)
        {
            base.Initialize(mgr, template, brix);
        }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public override void Refresh()
        {
            // Refresh may run before a Document is attached; the page stays blank and generation
            // is retried on the next call.
            if (Document != null && !mGenerated)
            {
                DocWriter writer = new DocWriter();
                Browser.DocumentText = writer.Generate(Document);
                mGenerated = true;
            }
        }

        /// <summary>
        /// Gets the control state.
        /// </summary>
        /// <param name="ctrlId">The control id.</param>
        public override ControlStates GetControlState(FrameworkControl ctrlId)
        {
            // Keep this switch in step with GetEventHandler: every control reported Enabled here
            // needs a handler there.
            switch (ctrlId)
            {
                case FrameworkControl.FileSave:
                    return ControlStates.Enabled;

                case FrameworkControl.FilePrint:
                    return ControlStates.Enabled;

                default:
                    return ControlStates.Disabled;
            }
        }

        /// <summary>
        /// Gets the event handler.
        /// </summary>
        /// <param name="ctrlId">The control id.</param>
        public override EventHandler GetEventHandler(FrameworkControl ctrlId)
        {
            switch (ctrlId)
            {
                case FrameworkControl.FileSave:
                    return new EventHandler(OnFileSave);

                case FrameworkControl.FilePrint:
                    return new EventHandler(OnFilePrint);

                default:

                    // Controls disabled by GetControlState get no handler.
                    return null;
            }
        }

        private void OnFilePrint(object sender, EventArgs e)
        {
            Browser.Print();
        }

        private void OnFileSave(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Html Document (*.htm)|*.htm";
            dlg.DefaultExt = "*.htm";
            // When the user cancels, nothing is written.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                using (StreamWriter writer = new StreamWriter(dlg.FileName))
                {
                    // The saved file holds exactly the HTML the browser displays, as DocWriter
                    // produced it.
                    writer.Write(Browser.DocumentText);
                    writer.Flush();
                }
            }
            dlg.Dispose();
        }
    }
}
