using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Resource;
using Business.Contract.Service.Issue;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit
{
    /// <summary>
    /// This implementation of <see cref="IMandatoryFieldFilledInEvaluator"/> evaluates if all fields <see cref="Business.Contract.Field.IIssueField"/> 
    /// for a given issue <see cref="IIssue"/> are filled in using field histories <see cref="Business.Contract.Model.Common.Field.History.IFieldHistory"/>.
    /// </summary>
    public class FieldHistoryMandatoryFieldFilledInEvaluator : IMandatoryFieldFilledInEvaluator
    {
        private readonly IIssueFieldService _issueFieldService;
        private readonly IIssueContext _issueContext;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="issueFieldService">Provides mean to observe issue field <see cref="Business.Contract.Field.IIssueField"/> updates.</param>
        /// <exception cref="ArgumentNullException">When any parameter is null.</exception>
        public FieldHistoryMandatoryFieldFilledInEvaluator(IIssueFieldService issueFieldService, IIssueContext issueContext)
        {
            issueFieldService.AssertNotNull(nameof(issueFieldService));
            issueContext.AssertNotNull(nameof(issueContext));
            _issueFieldService = issueFieldService;
            _issueContext = issueContext;
        }

        /// <summary>
        /// Observe if all <paramref name="mandatoryFieldTemplates"/> are filled in,
        /// by observing field histories  <see cref="Business.Contract.Model.Common.Field.History.IFieldHistory"/> to get the latest update
        /// for the field value.
        /// </summary>
        /// <param name="stateObservable">Observe add issue status change <see cref="IAddIssueStatusState"/>.</param>
        /// <param name="mandatoryFieldTemplates">Observe mandatory field templates.</param>
        /// <returns>IObservable of Nullable boolean where value True, means mandatory are all filled and value False, means not all mandatory
        /// fields are filled in.</returns>
        /// <exception cref="ArgumentNullException">When any parameter is null.</exception>
        public IObservable<bool?> ObserveAllMandatoryFilledAreFilledIn(
            IObservable<IAddIssueStatusState> stateObservable,
            IObservable<IEnumerable<IIssueFieldTemplate>> mandatoryFieldTemplates)
        {
            // The inner subscription is held in a composite disposable, so disposing the returned
            // subscription stops observing the field histories.
            return Observable.Create<bool?>(
                obs =>
                {
                    var disposable = new System.Reactive.Disposables.CompositeDisposable();

                    mandatoryFieldTemplates
                        // Observe all fields
                        .CombineLatest(_issueFieldService.ObserveIssueFieldLatestHistoryAllTemplates(_issueContext.Issue))

                        .Select(x =>
                        {
                            var (mandatoryFieldTemplates, issueFieldsHistories) = x;

                            // Null is passed through as a third state, distinct from true or
                            // false.
                            if (mandatoryFieldTemplates == null) // When map all as mandatory is true we got null
                                return (bool?)null;

                            // An empty mandatory list gives true, since All over no items is true.
                            return mandatoryFieldTemplates.All(
                            x =>
                            {
                                // A field with no history entry, or a null one, counts as not
                                // filled in.
                                if (!issueFieldsHistories.TryGetValue(x.Id, out var fieldHistory) || fieldHistory == null)
                                    return false;

                                // Image fields are judged by their Value object instead of
                                // RawValue.
                                if (fieldHistory is IImageIssueFieldHistory imageIssueFieldHistory)
                                    return imageIssueFieldHistory.Value != null;

                                // For any other field type, an empty string counts as not filled
                                // in, just like null.
                                return !string.IsNullOrEmpty(fieldHistory.RawValue);
                            });
                        })
                        .DistinctUntilChanged() // Forward to observer only if changed between evaluations
                        .Subscribe(obs)
                        .DisposeWith(disposable);

                    return disposable;
                });
        }
    }
}
