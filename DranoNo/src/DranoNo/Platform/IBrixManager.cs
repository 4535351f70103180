using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using DranoNo.Documents;
using DranoNo.Platform.Events;
using RenvoDor.Platform.Serialization;
using DranoNo.Views;
using RenvoDor.Model;
using RenvoDor.Platform;

namespace DranoNo.Platform
{
    /// <summary>
    /// Interface for controlling simulation objects, behaviors, and structural topology patterns
    /// </summary>
    public interface IBrixManager: IManager
    {
        #region Management and Query
        /// <summary>
        /// Looks up a template by id; GetBrixTemplate and GetConnectionTemplate narrow the result
        /// to one kind.
        /// </summary>
        ITemplate GetTemplate(Guid id);
        IBrixTemplate GetBrixTemplate(Guid id);
        IConnectionTemplate GetConnectionTemplate(Guid id);

        /// <summary>
        /// Maps a class name or type to a template id; the Ids forms return every match.
        /// </summary>
        Guid GetIdFromClass(string name);
        Guid GetIdFromType(Type type);
        ICollection<Guid> GetIdsFromClass(string name);
        ICollection<Guid> GetIdsFromType(Type type);

        #endregion

        #region PaletteTemplate
        /// <summary>
        /// Adds an instantiated palette template to the collection
        /// </summary>
        /// <param name="palette"></param>
        void AddPaletteTemplate(IPaletteTemplate palette);
        /// <summary>
        /// Provides the collection of palette templates
        /// </summary>
        /// <returns></returns>
        ICollection<IPaletteTemplate> PaletteTemplates();
        #endregion

        /// <summary>
        /// Returns a list of matching palettes based on search of the doc's objects and drives the Doc's configuration of bots
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="viewId"></param>
		/// <param name="showUserBrix"></param>
		/// <returns></returns>
        ICollection<IPalette> Palettes(IDocument doc, Guid viewId, bool showUserBrix);
        /// <summary>
        /// Same search, for a single brix instead of a whole document.
        /// </summary>
        ICollection<IPalette> Palettes(IBrix brix, Guid viewId, bool showUserBrix);

        /// <summary>
        /// Registers a palette definition, a user template file, or a template object.
        /// </summary>
        void RegisterPaletteTemplate(PaletteDef palette);
        void RegisterUserTemplate(string templateFile);
        /// <summary>
        /// The flag controls whether the registration triggers a refresh.
        /// </summary>
        void RegisterTemplate(ITemplate template, bool refresh);

        /// <summary>
        /// Read-only views; register through the methods above.
        /// </summary>
        ReadOnlyCollection<ITemplate> RegisteredTemplates { get; }
        /// <summary>
        /// True when a template with the id is registered.
        /// </summary>
        bool IsRegistered(Guid id);
        ReadOnlyCollection<IBrixTemplate> Brix { get; }
        ReadOnlyCollection<IConnectionTemplate> Connections { get; }

        /// <summary>
        /// Hands the registered view templates to the manager.
        /// </summary>
        void InitializeViews(IList<IViewTemplate> registeredTemplates);

        /// <summary>
        /// BindDocEvents and ReleaseDocEvents are paired per document.
        /// </summary>
        void BindDocEvents(IDocument document);
        void ReleaseDocEvents(IDocument document);

        /// <summary>
        /// Events relayed from documents to listeners of the manager.
        /// </summary>
        event EventHandler<BrixEventArgs> BrixAdded;
        event EventHandler<BrixEventArgs> BrixDeleted;
        event EventHandler<BrixEventArgs> BrixModified;
        event EventHandler<BrixEventArgs> BrixOpened;
        event EventHandler<ConnectionEventArgs> ConnectionAdded;
        event EventHandler<ConnectionEventArgs> ConnectionDeleted;
        event EventHandler<ConnectionEventArgs> ConnectionModified;
        /// <summary>
        /// Raised after a template is registered.
        /// </summary>
        event EventHandler<TemplateEventArgs> TemplateRegistered;
    }
}
