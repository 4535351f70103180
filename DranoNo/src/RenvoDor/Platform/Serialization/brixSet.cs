#pragma warning disable 1591

namespace RenvoDor.Platform.Serialization {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.dranono.com/brix")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.dranono.com/brix", IsNullable=false)]
    public class brixSet {
        
        private Template[] itemsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("brix", typeof(Brix), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlElementAttribute("connection", typeof(Connection), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Template[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }

}

#pragma warning restore 1591
