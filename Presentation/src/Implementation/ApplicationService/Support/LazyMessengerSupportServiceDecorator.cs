/*
 * IMessengerSupportService that forwards every member to a Lazy-held implementation, deferring
 * creation of the real service until any property or method is first used. Whether that creation
 * is thread-safe depends on the mode the supplied Lazy was built with.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Support.Contract;
using ApplicationService.Support.Contract.Service;
using Common.Extension;

namespace Presentation.Implementation.ApplicationService.Support
{
    public class LazyMessengerSupportServiceDecorator : IMessengerSupportService
    {
        private readonly Lazy<IMessengerSupportService> _lazyMessengerSupportService;

        #region Constructors

        public LazyMessengerSupportServiceDecorator(Lazy<IMessengerSupportService> lazyMessengerSupportService)
        {
            lazyMessengerSupportService.AssertNotNull(nameof(lazyMessengerSupportService));
            _lazyMessengerSupportService = lazyMessengerSupportService;
        }

        #endregion

        #region IMessengerSupportService

        #region Properties

        /// <summary>
        /// Returns the wrapped service's observable, so merely reading this property creates the
        /// service even if nothing is ever emitted.
        /// </summary>
        public IObservable<int> UnreadMessageCount => _lazyMessengerSupportService.Value.UnreadMessageCount;

        public bool IsDisplayed => _lazyMessengerSupportService.Value.IsDisplayed;

        #endregion

        #region Methods

        public Task DismissAsync() => _lazyMessengerSupportService.Value.DismissAsync();

        public Task DisplayAsync() => _lazyMessengerSupportService.Value.DisplayAsync();

        public Task RegisterUserAsync(ISupportUser supportUser) => _lazyMessengerSupportService.Value.RegisterUserAsync(supportUser);

        public Task UnRegisterUserAsync() => _lazyMessengerSupportService.Value.UnRegisterUserAsync();

        public Task UpdateUserAsync(ISupportUser supportUser) => _lazyMessengerSupportService.Value.UpdateUserAsync(supportUser);

        #endregion

        #endregion
    }
}
