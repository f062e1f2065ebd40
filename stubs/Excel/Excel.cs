// A plain stand-in for Microsoft Excel, which is a host program that can't run here. It holds only
// what UDI_API calls: an Application whose Cells address the active sheet, a workbook opened from a
// file, and Save, which writes every sheet's cells into the workbook file as plain text lines
// "sheet<TAB>row<TAB>column<TAB>value". Open reads such a file back; an empty file is a blank
// workbook.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public bool Interactive { get; set; } = true;
        public Workbooks Workbooks { get; }
        internal _Worksheet ActiveSheet;

        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        /// <summary>
        /// Cells[row, column] of the active sheet: set to a value, or read as a cell with Value.
        /// </summary>
        public Cells Cells { get { return new Cells(ActiveSheet); } }
    }

    public class Workbooks
    {
        private readonly Application _app;

        internal Workbooks(Application app)
        {
            _app = app;
        }

        public _Workbook Open(string file)
        {
            _Workbook book = new _Workbook(_app, file);
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] cols = line.Split(new[] { '\t' }, 4);
                if (cols.Length == 4)
                {
                    book.Worksheets[int.Parse(cols[0])].Cells[(int.Parse(cols[1]), int.Parse(cols[2]))] = cols[3];
                }
            }
            _app.ActiveSheet = book.Worksheets[1];
            return book;
        }
    }

    public class _Workbook
    {
        private readonly string _file;

        internal _Workbook(Application app, string file)
        {
            _file = file;
            Worksheets = new Sheets(app);
        }

        public Sheets Worksheets { get; }

        public void Save()
        {
            using (StreamWriter writer = new StreamWriter(_file, false, new UTF8Encoding(false)))
            {
                foreach (KeyValuePair<int, _Worksheet> sheet in Worksheets.All.OrderBy(p => p.Key))
                {
                    foreach (KeyValuePair<(int, int), object> cell in sheet.Value.Cells.OrderBy(p => p.Key))
                    {
                        writer.WriteLine(sheet.Key + "\t" + cell.Key.Item1 + "\t" + cell.Key.Item2 + "\t" + cell.Value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sheets are numbered from 1 and made on first use.
    /// </summary>
    public class Sheets
    {
        private readonly Application _app;
        internal readonly Dictionary<int, _Worksheet> All = new Dictionary<int, _Worksheet>();

        internal Sheets(Application app)
        {
            _app = app;
        }

        public _Worksheet this[int index]
        {
            get
            {
                if (!All.TryGetValue(index, out _Worksheet sheet))
                {
                    All[index] = sheet = new _Worksheet(_app);
                }
                return sheet;
            }
        }
    }

    public class _Worksheet
    {
        private readonly Application _app;
        internal readonly Dictionary<(int, int), object> Cells = new Dictionary<(int, int), object>();

        internal _Worksheet(Application app)
        {
            _app = app;
        }

        public void Activate()
        {
            _app.ActiveSheet = this;
        }
    }

    public class Cells
    {
        private readonly _Worksheet _sheet;

        internal Cells(_Worksheet sheet)
        {
            _sheet = sheet;
        }

        public dynamic this[int row, int column]
        {
            get { return new Range(_sheet, row, column); }
            set { _sheet.Cells[(row, column)] = value; }
        }
    }

    /// <summary>
    /// One cell; its Value reads and writes the sheet.
    /// </summary>
    public class Range
    {
        private readonly _Worksheet _sheet;
        private readonly int _row, _column;

        internal Range(_Worksheet sheet, int row, int column)
        {
            _sheet = sheet;
            _row = row;
            _column = column;
        }

        public object Value
        {
            get { _sheet.Cells.TryGetValue((_row, _column), out object value); return value; }
            set { _sheet.Cells[(_row, _column)] = value; }
        }
    }
}
