using System;
using System.Collections.Generic;

using DranoNo.Platform;

using RenvoDor.Properties;

namespace RenvoDor.Model
{
    public interface IDataSource
    {
        String Name { get; set; }
        String Description { get; set; }

        Guid Id { get; }

        Boolean IsBound { get; }
        IList<IDataBinding> DataBindings { get; }

        IDataBinding GetDataBinding(Guid bindingId);
        IList<IDataBinding> GetBindingsForType(PropertyType type);

        Boolean HasBindingsForType(PropertyType type);

        void GetAllValues(ILogger logger);

        void Clear();
        void Clear(Guid bindingId);

        Object GetValue(Guid bindingId, IMetaProperty meta, ILogger logger, Boolean cache);
    };
    public interface IDataBinding
    {
        String Name { get; set; }
        String Description { get; set; }

        Guid Id { get; }

        IDataSource Source { get; }
        Guid SourceId { get; }

        IList<PropertyType> SupportedTypes { get; }

        Boolean IsBound { get; }
        IList<BindingReference> BoundInstances { get; }

        void AddReference(Guid instanceId, String propertyKey);
        void DeleteReference(Guid instanceId, String propertyKey);

        Object GetValue(IDataSource source, ILogger logger);
        Object ShapeValue(object value, IMetaProperty meta, ILogger logger);
    };
}

namespace RenvoDor.Platform.Serialization
{
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dranono.com/properties")]
    public enum BindingType
    {
        Internal,
        External,
    }

    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dranono.com/properties")]
    public enum BindingSource {
        SqlServer,
        Oracle,
        DB2,
        Informix,
        MySql,
        Access,
        Excel,
        Text,
    }
}
