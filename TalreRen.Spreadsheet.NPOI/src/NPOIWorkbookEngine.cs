/*
 * Reports the function names that NPOI's formula evaluator can compute.
 */
using System.Collections.Generic;
using global::NPOI.SS.Formula;
using TalreRen.Spreadsheet.Contract;

namespace TalreRen.Spreadsheet.NPOI;

public class NPOIWorkbookEngine : IWorkbookEngine
{
    public IEnumerable<string> GetSupportedFunctionNames() => WorkbookEvaluator.GetSupportedFunctionNames();
}
