/*
 * Computes an issue's percentage complete as a weighted sum over its fields and publishes it as a
 * stream that re-evaluates on change. The base class supplies the total field weighting and passes
 * it to GetPercentageCompleteAsync, which combines each field's latest history entry with its
 * template weighting. ObservePercentageComplete filters the shared
 * PercentageCompleteChangedSubject to one project and issue, then re-runs the evaluation on each
 * matching signal.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Service.Issue;
using Business.Service.ItemPercentageComplete;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;

namespace Business.Service.Process
{
    internal class IssuePercentageCompleteService : BaseProjectedPercentageCompleteService<IIssue>, IIssuePercentageCompleteService
    {
        private readonly IIssueFieldService _issueFieldService;
        private readonly IItemFieldHistoryPercentageCompleteEvaluator<IIssueFieldTemplate, IIssueFieldHistory> _itemFieldHistoryPercentageCompleteEvaluator;

        public IssuePercentageCompleteService(
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IIssueFieldService issueFieldService,
            IItemFieldHistoryPercentageCompleteEvaluator<IIssueFieldTemplate, IIssueFieldHistory>
                itemFieldHistoryPercentageCompleteEvaluator)
            : base(businessContextManager, projectContextProvider)
        {
            issueFieldService.AssertNotNull(nameof(issueFieldService));
            itemFieldHistoryPercentageCompleteEvaluator.AssertNotNull(nameof(itemFieldHistoryPercentageCompleteEvaluator));

            _issueFieldService = issueFieldService;
            _itemFieldHistoryPercentageCompleteEvaluator = itemFieldHistoryPercentageCompleteEvaluator;
        }

        /// <summary>
        /// Both projection keys use the same value, so percentages and template weightings are
        /// looked up under the same issue key.
        /// </summary>
        protected override string ItemPercentageCompleteTypeProjectionKey => "Issue";
        protected override string ItemTemplateTotalFieldWeightingProjectionKey => "Issue";

        public override string GetItemId(IIssue entity)
        {
            return entity.Id;
        }

        public override string GetItemTemplateId(IIssue entity)
        {
            return entity.IssueTemplate.Id;
        }

        public IObservable<double?> ObservePercentageComplete(IIssue issue)
        {
            // Defer reads the current project and issue id at subscription time, not when the
            // method is called, so a subscriber that subscribes later filters on the project
            // current at that point.
            return Observable.Defer(() =>
            {
                var currentProjectId = BusinessContextManager.CurrentProject?.Id;
                var currentIssueId = issue.Id;

                return PercentageCompleteChangedSubject
                    .Where(x => currentProjectId == x.projectId && currentIssueId == x.itemId)
                    .Select(_ =>
                        new EvaluationOptions
                        {
                            UseCache = false,
                            CacheEvaluatedValue = true,
                            NotifyPercentageCompleteChanged = false
                        })
                    .StartWith(new[]
                    {
                        new EvaluationOptions
                        {
                            // The first evaluation may be served from cache, while each later
                            // change signal bypasses the cache and stores the fresh value, so a
                            // change always yields a recomputed result.
                            UseCache = true,
                            CacheEvaluatedValue = true,
                            NotifyPercentageCompleteChanged = false
                        }
                    })
                    .Select(evaluationOptions => EvaluatePercentageCompleteAsync(issue, evaluationOptions)
                        .ToObservable())
                    .Switch();
            });
        }

        /// <summary>
        /// Null or negative totals return null, and a zero total returns 0.0 before any field is
        /// loaded. This keeps the division below from ever dividing by zero or by a negative total.
        /// </summary>
        protected override async Task<double?> GetPercentageCompleteAsync(IIssue issue, double? totalFieldWeighting)
        {
            switch (totalFieldWeighting)
            {
                case null:
                case var x when x < 0.0:
                    return null;
                case var x when x == 0.0:
                    return 0.0;
                default:
                    var fieldTemplates = await _issueFieldService.GetIssueFieldTemplatesAsync(issue.IssueTemplate);
                    // ToDictionary throws if two templates share an id.
                    var fieldTemplateDictionary = fieldTemplates.ToDictionary(ft => ft.Id, ft => ft);
                    // FirstAsync takes only the current snapshot of latest histories; later
                    // changes reach callers through ObservePercentageComplete instead.
                    var fieldHistoryLatestTemplateIdDictionary =
                        await _issueFieldService.ObserveIssueFieldLatestHistoryAllTemplates(issue).FirstAsync();

                    // Histories whose template is not in the issue template's field list are
                    // dropped. Each remaining field adds value × weighting ÷ total; for example,
                    // with a total of 10, a field at 1.0 with weighting 4 and one at 0.5 with
                    // weighting 6 give 0.4 + 0.3 = 0.7.
                    var percentageComplete =
                    fieldHistoryLatestTemplateIdDictionary
                            .Where(kvp => fieldTemplateDictionary.ContainsKey(kvp.Key))
                            .Select(kvp => new
                            {
                                FieldTemplate = fieldTemplateDictionary[kvp.Key],
                                FieldHistory = kvp.Value
                            })
                            .Aggregate(0.0, (acc, x) =>
                            {
                                var fieldTemplate = x.FieldTemplate;
                                var fieldHistory = x.FieldHistory;

                                var fieldPercentageComplete =
                                    _itemFieldHistoryPercentageCompleteEvaluator
                                        .EvaluatePercentageComplete(fieldTemplate,
                                            fieldHistory);

                                // A field with no evaluable percentage adds nothing, but its
                                // weighting is still part of the total, so it lowers the result.
                                if (fieldPercentageComplete == null)
                                {
                                    return acc;
                                }

                                return
                                    acc + ((double) fieldPercentageComplete * fieldTemplate.MetaData.Weighting) /
                                    (double) totalFieldWeighting;
                            });
                    return percentageComplete;
            }
        }
    }
}
