/*
 * Opens a link through the application service and logs both the attempt and its outcome, passing
 * the service's boolean result back unchanged.
 */
using ApplicationService.Contract.Application;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Service.Hyperlink;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.Service.Hyperlink
{
    public class HyperlinkService : IHyperlinkService
    {
        private readonly ILogger _logger;
        private readonly IApplicationService _applicationService;

        public HyperlinkService(ILogger logger,
            IApplicationService applicationService)
        {
            logger.AssertNotNull(nameof(logger));
            applicationService.AssertNotNull(nameof(applicationService));

            _logger = logger;
            _applicationService = applicationService;
        }

        public async Task<bool> OpenLinkAsync(string link)
        {
            _logger.Info($"Trying to open link: {link}");
            // The link goes to OpenUrlAsync exactly as received; this method does no null or
            // format check of its own, and the logged message embeds the raw link text.
            var result = await _applicationService.OpenUrlAsync(link);
            _logger.Info(result ? "Link opened" : "Link not opened");
            return result;
        }
    }
}
