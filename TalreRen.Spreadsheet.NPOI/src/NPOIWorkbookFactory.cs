/*
 * Creates contract workbooks backed by NPOI. A new workbook is an XSSF workbook. A loaded
 * workbook's format is chosen by NPOI's WorkbookFactory from the stream or file. Each result gets
 * its own adapter, evaluator and change subject.
 */
using System.IO;
using TalreRen.Spreadsheet.Contract;
using TalreRen.Spreadsheet.NPOI.Extensions;

namespace TalreRen.Spreadsheet.NPOI;

public class NPOIWorkbookFactory : IWorkbookFactory
{
    public IWorkbook CreateEmptyWorkbook() =>
        new global::NPOI.XSSF.UserModel.XSSFWorkbook().Adapt();

    public IWorkbook LoadWorkbook(Stream workbookStream) =>
        global::NPOI.SS.UserModel.WorkbookFactory.Create(workbookStream).Adapt();

    public IWorkbook LoadWorkbook(string filePath) =>
        global::NPOI.SS.UserModel.WorkbookFactory.Create(filePath).Adapt();
}
