/*
 * Tests the number and text input popups through their input services. A call to the service
 * starts an input task; the test then types or scans on the page and runs Set, and the awaited
 * result carries the action, the value and, for text, where the text came from. The collection
 * definition turns off parallel runs for every view test class that names this collection, so they
 * run one at a time over the shared headless app.
 */
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Media.NFC;
using ApplicationService.Xamarin.Forms.DataInput;
using Common.Contract.Storage;
using Presentation.Contract.Extractor;
using Program.Tests.Presentation.ViewModel;
using TalreRen.Forms.Implementation.ApplicationService.DataInput;
using Xamarin.Forms;
using Xamarin.Forms.Headless;
using Xunit;

namespace Program.Tests.Views
{
    /// <summary>
    /// Run apart from the other tests, since Forms' application and popup stack are shared.
    /// </summary>
    [CollectionDefinition(nameof(InputPopupTests), DisableParallelization = true)]
    public class InputPopupCollection
    {
    }

    /// <summary>
    /// The number and text input popups return what is typed or scanned on Set.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class InputPopupTests
    {
        /// <summary>
        /// Starts the app and builds a number popup whose barcode, NFC and tag-extraction
        /// dependencies are bare stubs, so only typed text feeds it.
        /// </summary>
        private static XamarinFormsNumberInputPopupPage CreatePage()
        {
            AppTests.StartApp();
            return new XamarinFormsNumberInputPopupPage(
                Stub<IBarcodeScanningService>.Create().Object,
                Stub<INFCScanningService>.Create().Object,
                Stub<IDataExtractor<INFCTag, string>>.Create().Object);
        }

        [Fact]
        public async Task TypedExpressionIsSetAsItsNumber()
        {
            var page = CreatePage();
            // The service gets a factory that returns this page, so the page the test types into
            // is the one that answers the input call.
            var service = new XamarinFormsNumberInputService<XamarinFormsNumberInputPopupPage>(() => null, () => page);

            // The task is taken before typing and awaited after Set. The expression 2*3,5 is read
            // with a comma as the decimal mark: 2 × 3.5 = 7, under the maximum of 10 and within
            // two decimal places.
            var input = service.InputDecimalAsync(new DecimalInputConfiguration.Builder { Max = 10, DecimalPlaces = 2 }.Build());
            page.Text = "2*3,5";
            page.SetCommand.Execute(null);
            var result = await input;

            Assert.Equal(DataInputResultAction.Set, result.Action);
            Assert.Equal(7m, result.Value.Number);
        }

        [Fact]
        public void ValueOverTheMaximumCannotBeSet()
        {
            var page = CreatePage();
            // Configured directly on the page, without a service call, as an integer input with a
            // maximum of 10, so 11 is one over the limit.
            page.SetConfiguration(new IntegerInputConfiguration.Builder { Max = 10 }.Build());

            page.Text = "11";

            Assert.False(page.ValueIsValid);
            Assert.False(page.SetCommand.CanExecute(null));
            Assert.NotNull(page.EvaluationMessage);
        }

        [Fact]
        public async Task ScannedTextKeepsItsSourceUntilEdited()
        {
            AppTests.StartApp();
            var barcode = Stub<IBarcodeScanningService>.Create().Returns("ScanBarcodeAsync", Task.FromResult("A-17"));
            var page = new XamarinFormsTextInputPopupPage(barcode.Object, Stub<INFCScanningService>.Create().Object,
                Stub<IDataExtractor<INFCTag, string>>.Create().Object, Stub<IStorageService<string, string>>.Create().Object);
            var service = new XamarinFormsTextInputService<XamarinFormsTextInputPopupPage>(() => null, () => page);

            // Two inputs run one after the other on the same page: the first is scanned and set
            // unchanged, the second is scanned and then edited.
            var scanned = service.InputTextAsync(new TextInputConfiguration.Builder().Build());
            page.ScanBarcodeCommand.Execute(null);
            page.SetCommand.Execute(null);
            var edited = service.InputTextAsync(new TextInputConfiguration.Builder().Build());
            page.ScanBarcodeCommand.Execute(null);
            // Appending one character after the scan turns the source into keyboard while keeping
            // the scanned text, so A-17 becomes A-17b.
            page.Text += "b";
            page.SetCommand.Execute(null);

            Assert.Equal((TextSource.Barcode, "A-17"), ((await scanned).Value.TextSource, (await scanned).Value.Text));
            Assert.Equal((TextSource.Keyboard, "A-17b"), ((await edited).Value.TextSource, (await edited).Value.Text));
        }
    }
}
