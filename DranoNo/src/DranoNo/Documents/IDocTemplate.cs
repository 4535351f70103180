using System;
using System.Collections.Generic;
using System.Drawing;

using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using DranoNo.Licensing;
using DranoNo.Platform;
using DranoNo.Analysis;
using DranoNo.Views;

namespace DranoNo.Documents
{
    #region IDocTemplate
    /// <summary>
    /// Describes one kind of document: identity, look, allowed content, views, processes,
    /// properties and publications.
    /// </summary>
    public interface IDocTemplate
    {
        #region IDocTemplate.Name
        /// <summary>
        /// Provides the document template name
        /// </summary>
        string Name { get; }
        #endregion
        #region IDocTemplate.Description
        /// <summary>
        /// Provides a description of the type of documents created from this template
        /// </summary>
        string Description { get; }
        #endregion
        #region IDocTemplate.DocType
        /// <summary>
        /// Provides an indication of the type of document created from this template
        /// </summary>
        DocType Type { get;}
        #endregion
        #region IDocTemplate.Version
        /// <summary>
        /// The template version
        /// </summary>
        string TemplateVersion { get; }
        #endregion
        #region IDocTemplate.FileExtension
        /// <summary>
        /// Provides the file extension(s) used to define persisted documents of this type
        /// </summary>
        IFileExtensionInfo FileExtension { get; }
        #endregion
        #region IDocTemplate.Author
        /// <summary>
        /// Provides information about who created the template
        /// </summary>
        IAuthorInformation Publisher { get; }
        #endregion
        #region IDocTemplate.Images
        /// <summary>
        /// Provides a small image (16x16) for toolbar and menu display
        /// </summary>
        System.Drawing.Image SmallImage { get; }
        /// <summary>
        /// Provides a medium image (32x32) for use in Palette displays
        /// </summary>
        System.Drawing.Image Image { get; }
        /// <summary>
        /// Provides a large image (64x64) for use in Splash or About Boxes
        /// </summary>
        System.Drawing.Image LargeImage { get; }
        #endregion
        #region IDocTemplate.Singleton
        /// <summary>
        /// When true only a single instance of this type is allowed in App Document Manager.
        /// </summary>
        bool Singleton { get; }
        #endregion
        #region IDocTemplate.Id / ParentId / Parent
        /// <summary>
        /// Provides a unique identifier for this template
        /// </summary>
        Guid Id { get; }
        /// <summary>
        /// Provides the template Id of the parent template
        /// </summary>
        Guid ParentId { get; }
        /// <summary>
        /// Provides the reference to the parent template
        /// </summary>
        IDocTemplate Parent { get; }

        /// <summary>
        /// Returns true if the target template is of type this template or specialized by this template
        /// </summary>
        /// <param name="template"></param>
        /// <returns></returns>
        bool SupportsDocument(IDocTemplate template);
        /// <summary>
        /// Returns whether documents of this template may be used under the given edition.
        /// </summary>
        bool ValidLicense(Edition edition);
        #endregion
        #region IDocTemplate.Accessible
        /// <summary>
        /// Provides an indicator of whether this template is enabled for the document manager.
        /// </summary>
        bool Accessible { get; set; }
        #endregion
        #region IDocTemplate.DocumentClass
        /// <summary>
        /// Returns the class object associated with the document type
        /// </summary>
        IClassInfo DocumentClass { get;}
        #endregion
        #region IDocTemplate.Processes
        /// <summary>
        /// Provides a collection of valid analytical processes allowed for this document type
        /// </summary>
        ICollection<AnalysisProcessInfo> Processes { get; }
        #endregion
        #region IDocTemplate.MultiView
        /// <summary>
        /// Whether a document of this type may be open in several views; DefaultView names the one
        /// opened first.
        /// </summary>
        bool MultiView { get; }
        Guid DefaultView { get; }
        #endregion
        #region IDocTemplate.Views
        /// <summary>
        /// Provides a collection of acceptable view templates that can be mapped to the associated document type.
        /// </summary>
        IList<ViewInfo> Views { get;}
        /// <summary>
        /// Looks up view info by id; SupportsView answers the same question as a boolean.
        /// </summary>
        ViewInfo GetViewInfo(Guid viewId);
        /// <summary>
        /// Returns true if a matching Guid found in the view collection
        /// </summary>
        /// <param name="viewId"></param>
        /// <returns></returns>
        bool SupportsView(Guid viewId);
        #endregion

