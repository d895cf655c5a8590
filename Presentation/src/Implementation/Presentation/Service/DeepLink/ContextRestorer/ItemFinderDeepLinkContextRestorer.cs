/*
 * Restores an item finder deep link by opening either the issue finder or the process finder for
 * the subcategory the link names. The subcategory is looked up among the profiled subcategories
 * that ICategoryService returns and turned into FinderOptions. Its SubcategoryType then decides
 * which view model factory the modal presentation uses.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Service.Category;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Service.DeepLink.Context;
using Presentation.ViewModel.Finder;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Category;

namespace Presentation.Implementation.Presentation.Service.DeepLink.ContextRestorer
{
    public class ItemFinderDeepLinkContextRestorer : BaseDeepLinkContextRestorer<IItemFinderDeepLinkContext>
    {
        private readonly ICategoryService _categoryService;
        /// <summary>
        /// Both finder factories take the same nullable FinderOptions built from the subcategory,
        /// and only one of them is used per restore.
        /// </summary>
        private readonly Func<FinderOptions?, IssueFinderViewModel> _issueFinderViewModelFactory;
        private readonly Func<FinderOptions?, ProcessFinderViewModel> _processFinderViewModelFactory;

        public ItemFinderDeepLinkContextRestorer(
            ILogger logger,
            INavigationService navigationService,
            ICategoryService categoryService,
            Func<FinderOptions?, IssueFinderViewModel> issueFinderViewModelFactory,
            Func<FinderOptions?, ProcessFinderViewModel> processFinderViewModelFactory)
            : base(logger, navigationService)
        {
            categoryService.AssertNotNull(nameof(categoryService));
            issueFinderViewModelFactory.AssertNotNull(nameof(issueFinderViewModelFactory));
            processFinderViewModelFactory.AssertNotNull(nameof(processFinderViewModelFactory));

            _categoryService = categoryService;
            _issueFinderViewModelFactory = issueFinderViewModelFactory;
            _processFinderViewModelFactory = processFinderViewModelFactory;
        }

        public override async Task RestoreContextAsync(IItemFinderDeepLinkContext deepLinkContext)
        {
            if (string.IsNullOrEmpty(deepLinkContext.SubcategoryId))
            {
                throw new Exception("Subcategory Id should be set");
            }
            // The whole profiled list is fetched and scanned, and the first entry whose Id equals
            // the link's id is taken. Only subcategories in that list can be opened, and duplicate
            // ids resolve to the first match.
            ISubcategory profiledSubcategory = (await _categoryService.GetAllProfiledSubcategoriesAsync())
                .FirstOrDefault(s => s.Id == deepLinkContext.SubcategoryId);
            if (profiledSubcategory == null)
            {
                throw new Exception($"Subcategory not found [Id: {deepLinkContext.SubcategoryId}]");
            }

            // The options are built before the type is checked, so they are computed even when the
            // default branch then throws.
            FinderOptions? finderOptions = FinderOptions.From(profiledSubcategory, true);
            // Issue maps to the issue finder and Process to the process finder. Any other
            // SubcategoryType value throws, with that value in the message, even though the lookup
            // succeeded.
            switch (profiledSubcategory.SubcategoryType)
            {
                case SubcategoryType.Issue:
                    await NavigationService.PresentModalAsync(() =>
                    {
                        return _issueFinderViewModelFactory(finderOptions);
                    }, true);
                    break;
                case SubcategoryType.Process:
                    await NavigationService.PresentModalAsync(() =>
                    {
                        return _processFinderViewModelFactory(finderOptions);
                    }, true);
                    break;
                default:
                    throw new Exception($"Incompatible SubcategoryType {profiledSubcategory.SubcategoryType}");
            }
        }
    }
}
