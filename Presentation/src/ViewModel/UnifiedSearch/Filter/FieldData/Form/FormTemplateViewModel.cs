/*
 * Wraps one form template as a list item with a selection flag and a display date. Date is bound
 * only while the view model is activated. During that time, the template's ReceivedDate is
 * converted to local time, formatted and written to Date on the main thread.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Form;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Converter.DateTime;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Formatter.DateTime;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form
{
    public class FormTemplateViewModel : ActivableBaseViewModel
    {
        private readonly IDateTimeConverter _dateTimeConverter;
        private readonly IDateFormatter _dateFormatter;

        private readonly IFormTemplate _formTemplate;

        public FormTemplateViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IDateTimeConverter dateTimeConverter,
            IDateFormatter dateFormatter,
            IFormTemplate formTemplate)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            dateTimeConverter.AssertNotNull(nameof(dateTimeConverter));
            dateFormatter.AssertNotNull(nameof(dateFormatter));
            formTemplate.AssertNotNull(nameof(formTemplate));

            _dateTimeConverter = dateTimeConverter;
            _dateFormatter = dateFormatter;

            _formTemplate = formTemplate;
        }

        [Reactive]
        public string Date { get; private set; }

        [Reactive]
        public string Message { get; private set; }

        /// <summary>
        /// Can be set only inside this assembly, where the picker view model flips it to move the
        /// selection.
        /// </summary>
        [Reactive]
        public bool IsSelected { get; internal set; }

        /// <summary>
        /// Gives the picker the wrapped template for filtering by code, sorting by dates and
        /// passing to the viewer.
        /// </summary>
        internal IFormTemplate FormTemplate => _formTemplate;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);
            // The binding is disposed with the activation's disposables. Date therefore stops
            // updating on deactivation and is rebound on the next activation.
            this.WhenAnyValue(x => x._formTemplate.ReceivedDate)
                .Select(date => _dateFormatter.Format(_dateTimeConverter.ToLocalDateTime(date)))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Date)
                .DisposeWith(disposables);
        }
    }
}