        #region IDocTemplate.GetAllTemplateTypesAllowed
        /// <summary>
        /// Returns a list of all brix templates allowed in this document type (including non-brix templates)
        /// </summary>
        /// <param name="deep">Specifies that all types (not just exact) are to be returned</param>
        /// <returns></returns>
        IList<ITemplate> GetAllTemplateTypesAllowed(bool deep);
        #endregion
        #region IDocTemplate.GetAllBrixTypesAllowed
        /// <summary>
        /// Returns a list of all brix templates allowed in this document type
        /// </summary>
        /// <param name="deep">Specifies that all types (not just exact) are to be returned</param>
        /// <returns></returns>
        IList<IBrixTemplate> GetAllBrixTypesAllowed(bool deep);
        /// <summary>
        /// Finds all allowed brix templates of the specified types 
        /// </summary>
        /// <param name="types">BrixType flags enum used to specify the target subtypes in the allowed list</param>
        /// <param name="deep">Specifies that all types (not just exact) are to be returned</param>
        /// <returns></returns>
        IList<IBrixTemplate> GetAllBrixTypesAllowed(BrixType types, bool deep);
        #endregion


        /// <summary>
        /// Help topics are kept per view id.
        /// </summary>
        ICollection<WebReference> HelpTopics(Guid viewId);
        void AddHelpTopic(Guid viewId, WebReference reference);

        #region IDocTemplate.Properties
        /// <summary>
        /// Keyed by property name; GetProperty and Default look up the same keys.
        /// </summary>
        IDictionary<string, RenvoDor.Properties.IMetaProperty> Properties { get;}
        IMetaProperty GetProperty(string key);
        IList<IMetaProperty> GetPropertiesOfType(PropertyType type);
        #endregion
        #region IDocTemplate.Publications
        ICollection<IPublication> Publications { get; }
        /// <summary>
        /// Looks up a publication by the integer id that subscriptions bind to.
        /// </summary>
        IPublication GetPublication(int id);
        #endregion
        object Default(string key);

        #region IDocTemplate.Initialize / Register / Update
        /// <summary>
        /// Receives every registered document, view, brix and connection template so the template
        /// can resolve its allowed content.
        /// </summary>
        void Initialize(IDocManager mgr, IList<IDocTemplate> registeredDocuments, IList<IViewTemplate> registeredViews, IList<IBrixTemplate> registeredBrix, IList<IConnectionTemplate> registeredConnections);
        void RegisterTemplate(ITemplate template);
        /// <summary>
        /// Swaps a registered template for its replacement.
        /// </summary>
        void UpdateRegisteredBrixTemplate(ITemplate oldTemplate, ITemplate newTemplate);
        #endregion
        #region IDocTemplate.AllowedBrix...
        /// <summary>
        /// Returns the count limits for placing the given brix template in this document type.
        /// </summary>
        AllowedInfo AllowedBrixLimits(IBrixTemplate template);
        /// <summary>
        /// Returns the brix collection associated with the document enumerating the list of acceptible brix
        /// </summary>
        System.Collections.ObjectModel.ReadOnlyCollection<IBrixTemplate> AllowedBrix { get; }

        #endregion

        #region IDocTemplate.Allowed.Sub-Document Templates
		/// <summary>
		/// Returns a collection of DocTemplateId's of brix referenceable models
		/// </summary>
		ICollection<Guid> AllowedModelDocTemplates { get; }

		/// <summary>
		/// Returns a collection of DocTemplateid's of brix referenceable simulations
		/// </summary>
		ICollection<Guid> AllowedAnalysisDocTemplates { get; }
		#endregion
        #region IDocTemplate.VariableBindings
        /// <summary>
        /// Returns the list of supported variable binding types
        /// </summary>
        ICollection<PropertyType> SupportedVariableProperties { get; }
        /// <summary>
        /// Returns binding configuration for the given property type, one of
        /// SupportedVariableProperties.
        /// </summary>
        VariableBindingConfigInfo GetVariableBindingConfigInfo(PropertyType type);
        #endregion

        #region IDocTemplate.AutoIncludes
        /// <summary>
        /// Flag indicating whether autoincludes are defined
        /// </summary>
        bool HasAutoIncludes { get; }
        /// <summary>
        /// Collection of autoincludes (THROWS EXCEPTION IF getter is called w/o HasAutoIncludes)
        /// </summary>
        IList<IAutoInclude> AutoIncludes { get; }
        #endregion
        #region IDocTemplate.AutoLinks
        /// <summary>
        /// Flag indicating whether autolinks are defined
        /// </summary>
        bool HasAutoLinks { get; }
        /// <summary>
        /// Collection of autolinks (THROWS EXCEPTION IF getter is called w/o HasAutoIncludes)
        /// </summary>
        IList<IAutoLink> AutoLinks { get; }
        #endregion
    }
    #endregion
}
