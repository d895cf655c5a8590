/*
 * Checks the link field pages of an issue. Each test builds a view-edit or preview view model for
 * one link field, activates its page through a reusing activator, and checks that rows, buttons
 * and toolbars are bound to the view model's commands. xUnit runs the constructor again for every
 * test, so each test starts the app anew and gets a new field.
 */
using System;
using System.Reactive.Linq;
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.ViewActivator;
using ApplicationService.Xamarin.Forms.View.Activator;
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Presentation.ViewModel.LinkField;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.ViewEdit;
using Program.Tests.Presentation.ViewModel;
using TalreRen.Forms.View.Issue.CollectionItem;
using TalreRen.Forms.View.LinkField.Add.Document;
using TalreRen.Forms.View.LinkField.ViewEdit;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xunit;
using static Program.Tests.Presentation.ViewModel.UnifiedSearchViewModelTests;

namespace Program.Tests.Views
{
    [Collection(nameof(InputPopupTests))]
    public class LinkPageTests
    {
        /// <summary>
        /// The link field under test, built in the constructor and passed to every view model.
        /// </summary>
        private readonly LinkFieldWrapper _field;

        /// <summary>
        /// Starts the app headless, and a link field of an
        /// issue that takes items and documents.
        /// </summary>
        public LinkPageTests()
        {
            AppTests.StartApp();
            // Field metadata that allows both item links and document links.
            var meta = Stub<ILinkFormatProviderFieldTemplateMetaData>.Create().Returns("get_HasItems", true).Returns("get_HasDocuments", true).Object;
            var template = Stub<ILinkFieldTemplate<IIssueFieldTemplate>>.Create().Returns("get_Meta", meta).Returns("get_Template", Stub<IIssueFieldTemplate>.Create().Object).Object;
            // Wraps a stub issue and the template above; the history observable never emits, and
            // the last observable emits true once.
            _field = new LinkFieldWrapper(Stub<IIssue>.Create().Object, null, template, null, Observable.Never<ILinkFieldHistory>(), Observable.Return(true));
        }

        /// <summary>
        /// Activates the page for the view model through the activator, as navigation does, and
        /// fails the calling test at once if the page's binding context is not that view model.
        /// </summary>
        private static TPage Show<TViewModel, TPage>(TViewModel viewModel) where TViewModel : class, INavigableViewModel where TPage : Page, ReactiveUI.IViewFor<TViewModel>, new()
        {
            var activator = new XamarinPageViewActivator<TViewModel, TPage>(() => new TPage(), ActivationStrategy.ReuseInstances);
            ((IViewActivator<TViewModel>)activator).Activate(viewModel);
            Assert.Same(viewModel, activator.Page.BindingContext);
            return (TPage)activator.Page;
        }

        /// <summary>
        /// Finds an element by its XAML name and casts it; a wrong name gives null, and a wrong
        /// type throws on the cast.
        /// </summary>
        private static T Named<T>(Element page, string name) => (T)page.FindByName(name);

        [Fact]
        public void TappingTheDocumentRowOfTheAllTypeLinkPageOpensTheDocumentLinks()
        {
            var navigation = Stub<INavigationService>.Create();
            var viewModel = New<ViewEditAllTypeLinkViewModel>(_field, navigation.Object);
            var page = Show<ViewEditAllTypeLinkViewModel, ViewEditAllTypeLinkContentPage>(viewModel);
            var documents = Named<StackLayout>(page, "DocumentLinkTypesLayout");
            var documentType = New<DocumentLinkTypeViewModel>();

            // Builds the row the way the bindable layout builds it: the layout's template selector
            // picks a template for a document link type, and that template is instantiated.
            var row = (View)BindableLayout.GetItemTemplateSelector(documents).SelectTemplate(documentType, documents).CreateContent();
            ((TapGestureRecognizer)row.GestureRecognizers[0]).Command.Execute(documentType);

            Assert.Equal(viewModel.Title, ((NavigationPageToolbar)NavigationPage.GetTitleView(page)).Title);
            // Any call named PresentModalAsync on the navigation stub passes, so the tapped
            // document row must open its target modally.
            Assert.Contains(navigation.Calls, c => c.Name == "PresentModalAsync");
        }

        [Fact]
        public void AnIssueRowOfTheIssueLinkPageSelectsThroughThePage()
        {
            var viewModel = New<ViewEditIssueLinkViewModel>(_field);
            var page = Show<ViewEditIssueLinkViewModel, ViewEditIssueLinkContentPage>(viewModel);

            // The first child of the page's grid is the issue list, and its item template yields a
            // swipe view that wraps the issue summary view.
            var row = (SwipeView)((CollectionView)((Grid)page.Content).Children[0]).ItemTemplate.CreateContent();

            Assert.Same(viewModel.SelectIssueCommand, ((IssueSummaryCollectionItemContentView)row.Content).ItemSelectedCommand);
        }

        [Fact]
        public void TheProcessLinkPageOffersItsNewLinkCommand()
        {
            var viewModel = New<ViewEditProcessLinkViewModel>(_field);

            var page = Show<ViewEditProcessLinkViewModel, ViewEditProcessLinkContentPage>(viewModel);

            Assert.Same(viewModel.LinkNewProcessesCommand, ((ImageButton)Named<StackLayout>(page, "FloatingActionButtonContainer").Children[1]).Command);
        }

        [Fact]
        public void TheDocumentLinkPageLinksDocumentsFromItsButton()
        {
            var viewModel = New<ViewEditDocumentLinkViewModel>(_field);

            var page = Show<ViewEditDocumentLinkViewModel, ViewEditDocumentLinkContentPage>(viewModel);

            Assert.Same(viewModel.LinkDocumentCommand, Named<ImageButton>(page, "FloatingActionButton").Command);
        }

        [Fact]
        public void TheDocumentPreviewPageLinksFromItsToolbarAndHidesIndicatorsWithoutDocuments()
        {
            var viewModel = New<LinkDocumentListPreviewViewModel>(_field, new IDocumentFile[0]);

            var page = Show<LinkDocumentListPreviewViewModel, LinkDocumentListPreviewContentPage>(viewModel);

            var toolbar = (NavigationPageToolbar)NavigationPage.GetTitleView(page);
            Assert.Same(viewModel.LinkDocumentsCommand, ((Button)toolbar.RightToolbarViews[0]).Command);
            // With an empty document array, the second child of the content grid stays hidden.
            Assert.False(((Grid)page.PageContent).Children[1].IsVisible);
            // The carousel's item template builds a base content view typed for a single document
            // preview view model.
            Assert.IsType<TalreRen.Forms.View.Base.BaseContentView<LinkDocumentPreviewViewModel>>(((TalreRen.Forms.Controls.CarouselView)((Grid)page.PageContent).Children[0]).ItemTemplate.CreateContent());
        }
    }
}
