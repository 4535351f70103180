using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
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
            Browser = new ViewBrowser();
            Browser.Dock = DockStyle.Fill;
            Controls.Add(Browser);
        }

        /// <summary>
        /// Gets the browser that fills the view.
        /// </summary>
        protected ViewBrowser Browser { get; private set; }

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

    /// <summary>
    /// The browser of a web view. Where the runtime has no browser engine (Mono), it has no document:
    /// it then keeps the page it is given, so that the page can still be saved, and prints its text.
    /// </summary>
    public class ViewBrowser : WebBrowser
    {
        private string mText = string.Empty;

        /// <summary>
        /// Gets or sets the page as HTML text.
        /// </summary>
        public new string DocumentText
        {
            get { return Document != null ? base.DocumentText : mText; }
            set { mText = value; base.DocumentText = value; }
        }

        /// <summary>
        /// Prints the page on the default printer; without a browser engine, its text line by line.
        /// </summary>
        public new void Print()
        {
            if (Document != null)
            {
                base.Print();
                return;
            }
            string text = Regex.Replace(mText, "<(style|script).*?</\\1>|<[^>]*>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            Queue<string> lines = new Queue<string>(WebUtility.HtmlDecode(text).Split('\n').Select(l => Regex.Replace(l, "\\s+", " ").Trim()).Where(l => l.Length > 0));
            using (PrintDocument page = new PrintDocument())
            {
                page.PrintPage += (s, e) =>
                {
                    for (float y = e.MarginBounds.Top; lines.Count > 0 && y + Font.Height <= e.MarginBounds.Bottom; y += Font.Height)
                    {
                        e.Graphics.DrawString(lines.Dequeue(), Font, Brushes.Black, e.MarginBounds.Left, y);
                    }
                    e.HasMorePages = lines.Count > 0;
                };
                page.Print();
            }
        }
    }
}
