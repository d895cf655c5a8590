/*
 * IFAQSupportService that forwards every member to a Lazy-held implementation, so the real service
 * is created on first use of any property or method rather than when this decorator is
 * constructed.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Support.Contract.Service;
using Common.Extension;

namespace Presentation.Implementation.ApplicationService.Support
{
    public class LazyFAQSupportServiceDecorator : IFAQSupportService
    {
        private readonly Lazy<IFAQSupportService> _lazyFAQSupportService;

        #region Constructors

        public LazyFAQSupportServiceDecorator(Lazy<IFAQSupportService> lazyFAQSupportService)
        {
            lazyFAQSupportService.AssertNotNull(nameof(lazyFAQSupportService));
            _lazyFAQSupportService = lazyFAQSupportService;
        }

        #endregion

        #region IFAQSupportService

        #region Properties

        /// <summary>
        /// Reading IsDisplayed alone is enough to create the wrapped service.
        /// </summary>
        public bool IsDisplayed => _lazyFAQSupportService.Value.IsDisplayed;

        #endregion

        public Task DismissAsync() =>
            _lazyFAQSupportService.Value.DismissAsync();

        public Task DisplayAsync() => _lazyFAQSupportService.Value.DisplayAsync();

        #endregion
    }
}
