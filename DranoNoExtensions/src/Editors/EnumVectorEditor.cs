/*
 * Shows the allowed values of an enum-vector property as a checked list in the property grid's
 * drop-down, with the values already in the current collection checked. After the drop-down
 * closes, it builds a new collection from the checked entries.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Extensions.Editors
{
	/// <summary>
	/// Chooses any number of the property's allowed values in a checked drop-down list. The
	/// result is a new StringDataCollection in the order of the allowed values.
	/// </summary>
	public class EnumVectorEditor : UITypeEditor
	{
		public EnumVectorEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without an instance to edit, the base style is used, so no drop-down button is
			// offered.
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService svc = DranoNoEditor.GetFormsEditorService(provider);
			IEnumVectorProperty meta = DranoNoEditor.GetProperty(context) as IEnumVectorProperty;
			if (svc == null || meta == null)
				return base.EditValue(context, provider, value);

			StringDataCollection current = value as StringDataCollection;
			CheckedListBox list = new CheckedListBox();
			list.BorderStyle = BorderStyle.None;
			list.CheckOnClick = true;
			// A property that returns no values gives an empty list, and then an empty result.
			string[] values = meta.GetValues() ?? new string[0];
			foreach (string item in values)
				list.Items.Add(item, current != null && current.Contains(item));
			// Leaves one spare row and keeps the height between 20 and 200 pixels: with items 15
			// high, 5 values give 90, and 20 values are capped at 200.
			list.Height = Math.Min(Math.Max(list.ItemHeight * (list.Items.Count + 1), 20), 200);
			svc.DropDownControl(list);

			// Whatever is checked when the drop-down closes is returned; values in the old
			// collection that are not among the allowed values are dropped.
			StringDataCollection result = new StringDataCollection();
			foreach (object item in list.CheckedItems)
				result.Add(item.ToString());
			return result;
		}
	}
}
