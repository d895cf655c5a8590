/*
 * Builds toast configurations for five severity types. Each takes its duration from the constant
 * provider's toast display time and carries the caller's message. Unlike the snackbar factory
 * these have no action, and the provider is asserted non-null when the factory is created.
 */
using ApplicationService.Contract.Message;
using Common.Extension;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Factory.ToastMessage {
    public class ToastMessageConfigurationFactory : IToastMessageConfigurationFactory {
        private readonly IConstantProvider _constantProvider;

        public ToastMessageConfigurationFactory(IConstantProvider constantProvider) {
            constantProvider.AssertNotNull("constantProvider");
            _constantProvider = constantProvider;
        }

        /// <summary>
        /// The duration is fetched on each call, so every toast uses the provider's current
        /// ToastMessageDisplayTime.
        /// </summary>
        public ToastConfiguration CreateErrorToastMessage(string message) {
            return new ToastConfiguration.Builder {
                Duration = _constantProvider.ToastMessageDisplayTime,
                Message = message,
                ToastType = ToastType.Error
            }.Build();
        }

        public ToastConfiguration CreateInfoToastMessage(string message) {
            return new ToastConfiguration.Builder {
                Duration = _constantProvider.ToastMessageDisplayTime,
                Message = message,
                ToastType = ToastType.Info
            }.Build();
        }

        /// <summary>
        /// The message is passed as given, with no null or empty check here.
        /// </summary>
        public ToastConfiguration CreateNormalToastMessage(string message) {
            return new ToastConfiguration.Builder {
                Duration = _constantProvider.ToastMessageDisplayTime,
                Message = message,
                ToastType = ToastType.Normal
            }.Build();
        }

        public ToastConfiguration CreateSuccessToastMessage(string message) {
            return new ToastConfiguration.Builder {
                Duration = _constantProvider.ToastMessageDisplayTime,
                Message = message,
                ToastType = ToastType.Success
            }.Build();
        }

        /// <summary>
        /// Warning differs from the other creators only in the ToastType it sets.
        /// </summary>
        public ToastConfiguration CreateWarningToastMessage(string message) {
            return new ToastConfiguration.Builder {
                Duration = _constantProvider.ToastMessageDisplayTime,
                Message = message,
                ToastType = ToastType.Warning
            }.Build();
        }
    }
}
