/*
 * Holds the two issue history view models, chronological and aggregated, for one issue context.
 * Each child is built from its factory with this view model's Context on the first access of its
 * property. It is then disposed along with this view model's Disposables. A child whose property
 * is never read is never created and so starts no work.
 */
using System;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using static Common.Extension.ArgumentHelperExtensions;
using System.Reactive.Disposables;

namespace Presentation.ViewModel.Issue.History
{
    public class IssueHistoryViewModel : ContextualBaseViewModel<IIssueContext>
    {
        /// <summary>
        /// The factories take the context so each child shares this view model's issue context;
        /// they are only called from the lazies below.
        /// </summary>
        private readonly Func<IIssueContext, IssueChronologicalHistoryViewModel> _issueChronologicalHistoryViewModelFactory;
        private readonly Func<IIssueContext, IssueAggregatedHistoryViewModel> _issueAggregatedHistoryViewModelFactory;
        /// <summary>
        /// Lazy caches the first created instance, so every later access returns the same child.
        /// The default Lazy mode also lets only one thread run the factory.
        /// </summary>
        private readonly Lazy<IssueChronologicalHistoryViewModel> _lazyIssueChronologicalHistoryViewModel;
        private readonly Lazy<IssueAggregatedHistoryViewModel> _lazyIssueAggregatedHistoryViewModel;

        public IssueChronologicalHistoryViewModel IssueChronologicalHistoryViewModel => _lazyIssueChronologicalHistoryViewModel.Value;

        public IssueAggregatedHistoryViewModel IssueAggregatedHistoryViewModel => _lazyIssueAggregatedHistoryViewModel.Value;

        public IssueHistoryViewModel(ILogger logger,
                                        ISchedulerProvider schedulerProvider,
                                        IEventTracker eventTracker,
                                        IErrorTracker errorTracker,
                                        IIssueContext issueContext,
                                        Func<IIssueContext, IssueChronologicalHistoryViewModel> issueChronologicalHistoryViewModelFactory,
                                        Func<IIssueContext, IssueAggregatedHistoryViewModel> issueAggregatedHistoryViewModelFactory) : base(logger,
                                                                                                                                                schedulerProvider,
                                                                                                                                                eventTracker,
                                                                                                                                                errorTracker,
                                                                                                                                                issueContext)
        {
            issueChronologicalHistoryViewModelFactory.AssertNotNull(nameof(issueChronologicalHistoryViewModelFactory));
            issueAggregatedHistoryViewModelFactory.AssertNotNull(nameof(issueAggregatedHistoryViewModelFactory));

            _issueChronologicalHistoryViewModelFactory = issueChronologicalHistoryViewModelFactory;
            _issueAggregatedHistoryViewModelFactory = issueAggregatedHistoryViewModelFactory;

            _lazyIssueChronologicalHistoryViewModel = new Lazy<IssueChronologicalHistoryViewModel>(() => {
                // DisposeWith returns the child after registering it, so the instance that is
                // cached is the same one disposed with this view model.
                return _issueChronologicalHistoryViewModelFactory(Context).DisposeWith(Disposables);
            });

            _lazyIssueAggregatedHistoryViewModel = new Lazy<IssueAggregatedHistoryViewModel>(() => {
                return _issueAggregatedHistoryViewModelFactory(Context).DisposeWith(Disposables);
            });
        }
    }
}
