/*
 * Produces the profile options a user can pick when creating an item in a subcategory. For Issue
 * or Process subcategories it fetches the creatable profile aggregates and filters them through a
 * location permission filter when a permission context was given. It then wraps each remaining
 * aggregate in an item profile and option view model; any other subcategory type yields one empty
 * sequence.
 */
using Business.Contract.Model.Category;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Permission.Location;
using Business.Contract.Model.Process;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Permission.Location;
using Business.Contract.Service.Permission.PermissionContext;
using Business.Contract.Service.Process;
using Common.Extension;
using Presentation.Contract.Icon;
using Presentation.Implementation.Presentation.ViewModel.Item.Profile;
using Presentation.ViewModel.Picker.Item.Profile;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.Picker.Item.Profile
{
    public class SubcategoryItemProfilePickerViewModelDelegate
        : IItemProfilePickerViewModelDelegate
    {
        private readonly IIssueService _issueService;
        private readonly IProcessService _processService;
        private readonly IFontBasedIconFactory _fontBasedIconFactory;
        private readonly ILocationPermissionService _locationPermissionService;
        private readonly ISubcategory _subcategory;
        /// <summary>
        /// Optional: when null, no permission filtering is applied and every creatable profile is
        /// offered.
        /// </summary>
        private readonly IGlobalPermissionContext _permissionContext;

        public SubcategoryItemProfilePickerViewModelDelegate(IIssueService issueService, IProcessService processService, IFontBasedIconFactory fontBasedIconFactory, ILocationPermissionService locationPermissionService, ISubcategory subcategory, IGlobalPermissionContext permissionContext = null)
        {
            issueService.AssertNotNull(nameof(issueService));
            processService.AssertNotNull(nameof(processService));
            fontBasedIconFactory.AssertNotNull(nameof(fontBasedIconFactory));
            locationPermissionService.AssertNotNull(nameof(locationPermissionService));
            subcategory.AssertNotNull(nameof(subcategory));

            _issueService = issueService;
            _processService = processService;
            _fontBasedIconFactory = fontBasedIconFactory;
            _locationPermissionService = locationPermissionService;
            _subcategory = subcategory;
            _permissionContext = permissionContext;
        }

        public IObservable<IEnumerable<BaseItemProfileOptionViewModel>> ObserveProfileOptions()
        {
            if (_subcategory.SubcategoryType == SubcategoryType.Issue)
            {
                // With a context, the filter comes from the location permission service for the
                // CreateIssue action; without one, a single predicate that accepts every profile
                // is emitted, so CombineLatest below still has a value to pair with.
                var issueActionFilterObservable = _permissionContext != null
                    ? _locationPermissionService.ActionOptionFilter<IIssueProfile>(
                        LocationPermissionAction.CreateIssue, _permissionContext)
                    : Observable.Return<Func<IIssueProfile, bool>>(_ => true);

                // The task becomes a one-shot observable, and a failed fetch surfaces as an error.
                // CombineLatest emits nothing until both it and the filter have produced a value,
                // then reruns the projection over the same aggregates each time the filter emits
                // again. For aggregates A, B and C where the filter admits A and C, the result is
                // a list of two option view models. ToList builds each result once per emission.
                return _issueService
                    .GetCreatableIssueProfilesAggregateAsync(_subcategory)
                    .ToObservable()
                    .CombineLatest(issueActionFilterObservable, (agg, filter) =>
                        agg
                        .Where(agg => filter(agg.IssueProfile))
                        .Select(agg =>
                            new IssueProfileOptionViewModel(
                                new IssueItemProfile(_subcategory, agg, _fontBasedIconFactory), agg))
                        .ToList());
            }
            else if (_subcategory.SubcategoryType == SubcategoryType.Process)
            {
                // Same pattern as the issue branch, using the CreateProcess action and process
                // profiles.
                var processActionFilterObservable = _permissionContext != null
                    ? _locationPermissionService.ActionOptionFilter<IProcessProfile>(
                        LocationPermissionAction.CreateProcess, _permissionContext)
                    : Observable.Return<Func<IProcessProfile, bool>>(_ => true);

                return _processService
                    .GetCreatableProcessProfilesAggreagteAsync(_subcategory)
                    .ToObservable()
                    .CombineLatest(processActionFilterObservable, (agg, filter) =>
                        agg
                        .Where(agg => filter(agg.ProcessProfile))
                        .Select(agg =>
                            new ProcessProfileOptionViewModel(
                                new ProcessItemProfile(_subcategory, agg, _fontBasedIconFactory), agg))
                        .ToList());
            }

            // Subcategory types other than Issue and Process get a single empty sequence rather
            // than an error or no emission at all.
            return Observable.Return(Enumerable.Empty<BaseItemProfileOptionViewModel>());
        }
    }
}
