/*
 * Defines three view templates. Each constructor sets a display name, copies its class's static
 * ReferenceTemplateId into Id and points ViewClass at a view class through a three-part ClassInfo.
 * The Data Sources template also adds a palette and an image.
 */
using System;
using DranoNo.Views;
using RenvoDor.Platform;

namespace DranoNoDocView
{
  public sealed class DefaultWebTemplate : ViewTemplate
  {
    public DefaultWebTemplate()
    {
      Name = "Web View";
      // The static ReferenceTemplateId is initialized before any instance exists, so Id always
      // receives the fixed Guid.
      Id = ReferenceTemplateId;
      ViewClass = new ClassInfo("DranoNoDocView","DranoNoDocView","WebView");
    }

    public static Guid ReferenceTemplateId = new Guid("2C578B28-CDFB-4fa5-81C0-A149A73477D3");
  }

  public sealed class DocReportTemplate : ViewTemplate
  {
    public DocReportTemplate()
    {
      Name = "Content Summary";
      Id = ReferenceTemplateId;
      // This report view and the Data Sources view turn view filters off; the other templates
      // leave the inherited setting.
      SupportsViewFilters = false;
      ViewClass = new ClassInfo("DranoNoDocView","DranoNoDocView","DocContentsView");
    }

    public static Guid ReferenceTemplateId = new Guid("4D5AC046-E5C0-4483-A574-9B801F54621A");
  }

  public class DataSourceViewTemplate : ViewTemplate
  {
    public DataSourceViewTemplate ()
    {
      Name = "Data Sources";
      Id = ReferenceTemplateId;
      SupportsViewFilters = false;
      ViewClass = new ClassInfo("DranoNoDocView", "DranoNoDocView.DataSourcesView", "DataSrcDefinitionVw");
      // Ties this template to the palette identified by DataSource.PaletteId.
      AddPalette(RenvoDor.Model.DataSource.PaletteId);
      Image  = Resources.Data_Storage_Blue;
    }

    public static Guid ReferenceTemplateId = new Guid("05F48B04-E9EC-48af-AD0E-BAD9F3C843FD");
  }
}
