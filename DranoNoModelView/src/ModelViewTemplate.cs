using System;
using System.Collections.Generic;

using RenvoDor.Platform;
using RenvoDor.Model;
using DranoNo.Platform;
using DranoNo.Documents;
using DranoNo.Views;

namespace DranoNo.ModelView
{
    /// <summary>
    /// Summary description for ModelView.
    /// </summary>
    public sealed class ModelViewTemplate : ViewTemplate
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ModelViewTemplate()
        {
            Name = "Model Layout";		// name displayed in View dialog box new view page
            // Other code can find this template by its fixed Guid, so its value must not change
            // once views exist.
            Id = ReferenceTemplateId;
            SupportsViewFilters = true;	// new views default to always filtering diagrams
            ViewClass = new ClassInfo("ModelView", "DranoNo.ModelView", "ModelView");
            AllowDrilldown = true;	// for vanilla ModelLayout views. Derived views set their own.
        }

        /// <summary>
        /// Static but not readonly, so other code may reassign it; the constructor reads it at
        /// construction time.
        /// </summary>
        public static Guid ReferenceTemplateId = new Guid("5D1CC7CA-61B6-499a-8C75-EB96AC20BEC6");
    }

    internal class DropRegionInfo
    {
        internal DropRegionInfo()
        { }

        /// <summary>
        /// Min, Max and Current are plain properties; nothing here keeps Current between Min and
        /// Max.
        /// </summary>
        internal int Min { get; set; }
        internal int Max { get; set; }
        internal int Current { get; set; }

        internal ICollection<Guid> TemplateIds { get; set; }
    }
}
