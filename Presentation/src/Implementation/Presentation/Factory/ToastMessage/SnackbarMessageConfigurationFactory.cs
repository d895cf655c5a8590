/*
 * Builds snackbar configurations that differ only in their SnackbarType. Each takes its display
 * duration from the constant provider and carries the caller's message and optional action. The
 * provider is asserted non-null at construction, and every creator fills the same builder fields,
 * so the five methods stay parallel apart from the type value.
 */
using ApplicationService.Contract.Message;
using Common.Extension;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Factory.ToastMessage {
    public class SnackbarMessageConfigurationFactory : ISnackbarMessageConfigurationFactory {
        private readonly IConstantProvider _constantProvider;

        public SnackbarMessageConfigurationFactory(IConstantProvider constantProvider) {
            constantProvider.AssertNotNull("constantProvider");
            _constantProvider = constantProvider;
        }

        /// <summary>
        /// The duration is read from the provider on every call rather than cached, so a changed
        /// SnackbarMessageDisplayTime applies to later snackbars. A null action is handed to the
        /// builder as is.
        /// </summary>
        public SnackbarConfiguration CreateErrorSnackbarMessage(string message, SnackbarAction? snackbarAction = null) {
            return new SnackbarConfiguration.Builder {
                Duration = _constantProvider.SnackbarMessageDisplayTime,
                Message = message,
                SnackbarType = SnackbarType.Error,
                SnackbarAction = snackbarAction
            }.Build();
        }

        /// <summary>
        /// The message is passed on unchecked, so null or empty text reaches the builder as given.
        /// </summary>
        public SnackbarConfiguration CreateInfoSnackbarMessage(string message, SnackbarAction? snackbarAction = null) {
            return new SnackbarConfiguration.Builder {
                Duration = _constantProvider.SnackbarMessageDisplayTime,
                Message = message,
                SnackbarType = SnackbarType.Info,
                SnackbarAction = snackbarAction
            }.Build();
        }

        /// <summary>
        /// Normal is the plain type among the five; otherwise it is built exactly like the error
        /// and info variants.
        /// </summary>
        public SnackbarConfiguration CreateNormalSnackbarMessage(string message, SnackbarAction? snackbarAction = null) {
            return new SnackbarConfiguration.Builder {
                Duration = _constantProvider.SnackbarMessageDisplayTime,
                Message = message,
                SnackbarType = SnackbarType.Normal,
                SnackbarAction = snackbarAction
            }.Build();
        }

        /// <summary>
        /// Uses the same shared duration as every other type; success messages get no separate
        /// timing.
        /// </summary>
        public SnackbarConfiguration CreateSuccessSnackbarMessage(string message,
            SnackbarAction? snackbarAction = null) {
            return new SnackbarConfiguration.Builder {
                Duration = _constantProvider.SnackbarMessageDisplayTime,
                Message = message,
                SnackbarType = SnackbarType.Success,
                SnackbarAction = snackbarAction
            }.Build();
        }

        /// <summary>
        /// The warning variant also accepts an optional action, which the builder receives
        /// unchanged.
        /// </summary>
        public SnackbarConfiguration CreateWarningSnackbarMessage(string message,
            SnackbarAction? snackbarAction = null) {
            return new SnackbarConfiguration.Builder {
                Duration = _constantProvider.SnackbarMessageDisplayTime,
                Message = message,
                SnackbarType = SnackbarType.Warning,
                SnackbarAction = snackbarAction
            }.Build();
        }
    }
}
