using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Extensions.Editors
{
	/// <summary>
	/// Edits a list of files: Add opens the file dialog (several files at once), Remove drops
	/// the selected entries, Up/Down reorder them. The property's MaxLength (when above 0) caps
	/// the count. The result is a new StringDataCollection.
	/// </summary>
	public class FileListEditor : UITypeEditor
	{
		public FileListEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.Modal;
			return base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IFileListProperty meta = DranoNoEditor.GetProperty(context) as IFileListProperty;
			string baseFolder = FileEditor.GetBaseFolder(context);
			using (ListEditDlg dlg = new ListEditDlg(meta != null ? meta.DisplayName : "Files", value as StringDataCollection,
				meta != null ? meta.MaxLength : 0))
			{
				dlg.AddRequested += delegate
				{
					using (OpenFileDialog ofd = FileEditor.CreateDialog(meta, baseFolder, null))
					{
						ofd.Multiselect = true;
						if (ofd.ShowDialog(dlg) == DialogResult.OK)
						{
							foreach (string file in ofd.FileNames)
								dlg.AddItem(FileEditor.MakePath(meta, baseFolder, file));
						}
					}
				};
				if (dlg.ShowDialog() == DialogResult.OK)
					return dlg.Items;
			}
			return value;
		}
	}
}
