#pragma warning disable 1591

namespace RenvoDor.Platform.Serialization {
    using System.Xml.Serialization;
    
    /// <summary>
    /// A connection template: how it is drawn and the simulation class of its connections.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dranono.com/connections")]
    public class Connection : Template {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ConnectionStyle style;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ClassInfo simConnection;
    }
    
    /// <summary>
    /// Routing of a connection; the names parse into RenvoDor.Model.LineStyle.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dranono.com/connections")]
    public enum LineStyle {
        line,
        roundedLine,
        roundedWithCrossover,
        bezier,
    }
    
    /// <summary>
    /// Dash pattern of a connection; the names parse into System.Drawing.Drawing2D.DashStyle.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dranono.com/connections")]
    public enum DashStyle {
        solid,
        dash,
        dot,
        dashDot,
        dashDotDot,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dranono.com/connections")]
    public class ArrowStyle {
        
        private ArrowDisplay displayField;
        
        private bool visibleField;
        
        private bool filledField;
        
        private byte lengthField;
        
        private byte widthField;
        
        private byte shaftLengthField;
        
        /// <remarks/>
        public ArrowStyle() {
            this.displayField = ArrowDisplay.polygon;
            this.visibleField = true;
            this.filledField = false;
            this.lengthField = ((byte)(10));
            this.widthField = ((byte)(8));
            this.shaftLengthField = ((byte)(8));
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ArrowDisplay.polygon)]
        public ArrowDisplay display {
            get {
                return this.displayField;
            }
            set {
                this.displayField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool visible {
            get {
                return this.visibleField;
            }
            set {
                this.visibleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool filled {
            get {
                return this.filledField;
            }
            set {
                this.filledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(((byte)(10)))]
        public byte length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(((byte)(8)))]
        public byte width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(((byte)(8)))]
        public byte shaftLength {
            get {
                return this.shaftLengthField;
            }
            set {
                this.shaftLengthField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dranono.com/connections")]
    public class ConnectionStyle {
        
        private ArrowStyle arrow1Field;
        
        private ArrowStyle arrow2Field;
        
        private LineStyle styleField;
        
        private DashStyle dashField;
        
        private string colorField;
        
        private byte widthField;
        
        private bool orthogonalField;
        
        /// <remarks/>
        public ConnectionStyle() {
            this.styleField = LineStyle.line;
            this.dashField = DashStyle.solid;
            this.colorField = "black";
            this.widthField = ((byte)(1));
            this.orthogonalField = false;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ArrowStyle arrow1 {
            get {
                return this.arrow1Field;
            }
            set {
                this.arrow1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ArrowStyle arrow2 {
            get {
                return this.arrow2Field;
            }
            set {
                this.arrow2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(LineStyle.line)]
        public LineStyle style {
            get {
                return this.styleField;
            }
            set {
                this.styleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(DashStyle.solid)]
        public DashStyle dash {
            get {
                return this.dashField;
            }
            set {
                this.dashField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("black")]
        public string color {
            get {
                return this.colorField;
            }
            set {
                this.colorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(((byte)(1)))]
        public byte width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool orthogonal {
            get {
                return this.orthogonalField;
            }
            set {
                this.orthogonalField = value;
            }
        }
    }
}

#pragma warning restore 1591
