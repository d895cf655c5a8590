/*
 * Suspends workbook calculation and, if asked, forces a recalculation when the returned handle is
 * disposed.
 */
using System;
using System.Reactive.Disposables;

namespace TalreRen.Spreadsheet.Contract.Extensions
{
    public static class IWorkbookExtension
    {
        public static IDisposable SuspendCalculation(this IWorkbook workbook, bool forceCalculationWhenSuspensionIsLifted)
        {
            if (!forceCalculationWhenSuspensionIsLifted)
            {
                return workbook.SuspendCalculation();
            }

            // CompositeDisposable disposes its items in the order they were added, so the
            // suspension is lifted before ForceCalculation runs.
            var compositeDisposable = new CompositeDisposable();
            compositeDisposable.Add(workbook.SuspendCalculation());
            compositeDisposable.Add(Disposable.Create(workbook.ForceCalculation));
            return compositeDisposable;
        }
    }
}
