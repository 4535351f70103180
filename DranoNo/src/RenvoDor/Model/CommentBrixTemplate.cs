/*
 * Builds the comment brix template in code rather than from a template file. The constructor sets
 * its identity, name, description and publisher from the resources, then calls InitProperties to
 * add the ten text and style properties. Each property key is a resource string of the form
 * Category.Name. The public static accessors return these same strings, so other code can use them
 * as keys.
 */
using System;
using System.Drawing;

using DranoNo.Platform;

using RenvoDor.Platform;
using RenvoDor.Properties;

namespace RenvoDor.Model
{
    /// <summary>
    /// Template of the comment brix: styled text placed on a diagram. Its property keys come from
    /// the resources as "Category.Name".
    /// </summary>
    public class CommentBrixTemplate : BrixTemplate
    {
        /// <summary>
        /// New Guid built from the resources on each read; matches the Id set by the constructor.
        /// </summary>
        public static Guid ReferenceTemplateId
        {
            get { return new Guid(DranoNo.Resources.idCommentBrix); }
        }

        /// <summary>
        /// These return the full Category.Name strings unchanged; only InitProperties splits them.
        /// </summary>
        public static string PropertyText { get { return DranoNo.Resources.propertyText; } }
        public static string PropertyFontName { get { return DranoNo.Resources.propertyFontName; } }
        public static string PropertyFontSize { get { return DranoNo.Resources.propertyFontSize; } }
        public static string PropertyFontBold { get { return DranoNo.Resources.propertyFontBold; } }
        public static string PropertyFontItalic { get { return DranoNo.Resources.propertyFontItalic; } }
        public static string PropertyShadow { get { return DranoNo.Resources.propertyShadow; } }
        public static string PropertyBackground { get { return DranoNo.Resources.propertyBackground; } }
        public static string PropertyTextColor { get { return DranoNo.Resources.propertyTextColor; } }
        public static string PropertyWrapping { get { return DranoNo.Resources.propertyWrapping; } }
        public static string PropertyWrapWidth { get { return DranoNo.Resources.propertyWrapWidth; } }

        public CommentBrixTemplate()
            : base()
        {
            Id = ReferenceTemplateId;
            TemplateType = TemplateType.Standard;
            Type = BrixType.Comment;
            Name = DranoNo.Resources.txtComment;
            Description = DranoNo.Resources.txtCommentHelp;
            // The publisher version 3.1.0 is fixed here in code, while the firm and web values
            // come from the resources.
            Publisher = new AuthorInformation() { Firm = DranoNo.Resources.strCompanyName, Version = new DranoNo.Platform.Version(3, 1, 0), Web = DranoNo.Resources.strCompanyUrl };
            // Properties are added only after the identity fields are set. Because InitProperties
            // is virtual, a subclass override also runs from here, before that subclass's own
            // constructor body.
            InitProperties();
        }

        /// <summary>
        /// The text starts empty, so views show their own new-comment text; the rest default to
        /// 9-point Arial, plain black text on white, no shadow, wrapped at 200.
        /// </summary>
        protected override void InitProperties()
        {
            // The base template's properties are added before the comment properties.
            base.InitProperties();
            // Split at the dot: k[0] is the category and k[1] the property name, and they are
            // passed in the order name, category. Each key must contain a dot, or reading k[1]
            // throws IndexOutOfRangeException. Any parts after a second dot are ignored.
            string[] k = PropertyText.Split('.');
            AddProperty(new StringProperty(k[1], k[0], "Text", "The text of the comment.", null, false, Visibility.Visible, null, 4096));
            k = PropertyFontName.Split('.');
            AddProperty(new StringProperty(k[1], k[0], "Font", "The font family of the text.", null, false, Visibility.Visible, "Arial", 255));
            k = PropertyFontSize.Split('.');
            AddProperty(new DoubleProperty(k[1], k[0], "Font Size", "The size of the text in points.", null, false, Visibility.Visible, 9.0, 1.0, 72.0, 1.0));
            k = PropertyFontBold.Split('.');
            AddProperty(new BooleanProperty(k[1], k[0], "Bold", "Shows the text in bold.", null, false, Visibility.Visible, false));
            k = PropertyFontItalic.Split('.');
            AddProperty(new BooleanProperty(k[1], k[0], "Italic", "Shows the text in italics.", null, false, Visibility.Visible, false));
            k = PropertyShadow.Split('.');
            AddProperty(new BooleanProperty(k[1], k[0], "Shadow", "Draws a shadow behind the comment.", null, false, Visibility.Visible, false));
            k = PropertyBackground.Split('.');
            AddProperty(new ColorProperty(k[1], k[0], "Background", "The background colour of the comment.", null, false, Visibility.Visible, Color.White));
            k = PropertyTextColor.Split('.');
            AddProperty(new ColorProperty(k[1], k[0], "Text Color", "The colour of the text.", null, false, Visibility.Visible, Color.Black));
            k = PropertyWrapping.Split('.');
            // Wrapping is the only boolean here that defaults to true, so a new comment wraps at
            // the wrap width of 200 until it is turned off.
            AddProperty(new BooleanProperty(k[1], k[0], "Wrapping", "Wraps the text at the wrap width.", null, false, Visibility.Visible, true));
            k = PropertyWrapWidth.Split('.');
            AddProperty(new IntProperty(k[1], k[0], "Wrap Width", "The width at which the text wraps.", null, false, Visibility.Visible, 200, 10, 2000, 10));
        }
    }
}
