/*
 * Drop-down editor that lets the user pick one referenced brix from a list box headed by "None".
 * Candidates come from the whole document or from the owner's parent, depending on DeepSearch,
 * with the owner removed and SortBrixByName ordering them. Enter closes the drop-down, and a
 * selected brix is returned as the new value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

using RenvoDor.Model;
using RenvoDor.Properties;
using System.Windows.Forms;

namespace DranoNo.Extensions.Editors
{
	public class RefBrixEditor : UITypeEditor
	{
		/// <summary>
		/// Kept in a field so lb_KeyPress can close the drop-down it opened.
		/// </summary>
		private IWindowsFormsEditorService mFES;
		public RefBrixEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && provider != null)
			{
				mFES = DranoNoEditor.GetFormsEditorService(provider);
				IMetaProperty prop = DranoNoEditor.GetProperty(context);
				DranoNo.Documents.IBrixDocument doc = DranoNoEditor.GetHost(context) as DranoNo.Documents.IBrixDocument;
				IBrix owner = DranoNoEditor.GetOwner(context) as IBrix;
				IBrix parent = owner == null ? null : owner.Parent;

				IBrix testVal = value as IBrix;

				if (mFES != null && prop != null)
				{
					ListBox lb = new ListBox();
					lb.KeyPress += new KeyPressEventHandler(lb_KeyPress);

					IReferenceBrixProperty rb = prop as IReferenceBrixProperty;
					List<IBrix> refbrix = null;

                    if (doc != null && rb != null)
					{
						// A deep search, or an owner without a parent, draws candidates from the
						// whole document; otherwise only from the parent's children.
						if (rb.DeepSearch || parent == null)
						{
							refbrix = new List<IBrix>(doc.GetBrixFromTemplates(rb.ReferenceBrixIds));
						}
						else
						{
							refbrix = new List<IBrix>();
							parent.GetChildBrixFromTemplates(rb.ReferenceBrixIds, refbrix);
						}

						// Removing the owner keeps a brix from referencing itself.
						if (owner != null && refbrix.Contains(owner))
						{
							refbrix.Remove(owner);
						}

						refbrix.Sort(new SortBrixByName());
					}

					if (refbrix != null)
					{
						// "None" is a string, so picking it makes the cast below yield null and
						// clears the reference.
						lb.Items.Add("None");
						foreach (var brix in refbrix)
						{
							lb.Items.Add(brix);
							if (testVal != null && testVal.Id == brix.Id)
							{
								lb.SelectedItem = brix;
							}
						}
					}
					// At most five rows tall: two candidates plus None make 3 items, giving 4 item
					// heights.
					lb.Height = Math.Min(5, lb.Items.Count + 1) * lb.ItemHeight;
					mFES.DropDownControl(lb);

					// Keeps the current value if nothing is selected when the drop-down closes.
					if (lb.SelectedItem == null)
						return value;
					return lb.SelectedItem as IBrix;
				}
				else
					return base.EditValue(context, provider, value);
			}

			// Without a context or a provider, no edit happens and null is returned.
			return null;
		}

		private void lb_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				mFES.CloseDropDown();
			}
		}
	}

	class SortBrixByName : IComparer<IBrix>
	{
		#region IComparer<IBrix> Members

		public int Compare(IBrix x, IBrix y)
		{
			// Compares names with String.Compare's culture-aware, case-sensitive rules.
			return String.Compare(x.Name, y.Name);
		}

		#endregion
	}
}
