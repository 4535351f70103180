using System;
using System.Xml;
using System.Xml.Serialization;

using RenvoDor.Platform;
using RenvoDor.Properties.Value;

#pragma warning disable 1591

namespace RenvoDor.Platform.Serialization {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dranono.com/brix")]
    public enum BrixType {
        
        Data,
        
        Comment,
        
        Adapter,
    }
}
#pragma warning restore 1591
