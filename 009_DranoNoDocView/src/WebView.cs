using System.Windows.Forms;

using DranoNo.Documents;

namespace DranoNoDocView
{
    /// <summary>
    /// View that fills itself with a web browser; a web document is shown from its address.
    /// </summary>
    public class WebView : DranoNoView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WebView"/> class.
        /// </summary>
        public WebView()
        {
            Browser = new WebBrowser();
            Browser.Dock = DockStyle.Fill;
            Controls.Add(Browser);
        }

        /// <summary>
        /// Gets the browser that fills the view.
        /// </summary>
        protected WebBrowser Browser { get; private set; }

        /// <summary>
        /// Shows the address of a web document.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            IWebDocument doc = Document as IWebDocument;
            if (doc != null && doc.Url != null)
            {
                Browser.Navigate(doc.Url);
            }
        }
    }
}
