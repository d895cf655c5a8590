/*
 * Computes an observable percentage complete for a process as a weighted average of its forms'
 * percentages. Each form template is weighted by its total field weighting from the projection
 * Realm. Stored percentages for inaccessible forms are merged with the live forms from
 * IFormService, and one entry is kept per form template. Live forms are then followed through the
 * form percentage service, and the process value is recomputed whenever any of them changes. The
 * stream emits null when there are no forms, no usable weightings, or no computed form
 * percentages.
 */
using Business.Context.Project;
using Business.Contract.Manager;
using Common.Extension;
using Business.Contract.Model.Form;
using Business.Contract.Model.Process;
using Business.Contract.Service.Form;
using Business.Contract.Service.ItemPercentageComplete;
using Business.Contract.Service.Process;
using Business.Extension.Context;
using Business.Extension.Projection.PercentageComplete;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Projection.PercentageComplete;
using Data.RealmDatabase.Query;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace Business.Service.Process
{
    internal class ProcessPercentageCompleteService : IProcessPercentageCompleteService
    {
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IFormPercentageCompleteService _formPercentageCompleteService;
        private readonly IFormService _formService;

        public ProcessPercentageCompleteService(
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IFormPercentageCompleteService formPercentageCompleteService,
            IFormService formService)
        {
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            formPercentageCompleteService.AssertNotNull(nameof(formPercentageCompleteService));
            formService.AssertNotNull(nameof(formService));

            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _formPercentageCompleteService = formPercentageCompleteService;
            _formService = formService;
        }

        public IObservable<double?> ObservePercentageComplete(IProcess process)
        {
            // Deferred so the project context, the forms subscription and the Realm read are
            // created anew for each subscriber instead of when this method is called.
            return Observable.Defer(() =>
            {
                var projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);

                var processFormsObservable = _formService.ObserveForms(process);

                // The Realm read emits once, so each later emission of the forms stream recomputes
                // against the same stored list.
                var combineFormPercentageCompleteAndFormsObservable = projectContext.ProjectRealmService
                    .ExecuteInRealmThreadAsync(realm =>
                    {
                        // Stored percentages for this process that have no IForm attached; a
                        // negative stored value means no percentage and becomes null.
                        return realm
                            .All<RealmInaccessibleFormPercentageComplete>()
                            .Where(x => x.ProcessId == process.Id)
                            .ToList()
                            .Select(x => new FormPercentageCompleteWrapper
                            {
                                FormTemplateId = x.FormTemplateId,
                                PercentageComplete = x.FormPercentageComplete < 0 ? (double?)null : x.FormPercentageComplete,
                                CreatedDate = x.CreatedDate,
                                ReceivedDate = x.ReceivedDate,
                                Form = null
                            })
                            .ToList();
                    })
                    .ToObservable()
                    .CombineLatest(processFormsObservable);

                // Each combined emission yields a new inner observable, and the trailing Switch
                // drops the previous inner subscription, so form percentage subscriptions always
                // belong to the latest form list.
                return combineFormPercentageCompleteAndFormsObservable.Select(x =>
                {
                    var formPercentageCompleteWrapper = x.Item1;
                    var processForms = x.Item2;

                    // build distinct list of FormPercentageCompleteWrapper, combining the existing form percentage completes, with the
                    // ones mapped from the form in case the existing ones are outdated, we take the form percentage complete that was last
                    // received
                    var formPercentageCompleteWrappers = formPercentageCompleteWrapper
                        .Concat(processForms
                            .Select(f => new FormPercentageCompleteWrapper
                            {
                                FormTemplateId = f.FormTemplate.Id,
                                PercentageComplete = null, // filled in later
                                CreatedDate = f.CreatedDate,
                                ReceivedDate = f.ReceivedDate,
                                Form = f
                            }))
                        .ToList()
                        .GroupBy(f => f.FormTemplateId)
                        .Select(g =>
                        {
                            // Keeps one entry per form template, so several forms of one template
                            // count once. Entries with no received date sort as MaxValue and win;
                            // otherwise the latest received date wins, then the latest created
                            // date. Example: a stored entry received at 10:00 loses to a live form
                            // not yet received.
                            return g
                                .OrderByDescending(i => i.ReceivedDate ?? DateTimeOffset.MaxValue)
                                .ThenByDescending(m => m.CreatedDate)
                                .FirstOrDefault();
                        })
                        .ToList();

                    // The empty case is wrapped in an observable because the outer Select yields
                    // observables that Switch flattens.
                    if (!formPercentageCompleteWrappers.Any())
                    {
                        return Observable.Return(default(double?)); // if the process has no forms
                    }

                    // Ids are already distinct after grouping and are materialised before the
                    // projection query captures them.
                    IEnumerable<string> formTemplateIds = formPercentageCompleteWrappers.Select(f => f.FormTemplateId).ToList();

                    // Synchronous read of the projection Realm. Templates not compatible with
                    // percentage complete map to null, templates without a projection are absent,
                    // and both later count as weight zero.
                    var formTemplateTotalFieldWeigthingMapping = projectContext.ProjectProjectionRealmService.ExecuteInRealmThread(realm =>
                    {
                        return new ExtendedRealmQuery<RealmItemTemplateTotalFieldWeightingProjection>(realm)
                            .Where(p => p.ItemTemplateType == "Form" && formTemplateIds.Contains(p.ItemTemplateId))
                            .ToDictionary(o => o.ItemTemplateId, r =>
                            {
                                if (!r.IsTemplateCompatibleWithPercentageComplete())
                                {
                                    return default(double?);
                                }

                                return r.TotalFieldWeighting;
                            });
                    });

                    // No template has a usable weighting, so there is nothing to weight by.
                    if (!formTemplateTotalFieldWeigthingMapping.Any(s => s.Value.HasValue))
                    {
                        return Observable.Return(default(double?));
                    }

                    // calculate the sum of the item weightings at the series level
                    // that is the sum of the item weightings of all unique form templates
                    var processTotalWeigthing = formTemplateIds.Aggregate(0.0, (acc, f) =>
                    {
                        // TryGetValue leaves null for a missing key, which adds 0. Example:
                        // weightings 3 for A, 1 for B and null for C give a total of 4.
                        formTemplateTotalFieldWeigthingMapping.TryGetValue(f, out var weigthing);

                        return acc + (weigthing ?? 0);
                    });

                    // if zero then something is a miscongifuration, probably none of the templates are configured
                    if (processTotalWeigthing <= 0)
                    {
                        return Observable.Return(default(double?));
                    }

                    var updateFormWrapperObservables = formPercentageCompleteWrappers
                        .Select(wrapper =>
                        {
                            // Only live forms carry an IForm; their percentage is followed through
                            // the form percentage service and each new value re-emits the wrapper.
                            // Stored entries emit once with their stored value.
                            if (wrapper.Form != null)
                            {
                                return _formPercentageCompleteService
                                    .ObservePercentageComplete(wrapper.Form)
                                    .Select(percentageComplete =>
                                    {
                                        // The wrapper is a struct, so this sets the lambda's own
                                        // copy, and that copy is what gets emitted.
                                        wrapper.PercentageComplete = percentageComplete;

                                        return wrapper;
                                    });
                            }

                            return Observable.Return(wrapper);
                        });

                    // CombineLatest emits only after every wrapper observable has produced a
                    // value, then again on each change; the sequence is never empty here because
                    // of the earlier check.
                    return Observable.CombineLatest(updateFormWrapperObservables)
                        .Select(updateFormWrappers =>
                        {
                            if (!updateFormWrappers.Any(p => p.PercentageComplete != null))
                            {
                                return default(double?); // no form percentages have been calculated
                            }

                            // Weighted against the total: A at 50 with weight 3 and B at 100 with
                            // weight 1 give 50*3/4 + 100*1/4 = 62.5. An entry without a percentage
                            // adds nothing, but its weight stays in the total.
                            var processPercentageComplete = updateFormWrappers
                                .Aggregate(0.0, (acc, p) =>
                                {
                                    if (p.PercentageComplete == null)
                                    {
                                        return acc;
                                    }

                                    formTemplateTotalFieldWeigthingMapping.TryGetValue(p.FormTemplateId, out var mappedWeigthing);
                                    var weigthing = mappedWeigthing ?? 0;

                                    return acc + (p.PercentageComplete.Value * weigthing) / processTotalWeigthing;
                                });

                            return (double?)processPercentageComplete;
                        });
                }).Switch();
            });
        }

        /// <summary>
        /// A value type, so each copy made by LINQ or a lambda is independent; Form is null for
        /// entries built from stored records.
        /// </summary>
        private struct FormPercentageCompleteWrapper
        {
            public string FormTemplateId { get; set; }
            public double? PercentageComplete { get; set; }
            public DateTimeOffset CreatedDate { get; set; }
            public DateTimeOffset? ReceivedDate { get; set; }
            public IForm Form { get; set; }
        }
    }
}
