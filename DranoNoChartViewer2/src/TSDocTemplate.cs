/*
 * Describes the timeseries viewer document template. Both constructors call Init, which sets the
 * template's identity, name, image, publisher details and viewer type. Init also sets the document
 * class info and adds a single view entry keyed by the view GUID. FileExtension returns a shared
 * static "*.tvw" binary extension.
 */
using System;
using System.Windows.Forms;

using DranoNo.Documents;
using DranoNo.Platform;
using DranoNo.Views;

using RenvoDor.Platform;

namespace DranoNo.ChartViewer2 
{
    /// <summary> Template for the Timeseries Document </summary>
    public sealed class TSDocTemplate : DocTemplate
    {
        public TSDocTemplate()
            : base()
        {
            // Shared setup keeps a template built without a parent app configured the same as one
            // built with it.
            Init();
        }

        public TSDocTemplate(IDranoNoApp parentApp)
            : base(parentApp)
        {
            Init();
        }

        private void Init()
        {
          // Parsed from the same constant as TemplateId, so both yield equal GUIDs.
          this.Id = new Guid(TSDoc2Id);
          this.Name = "Timeseries Viewer";

          AuthorInformation authorInformation = new AuthorInformation();
          authorInformation.Firm = "DranoNo, Inc";
          authorInformation.Name = "DranoNo, Inc.";
          this.LargeImage = Resources.DocImg;
          authorInformation.Version = new DranoNo.Platform.Version(1, 0, 0);
          authorInformation.Description = "A document that allows users to display timeseries variables in tabular or graphic format.";
          Publisher = authorInformation;

          Type = DocType.Viewer;

          // create the doc class info
          DocumentClass = new RenvoDor.Platform.ClassInfo("Chart Viewer2", "ChartViewer", "DranoNo.ChartViewer2", "TSDoc");

          // create the view info
          Views.Add(new ViewInfo(new Guid(TSView2Id), true, null));
        }

        /// <summary> Gets the file extension information of this document template. </summary>
        public override IFileExtensionInfo FileExtension
        { get { return Extension; } }

        internal const string TSDoc2Id = "BBCFEAD5-7456-4c18-A76A-BC748DD2DEF1";
        internal const string TSView2Id = "B77FF868-EFC0-4271-8725-CF77F5F66434";
        /// <summary>
        /// A new Guid is parsed on every get; it equals the Id assigned in Init.
        /// </summary>
        internal static System.Guid TemplateId { get { return new System.Guid(TSDoc2Id); } }
        /// <summary>
        /// Static, so every template instance returns this same extension object.
        /// </summary>
        private static IFileExtensionInfo Extension = new FileExtensionInfo("*.tvw", "Timeseries Document", DocFormats.Binary);
    }
}
