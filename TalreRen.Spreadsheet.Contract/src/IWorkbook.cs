/*
 * Declares the workbook contract: listing, creating, moving, fetching and merging worksheets, with
 * MergingStrategy choosing how a merge treats an existing worksheet, plus suspending and forcing
 * calculation.
 */
using System;
using System.Collections.Generic;

namespace TalreRen.Spreadsheet.Contract
{
    public enum MergingStrategy
    {
        AddOrReplaceWorksheet,
        AddWorksheetOrOverrideCellContent,
        AddWorksheetOrPreserveCellContent,
        SkipWhenWorksheetAlreadyExists
    }

    public interface IWorkbook : IDisposable
    {
        IEnumerable<IWorksheet> Worksheets { get; }

        IWorksheet CreateWorksheet();

        IWorksheet CreateWorksheet(string name);

        void MoveWorksheet(IWorksheet worksheet, int index);

        void MergeWorksheet(IWorksheet worksheet, MergingStrategy mergingStrategy);

        IWorksheet GetWorksheet(int index);

        IWorksheet GetWorksheet(string name);

        /// <summary>
        /// IWorkbookExtension disposes this handle together with a ForceCalculation call when a
        /// recalculation is requested on release.
        /// </summary>
        IDisposable SuspendCalculation();

        void ForceCalculation();
    }
}
