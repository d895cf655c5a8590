/*
 * Computes how complete a form is as a weighted sum of its per-field completion values, and
 * exposes that value as an observable that re-evaluates when the base class signals a change for
 * the same project and form. The synchronous overrides supply the form id and its template id to
 * the base class. The weighted sum itself is produced in GetPercentageCompleteAsync from the
 * form's field templates and the latest history of each field.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Service.Form;
using Business.Service.ItemPercentageComplete;
using Common.Extension;

namespace Business.Service.Form
{
    internal class FormPercentageCompleteService : BaseProjectedPercentageCompleteService<IForm>, IFormPercentageCompleteService
    {
        private readonly IFormFieldService _formFieldService;
        private readonly IItemFieldHistoryPercentageCompleteEvaluator<IFormFieldTemplate, IFormFieldHistory> _itemFieldHistoryPercentageCompleteEvaluator;

        public FormPercentageCompleteService(IBusinessContextManager businessContextManager, IProjectContextProvider projectContextProvider, IFormFieldService formFieldService, IItemFieldHistoryPercentageCompleteEvaluator<IFormFieldTemplate, IFormFieldHistory> itemFieldHistoryPercentageCompleteEvaluator) : base(businessContextManager, projectContextProvider)
        {
            formFieldService.AssertNotNull(nameof(formFieldService));
            itemFieldHistoryPercentageCompleteEvaluator.AssertNotNull(nameof(itemFieldHistoryPercentageCompleteEvaluator));

            _formFieldService = formFieldService;
            _itemFieldHistoryPercentageCompleteEvaluator = itemFieldHistoryPercentageCompleteEvaluator;
        }

        protected override string ItemPercentageCompleteTypeProjectionKey => "Form";

        protected override string ItemTemplateTotalFieldWeightingProjectionKey => "Form";

        public override string GetItemId(IForm entity)
        {
            return entity.Id;
        }

        public override string GetItemTemplateId(IForm entity)
        {
            return entity.FormTemplate.Id;
        }

        public IObservable<double?> ObservePercentageComplete(IForm form)
        {
            // Defer reads the current project id and form id when each subscriber subscribes, not
            // when this method is called.
            return Observable.Defer(() =>
            {
                var currentProjectId = BusinessContextManager.CurrentProject?.Id;
                var currentFormId = form.Id;

                // Only change signals matching both captured ids trigger a new evaluation.
                return PercentageCompleteChangedSubject
                    .Where(x => currentProjectId == x.Item1 && currentFormId == x.Item2)
                    .Select(_ => new EvaluationOptions { UseCache = false, CacheEvaluatedValue = true, NotifyPercentageCompleteChanged = false})
                    .StartWith(new EvaluationOptions { UseCache = true, CacheEvaluatedValue = true, NotifyPercentageCompleteChanged = false})
                    .Select(evaluationOptions => EvaluatePercentageCompleteAsync(form, evaluationOptions).ToObservable())
                    .Switch();
            });
        }

        protected override async Task<double?> GetPercentageCompleteAsync(IForm form, double? totalFieldWeighting)
        {
            // A missing or negative total weighting yields null. A zero total yields 0, which also
            // keeps the division below from dividing by zero.
            if (totalFieldWeighting == null || totalFieldWeighting < 0)
            {
                return null;
            }

            if (totalFieldWeighting == 0)
            {
                return 0;
            }

            var fieldTemplates = await _formFieldService.GetFormFieldTemplatesAsync(form.FormTemplate);
            // ToDictionary throws if two field templates share an id.
            var fieldTemplateDictionary = fieldTemplates.ToDictionary(ft => ft.Id, ft => ft);

            // FirstAsync takes only the current snapshot of latest histories rather than following
            // later changes.
            var fieldHistories = await _formFieldService.ObserveFormFieldLatestHistoryAllTemplates(form).FirstAsync();

            // Histories without a matching template are skipped, and null evaluations add nothing.
            // With a total weighting of 10, a field weighted 4 evaluated at 0.5 and a field
            // weighted 6 evaluated at 1 give 0.5*4/10 + 1*6/10 = 0.8.
            var percentageComplete = fieldHistories
                .Where(kvp => fieldTemplateDictionary.ContainsKey(kvp.Key))
                .Select(kvp => new { FieldTemplate = fieldTemplateDictionary[kvp.Key], FieldHistory = kvp.Value })
                .Aggregate(0d, (acc, x) =>
                {
                    var fieldTemplate = x.FieldTemplate;
                    var fieldHistory = x.FieldHistory;
                    var itemPercentageComplete = _itemFieldHistoryPercentageCompleteEvaluator.EvaluatePercentageComplete(fieldTemplate, fieldHistory);

                    if (itemPercentageComplete == null)
                    {
                        return acc;
                    }

                    return acc + itemPercentageComplete.Value * fieldTemplate.MetaData.Weighting / totalFieldWeighting.Value;
                });

            return percentageComplete;
        }
    }
}
