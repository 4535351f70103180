using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using DranoNo.Platform;
using DranoNo.Platform.Events;
using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using DranoNo.Views;

namespace DranoNo.Documents
{
    #region IDocument
    /// <summary>
    /// A persisted document with properties, a template, views filters and load and save
    /// operations.
    /// </summary>
    public interface IDocument: IPropertyOwner
    {
        /// <summary>
        /// Method to initialize the doc prior to activation
        /// </summary>
        /// <param name="mgr"></param>
        /// <param name="dt"></param>
        void Initialize(IDocManager mgr, IDocTemplate dt);
        /// <summary>
        /// Dialog based configuration
        /// </summary>
        bool Configure();

        IDocManager DocManager { get;  }
        /// <summary>
        /// Switches the document to another template.
        /// </summary>
        void ResetTemplate(IDocTemplate template);
        /// <summary>
        /// Iteration counter of the document.
        /// </summary>
        int Iteration { get; }
        /// <summary>
        /// Reference count, settable by the manager that shares the document.
        /// </summary>
        int RefCount { get; set;  }
        /// <summary>
        /// Errors and warnings found while validating go to the logger.
        /// </summary>
        bool IsValid(ILogger logger);
        Guid ActiveTemplateId { get; }
        /// <summary>
        /// BindEvents and ReleaseEvents are paired per manager; leaving events bound keeps the
        /// document reachable from the manager.
        /// </summary>
        void BindEvents(IDocManager manager);
        void ReleaseEvents(IDocManager manager);
        /// <summary>
        /// Returns the document info as a string to be display in messages and the window title.
        /// </summary>
        /// <returns></returns>
        string ToString();
        /// <summary>
        /// Saves the document
        /// </summary>
        void Save();
        /// <summary>
        /// Saves to a new location; Load reads from a file path.
        /// </summary>
        void SaveAs(string location);
        void Load(string location);
        /// <summary>
        /// Frees resources once the document is no longer used.
        /// </summary>
        void Release();
        /// <summary>
        /// Method to translate a full pathname into a DLL-relative path 
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        string GetRelativePath(string path);

        /// <summary>
        /// True when a data source binds variables of the given property type.
        /// </summary>
        bool HasExternalBindings(PropertyType type);

        /// <summary>
        /// Other documents this document depends on.
        /// </summary>
        IList<IDocument> DependentDocuments { get; }
        Guid TemplateId { get; }
        IDocTemplate DocTemplate { get; }
        DocType Type { get; }
        string DocName { get; }
        string FilePath { get; }
        string TemplateVersion { get; }
        string Directory { get; }
        string ActiveContext { get; }
        object SelectedItem { get; }

        /// <summary>
        /// Provides information about the target document without instantiating the document. 
        /// Method is useful for determining whether a file is already open and whether it has compatible
        /// template version definition.
        /// </summary>
        /// <param name="file">Relativepath or fullpath to target document definition file</param>
        /// <param name="templateId">Associated template id</param>
        /// <param name="docId">Associated doc Id</param>
        /// <param name="version">Template version</param>
        void GetFileInfo(string file, out Guid templateId, out Guid docId, out string version);

        /// <summary>
        /// When true, indicates the document has view filters.
        /// </summary>
        bool HasViewFilters { get; }

        /// <summary>
        /// Adds a view filter
        /// </summary>
        /// <param name="filter"></param>
        void AddViewFilter(IViewFilter filter);
        /// <summary>
        /// Removes a view filter
        /// </summary>
        /// <param name="filter"></param>
        void RemoveViewFilter(IViewFilter filter);
        /// <summary>
        /// Collection of view filters in the document
        /// </summary>
        ReadOnlyCollection<IViewFilter> ViewFilters { get; }
        /// <summary>
        /// Filters are saved and loaded as a separate file from the document.
        /// </summary>
        void SaveFilters(string filename);
        void LoadFilters(string filename);

        /// <summary>
        /// Raised on document changes; DocIOProgressed reports progress of load and save.
        /// </summary>
        event System.EventHandler<DocEventArgs> DocModified;
        event System.EventHandler<DocIOEventArgs> DocIOProgressed;
    }
    #endregion
    #region IWebDocument
    /// <summary>
    /// A document located by a URL.
    /// </summary>
    public interface IWebDocument: IDocument
    {
        Uri Url { get; }
    }
    #endregion
}
