/*
 * Recomputes the percentage complete of forms whose field history gains new entries. EntityCreated
 * only pushes the new history entry's Id into a subject. Rx Buffer gathers those Ids into 500 ms
 * windows and passes each window to EvaluatePercentageCompleteAsync. That method runs a background
 * task which maps the Ids back to their stored histories in the project realm and reduces them to
 * one domain form per form Id. It then evaluates those forms concurrently through the lazily
 * resolved service, logging any failure instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using Business.Service.ItemPercentageComplete;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Query;
using EntitySynchronizer.Contract.Listener;
using Realms;

namespace Business.Implementation.EntitySynchronizer.Listener.PercentageComplete
{
    internal class FormFieldHistoryPercentageCompleteProjectorEntityCreatedListener : IEntityCreatedListener<IFormFieldHistory>
    {
        private readonly ILogger _logger;
        private readonly Lazy<IInternalItemPercentageCompleteService<IForm>> _lazyInternalItemPercentageCompleteService;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IEntityConverter<RealmForm, IForm> _formEntityConverter;

        /// <summary>
        /// Fed by EntityCreated; the buffer subscription set up in the constructor is its only
        /// consumer.
        /// </summary>
        private ISubject<string> _formFieldHistorySubject;

        public FormFieldHistoryPercentageCompleteProjectorEntityCreatedListener(ILogger logger,
            Lazy<IInternalItemPercentageCompleteService<IForm>> lazyInternalItemPercentageCompleteService,
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IEntityConverter<RealmForm, IForm> formEntityConverter)
        {
            logger.AssertNotNull(nameof(logger));
            lazyInternalItemPercentageCompleteService.AssertNotNull(nameof(lazyInternalItemPercentageCompleteService));
            formEntityConverter.AssertNotNull(nameof(formEntityConverter));

            _logger = logger;
            _lazyInternalItemPercentageCompleteService = lazyInternalItemPercentageCompleteService;
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _formEntityConverter = formEntityConverter;

            _formFieldHistorySubject = new Subject<string>();
            // Buffer emits on every 500 ms tick even when nothing arrived, so the handler also
            // receives empty windows; five histories created within one tick arrive as one list of
            // five Ids.
            _formFieldHistorySubject.Buffer(TimeSpan.FromMilliseconds(500))
                .Subscribe(EvaluatePercentageCompleteAsync);
        }

        public void EntityCreated(IFormFieldHistory entity)
        {
            // Only the Id is kept; the entry is read again from the realm when the window closes,
            // so this call returns at once.
            _formFieldHistorySubject.OnNext(entity.Id);
        }

        private void EvaluatePercentageCompleteAsync(IEnumerable<string> formFieldIds)
        {
            // Skips the empty windows that Buffer produces on idle ticks, so no task starts and no
            // project context is fetched.
            if (!formFieldIds.Any())
            {
                return;
            }

            // Not awaited, so the buffer callback returns immediately and the next window is not
            // held up by this evaluation.
            Task.Run(async () =>
            {
                try
                {
                    // Fetched inside the task for each window, so each batch uses the project
                    // context current when it runs.
                    var projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);
                    var ids = formFieldIds.Distinct();
                    var forms = await projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                    {
                        // Several histories of one form collapse to that form: Ids h1 and h2 on
                        // form A plus h3 on form B yield forms A and B, so A is evaluated once.
                        // Ids with no stored history match nothing.
                        List<RealmForm> realmForms = Enumerable.DistinctBy(new ExtendedRealmQuery<RealmFormFieldHistory>(realm)
                            .Where(h => ids.Contains(h.Id))
                            .ToList()
                            .Select(h => h.Form), f => f.Id)
                            .ToList();

                        // Convert this curtain realm entity to entity in domain model.
                        List<IForm> formModels = new List<IForm>();
                        // One conversion context is shared by every form in the batch and disposed
                        // after all are converted; each result is waited on inside the realm
                        // callback, so only domain models leave the realm thread.
                        using (ConversionContext conversionContext = ConversionContext.CreateNew())
                        {
                            foreach (RealmForm form in realmForms)
                            {
                                formModels.Add(_formEntityConverter.Convert(form, conversionContext).ResolveAsync().Result);
                            }
                        }
                        return formModels;
                    });

                    var evaluationOption = new EvaluationOptions() { UseCache = false, CacheEvaluatedValue = true, NotifyPercentageCompleteChanged = true };
                    // All evaluations start together; if any fails, the awaited WhenAll throws
                    // into the catch below. The Lazy service is first resolved on the first window
                    // that reaches this line.
                    await Task.WhenAll(forms.Select(f => _lazyInternalItemPercentageCompleteService.Value.EvaluatePercentageCompleteAsync(f, evaluationOption)));
                }
                catch (Exception e)
                {
                    // Errors are logged and not rethrown, so later windows are still processed.
                    _logger.Error(e);
                }

            });
        }
    }
}
