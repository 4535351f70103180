/*
 * A toolbar button that stores a template Guid and reports it through IPaletteItem.
 */
using DevComponents.DotNetBar;
using System;


namespace DranoNoDocView
{
  public sealed class PaletteItem : ButtonItem, IPaletteItem
  {
    private Guid     mId;
    public PaletteItem(Guid id)
    {
      mId = id;
    }

    #region IPaletteItem Members

    public Guid TemplateId
    {
      get
      {
        // A disabled button reports Guid.Empty instead of its stored id.
        if (!Enabled)
        {
          return Guid.Empty;
        }
        return mId;
      }
    }

    #endregion
  }
}
