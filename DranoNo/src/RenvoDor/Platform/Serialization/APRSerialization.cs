using System;

#pragma warning disable 1591

namespace RenvoDor.Platform.Serialization {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dranono.com/brix")]
    public enum AssociationConstraintType {
        
        Publish,
        
        Subscribe,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dranono.com/connections")]
    public enum ArrowDisplay {
        
        polygon,
        
        circle,
        
        cross,
        
        slash,
        
        backslash,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dranono.com/core")]
    public enum AngleUnit {
        
        DMS,
        
        DD,
        
        Radians,
    }
}
#pragma warning restore 1591
