using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Xamarin.Forms.DataInput;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xunit;

namespace Program.Tests.ApplicationService
{
    /// <summary>
    /// Text input through a popup page that reports what was typed.
    /// </summary>
    public class XamarinFormsInputTests
    {
        private class TextPopup : PopupPage, ITextInputControl, ITextInputResult
        {
            public TaskCompletionSource<DataInputResult<ITextInputResult>> Typed { get; } = new TaskCompletionSource<DataInputResult<ITextInputResult>>();
            public TextInputConfiguration Configuration { get; private set; }
            public string Text => Configuration.Text + "!";
            public TextSource TextSource => default;
            public void SetConfiguration(TextInputConfiguration configuration) => Configuration = configuration;
            public Task<DataInputResult<ITextInputResult>> CaptureInputAsync() => Typed.Task;
        }

        [Fact]
        public async Task TextIsTypedInAPopupShownWithTheConfiguration()
        {
            var popup = new TextPopup();
            var service = new XamarinFormsTextInputService<TextPopup>(() => null, () => popup);

            var input = service.InputTextAsync(new TextInputConfiguration.Builder { Text = "Crack", Title = "Note" }.Build());
            var shown = PopupNavigation.Instance.PopupStack.Contains(popup);
            popup.Typed.SetResult(DataInputResult<ITextInputResult>.Set(popup));
            var result = await input;
            await PopupNavigation.Instance.RemovePageAsync(popup);

            Assert.True(shown);
            Assert.Equal("Note", popup.Configuration.Title);
            Assert.Equal("Crack!", result.Value.Text);
        }
    }
}
