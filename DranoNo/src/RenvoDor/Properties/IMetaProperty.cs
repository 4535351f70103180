using System;
using System.Drawing.Design;
using DranoNo.Platform;
using RenvoDor.Model;
using RenvoDor.Platform;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Describes one property of a template: its key, texts, type, editor, visibility, default and
    /// the checks and XML conversions of its values.
    /// </summary>
    public interface IMetaProperty : ICloneable, IComparable<IMetaProperty>
    {
        /// <summary>Unique key "Category.Name" (spaces become '-').</summary>
        string Key { get; }

        /// <summary>Name of the property (access key).</summary>
        string Name { get; }

        /// <summary>Name shown in dialogs.</summary>
        string DisplayName { get; }

        /// <summary>Category name of the property.</summary>
        string Category { get; }

        /// <summary>Description of the property.</summary>
        string Description { get; }

        /// <summary>Data type of the property.</summary>
        PropertyType Type { get; }

        /// <summary>True if the property has a custom editor.</summary>
        bool UsesCustomEditor { get; }

        /// <summary>Class information of the custom editor.</summary>
        IClassInfo CustomEditorInfo { get; set; }

        /// <summary>The custom editor instance.</summary>
        UITypeEditor CustomEditor { get; set; }

        /// <summary>True if the property is read only.</summary>
        bool ReadOnly { get; set; }

        /// <summary>Visibility of the property.</summary>
        Visibility Visibility { get; set; }

        /// <summary>How the property may be bound to external data.</summary>
        BindingTypes Bindings { get; }

        /// <summary>Display order of the property.</summary>
        int Order { get; }

        /// <summary>Default value of the property.</summary>
        object Default { get; }

        /// <summary>Checks if the value is valid for the property.</summary>
        bool IsValid(object val);

        /// <summary>Checks if the value is valid for the property of the given owner, logging faults.</summary>
        bool IsValid(IPropertyOwner owner, object val, ILogger logger);

        /// <summary>Converts a value to its XML serializable form.</summary>
        object ValueToXml(object value);

        /// <summary>Converts an XML serialized value back to a value of the property.</summary>
        object XmlToValue(object xml);
    }
}
