/*
 * A named worksheet that hands out cells by address and lists its filled-in cells.
 */
using System.Collections.Generic;

namespace TalreRen.Spreadsheet.Contract
{
    public interface IWorksheet
    {
        string Name { get; }

        ICell GetCell(string address);

        IEnumerable<ICell> FilledInCells { get; }
    }
}
