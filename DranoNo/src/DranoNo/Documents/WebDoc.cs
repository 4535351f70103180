/*
 * Provides a document for a web resource whose address comes from the template's "Web.Uri"
 * property.
 */
using System;

using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

using DranoNo.Analysis;
using DranoNo.Platform;

namespace DranoNo.Documents
{
    [Serializable]
    public class WebDoc : DranoNoDoc, IWebDocument
    {
        private Uri mUrl;

        public WebDoc()
        {
        }

        public override void Initialize(IDocManager mgr, IDocTemplate dt)
        {
            base.Initialize(mgr, dt);
            // Right after base initialization every override is null, so this reads the template
            // default. Url is captured only here, and later changes to "Web.Uri" do not update it.
            if (dt != null && mgr != null)
            {
                object val = this.GetValue("Web.Uri");
                if (val != null)
                    this.mUrl = new Uri(val.ToString(), UriKind.RelativeOrAbsolute);
            }
        }

        /// <summary>
        /// Gets the URL for the Web resource.
        /// </summary>
        public Uri Url { get { return this.mUrl; } }
    }
}
