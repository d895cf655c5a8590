/*
 * Shows one entry of an item's controller history as a team name and a date label. Both values are
 * set once in the constructor from the controller, so the view has data before activation. While
 * the view model is active, bindings keep them in step with the controller on the main thread, and
 * the bindings are disposed through the activation's disposables.
 */
using System;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Controller;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Converter.RecordDateLabel;
using Presentation.Extension;
using Presentation.Extension.Converter.RecordDateLabel;
using Presentation.ViewModel.Common;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.ItemController
{
    public class ItemControllerHistorySummaryViewModel : ActivableBaseViewModel
    {
        private readonly IRecordDateLabelConverter<RecordDateLabel> _recordDateLabelConverter;
        private readonly IController _controller;

        [Reactive]
        public string ControllingTeam { get; private set; }

        [Reactive]
        public RecordDateLabel Date { get; private set; }

        public ItemControllerHistorySummaryViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, IRecordDateLabelConverter<RecordDateLabel> recordDateLabelConverter, IController controller) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            recordDateLabelConverter.AssertNotNull(nameof(recordDateLabelConverter));
            controller.AssertNotNull(nameof(controller));

            _recordDateLabelConverter = recordDateLabelConverter;
            _controller = controller;

            // A controller with no team gives a null name, and the date label is computed by the
            // converter from the whole controller.
            ControllingTeam = _controller.Team?.Name;
            Date = _recordDateLabelConverter.Convert(_controller);
        }

        protected override void WhenActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Observes the Team.Name property chain, so replacing the Team or renaming it both
            // update ControllingTeam.
            _controller
                .WhenAnyValue(c => c.Team.Name)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(
                    this,
                    t => t.ControllingTeam
                )
                .DisposeWith(disposables);

            // Recomputes the date label through the same converter whenever the controller's
            // observable date label emits.
            _controller
                .ToObservableRecordDateLabel(_recordDateLabelConverter)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(
                    this,
                    t => t.Date
                )
                .DisposeWith(disposables);
        }
    }
}
