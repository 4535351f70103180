using System;
using System.Collections.Generic;
using System.Drawing;

namespace DranoNo.Platform
{
    /// <summary>
    /// IAppInfo is a base framework interface for specifying the name, description, and date programatical properties 
    /// for DranoNo application specializations.
    /// </summary>
    public interface IAppSpecialization
    {
        /// <summary>
        /// Name, description, version and reference link of the specialization.
        /// </summary>
        string Name { get; }
        string Description { get; }
        Version Version { get; }
        Uri ReferenceLink { get;}

        /// <summary>
        /// Template ids supported per document type.
        /// </summary>
        IDictionary<DranoNo.Documents.DocType, IList<Guid>> SupportedTemplates { get; }

        /// <summary>
        /// Icon and splash image for the application.
        /// </summary>
        Icon Icon { get; }
        Image SplashImage { get; }
    }
}
