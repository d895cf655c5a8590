/*
 * Checks end to end that a value change on a decimal source field runs the spreadsheet computation
 * and writes its output into the read-only computed field. The test builds a one-sheet workbook in
 * memory and exposes it through a stubbed computation template that maps field a to cell A1 and
 * field b to cell B1. It wires FormViewerComputationDelegate with stubs for every service it
 * needs. A trigger naming field a is queued before setup, the first execution result is awaited,
 * and then the arguments recorded by the value setter are inspected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using ApplicationService.Contract.File;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.ComputedField;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Preset;
using Business.Contract.Service.ComputedField;
using Business.Contract.Service.Form;
using NPOI.XSSF.UserModel;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Provider;
using Presentation.Implementation.Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Program.Tests.Common;
using TalreRen.Spreadsheet.NPOI;
using Xunit;

namespace Program.Tests.Presentation.ViewModel
{
    public class FormComputationTests
    {
        /// <summary>
        /// Ties a field version reference to an address on the sheet named S, which is the name the
        /// workbook below creates; any other name would point the computation at a sheet that does
        /// not exist.
        /// </summary>
        private static IComputationCellAttribute Cell(string field, string address) => Stub<IComputationCellAttribute>.Create()
            .Returns("get_FieldVersionReference", field).Returns("get_WorksheetName", "S").Returns("get_CellAddress", address).Object;

        /// <summary>
        /// Id and version reference get the same value, so one string identifies the field both as
        /// a history dictionary key and as a cell mapping's field reference.
        /// </summary>
        private static IFormFieldTemplate Template(string id, FormFieldTemplateContentType type) => Stub<IFormFieldTemplate>.Create()
            .Returns("get_Id", id).Returns("get_VersionReference", id).Returns("get_ContentType", type).Object;

        [Fact]
        public async Task ChangingASourceFieldWritesTheSpreadsheetResultIntoTheComputedField()
        {
            var book = new XSSFWorkbook();
            var row = book.CreateSheet("S").CreateRow(0);
            // A1 starts at 0 and receives the field value, and B1 doubles it: an input of 21 gives
            // 42 in B1.
            row.CreateCell(0).SetCellValue(0);
            row.CreateCell(1).SetCellFormula("A1*2");
            var sheetBytes = new MemoryStream();
            book.Write(sheetBytes, true);
            // The template hands out a new MemoryStream over a copy of the bytes, positioned at
            // zero, not the written stream, whose position is at its end after Write.
            var template = Stub<IComputationTemplate>.Create().Returns("get_Spreadsheet", new MemoryStream(sheetBytes.ToArray()))
                .Returns("get_Inputs", new[] { Cell("a", "A1") }).Returns("get_Outputs", new[] { Cell("b", "B1") })
                .Returns("get_SpreadsheetPresets", new ISpreadsheetPreset[0]).Object;
            var source = Template("a", FormFieldTemplateContentType.Decimal);
            // Both templates are returned so the delegate can find the decimal source and the
            // read-only decimal target; only a has a latest history entry, and that entry is where
            // the input value is read.
            var fieldService = Stub<IFormFieldService>.Create().Returns("GetFormFieldTemplatesAsync", Task.FromResult<IEnumerable<IFormFieldTemplate>>(new[] { source, Template("b", FormFieldTemplateContentType.ReadOnlyDecimal) }))
                .Returns("ObserveFormFieldLatestHistoryAllTemplates", Observable.Return<IReadOnlyDictionary<string, IFormFieldHistory>>(
                    new Dictionary<string, IFormFieldHistory> { ["a"] = Stub<IFormFieldHistory>.Create().Returns("get_FormFieldTemplate", source).Object }));
            var files = Stub<IFileService>.Create();
            // The stream arrives as the first argument and is copied to a real temp file, because
            // the returned ITempFile exposes only a path, so the bytes must exist on disk there.
            files.On["CreateTempFileFromStreamAsync"] = a =>
            {
                var path = Path.GetTempFileName();
                // The using block closes the file before the path is returned, so it can be opened
                // again for reading.
                using (var file = File.Create(path)) ((Stream)a[0]).CopyTo(file);
                return Task.FromResult(Stub<ITempFile>.Create().Returns("get_FilePath", path).Object);
            };
            var helper = Stub<IFormFieldTemplateHelper>.Create();
            // Setting a[2] supplies the out value, so every history read yields 21, which goes
            // into A1 and makes B1 evaluate to 42.
            helper.On["TryExtractFieldHistoryValue"] = a => { a[2] = (decimal?)21m; return true; };
            var setter = Stub<IFormFieldValueSetter<double>>.Create();
            var status = Stub<IFormStatusHistory>.Create().Returns("get_FormStatus", Stub<IFormStatus>.Create().Object).Object;
            // The computation timeout of 20 seconds matches the timeout on the awaited result
            // below.
            var computation = new FormViewerComputationDelegate(new RecordingLogger(), Stub<IErrorTracker>.Create().Object,
                Stub<IConstantProvider>.Create().Returns("get_ItemFieldComputationTimeout", TimeSpan.FromSeconds(20)).Object, files.Object,
                Stub<IFormStatusService>.Create().Returns("ObserveLatestFormStatusHistory", Observable.Return(status)).Object, fieldService.Object, helper.Object,
                Stub<IComputedFieldService>.Create().Returns("GetComputationTemplateAsync", Task.FromResult(template)).Object, new NPOIWorkbookFactory(),
                Stub<IFormFieldValueSetterResolver>.Create().Returns("GetFormFieldValueSetter", setter.Object).Object, () => Stub<IFormFieldValueSetterSession>.Create().Object);
            // Replay subjects keep the trigger pushed before SetupFieldComputation subscribes, and
            // keep the result so FirstAsync still sees it if it was published before the await
            // began.
            var triggers = new ReplaySubject<IComputationTrigger>();
            var results = new ReplaySubject<ComputationExecutionResult>();
            triggers.OnNext(Stub<IFieldValueChangeComputationTrigger>.Create().Returns("get_ModifiedFormFields", new[] { new FormFieldWrapper { FormFieldTemplate = source } }).Object);

            // The assertion runs inside the using block so the pipeline is still subscribed while
            // the result is awaited; Timeout turns a missing result into a failure instead of a
            // hang.
            using (computation.SetupFieldComputation(Stub<IForm>.Create().Object, Observable.Return(true), Observable.Return(false), triggers, results))
                Assert.Equal(ExecutionStatus.ComputationSuccess, (await results.FirstAsync().Timeout(TimeSpan.FromSeconds(20))).ExecutionStatus);

            // Call returns the recorded arguments: index 3 holds the value written (21 doubled)
            // and index 5 holds the ComputationInfo marking it as computed.
            var args = setter.Call("SetFieldValueAsync");
            Assert.Equal(42d, args[3]);
            Assert.True(((ComputationInfo)args[5]).IsComputed);
        }
    }
}
