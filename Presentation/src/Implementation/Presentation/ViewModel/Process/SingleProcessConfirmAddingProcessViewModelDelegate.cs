/*
 * Confirms the addition of a single process. It holds one creation context naming the drawing,
 * location and coordinates, creates the process through the process service on save, and hands the
 * resulting drawing, location and process to the optional observer. Cancelling completes the
 * observer without creating anything, and the title always uses the single-process wording built
 * from the subcategory title.
 */
using System;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Category;
using Business.Contract.Service.Process;
using Common.Drawing;
using Business.Contract.Model.Process;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Implementation.Context;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Process.AddEdit;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Process
{
    /// <summary>
    /// Defines the <see cref="SingleProcessConfirmAddingProcessViewModelDelegate" />
    /// </summary>
    public class SingleProcessConfirmAddingProcessViewModelDelegate : BaseConfirmAddingProcessViewModelDelegate
    {
        /// <summary>
        /// Held as passed in; its location context supplies the drawing and location at save time.
        /// </summary>
        private readonly ProcessCreationContext _processCreationContext;
        /// <summary>
        /// Optional; when null, save and cancel finish without notifying anyone.
        /// </summary>
        private readonly IObserver<IProcessContext> _processCreationObserver;
        /// <summary>
        /// Initializes a new instance of the <see cref="SingleProcessConfirmAddingProcessViewModelDelegate"/> class.
        /// </summary>
        /// <param name="processService">The processService<see cref="IProcessService"/></param>
        /// <param name="subcategory">The subcategory<see cref="ISubcategory"/></param>
        /// <param name="processProfile">The processProfile<see cref="IProcessProfile"/></param>
        /// <param name="processCreationObserver">The processCreationObserver<see cref="IObserver{IProcessContext}"/></param>
        public SingleProcessConfirmAddingProcessViewModelDelegate(
            IProcessService processService,
            ISubcategory subcategory,
            IProcessProfile processProfile,
            ProcessCreationContext processCreationContext,
            IObserver<IProcessContext> processCreationObserver = null)
            : base(processService, subcategory, processProfile)
        {
            _processCreationContext = processCreationContext;
            _processCreationObserver = processCreationObserver;
        }

        public override Task CancelAsync()
        {
            // Completing without any prior OnNext tells the observer that no process was produced.
            _processCreationObserver?.OnCompleted();
            return Task.CompletedTask;
        }

        public override IObservable<string> ObserveTitle()
        {
            // Emits a new title each time the subcategory's Title changes.
            return this.WhenAnyValue(x => x.Subcategory.Title)
            .Select((subcategoryTitle) => string.Format(Strings.AddProcessViewTitle, subcategoryTitle));
        }

        public override async Task SaveAsync(string externalReference = null)
        {
            var drawing = _processCreationContext.LocationContext.Drawing;
            var location = _processCreationContext.LocationContext.Location;
            
            // The observer is notified only after this awaited add succeeds; if it throws, OnNext
            // is never called.
            var process = await ProcessService.AddProcessAsync(drawing, location, new ProcessInfo
            {
                Coordinates = _processCreationContext.Coordinates,
                ExternalReference = externalReference,
                ProcessProfile = ProcessProfile
            });

            // Sends the new context but does not complete the observer, unlike CancelAsync.
            _processCreationObserver?.OnNext(new ProcessContext
            {
                Drawing = drawing,
                Location = location,
                Process = process
            });
        }
    }
}
