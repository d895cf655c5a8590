/*
 * Reads subcategories from the current project's Realm database and turns them into business
 * ISubcategory objects. One method returns every stored subcategory. The other returns only those
 * reached from a current issue or process profile through its template code, and only where that
 * code's newest template version is still current. Both methods convert the batch inside a single
 * realm-thread callback with one conversion context, then await each item's ResolveAsync outside
 * it and gather the results with Task.WhenAll.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model.Category;
using Business.Contract.Service.Category;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using JetBrains.Annotations;
using Common.Collection;
using Data.RealmDatabase.Model.Category;

namespace Business.Service.Category
{
    // Before System.Linq, whose DistinctBy would hide this one.
    using Common.Extension;

    internal class CategoryService : AbstractProjectContextedService, ICategoryService
    {
        private readonly IEntityConverter<RealmSubcategory, ISubcategory> _subcategoryEntityConverter;

        public CategoryService([NotNull] IBusinessContextManager businessContextManager,
            [NotNull] ICurrentProjectContextProvider currentProjectContextProvider,
            [NotNull] INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
            [NotNull] IEntityConverter<RealmSubcategory, ISubcategory> subcategoryEntityConverter)
            : base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
        {
            subcategoryEntityConverter.AssertNotNull(nameof(subcategoryEntityConverter));

            _subcategoryEntityConverter = subcategoryEntityConverter;
        }

        public async Task<System.Collections.Generic.IEnumerable<ISubcategory>> GetAllProfiledSubcategoriesAsync()
        {
            // Task.WhenAll returns its results in the order of the tasks it was given, so the
            // output matches the order in which the callback converted the subcategories.
            return await Task.WhenAll((await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // For each code the newest version wins (latest ReceivedDate, then latest
                // CreatedDate), and the code is dropped if that version is not Current. Example:
                // code A has a version received at time 1 (Current) and one at time 2 (not
                // Current); version 2 wins, fails the filter, and A vanishes, so profiles that use
                // A add nothing. Grouping makes the codes unique, so ToDictionary cannot meet a
                // duplicate key.
                var realmIssueTemplatesDic =
                    realm.All<Data.RealmDatabase.Model.Issue.RealmIssueTemplate>()
                        .ToList()
                        .GroupBy(template => template.Code)
                        .Select(group => group.OrderByDescending(t => t.ReceivedDate).ThenByDescending(t => t.CreatedDate).FirstOrDefault())
                        .Where(template => template.Current)
                        .ToDictionary(template => template.Code);

                // Current is filtered in the Realm query before ToList. Several profiles that
                // share one template contribute it only once, through DistinctBy on the template
                // Id.
                var issueSubcategories = realm.All<Data.RealmDatabase.Model.Issue.RealmIssueProfile>()
                    .Where(profile => profile.Current)
                    .ToList()
                    .Where(p => realmIssueTemplatesDic.ContainsKey(p.IssueTemplateCode))
                    .Select(p => realmIssueTemplatesDic[p.IssueTemplateCode])
                    .DistinctBy(p => p.Id)
                    .Select(t => t.Subcategory)
                    .ToList();

                // Same newest-and-current selection, applied to process templates.
                var realmProcessTemplatesDic =
                    realm.All<Data.RealmDatabase.Model.Process.RealmProcessTemplate>()
                        .ToList()
                        .GroupBy(template => template.Code)
                        .Select(group => group.OrderByDescending(t => t.ReceivedDate).ThenByDescending(t => t.CreatedDate).FirstOrDefault())
                        .Where(template => template.Current)
                        .ToDictionary(template => template.Code);

                var processSubcategories = realm.All<Data.RealmDatabase.Model.Process.RealmProcessProfile>()
                        .Where(profile => profile.Current)
                        .ToList()
                        .Where(p => realmProcessTemplatesDic.ContainsKey(p.ProcessTemplateCode))
                        .Select(p => realmProcessTemplatesDic[p.ProcessTemplateCode])
                        .DistinctBy(p => p.Id)
                        .Select(t => t.Subcategory)
                        .ToList();

                // Issue and process templates may share a subcategory. Distinct by Id keeps the
                // first occurrence, so issue-derived entries come before process-derived ones.
                var realmSubcategories = issueSubcategories.Concat(processSubcategories).Distinct(LambdaEqualityComparer.Create<RealmSubcategory, string>(s => s.Id)).ToList();

                // The context is disposed when the callback returns, which is before ResolveAsync
                // runs on the converted items.
                using (var converstionContext = ConversionContext.CreateNew())
                {
                    return realmSubcategories
                        .Select(t => _subcategoryEntityConverter.Convert(t, converstionContext))
                        .ToList();
                }
            }))
                .Select(async u => await u.ResolveAsync()));
        }

        public async Task<System.Collections.Generic.IEnumerable<ISubcategory>> GetAllSubcategoriesAsync()
        {
            return await Task.WhenAll((await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // No profile or template filtering here: every stored subcategory is converted.
                var realmSubcategories = realm.All<RealmSubcategory>().ToList();

                using (var converstionContext = ConversionContext.CreateNew())
                {
                    return realmSubcategories
                        .Select(t => _subcategoryEntityConverter.Convert(t, converstionContext))
                        .ToList();
                }
            }))
                .Select(async u => await u.ResolveAsync()));
        }
    }
}
