using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Issue.Detail;
using Program.Tests.Server;
using Program.Tests.Views;
using TalreRen.Forms.View.Finder;
using TalreRen.Forms.View.Issue.AddEdit;
using TalreRen.Forms.View.Issue.Detail;
using TalreRen.Forms.View.Picker.Location;
using Xamarin.Forms;
using Xunit;

namespace Program.Tests.Android
{
    /// <summary>
    /// From the start against the company server: an issue's comment added from its detail, and a new
    /// issue filled from its edit page with the values of the previous one.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class IssueCommentsAndAutoFillTests : IClassFixture<CompanyServer>
    {
        private readonly CompanyServer _server;

        public IssueCommentsAndAutoFillTests(CompanyServer server) => _server = server;

        /// <summary>
        /// On the seed observation's comments card, the add button opens the comment popup, whose action
        /// stays disabled while the comment is blank; the comment typed is added to the card.
        /// </summary>
        [Fact]
        public async Task ACommentIsAddedFromTheIssueDetailAndABlankOneIsRefused()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            await program.TapQualityTileAsync("Observations");
            await program.TapGestureAsync((await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count > 0)).ViewModel.SelectIssueCommand);
            var detail = (await program.ShownAsync<IssueDetailContentPage>(p => p.ViewModel != null)).ViewModel;
            // The user swipes to the comments card.
            program.Views.OfType<TalreRen.Forms.Controls.CarouselView>().Single().Position = 1;
            await program.TapAsync(detail.AddCommentCommand);

            var popup = (await program.ShownAsync<IssueDetailAddCommentPopupPage>(p => p.ViewModel != null)).ViewModel;
            Button Add() => program.Views.OfType<Button>().Single(b => b.Command == popup.AddCommentCommand);
            program.Type("   ");
            await program.ShownAsync<IssueDetailAddCommentPopupPage>(_ => popup.Comment == "   ");
            Assert.False(Add().IsEnabled);

            program.Type("The crack has not grown since Monday");
            await program.ShownAsync<IssueDetailAddCommentPopupPage>(_ => Add().IsEnabled);
            await program.TapAsync(popup.AddCommentCommand);

            await program.ShownAsync<IssueDetailContentPage>(_ => program.Views.Select(v => v.BindingContext).OfType<IssueCommentViewModel>().Any(c => c.Comment == "The crack has not grown since Monday"));
        }

        /// <summary>
        /// A new observation's edit page offers, in its banner, to fill it with the values of the previous
        /// observation (the seed's): its Fill button fills the description.
        /// </summary>
        [Fact]
        public async Task ANewIssueIsFilledWithTheValuesOfThePreviousOneFromItsEditPagesBanner()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            await program.NewObservationAsync();

            Button Fill() => program.Views.OfType<Button>().FirstOrDefault(b => b.Text == Strings.IssueEditAutoFillWithPreviousIssueInstanceInformativeMessagePositiveButtonTitle);
            // A user reads the fields and the offer above them.
            await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditLinkFieldViewModel) && program.Views.OfType<Label>().Any(l => l.Text == Strings.IssueEditAutoFillWithPreviousIssueInstanceInformativeMessage) && Fill() != null);
            await program.TapAsync(Fill().Command);

            await program.ShownAsync<IssueEditContentPage>(_ => program.Views.OfType<InputView>().Any(e => e.BindingContext is IssueEditTextFieldViewModel && e.Text == "Crack in the lobby wall") && Fill() == null);
        }
    }
}
