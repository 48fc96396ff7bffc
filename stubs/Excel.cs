// Stand-in for Excel's interop assembly (Microsoft.Office.Interop.Excel), which no registry serves:
// a worksheet over a grid of values, with the members MideTro calls. These are not COM objects,
// so Marshal.FinalReleaseComObject refuses them.
namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        internal readonly object[,] Values;

        /// <summary>Row 1 of the grid is sheet row 1, column 1 is column A.</summary>
        public Worksheet(object[,] values)
        {
            Values = values;
        }

        public Range UsedRange => new Range(this, 1, 1, Values.GetLength(0), Values.GetLength(1));

        public Range Cells => UsedRange;
    }

    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int row, column, rows, columns;
        private readonly int count;

        internal Range(Worksheet sheet, int row, int column, int rows, int columns, int count = -1)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
            this.rows = rows;
            this.columns = columns;
            this.count = count < 0 ? rows * columns : count;
        }

        public Range Rows => new Range(sheet, row, column, rows, columns, rows);

        public Range Columns => new Range(sheet, row, column, rows, columns, columns);

        public int Count => count;

        /// <summary>The cell at a 1-based row and column, counted from this range's first cell.</summary>
        public object this[object rowIndex, object columnIndex] =>
            new Range(sheet, row + System.Convert.ToInt32(rowIndex) - 1, column + System.Convert.ToInt32(columnIndex) - 1, 1, 1);

        public object Value2
        {
            get
            {
                int r = row - 1, c = column - 1;
                bool inside = r < sheet.Values.GetLength(0) && c < sheet.Values.GetLength(1);
                return inside ? sheet.Values[r, c] : null;
            }
        }

        public object get_Value(object rangeValueDataType) => Value2;
    }
}
