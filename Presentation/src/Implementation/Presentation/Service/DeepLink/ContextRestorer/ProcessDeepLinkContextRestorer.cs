/*
 * Restores a process deep link by loading the process through IProcessService and presenting its
 * detail view modally, with the view model built from the process's context. Both failure cases,
 * an unset id and an unknown process, throw a plain Exception. That exception propagates to
 * DeepLinkService, which catches it and passes it to the error tracker.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Service.Process;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Contract.Service.DeepLink.Context;
using Presentation.Extension.Entity.Process;
using Presentation.ViewModel.Process.Detail;
using ApplicationService.Contract.Navigation;

namespace Presentation.Implementation.Presentation.Service.DeepLink.ContextRestorer
{
    public class ProcessDeepLinkContextRestorer : BaseDeepLinkContextRestorer<IProcessDeepLinkContext>
    {
        private readonly IProcessService _processService;
        private readonly Func<IProcessContext, ProcessDetailViewModel> _processDetailViewModelFactory;

        public ProcessDeepLinkContextRestorer(
            ILogger logger,
            INavigationService navigationService,
            IProcessService processService,
            Func<IProcessContext, ProcessDetailViewModel> processDetailViewModelFactory)
            : base(logger, navigationService)
        {
            processService.AssertNotNull(nameof(processService));
            processDetailViewModelFactory.AssertNotNull(nameof(processDetailViewModelFactory));

            _processService = processService;
            _processDetailViewModelFactory = processDetailViewModelFactory;
        }

        public override async Task RestoreContextAsync(IProcessDeepLinkContext deepLinkContext)
        {
            // The id check comes first so that GetProcessFromIdAsync is never called with a null
            // or empty id.
            if (string.IsNullOrEmpty(deepLinkContext.ProcessId))
            {
                throw new Exception("Process Id should be set");
            }
            IProcessAggregate process = await _processService.GetProcessFromIdAsync(deepLinkContext.ProcessId);
            // A null result from the service means the id matched no process, and the message
            // carries that id.
            if (process == null)
            {
                throw new Exception($"Process not found [Id: {deepLinkContext.ProcessId}]");
            }

            await NavigationService.PresentModalAsync(() =>
            {
                return _processDetailViewModelFactory(process.ToProcessContext());
            }, true);
        }
    }
}
