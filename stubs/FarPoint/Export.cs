// Stand-in for the FarPoint Spread grid library (FarPoint.Win.Spread), written from the callers: the
// sheet's text, XML and workbook export, clipboard copy, clearing, text cells and skins (001 StatsView).
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace FarPoint.Win.Spread
{
    public partial class SheetView
    {
        /// <summary>With true, the grid fits its columns to their data.</summary>
        public bool DataAutoSizeColumns { get; set; }

        /// <summary>Empties the block's values (and with dataOnly false, its cell types and locks).</summary>
        public void ClearRange(int row, int column, int rowCount, int columnCount, bool dataOnly)
        {
            for (int r = row; r < Math.Min(RowCount, row + rowCount); r++)
                for (int c = column; c < Math.Min(ColumnCount, column + columnCount); c++)
                {
                    CellData d = At(r, c);
                    d.Value = null;
                    if (!dataOnly)
                    {
                        d.CellType = null;
                        d.Locked = false;
                    }
                }
            Notify(-1, -1);
        }

        /// <summary>Copies the selected cells' texts to the clipboard, tab-separated.</summary>
        public void ClipboardCopy()
        {
            if (Owner != null) Owner.Copy();
        }

        /// <summary>Writes the cells' texts: cells joined by columnDelimiter, rows ended by rowDelimiter; the column labels first when set and asked for.</summary>
        public bool SaveTextFile(string fileName, bool unformatted, IncludeHeaders headers, string rowDelimiter, string columnDelimiter, string cellDelimiter)
        {
            StringBuilder text = new StringBuilder();
            // Only column labels can be written here: RowHeadersCustomOnly adds nothing beyond
            // None, and cellDelimiter is ignored. Spread's SaveTextFile also writes row labels and
            // wraps each cell in cellDelimiter.
            if ((headers == IncludeHeaders.ColumnHeadersCustomOnly || headers == IncludeHeaders.BothCustomOnly) && ColumnHeader.HasCustomLabels)
                text.Append(string.Join(columnDelimiter, Enumerable.Range(0, ColumnCount).Select(c => ColumnHeader.Caption(c)))).Append(rowDelimiter);
            for (int r = 0; r < RowCount; r++)
                text.Append(string.Join(columnDelimiter, Enumerable.Range(0, ColumnCount).Select(c => unformatted ? Convert.ToString(GetValue(r, c)) : GetText(r, c)))).Append(rowDelimiter);
            File.WriteAllText(fileName, text.ToString());
            return true;
        }
    }

    public partial class FpSpread
    {
        /// <summary>Writes the active sheet as an XML spreadsheet (Excel 2003 XML), which Excel opens.</summary>
        public bool SaveExcel(string fileName, FarPoint.Excel.ExcelSaveFlags flags)
        {
            // This stub ignores flags and writes only the active sheet's values, as an XML
            // Spreadsheet 2003 file with no styles. Spread's SaveExcel writes every sheet to an
            // Excel workbook and honours the save flags.
            SheetView s = ActiveSheet;
            using (XmlWriter w = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
            {
                const string ss = "urn:schemas-microsoft-com:office:spreadsheet";
                w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                w.WriteStartElement("Workbook", ss);
                w.WriteAttributeString("xmlns", "ss", null, ss);
                w.WriteStartElement("Worksheet", ss);
                w.WriteAttributeString("Name", ss, string.IsNullOrEmpty(s.SheetName) ? "Sheet1" : s.SheetName);
                w.WriteStartElement("Table", ss);
                for (int r = 0; r < s.RowCount; r++)
                {
                    w.WriteStartElement("Row", ss);
                    for (int c = 0; c < s.ColumnCount; c++)
                    {
                        object v = s.GetValue(r, c);
                        bool number = v is double || v is int || v is float || v is decimal || v is long;
                        w.WriteStartElement("Cell", ss);
                        w.WriteStartElement("Data", ss);
                        w.WriteAttributeString("Type", ss, number ? "Number" : "String");
                        w.WriteString(number ? Convert.ToDouble(v).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : s.GetText(r, c));
                        w.WriteEndElement();
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return true;
        }

        /// <summary>Writes the sheets' cells as XML: a sheet element of rows of cell values.</summary>
        public void Save(string fileName, bool dataOnly)
        {
            // This stub ignores dataOnly and writes only the active sheet's cell texts, in a
            // layout of its own. Spread's Save writes every sheet in its XML format, and keeps
            // formatting unless dataOnly is true.
            SheetView s = ActiveSheet;
            using (XmlWriter w = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
            {
                w.WriteStartElement("Spread");
                w.WriteStartElement("Sheet");
                w.WriteAttributeString("name", s.SheetName ?? string.Empty);
                for (int r = 0; r < s.RowCount; r++)
                {
                    w.WriteStartElement("Row");
                    for (int c = 0; c < s.ColumnCount; c++)
                        w.WriteElementString("Cell", s.GetText(r, c));
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
            }
        }

        /// <summary>The grid's colours, lines and header look, as a skin sets them.</summary>
        internal void ApplySkin(SheetSkin skin)
        {
            mGrid.BackgroundColor = skin.BackColor;
            mGrid.DefaultCellStyle.BackColor = skin.CellBackColor;
            mGrid.DefaultCellStyle.ForeColor = skin.CellForeColor;
            mGrid.DefaultCellStyle.SelectionBackColor = skin.SelectionBackColor;
            mGrid.DefaultCellStyle.SelectionForeColor = skin.SelectionForeColor;
            mGrid.GridColor = skin.GridLineColor;
            mGrid.CellBorderStyle = skin.GridLines == GridLines.Both ? DataGridViewCellBorderStyle.Single
                : skin.GridLines == GridLines.Horizontal ? DataGridViewCellBorderStyle.SingleHorizontal
                : skin.GridLines == GridLines.Vertical ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.None;
            mGrid.EnableHeadersVisualStyles = false;
            mGrid.ColumnHeadersDefaultCellStyle.BackColor = mGrid.RowHeadersDefaultCellStyle.BackColor = skin.HeaderBackColor;
            mGrid.ColumnHeadersDefaultCellStyle.ForeColor = mGrid.RowHeadersDefaultCellStyle.ForeColor = skin.HeaderForeColor;
            mGrid.ColumnHeadersBorderStyle = skin.FlatColumnHeader ? DataGridViewHeaderBorderStyle.Single : DataGridViewHeaderBorderStyle.Raised;
            mGrid.RowHeadersBorderStyle = skin.FlatRowHeader ? DataGridViewHeaderBorderStyle.Single : DataGridViewHeaderBorderStyle.Raised;
            mGrid.RowsDefaultCellStyle.BackColor = skin.EvenRowBackColor;
            mGrid.AlternatingRowsDefaultCellStyle.BackColor = skin.OddRowBackColor;
        }

        protected override void OnFontChanged(EventArgs e)
        {
            mGrid.Font = Font;
            base.OnFontChanged(e);
        }
    }

    /// <summary>A look for a spread: colours, grid lines and headers.</summary>
    public class SheetSkin
    {
        /// <summary>
        /// This stub drops showColumnHeader and showRowHeader, and ApplySkin never reads
        /// HeaderFontBold, so applying a skin here changes neither which headers show nor their
        /// font, unlike a Spread skin.
        /// </summary>
        public SheetSkin(string name, Color backColor, Color cellBackColor, Color cellForeColor, Color gridLineColor, GridLines gridLines,
            Color headerBackColor, Color headerForeColor, Color selectionBackColor, Color selectionForeColor,
            Color evenRowBackColor, Color oddRowBackColor, bool flatColumnHeader, bool flatRowHeader, bool headerFontBold,
            bool showColumnHeader, bool showRowHeader)
        {
            Name = name;
            BackColor = backColor; CellBackColor = cellBackColor; CellForeColor = cellForeColor;
            GridLineColor = gridLineColor; GridLines = gridLines;
            HeaderBackColor = headerBackColor; HeaderForeColor = headerForeColor;
            SelectionBackColor = selectionBackColor; SelectionForeColor = selectionForeColor;
            EvenRowBackColor = evenRowBackColor; OddRowBackColor = oddRowBackColor;
            FlatColumnHeader = flatColumnHeader; FlatRowHeader = flatRowHeader; HeaderFontBold = headerFontBold;
        }

        public string Name { get; private set; }
        public Color BackColor { get; private set; }
        public Color CellBackColor { get; private set; }
        public Color CellForeColor { get; private set; }
        public Color GridLineColor { get; private set; }
        public GridLines GridLines { get; private set; }
        public Color HeaderBackColor { get; private set; }
        public Color HeaderForeColor { get; private set; }
        public Color SelectionBackColor { get; private set; }
        public Color SelectionForeColor { get; private set; }
        public Color EvenRowBackColor { get; private set; }
        public Color OddRowBackColor { get; private set; }
        public bool FlatColumnHeader { get; private set; }
        public bool FlatRowHeader { get; private set; }
        public bool HeaderFontBold { get; private set; }

        public void Apply(FpSpread spread)
        {
            spread.ApplySkin(this);
        }
    }

    public enum GridLines { None, Horizontal, Vertical, Both }

    /// <summary>Which headers a text export writes.</summary>
    public enum IncludeHeaders { None, BothCustomOnly, ColumnHeadersCustomOnly, RowHeadersCustomOnly }
}

namespace FarPoint.Win.Spread.CellType
{
    /// <summary>A cell showing its value as text.</summary>
    public class TextCellType : ICellType
    {
    }
}

namespace FarPoint.Excel
{
    public enum ExcelSaveFlags { NoFlagsSet = 0 }
}
