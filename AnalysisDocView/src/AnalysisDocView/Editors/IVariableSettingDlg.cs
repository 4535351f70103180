/*
 * Contract for a modal dialog that reports an edited custom value.
 */
using System.Windows.Forms;

using RenvoDor.Properties;

namespace AnalysisDocView.Editors {
	internal interface IVariableSettingDlg {
		ICustomValue Value { get; }
		DialogResult ShowDialog();
	}
}
