/*
 * Checks that the spreadsheet engine evaluates formulas. It creates an empty workbook, writes
 * three formulas into one cell and compares each computed value with a known answer. Each test
 * appends to a success list or a failure list. Those lists become a DiagnosticScenarioResult, with
 * Error severity when any test fails. Any exception raised while building the workbook or awaiting
 * the tests becomes a single failure entry holding the exception text.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Extension;
using Presentation.Contract.Icon;
using Presentation.Contract.Service.Diagnostic;
using Presentation.Icon;
using Presentation.Resources.i18n;
using TalreRen.Spreadsheet.Contract;

namespace Presentation.Implementation.Presentation.Service.Diagnostic.Scenario
{
    public class ComputationEngineDiagnosticScenario : IDiagnosticScenario
    {
        private readonly IWorkbookFactory _workbookFactory;
        private const Severity _severity = Severity.Error;

        public ComputationEngineDiagnosticScenario(IWorkbookFactory workbookFactory)
        {
            workbookFactory.AssertNotNull(nameof(workbookFactory));
            _workbookFactory = workbookFactory;
        }
        
        public string Title =>  Strings.DiagnosticComputationEngineDiagnosticScenarioTitle;
        
        public IFontBasedIcon Icon => MaterialDesignIconsHelper.FromCode("mdi-calculator");
        
        public string Description => Strings.DiagnosticComputationEngineDiagnosticScenarioDescription;

        public async Task<IDiagnosticScenarioResult> RunAsync()
        {
            try
            {
                // The workbook is disposed when the using block ends, which is after the tests
                // have been awaited.
                using (var workbook = _workbookFactory.CreateEmptyWorkbook())
                {
                    var worksheet = workbook.CreateWorksheet("Sheet1");

                    var successLogs = new List<string>();
                    var failureLogs = new List<string>();
                    
                    // The three tests run one after another on one background task, all against
                    // cell A1, so each formula replaces the previous one. The expected value's
                    // type picks TValue: "12" reads the cell as a string, 23.78 as a double and 33
                    // as an int.
                    var runFormulaTests = Task.Run(() =>
                    {
                        RunFormulaTest(worksheet,"CONCAT(\"1\",\"2\")"       , "12"   , successLogs, failureLogs);
                        RunFormulaTest(worksheet,"ROUND(23.78251, 2)"       , 23.78 , successLogs, failureLogs);
                        RunFormulaTest(worksheet,"1+32"                     , 33    , successLogs, failureLogs);
                    });
                    
                    // The wait is bounded at five seconds through AwaitWithTimeout. If that call
                    // throws, the catch below reports the exception as the only failure.
                    await runFormulaTests.AwaitWithTimeout(TimeSpan.FromSeconds(5));

                    return DiagnosticScenarioResult.From(successLogs, failureLogs, Severity.Error);
                }
            }
            catch (Exception ex)
            {
                return DiagnosticScenarioResult.From(new List<string>(), 
                                                     new List<string>{ex.ToString()}, 
                                                     Severity.Error);
            }
        }

        /// <summary>
        /// Stops at the first step that fails and logs why, so each formula adds exactly one entry
        /// to one of the two lists. For example, ROUND(23.78251, 2) passes only if the cell reads
        /// as a valid double equal to 23.78.
        /// </summary>
        private void RunFormulaTest<TValue>(IWorksheet worksheet, string formula, TValue expectedValue, IList<string> successLogs, IList<string> falureLogs)
        {
            var cell = worksheet.GetCell("A1");
            if (!cell.TrySetFormula(formula))
            {
                falureLogs.Add($"Cannot set formula: {formula}");
                return;
            }

            if (!cell.TryGetValue<TValue>(out var cellValue))
            {
                falureLogs.Add($"Cannot get value for: {formula}");
                return;
            }

            if (!cellValue.IsValid)
            {
                falureLogs.Add($"Cell value is invalid for: {formula}");
                return;
            }

            if (!cellValue.Value.Equals(expectedValue))
            {
                falureLogs.Add($"Cell value is different for: {formula}. Expected value: [{expectedValue}], actual value: [{cellValue.Value}]");
                return;
            }
            
            successLogs.Add($"Formula test passed: {formula}");
        }
    }
}
