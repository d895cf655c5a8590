/*
 * Wraps an NFC scanning service so that a scan started while NFC is off shows an acknowledgement
 * dialog instead of reading tags. The supported and enabled state pass straight through from the
 * inner service. The enabled check runs each time the returned observable is subscribed, not when
 * ReadNFCTags is called.
 */
using System;
using System.Reactive.Linq;
using ApplicationService.Contract.Media.NFC;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Factory.Dialog;
using Presentation.Resources.i18n;
using ApplicationService.Contract.Dialog;

namespace Presentation.Implementation.ApplicationService.Media.NFC
{
    public class IsEnabledNFCScanningServiceDecorator : INFCScanningService
    {
        private readonly ILogger _logger;
        private readonly INFCScanningService _innerService;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;

        public IsEnabledNFCScanningServiceDecorator(ILogger logger,
            INFCScanningService innerService,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory)
        {
            logger.AssertNotNull(nameof(logger));
            innerService.AssertNotNull(nameof(innerService));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));

            _logger = logger;
            _innerService = innerService;
            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;
        }

        public bool IsSupported => _innerService.IsSupported;

        public IObservable<bool> IsEnabled => _innerService.IsEnabled;

        public IObservable<INFCTag> ReadNFCTags(NFCScanningConfiguration configuration)
        {
            return Observable.Create<INFCTag>(observer =>
            {
                // Blocks the subscribing thread until IsEnabled produces its first value. When
                // that value is true, the subscriber is wired straight to the inner tag stream and
                // that subscription's handle is returned.
                if (_innerService.IsEnabled.FirstAsync().Wait())
                {
                    return _innerService.ReadNFCTags(configuration).Subscribe(observer);
                }
                else
                {
                    _logger.Warn($"NFC is disabled!");
                    // The dialog is not awaited. The stream ends only when the dialog task
                    // finishes: it completes normally, or errors with the task's exception. Either
                    // way the subscriber receives no tags on this path.
                    _dialogService.ShowAsync(_dialogConfigurationFactory.CreateAcknowledgmentDialog(
                        Strings.NFCScanningServiceNFCIsDisabledDialogTitle,
                        Strings.NFCScanningServiceNFCIsDisabledDialogMessage)).ContinueWith(t =>
                        {
                            if (t.Exception != null)
                            {
                                observer.OnError(t.Exception);
                            }
                            else
                            {
                                observer.OnCompleted();
                            }
                        });
                    // Disposing this subscription neither closes the dialog nor cancels the
                    // pending completion.
                    return System.Reactive.Disposables.Disposable.Empty;
                }
            });
        }
    }
}
