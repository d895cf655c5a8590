using System.Linq;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.ViewModel.Issue;
using Program.Tests.Common;
using Program.Tests.Presentation.ViewModel;
using TalreRen.Forms.View.Issue.AddEdit;
using TalreRen.Toolkit.XF.Resources.i18n;
using Xamarin.Forms;
using Xamarin.Forms.Headless;
using Xunit;

namespace Program.Tests.Views
{
    public class IssueEditPageTests
    {
        private static T S<T>() where T : class => Stub<T>.Create().Object;

        /// <summary>
        /// Starts Forms headless with the app's translations and the keys the issue pages use, plus
        /// the styles given. App (and so its dictionaries) is not built yet; these keys stand in for them.
        /// </summary>
        internal static void StartForms(params (string Key, System.Type Type)[] styles)
        {
            _ = new Xamarin.CommunityToolkit.Converters.VariableMultiValueConverter();
            Headless.Init();
            Translator.Instance.TranslatorDelegate = ResourceManagerTranslatorDelegate.From(typeof(global::Presentation.Resources.i18n.Strings));
            Application.Current = new Application();
            foreach (var key in new[] { "ContentPageMargin", "SmallMarginTopBottom" })
                Application.Current.Resources[key] = new Thickness(8);
            foreach (var (key, type) in new[] { ("FooterButtonStackLayoutStyle", typeof(StackLayout)), ("OutlinedButtonStyle", typeof(Button)), ("ContainedButtonStyle", typeof(Button)) }.Concat(styles))
                Application.Current.Resources[key] = new Style(type);
        }

        [Fact]
        public void TheIssueEditPageBindsItsViewModel()
        {
            StartForms();
            var viewModel = new IssueEditViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(), S<IEventTracker>(), S<IErrorTracker>(),
                S<INavigationService>(), S<IDialogService>(), S<IDialogConfigurationFactory>(), S<IIssueEditViewModelDelegate>(),
                S<IIssueEditViewModelComputationDelegate>(), S<IIssueNFCTagMappingDelegate>(), S<IIssueQRCodeMappingDelegate>());

            var page = new IssueEditContentPage { ViewModel = viewModel };

            Assert.Same(viewModel, page.BindingContext);
            Assert.Same(viewModel.SaveCommand, ((Button)((StackLayout)page.FindByName("FooterButtonsContainer")).Children[1]).Command);
        }
    }
}
