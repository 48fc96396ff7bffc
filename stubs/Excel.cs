// Stand-in for Excel's interop assembly (Microsoft.Office.Interop.Excel), which no registry serves:
// a worksheet over a grid of values, with the members MideTro calls. Excel hands out its cells as
// COM objects, and the import releases each header cell with Marshal.FinalReleaseComObject, which
// refuses any other object. So Range derives from an empty COM class, and each new cell is given
// a minimal IUnknown of its own (no Excel behind it); its members stay plain managed code.
// Mono warns once, when the first cell is made, that it cannot resolve the COM class's
// constructor; the cell is made all the same.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>The empty COM class a cell derives from.</summary>
    [ComImport, Guid("6A3C1F0E-2B7D-4E59-9C84-3D1F5A7B2E60")]
    public class ComCell
    {
    }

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

    public class Range : ComCell
    {
        private delegate int QueryInterfaceFunction(IntPtr self, ref Guid iid, out IntPtr result);
        private delegate uint CountFunction(IntPtr self);

        private static readonly Guid UnknownId = new Guid("00000000-0000-0000-C000-000000000046");
        // QueryInterface, AddRef and Release; the delegates are kept so their pointers stay valid.
        private static readonly QueryInterfaceFunction queryInterface = QueryInterface;
        private static readonly CountFunction addRef = self => 1, release = self => 1;
        private static readonly IntPtr table = Marshal.AllocHGlobal(3 * IntPtr.Size);

        private readonly Worksheet sheet;
        private readonly int row, column, rows, columns;
        private readonly int count;

        static Range()
        {
            Marshal.WriteIntPtr(table, 0, Marshal.GetFunctionPointerForDelegate(queryInterface));
            Marshal.WriteIntPtr(table, IntPtr.Size, Marshal.GetFunctionPointerForDelegate(addRef));
            Marshal.WriteIntPtr(table, 2 * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(release));
            ExtensibleClassFactory.RegisterObjectCreationCallback(aggregator =>
            {
                IntPtr unknown = Marshal.AllocHGlobal(IntPtr.Size);
                Marshal.WriteIntPtr(unknown, table);
                return unknown;
            });
        }

        private static int QueryInterface(IntPtr self, ref Guid iid, out IntPtr result)
        {
            result = iid == UnknownId ? self : IntPtr.Zero;
            return iid == UnknownId ? 0 : unchecked((int)0x80004002);
        }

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
