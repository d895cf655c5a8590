/*
 * Builds a picker popup page by wrapping a subclass-supplied picking view inside a shared picker
 * content view, and binds that view's title, filter and command properties by name to the view
 * model's members. Background clicks and the back button both use the same close command. While
 * the page's UI is active, the view model's IsShown flag is set true whenever a view model
 * arrives, and set false when the UI's disposables are disposed.
 */
using System;
using System.Reactive.Disposables;
using Presentation.ViewModel.Picker;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Picker
{
    public abstract class BasePickerPopupPage<TPickerViewModel, TPickingContentView, TValue> : BasePopupPage<TPickerViewModel>
        where TPickerViewModel : BasePickerViewModel<TValue>
        where TPickingContentView : Xamarin.Forms.View
    {
        protected abstract TPickingContentView CreatePickingContentView();

        /// <summary>
        /// CreateContentView runs from this base constructor, so the abstract
        /// CreatePickingContentView is called before any subclass constructor body has run.
        /// </summary>
        public BasePickerPopupPage()
        {
            PopupContent = CreateContentView();

            this.SetBinding(BasePopupPage.BackgroundClickCommandProperty, "CloseCommand");
            this.SetBinding(BasePopupPage.BackButtonCommandProperty, "CloseCommand");
        }

        public TalreRen.Toolkit.XF.Controls.SearchBar SearchBar { get; protected set; }

        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            this.WhenAnyValue(x => x.ViewModel)
                .WhereNotNull()
                .Subscribe(vm => { vm.IsShown = true; })
                .DisposeWith(disposables);

            // Runs only when disposables is disposed, and clears the flag on whichever view model
            // is current at that moment.
            Disposable.Create(() => { ViewModel.IsShown = false; })
                .DisposeWith(disposables);
        }

        protected virtual Xamarin.Forms.View CreateContentView()
        {
            var view = new BasePickerPopupContentView()
            {
                PickerInnerView = (Xamarin.Forms.View)CreatePickingContentView()
            };

            // Kept as a property so subclasses can reach the search bar inside the shared content
            // view.
            SearchBar = view.SearchBar;

            // Binding paths are plain strings resolved at runtime against the binding context, so
            // renaming a view model member silently breaks the binding.
            view.SetBinding(PopupContentView.TitleProperty, "Title");
            view.SetBinding(PopupContentView.CloseCommandProperty, "CloseCommand");
            view.SetBinding(BasePickerPopupContentView.SetCommandProperty, "SetCommand");
            view.SetBinding(BasePickerPopupContentView.ClearCommandProperty, "ClearCommand");
            view.SetBinding(BasePickerPopupContentView.SupportsFilteringProperty, "SupportsFiltering");
            view.SetBinding(BasePickerPopupContentView.FilterTextProperty, "FilterText");
            
            return view;
        }
    }
}
