/*
 * Platform enums and contracts shared by templates, plugin class descriptions and palettes.
 * ITemplate is the base of brix and connection templates: it exposes identity, image, version and
 * type, its ancestry as ParentId and TemplateIds, and property metadata with defaults. IClassInfo
 * names a class by assembly and type for plugin creation. Palette templates build palettes of
 * entries for a reference document id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using DranoNo.Platform;

using RenvoDor.Model;
using RenvoDor.Properties;

namespace RenvoDor.Platform
{
    #region Attributes

    #endregion

    #region Enums

    public enum TemplateType
    {
        Abstract,
        Standard,
        Component,
        User,
        UserComponent
    }

    [Serializable]
    public enum PluginCriteria
    {
        Interface,
        BaseClass,
        CustomAttribute,
    }
    #endregion

    #region Interfaces

    public interface ITemplate
    {
        IBrixManager            BrixManager { get; }
        IAuthorInformation      Publisher { get; }

        String                  SourceFile { get; set; }

        String                  Name { get; }
        String                  Description { get; }
        Guid                    Id { get; }
        Image                   Image { get; }
        ResourceInfo            ImageResource { get; }
        String                  ImageFile { get; }
        /// <summary>
        /// Connection.Convert stores this value in the owner's template version property and does
        /// nothing more while the stored value still equals it.
        /// </summary>
        String                  TemplateVersion { get; }
        TemplateType            TemplateType { get; }
        
        Boolean                 HasRefBrixProperties { get; }
        ICollection<Guid>       RefBrixTypeIds { get; }
        /// <summary>
        /// BrixTemplate's implementation resolves its component ids against registeredTemplates, so
        /// the list must already hold every template those ids refer to.
        /// </summary>
        void                    Initialize(IBrixManager mgr, IList<ITemplate> registeredTemplates);
        
        //  Hierarchy
        Guid                    ParentId { get; }
        /// <summary>
        /// Connection tests a brix's TemplateIds against the template ids of a reference matrix
        /// property, so any id in this list counts as a match.
        /// </summary>
        IList<Guid>             TemplateIds { get; }

        //  Properties
        ICollection<IMetaProperty>   Properties { get; }
        ICollection<IMetaProperty>   MyProperties { get; }
        IMetaProperty           GetProperty(String key);
        ICollection<IPublication>  Publications { get; }
        IPublication            GetPublication(Int32 id);
        Boolean                 PublicationsArePublic { get; }
        /// <summary>
        /// Owners fall back to this when their own stored value is null, as Connection.GetValue
        /// does.
        /// </summary>
        Object                  Default(String key);

        Boolean SupportsProperty(String key, PropertyType type);
        Boolean HasPropertiesOfType(PropertyType type);
        /// <summary>
        /// Used to find File, FileList and reference matrix properties by PropertyType.
        /// </summary>
        IList<IMetaProperty> GetPropertiesOfType(PropertyType type);
    }

    public interface IClassInfo
    {
        String Path { get; }
        String Assembly { get; }
        String Namespace { get; }
        String Class { get; }

        /// <summary>
        /// BrixTemplate.SupportsClass compares this value and Assembly with the strings it
        /// receives.
        /// </summary>
        String Type { get; }
    }

    public interface IPaletteEntry
    {
        Boolean Display { get; set; }

        String Name { get; }
        Image Image { get; }

        IBrixTemplate Template { get; }
    }
    public interface IPalette
    {
        String Name { get; }
        Guid Id { get; }

        ICollection<IPaletteEntry> Entries { get; }

        //  A palette may be context-aware this allows us to filter out palettes that are not for the context.
        Boolean SupportsContext(String context);
    }
    
    public interface IPaletteTemplate
    {
        String Name { get; }

        Guid Id { get; }

        IList<PaletteEntryInfo> SupportedTypes { get; }

        //  A palette may be context-aware this allows us to filter out palettes that are not for the context.
        Boolean SupportsContext(String context);
        
        IPalette BuildPalette(Guid refDocId, Boolean showUserBrix);
    }
    #endregion
}
