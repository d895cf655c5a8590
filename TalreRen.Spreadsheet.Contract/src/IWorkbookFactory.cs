/*
 * Produces workbooks, either empty or loaded from a stream or a file path.
 */
using System.IO;

namespace TalreRen.Spreadsheet.Contract
{
    public interface IWorkbookFactory
    {
        IWorkbook CreateEmptyWorkbook();

        IWorkbook LoadWorkbook(Stream workbookStream);

        IWorkbook LoadWorkbook(string filePath);
    }
}
