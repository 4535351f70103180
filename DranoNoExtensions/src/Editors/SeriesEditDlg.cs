using System;
using System.Drawing;
using System.Windows.Forms;

using DranoNo.Documents;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Extensions.Editors
{
	/// <summary>
	/// The dialog around the UserSeriesInput grid: Add and Delete rows on a tool strip, the grid,
	/// OK and Cancel. The three series dialogs below differ only in what they take and return.
	/// </summary>
	internal class SeriesEditDlg : Form
	{
		protected SeriesEditDlg(IMetaProperty meta, object data)
		{
			bool matrix = meta != null && (meta.Type == PropertyType.IntMatrix || meta.Type == PropertyType.DoubleMatrix ||
				meta.Type == PropertyType.IntDoubleMatrix || meta.Type == PropertyType.TimeSeries ||
				meta.Type == PropertyType.CalendarSeries);
			string title = matrix ? global::DranoNo.Extensions.Resources.txtEditMatrix : global::DranoNo.Extensions.Resources.txtEditVector;
			Text = (title ?? (matrix ? "Edit Matrix" : "Edit Vector")) + (meta != null ? " - " + meta.DisplayName : String.Empty);
			FormBorderStyle = FormBorderStyle.Sizable;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			ClientSize = new Size(360, 400);

			mInput = new UserSeriesInput();
			mInput.Dock = DockStyle.Fill;

			ToolStrip tools = new ToolStrip();
			tools.GripStyle = ToolStripGripStyle.Hidden;
			ToolStripButton add = new ToolStripButton(StripAmp(global::DranoNo.Extensions.Resources.strAddRow, "Add"), global::DranoNo.Extensions.Resources.Add);
			ToolStripButton del = new ToolStripButton(StripAmp(global::DranoNo.Extensions.Resources.strDeleteRow, "Delete"), global::DranoNo.Extensions.Resources.Delete);
			add.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			del.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			add.Click += mInput.OnAddRow;
			del.Click += mInput.OnDelRow;
			tools.Items.Add(add);
			tools.Items.Add(del);

			FlowLayoutPanel bottom = ListEditDlg.OkCancelBar(this);

			Controls.Add(mInput);
			Controls.Add(tools);
			Controls.Add(bottom);

			if (meta != null)
				mInput.Init(meta, data);
		}

		private static string StripAmp(string text, string fallback)
		{
			return (text ?? fallback).Replace("&", String.Empty);
		}

		/// <summary>
		/// The collection rebuilt from the grid.
		/// </summary>
		internal object Data
		{
			get { return mInput.Data; }
		}

		private readonly UserSeriesInput mInput;
	}

	/// <summary>
	/// Edits a numeric vector, matrix or series of the document's property.
	/// </summary>
	internal sealed class NumericSeriesDlg : SeriesEditDlg
	{
		internal NumericSeriesDlg(IDocument doc, IMetaProperty meta, object value, string basePath)
			: base(meta, value)
		{
			mDocument = doc;
			mBasePath = basePath;
		}

		private readonly IDocument mDocument;
		private readonly string mBasePath;
	}

	/// <summary>
	/// Edits a vector of dates.
	/// </summary>
	internal sealed class DateTimeVectorEditDlg : SeriesEditDlg
	{
		internal DateTimeVectorEditDlg(IDateTimeVectorProperty meta, DateTimeDataCollection values)
			: base(meta, values)
		{
		}

		internal DateTimeDataCollection Values
		{
			get { return Data as DateTimeDataCollection; }
		}
	}

	/// <summary>
	/// Edits a calendar series (dates with values).
	/// </summary>
	internal sealed class CalendarSeriesEditDlg : SeriesEditDlg
	{
		internal CalendarSeriesEditDlg(ICalendarSeriesProperty meta, CalendarSeriesDataCollection values)
			: base(meta, values)
		{
		}

		internal CalendarSeriesDataCollection Values
		{
			get { return Data as CalendarSeriesDataCollection; }
		}
	}
}
