/*
 * Binds the document-link preview page to its view model while the page is active, and disposes
 * every binding when it deactivates. The banner back button, close navigation and the cancel
 * button all run the same BackCommand. The banner verify action and the toolbar item both run
 * LinkDocumentsCommand. The toolbar item is enabled only when Documents holds at least one item,
 * so a null view model or null list counts as zero. A null list also shows
 * NullDocumentsVisualElement.
 */
using Presentation.UI.Generic.Contract;
using Presentation.ViewModel.LinkField.Add.Document;
using ReactiveUI;
using ReactiveUI.Validation.Extensions;
using TalreRen.Forms.View.Base;
using Splat;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.LinkField.Add.Document {
    public partial class LinkDocumentListPreviewContentPage : BaseWithBannerContentPage<LinkDocumentListPreviewViewModel> {
        public LinkDocumentListPreviewContentPage() {
            // This must run first so that the named XAML elements exist before any binding refers
            // to them.
            InitializeComponent();

            // Each binding is added to this disposable, so activating the page again does not
            // stack duplicate bindings.
            this.WhenActivated(dispo => {
                this.OneWayBind(this.ViewModel, vm => vm.BackCommand, v => v.BannerView.BackCommand)
                    .DisposeWith(dispo);

                this.OneWayBind(this.ViewModel, vm => vm.BackCommand, v => v.CloseNavigationCommand)
                    .DisposeWith(dispo);

                this.OneWayBind(this.ViewModel, vm => vm.InformativeMessage, v => v.VInformativeMessage.InformativeMessage)
                    .DisposeWith(dispo);

                this.BindCommand(this.ViewModel, vm => vm.BackCommand, v => v.CancelButton)
                    .DisposeWith(dispo);

                this.BindCommand(this.ViewModel, vm => vm.LinkDocumentsCommand, v => v.BannerView.VerifyNavigationCommand)
                    .DisposeWith(dispo);

                this.BindCommand(this.ViewModel, vm => vm.LinkDocumentsCommand, v => v.ToolbarItem)
                    .DisposeWith(dispo);

                // The carousel shows the same Documents list whose count and nullness drive the
                // toolbar state and placeholder below.
                this.OneWayBind(this.ViewModel, vm => vm.Documents, v => v.CarouselView.ItemsSource)
                    .DisposeWith(dispo);

                // Contextual Tool Item Active Status:
                this.WhenAnyValue(v => v.ViewModel)
                    .Select(vm => vm?.Documents?.Count ?? 0)
                    .Select(c => c >= 1)
                    .BindTo(this.ToolbarItem, v => v.IsEnabled)
                    .DisposeWith(dispo);

                // Contextual View Visibility Status:
                this.WhenAnyValue(v => v.ViewModel)
                    .Select(vm => vm?.Documents == null)
                    .BindTo(this.NullDocumentsVisualElement, v => v.IsVisible)
                    .DisposeWith(dispo);
            });
        }
    }
}
