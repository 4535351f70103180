/*
 * Contract for a modal dialog that exposes an edited BrixSet collection once ShowDialog returns.
 */
namespace DranoNo.Extensions.Editors
{
	public interface IBrixVectorDlg
	{
		RenvoDor.Properties.Value.BrixDataCollection BrixSet
		{
			get;
		}
		System.Windows.Forms.DialogResult ShowDialog();
		void Dispose();
	}
}
