/*
 * Manages documents and their templates. It registers document and view templates and file
 * extensions, and it creates, loads, finds, saves and releases documents. It also looks up
 * document and view templates by id. A document can be found by Guid or by file path, and
 * DocumentLoaded offers a check for each.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using DranoNo.Documents;
using DranoNo.Views;

namespace DranoNo.Platform
{
    public interface IDocManager: IManager
    {
        string NewDocumentName(IDocTemplate dt);
        ReadOnlyCollection<IDocTemplate> DocumentTemplates { get; }
        ReadOnlyCollection<IViewTemplate> ViewTemplates { get; }
        ReadOnlyCollection<IFileExtensionInfo> DocumentExtensions();
        void RegisterExtension(IDocTemplate template);
        ReadOnlyCollection<IDocument> Documents { get; }
        void RegisterDocTemplate(IDocTemplate template);
        void RegisterViewTemplate(IViewTemplate template);
        void AdjustRegisteredTemplates(DocType type, IList<Guid> supported);
        IDocument NewDocument(IDocTemplate template);
        IDocument GetDocument(Guid id);
        /// <summary>
        /// Locates a previously loaded document based on its file location
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        IDocument GetDocument(string path);
        bool DocumentLoaded(Guid id);
        bool DocumentLoaded(string path);
        IDocument LoadDocument(string filepath);
        void ReleaseDocument(IDocument doc);
        /// <summary>
        /// templateId and docId are ref, not out, so callers must assign them before the call, and
        /// the method may leave them unchanged.
        /// </summary>
        void GetDocIds(string filepath, ref Guid templateId, ref Guid docId);
        void SaveDocument(IDocument document);
        void SaveDocumentAs(IDocument document, string path);
        IDocTemplate GetDocTemplate(Guid templateId);
        IViewTemplate GetViewTemplate(Guid templateId);
        IList<IDocTemplate> SupportTemplates(IDocument document);
        bool SupportsExtension(string extension);
    }
}
