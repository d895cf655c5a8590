/*
 * Inline history control that turns the selected aggregated history item into form page view
 * models through its delegate, and exposes them as FormPages for the view to render.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Service.ItemHistory;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.History.Control.Inline
{
    public class InlineFormHistoryControlViewModel : BaseFormHistoryControlViewModel
    {
        readonly IInlineFormHistoryControlViewModelDelegate _inlineFormHistoryControlViewModelDelegate;

        public InlineFormHistoryControlViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, IFormContext formContext, IObservable<Unit> reloadControlObservable, IInlineFormHistoryControlViewModelDelegate inlineFormHistoryControlViewModelDelegate) : base(logger, schedulerProvider, eventTracker, errorTracker, formContext, reloadControlObservable)
        {
            inlineFormHistoryControlViewModelDelegate.AssertNotNull(nameof(inlineFormHistoryControlViewModelDelegate));

            _inlineFormHistoryControlViewModelDelegate = inlineFormHistoryControlViewModelDelegate;
        }

        /// <summary>
        /// Reactive, so the view updates on each new selection; only
        /// ShowAggregatedItemHistoryViewModel sets it.
        /// </summary>
        [Reactive]
        public IEnumerable<IFormPageViewModel> FormPages
        {
            get;
            private set;
        }

        public override void ShowAggregatedItemHistoryViewModel(IAggregatedItemHistoryViewModel aggregatedItemHistoryViewModel)
        {
            // A null item, as sent when the list is empty or nothing is selected, clears the pages
            // instead of calling the delegate, so the delegate never receives null.
            if (aggregatedItemHistoryViewModel == null)
            {
                FormPages = null;

                return;
            }

            // Whatever the delegate returns replaces the previous pages as a whole.
            FormPages = _inlineFormHistoryControlViewModelDelegate.ConvertAggregate(aggregatedItemHistoryViewModel);
        }
    }
}
