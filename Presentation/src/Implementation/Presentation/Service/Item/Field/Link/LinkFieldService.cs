/*
 * Opens the modal screens through which a link field gains linked items or documents, and waits
 * for each one to close. The manage entry point either skips straight to a linking action, when an
 * editable field allows only one kind of link and has none yet, or opens a viewer that closes
 * itself after a link is made. Item linking may first open a subcategory picker, whose choice
 * selects an issue screen or a process screen. Each public method finishes only after its modal is
 * popped, found by matching the exact view model instance in the navigation events.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.Category;
using Business.Contract.Service.Category;
using Common.Extension;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.Service.Item.Field.Link;
using Presentation.Resources.i18n;
using Presentation.ViewModel.LinkField;
using Presentation.ViewModel.LinkField.Add;
using Presentation.ViewModel.LinkField.ViewEdit;
using Presentation.ViewModel.Picker.Category;

namespace Presentation.Implementation.Presentation.Service.Item.Field.Link
{
    /// <summary>
    /// Builds each screen from an injected factory and presents it through the navigation service;
    /// it has no state of its own beyond these dependencies.
    /// </summary>
    public class LinkFieldService
        : ILinkFieldService<LinkFieldWrapper>
    {
        private readonly global::Common.Contract.Logger.ILogger _logger;
        private readonly IDocumentLinkFieldService<LinkFieldWrapper> _documentLinkFieldService;
        private readonly global::ApplicationService.Contract.Navigation.INavigationService _navigationService;
        /// <summary>
        /// The factories take the field being edited plus optional options, so every screen is
        /// bound to the same wrapper whose link state it changes.
        /// </summary>
        private readonly Func<LinkFieldWrapper, ViewEditAllTypeLinkViewModel.LinkViewerOptions?, ViewEditAllTypeLinkViewModel> _viewEditAllTypeLinkViewModelFactory;
        private readonly Func<LinkFieldWrapper, ViewEditDocumentLinkViewModel> _viewEditDocumentLinkViewModelFactory;
        private readonly Func<LinkFieldWrapper, LinkExistingIssueViewModel.LinkingOptions?, LinkExistingIssueViewModel> _linkExistingIssueViewModelFactory;
        private readonly Func<LinkFieldWrapper, LinkExistingProcessViewModel.LinkingOptions?, LinkExistingProcessViewModel> _linkExistingProcessViewModelFactory;
        private readonly Func<LinkFieldWrapper, LinkItemFromPlanViewerViewModel.LinkingOptions?, LinkItemFromPlanViewerViewModel> _linkItemFromPlanViewerViewModelFactory;
        private readonly ICategoryService _categoryService;
        private readonly Func<ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>, SubcategoryPickerViewModel.SubcategoryPickerOptions?, SubcategoryPickerViewModel> _subcategoryPickerViewModelFactory;

        public LinkFieldService(
            global::Common.Contract.Logger.ILogger logger,
            IDocumentLinkFieldService<LinkFieldWrapper> documentLinkFieldService,
            global::ApplicationService.Contract.Navigation.INavigationService navigationService,
            Func<LinkFieldWrapper, ViewEditAllTypeLinkViewModel.LinkViewerOptions?, ViewEditAllTypeLinkViewModel> viewEditAllTypeLinkViewModelFactory,
            Func<LinkFieldWrapper, ViewEditDocumentLinkViewModel> viewEditDocumentLinkViewModelFactory,
            Func<LinkFieldWrapper, LinkExistingIssueViewModel.LinkingOptions?, LinkExistingIssueViewModel> linkExistingIssueViewModelFactory,
            Func<LinkFieldWrapper, LinkExistingProcessViewModel.LinkingOptions?, LinkExistingProcessViewModel> linkExistingProcessViewModelFactory,
            Func<LinkFieldWrapper, LinkItemFromPlanViewerViewModel.LinkingOptions?, LinkItemFromPlanViewerViewModel> linkItemFromPlanViewerViewModelFactory,
            ICategoryService categoryService,
            Func<ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>, SubcategoryPickerViewModel.SubcategoryPickerOptions?, SubcategoryPickerViewModel> subcategoryPickerViewModelFactory)
        {
            // Each dependency is checked before any field is assigned, so a missing one is
            // reported at construction rather than on first use.
            logger.AssertNotNull(nameof(logger));
            documentLinkFieldService.AssertNotNull(nameof(documentLinkFieldService));
            navigationService.AssertNotNull(nameof(navigationService));
            viewEditAllTypeLinkViewModelFactory.AssertNotNull(nameof(viewEditAllTypeLinkViewModelFactory));
            viewEditDocumentLinkViewModelFactory.AssertNotNull(nameof(viewEditDocumentLinkViewModelFactory));
            linkExistingIssueViewModelFactory.AssertNotNull(nameof(linkExistingIssueViewModelFactory));
            linkExistingProcessViewModelFactory.AssertNotNull(nameof(linkExistingProcessViewModelFactory));
            linkItemFromPlanViewerViewModelFactory.AssertNotNull(nameof(linkItemFromPlanViewerViewModelFactory));
            categoryService.AssertNotNull(nameof(categoryService));
            subcategoryPickerViewModelFactory.AssertNotNull(nameof(subcategoryPickerViewModelFactory));

            _logger = logger;
            _documentLinkFieldService = documentLinkFieldService;
            _navigationService = navigationService;
            _viewEditAllTypeLinkViewModelFactory = viewEditAllTypeLinkViewModelFactory;
            _viewEditDocumentLinkViewModelFactory = viewEditDocumentLinkViewModelFactory;
            _linkExistingIssueViewModelFactory = linkExistingIssueViewModelFactory;
            _linkExistingProcessViewModelFactory = linkExistingProcessViewModelFactory;
            _linkItemFromPlanViewerViewModelFactory = linkItemFromPlanViewerViewModelFactory;
            _categoryService = categoryService;
            _subcategoryPickerViewModelFactory = subcategoryPickerViewModelFactory;
        }

        /// <summary>
        /// Document linking itself is handed to the document link service; this method only adds
        /// the editability check.
        /// </summary>
        public async Task LinkDocumentToFieldAsync(LinkFieldWrapper linkField)
        {
            // Only the first value of IsEditable is read; if that sequence completes without a
            // value, FirstOrDefaultAsync yields false and the call throws.
            if (!(await linkField.IsEditable.FirstOrDefaultAsync()))
                throw new Exception("Field is not editable");

            await _documentLinkFieldService.LinkDocumentToFieldAsync(linkField);
        }

        /// <summary>
        /// Null options fall back to the defaults, and a missing mode means new items, which opens
        /// the plan viewer.
        /// </summary>
        public async Task LinkItemToFieldAsync(LinkFieldWrapper linkField, LinkFieldItemLinkingOptions? options = null)
        {
            if (!(await linkField.IsEditable.FirstOrDefaultAsync()))
                throw new Exception("Field is not editable");

            var linkingOptions = options ?? LinkFieldItemLinkingOptions.Default();
            var subcategory = linkingOptions.Subcategory ?? null;
            var linkItemMode = linkingOptions.LinkItemMode ?? LinkItemMode.NewItems;
            // Existing-items mode needs a subcategory to decide between the issue and process screens. When
            // none was passed in, the user is asked, and dismissing the picker ends the call
            // without linking.
            if (linkItemMode == LinkItemMode.ExistingItems && subcategory == null)
            {
                subcategory = await PickSubcategoryAsync();
                if (subcategory == null)
                {
                    _logger.Debug("Subcategory not selected");
                    return;
                }
            }

            // The view model stays null when the subcategory type matches no case, and the warning
            // below then ends the call without navigating.
            global::ApplicationService.Contract.Navigation.INavigableViewModel viewModel = default;
            if (linkItemMode == LinkItemMode.ExistingItems)
            {
                switch (subcategory.SubcategoryType)
                {
                    case SubcategoryType.Issue:
                        viewModel = _linkExistingIssueViewModelFactory(linkField,
                            LinkExistingIssueViewModel.LinkingOptions.From(subcategory, subcategory != null));
                        break;
                    case SubcategoryType.Process:
                        viewModel = _linkExistingProcessViewModelFactory(linkField,
                            LinkExistingProcessViewModel.LinkingOptions.From(subcategory,
                                subcategory != null));
                        break;
                }
            }
            else if (linkItemMode == LinkItemMode.NewItems)
            {
                // New-item linking needs no subcategory: a null subcategory from the options is
                // passed straight to the plan viewer.
                viewModel = _linkItemFromPlanViewerViewModelFactory(linkField,
                    LinkItemFromPlanViewerViewModel.LinkingOptions.From(subcategory, true));
            }

            if (viewModel == null)
            {
                _logger.Warn("Link field template incorrectly configured");
                return;
            }

            // Presenting returns before the user is done, so the method then waits for the Popped
            // event of this exact instance; this lets callers such as ManageLinkFieldAsync resume
            // only after the screen closes.
            await _navigationService.PresentModalAsync(viewModel, true);

            await _navigationService
                .NavigationEvents
                .Where(e =>
                    e.NavigationAction == global::ApplicationService.Contract.Navigation.NavigationAction.Popped &&
                    e.WeakNavigableViewModel.TryGetTarget(out var vm) && ReferenceEquals(vm, viewModel))
                .FirstAsync()
                .ToTask();
        }

        /// <summary>
        /// Editability is checked only for the shortcut below; the viewer is opened whether or not
        /// the field is editable.
        /// </summary>
        public async Task ManageLinkFieldAsync(LinkFieldWrapper linkField)
        {
            var linkFieldMetaData = linkField.LinkFieldTemplate.Meta;

            // The shortcut is skipped for DirectedToView fields, and also when the field allows
            // both items and documents or neither, so those cases always open the viewer.
            if (await linkField.IsEditable.FirstOrDefaultAsync() &&
                linkFieldMetaData.LinkFormat != global::Business.Contract.Model.Common.Field.Template.MetaData.LinkFormat.DirectedToView)
            {
                if (linkFieldMetaData.HasItems && !linkFieldMetaData.HasDocuments)
                {
                    var history = await linkField.HistoryObservable.FirstAsync();
                    // The "?.Any() == false" test counts a null id list as not empty, because null
                    // never equals false. For example, IssueIds empty and ProcessIds null gives
                    // true and null, so the viewer opens instead of direct linking.
                    if (history == null ||
                        (history.Meta.IssueIds?.Any() == false && history.Meta.ProcessIds?.Any() == false))
                    {
                        _logger.Debug("Linking new item directly");
                        await LinkItemToFieldAsync(linkField,
                            LinkFieldItemLinkingOptions.From(null, LinkItemMode.NewItems));
                        return;
                    }
                }
                else if (linkFieldMetaData.HasDocuments && !linkFieldMetaData.HasItems)
                {
                    var history = await linkField.HistoryObservable.FirstAsync();
                    // Same rule for documents: a null DocumentIds list is not treated as empty,
                    // and only a missing history or an empty list triggers direct linking.
                    if (history == null || history.Meta.DocumentIds?.Any() == false)
                    {
                        _logger.Debug("Linking new document directly");
                        await LinkDocumentToFieldAsync(linkField);
                        return;
                    }
                }
            }
            
            // The timer is disposed when the method returns, so the measured time includes the
            // wait for the viewer to close.
            using var timer = _logger.Time("Managing link field");

            global::ApplicationService.Contract.Navigation.INavigableViewModel viewModel = default;
            // Items take priority: a template with both items and documents gets the all-type
            // viewer, and one with neither gets no viewer and the warning below.
            if (linkFieldMetaData.HasItems)
            {
                viewModel = _viewEditAllTypeLinkViewModelFactory(linkField,
                    ViewEditAllTypeLinkViewModel.LinkViewerOptions.From(false, true, true, true));
            }
            else if (linkFieldMetaData.HasDocuments)
            {
                viewModel = _viewEditDocumentLinkViewModelFactory(linkField);
            }

            if (viewModel == null)
            {
                _logger.Warn("Link field template incorrectly configured");
                return;
            }

            await _navigationService.PresentModalAsync(viewModel, true);

            // The subscription lives until the method returns, after the viewer is popped, so
            // later linking events on this field no longer close anything.
            using var disposables = new CompositeDisposable();

            // Any link made from inside the viewer closes the viewer without animation, which also
            // completes the wait below.
            linkField.LinkFieldController.LinkingEvents
                .Where(e => e.Action == LinkingAction.Link)
                .Subscribe(_ => _navigationService.PopNavigationStackAsync(viewModel, false))
                .DisposeWith(disposables);

            await _navigationService
                .NavigationEvents
                .Where(e =>
                    e.NavigationAction == global::ApplicationService.Contract.Navigation.NavigationAction.Popped &&
                    e.WeakNavigableViewModel.TryGetTarget(out var vm) && ReferenceEquals(vm, viewModel))
                .FirstAsync()
                .ToTask();
        }
        
        /// <summary>
        /// Returns the chosen subcategory, or null when the picker ends with any action other than
        /// Set.
        /// </summary>
        private async Task<ISubcategory> PickSubcategoryAsync()
        {
            // The disposables end the loading and binding pipelines once the picker returns, so
            // the collection shown to the picker stops updating after that.
            using var disposables = new CompositeDisposable();

            // The subcategories load in the background into a source list; the picker opens at
            // once and its list fills in when the load completes.
            _categoryService.GetAllProfiledSubcategoriesAsync().ToObservable()
                .BindToSourceList(out var subcategories)
                .Subscribe()
                .DisposeWith(disposables);

            // Each subcategory is wrapped for display and bound into a read-only collection, which
            // is the one handed to the picker factory.
            subcategories.Connect()
                .Transform(s => new SubcategoryPickerViewModel.SubcategoryWrapper(s))
                .Bind(out var collection)
                .Subscribe()
                .DisposeWith(disposables);

            var vm = _subcategoryPickerViewModelFactory(
                collection,
                SubcategoryPickerViewModel.SubcategoryPickerOptions.From(true,
                    Strings.LinkFieldServiceLinkExistingItemCategoryPickerTitle));
            // The wait on the first action is set up before the picker is presented, so an action
            // raised while presentation is still in progress is not missed.
            var pickingTask = vm.ActionObservable.FirstAsync().ToTask();
            await _navigationService.PresentModalAsync(vm, true);
            var result = await pickingTask;
            // A null result here makes LinkItemToFieldAsync log and return without opening any
            // linking screen.
            return result.Action == global::ApplicationService.Contract.DataInput.DataInputResultAction.Set
                ? result.Value
                : null;
        }
    }
}
