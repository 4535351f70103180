/*
 * Defines the empty view template: its name, a fixed Id taken from ReferenceTemplateId, and
 * DranoNoView as its view class.
 */
using System;
using DranoNo.Views;
using RenvoDor.Platform;

namespace DranoNoDocView
{
  public sealed class DefaultViewTemplate : ViewTemplate
  {
    public DefaultViewTemplate()
    {
      Name = "Empty View";
      Id = ReferenceTemplateId;
      ViewClass = new ClassInfo("DranoNoDocView","DranoNoDocView","DranoNoView");
    }

    public static Guid ReferenceTemplateId = new Guid("BB3C7BAD-E461-405a-B592-7E360B7837E9");
  }
}
