/*
 * Outer form history view model that creates its aggregated history view model only when it is
 * first requested, using the injected factory with the current Context.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;

namespace Presentation.ViewModel.FormViewer.History
{
    public class FormHistoryViewModel : ContextualActivableBaseViewModel<IFormContext>
    {
        readonly Func<IFormContext, FormAggregatedHistoryViewModel> _formAggregatedHistoryViewModelFactory;

        readonly Lazy<FormAggregatedHistoryViewModel> _lazyFormAggregatedHistoryViewModel;

        public FormHistoryViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, IFormContext formContext, Func<IFormContext,FormAggregatedHistoryViewModel> formAggregatedHistoryViewModelFactory) : base(logger, schedulerProvider, eventTracker, errorTracker, formContext)
        {
            formAggregatedHistoryViewModelFactory.AssertNotNull(nameof(formAggregatedHistoryViewModelFactory));

            _formAggregatedHistoryViewModelFactory = formAggregatedHistoryViewModelFactory;
            // Lazy with a factory uses its default thread-safe mode, so the factory runs at most
            // once and every later read returns the same instance; an exception from the factory
            // is cached and rethrown on each read.
            _lazyFormAggregatedHistoryViewModel = new Lazy<FormAggregatedHistoryViewModel>(() => _formAggregatedHistoryViewModelFactory(Context));
        }

        public FormAggregatedHistoryViewModel FormAggregatedHistoryViewModel
        {
            get
            {
                return _lazyFormAggregatedHistoryViewModel.Value;
            }
        }
    }
}
