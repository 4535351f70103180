/*
 * Collects the data-source documents, lists the bindings of each of their sources that fit the
 * property's type, and preselects the entry matching the current value. The list's click and Enter
 * handlers mark a real choice, and only such a choice replaces the value; None turns into an empty
 * DataBindingValue. GetDataSourceDocuments supplies the documents, with the host first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using DranoNo.Documents;
using DranoNo.Platform;
using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Extensions.Editors
{
	/// <summary>
	/// Binds a property to external data: the drop-down lists "None" and every binding of the
	/// open data-source documents that fits the property's type, shown as "source: binding".
	/// The choice comes back as a DataBindingValue (source id, binding id).
	/// </summary>
	public class ExternalBindingEditor : UITypeEditor
	{
		public ExternalBindingEditor()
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
			IWindowsFormsEditorService svc = DranoNoEditor.GetFormsEditorService(provider);
			IMetaProperty meta = DranoNoEditor.GetProperty(context);
			if (svc == null || meta == null)
				return base.EditValue(context, provider, value);

			DataBindingValue current = value as DataBindingValue;
			ListBox list = new ListBox();
			list.BorderStyle = BorderStyle.None;
			// None comes first and stays selected unless a binding matches the current value.
			list.Items.Add(new Choice(null, null));
			list.SelectedIndex = 0;
			foreach (IDataSrcDocument doc in GetDataSourceDocuments(context))
			{
				// Documents without data sources, and sources that give no binding list, are
				// skipped.
				if (doc.DataSources == null)
					continue;
				foreach (IDataSource src in doc.DataSources)
				{
					IList<IDataBinding> bindings = src.GetBindingsForType(meta.Type);
					if (bindings == null)
						continue;
					foreach (IDataBinding binding in bindings)
					{
						int index = list.Items.Add(new Choice(src, binding));
						// A binding is preselected only when both its source id and its binding id
						// match the current value.
						if (current != null && current.DataSourceId == src.Id && current.DataBindingId == binding.Id)
							list.SelectedIndex = index;
					}
				}
			}

			bool chosen = false;
			// Closing the drop-down any other way leaves chosen false, so the old value is
			// returned unchanged.
			list.Click += delegate { chosen = true; svc.CloseDropDown(); };
			list.KeyDown += delegate(object s, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Enter) { chosen = true; svc.CloseDropDown(); }
			};
			// Leaves one spare row and caps the height at 200: with items 15 high, None plus 3
			// bindings give 75.
			list.Height = Math.Min(list.ItemHeight * (list.Items.Count + 1), 200);
			svc.DropDownControl(list);

			Choice choice = list.SelectedItem as Choice;
			if (!chosen || choice == null)
				return value;
			// Choosing None returns an empty DataBindingValue rather than null.
			if (choice.Source == null)
				return new DataBindingValue();

			DataBindingValue result = new DataBindingValue(choice.Source.Id, choice.Binding.Id);
			// The source object is attached as well as its id.
			result.DataSource = choice.Source;
			return result;
		}

		/// <summary>
		/// The host document when it holds data sources, then every other open one that does.
		/// </summary>
		private static IList<IDataSrcDocument> GetDataSourceDocuments(ITypeDescriptorContext context)
		{
			List<IDataSrcDocument> docs = new List<IDataSrcDocument>();
			IDataSrcDocument host = DranoNoEditor.GetHost(context) as IDataSrcDocument;
			if (host != null)
				docs.Add(host);

			IDranoNoApp app = DranoNoEditor.GetApplication(context);
			if (app != null && app.DocManager != null && app.DocManager.Documents != null)
			{
				foreach (IDocument doc in app.DocManager.Documents)
				{
					IDataSrcDocument src = doc as IDataSrcDocument;
					// The Contains check skips the host, which was added first, so it is not
					// listed twice.
					if (src != null && !docs.Contains(src))
						docs.Add(src);
				}
			}
			return docs;
		}

		private sealed class Choice
		{
			public Choice(IDataSource source, IDataBinding binding)
			{
				Source = source;
				Binding = binding;
			}

			public readonly IDataSource Source;
			public readonly IDataBinding Binding;

			public override string ToString()
			{
				// Only the None entry has no source; every other entry has both a source and a
				// binding.
				if (Source == null)
					return "None";
				return Source.Name + ": " + Binding.Name;
			}
		}
	}
}
