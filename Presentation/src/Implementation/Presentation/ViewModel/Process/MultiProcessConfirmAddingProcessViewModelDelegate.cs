/*
 * Confirms the addition of processes at several points at once; each point is a creation context
 * pairing a location context with coordinates. Saving creates one process per context through the
 * process service, in list order and one after another, then reports all resulting process
 * contexts to the optional observer in one batch; cancelling completes that observer instead. The
 * title switches between single and multi-instance wording by the number of contexts. The struct
 * ProcessCreationContext declared here is also used by the single-process delegate.
 */
namespace Presentation.Implementation.Presentation.ViewModel.Process
{
    using System;
    using global::Business.Contract.Model.Category;
    using global::Business.Contract.Service.Process;
    using global::Common.Drawing;
    using global::Business.Contract.Model.Process;
    using global::Common.Extension;
    using global::Presentation.Resources.i18n;
    using System.Collections.Generic;
    using global::Presentation.ViewModel.Process.AddEdit;
    using Contract.Context;
    using ReactiveUI;
    using System.Threading.Tasks;
    using System.Reactive.Linq;
    using Implementation.Context;

    /// <summary>
    /// Defines the <see cref="MultiProcessConfirmAddingProcessViewModelDelegate" />
    /// </summary>
    public class MultiProcessConfirmAddingProcessViewModelDelegate : BaseConfirmAddingProcessViewModelDelegate
    {
        /// <summary>
        /// Copied from the constructor argument, so later changes to the caller's sequence alter
        /// neither the count nor the set that gets saved.
        /// </summary>
        private readonly IList<ProcessCreationContext> _processCreationContexts;
        /// <summary>
        /// May be null; every use goes through ?. so a missing observer simply skips notification.
        /// </summary>
        private readonly IObserver<IEnumerable<IProcessContext>> _processesCreationObserver;

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiProcessConfirmAddingProcessViewModelDelegate"/> class.
        /// </summary>
        /// <param name="processService">The processService<see cref="IProcessService"/></param>
        /// <param name="subcategory">The subcategory<see cref="ISubcategory"/></param>
        /// <param name="processProfile">The processProfile<see cref="IProcessProfile"/></param>
        /// <param name="processesCreationObserver">The processesCreationObserver<see cref="IObserver{IEnumerable{IProcessContext}}"/></param>
        public MultiProcessConfirmAddingProcessViewModelDelegate(
            IProcessService processService,
            ISubcategory subcategory,
            IProcessProfile processProfile,
            IEnumerable<ProcessCreationContext> processCreationContexts,
            IObserver<IEnumerable<IProcessContext>> processesCreationObserver = null)
            : base(processService, subcategory, processProfile)
        {
            processCreationContexts.AssertNotNull(nameof(processCreationContexts));
            _processCreationContexts = new List<ProcessCreationContext>(processCreationContexts);

            _processesCreationObserver = processesCreationObserver;
        }

        public override Task CancelAsync()
        {
            _processesCreationObserver?.OnCompleted();
            return Task.CompletedTask;
        }

        public override IObservable<string> ObserveTitle()
        {
            // Re-emits whenever the subcategory's Title changes, using the fixed context count;
            // e.g. three contexts give the multi-instance format filled with 3 and the title.
            return this.WhenAnyValue(x => x.Subcategory.Title)
            .Select(subcategoryTitle =>
            {
                return _processCreationContexts.Count == 1
                    ? string.Format(Strings.AddProcessViewTitle, subcategoryTitle)
                    : string.Format(Strings.AddProcessMultiInstancesViewTitle, _processCreationContexts.Count, subcategoryTitle);
            });
        }


        public override async Task SaveAsync(string externalReference = null)
        {
            var processContexts = new List<IProcessContext>();
            
            foreach (var processCreationContext in _processCreationContexts)
            {
                var drawing = processCreationContext.LocationContext.Drawing;
                var location = processCreationContext.LocationContext.Location;
                // Each add is awaited before the next starts, so an exception stops the loop and
                // the observer receives nothing, even for processes already created.
                var process = await ProcessService.AddProcessAsync(drawing, location, new ProcessInfo
                {
                    Coordinates = processCreationContext.Coordinates,
                    ExternalReference = externalReference,
                    ProcessProfile = ProcessProfile
                });

                processContexts.Add(new ProcessContext
                {
                    Drawing = drawing,
                    Location = location,
                    Process = process
                });
            }
            
            // An empty context list still sends an empty collection here.
            _processesCreationObserver?.OnNext(processContexts);
        }
    }

    public struct ProcessCreationContext
    {
        public ILocationContext LocationContext { get; set; }
        public PointD Coordinates { get; set; }
    }
}
