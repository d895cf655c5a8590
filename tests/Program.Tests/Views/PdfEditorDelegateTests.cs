/*
 * Checks how the PDF editor delegate keeps its list of last used annotation tools. Storage is
 * stubbed over an in-memory dictionary, and the delegate is limited to three entries. Each pick
 * waits for the observed list to start with the picked tool before the list is compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Common.Contract.Storage;
using Program.Tests.Presentation.ViewModel;
using TalreRen.Forms.Implementation.ApplicationService.Media.PdfEditor;
using Xunit;

namespace Program.Tests.Views
{
    /// <summary>
    /// The PDF editor keeps the last used annotation tools, newest first.
    /// </summary>
    public class PdfEditorDelegateTests
    {
        [Fact]
        public async Task PickedToolMovesToTheFrontOfTheStoredHistory()
        {
            // The stored history holds four names, one of them Unknown, so the first pick has to
            // both leave Unknown out and cut the list to three.
            var stored = new Dictionary<string, string> { ["lastPdfAnnotationToolStorageKey"] = "[\"FreeText\",\"Unknown\",\"Ink\",\"Signature\"]" };
            var storage = Stub<IStorageService<string, string>>.Create();
            storage.On["ContainsAsync"] = a => Task.FromResult(stored.ContainsKey((string)a[0]));
            storage.On["RestoreAsync"] = a => Task.FromResult(stored[(string)a[0]]);
            storage.On["RemoveAsync"] = a => Task.FromResult(stored.Remove((string)a[0]));
            // Writes the new value into the dictionary, so later restores read back what the
            // delegate saved.
            storage.On["SaveAsync"] = a => Task.FromResult((stored[(string)a[0]] = (string)a[1]) != null);
            var editorDelegate = new PdfEditorServiceDelegate(storage.Object, historyMaxCount: 3);

            async Task<IEnumerable<AnnotationTool>> PickAsync(AnnotationTool tool)
            {
                // Subscribes before the selection so the update is not missed, and skips emissions
                // until the picked tool leads the list.
                var picked = editorDelegate.ObserveLastUsedAnnotationTools().FirstAsync(l => l.FirstOrDefault() == tool).Timeout(TimeSpan.FromSeconds(5)).ToTask();
                editorDelegate.OnPdfAnnotationToolSelected(tool);
                return await picked;
            }

            // ShapeArrow comes first, followed by FreeText and Ink from the history; Unknown is
            // absent, and Signature falls past the limit of three.
            Assert.Equal(new[] { AnnotationTool.ShapeArrow, AnnotationTool.FreeText, AnnotationTool.Ink }, await PickAsync(AnnotationTool.ShapeArrow));
            // Picking Ink again moves it to the front without a duplicate, so ShapeArrow,
            // FreeText, Ink becomes Ink, ShapeArrow, FreeText.
            Assert.Equal(new[] { AnnotationTool.Ink, AnnotationTool.ShapeArrow, AnnotationTool.FreeText }, await PickAsync(AnnotationTool.Ink));
        }
    }
}
