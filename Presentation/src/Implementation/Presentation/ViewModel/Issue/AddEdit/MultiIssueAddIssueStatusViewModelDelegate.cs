/*
 * Presents several issues as one add-status target by wrapping one inner delegate per issue
 * context. A factory builds the inner delegates lazily on first use, and each member then either
 * merges the results of all inner delegates or forwards to the first one. Available statuses are
 * intersected by Id, and the tri-state flags are folded in context order. Saving passes the same
 * state and note to every inner delegate. Members that read the first delegate throw from First
 * when there are no contexts.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Issue.Status;
using Common.Collection;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.ViewModel.Issue;

#endregion

#nullable enable

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit
{
    public class MultiIssueAddIssueStatusViewModelDelegate : IAddIssueStatusViewModelDelegate
    {
        #region constructors

        public MultiIssueAddIssueStatusViewModelDelegate(
            Func<IIssueContext, IAddIssueStatusViewModelDelegate> addIssueStatusViewModelDelegateFactory,
            IEnumerable<IIssueContext> issueContexts)
        {
            addIssueStatusViewModelDelegateFactory.AssertNotNull(nameof(addIssueStatusViewModelDelegateFactory));
            issueContexts.AssertNotNull(nameof(issueContexts));

            _addIssueStatusViewModelDelegateFactory = addIssueStatusViewModelDelegateFactory;
            // The factory runs and issueContexts is enumerated only on the first access to Value.
            // ToList caches the wrappers, so each context gets exactly one inner delegate, however
            // many members are called later.
            _lazyDelegateWrappers = new Lazy<IReadOnlyList<DelegateWrapper>>(
                () => issueContexts.Select(
                    ctx => new DelegateWrapper(ctx, _addIssueStatusViewModelDelegateFactory(ctx))).ToList());
        }

        #endregion

        #region properties

        private readonly Func<IIssueContext, IAddIssueStatusViewModelDelegate> _addIssueStatusViewModelDelegateFactory;
        private readonly Lazy<IReadOnlyList<DelegateWrapper>> _lazyDelegateWrappers;

        /// <summary>
        /// Stands in for all issues wherever results are not merged.
        /// </summary>
        private IAddIssueStatusViewModelDelegate MainAddIssueStatusViewModelDelegate =>
            _lazyDelegateWrappers.Value.First().AddIssueStatusViewModelDelegate;

        #endregion

        #region methods

        public IObservable<IEnumerable<IIssueStatus>> ObserveAvailableIssueStatuses()
        {
            // CombineLatest emits only after every inner stream has emitted, then again on each
            // later change. Each emission keeps only the statuses present in every list, compared
            // by Id; for example, {A,B} and {B,C} give {B}.
            return _lazyDelegateWrappers.Value.Select(w => w.AddIssueStatusViewModelDelegate.ObserveAvailableIssueStatuses()).CombineLatest(statuses => statuses.IntersectAll(LambdaEqualityComparer.Create<IIssueStatus, string>(s => s.Id)).ToList());
        }

        public IObservable<bool?> ObserveCanAuthenticate(IObservable<IAddIssueStatusState> stateObservable)
        {
            // The first value that is not true decides the result: [true, null, false] gives null
            // and [true, false, null] gives false. DistinctUntilChanged drops repeats when an
            // inner change leaves the folded value the same.
            return _lazyDelegateWrappers.Value.Select(w => w.AddIssueStatusViewModelDelegate.ObserveCanAuthenticate(stateObservable)).CombineLatest(canAuthenticates =>
                    {
                        foreach (var canAuthenticate in canAuthenticates)
                        {
                            if (canAuthenticate == false)
                            {
                                return (bool?) false;
                            }

                            if (canAuthenticate == null)
                            {
                                return null;
                            }
                        }

                        // Reached only when every value is true, including for an empty set.
                        return true;
                    }).DistinctUntilChanged();
        }

        public IObservable<bool> ObserveCanSave(IObservable<IAddIssueStatusState> stateObservable)
        {
            // Only the first issue's delegate decides whether saving is allowed.
            return MainAddIssueStatusViewModelDelegate.ObserveCanSave(stateObservable);
        }

        public IObservable<IIssueStatus> ObserveCurrentIssueStatus()
        {
            return MainAddIssueStatusViewModelDelegate.ObserveCurrentIssueStatus();
        }

        public IObservable<IIssueStatus> ObserveDefaultIssueStatus()
        {
            // A single issue keeps its own default. With several issues, the current status is
            // used instead, and that also comes from the first delegate.
            if (_lazyDelegateWrappers.Value.Count == 1)
            {
                return MainAddIssueStatusViewModelDelegate.ObserveDefaultIssueStatus();
            }
            
            return ObserveCurrentIssueStatus();
        }

        public IObservable<bool?> ObserveMandatoryFieldAreFilledIn(IObservable<IAddIssueStatusState> stateObservable)
        {
            // Mandatory fields are checked against the first issue only.
            return MainAddIssueStatusViewModelDelegate.ObserveMandatoryFieldAreFilledIn(stateObservable);
        }

        public IObservable<bool?> ObserveMandatoryFieldCheckingIsRequired(IObservable<IAddIssueStatusState> stateObservable)
        {
            // The fold is the same as in ObserveCanAuthenticate, so the first non-true flag in
            // context order wins.
            return _lazyDelegateWrappers.Value.Select(w => w.AddIssueStatusViewModelDelegate.ObserveMandatoryFieldCheckingIsRequired(stateObservable)).CombineLatest(mandatoryCheckingRequireds =>
                    {
                        foreach (var mandatoryCheckingRequired in mandatoryCheckingRequireds)
                        {
                            if (mandatoryCheckingRequired == false)
                            {
                                return (bool?) false;
                            }

                            if (mandatoryCheckingRequired == null)
                            {
                                return null;
                            }
                        }

                        return true;
                    }).DistinctUntilChanged();
        }

        public Task SaveAsync(IAddIssueStatusState addIssueStatusState, string? note = null)
        {
            // The inner saves are started one after another without awaiting each, using the same
            // state and note. The returned task completes when all of them finish and faults if
            // any one fails.
            return Task.WhenAll(
                _lazyDelegateWrappers.Value.Select(
                    w => w.AddIssueStatusViewModelDelegate.SaveAsync(addIssueStatusState, note)));
        }

        #endregion

        #region nested types

        /// <summary>
        /// Pairs each context with the delegate the factory built for it.
        /// </summary>
        private readonly struct DelegateWrapper
        {
            #region constructors

            public DelegateWrapper(
                IIssueContext issueContext,
                IAddIssueStatusViewModelDelegate addIssueStatusViewModelDelegate)
            {
                IssueContext = issueContext;
                AddIssueStatusViewModelDelegate = addIssueStatusViewModelDelegate;
            }

            #endregion

            #region properties

            public IIssueContext IssueContext { get; }

            public IAddIssueStatusViewModelDelegate AddIssueStatusViewModelDelegate { get; }

            #endregion
        }

        #endregion
    }
}
