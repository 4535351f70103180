using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;

using DranoNo.Documents;
using RenvoDor.Properties;

namespace DranoNo.Extensions.Editors
{
	/// <summary>
	/// Picks one file with an open-file dialog using the property's filter and default
	/// extension. When the property asks for relative paths and the host document has been
	/// saved, the path is made relative to the document's folder.
	/// </summary>
	public class FileEditor : UITypeEditor
	{
		public FileEditor()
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
			IFileProperty meta = DranoNoEditor.GetProperty(context) as IFileProperty;
			using (OpenFileDialog dlg = CreateDialog(meta, GetBaseFolder(context), value as string))
			{
				if (dlg.ShowDialog() == DialogResult.OK)
					return MakePath(meta, GetBaseFolder(context), dlg.FileName);
			}
			return value;
		}

		internal static OpenFileDialog CreateDialog(IFileProperty meta, string baseFolder, string current)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.CheckFileExists = false;
			if (meta != null)
			{
				if (!String.IsNullOrEmpty(meta.Filter))
					dlg.Filter = meta.Filter;
				if (!String.IsNullOrEmpty(meta.DefaultExt))
					dlg.DefaultExt = meta.DefaultExt;
				dlg.Title = meta.DisplayName;
			}
			if (!String.IsNullOrEmpty(current))
			{
				string full = (baseFolder != null && !Path.IsPathRooted(current)) ? Path.Combine(baseFolder, current) : current;
				dlg.FileName = Path.GetFileName(full);
				string folder = Path.GetDirectoryName(full);
				if (!String.IsNullOrEmpty(folder) && Directory.Exists(folder))
					dlg.InitialDirectory = folder;
			}
			else if (baseFolder != null)
			{
				dlg.InitialDirectory = baseFolder;
			}
			return dlg;
		}

		/// <summary>
		/// The folder of the host document, or null when it has no file yet.
		/// </summary>
		internal static string GetBaseFolder(ITypeDescriptorContext context)
		{
			IDocument doc = DranoNoEditor.GetHost(context) as IDocument;
			if (doc != null && !String.IsNullOrEmpty(doc.FilePath))
				return Path.GetDirectoryName(Path.GetFullPath(doc.FilePath));
			return null;
		}

		internal static string MakePath(IFileProperty meta, string baseFolder, string fileName)
		{
			if (meta == null || !meta.MakeRelative || baseFolder == null)
				return fileName;

			Uri baseUri = new Uri(baseFolder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
			Uri fileUri = new Uri(Path.GetFullPath(fileName));
			if (baseUri.Scheme != fileUri.Scheme)
				return fileName;
			string relative = Uri.UnescapeDataString(baseUri.MakeRelativeUri(fileUri).ToString());
			return relative.Replace('/', Path.DirectorySeparatorChar);
		}
	}
}
