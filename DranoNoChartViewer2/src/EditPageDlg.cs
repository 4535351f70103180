/*
 * Edits one chart page in a dialog that works on copies. The constructor loads the page's title,
 * template flag, plotted variables, axis settings, chart settings and grid settings into controls.
 * The caller then reads the results back through PageTitle, IsTemplate, Variables, Axes,
 * UpdateChartSettings and UpdateGridSettings. On the Variables tab the user picks a model
 * document, may filter by brix type, selects a property owner in the tree, and moves its Double or
 * Boolean publications into listPageVars; each row carries a VarInfo tag that Variables later
 * turns into a subscription. Axis entries live in mAxes, keyed by units string, and the Y-axis
 * controls edit the entry named in cmbAxes, with mInitializing blocking write-back while controls
 * are being loaded. Another page's chart, grid and line-style settings can be copied into the
 * controls, and a page marked as template supplies the default row styles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using DranoNo.Platform;
using DranoNo.Documents;
using DranoNo.Analysis;
using RenvoDor.Model;
using RenvoDor.Properties;

namespace DranoNo.ChartViewer2
{
	/// <summary>
	/// Nothing here writes to the Page passed to the constructor. The page is only read, and the
	/// caller takes the edited values from the properties and Update methods after the dialog
	/// closes.
	/// </summary>
	internal class EditPageDlg : DevComponents.DotNetBar.Office2007Form
	{
		/// <summary>
		/// Upper limit on the number of plotted rows a page can hold through the Add button.
		/// </summary>
		private static int MaxVariables = 20;
		/// <summary>
		/// Fallback palette for new rows that have no template page entry. It is indexed by row
		/// position and wrapped back to the start in OnAddVariables. It has twenty names, the same
		/// count as MaxVariables, and each is a colour name that ColorConverter parses when
		/// Variables is read.
		/// </summary>
		private static string[] DefaultColors = new string[] {"Black","DarkRed","DarkGreen","DarkOrchid","DarkBlue","DarkMagenta"
			,"DarkCyan","DarkGray","Red","Green","Blue","Yellow","Purple","LightGray","Orange","Cyan","LightBlue"
			,"Violet","LightGray","LightSalmon"};

		/// <summary>
		/// Identifies one plotted variable: its document, the template of its owner, the owner
		/// chain from document to owner, and the published property key.
		/// </summary>
		internal class VarInfo
		{
			/// <summary>
			/// Document the variable comes from. For variables added in this dialog it is also the
			/// first entry of Ids.
			/// </summary>
			internal Guid DocId;
			/// <summary>
			/// Template id of the property owner, passed as the template id of the subscription.
			/// </summary>
			internal Guid OwnerTemplateId;
			/// <summary>
			/// Id chain from the document down to the selected owner. Variables takes the last
			/// entry as the subscription's source id, so the list must hold at least one id by the
			/// time Variables is read.
			/// </summary>
			internal List<Guid> Ids;
			/// <summary>
			/// Publication id within the owner's template. It is used for the subscription and to
			/// look up the description text.
			/// </summary>
			internal int PropertyKey;
			/// <summary>
			/// Set only for rows loaded from the page whose template is found. Entries built in
			/// OnSelectPropertyOwner leave it null.
			/// </summary>
			internal IPublication Publication;

			/// <summary>
			/// Starts with an empty id list, so callers can Add or AddRange into it directly.
			/// </summary>
			internal VarInfo()
            {
                Ids = new List<Guid>();
            }
		}

		/// <summary>
		/// Document manager cast from the constructor argument. It supplies the open documents and,
		/// through ParentApp, the template lookup for existing variables.
		/// </summary>
		private DranoNoDocView.IDocViewManager mMgr;
		/// <summary>
		/// Working axis settings keyed by units string. Axes returns this same dictionary, and the
		/// Y-axis handlers change its entries in place.
		/// </summary>
		private Dictionary<string, AxisSettings> mAxes;
		/// <summary>
		/// Another page marked as template, or null. The colour, style and width of its variables
		/// seed new rows and are applied again after rows are deleted.
		/// </summary>
		private Page mTemplatePage;

		/// <summary>
		/// mgr must be a DranoNoDocView.IDocViewManager, because the cast result is used directly
		/// for Documents and ParentApp. allPages is used only to fill the copy list and to find a
		/// template page.
		/// </summary>
		internal EditPageDlg(IDocManager mgr, Page page, IList<Page> allPages)
		{
			InitializeComponent();

			// Copy stays disabled until cmbPageList has a selection;
			// cmbPageList_SelectedIndexChanged enables it.
			btnCopySettings.Enabled = false;
			//fill in the page template list
			foreach (Page p in allPages)
            {
				// The page being edited is left out of the copy list. If several other pages are
				// marked as templates, the last one found is used as mTemplatePage.
				if (p != page)
                {
					cmbPageList.Items.Add(p);
					if (p.IsTemplate)
						mTemplatePage = p;
                }
            }

			mMgr = mgr as DranoNoDocView.IDocViewManager;

			// mInitializing stays true until the end of the constructor. While it is set, the
			// scale and min/max handlers ignore the change events fired as the controls are
			// filled.
			mInitializing = true;
			// cmbStyle holds plain strings, so cell text and SelectedItem compare as strings when
			// a style cell is clicked.
			foreach (string str in Enum.GetNames(typeof(DashStyle)))
			{
				// "Custom" is left out of the style choices. Style text is parsed back into a
				// DashStyle by name when Variables is read.
				if (string.Compare(str, "Custom", true) != 0)
				{
					cmbStyle.Items.Add(str);
				}
			}

			chkIsTemplate.Checked = page.IsTemplate;
			// One converter serves the whole loop. GetStandardValues also returns system colours,
			// which the filter below drops.
			System.Drawing.ColorConverter cc = new System.Drawing.ColorConverter();
			foreach (Color c in cc.GetStandardValues())
			{
				// Only named, non-system colours are listed. Row colours are stored as names and
				// turned back into a Color with ColorConverter when a cell is edited and when
				// Variables is read.
				if (c.IsNamedColor && !c.IsSystemColor)
				{
					// Items are Color values. listPageVars_SubItemEndEditing casts SelectedItem
					// back to Color and stores its Name in the cell.
					cmbColor.Items.Add(c);
				}
			}

			// A click on a cell opens an editor preset to the cell's value, and ending the edit
			// copies the editor's value back into that cell.
			listPageVars.SubItemClicked += new DranoNoDocView.Controls.SubItemEventHandler(listPageVars_SubItemClicked);
			listPageVars.SubItemEndEditing += new DranoNoDocView.Controls.SubItemEndEditingEventHandler(listPageVars_SubItemEndEditing);

			//copy axis settings from page
			mAxes = new Dictionary<string, AxisSettings>();
			// Widen both numeric boxes to the full decimal range. Without this, assigning an axis
			// Min or Max outside the designer's default range would throw when an axis is
			// displayed.
			numMax.Maximum = decimal.MaxValue;
			numMax.Minimum = decimal.MinValue;
			numMin.Maximum = decimal.MaxValue;
			numMin.Minimum = decimal.MinValue;
			foreach (KeyValuePair<string, AxisSettings> kvp in page.Axes)
            {
				// Each AxisSettings is copied, so edits made in this dialog change only mAxes and
				// leave the page's own axes as they were until the caller reads Axes.
				mAxes.Add(kvp.Key, new AxisSettings(kvp.Value));
				// cmbAxes lists the keys as plain strings, and ActiveAxis looks them up again
				// through ToString.
				cmbAxes.Items.Add(kvp.Key);
            }
			//make sure we have an entry for each of the variable axes
			foreach (PlotVar pvar in page.Variables)
            {
				// One axis entry exists per distinct units string. Variables without units get no
				// axis of their own.
				if (!String.IsNullOrEmpty(pvar.VariableUnits) && !mAxes.ContainsKey(pvar.VariableUnits))
				{
					mAxes.Add(pvar.VariableUnits, new AxisSettings() { Axis = pvar.VariableUnits });
					cmbAxes.Items.Add(pvar.VariableUnits);
				}
            }

			//initialize all combo boxes
			cmbScale.Items.Add(ZedGraph.AxisType.Linear);
			// Items are ZedGraph.AxisType values. DisplayAxisInfo selects one by casting the
			// stored int, and OnSetScale parses the item's name back to an int.
			cmbScale.Items.Add(ZedGraph.AxisType.Log);

			txtPageTitle.Text = page.Name;
			// Add, Delete and the move buttons start disabled; the selection handlers enable them.
			btnAdd.Enabled = false;
			btnDelete.Enabled = false;
			btnMoveUp.Enabled = false;
			btnMoveDown.Enabled = false;

			foreach (IDocument doc in mMgr.Documents)
			{
				IBrixDocument bdoc = doc as IBrixDocument;
				// Only documents that are brix documents with a model template can be chosen
				// as a source.
				if (bdoc != null && doc.DocTemplate.Type == DocType.Model)
				{
					cmbDocs.Items.Add(bdoc);
				}
			}

			// The six cells follow the column order of listPageVars: name, path, units, colour,
			// style, width. The style handlers and Variables rely on indices 3, 4 and 5.
			string[] values = new string[6];
			// ListViewItem builds its sub-items from the array's strings when it is constructed,
			// so refilling values for the next row does not change earlier rows.
			foreach (PlotVar pv in page.Variables)
			{
				VarInfo varInfo = new VarInfo();
				// These ids come from the stored subscription and source chain, not from the tree,
				// so loaded rows produce variables without any document chosen in cmbDocs.
				varInfo.DocId = pv.Subscription.DocumentId;
				varInfo.OwnerTemplateId = pv.Subscription.TemplateId;
				varInfo.Ids.AddRange(pv.SourceIds);
				varInfo.PropertyKey = pv.Subscription.PropertyId;

				// A template may not be found. In that case Publication stays null, and the
				// description is then looked up through the selected tree node when the variable
				// is shown.
				RenvoDor.Platform.ITemplate t = mMgr.ParentApp.BrixManager.GetTemplate(pv.Subscription.TemplateId);
				if (t != null)
				{
					varInfo.Publication = t.GetPublication(pv.Subscription.PropertyId);
				}

				values[0] = pv.VariableName;
				values[1] = pv.SourcePath;
				values[2] = pv.VariableUnits;
				// Colour is stored by name, and style and width as their ToString text; Variables
				// parses all three back.
				values[3] = pv.Color.Name;
				values[4] = pv.DashStyle.ToString();
				values[5] = pv.LineWidth.ToString();
				ListViewItem item = new ListViewItem(values);
				// Variables reads this tag, and a row without one is skipped.
				item.Tag = varInfo;
				listPageVars.Items.Add(item);
			}

			//initialize chart settings
			this.colorChartBkgnd.SelectedColor = page.ChartSettings.BackColor;
			this.colorChartArea.SelectedColor = page.ChartSettings.FillColor;
			this.colorChartFont.SelectedColor = page.ChartSettings.FontColor;
			// Only font families that support the regular style are offered. The names are plain
			// strings matched against ChartSettings.Font.
			cmbChartFont.Items.AddRange((from ff in System.Drawing.FontFamily.Families where ff.IsStyleAvailable(System.Drawing.FontStyle.Regular) select ff.Name).ToArray());
			// If the stored font is not in the list, nothing is selected and UpdateChartSettings
			// keeps the stored name.
			cmbChartFont.SelectedItem = page.ChartSettings.Font;
			// Font sizes run from 6 to 18 in whole points. A stored size outside this list leaves
			// the combo unselected, and UpdateChartSettings then keeps the old value.
			for (float f = 6; f <= 18; f++)
			{
				cmbChartTitleSize.Items.Add(f);
				cmbLegendFontSize.Items.Add(f);
				cmbXAxisFontSize.Items.Add(f);
				cmbYAxisFontSize.Items.Add(f);
			}
			cmbChartTitleSize.SelectedItem = page.ChartSettings.TitleFontSize;
			// Legend positions are listed as enum names. The stored position is selected through
			// its text, and UpdateChartSettings writes the chosen name back as a string.
			cmbLegendPosition.Items.AddRange(Enum.GetNames(typeof(ZedGraph.LegendPos)));
			cmbLegendPosition.SelectedItem = page.ChartSettings.LegendPosition.ToString();
			cmbLegendFontSize.SelectedItem = page.ChartSettings.LegendFontSize;
			chkAlignLegendHoriz.Checked = page.ChartSettings.HStackLegend;
			chkShowLegendFullPath.Checked = page.ChartSettings.ShowFullPath;
			cmbXAxisFontSize.SelectedItem = page.ChartSettings.XAxisFontSize;
			chkXMajorGridShow.Checked = page.ChartSettings.XAxisMajorGrid;
			colorXMajorGrid.SelectedColor = page.ChartSettings.XAxisMajorColor;
			chkXMinorGridShow.Checked = page.ChartSettings.XAxisMinorGrid;
			colorXMinorGrid.SelectedColor = page.ChartSettings.XAxisMinorColor;
			// Grid pen widths are 0.5, 1.0, 1.5 and 2.0.
			for (float f = 0.5F; f <= 2; f += 0.5F)
			{
				cmbXMajorGridPen.Items.Add(f);
				cmbXMinorGridPen.Items.Add(f);
			}
			// Pen items are the floats 0.5, 1.0, 1.5 and 2.0. A stored width such as 0.75 matches
			// none of them and leaves the combo empty.
			cmbXMajorGridPen.SelectedItem = page.ChartSettings.XAxisMajorPen;
			cmbXMinorGridPen.SelectedItem = page.ChartSettings.XAxisMinorPen;
			txtXAxisUserLabel.Text = page.ChartSettings.XAxisUserLabel;
			cmbYAxisFontSize.SelectedItem = page.ChartSettings.YAxisFontSize;
			chkYMajorGridShow.Checked = page.ChartSettings.YAxisMajorGrid;
			colorYMajorGrid.SelectedColor = page.ChartSettings.YAxisMajorColor;
			chkYMinorGridShow.Checked = page.ChartSettings.YAxisMinorGrid;
			colorYMinorGrid.SelectedColor = page.ChartSettings.YAxisMinorColor;
			for (float f = 0.5F; f <= 2; f += 0.5F)
			{
				cmbYMajorGridPen.Items.Add(f);
				cmbYMinorGridPen.Items.Add(f);
			}
			cmbYMajorGridPen.SelectedItem = page.ChartSettings.YAxisMajorPen;
			cmbYMinorGridPen.SelectedItem = page.ChartSettings.YAxisMinorPen;

			//initialize grid settings
			cmbGridFont.Items.AddRange((from ff in System.Drawing.FontFamily.Families where ff.IsStyleAvailable(System.Drawing.FontStyle.Regular) select ff.Name).ToArray());
			// The grid tab uses the same font family list and the 6 to 18 point sizes, read from
			// GridSettings instead of ChartSettings.
			cmbGridFont.SelectedItem = page.GridSettings.FontName;
			for (float f = 6; f <= 18; f++)
				cmbGridFontSize.Items.Add(f);
			cmbGridFontSize.SelectedItem = page.GridSettings.FontSize;
			// Grid decimals can be set from 0 to 6 places.
			for (int i = 0; i <= 6; i++)
				cmbGridDecimals.Items.Add(i);
			// Decimal items are boxed ints, so the stored Decimals must be an int value for the
			// selection to match.
			cmbGridDecimals.SelectedItem = page.GridSettings.Decimals;

			// From here on, the scale, auto-scale and min/max handlers write user changes into
			// mAxes.
			mInitializing = false;

		}

		/// <summary>
		/// Loads another page's chart settings into the controls. The item lists are added again on
		/// each call, so every combo gains a further copy of its entries.
		/// </summary>
		private void ApplyChartSettings(Page page)
        {
			this.colorChartBkgnd.SelectedColor = page.ChartSettings.BackColor;
			this.colorChartArea.SelectedColor = page.ChartSettings.FillColor;
			this.colorChartFont.SelectedColor = page.ChartSettings.FontColor;
			// Selection still works after the lists are repeated, because SelectedItem picks the
			// first equal entry.
			cmbChartFont.Items.AddRange((from ff in System.Drawing.FontFamily.Families where ff.IsStyleAvailable(System.Drawing.FontStyle.Regular) select ff.Name).ToArray());
			cmbChartFont.SelectedItem = page.ChartSettings.Font;
			for (float f = 6; f <= 18; f++)
			{
				cmbChartTitleSize.Items.Add(f);
				cmbLegendFontSize.Items.Add(f);
				cmbXAxisFontSize.Items.Add(f);
				cmbYAxisFontSize.Items.Add(f);
			}
			cmbChartTitleSize.SelectedItem = page.ChartSettings.TitleFontSize;
			cmbLegendPosition.Items.AddRange(Enum.GetNames(typeof(ZedGraph.LegendPos)));
			cmbLegendPosition.SelectedItem = page.ChartSettings.LegendPosition.ToString();
			cmbLegendFontSize.SelectedItem = page.ChartSettings.LegendFontSize;
			chkAlignLegendHoriz.Checked = page.ChartSettings.HStackLegend;
			chkShowLegendFullPath.Checked = page.ChartSettings.ShowFullPath;
			cmbXAxisFontSize.SelectedItem = page.ChartSettings.XAxisFontSize;
			chkXMajorGridShow.Checked = page.ChartSettings.XAxisMajorGrid;
			colorXMajorGrid.SelectedColor = page.ChartSettings.XAxisMajorColor;
			chkXMinorGridShow.Checked = page.ChartSettings.XAxisMinorGrid;
			colorXMinorGrid.SelectedColor = page.ChartSettings.XAxisMinorColor;
			for (float f = 0.5F; f <= 2; f += 0.5F)
			{
				cmbXMajorGridPen.Items.Add(f);
				cmbXMinorGridPen.Items.Add(f);
			}
			cmbXMajorGridPen.SelectedItem = page.ChartSettings.XAxisMajorPen;
			cmbXMinorGridPen.SelectedItem = page.ChartSettings.XAxisMinorPen;
			cmbYAxisFontSize.SelectedItem = page.ChartSettings.YAxisFontSize;
			chkYMajorGridShow.Checked = page.ChartSettings.YAxisMajorGrid;
			colorYMajorGrid.SelectedColor = page.ChartSettings.YAxisMajorColor;
			chkYMinorGridShow.Checked = page.ChartSettings.YAxisMinorGrid;
			colorYMinorGrid.SelectedColor = page.ChartSettings.YAxisMinorColor;
			for (float f = 0.5F; f <= 2; f += 0.5F)
			{
				cmbYMajorGridPen.Items.Add(f);
				cmbYMinorGridPen.Items.Add(f);
			}
			cmbYMajorGridPen.SelectedItem = page.ChartSettings.YAxisMajorPen;
			cmbYMinorGridPen.SelectedItem = page.ChartSettings.YAxisMinorPen;
		}

		/// <summary>
		/// Grid counterpart of ApplyChartSettings. It reloads font family, size and decimals from
		/// page, and appends the lists again just as the chart version does.
		/// </summary>
		private void ApplyGridSettings(Page page)
        {
			cmbGridFont.Items.AddRange((from ff in System.Drawing.FontFamily.Families where ff.IsStyleAvailable(System.Drawing.FontStyle.Regular) select ff.Name).ToArray());
			cmbGridFont.SelectedItem = page.GridSettings.FontName;
			for (float f = 6; f <= 18; f++)
				cmbGridFontSize.Items.Add(f);
			cmbGridFontSize.SelectedItem = page.GridSettings.FontSize;
			for (int i = 0; i <= 6; i++)
				cmbGridDecimals.Items.Add(i);
			cmbGridDecimals.SelectedItem = page.GridSettings.Decimals;
		}

		/// <summary>
		/// Copies colour, style and width row by row from another page. Only the first min(rows
		/// here, rows there) rows change; with 5 rows here and 3 there, rows 4 and 5 keep their
		/// styles.
		/// </summary>
		private void ApplyVariableStyles(Page page)
        {
			int items = Math.Min(this.listPageVars.Items.Count,page.Variables.Count);
				for (int i=0; i<items; i++)
                {
					ListViewItem li = this.listPageVars.Items[i];
					// Rows are matched by position only. Row i here takes the style of the page's
					// i-th variable, whatever that variable plots.
					li.SubItems[3].Text = page.Variables[i].Color.Name;
					li.SubItems[4].Text = page.Variables[i].DashStyle.ToString();
					li.SubItems[5].Text = page.Variables[i].LineWidth.ToString();
                }
        }

		/// <summary>
		/// Read by the caller after the dialog closes; the page's own flag is not changed here.
		/// </summary>
		internal bool IsTemplate
        {
			get
            {
				return chkIsTemplate.Checked;
            }
        }

		/// <summary>
		/// Writes the control values into cs. A combo with no selection (index -1) leaves that
		/// field of cs unchanged instead of clearing it.
		/// </summary>
		internal void UpdateChartSettings(ChartSettings cs)
		{
			// Colour pickers always hold a Color, so these three values are written without a
			// selection check.
			cs.BackColor = this.colorChartBkgnd.SelectedColor;
			cs.FillColor = this.colorChartArea.SelectedColor;
			cs.FontColor = this.colorChartFont.SelectedColor;
			if (cmbChartFont.SelectedIndex != -1)
				cs.Font = cmbChartFont.SelectedItem.ToString();
			if (cmbChartTitleSize.SelectedIndex != -1)
				cs.TitleFontSize = (float)cmbChartTitleSize.SelectedItem;
			if (cmbLegendPosition.SelectedIndex != -1)
				cs.LegendPosition = cmbLegendPosition.SelectedItem.ToString();
			if (cmbLegendFontSize.SelectedIndex != -1)
				cs.LegendFontSize = (float)cmbLegendFontSize.SelectedItem;
			cs.HStackLegend = chkAlignLegendHoriz.Checked;
			cs.ShowFullPath = chkShowLegendFullPath.Checked;
			if (cmbXAxisFontSize.SelectedIndex != -1)
				cs.XAxisFontSize = (float)cmbXAxisFontSize.SelectedItem;
			cs.XAxisMajorGrid = chkXMajorGridShow.Checked;
			cs.XAxisMajorColor = colorXMajorGrid.SelectedColor;
			if (cmbXMajorGridPen.SelectedIndex != -1)
				cs.XAxisMajorPen = (float)cmbXMajorGridPen.SelectedItem;
			cs.XAxisMinorGrid = chkXMinorGridShow.Checked;
			cs.XAxisMinorColor = colorXMinorGrid.SelectedColor;
			if (cmbXMinorGridPen.SelectedIndex != -1)
				cs.XAxisMinorPen = (float)cmbXMinorGridPen.SelectedItem;
			// The X-axis label text is copied even when empty, which clears any earlier label.
			cs.XAxisUserLabel = txtXAxisUserLabel.Text;
			if (cmbYAxisFontSize.SelectedIndex != -1)
				cs.YAxisFontSize = (float)cmbYAxisFontSize.SelectedItem;
			cs.YAxisMajorGrid = chkYMajorGridShow.Checked;
			cs.YAxisMajorColor = colorYMajorGrid.SelectedColor;
			if (cmbYMajorGridPen.SelectedIndex != -1)
				cs.YAxisMajorPen = (float)cmbYMajorGridPen.SelectedItem;
			cs.YAxisMinorGrid = chkYMinorGridShow.Checked;
			cs.YAxisMinorColor = colorYMinorGrid.SelectedColor;
			if (cmbYMinorGridPen.SelectedIndex != -1)
				cs.YAxisMinorPen = (float)cmbYMinorGridPen.SelectedItem;
		}

		/// <summary>
		/// Same rule as the chart settings: an unselected combo leaves the existing grid value in
		/// place.
		/// </summary>
		internal void UpdateGridSettings(GridSettings gs)
		{
			if (cmbGridFont.SelectedIndex != -1)
				gs.FontName = cmbGridFont.SelectedItem.ToString();
			if (cmbGridFontSize.SelectedIndex != -1)
				gs.FontSize = (float)cmbGridFontSize.SelectedItem;
			if (cmbGridDecimals.SelectedIndex != -1)
				gs.Decimals = (int)cmbGridDecimals.SelectedItem;
		}

		#region Variables Plotted

		private void listPageVars_SubItemEndEditing(object sender, DranoNoDocView.Controls.SubItemEndEditingEventArgs e)
		{
			// Sub-item indices match the row layout: 3 is colour, 4 is style and 5 is width. Other
			// columns are not editable, so they have no case.
			switch (e.SubItem)
			{
				case 3:
					// The row stores the colour's Name, so Variables can parse it back with
					// ColorConverter.
					e.Item.SubItems[e.SubItem].Text = ((Color)cmbColor.SelectedItem).Name;
					break;
				case 4:
					e.Item.SubItems[e.SubItem].Text = cmbStyle.SelectedItem.ToString();
					break;
				case 5:
					// The width is stored as the decimal's text form, which Variables converts
					// back with Convert.ToSingle.
					e.Item.SubItems[e.SubItem].Text = numWidth.Value.ToString();
					break;
			}
		}

		private void listPageVars_SubItemClicked(object sender, DranoNoDocView.Controls.SubItemEventArgs e)
		{
			// Before the editor opens, it is preset to the cell's current value. The colour cell
			// text must therefore be a name ColorConverter can parse, and the width text must be a
			// number.
			switch (e.SubItem)
			{
				case 3:	//color
					System.Drawing.ColorConverter cc = new System.Drawing.ColorConverter();
					// If the parsed colour is not one of cmbColor's items, the editor opens with
					// nothing selected.
					cmbColor.SelectedItem = (Color)cc.ConvertFromString(e.Item.SubItems[e.SubItem].Text);
					listPageVars.StartEditing(cmbColor, e.Item, e.SubItem);
					break;
				case 4:	//style
					cmbStyle.SelectedItem = e.Item.SubItems[e.SubItem].Text;
					listPageVars.StartEditing(cmbStyle, e.Item, e.SubItem);
					break;
				case 5:	//width
					// The cell text must lie inside numWidth's Minimum and Maximum, because
					// assigning Value outside that range throws.
					numWidth.Value = Convert.ToDecimal(e.Item.SubItems[e.SubItem].Text);
					listPageVars.StartEditing(numWidth, e.Item, e.SubItem);
					break;
			}
		}
		#endregion


		#region Chart Variables
		/// <summary>
		/// Returns the title text as typed, which may be empty.
		/// </summary>
		internal string PageTitle
		{
			get
			{
				return txtPageTitle.Text;
			}
		}
		/// <summary>
		/// Rebuilds the plot variables from the list rows in their displayed order, so moving rows
		/// up or down changes the order of the lines. Rows without a VarInfo tag are skipped.
		/// </summary>
		internal IList<PlotVar> Variables
		{
			get
			{
				System.Drawing.ColorConverter cc = new System.Drawing.ColorConverter();
				List<PlotVar> varList = new List<PlotVar>();
				foreach (ListViewItem lvi in listPageVars.Items)
				{
					VarInfo varInfo = lvi.Tag as VarInfo;
					if (varInfo != null)
					{
						// The source id passed to the subscription is the last entry of Ids, which
						// is the selected property owner, because Ids is built root-first with the
						// document id at index 0 and the selected node last. The full chain is
						// then attached with AddSourceIds.
						PlotVar pv = new PlotVar(new SubscriptionRequest(varInfo.DocId, varInfo.OwnerTemplateId, varInfo.Ids[varInfo.Ids.Count - 1], varInfo.PropertyKey), lvi.SubItems[1].Text, lvi.SubItems[0].Text, lvi.SubItems[2].Text);
						// Parsing the stored name gives back the Color that the colour column was
						// built from.
						pv.Color = (Color)cc.ConvertFromString(lvi.SubItems[3].Text);
						// The parse ignores case, so style text in any letter case is accepted.
						pv.DashStyle = (DashStyle)Enum.Parse(typeof(DashStyle), lvi.SubItems[4].Text, true);
						pv.LineWidth = Convert.ToSingle(lvi.SubItems[5].Text);
						pv.AddSourceIds(varInfo.Ids);
						varList.Add(pv);
					}
				}
				return varList;
			}
		}

		/// <summary>
		/// Returns the working dictionary itself, not a copy.
		/// </summary>
		internal IDictionary<string,AxisSettings> Axes
		{
			get
            {
				return this.mAxes;
            }
		}
		#endregion

		#region Select Document, Brix, and Variables
		/// <summary>
		/// A new document clears the tree and the variable list. The brix-type filter is refilled
		/// with "Show All" first, and only templates whose publications are public are added after
		/// it.
		/// </summary>
		private void OnSelectDocument(object sender, EventArgs e)
		{
			treeOwners.Nodes.Clear();
			listVariables.Items.Clear();
			cmbBrixType.Items.Clear();
			IBrixDocument doc = cmbDocs.SelectedItem as IBrixDocument;
			// "Show All" is a string item, so OnSelBrixType's cast to IBrixTemplate gives null for
			// it and the full tree is shown.
			cmbBrixType.Items.Add("Show All");
			if (doc != null)
			{
				// The result is cast to List so it can be sorted in place by name.
				var tempList = (List<IBrixTemplate>)doc.DocTemplate.GetAllBrixTypesAllowed(BrixType.Data, true);
				tempList.Sort(new SortBrixByName());
				foreach (IBrixTemplate template in tempList)
                {
					if (template.PublicationsArePublic)
						cmbBrixType.Items.Add(template);
                }
			}
		}

		/// <summary>
		/// With "Show All" (no template selected), the tree mirrors the brix hierarchy. With a type
		/// selected, matching brix from any depth are listed flat, each labelled with its parent
		/// path.
		/// </summary>
		private void OnSelBrixType(object sender, EventArgs e)
        {
			treeOwners.Nodes.Clear();
			listVariables.Items.Clear();
			IBrixDocument doc = cmbDocs.SelectedItem as IBrixDocument;
			if (doc != null)
            {
				IBrixTemplate selTemplate = cmbBrixType.SelectedItem as IBrixTemplate;
                // Only the document's top-level brix are walked here; nested ones come from the
                // AddChildNodes overloads.
                foreach (IBrix brix in doc.Brix)
                {
                    // Comment brix and brix whose publications are not public are never shown.
                    if (brix.TemplateId != CommentBrixTemplate.ReferenceTemplateId && brix.Template.PublicationsArePublic)
                    {
                        if (selTemplate == null)
                        {
                            var node = new TreeNode(brix.Name);
                            node.Tag = brix;
                            AddChildNodes(node, brix);
                            // Inserting at Nodes.Count appends, so nodes keep document order until
                            // Sort runs.
                            treeOwners.Nodes.Insert(treeOwners.Nodes.Count, node);
                        }
                        else
                        {
                            if (brix.Template.TemplateIds.Contains(selTemplate.Id))
                            {
                                var node = new TreeNode(GetBrixPath(brix));
                                node.Tag = brix;
                                treeOwners.Nodes.Add(node);
                            }
                            // In filtered mode, descendants are searched even when the brix itself
                            // does not match, so matches nested below non-matching parents are
                            // still found.
                            AddChildNodes(selTemplate, brix);
                        }
                    }
                }
                // Sort orders nodes by text at every level. Flat labels that carry parent paths
                // therefore sort by brix name first.
                treeOwners.Sort();
            }
		}

		/// <summary>
		/// Recursively adds visible children under parent, keeping the tree shape.
		/// </summary>
		void AddChildNodes(TreeNode parent, IBrix parentBrix)
		{
			if (parentBrix != null && parentBrix.HasChildren)
			{
                foreach (var childBrix in parentBrix.ChildBrix)
                {
                    // A hidden child is dropped together with its whole subtree, since recursion
                    // happens only for visible children.
                    if (childBrix.TemplateId != CommentBrixTemplate.ReferenceTemplateId && childBrix.Template.PublicationsArePublic)
                    {
                        var node = new TreeNode(childBrix.Name);
						node.Tag = childBrix;
						AddChildNodes(node, childBrix);
						parent.Nodes.Insert(parent.Nodes.Count, node);
					}
				}
			}
		}
		
		/// <summary>
		/// Adds matching descendants as top-level nodes. Recursion continues only below a matching
		/// child, so a match under a non-matching child is not reached.
		/// </summary>
		void AddChildNodes(IBrixTemplate bt, IBrix parentBrix)
        {
			if (parentBrix != null && parentBrix.HasChildren)
			{
                foreach (var childBrix in parentBrix.ChildBrix)
                {
                    if (childBrix.TemplateId != CommentBrixTemplate.ReferenceTemplateId &&
						childBrix.Template.PublicationsArePublic && (childBrix.Template.TemplateIds.Contains(bt.Id)))
                    {
                        var node = new TreeNode(GetBrixPath(childBrix));
						node.Tag = childBrix;
						treeOwners.Nodes.Add(node);
						AddChildNodes(bt, childBrix);
					}
				}
			}
		}

		/// <summary>
		/// Builds the label for flat listings. For Pump under Loop under Plant, it returns "Pump
		/// (Plant\Loop\)". A root brix gets just its name.
		/// </summary>
		string GetBrixPath(IBrix brix)
        {
			StringBuilder sb = new StringBuilder();
			sb.Append(brix.Name);
			StringBuilder parents = new StringBuilder();
			IBrix parent = brix.Parent;
			while (parent != null)
            {
				parents.Insert(0, parent.Name + "\\");
				parent = parent.Parent;
            }
			if (parents.Length > 0)
            {
				sb.Append(" (" + parents.ToString() + ")"); 
            }
			return sb.ToString();
        }

		/// <summary>
		/// Rebuilds the variable list for the selected owner, and leaves Add disabled until a
		/// variable is selected.
		/// </summary>
		private void OnSelectPropertyOwner(object sender, TreeViewEventArgs e)
		{
			listVariables.Items.Clear();
			btnAdd.Enabled = false;
			// The variable list has already been cleared, so a null node leaves it empty with Add
			// disabled.
			if (e.Node == null) return;

			IDocument doc = cmbDocs.SelectedItem as IDocument;
			// Nodes are tagged with brix by OnSelBrixType and AddChildNodes. A tag that is not an
			// IPropertyOwner shows no variables.
			IPropertyOwner owner = e.Node.Tag as IPropertyOwner;
			if (doc != null && owner != null)
			{
				foreach (IPublication publication in owner.Publications)
				{
					// Only Double and Boolean publications can be plotted, so other property types
					// are not listed.
					if (publication.Type == PropertyType.Double || publication.Type == PropertyType.Boolean)
					{
						ListViewItem item = new ListViewItem(publication.Name);
						VarInfo v = new VarInfo();
						// For entries built here, DocId is the selected document's id, which
						// matches Ids[0] after the reverse below.
						v.DocId = doc.Id;
						v.OwnerTemplateId = owner.Template.Id;
                        // Walk from the selected node up to the tree root, collecting each owner's
                        // id. The list comes out in leaf-to-root order at this point.
                        for (TreeNode subNode = e.Node; subNode != null; subNode = subNode.Parent)
                        {
                            var propertyOwner = subNode.Tag as IPropertyOwner;
                            // Every node in the tree carries an IPropertyOwner tag, so the cast
                            // result is used without a null check.
                            v.Ids.Add(propertyOwner.Id);
                        }
						// The document id is appended after the root owner, so the reverse on the
						// next line puts it first. For nodes Plant > Loop > Pump with Pump
						// selected, the list goes from [Pump, Loop, Plant, Doc] to [Doc, Plant,
						// Loop, Pump].
						v.Ids.Add(doc.Id);
						v.Ids.Reverse();
						v.PropertyKey = publication.Id;
						// OnAddVariables gives this same VarInfo object to the page row it
						// creates, so both lists share it.
						item.Tag = v;
						listVariables.Items.Add(item);
					}
				}
			}
		}

		/// <summary>
		/// Shows the description of a single selected variable, and enables Add when anything is
		/// selected and the page still has room.
		/// </summary>
		private void OnVariableSelected(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			VarInfo varInfo = null;
			txtVarInfo.Text = string.Empty;
			// With no item or several items selected, the description box stays empty.
			if (listVariables.SelectedItems.Count == 1)
			{
				varInfo = listVariables.SelectedItems[0].Tag as VarInfo;
				// Entries made in OnSelectPropertyOwner have no Publication, so they take the else
				// path.
				if (varInfo != null && varInfo.Publication != null)
				{
					txtVarInfo.Text = varInfo.Publication.Description;
				}
				else
				{
					// This fallback assumes a tree node is selected and its tag is a brix.
					IBrix brix = treeOwners.SelectedNode.Tag as IBrix;
					txtVarInfo.Text = brix.Template.GetPublication(varInfo.PropertyKey).Description;
				}
			}
			// With 20 of 20 rows present, Add stays off whatever is selected.
			btnAdd.Enabled = listVariables.SelectedItems.Count > 0 && listPageVars.Items.Count < MaxVariables;
		}

		/// <summary>
		/// Appends the selected variables to the page. A double click on the variable list calls
		/// this too, with a null event argument.
		/// </summary>
		private void OnAddVariables(object sender, EventArgs e)
		{
			IBrixDocument doc = cmbDocs.SelectedItem as IBrixDocument;
			IPropertyOwner owner = treeOwners.SelectedNode?.Tag as IPropertyOwner;
            // The guard repeats the button's enabling rules, because the double-click path reaches
            // this method without going through the button.
            if (doc == null || owner == null || listPageVars.Items.Count >= MaxVariables) return;

			string[] values = new string[6];

			// varCount is both the position in the template page's variable list and the index
			// into DefaultColors: the index of the next row.
			int varCount = listPageVars.Items.Count;
			foreach (ListViewItem item in listVariables.SelectedItems)
			{
				values[0] = item.Text;
				// Every added variable gets the path of the tree's selected owner, so all items
				// added in one call share the same path.
				values[1] = GetFullPath(doc, owner as IBrix);
				var unit = string.Empty;
				values[2] = unit;
				// unit is always empty here, so no new axis entry is created when a variable is
				// added.
				if (!String.IsNullOrEmpty(unit) && !mAxes.ContainsKey(unit))
					mAxes.Add(unit, new AxisSettings());
				//if we have a template page available, apply the default colors of that page
				//until the assigned colors exceed our maximum. otherwise, use the line colors that are defined
				if (mTemplatePage != null && varCount < mTemplatePage.Variables.Count)
                {
					values[3] = mTemplatePage.Variables[varCount].Color.Name;
					values[4] = mTemplatePage.Variables[varCount].DashStyle.ToString();
					// varCount advances only in the branch taken. With 3 template variables and 1
					// existing row, three new rows take template entries 1 and 2, and then
					// DefaultColors[3].
					values[5] = mTemplatePage.Variables[varCount++].LineWidth.ToString();
                }
				else
                {
					// Wrap the palette index to the start. With 20 names, index 20 becomes 0, so
					// the next row takes "Black" again.
					if (varCount == DefaultColors.Length) varCount = 0;
					values[3] = DefaultColors[varCount++];
					values[4] = DashStyle.Solid.ToString();
					// A row with no template entry gets a solid line of width 2.
					values[5] = "2";
				}
				ListViewItem lvi = new ListViewItem(values);
				// The row shares the VarInfo tag built for the variable list. The Variables
				// property later turns this tag back into a subscription.
				lvi.Tag = item.Tag;
				this.listPageVars.Items.Add(lvi);
				// Adding stops once the page holds MaxVariables rows, even if more variables are
				// selected. The Add button stays disabled until rows are deleted.
				if (listPageVars.Items.Count == MaxVariables)
				{
					btnAdd.Enabled = false;
					break;
				}
			}
		}

		/// <summary>
		/// Builds the Path column text, starting with the document name. For Pump under Plant\Loop
		/// in document Doc, it returns "Doc\Plant\Loop\Pump".
		/// </summary>
		private string GetFullPath(IDocument doc, IBrix brix)
        {
			StringBuilder sb = new StringBuilder();
			// The text is built back to front: the brix name is placed first, then each ancestor
			// and finally the document are inserted before it.
			sb.Insert(0, brix.Name);
			var parent = brix.Parent;
			while (parent != null)
            {
				sb.Insert(0, parent.Name + "\\");
				parent = parent.Parent;
            }
			sb.Insert(0, doc.Name + "\\");
			return sb.ToString();
        }

		private void OnPageVarSelected(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			// Delete works on any selection. Move up and down need exactly one selected row.
			btnDelete.Enabled = listPageVars.SelectedItems.Count > 0;
			btnMoveUp.Enabled = listPageVars.SelectedItems.Count == 1;
			btnMoveDown.Enabled = btnMoveUp.Enabled;
		}

		/// <summary>
		/// Removes the selected rows, drops axis entries whose units no row still uses, restyles
		/// rows from the template page, and enables Add again when there is room.
		/// </summary>
		private void OnDeletePageVars(object sender, EventArgs e)
		{
			foreach (ListViewItem item in listPageVars.SelectedItems)
			{
				listPageVars.Items.Remove(item);
			}

			// Keys are gathered first because removing entries from a dictionary while enumerating
			// its keys throws. Only the units no remaining row uses lose their axis settings.
			List<string> toRemove = new List<string>();
			foreach (string unit in this.mAxes.Keys)
            {
				// Axis keys are compared with each row's Units text. Rows added in this dialog
				// have empty units, so they keep no axis entry alive.
				if (!listPageVars.Items.Cast<ListViewItem>().Any(item => item.SubItems[2].Text == unit))
					toRemove.Add(unit);
            }
			foreach (string unit in toRemove)
				this.mAxes.Remove(unit);

			//resync colors with template page, if available
			if (mTemplatePage != null)
			{
				// Rows are restyled by position, so every row up to the template's count takes the
				// template style again and loses any colour picked by hand. After deleting one of
				// four rows with a five-entry template, the remaining three take entries 0 to 2.
				int items = Math.Min(this.listPageVars.Items.Count, mTemplatePage.Variables.Count);
				for (int i = 0; i < items; i++)
				{
					ListViewItem li = this.listPageVars.Items[i];
					li.SubItems[3].Text = mTemplatePage.Variables[i].Color.Name;
					li.SubItems[4].Text = mTemplatePage.Variables[i].DashStyle.ToString();
					li.SubItems[5].Text = mTemplatePage.Variables[i].LineWidth.ToString();
				}
			}
			btnAdd.Enabled = listPageVars.Items.Count < MaxVariables;
		}

		private void OnMoveUp(object sender, EventArgs e)
		{
			// The first row cannot move up. Removing and re-inserting the row at index-1 moves it
			// by one place.
			if (listPageVars.SelectedIndices.Count == 1 && listPageVars.SelectedIndices[0] > 0)
			{
				int index = listPageVars.SelectedIndices[0];
				--index;

				// With exactly one row selected, SelectedItems[0] is the row at
				// SelectedIndices[0].
				ListViewItem item = listPageVars.SelectedItems[0];
				listPageVars.Items.Remove(item);
				listPageVars.Items.Insert(index, item);
			}
		}

		private void OnMoveDown(object sender, EventArgs e)
		{
			// The last row cannot move down. The target index is taken before removal, and since
			// the list then has one fewer item, re-inserting at index+1 moves the row by one
			// place.
			if (listPageVars.SelectedIndices.Count == 1 && listPageVars.SelectedIndices[0] < listPageVars.Items.Count - 1)
			{
				int index = listPageVars.SelectedIndices[0];
				++index;

				ListViewItem item = listPageVars.SelectedItems[0];
				listPageVars.Items.Remove(item);
				listPageVars.Items.Insert(index, item);
			}
		}


		#endregion

		#region Page Axis

		private void OnEditAxisSettings(object sender, EventArgs e)
		{
			// The axis dialog works on mAxes. The entries are replaced with the dialog's result
			// only when it closes with OK.
			EditAxisSettingsDlg dlg = new EditAxisSettingsDlg(this.mAxes, false);
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				// Clearing first means any axis the dialog dropped is removed here too, and the
				// dialog's entries replace all earlier ones.
				this.mAxes.Clear();
				foreach (KeyValuePair<string, AxisSettings> kvp in dlg.Axes)
                {
					mAxes.Add(kvp.Key, kvp.Value);
                }
			}
			// Dispose comes after dlg.Axes has been copied.
			dlg.Dispose();
		}

		#endregion


		#region Unused yet
		private void cmbColor_DrawItem(object sender, DrawItemEventArgs e)
		{

		}

		#endregion

		/// <summary>
		/// Double-clicking a variable adds whatever is selected, subject to the same limits as the
		/// Add button.
		/// </summary>
		private void listVariables_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			//simulate add
			OnAddVariables(sender, null);
		}

		/// <summary>
		/// Returns the axis named in cmbAxes, or null when nothing is selected or the name has no
		/// entry.
		/// </summary>
		private AxisSettings ActiveAxis
		{
			get
            {
				AxisSettings a = null;
				if (cmbAxes.SelectedItem != null)
					mAxes.TryGetValue(cmbAxes.SelectedItem.ToString(), out a);
				return a;
            }
		}

		/// <summary>
		/// Shared guard. While it is true, OnSetScale, OnSetAutoScale and OnMinMaxChanged return
		/// without writing to mAxes.
		/// </summary>
		bool mInitializing;

		/// <summary>
		/// The flag is raised while loading the controls, so the change events they fire do not
		/// write back into the axis. Min and max are loaded only for user-scaled axes.
		/// </summary>
		private void DisplayAxisInfo(object sender, EventArgs e)
        {
			AxisSettings a = this.ActiveAxis;
			bool hasAxis = a != null;
			// Without an axis, the Y-axis controls are disabled but keep the values they last
			// showed.
			this.cmbScale.Enabled = hasAxis;
			this.radioAutoScale.Enabled = hasAxis;
			this.radioUserScale.Enabled = hasAxis;
			this.chkAxisRight.Enabled = hasAxis;
			this.txtYAxisUserLabel.Enabled = hasAxis;
			if (hasAxis)
            {
				this.mInitializing = true;
				// Setting the text fires txtYAxisUserLabel_TextChanged, which writes the same text
				// back to this axis.
				this.txtYAxisUserLabel.Text = a.UserLabel;
				// Scale is stored as an int and cast to ZedGraph.AxisType for display.
				this.cmbScale.SelectedItem = (ZedGraph.AxisType)a.Scale;
				if (a.AutoScale)
                {
					this.radioAutoScale.Checked = true;
					this.numMax.Enabled = false;
					this.numMin.Enabled = false;
                }
				else
                {
					this.radioUserScale.Checked = true;
					this.numMax.Enabled = true;
					this.numMin.Enabled = true;
					// With the flag raised, neither bound change reaches the checks in
					// OnMinMaxChanged, so the stored pair is shown exactly as it is.
					this.numMax.Value = (decimal)a.Max;
					this.numMin.Value = (decimal)a.Min;
                }
				this.mInitializing = false;
			}
        }

		/// <summary>
		/// Stores the chosen scale as the int value of the ZedGraph.AxisType name shown in the
		/// combo.
		/// </summary>
		private void OnSetScale(object sender, EventArgs e)
        {
			if (!mInitializing)
            {
				if (cmbScale.SelectedItem != null)
                {
					AxisSettings a = this.ActiveAxis;
					//not that it should ever be null...
					if (a != null)
                    {
						// Parsing the shown name gives the enum value; selecting Log stores the
						// int value of ZedGraph.AxisType.Log.
						a.Scale = (int)Enum.Parse(typeof(ZedGraph.AxisType), cmbScale.SelectedItem.ToString(), true);
                    }
                }
            }
        }

		/// <summary>
		/// Both radio buttons call this handler. The state is decided by radioAutoScale alone, so
		/// the call from the button being unchecked gives the same result.
		/// </summary>
		private void OnSetAutoScale(object sender, EventArgs e)
        {
			if (!mInitializing)
            {
				AxisSettings a = this.ActiveAxis;
				if (a != null)
                {
					if (this.radioAutoScale.Checked)
                    {
						a.AutoScale = true;
						this.numMin.Enabled = false;
						this.numMax.Enabled = false;
                    }
					else
                    {
						a.AutoScale = false;
						// Switching to a user scale takes the bounds the numeric boxes show at
						// that moment.
						a.Min = (float)numMin.Value;
						a.Max = (float)numMax.Value;
						//force max > min
						if (a.Min >= a.Max)
                        {
							this.mInitializing = true;
							// Max is raised by one, so Min 5 and Max 5 become Min 5 and Max 6. The
							// raised flag keeps the numMax update from running OnMinMaxChanged
							// again.
							a.Max++;
							this.numMax.Value = (decimal)a.Max;
							this.mInitializing = false;
                        }
						this.numMin.Enabled = true;
						this.numMax.Enabled = true;
                    }
                }
            }
        }

		/// <summary>
		/// Handles ValueChanged from both numeric boxes. Whichever box changed, both bounds are
		/// copied into the active axis.
		/// </summary>
		private void OnMinMaxChanged(object sender, EventArgs e)
        {
			if (!mInitializing)
            {
				AxisSettings a = this.ActiveAxis;
				if (a != null)
                {
					// Editing either bound switches the axis to a user scale.
					a.AutoScale = false;
					a.Max = (float)numMax.Value;
					a.Min = (float)numMin.Value;
					//force max > min, fiddle with max
					if (a.Min >= a.Max)
					{
						this.mInitializing = true;
						// This is the same adjustment as in OnSetAutoScale: bounds of 0 and 0
						// become 0 and 1, and the guarded numMax update does not call back here.
						a.Max++;
						this.numMax.Value = (decimal)a.Max;
						this.mInitializing = false;
					}
				}
            }
        }

		private void txtYAxisUserLabel_TextChanged(object sender, EventArgs e)
        {
			// The label is stored on the active axis. Without one, the text is not kept. The flag
			// is put back as found, so DisplayAxisInfo's load stays guarded after the label.
			bool initializing = mInitializing;
			mInitializing = true;
			AxisSettings a = this.ActiveAxis;
			if (a != null)
			{
				a.UserLabel = this.txtYAxisUserLabel.Text;
			}
			mInitializing = initializing;
		}

		/// <summary>
		/// Copying is possible only while a page is chosen in the list.
		/// </summary>
		private void cmbPageList_SelectedIndexChanged(object sender, EventArgs e)
        {
			this.btnCopySettings.Enabled = cmbPageList.SelectedIndex != -1;
		}

		/// <summary>
		/// Copies chart, grid and line-style settings from the chosen page. Variables, axes and the
		/// title are not copied.
		/// </summary>
		private void btnCopySettings_Click(object sender, EventArgs e)
        {
			// The button is enabled only while a page is selected, and the list holds Page
			// objects.
			Page p = cmbPageList.SelectedItem as Page;
			// Chart, grid and row styles are loaded into the controls only; nothing is stored
			// until the caller reads the controls back.
			ApplyChartSettings(p);
			ApplyGridSettings(p);
			ApplyVariableStyles(p);
        }

		#region Windows Form Designer generated code

		/// <summary>
		/// Container for components that are disposed with the form. InitializeComponent does not
		/// assign it, so it stays null.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Disposes components when present, then lets the base form dispose its controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out every control and wires the handlers for tree selection, document
		/// and brix-type choice, list selection, the buttons, the axis controls and the page list.
		/// The constructor calls it before filling any control.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditPageDlg));
			this.panel1 = new System.Windows.Forms.Panel();
			this.txtPageTitle = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.treeOwners = new System.Windows.Forms.TreeView();
			this.panel3 = new System.Windows.Forms.Panel();
			this.cmbBrixType = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.cmbDocs = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.splitContainer3 = new System.Windows.Forms.SplitContainer();
			this.listVariables = new System.Windows.Forms.ListView();
			this.Variable = new System.Windows.Forms.ColumnHeader();
			this.txtVarInfo = new System.Windows.Forms.TextBox();
			this.cmbColor = new System.Windows.Forms.ComboBox();
			this.numWidth = new System.Windows.Forms.NumericUpDown();
			this.cmbStyle = new System.Windows.Forms.ComboBox();
			this.listPageVars = new DranoNoDocView.Controls.EditListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.panel5 = new System.Windows.Forms.Panel();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnMoveDown = new System.Windows.Forms.Button();
			this.btnMoveUp = new System.Windows.Forms.Button();
			this.panel4 = new System.Windows.Forms.Panel();
			this.btnAdd = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabVariables = new System.Windows.Forms.TabPage();
			this.tabChart = new System.Windows.Forms.TabPage();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.chkShowLegendFullPath = new System.Windows.Forms.CheckBox();
			this.chkAlignLegendHoriz = new System.Windows.Forms.CheckBox();
			this.cmbLegendFontSize = new System.Windows.Forms.ComboBox();
			this.cmbLegendPosition = new System.Windows.Forms.ComboBox();
			this.lblChartLegendSize = new System.Windows.Forms.Label();
			this.label22 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.txtYAxisUserLabel = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.chkAxisRight = new System.Windows.Forms.CheckBox();
			this.label18 = new System.Windows.Forms.Label();
			this.numMin = new System.Windows.Forms.NumericUpDown();
			this.label19 = new System.Windows.Forms.Label();
			this.numMax = new System.Windows.Forms.NumericUpDown();
			this.radioUserScale = new System.Windows.Forms.RadioButton();
			this.radioAutoScale = new System.Windows.Forms.RadioButton();
			this.cmbScale = new System.Windows.Forms.ComboBox();
			this.label20 = new System.Windows.Forms.Label();
			this.cmbAxes = new System.Windows.Forms.ComboBox();
			this.label21 = new System.Windows.Forms.Label();
			this.cmbYMinorGridPen = new System.Windows.Forms.ComboBox();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.colorYMinorGrid = new DevComponents.DotNetBar.ColorPickerButton();
			this.chkYMinorGridShow = new System.Windows.Forms.CheckBox();
			this.cmbYMajorGridPen = new System.Windows.Forms.ComboBox();
			this.label13 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.colorYMajorGrid = new DevComponents.DotNetBar.ColorPickerButton();
			this.chkYMajorGridShow = new System.Windows.Forms.CheckBox();
			this.cmbYAxisFontSize = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.txtXAxisUserLabel = new System.Windows.Forms.TextBox();
			this.label23 = new System.Windows.Forms.Label();
			this.cmbXMinorGridPen = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.colorXMinorGrid = new DevComponents.DotNetBar.ColorPickerButton();
			this.chkXMinorGridShow = new System.Windows.Forms.CheckBox();
			this.cmbXMajorGridPen = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.colorXMajorGrid = new DevComponents.DotNetBar.ColorPickerButton();
			this.chkXMajorGridShow = new System.Windows.Forms.CheckBox();
			this.cmbXAxisFontSize = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cmbChartTitleSize = new System.Windows.Forms.ComboBox();
			this.cmbChartFont = new System.Windows.Forms.ComboBox();
			this.lbTitleFontSize = new System.Windows.Forms.Label();
			this.lblChartFont = new System.Windows.Forms.Label();
			this.lblChartFontColor = new System.Windows.Forms.Label();
			this.colorChartFont = new DevComponents.DotNetBar.ColorPickerButton();
			this.lblChartAreaColor = new System.Windows.Forms.Label();
			this.colorChartArea = new DevComponents.DotNetBar.ColorPickerButton();
			this.lblChartBkColor = new System.Windows.Forms.Label();
			this.colorChartBkgnd = new DevComponents.DotNetBar.ColorPickerButton();
			this.tabGrid = new System.Windows.Forms.TabPage();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.cmbGridDecimals = new System.Windows.Forms.ComboBox();
			this.label15 = new System.Windows.Forms.Label();
			this.cmbGridFontSize = new System.Windows.Forms.ComboBox();
			this.cmbGridFont = new System.Windows.Forms.ComboBox();
			this.label16 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.btnCopySettings = new System.Windows.Forms.Button();
			this.cmbPageList = new System.Windows.Forms.ComboBox();
			this.chkIsTemplate = new System.Windows.Forms.CheckBox();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
			this.splitContainer3.Panel1.SuspendLayout();
			this.splitContainer3.Panel2.SuspendLayout();
			this.splitContainer3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
			this.panel5.SuspendLayout();
			this.panel4.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabVariables.SuspendLayout();
			this.tabChart.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numMin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMax)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabGrid.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.chkIsTemplate);
			this.panel1.Controls.Add(this.cmbPageList);
			this.panel1.Controls.Add(this.btnCopySettings);
			this.panel1.Controls.Add(this.txtPageTitle);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1016, 49);
			this.panel1.TabIndex = 0;
			// 
			// txtPageTitle
			// 
			this.txtPageTitle.Location = new System.Drawing.Point(67, 6);
			this.txtPageTitle.Name = "txtPageTitle";
			this.txtPageTitle.Size = new System.Drawing.Size(278, 20);
			this.txtPageTitle.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(58, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Page Title:";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.btnOK);
			this.panel2.Controls.Add(this.btnCancel);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(0, 377);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(1016, 28);
			this.panel2.TabIndex = 2;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(854, 3);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(78, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(938, 3);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(3, 3);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.treeOwners);
			this.splitContainer1.Panel1.Controls.Add(this.panel3);
			this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
			this.splitContainer1.Size = new System.Drawing.Size(1002, 296);
			this.splitContainer1.SplitterDistance = 235;
			this.splitContainer1.TabIndex = 3;
			// 
			// treeOwners
			// 
			this.treeOwners.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeOwners.FullRowSelect = true;
			this.treeOwners.HideSelection = false;
			this.treeOwners.Location = new System.Drawing.Point(0, 57);
			this.treeOwners.Name = "treeOwners";
			this.treeOwners.Size = new System.Drawing.Size(235, 239);
			this.treeOwners.TabIndex = 0;
			this.treeOwners.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnSelectPropertyOwner);
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.cmbBrixType);
			this.panel3.Controls.Add(this.label4);
			this.panel3.Controls.Add(this.cmbDocs);
			this.panel3.Controls.Add(this.label3);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(235, 57);
			this.panel3.TabIndex = 0;
			// 
			// cmbBrixType
			// 
			this.cmbBrixType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbBrixType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbBrixType.FormattingEnabled = true;
			this.cmbBrixType.Location = new System.Drawing.Point(67, 31);
			this.cmbBrixType.Name = "cmbBrixType";
			this.cmbBrixType.Size = new System.Drawing.Size(164, 21);
			this.cmbBrixType.TabIndex = 3;
			this.cmbBrixType.SelectedIndexChanged += new System.EventHandler(this.OnSelBrixType);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(7, 34);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(54, 13);
			this.label4.TabIndex = 2;
			this.label4.Text = "Brix Type:";
			// 
			// cmbDocs
			// 
			this.cmbDocs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbDocs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDocs.FormattingEnabled = true;
			this.cmbDocs.Location = new System.Drawing.Point(67, 3);
			this.cmbDocs.Name = "cmbDocs";
			this.cmbDocs.Size = new System.Drawing.Size(164, 21);
			this.cmbDocs.TabIndex = 1;
			this.cmbDocs.SelectedIndexChanged += new System.EventHandler(this.OnSelectDocument);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(4, 7);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(59, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Document:";
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
			this.splitContainer2.Panel2.Controls.Add(this.cmbColor);
			this.splitContainer2.Panel2.Controls.Add(this.numWidth);
			this.splitContainer2.Panel2.Controls.Add(this.cmbStyle);
			this.splitContainer2.Panel2.Controls.Add(this.listPageVars);
			this.splitContainer2.Panel2.Controls.Add(this.panel5);
			this.splitContainer2.Panel2.Controls.Add(this.panel4);
			this.splitContainer2.Size = new System.Drawing.Size(763, 296);
			this.splitContainer2.SplitterDistance = 247;
			this.splitContainer2.TabIndex = 0;
			// 
			// splitContainer3
			// 
			this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer3.Location = new System.Drawing.Point(0, 0);
			this.splitContainer3.Name = "splitContainer3";
			this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer3.Panel1.Controls.Add(this.listVariables);
			this.splitContainer3.Panel2.Controls.Add(this.txtVarInfo);
			this.splitContainer3.Size = new System.Drawing.Size(247, 296);
			this.splitContainer3.SplitterDistance = 203;
			this.splitContainer3.TabIndex = 0;
			// 
			// listVariables
			// 
			this.listVariables.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.Variable});
			this.listVariables.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listVariables.FullRowSelect = true;
			this.listVariables.HideSelection = false;
			this.listVariables.Location = new System.Drawing.Point(0, 0);
			this.listVariables.Name = "listVariables";
			this.listVariables.Size = new System.Drawing.Size(247, 203);
			this.listVariables.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listVariables.TabIndex = 0;
			this.listVariables.UseCompatibleStateImageBehavior = false;
			this.listVariables.View = System.Windows.Forms.View.Details;
			this.listVariables.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.OnVariableSelected);
			this.listVariables.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listVariables_MouseDoubleClick);
			// 
			// Variable
			// 
			this.Variable.Text = "Variable";
			this.Variable.Width = 200;
			// 
			// txtVarInfo
			// 
			this.txtVarInfo.BackColor = System.Drawing.SystemColors.Window;
			this.txtVarInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtVarInfo.Location = new System.Drawing.Point(0, 0);
			this.txtVarInfo.Multiline = true;
			this.txtVarInfo.Name = "txtVarInfo";
			this.txtVarInfo.ReadOnly = true;
			this.txtVarInfo.Size = new System.Drawing.Size(247, 89);
			this.txtVarInfo.TabIndex = 0;
			// 
			// cmbColor
			// 
			this.cmbColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbColor.FormattingEnabled = true;
			this.cmbColor.Location = new System.Drawing.Point(37, 303);
			this.cmbColor.Name = "cmbColor";
			this.cmbColor.Size = new System.Drawing.Size(94, 21);
			this.cmbColor.TabIndex = 0;
			this.cmbColor.Visible = false;
			this.cmbColor.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbColor_DrawItem);
			// 
			// numWidth
			// 
			this.numWidth.DecimalPlaces = 1;
			this.numWidth.Location = new System.Drawing.Point(51, 276);
			this.numWidth.Maximum = new decimal(new int[] {
			100,
			0,
			0,
			65536});
			this.numWidth.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.numWidth.Name = "numWidth";
			this.numWidth.Size = new System.Drawing.Size(80, 20);
			this.numWidth.TabIndex = 5;
			this.numWidth.Value = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.numWidth.Visible = false;
			// 
			// cmbStyle
			// 
			this.cmbStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbStyle.FormattingEnabled = true;
			this.cmbStyle.Location = new System.Drawing.Point(37, 251);
			this.cmbStyle.Name = "cmbStyle";
			this.cmbStyle.Size = new System.Drawing.Size(94, 21);
			this.cmbStyle.TabIndex = 4;
			this.cmbStyle.Visible = false;
			// 
			// listPageVars
			// 
			this.listPageVars.AllowColumnReorder = true;
			this.listPageVars.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1,
			this.columnHeader2,
			this.columnHeader3,
			this.columnHeader4,
			this.columnHeader5,
			this.columnHeader6});
			this.listPageVars.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listPageVars.DoubleClickActivation = false;
			this.listPageVars.FullRowSelect = true;
			this.listPageVars.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listPageVars.HideSelection = false;
			this.listPageVars.Location = new System.Drawing.Point(30, 0);
			this.listPageVars.Name = "listPageVars";
			this.listPageVars.Size = new System.Drawing.Size(455, 296);
			this.listPageVars.TabIndex = 1;
			this.listPageVars.UseCompatibleStateImageBehavior = false;
			this.listPageVars.View = System.Windows.Forms.View.Details;
			this.listPageVars.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.OnPageVarSelected);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Page Variables";
			this.columnHeader1.Width = 140;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Path";
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Units";
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Color";
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Style";
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Width";
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this.btnDelete);
			this.panel5.Controls.Add(this.btnMoveDown);
			this.panel5.Controls.Add(this.btnMoveUp);
			this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel5.Location = new System.Drawing.Point(485, 0);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(27, 296);
			this.panel5.TabIndex = 3;
			// 
			// btnDelete
			// 
			this.btnDelete.Image = Resources.Delete;
			this.btnDelete.Location = new System.Drawing.Point(3, 21);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(24, 23);
			this.btnDelete.TabIndex = 0;
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.OnDeletePageVars);
			// 
			// btnMoveDown
			// 
			this.btnMoveDown.Image = Resources.MoveDown;
			this.btnMoveDown.Location = new System.Drawing.Point(3, 74);
			this.btnMoveDown.Name = "btnMoveDown";
			this.btnMoveDown.Size = new System.Drawing.Size(24, 23);
			this.btnMoveDown.TabIndex = 2;
			this.btnMoveDown.UseVisualStyleBackColor = true;
			this.btnMoveDown.Click += new System.EventHandler(this.OnMoveDown);
			// 
			// btnMoveUp
			// 
			this.btnMoveUp.Image = Resources.MoveUp;
			this.btnMoveUp.Location = new System.Drawing.Point(3, 50);
			this.btnMoveUp.Name = "btnMoveUp";
			this.btnMoveUp.Size = new System.Drawing.Size(24, 23);
			this.btnMoveUp.TabIndex = 1;
			this.btnMoveUp.UseVisualStyleBackColor = true;
			this.btnMoveUp.Click += new System.EventHandler(this.OnMoveUp);
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.btnAdd);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel4.Location = new System.Drawing.Point(0, 0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(30, 296);
			this.panel4.TabIndex = 0;
			// 
			// btnAdd
			// 
			this.btnAdd.Image = Resources.MoveOn;
			this.btnAdd.Location = new System.Drawing.Point(0, 21);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(24, 23);
			this.btnAdd.TabIndex = 0;
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.OnAddVariables);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabVariables);
			this.tabControl1.Controls.Add(this.tabChart);
			this.tabControl1.Controls.Add(this.tabGrid);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 49);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(1016, 328);
			this.tabControl1.TabIndex = 1;
			// 
			// tabVariables
			// 
			this.tabVariables.Controls.Add(this.splitContainer1);
			this.tabVariables.Location = new System.Drawing.Point(4, 22);
			this.tabVariables.Name = "tabVariables";
			this.tabVariables.Padding = new System.Windows.Forms.Padding(3);
			this.tabVariables.Size = new System.Drawing.Size(1008, 302);
			this.tabVariables.TabIndex = 0;
			this.tabVariables.Text = "Variables";
			this.tabVariables.UseVisualStyleBackColor = true;
			// 
			// tabChart
			// 
			this.tabChart.Controls.Add(this.groupBox5);
			this.tabChart.Controls.Add(this.groupBox3);
			this.tabChart.Controls.Add(this.groupBox2);
			this.tabChart.Controls.Add(this.groupBox1);
			this.tabChart.Location = new System.Drawing.Point(4, 22);
			this.tabChart.Name = "tabChart";
			this.tabChart.Padding = new System.Windows.Forms.Padding(3);
			this.tabChart.Size = new System.Drawing.Size(1008, 318);
			this.tabChart.TabIndex = 1;
			this.tabChart.Text = "Chart Settings";
			this.tabChart.UseVisualStyleBackColor = true;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.chkShowLegendFullPath);
			this.groupBox5.Controls.Add(this.chkAlignLegendHoriz);
			this.groupBox5.Controls.Add(this.cmbLegendFontSize);
			this.groupBox5.Controls.Add(this.cmbLegendPosition);
			this.groupBox5.Controls.Add(this.lblChartLegendSize);
			this.groupBox5.Controls.Add(this.label22);
			this.groupBox5.Location = new System.Drawing.Point(192, 7);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(189, 293);
			this.groupBox5.TabIndex = 1;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Legend Settings";
			// 
			// chkShowLegendFullPath
			// 
			this.chkShowLegendFullPath.AutoSize = true;
			this.chkShowLegendFullPath.Location = new System.Drawing.Point(9, 133);
			this.chkShowLegendFullPath.Name = "chkShowLegendFullPath";
			this.chkShowLegendFullPath.Size = new System.Drawing.Size(97, 17);
			this.chkShowLegendFullPath.TabIndex = 5;
			this.chkShowLegendFullPath.Text = "Show Full Path";
			this.chkShowLegendFullPath.UseVisualStyleBackColor = true;
			// 
			// chkAlignLegendHoriz
			// 
			this.chkAlignLegendHoriz.AutoSize = true;
			this.chkAlignLegendHoriz.Location = new System.Drawing.Point(9, 109);
			this.chkAlignLegendHoriz.Name = "chkAlignLegendHoriz";
			this.chkAlignLegendHoriz.Size = new System.Drawing.Size(145, 17);
			this.chkAlignLegendHoriz.TabIndex = 4;
			this.chkAlignLegendHoriz.Text = "Align Legend Horizontally";
			this.chkAlignLegendHoriz.UseVisualStyleBackColor = true;
			// 
			// cmbLegendFontSize
			// 
			this.cmbLegendFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbLegendFontSize.FormattingEnabled = true;
			this.cmbLegendFontSize.Location = new System.Drawing.Point(118, 77);
			this.cmbLegendFontSize.Name = "cmbLegendFontSize";
			this.cmbLegendFontSize.Size = new System.Drawing.Size(61, 21);
			this.cmbLegendFontSize.TabIndex = 3;
			// 
			// cmbLegendPosition
			// 
			this.cmbLegendPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbLegendPosition.FormattingEnabled = true;
			this.cmbLegendPosition.Location = new System.Drawing.Point(6, 44);
			this.cmbLegendPosition.Name = "cmbLegendPosition";
			this.cmbLegendPosition.Size = new System.Drawing.Size(173, 21);
			this.cmbLegendPosition.TabIndex = 1;
			// 
			// lblChartLegendSize
			// 
			this.lblChartLegendSize.AutoSize = true;
			this.lblChartLegendSize.Location = new System.Drawing.Point(6, 81);
			this.lblChartLegendSize.Name = "lblChartLegendSize";
			this.lblChartLegendSize.Size = new System.Drawing.Size(93, 13);
			this.lblChartLegendSize.TabIndex = 2;
			this.lblChartLegendSize.Text = "Legend Font Size:";
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point(6, 28);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(86, 13);
			this.label22.TabIndex = 0;
			this.label22.Text = "Legend Position:";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.txtYAxisUserLabel);
			this.groupBox3.Controls.Add(this.label2);
			this.groupBox3.Controls.Add(this.chkAxisRight);
			this.groupBox3.Controls.Add(this.label18);
			this.groupBox3.Controls.Add(this.numMin);
			this.groupBox3.Controls.Add(this.label19);
			this.groupBox3.Controls.Add(this.numMax);
			this.groupBox3.Controls.Add(this.radioUserScale);
			this.groupBox3.Controls.Add(this.radioAutoScale);
			this.groupBox3.Controls.Add(this.cmbScale);
			this.groupBox3.Controls.Add(this.label20);
			this.groupBox3.Controls.Add(this.cmbAxes);
			this.groupBox3.Controls.Add(this.label21);
			this.groupBox3.Controls.Add(this.cmbYMinorGridPen);
			this.groupBox3.Controls.Add(this.label11);
			this.groupBox3.Controls.Add(this.label12);
			this.groupBox3.Controls.Add(this.colorYMinorGrid);
			this.groupBox3.Controls.Add(this.chkYMinorGridShow);
			this.groupBox3.Controls.Add(this.cmbYMajorGridPen);
			this.groupBox3.Controls.Add(this.label13);
			this.groupBox3.Controls.Add(this.label14);
			this.groupBox3.Controls.Add(this.colorYMajorGrid);
			this.groupBox3.Controls.Add(this.chkYMajorGridShow);
			this.groupBox3.Controls.Add(this.cmbYAxisFontSize);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Location = new System.Drawing.Point(572, 7);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(356, 293);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Y-Axis Settings";
			// 
			// txtYAxisUserLabel
			// 
			this.txtYAxisUserLabel.Location = new System.Drawing.Point(194, 85);
			this.txtYAxisUserLabel.Name = "txtYAxisUserLabel";
			this.txtYAxisUserLabel.Size = new System.Drawing.Size(146, 20);
			this.txtYAxisUserLabel.TabIndex = 24;
			this.txtYAxisUserLabel.TextChanged += new System.EventHandler(this.txtYAxisUserLabel_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(191, 70);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(61, 13);
			this.label2.TabIndex = 23;
			this.label2.Text = "User Label:";
			// 
			// chkAxisRight
			// 
			this.chkAxisRight.AutoSize = true;
			this.chkAxisRight.Enabled = false;
			this.chkAxisRight.Location = new System.Drawing.Point(191, 270);
			this.chkAxisRight.Name = "chkAxisRight";
			this.chkAxisRight.Size = new System.Drawing.Size(118, 17);
			this.chkAxisRight.TabIndex = 22;
			this.chkAxisRight.Text = "Place Axis on Right";
			this.chkAxisRight.UseVisualStyleBackColor = true;
			this.chkAxisRight.Visible = false;
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(208, 245);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(39, 13);
			this.label18.TabIndex = 20;
			this.label18.Text = "Lower:";
			// 
			// numMin
			// 
			this.numMin.Enabled = false;
			this.numMin.Location = new System.Drawing.Point(249, 243);
			this.numMin.Name = "numMin";
			this.numMin.Size = new System.Drawing.Size(91, 20);
			this.numMin.TabIndex = 21;
			this.numMin.ValueChanged += new System.EventHandler(this.OnMinMaxChanged);
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(208, 219);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(39, 13);
			this.label19.TabIndex = 18;
			this.label19.Text = "Upper:";
			// 
			// numMax
			// 
			this.numMax.Enabled = false;
			this.numMax.Location = new System.Drawing.Point(249, 217);
			this.numMax.Name = "numMax";
			this.numMax.Size = new System.Drawing.Size(91, 20);
			this.numMax.TabIndex = 19;
			this.numMax.ValueChanged += new System.EventHandler(this.OnMinMaxChanged);
			// 
			// radioUserScale
			// 
			this.radioUserScale.AutoSize = true;
			this.radioUserScale.Enabled = false;
			this.radioUserScale.Location = new System.Drawing.Point(191, 194);
			this.radioUserScale.Name = "radioUserScale";
			this.radioUserScale.Size = new System.Drawing.Size(90, 17);
			this.radioUserScale.TabIndex = 17;
			this.radioUserScale.TabStop = true;
			this.radioUserScale.Text = "Specify Scale";
			this.radioUserScale.UseVisualStyleBackColor = true;
			this.radioUserScale.CheckedChanged += new System.EventHandler(this.OnSetAutoScale);
			// 
			// radioAutoScale
			// 
			this.radioAutoScale.AutoSize = true;
			this.radioAutoScale.Enabled = false;
			this.radioAutoScale.Location = new System.Drawing.Point(191, 170);
			this.radioAutoScale.Name = "radioAutoScale";
			this.radioAutoScale.Size = new System.Drawing.Size(77, 17);
			this.radioAutoScale.TabIndex = 16;
			this.radioAutoScale.TabStop = true;
			this.radioAutoScale.Text = "Auto Scale";
			this.radioAutoScale.UseVisualStyleBackColor = true;
			this.radioAutoScale.CheckedChanged += new System.EventHandler(this.OnSetAutoScale);
			// 
			// cmbScale
			// 
			this.cmbScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbScale.Enabled = false;
			this.cmbScale.FormattingEnabled = true;
			this.cmbScale.Location = new System.Drawing.Point(191, 130);
			this.cmbScale.Name = "cmbScale";
			this.cmbScale.Size = new System.Drawing.Size(149, 21);
			this.cmbScale.TabIndex = 15;
			this.cmbScale.SelectedIndexChanged += new System.EventHandler(this.OnSetScale);
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(188, 114);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(37, 13);
			this.label20.TabIndex = 14;
			this.label20.Text = "Scale:";
			// 
			// cmbAxes
			// 
			this.cmbAxes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAxes.FormattingEnabled = true;
			this.cmbAxes.Location = new System.Drawing.Point(191, 40);
			this.cmbAxes.Name = "cmbAxes";
			this.cmbAxes.Size = new System.Drawing.Size(149, 21);
			this.cmbAxes.TabIndex = 13;
			this.cmbAxes.SelectedIndexChanged += new System.EventHandler(this.DisplayAxisInfo);
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Location = new System.Drawing.Point(188, 24);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(29, 13);
			this.label21.TabIndex = 12;
			this.label21.Text = "Axis:";
			// 
			// cmbYMinorGridPen
			// 
			this.cmbYMinorGridPen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbYMinorGridPen.FormattingEnabled = true;
			this.cmbYMinorGridPen.Location = new System.Drawing.Point(95, 186);
			this.cmbYMinorGridPen.Name = "cmbYMinorGridPen";
			this.cmbYMinorGridPen.Size = new System.Drawing.Size(70, 21);
			this.cmbYMinorGridPen.TabIndex = 11;
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(11, 189);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(52, 13);
			this.label11.TabIndex = 10;
			this.label11.Text = "Grid Size:";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(11, 163);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(56, 13);
			this.label12.TabIndex = 8;
			this.label12.Text = "Grid Color:";
			// 
			// colorYMinorGrid
			// 
			this.colorYMinorGrid.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.colorYMinorGrid.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.colorYMinorGrid.Image = ((System.Drawing.Image)(resources.GetObject("colorYMinorGrid.Image")));
			this.colorYMinorGrid.Location = new System.Drawing.Point(95, 159);
			this.colorYMinorGrid.Name = "colorYMinorGrid";
			this.colorYMinorGrid.SelectedColorImageRectangle = new System.Drawing.Rectangle(2, 2, 12, 12);
			this.colorYMinorGrid.Size = new System.Drawing.Size(70, 23);
			this.colorYMinorGrid.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.colorYMinorGrid.TabIndex = 9;
			// 
			// chkYMinorGridShow
			// 
			this.chkYMinorGridShow.AutoSize = true;
			this.chkYMinorGridShow.Location = new System.Drawing.Point(13, 135);
			this.chkYMinorGridShow.Name = "chkYMinorGridShow";
			this.chkYMinorGridShow.Size = new System.Drawing.Size(104, 17);
			this.chkYMinorGridShow.TabIndex = 7;
			this.chkYMinorGridShow.Text = "Show Minor Grid";
			this.chkYMinorGridShow.UseVisualStyleBackColor = true;
			// 
			// cmbYMajorGridPen
			// 
			this.cmbYMajorGridPen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbYMajorGridPen.FormattingEnabled = true;
			this.cmbYMajorGridPen.Location = new System.Drawing.Point(96, 110);
			this.cmbYMajorGridPen.Name = "cmbYMajorGridPen";
			this.cmbYMajorGridPen.Size = new System.Drawing.Size(70, 21);
			this.cmbYMajorGridPen.TabIndex = 6;
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(12, 113);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(52, 13);
			this.label13.TabIndex = 5;
			this.label13.Text = "Grid Size:";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(12, 87);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(56, 13);
			this.label14.TabIndex = 3;
			this.label14.Text = "Grid Color:";
			// 
			// colorYMajorGrid
			// 
			this.colorYMajorGrid.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.colorYMajorGrid.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.colorYMajorGrid.Image = ((System.Drawing.Image)(resources.GetObject("colorYMajorGrid.Image")));
			this.colorYMajorGrid.Location = new System.Drawing.Point(96, 83);
			this.colorYMajorGrid.Name = "colorYMajorGrid";
			this.colorYMajorGrid.SelectedColorImageRectangle = new System.Drawing.Rectangle(2, 2, 12, 12);
			this.colorYMajorGrid.Size = new System.Drawing.Size(70, 23);
			this.colorYMajorGrid.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.colorYMajorGrid.TabIndex = 4;
			// 
			// chkYMajorGridShow
			// 
			this.chkYMajorGridShow.AutoSize = true;
			this.chkYMajorGridShow.Location = new System.Drawing.Point(14, 59);
			this.chkYMajorGridShow.Name = "chkYMajorGridShow";
			this.chkYMajorGridShow.Size = new System.Drawing.Size(104, 17);
			this.chkYMajorGridShow.TabIndex = 2;
			this.chkYMajorGridShow.Text = "Show Major Grid";
			this.chkYMajorGridShow.UseVisualStyleBackColor = true;
			// 
			// cmbYAxisFontSize
			// 
			this.cmbYAxisFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbYAxisFontSize.FormattingEnabled = true;
			this.cmbYAxisFontSize.Location = new System.Drawing.Point(95, 27);
			this.cmbYAxisFontSize.Name = "cmbYAxisFontSize";
			this.cmbYAxisFontSize.Size = new System.Drawing.Size(70, 21);
			this.cmbYAxisFontSize.TabIndex = 1;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(11, 30);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(54, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Font Size:";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.txtXAxisUserLabel);
			this.groupBox2.Controls.Add(this.label23);
			this.groupBox2.Controls.Add(this.cmbXMinorGridPen);
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Controls.Add(this.label10);
			this.groupBox2.Controls.Add(this.colorXMinorGrid);
			this.groupBox2.Controls.Add(this.chkXMinorGridShow);
			this.groupBox2.Controls.Add(this.cmbXMajorGridPen);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.colorXMajorGrid);
			this.groupBox2.Controls.Add(this.chkXMajorGridShow);
			this.groupBox2.Controls.Add(this.cmbXAxisFontSize);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Location = new System.Drawing.Point(387, 7);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(179, 293);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "X-Axis Settings";
			// 
			// txtXAxisUserLabel
			// 
			this.txtXAxisUserLabel.Location = new System.Drawing.Point(12, 238);
			this.txtXAxisUserLabel.Name = "txtXAxisUserLabel";
			this.txtXAxisUserLabel.Size = new System.Drawing.Size(151, 20);
			this.txtXAxisUserLabel.TabIndex = 26;
			// 
			// label23
			// 
			this.label23.AutoSize = true;
			this.label23.Location = new System.Drawing.Point(9, 223);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(61, 13);
			this.label23.TabIndex = 25;
			this.label23.Text = "User Label:";
			// 
			// cmbXMinorGridPen
			// 
			this.cmbXMinorGridPen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbXMinorGridPen.FormattingEnabled = true;
			this.cmbXMinorGridPen.Location = new System.Drawing.Point(92, 185);
			this.cmbXMinorGridPen.Name = "cmbXMinorGridPen";
			this.cmbXMinorGridPen.Size = new System.Drawing.Size(70, 21);
			this.cmbXMinorGridPen.TabIndex = 13;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(8, 188);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(52, 13);
			this.label9.TabIndex = 12;
			this.label9.Text = "Grid Size:";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(8, 162);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(56, 13);
			this.label10.TabIndex = 10;
			this.label10.Text = "Grid Color:";
			// 
			// colorXMinorGrid
			// 
			this.colorXMinorGrid.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.colorXMinorGrid.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.colorXMinorGrid.Image = ((System.Drawing.Image)(resources.GetObject("colorXMinorGrid.Image")));
			this.colorXMinorGrid.Location = new System.Drawing.Point(92, 158);
			this.colorXMinorGrid.Name = "colorXMinorGrid";
			this.colorXMinorGrid.SelectedColorImageRectangle = new System.Drawing.Rectangle(2, 2, 12, 12);
			this.colorXMinorGrid.Size = new System.Drawing.Size(70, 23);
			this.colorXMinorGrid.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.colorXMinorGrid.TabIndex = 11;
			// 
			// chkXMinorGridShow
			// 
			this.chkXMinorGridShow.AutoSize = true;
			this.chkXMinorGridShow.Location = new System.Drawing.Point(10, 134);
			this.chkXMinorGridShow.Name = "chkXMinorGridShow";
			this.chkXMinorGridShow.Size = new System.Drawing.Size(104, 17);
			this.chkXMinorGridShow.TabIndex = 9;
			this.chkXMinorGridShow.Text = "Show Minor Grid";
			this.chkXMinorGridShow.UseVisualStyleBackColor = true;
			// 
			// cmbXMajorGridPen
			// 
			this.cmbXMajorGridPen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbXMajorGridPen.FormattingEnabled = true;
			this.cmbXMajorGridPen.Location = new System.Drawing.Point(93, 109);
			this.cmbXMajorGridPen.Name = "cmbXMajorGridPen";
			this.cmbXMajorGridPen.Size = new System.Drawing.Size(70, 21);
			this.cmbXMajorGridPen.TabIndex = 8;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(9, 112);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(52, 13);
			this.label8.TabIndex = 7;
			this.label8.Text = "Grid Size:";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(9, 86);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(56, 13);
			this.label7.TabIndex = 5;
			this.label7.Text = "Grid Color:";
			// 
			// colorXMajorGrid
			// 
			this.colorXMajorGrid.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.colorXMajorGrid.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.colorXMajorGrid.Image = ((System.Drawing.Image)(resources.GetObject("colorXMajorGrid.Image")));
			this.colorXMajorGrid.Location = new System.Drawing.Point(93, 82);
			this.colorXMajorGrid.Name = "colorXMajorGrid";
			this.colorXMajorGrid.SelectedColorImageRectangle = new System.Drawing.Rectangle(2, 2, 12, 12);
			this.colorXMajorGrid.Size = new System.Drawing.Size(70, 23);
			this.colorXMajorGrid.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.colorXMajorGrid.TabIndex = 6;
			// 
			// chkXMajorGridShow
			// 
			this.chkXMajorGridShow.AutoSize = true;
			this.chkXMajorGridShow.Location = new System.Drawing.Point(11, 58);
			this.chkXMajorGridShow.Name = "chkXMajorGridShow";
			this.chkXMajorGridShow.Size = new System.Drawing.Size(104, 17);
			this.chkXMajorGridShow.TabIndex = 4;
			this.chkXMajorGridShow.Text = "Show Major Grid";
			this.chkXMajorGridShow.UseVisualStyleBackColor = true;
			// 
			// cmbXAxisFontSize
			// 
			this.cmbXAxisFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbXAxisFontSize.FormattingEnabled = true;
			this.cmbXAxisFontSize.Location = new System.Drawing.Point(90, 25);
			this.cmbXAxisFontSize.Name = "cmbXAxisFontSize";
			this.cmbXAxisFontSize.Size = new System.Drawing.Size(70, 21);
			this.cmbXAxisFontSize.TabIndex = 3;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 28);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(54, 13);
			this.label5.TabIndex = 2;
			this.label5.Text = "Font Size:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cmbChartTitleSize);
			this.groupBox1.Controls.Add(this.cmbChartFont);
			this.groupBox1.Controls.Add(this.lbTitleFontSize);
			this.groupBox1.Controls.Add(this.lblChartFont);
			this.groupBox1.Controls.Add(this.lblChartFontColor);
			this.groupBox1.Controls.Add(this.colorChartFont);
			this.groupBox1.Controls.Add(this.lblChartAreaColor);
			this.groupBox1.Controls.Add(this.colorChartArea);
			this.groupBox1.Controls.Add(this.lblChartBkColor);
			this.groupBox1.Controls.Add(this.colorChartBkgnd);
			this.groupBox1.Location = new System.Drawing.Point(12, 7);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(173, 293);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Chart Style";
			// 
			// cmbChartTitleSize
			// 
			this.cmbChartTitleSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbChartTitleSize.FormattingEnabled = true;
			this.cmbChartTitleSize.Location = new System.Drawing.Point(99, 159);
			this.cmbChartTitleSize.Name = "cmbChartTitleSize";
			this.cmbChartTitleSize.Size = new System.Drawing.Size(61, 21);
			this.cmbChartTitleSize.TabIndex = 9;
			// 
			// cmbChartFont
			// 
			this.cmbChartFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbChartFont.FormattingEnabled = true;
			this.cmbChartFont.Location = new System.Drawing.Point(6, 131);
			this.cmbChartFont.Name = "cmbChartFont";
			this.cmbChartFont.Size = new System.Drawing.Size(154, 21);
			this.cmbChartFont.TabIndex = 7;
			// 
			// lbTitleFontSize
			// 
			this.lbTitleFontSize.AutoSize = true;
			this.lbTitleFontSize.Location = new System.Drawing.Point(6, 162);
			this.lbTitleFontSize.Name = "lbTitleFontSize";
			this.lbTitleFontSize.Size = new System.Drawing.Size(77, 13);
			this.lbTitleFontSize.TabIndex = 8;
			this.lbTitleFontSize.Text = "Title Font Size:";
			// 
			// lblChartFont
			// 
			this.lblChartFont.AutoSize = true;
			this.lblChartFont.Location = new System.Drawing.Point(6, 115);
			this.lblChartFont.Name = "lblChartFont";
			this.lblChartFont.Size = new System.Drawing.Size(63, 13);
			this.lblChartFont.TabIndex = 6;
			this.lblChartFont.Text = "Font Family:";
			// 
			// lblChartFontColor
			// 
			this.lblChartFontColor.AutoSize = true;
			this.lblChartFontColor.Location = new System.Drawing.Point(6, 85);
			this.lblChartFontColor.Name = "lblChartFontColor";
			this.lblChartFontColor.Size = new System.Drawing.Size(58, 13);
			this.lblChartFontColor.TabIndex = 4;
			this.lblChartFontColor.Text = "Font Color:";
			// 
			// colorChartFont
			// 
			this.colorChartFont.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.colorChartFont.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.colorChartFont.Image = ((System.Drawing.Image)(resources.GetObject("colorChartFont.Image")));
			this.colorChartFont.Location = new System.Drawing.Point(99, 81);
			this.colorChartFont.Name = "colorChartFont";
			this.colorChartFont.SelectedColorImageRectangle = new System.Drawing.Rectangle(2, 2, 12, 12);
			this.colorChartFont.Size = new System.Drawing.Size(61, 23);
			this.colorChartFont.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.colorChartFont.TabIndex = 5;
			// 
			// lblChartAreaColor
			// 
			this.lblChartAreaColor.AutoSize = true;
			this.lblChartAreaColor.Location = new System.Drawing.Point(6, 56);
			this.lblChartAreaColor.Name = "lblChartAreaColor";
			this.lblChartAreaColor.Size = new System.Drawing.Size(87, 13);
			this.lblChartAreaColor.TabIndex = 2;
			this.lblChartAreaColor.Text = "Chart Area Color:";
			// 
			// colorChartArea
			// 
			this.colorChartArea.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.colorChartArea.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.colorChartArea.Image = ((System.Drawing.Image)(resources.GetObject("colorChartArea.Image")));
			this.colorChartArea.Location = new System.Drawing.Point(99, 51);
			this.colorChartArea.Name = "colorChartArea";
			this.colorChartArea.SelectedColorImageRectangle = new System.Drawing.Rectangle(2, 2, 12, 12);
			this.colorChartArea.Size = new System.Drawing.Size(61, 23);
			this.colorChartArea.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.colorChartArea.TabIndex = 3;
			// 
			// lblChartBkColor
			// 
			this.lblChartBkColor.AutoSize = true;
			this.lblChartBkColor.Location = new System.Drawing.Point(6, 25);
			this.lblChartBkColor.Name = "lblChartBkColor";
			this.lblChartBkColor.Size = new System.Drawing.Size(49, 13);
			this.lblChartBkColor.TabIndex = 0;
			this.lblChartBkColor.Text = "Fill Color:";
			// 
			// colorChartBkgnd
			// 
			this.colorChartBkgnd.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.colorChartBkgnd.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.colorChartBkgnd.Image = ((System.Drawing.Image)(resources.GetObject("colorChartBkgnd.Image")));
			this.colorChartBkgnd.Location = new System.Drawing.Point(99, 21);
			this.colorChartBkgnd.Name = "colorChartBkgnd";
			this.colorChartBkgnd.SelectedColorImageRectangle = new System.Drawing.Rectangle(2, 2, 12, 12);
			this.colorChartBkgnd.Size = new System.Drawing.Size(61, 23);
			this.colorChartBkgnd.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.colorChartBkgnd.TabIndex = 1;
			// 
			// tabGrid
			// 
			this.tabGrid.Controls.Add(this.groupBox4);
			this.tabGrid.Location = new System.Drawing.Point(4, 22);
			this.tabGrid.Name = "tabGrid";
			this.tabGrid.Size = new System.Drawing.Size(1008, 318);
			this.tabGrid.TabIndex = 2;
			this.tabGrid.Text = "Grid Settings";
			this.tabGrid.UseVisualStyleBackColor = true;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.cmbGridDecimals);
			this.groupBox4.Controls.Add(this.label15);
			this.groupBox4.Controls.Add(this.cmbGridFontSize);
			this.groupBox4.Controls.Add(this.cmbGridFont);
			this.groupBox4.Controls.Add(this.label16);
			this.groupBox4.Controls.Add(this.label17);
			this.groupBox4.Location = new System.Drawing.Point(8, 12);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(173, 293);
			this.groupBox4.TabIndex = 0;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Grid Style";
			// 
			// cmbGridDecimals
			// 
			this.cmbGridDecimals.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbGridDecimals.FormattingEnabled = true;
			this.cmbGridDecimals.Location = new System.Drawing.Point(99, 98);
			this.cmbGridDecimals.Name = "cmbGridDecimals";
			this.cmbGridDecimals.Size = new System.Drawing.Size(61, 21);
			this.cmbGridDecimals.TabIndex = 5;
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(6, 101);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(53, 13);
			this.label15.TabIndex = 4;
			this.label15.Text = "Decimals:";
			// 
			// cmbGridFontSize
			// 
			this.cmbGridFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbGridFontSize.FormattingEnabled = true;
			this.cmbGridFontSize.Location = new System.Drawing.Point(99, 71);
			this.cmbGridFontSize.Name = "cmbGridFontSize";
			this.cmbGridFontSize.Size = new System.Drawing.Size(61, 21);
			this.cmbGridFontSize.TabIndex = 3;
			// 
			// cmbGridFont
			// 
			this.cmbGridFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbGridFont.FormattingEnabled = true;
			this.cmbGridFont.Location = new System.Drawing.Point(6, 43);
			this.cmbGridFont.Name = "cmbGridFont";
			this.cmbGridFont.Size = new System.Drawing.Size(154, 21);
			this.cmbGridFont.TabIndex = 1;
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(6, 74);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(54, 13);
			this.label16.TabIndex = 2;
			this.label16.Text = "Font Size:";
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(6, 27);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(63, 13);
			this.label17.TabIndex = 0;
			this.label17.Text = "Font Family:";
			// 
			// btnCopySettings
			// 
			this.btnCopySettings.Location = new System.Drawing.Point(352, 5);
			this.btnCopySettings.Name = "btnCopySettings";
			this.btnCopySettings.Size = new System.Drawing.Size(141, 23);
			this.btnCopySettings.TabIndex = 2;
			this.btnCopySettings.Text = "Copy Settings from Page:";
			this.btnCopySettings.UseVisualStyleBackColor = true;
			this.btnCopySettings.Click += new System.EventHandler(this.btnCopySettings_Click);
			// 
			// cmbPageList
			// 
			this.cmbPageList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPageList.FormattingEnabled = true;
			this.cmbPageList.Location = new System.Drawing.Point(500, 6);
			this.cmbPageList.Name = "cmbPageList";
			this.cmbPageList.Size = new System.Drawing.Size(211, 21);
			this.cmbPageList.TabIndex = 3;
			this.cmbPageList.SelectedIndexChanged += new System.EventHandler(this.cmbPageList_SelectedIndexChanged);
			// 
			// chkIsTemplate
			// 
			this.chkIsTemplate.AutoSize = true;
			this.chkIsTemplate.Location = new System.Drawing.Point(67, 29);
			this.chkIsTemplate.Name = "chkIsTemplate";
			this.chkIsTemplate.Size = new System.Drawing.Size(176, 17);
			this.chkIsTemplate.TabIndex = 4;
			this.chkIsTemplate.Text = "Set as Template for New Pages";
			this.chkIsTemplate.UseVisualStyleBackColor = true;
			// 
			// EditPageDlg
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(1016, 405);
			this.ControlBox = false;
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.DoubleBuffered = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditPageDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit Page Definition";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			this.splitContainer3.Panel1.ResumeLayout(false);
			this.splitContainer3.Panel2.ResumeLayout(false);
			this.splitContainer3.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
			this.splitContainer3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
			this.panel5.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabVariables.ResumeLayout(false);
			this.tabChart.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numMin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMax)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabGrid.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox txtPageTitle;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.SplitContainer splitContainer3;
		private System.Windows.Forms.TextBox txtVarInfo;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.ComboBox cmbDocs;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Lists the plottable publications of the selected owner, sorted ascending by name; each
		/// item's tag is a VarInfo.
		/// </summary>
		private System.Windows.Forms.ListView listVariables;
		private System.Windows.Forms.ColumnHeader Variable;
		/// <summary>
		/// Nodes are tagged with brix, and OnSelectPropertyOwner walks node parents to build the id
		/// chain.
		/// </summary>
		private System.Windows.Forms.TreeView treeOwners;
		/// <summary>
		/// Editable list whose six columns set the sub-item indices 0 to 5 used throughout this
		/// class.
		/// </summary>
		private DranoNoDocView.Controls.EditListView listPageVars;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Button btnMoveUp;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnMoveDown;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ComboBox cmbBrixType;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		/// <summary>
		/// cmbStyle, numWidth and cmbColor start hidden and serve as the editors for style, width
		/// and colour cells.
		/// </summary>
		private System.Windows.Forms.ComboBox cmbStyle;
		private System.Windows.Forms.NumericUpDown numWidth;
		private System.Windows.Forms.ComboBox cmbColor;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabVariables;
		private System.Windows.Forms.TabPage tabChart;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ComboBox cmbYMinorGridPen;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private DevComponents.DotNetBar.ColorPickerButton colorYMinorGrid;
		private System.Windows.Forms.CheckBox chkYMinorGridShow;
		private System.Windows.Forms.ComboBox cmbYMajorGridPen;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		private DevComponents.DotNetBar.ColorPickerButton colorYMajorGrid;
		private System.Windows.Forms.CheckBox chkYMajorGridShow;
		private System.Windows.Forms.ComboBox cmbYAxisFontSize;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ComboBox cmbXMinorGridPen;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private DevComponents.DotNetBar.ColorPickerButton colorXMinorGrid;
		private System.Windows.Forms.CheckBox chkXMinorGridShow;
		private System.Windows.Forms.ComboBox cmbXMajorGridPen;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private DevComponents.DotNetBar.ColorPickerButton colorXMajorGrid;
		private System.Windows.Forms.CheckBox chkXMajorGridShow;
		private System.Windows.Forms.ComboBox cmbXAxisFontSize;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox cmbLegendFontSize;
		private System.Windows.Forms.Label lblChartLegendSize;
		private System.Windows.Forms.ComboBox cmbChartTitleSize;
		private System.Windows.Forms.ComboBox cmbChartFont;
		private System.Windows.Forms.Label lbTitleFontSize;
		private System.Windows.Forms.Label lblChartFont;
		private System.Windows.Forms.Label lblChartFontColor;
		private DevComponents.DotNetBar.ColorPickerButton colorChartFont;
		private System.Windows.Forms.Label lblChartAreaColor;
		private DevComponents.DotNetBar.ColorPickerButton colorChartArea;
		private System.Windows.Forms.Label lblChartBkColor;
		private DevComponents.DotNetBar.ColorPickerButton colorChartBkgnd;
		private System.Windows.Forms.TabPage tabGrid;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.ComboBox cmbGridDecimals;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.ComboBox cmbGridFontSize;
		private System.Windows.Forms.ComboBox cmbGridFont;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.NumericUpDown numMin;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.NumericUpDown numMax;
		private System.Windows.Forms.RadioButton radioUserScale;
		private System.Windows.Forms.RadioButton radioAutoScale;
		private System.Windows.Forms.ComboBox cmbScale;
		private System.Windows.Forms.Label label20;
		/// <summary>
		/// Holds the units keys of mAxes as strings; ActiveAxis resolves the selected one.
		/// </summary>
		private System.Windows.Forms.ComboBox cmbAxes;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.CheckBox chkShowLegendFullPath;
		private System.Windows.Forms.CheckBox chkAlignLegendHoriz;
		private System.Windows.Forms.ComboBox cmbLegendPosition;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.CheckBox chkAxisRight;
		private System.Windows.Forms.TextBox txtYAxisUserLabel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtXAxisUserLabel;
		private System.Windows.Forms.Label label23;
		/// <summary>
		/// Holds the Page objects of every page except the one being edited.
		/// </summary>
		private System.Windows.Forms.ComboBox cmbPageList;
		private System.Windows.Forms.Button btnCopySettings;
		private System.Windows.Forms.CheckBox chkIsTemplate;

		#endregion
    }
}
