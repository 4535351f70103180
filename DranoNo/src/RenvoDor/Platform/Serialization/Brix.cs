#pragma warning disable 1591

namespace RenvoDor.Platform.Serialization {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dranono.com/brix")]
    public class Brix : Template {
        
        private ResourceInfo imageField;
        
        private ViewInfo[] viewsField;
        
        private WebReference[] viewlinksField;
        
        private ClassInfo dataBrixField;
        
        private ClassInfo renvoDorField;
        
        private Component[] componentsField;
        
        private Association[] associationsField;
        
        private AllowedBrixList allowedChildrenField;
        
        private object[] autoIncludeField;
        
        private GuidList associatedDocsField;
        
        private string[] nameExceptionsField;
        
        private bool singletonField;
        
        private BrixType brixTypeField;
        
        /// <remarks/>
        public Brix() {
            this.singletonField = false;
            this.brixTypeField = BrixType.Data;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ResourceInfo image {
            get {
                return this.imageField;
            }
            set {
                this.imageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("view", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public ViewInfo[] views {
            get {
                return this.viewsField;
            }
            set {
                this.viewsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("reference", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public WebReference[] viewlinks {
            get {
                return this.viewlinksField;
            }
            set {
                this.viewlinksField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ClassInfo dataBrix {
            get {
                return this.dataBrixField;
            }
            set {
                this.dataBrixField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ClassInfo renvoDor {
            get {
                return this.renvoDorField;
            }
            set {
                this.renvoDorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("component", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public Component[] components {
            get {
                return this.componentsField;
            }
            set {
                this.componentsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("association", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public Association[] associations {
            get {
                return this.associationsField;
            }
            set {
                this.associationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AllowedBrixList allowedChildren {
            get {
                return this.allowedChildrenField;
            }
            set {
                this.allowedChildrenField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("include", typeof(AutoInclude), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("link", typeof(AutoLink), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public object[] autoInclude {
            get {
                return this.autoIncludeField;
            }
            set {
                this.autoIncludeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GuidList associatedDocs {
            get {
                return this.associatedDocsField;
            }
            set {
                this.associatedDocsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public string[] nameExceptions {
            get {
                return this.nameExceptionsField;
            }
            set {
                this.nameExceptionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool singleton {
            get {
                return this.singletonField;
            }
            set {
                this.singletonField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BrixType.Data)]
        public BrixType brixType {
            get {
                return this.brixTypeField;
            }
            set {
                this.brixTypeField = value;
            }
        }
    }

}

#pragma warning restore 1591
