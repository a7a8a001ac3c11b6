// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A spreadsheet cell: its text (a formula) and the variables it imports or exports.
    /// </summary>
    public class SpreadsheetCell : HysysObject
    {
        public string CellText = "";
        public RealVariable ImportedVariable;
        public RealVariable ExportedVariable;
    }
}
