/*
 * Decorates another placeholder provider. Every placeholder request first shows a warning snackbar
 * with the localized lazy-loading failure message, then delegates to the inner provider for the
 * actual stream.
 */
using System.IO;
using System.Threading.Tasks;
using ApplicationService.Contract.Message;
using Business.Contract.Model.Resource;
using Common.Extension;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Provider;
using Presentation.Resources.i18n;

namespace Presentation.Implementation.Presentation.Provider.Resource
{
    public class SnackbarWarningResourcePlaceHolderProviderDecorator : IResourcePlaceHolderProvider
    {
        private readonly IResourcePlaceHolderProvider _innerResourcePlaceHolderProvider;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;

        public SnackbarWarningResourcePlaceHolderProviderDecorator(IResourcePlaceHolderProvider innerResourcePlaceHolderProvider, ISnackbarMessageService snackbarMessageService, ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory)
        {
            innerResourcePlaceHolderProvider.AssertNotNull(nameof(innerResourcePlaceHolderProvider));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));

            _innerResourcePlaceHolderProvider = innerResourcePlaceHolderProvider;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
        }

        public Task<Stream> GetResourcePlaceholderAsync(IResource resource)
        {
            // The snackbar is shown before the inner call, so the warning appears even if the
            // inner provider then fails. One snackbar is shown per request, so several failed
            // resources produce several warnings. The factory's second argument is passed as null.
            _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateWarningSnackbarMessage(Strings.LazyLoadingResourceLoadingFailedWarningMessage, null));

            // Returns the inner task directly instead of awaiting it, so its result and any
            // exception reach the caller unchanged.
            return _innerResourcePlaceHolderProvider.GetResourcePlaceholderAsync(resource);
        }
    }
}
