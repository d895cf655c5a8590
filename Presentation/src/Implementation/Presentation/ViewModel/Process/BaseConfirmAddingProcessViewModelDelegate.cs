/*
 * Base for the confirm-adding-process delegates. It checks and holds the process service,
 * subcategory and process profile that the single and multi variants share, and exposes them to
 * subclasses through protected getters. Cancel, title and save are left to each subclass.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model.Category;
using Business.Contract.Service.Process;
using Business.Contract.Model.Process;
using Common.Extension;
using Presentation.ViewModel.Process.AddEdit;

namespace Presentation.Implementation.Presentation.ViewModel.Process
{
    public abstract class BaseConfirmAddingProcessViewModelDelegate: IConfirmAddingProcessViewModelDelegate
    {
        private readonly IProcessService _processService;
        private readonly ISubcategory _subcategory;

        private readonly IProcessProfile _processProfile;

        protected BaseConfirmAddingProcessViewModelDelegate(
            IProcessService processService,
            ISubcategory subcategory,
            IProcessProfile processProfile)
        {
            // A null dependency fails at construction, so subclasses can use the protected
            // properties without their own null checks.
            processService.AssertNotNull(nameof(processService));
            subcategory.AssertNotNull(nameof(subcategory));
            processProfile.AssertNotNull(nameof(processProfile));

            _processService = processService;
            _subcategory = subcategory;
            _processProfile = processProfile;
        }

        protected IProcessService ProcessService => _processService;
        protected ISubcategory Subcategory => _subcategory;
        protected IProcessProfile ProcessProfile => _processProfile;

        public abstract Task CancelAsync();

        public abstract IObservable<string> ObserveTitle();

        /// <summary>
        /// Subclasses pass externalReference unchanged into the info of each process they create.
        /// </summary>
        public abstract Task SaveAsync(string externalReference = null);
    }
}
