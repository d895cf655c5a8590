/*
 * Builds the plan viewer item for an issue. Ids, icon, positioning flag and plottable coordinates
 * come straight from the issue context and its display template, while Title, Subtitle and Label
 * are bound from header field templates. PlanViewerItemViewModelOptions selects which of those
 * three texts are evaluated, and they are evaluated only for templates with custom positioning.
 * Each binding subscription is tied to Disposables, so it lives as long as this view model, and
 * the latest status, when present, supplies the terminal flag and colour.
 */
using Common.Contract.Logger;
using Common.Drawing;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Helper.Issue;
using Presentation.Extension.Context;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Drawing;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Presentation.ViewModel.PlanViewer.ItemViewModel
{
    /// <summary>
    /// Chooses which header texts an item view model evaluates. Instances come from Default or
    /// From, and a default(...) value has all three flags false, unlike Default().
    /// </summary>
    public readonly struct PlanViewerItemViewModelOptions
    {
        private PlanViewerItemViewModelOptions(bool loadTitle, bool loadSubtitle, bool loadLabel)
        {
            LoadTitle = loadTitle;
            LoadSubtitle = loadSubtitle;
            LoadLabel = loadLabel;
        }

        public bool LoadTitle { get; }
        public bool LoadSubtitle { get; }
        public bool LoadLabel { get; }

        /// <summary>
        /// Same as From() with its defaults: no title, no subtitle, label loaded.
        /// </summary>
        public static PlanViewerItemViewModelOptions Default() =>
            From();
        public static PlanViewerItemViewModelOptions From(bool loadTitle = false, bool loadSubtitle = false, bool loadLabel = true) =>
            new PlanViewerItemViewModelOptions(loadTitle, loadSubtitle, loadLabel);
    }


    public class PlanViewerIssueViewModel : ContextualBaseViewModel<IIssueWithStatusContext>, IPlanViewerItemViewModel
    {
        private readonly IIssueHeaderDisplayFieldTemplateHelper _issueHeaderDisplayFieldTemplateHelper;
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

        public PlanViewerIssueViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueWithStatusContext issueContext,
            IIssueHeaderDisplayFieldTemplateHelper issueHeaderDisplayFieldTemplateHelper,
            PlanViewerItemViewModelOptions? options = null)
        : base(logger, schedulerProvider, eventTracker, errorTracker, issueContext)
        {
            issueHeaderDisplayFieldTemplateHelper.AssertNotNull(nameof(issueHeaderDisplayFieldTemplateHelper));
            _issueHeaderDisplayFieldTemplateHelper = issueHeaderDisplayFieldTemplateHelper;
            // A null argument falls back to Default(), so by default only Label is evaluated.
            _options = options ?? PlanViewerItemViewModelOptions.Default();

            Id = Context.Issue.Id;
            DrawingId = Context.Drawing.Id;
            LocationId = Context.Location.Id;
            var issueDisplayTemplate = Context.Issue.IssueTemplate.IssueDisplayTemplate;
            CustomPositioning = issueDisplayTemplate.CustomPositioning;
            Icon = issueDisplayTemplate.Icon;
            Coordinates = Context.GetItemPlottableCoordinates();

            // Without custom positioning no template is evaluated, and Title, Subtitle and Label
            // keep their initial null values whatever the options say.
            if (CustomPositioning)
            {
                if (_options.LoadTitle)
                {
                    // Whatever thread the helper's observable emits on, ObserveOn moves each value
                    // to the main thread scheduler before BindTo assigns Title. DisposeWith ends
                    // the subscription when Disposables is disposed.
                    _issueHeaderDisplayFieldTemplateHelper.EvaluateHeaderDisplayFieldTemplate<string>(Context, issueDisplayTemplate.TitleHeaderFieldTemplate)
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .BindTo(this, t => t.Title)
                        .DisposeWith(Disposables);
                }
                if (_options.LoadSubtitle)
                {
                    _issueHeaderDisplayFieldTemplateHelper.EvaluateHeaderDisplayFieldTemplate<string>(Context, issueDisplayTemplate.SubtitleHeaderFieldTemplate)
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .BindTo(this, t => t.Subtitle)
                        .DisposeWith(Disposables);
                }
                if (_options.LoadLabel)
                {
                    _issueHeaderDisplayFieldTemplateHelper.EvaluateHeaderDisplayFieldTemplate<string>(Context, issueDisplayTemplate.LabelHeaderFieldTemplate)
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .BindTo(this, t => t.Label)
                        .DisposeWith(Disposables);
                }
            }

            // A null latest status yields false for the terminal flag and a null colour. Both are
            // captured once here and not updated if the context's status later changes.
            var issueStatus = Context.LatestStatus;
            ItemCurrentlyInTerminalState = issueStatus?.IsTerminal ?? false;
            ItemCurrentStatusColor = issueStatus?.Color;
        }
    }
}
