/*
 * Adds a View tab with an Export panel holding one button, which writes a single selected
 * SubscriptionBrix's subscription data to an XML file the user picks. GetControlState enables that
 * button only while exactly one item is selected and it is a SubscriptionBrix.
 */
using System;
using System.Windows.Forms;
using DranoNo;
using DranoNo.Platform;
using DranoNo.Views;
using DranoNo.Analysis;
using DranoNo.ModelView;
using DranoNoDocView;
using DranoNoDocView.Controls;
namespace AnalysisDocView.Views
{
	public class DefinitionView : DranoNo.ModelView.ModelView
	{
		private enum CtrlId
		{
			/// <summary>
			/// InitUIComponents and GetControlState both cast this value to int, which links the
			/// button to its state check.
			/// </summary>
			ExportData = 5000
		}
		
		private bool mInitedViewTab;
		
		public DefinitionView()
		{
			InitUIComponents();
		}
		
		private void InitUIComponents()
		{
			ViewTab vtab = new ViewTab("&View");
			int width = 200;
			TabPanel panel = null;
			ContainerItem citem = null;
			panel = new TabPanel("&Export", 4);
			citem = new ContainerItem(width, DranoNoDocView.Controls.Orientation.Vertical);
			citem.AddSubItem(new ButtonPanelItem("&Export", (int) CtrlId.ExportData, Resource1.Export, 
				ImagePosition.Right, new System.EventHandler(OnExport)));
			panel.AddItem(citem); vtab.AddPanel(panel);
			TabSet.Add(vtab);
		}
		
		private void OnExport(object sender, System.EventArgs e)
		{
			if(SelectedItems.Count == 1)
			{
				SubscriptionBrix brx = SelectedItems[0] as SubscriptionBrix;
				// GetControlState does not check SubscriptionData, so an enabled button can still
				// reach a null here and do nothing.
				if(brx != null && brx.SubscriptionData != null)
				{
					SaveFileDialog dlg = new SaveFileDialog();
					dlg.Filter = "Xml File (*.xml)|*.xml";
					// Cancelling the dialog skips the write.
					if(dlg.ShowDialog() == DialogResult.OK)
						brx.SubscriptionData.WriteXml(dlg.FileName);
					dlg.Dispose();
				}
			}
		}
		
		public override ControlStates GetControlState(int ctrlId)
		{
			if(ctrlId == (int) CtrlId.ExportData)
			{
				if(SelectedItems.Count == 1)
				{
					if(!(SelectedItems[0] is SubscriptionBrix))
						return ControlStates.Disabled;
					return ControlStates.Enabled;
				}
				return ControlStates.Disabled;
			}
			return base.GetControlState(ctrlId);
		}
	}
}
