/*
 * Builds the plan viewer item for a process in the same way as the issue item view model. Ids,
 * icon, positioning flag and plottable coordinates come from the process context and its process
 * display template. Title, Subtitle and Label are bound from header field templates through the
 * process helper when custom positioning is on and the options ask for them. The status fields
 * come from the context's latest virtual status rather than a plain latest status.
 */
using Common.Contract.Logger;
using Common.Drawing;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Helper.Process;
using Presentation.Extension.Context;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Drawing;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Presentation.ViewModel.PlanViewer.ItemViewModel
{
    public class PlanViewerProcessViewModel : ContextualBaseViewModel<IProcessWithStatusContext>, IPlanViewerItemViewModel
    {
        private readonly IProcessHeaderDisplayFieldTemplateHelper _processHeaderDisplayFieldTemplateHelper;
        private readonly PlanViewerItemViewModelOptions _options;

        [Reactive]
        public string Title { get; private set; }
        [Reactive]
        public string Subtitle { get; private set; }
        [Reactive]
        public string Label { get; private set; }

        public string Id { get; }
        public string LocationId { get; }
        public string DrawingId { get; }

        public bool CustomPositioning { get; }

        public PointD Coordinates { get; }

        public string Icon { get; }

        public Color? ItemCurrentStatusColor { get; }
        public bool ItemCurrentlyInTerminalState { get; }

        public PlanViewerProcessViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IProcessWithStatusContext processContext,
            IProcessHeaderDisplayFieldTemplateHelper processHeaderDisplayFieldTemplateHelper,
            PlanViewerItemViewModelOptions? options = null)
        : base(logger, schedulerProvider, eventTracker, errorTracker, processContext)
        {
            processHeaderDisplayFieldTemplateHelper.AssertNotNull(nameof(processHeaderDisplayFieldTemplateHelper));
            _processHeaderDisplayFieldTemplateHelper = processHeaderDisplayFieldTemplateHelper;
            // Null options mean Default(), which evaluates only the label. For example,
            // From(loadTitle: true) evaluates the title and the label but not the subtitle.
            _options = options ?? PlanViewerItemViewModelOptions.Default();

            Id = Context.Process.Id;
            DrawingId = Context.Drawing.Id;
            LocationId = Context.Location.Id;
            var processDisplayTemplate = Context.Process.ProcessTemplate.ProcessDisplayTemplate;
            CustomPositioning = processDisplayTemplate.CustomPositioning;
            Icon = processDisplayTemplate.Icon;
            Coordinates = Context.GetItemPlottableCoordinates();

            // When CustomPositioning is false none of the three bindings is created, so Title,
            // Subtitle and Label stay null.
            if (CustomPositioning)
            {
                if (_options.LoadTitle)
                {
                    // ObserveOn delivers each evaluated string on the main thread scheduler before
                    // BindTo writes the reactive property. Adding the subscription to Disposables
                    // stops the updates when this view model is disposed, and Subtitle and Label
                    // follow the same pattern below.
                    _processHeaderDisplayFieldTemplateHelper.EvaluateHeaderDisplayFieldTemplate<string>(Context, processDisplayTemplate.TitleHeaderFieldTemplate)
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .BindTo(this, t => t.Title)
                        .DisposeWith(Disposables);
                }
                if (_options.LoadSubtitle)
                {
                    _processHeaderDisplayFieldTemplateHelper.EvaluateHeaderDisplayFieldTemplate<string>(Context, processDisplayTemplate.SubtitleHeaderFieldTemplate)
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .BindTo(this, t => t.Subtitle)
                        .DisposeWith(Disposables);
                }
                if (_options.LoadLabel)
                {
                    _processHeaderDisplayFieldTemplateHelper.EvaluateHeaderDisplayFieldTemplate<string>(Context, processDisplayTemplate.LabelHeaderFieldTemplate)
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .BindTo(this, t => t.Label)
                        .DisposeWith(Disposables);
                }
            }

            // With no latest virtual status, ItemCurrentlyInTerminalState is false and
            // ItemCurrentStatusColor is null. Both are read once here and do not follow later
            // status changes.
            var processStatus = Context.LatestVirtualStatus;
            ItemCurrentlyInTerminalState = processStatus?.IsTerminal ?? false;
            ItemCurrentStatusColor = processStatus?.Color;
        }
    }
}
