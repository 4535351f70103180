/*
 * Mirrors a comment element of the model onto a GoDiagram comment shape. UserObject holds the
 * model object, and Refresh() reads that object's property values and hands each one to
 * Refresh(string, object), which maps one property name to a label, shadow or background setting
 * and uses a default when the value is null.
 */
using System;
using Northwoods.Go;
using System.Drawing;
using RenvoDor.Model;
using System.Globalization;

namespace DranoNo.ModelView
{
	/// <summary>
	/// A form of Annotation that is generic to all RenvoDor.Models.
	/// 
	/// It contains no specific information relevant to RenvoDor.Model
	/// elements expect the metadata that is synchronized with the 
	/// drawing elements.
	/// </summary>
	[Serializable]
	internal sealed class DranoNoComment : GoComment
	{
        /// <summary>
        /// Model object behind this shape; Refresh() acts only when it is an IBrix.
        /// </summary>
        private object mUserObject;
		
		internal DranoNoComment()
		{			
		}

        internal object UserObject
        {
            get { return mUserObject; }
            set { mUserObject = value; }
        }

        /// <summary>
        /// Pushes text, font size, shadow, bold, italic, background and text colour. Font name,
        /// wrapping and wrap width change only when a caller passes them to the two-argument
        /// overload.
        /// </summary>
        internal void Refresh()
        {
            IBrix comment = UserObject as IBrix;
            if (comment != null)
            {
                Refresh(CommentBrixTemplate.PropertyText, comment.GetValue(CommentBrixTemplate.PropertyText));
                Refresh(CommentBrixTemplate.PropertyFontSize, comment.GetValue(CommentBrixTemplate.PropertyFontSize));
                Refresh(CommentBrixTemplate.PropertyShadow, comment.GetValue(CommentBrixTemplate.PropertyShadow));
                Refresh(CommentBrixTemplate.PropertyFontBold, comment.GetValue(CommentBrixTemplate.PropertyFontBold));
                Refresh(CommentBrixTemplate.PropertyFontItalic, comment.GetValue(CommentBrixTemplate.PropertyFontItalic));
                Refresh(CommentBrixTemplate.PropertyBackground, comment.GetValue(CommentBrixTemplate.PropertyBackground));
                Refresh(CommentBrixTemplate.PropertyTextColor, comment.GetValue(CommentBrixTemplate.PropertyTextColor));
            }
        }
        /// <summary>
        /// Compares property against each CommentBrixTemplate name in turn and applies the first
        /// match; an unknown name changes nothing. Boolean and Color values must be null or boxed
        /// as their own type, because the casts throw InvalidCastException otherwise.
        /// </summary>
        internal void Refresh(string property, object value)
        {
            if (property == CommentBrixTemplate.PropertyText)
            {
                Text = (value == null) ? Resource1.strNewComment : value.ToString();
            }
            else if (property == CommentBrixTemplate.PropertyFontName)
            {
                Label.FamilyName = value.ToString();
            }
            else if (property == CommentBrixTemplate.PropertyFontSize)
            {
                // Size is parsed from the value's text using the current culture's number format,
                // so a fractional size must use that culture's decimal separator; null gives 9.
                Label.FontSize = (value == null) ? 9 : float.Parse(value.ToString(), CultureInfo.CurrentCulture);
            }
            else if (property == CommentBrixTemplate.PropertyShadow)
            {
                Shadowed = (value == null) ? false : (bool)value;
            }
            else if (property == CommentBrixTemplate.PropertyFontBold)
            {
                Label.Bold = (value == null) ? false : (bool)value;
            }
            else if (property == CommentBrixTemplate.PropertyFontItalic)
            {
                Label.Italic = (value == null) ? false : (bool)value;
            }
            else if (property == CommentBrixTemplate.PropertyBackground)
            {
                ((GoRectangle)Background).Brush = new SolidBrush((value == null) ? Color.White : (Color)value);
                // Asks the views showing this comment to repaint, so the replaced background brush
                // is drawn.
                InvalidateViews();
            }
            else if (property == CommentBrixTemplate.PropertyTextColor)
            {
                Label.TextColor = (value == null) ? Color.Black : (Color)value;
            }
            else if (property == CommentBrixTemplate.PropertyWrapping)
            {
                Label.Wrapping = (value == null) ? true : (bool)value;
            }
            else if (property == CommentBrixTemplate.PropertyWrapWidth)
            {
                // Width is parsed as a whole number in the current culture, so text such as 200.5
                // makes int.Parse throw; null gives 200.
                Label.WrappingWidth = (value == null) ? 200 : int.Parse(value.ToString(), CultureInfo.CurrentCulture);
            }
        }
	}
}
