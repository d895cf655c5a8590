using System;
using System.Collections.Generic;
using Business.Contract.Model.Issue;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Program.Tests.Common;
using Program.Tests.Presentation.ViewModel;
using TalreRen.Forms.View.Issue.AddEdit.AutoFill;
using TalreRen.Toolkit.XF.Resources.i18n;
using Xamarin.Forms;
using Xamarin.Forms.Headless;
using Xunit;

namespace Program.Tests.Views
{
    public class IssueAutoFillEditorPageTests
    {
        private static T S<T>() where T : class => Stub<T>.Create().Object;

        [Fact]
        public void TheAutoFillEditorPageIsBuiltInCodeAndBindsItsViewModel()
        {
            _ = new Xamarin.CommunityToolkit.Converters.VariableMultiValueConverter();
            Headless.Init();
            Translator.Instance.TranslatorDelegate = ResourceManagerTranslatorDelegate.From(typeof(global::Presentation.Resources.i18n.Strings));
            // App (and so its dictionaries) is not built yet; the page's keys stand in for them.
            Application.Current = new Application();
            foreach (var key in new[] { "ContentPageMargin", "SmallMarginTopBottom" })
                Application.Current.Resources[key] = new Thickness(8);
            foreach (var (key, type) in new[] { ("NavigationBarFontImageSourceStyle", typeof(FontImageSource)), ("NavigationPageToolbarBackButtonImageButtonStyle", typeof(ImageButton)),
                ("SmallFloatingActionImageButtonStyle", typeof(ImageButton)), ("FooterButtonStackLayoutStyle", typeof(StackLayout)), ("OutlinedButtonStyle", typeof(Button)), ("ContainedButtonStyle", typeof(Button)) })
                Application.Current.Resources[key] = new Style(type);
            Application.Current.Resources["ContentPageLoadingViewDataTemplate"] = new DataTemplate(() => new ContentView());
            var viewModel = new IssueAutoFillEditorViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(), S<IEventTracker>(), S<IErrorTracker>(),
                S<IIssueAutoFillEditorViewModelDelegate>(), new List<BaseIssueEditFieldViewModel>(), S<IIssue>(), S<IObserver<IEnumerable<BaseIssueEditFieldViewModel>>>());

            var page = new IssueAutoFillEditorContentPage { ViewModel = viewModel };

            Assert.Same(viewModel, page.BindingContext);
            Assert.Same(viewModel.SaveCommand, ((Button)((StackLayout)page.FindByName("FooterButtonsContainer")).Children[1]).Command);
        }
    }
}
