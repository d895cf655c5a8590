/*
 * Reports the names of the functions the workbook engine supports.
 */
using System.Collections.Generic;

namespace TalreRen.Spreadsheet.Contract
{
    public interface IWorkbookEngine
    {
        IEnumerable<string> GetSupportedFunctionNames();
    }
}
