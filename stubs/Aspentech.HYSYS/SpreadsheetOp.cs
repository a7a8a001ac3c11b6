// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System.Collections.Generic;

namespace Aspentech.HYSYS
{
    /// <summary>
    /// A spreadsheet: its size and its cells by name, made on first use.
    /// </summary>
    public class SpreadsheetOp : HysysObject
    {
        public int NumberOfRows;
        public int NumberOfColumns;
        public Dictionary<string, SpreadsheetCell> Cells = new Dictionary<string, SpreadsheetCell>();

        /// <summary>
        /// The cell of that name ("A1"); the second argument is not used by the callers.
        /// </summary>
        public SpreadsheetCell get_Cell(object name, object column)
        {
            SpreadsheetCell cell;
            if (!Cells.TryGetValue((string)name, out cell))
            {
                cell = new SpreadsheetCell();
                cell.name = (string)name;
                Cells[(string)name] = cell;
            }
            return cell;
        }
    }
}
