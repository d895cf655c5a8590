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
using Xamarin.Forms;
using Xunit;

namespace Program.Tests.Views
{
    public class IssueAutoFillEditorPageTests
    {
        private static T S<T>() where T : class => Stub<T>.Create().Object;

        [Fact]
        public void TheAutoFillEditorPageIsBuiltInCodeAndBindsItsViewModel()
        {
            AppTests.StartApp();
            Application.Current.Resources["ContentPageLoadingViewDataTemplate"] = new DataTemplate(() => new ContentView());
            var viewModel = new IssueAutoFillEditorViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(), S<IEventTracker>(), S<IErrorTracker>(),
                S<IIssueAutoFillEditorViewModelDelegate>(), new List<BaseIssueEditFieldViewModel>(), S<IIssue>(), S<IObserver<IEnumerable<BaseIssueEditFieldViewModel>>>());

            var page = new IssueAutoFillEditorContentPage { ViewModel = viewModel };

            Assert.Same(viewModel, page.BindingContext);
            Assert.Same(viewModel.SaveCommand, ((Button)((StackLayout)page.FindByName("FooterButtonsContainer")).Children[1]).Command);
        }
    }
}
