/*
 * Wraps an NPOI workbook in a new NPOIWorkbookAdapter.
 */
using TalreRen.Spreadsheet.Contract;

namespace TalreRen.Spreadsheet.NPOI.Extensions;

internal static class IWorkbookExtensions
{
    public static IWorkbook Adapt(this global::NPOI.SS.UserModel.IWorkbook workbook) => new NPOIWorkbookAdapter(workbook);
}
