/*
 * Sets up the document list preview page by taking its view model from the injector, binding it,
 * and wiring two reactive streams that feed alert and informative-message bindings, all registered
 * for disposal together.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.LinkField.Add.Document;
using ReactiveUI;
using TalreRen.Forms.Service.Api.Toolkit.Injector;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.LinkField.Add.Document
{
    public partial class LinkDocumentListPreviewContentPage : BaseWithBannerContentPage<LinkDocumentListPreviewViewModel> 
    {
        public LinkDocumentListPreviewContentPage()
        {
            // When the injector returns null, no binding or subscriptions are set up, but the page
            // is still initialized.
            if (ViewModelInjector.LinkFieldAddDocumentListPreviewViewModel is { } vm)
            {
                BindingContext = vm;

                // Maps the message level to true for every level except Info.
                this
                    .WhenAnyValue(x => x.ViewModel!.ModelMessage!.Level)
                    .Select(x => x != MessageLevel.Info)
                    .BindPopAlert(this, ConsumeAlertModel)
                    .DisposeWith(AreWhenAnyValueDisposables);

                // A null preview view model or missing message yields the default tuple, with the
                // flag false.
                this
                    .WhenAnyValue(x => x.ViewModel!.LinkDocumentPreviewViewModel)
                    .Select(x => x?.InformativeMessage is { } message
                        ? (message.Level, true)
                        : default((MessageLevel, bool)))
                    .BindMessageLevelAndDisplay(
                        informativeMessage,
                        CatchMessageAlert => this.ConsumeAlertModel = CatchMessageAlert)
                    .DisposeWith(AreWhenAnyValueDisposables);
            }

            // Runs after the bindings are wired, whether or not a view model was found.
            InitializeComponent();
        }
    }
}
