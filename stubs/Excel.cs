// Stand-in for Microsoft Excel (Microsoft.Office.Interop.Excel), a host program that these
// machines lack (see README.md). It is no rebuild of Excel: it holds only the members DBConverter
// calls. A workbook is one sheet kept in a plain text file, UTF-8, one line per row and a tab
// between the cells of a row.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFindLookIn { xlFormulas = -4123, xlValues = -4163 }

    public enum XlLookAt { xlPart = 2, xlWhole = 1 }

    public enum XlSearchOrder { xlByColumns = 2, xlByRows = 1 }

    public enum XlSearchDirection { xlNext = 1, xlPrevious = 2 }

    public enum XlReferenceStyle { xlA1 = 1, xlR1C1 = -4150 }

    public class ApplicationClass
    {
        private Workbook activeWorkbook;

        public ApplicationClass()
        {
            Workbooks = new Workbooks(this);
        }

        public Workbooks Workbooks { get; private set; }

        public bool Visible { get; set; }

        public bool DisplayAlerts { get; set; }

        public bool AlertBeforeOverwriting { get; set; }

        /// <summary>The stand-in's own version.</summary>
        public string Version
        {
            get { return "16.0"; }
        }

        /// <summary>The active sheet as a Range.</summary>
        public Range Cells
        {
            get { return activeWorkbook == null ? null : new Range(activeWorkbook, 1, 1); }
        }

        internal void Activate(Workbook workbook)
        {
            activeWorkbook = workbook;
        }

        public void Quit()
        {
            activeWorkbook = null;
        }
    }

    public class Workbooks
    {
        private readonly ApplicationClass application;

        internal Workbooks(ApplicationClass application)
        {
            this.application = application;
        }

        /// <summary>Opens a new workbook from the file as a template and makes it the active one.</summary>
        public Workbook Add(object template)
        {
            Workbook workbook = new Workbook(File.ReadAllLines((string)template, Encoding.UTF8));
            application.Activate(workbook);
            return workbook;
        }
    }

    public class Workbook
    {
        internal readonly List<List<string>> rows;
        internal string findWhat;

        internal Workbook(string[] lines)
        {
            rows = lines.Select(line => line.Split('\t').ToList()).ToList();
        }

        internal int ColumnCount
        {
            get { return rows.Count == 0 ? 0 : rows.Max(r => r.Count); }
        }

        internal string Get(int row, int col)
        {
            if (row > rows.Count || col > rows[row - 1].Count) return "";
            return rows[row - 1][col - 1];
        }

        internal void Set(int row, int col, string text)
        {
            while (rows.Count < row) rows.Add(new List<string>());
            List<string> cells = rows[row - 1];
            while (cells.Count < col) cells.Add("");
            cells[col - 1] = text.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }

        /// <summary>Saves the sheet to filename when saveChanges is true.</summary>
        public void Close(object saveChanges, object filename, object routeWorkbook)
        {
            if ((bool)saveChanges)
                File.WriteAllLines((string)filename, rows.Select(r => string.Join("\t", r)), new UTF8Encoding(false));
        }
    }

    /// <summary>
    /// One cell (row and column from 1), or the whole sheet for ApplicationClass.Cells.
    /// </summary>
    public class Range
    {
        private readonly Workbook workbook;
        private readonly int row;
        private readonly int col;

        internal Range(Workbook workbook, int row, int col)
        {
            this.workbook = workbook;
            this.row = row;
            this.col = col;
        }

        public Range this[int rowIndex, int columnIndex]
        {
            get { return new Range(workbook, row + rowIndex - 1, col + columnIndex - 1); }
        }

        public Range Cells
        {
            get { return this; }
        }

        /// <summary>The cell's text, "" when it is empty.</summary>
        public string Text
        {
            get { return workbook.Get(row, col); }
        }

        public object Value2
        {
            get { string text = Text; return text == "" ? null : text; }
            set { workbook.Set(row, col, value == null ? "" : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)); }
        }

        public Range get_Offset(object rowOffset, object columnOffset)
        {
            return new Range(workbook, row + Convert.ToInt32(rowOffset), col + Convert.ToInt32(columnOffset));
        }

        public string get_Address(object rowAbsolute, object columnAbsolute, XlReferenceStyle referenceStyle, object external, object relativeTo)
        {
            string letters = "";
            for (int c = col; c > 0; c = (c - 1) / 26)
                letters = (char)('A' + (c - 1) % 26) + letters;
            return "$" + letters + "$" + row;
        }

        /// <summary>
        /// Finds the next cell, by columns from the cell after "after" and round again, whose text
        /// holds what (case-insensitive); null when there is none.
        /// </summary>
        public Range Find(object what, object after, XlFindLookIn lookIn, XlLookAt lookAt, XlSearchOrder searchOrder,
            XlSearchDirection searchDirection, bool matchCase, bool matchByte, object searchFormat)
        {
            workbook.findWhat = (string)what;
            return FindNext(after);
        }

        public Range FindNext(object after)
        {
            Range start = (Range)after;
            int rowCount = workbook.rows.Count;
            int cells = rowCount * workbook.ColumnCount;
            int index = (start.col - 1) * rowCount + (start.row - 1);
            for (int step = 1; step <= cells; step++)
            {
                int i = (index + step) % cells;
                int r = i % rowCount + 1, c = i / rowCount + 1;
                if (workbook.Get(r, c).IndexOf(workbook.findWhat, StringComparison.OrdinalIgnoreCase) >= 0)
                    return new Range(workbook, r, c);
            }
            return null;
        }
    }
}
