/*
 * A page embeds a plan viewer page in its main area and hosts a bottom sheet with its own
 * navigation page for the selected-items local navigation. When the view model exposes a plan
 * viewer view model, InitUi resolves that view model's page once and embeds it. It also wires the
 * page's floating add button to this page's AddItemCommand. The bottom sheet peek height follows
 * the sheet content's position only in Selection mode. Appearing and disappearing are forwarded to
 * both embedded pages, and removal from the stack is forwarded to the plan viewer page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.Resolver;
using ApplicationService.Xamarin.Forms.View.Activator;
using Presentation.ViewModel.LinkField.Add;
using Presentation.ViewModel.PlanViewer;
using ReactiveUI;
using TalreRen.Forms.Extensions;
using TalreRen.Forms.Manager;
using TalreRen.Forms.Resource;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.View.PlanViewer;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Extensions;
using TalreRen.Toolkit.XF.Resources.i18n;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.LinkField.Add
{
    public partial class LinkItemFromPlanViewerContentPage : BaseContentPage<LinkItemFromPlanViewerViewModel>,
        INavigationPageLocalNavigationComponentManagerDelegate
    {
        /// <summary>
        /// Set once by HandlePlanViewer; while it is non-null, later view model changes embed
        /// nothing new. It is cleared when this page leaves the navigation stack.
        /// </summary>
        private PlanViewerContentPage _planViewerPage;

        public LinkItemFromPlanViewerContentPage()
        {
            // The property is get-only, so it is assigned here, before InitializeComponent loads
            // the XAML. Each execution flips the sheet between expanded and collapsed.
            ToggleBottomSheetCommand = new Command(() => { BottomSheetView.IsExpanded = !BottomSheetView.IsExpanded; });
            InitializeComponent();
        }

        public IViewActivatorResolver ViewActivatorResolver { get; set; }

        public static readonly BindableProperty SelectedItemDataTemplateProperty =
            BindableProperty.Create(nameof(SelectedItemDataTemplate), typeof(DataTemplate),
                typeof(LinkItemFromPlanViewerContentPage), defaultBindingMode: BindingMode.TwoWay);

        public DataTemplate SelectedItemDataTemplate
        {
            get => (DataTemplate) GetValue(SelectedItemDataTemplateProperty);
            set => SetValue(SelectedItemDataTemplateProperty, value);
        }

        public ICommand ToggleBottomSheetCommand { get; }

        public override IObservable<bool> SuspendStatusBarCustomizations => Observable.Return(true);

        /// <summary>
        /// Always returns true, so the system back press never pops this page by itself. Leaving
        /// happens only through BackButtonCommand, and only when it can execute.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (BackButtonCommand != null && BackButtonCommand.CanExecute(null))
                BackButtonCommand.Execute(null);

            return true;
        }

        public override void OnRemovedFromNavigationStack()
        {
            base.OnRemovedFromNavigationStack();

            // The embedded plan viewer page is not on the stack itself, so it is told explicitly.
            // Dropping the reference lets a later plan viewer view model be embedded again.
            _planViewerPage?.OnRemovedFromNavigationStack();
            _planViewerPage = null;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Forwarded so both hosted pages follow this page's own appearing and disappearing.
            EmbeddedPageContentView.OnAppearing();
            BottomSheetEmbeddedPage.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            EmbeddedPageContentView.OnDisappearing();
            BottomSheetEmbeddedPage.OnDisappearing();
        }

        protected override void InitUi(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            // HandlePlanViewer ignores null view models and every value after the first embedded
            // page.
            this.WhenAnyValue(x => x.ViewModel.PlanViewerViewModel)
                .Subscribe(planViewerVm =>
                {
                    planViewerVm.WhenAnyValue(x => x.PlanViewerControlViewModel.Mode)
                        .Subscribe(mode =>
                        {
                            // In Selection mode, the peek height is bound to the Y of the sheet
                            // content's parent. A collapsed sheet then shows everything above its
                            // content. In other modes a peek of 0 hides the sheet.
                            if (mode == Presentation.ViewModel.PlanViewer.Control.PlanViewerControlViewModel.PlanViewerMode.Selection)
                            {
                                LayoutWithBottomSheetView.SetBinding(LayoutWithBottomSheetView.BottomSheetPeekHeightProperty,
                                    new Binding("BottomSheetView.SheetContentView.Parent.Y", source: RelativeBindingSource.Self));
                            }
                            else
                            {
                                LayoutWithBottomSheetView.BottomSheetPeekHeight = 0;
                            }
                        });

                    HandlePlanViewer(planViewerVm);
                })
                .DisposeWith(disposables);

            // The selected-items local navigation component is bound to this page, which is its
            // delegate.
            this.WhenAnyValue(x => x.ViewModel.SelectedItemsViewModel.LocalNavigationComponent)
                .BindToLocationNavigationContentView(this)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// If the hosted page is not a NavigationPage, it is replaced by one rooted at an empty
        /// ContentPage. Later calls then return that same instance.
        /// </summary>
        public NavigationPage RetrieveNavigationPage()
        {
            var view = BottomSheetEmbeddedPage;
            if (!(view.Page is NavigationPage))
            {
                var navigationPage = new NavigationPage(new ContentPage());
                view.Page = navigationPage;
            }

            return view.Page as NavigationPage;
        }

        /// <summary>
        /// Falls back to an empty Page when the activator is not a page activator, so callers
        /// always get a page.
        /// </summary>
        public Page Resolve(INavigableViewModel viewModel)
        {
            return ViewActivatorResolver.ResolveAndActivate(viewModel) is XamarinPageViewActivator activator
                ? activator.Page
                : new Page();
        }

        public void OnNavigationStackChanged(ReadOnlyObservableCollection<INavigableViewModel> navigationStack)
        {
            // Purposely left blank. Nothing to do here.            
        }

        private void HandlePlanViewer(PlanViewerViewModel planViewerViewModel)
        {
            if (_planViewerPage != null || planViewerViewModel == null)
                return;

            // A null resolver makes the condition false. Nothing is embedded, and a later view
            // model can retry.
            if (ViewActivatorResolver?.ResolveAndActivate(planViewerViewModel) is
                    XamarinPageViewActivator activator &&
                activator.Page is PlanViewerContentPage planViewerPage)
            {
                _planViewerPage = planViewerPage;
                _planViewerPage.SetSafeAreaInsetForToolbar = false;
                // The will-be-added and added notifications surround the assignment, in the same
                // order as a real push.
                planViewerPage.OnWillBeAddedToNavigationStack();

                EmbeddedPageContentView.Page = planViewerPage;

                planViewerPage.OnAddedToNavigationStack();

                var btn = planViewerPage.AddItemFloatingActionButton;

                // The path goes through this page's ViewModel property, so the button follows a
                // replaced view model.
                var addItemCommandBinding = new Binding(nameof(ViewModel) + "." + nameof(ViewModel.AddItemCommand), source: this);

                btn.SetBinding(ImageButton.CommandProperty, addItemCommandBinding);
                
                var commandExecutableToVisibilityBehavior = btn.Behaviors.FirstOrDefault(b => b is CommandExecutabilityToVisibilityBehavior) as
                        CommandExecutabilityToVisibilityBehavior;
                // The behavior, if present, gets a clone, so each target receives its own Binding
                // instance.
                commandExecutableToVisibilityBehavior?.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, addItemCommandBinding.Clone());
            }
        }
    }
}
