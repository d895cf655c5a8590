/*
 * Gives the business layer the application id by reading it from the application service on every
 * call, with nothing cached, so a changed id shows up on the next call.
 */
using ApplicationService.Contract.Application;
using Business.Delegate;
using Common.Extension;

namespace Presentation.Implementation.Business.Delegate
{
    /// <inheritdoc />
    public class BusinessApplicationInfoDelegate : IBusinessApplicationInfoDelegate
    {
        private readonly IApplicationService _applicationService;

        public BusinessApplicationInfoDelegate(IApplicationService applicationService)
        {
            applicationService.AssertNotNull(nameof(applicationService));
            _applicationService = applicationService;
        }

        /// <inheritdoc />
        public string GetApplicationId()
        {
            return _applicationService.ApplicationId;
        }
    }
}
