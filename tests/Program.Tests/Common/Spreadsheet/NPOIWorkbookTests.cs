/*
 * Tests the NPOI-backed workbook: how formula results reach observers with and without a
 * calculation suspension, how formula errors surface, how text and numbers convert, and how a
 * worksheet is merged under each MergingStrategy. Book builds a workbook with one sheet "S" and a
 * text value in A1. Read turns any cell that cannot be read as text into null.
 */
using System;
using System.Collections.Generic;
using TalreRen.Spreadsheet.Contract;
using TalreRen.Spreadsheet.NPOI;
using Xunit;

namespace Program.Tests.Common.Spreadsheet
{
    public class NPOIWorkbookTests
    {
        /// <summary>
        /// The caller owns the returned workbook and must dispose it.
        /// </summary>
        private static IWorkbook Book(string a1, out IWorksheet sheet)
        {
            var workbook = new NPOIWorkbookFactory().CreateEmptyWorkbook();
            sheet = workbook.CreateWorksheet("S");
            sheet.GetCell("A1").TrySetValue(a1);
            return workbook;
        }

        /// <summary>
        /// Returns null when the cell cannot be read as a string, so empty cells compare equal to
        /// null.
        /// </summary>
        private static string Read(IWorksheet sheet, string address)
            => sheet.GetCell(address).TryGetValue<string>(out var value) ? value.Value : null;

        [Fact]
        public void FormulaObserversSeeNewResultsOnlyOnceTheSuspensionIsLifted()
        {
            using var workbook = new NPOIWorkbookFactory().CreateEmptyWorkbook();
            var sheet = workbook.CreateWorksheet("S");
            sheet.GetCell("A1").TrySetValue(2);
            Assert.True(sheet.GetCell("A2").TrySetFormula("A1*3"));
            var seen = new List<double>();
            // Subscribing emits the current result at once: 2 × 3 = 6.
            sheet.GetCell("A2").ObserveCellValue<double>().Subscribe(v => seen.Add(v.Value));

            // Outside a suspension the change is recalculated immediately, and 5 × 3 = 15 is
            // emitted.
            sheet.GetCell("A1").TrySetValue(5);
            using (workbook.SuspendCalculation())
            {
                // While calculation is suspended, the new input does not reach the observer.
                sheet.GetCell("A1").TrySetValue(7);
                Assert.Equal(new[] { 6d, 15d }, seen);
            }

            // Ending the suspension recalculates and emits 7 × 3 = 21.
            Assert.Equal(new[] { 6d, 15d, 21d }, seen);
        }

        [Fact]
        public void AFailingFormulaGivesAnInvalidValueWithItsError()
        {
            using var workbook = Book("0", out var sheet);
            // A1 holds the text "0", so the formula divides by zero.
            sheet.GetCell("B1").TrySetFormula("1/A1");

            // The read fails, yet the returned value still carries the error. Assert.Same shows
            // that each FormulaError is a shared instance.
            Assert.False(sheet.GetCell("B1").TryGetValue<double>(out var value));
            Assert.Same(FormulaError.Div0, value.FormulaError);
        }

        [Fact]
        public void CellsConvertBetweenTextAndNumbers()
        {
            using var workbook = Book("12", out var sheet);
            sheet.GetCell("A2").TrySetValue(2.5);

            // The text "12" reads as the int 12, and the number 2.5 reads back as the text "2.5".
            Assert.True(sheet.GetCell("A1").TryGetValue<int>(out var number));
            Assert.Equal(12, number.Value);
            Assert.Equal("2.5", Read(sheet, "A2"));
            // A3 was never set, so reading it as text fails.
            Assert.False(sheet.GetCell("A3").TryGetValue<string>(out _));
        }

        [Theory]
        [InlineData(MergingStrategy.AddOrReplaceWorksheet, null, "p1")]
        [InlineData(MergingStrategy.AddWorksheetOrOverrideCellContent, "t2", "p1")]
        [InlineData(MergingStrategy.AddWorksheetOrPreserveCellContent, "t2", "t1")]
        [InlineData(MergingStrategy.SkipWhenWorksheetAlreadyExists, "t2", "t1")]
        public void MergingAPresetSheetFollowsTheStrategy(MergingStrategy strategy, string keptB1, string a1)
        {
            using var target = Book("t1", out var targetSheet);
            targetSheet.GetCell("B1").TrySetValue("t2");
            using var preset = Book("p1", out var presetSheet);
            presetSheet.GetCell("C1").TrySetValue("p3");

            // The target has A1 = t1 and B1 = t2; the preset has A1 = p1 and C1 = p3. Replacing
            // the sheet loses B1. Overriding takes A1 from the preset but keeps B1. Preserving
            // keeps t1 and adds C1. Skipping changes nothing.
            target.MergeWorksheet(presetSheet, strategy);

            var merged = target.GetWorksheet("S");
            Assert.Equal((a1, keptB1), (Read(merged, "A1"), Read(merged, "B1")));
            // C1 exists only in the preset, so it is missing only when the merge is skipped.
            Assert.Equal(strategy == MergingStrategy.SkipWhenWorksheetAlreadyExists ? null : "p3", Read(merged, "C1"));
        }
    }
}
