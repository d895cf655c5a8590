/*
 * Supplies a location picker with drawings, and with the drawing locations where the current item
 * profile may be created. ObserveDrawings fetches every drawing once and pairs each with its
 * default flag. ObserveLocations turns each list the drawing service emits for a drawing into
 * option view models, keeping only locations that pass a permission check. That check builds a
 * permission context from the location's drawing and location. It then asks the location
 * permission service for the filter tied to the create action that matches the profile kind, issue
 * or process.
 */
using Business.Contract.Service.Drawing;
using Business.Contract.Service.Permission.Location;
using Common.Extension;
using Presentation.Contract.Helper.Permission;
using Presentation.ViewModel.Item.Profile;
using Presentation.ViewModel.Picker.Location;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.Picker.Location
{
    public class ItemCreationLocationOnDrawingPickerViewModelDelegate : ILocationOnDrawingPickerViewModelDelegate
    {
        private readonly IDrawingService _drawingService;
        private readonly ILocationPermissionService _locationPermissionService;
        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly IItemProfile _itemProfile;

        public ItemCreationLocationOnDrawingPickerViewModelDelegate(IDrawingService drawingService, ILocationPermissionService locationPermissionService, IPermissionContextHelper permissionContextHelper, IItemProfile itemProfile)
        {
            drawingService.AssertNotNull(nameof(drawingService));
            locationPermissionService.AssertNotNull(nameof(locationPermissionService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            itemProfile.AssertNotNull(nameof(itemProfile));

            _drawingService = drawingService;
            _locationPermissionService = locationPermissionService;
            _permissionContextHelper = permissionContextHelper;
            _itemProfile = itemProfile;
        }

        /// <summary>
        /// Emits once, when the fetch completes, and then completes; the flag in each pair is the
        /// drawing's IsDefault value, so a caller can preselect that drawing.
        /// </summary>
        public IObservable<IEnumerable<(global::Business.Contract.Service.Drawing.IDrawingAggregate, bool)>> ObserveDrawings()
            => _drawingService.GetAllDrawingsAsync()
                .ToObservable()
                .Select(aggs => aggs.Select(agg => (agg, agg.Drawing.IsDefault)).ToList());

        public IObservable<IEnumerable<LocationOptionViewModel>> ObserveLocations(global::Business.Contract.Model.Drawing.IDrawing drawing)
        {
            // The permission filter runs for every location each time the service emits a new
            // list, because ToList materialises the result inside Select.
            return _drawingService.ObserveLocations(drawing).Select(aggs => aggs
                .Where(agg =>
                {
                    // The context is disposed after each location's check, so it lasts only for
                    // that single evaluation.
                    using (var context = _permissionContextHelper
                        .CaptureContext()
                        .With(agg.Drawing)
                        .With(agg.Location))
                    {
                        switch (_itemProfile)
                        {
                            case IIssueItemProfile issueItemProfile:
                                // Waits for the first filter function the permission service emits
                                // and applies it directly to the issue profile; a true result
                                // keeps the location.
                                return _locationPermissionService
                                    .ActionOptionFilter<global::Business.Contract.Model.Issue.IIssueProfile>(
                                        global::Business.Contract.Model.Permission.Location
                                            .LocationPermissionAction.CreateIssue,
                                        context)
                                    .FirstAsync().GetAwaiter().GetResult()(issueItemProfile.IssueProfile);
                            case IProcessItemProfile processItemProfile:
                                return _locationPermissionService
                                    .ActionOptionFilter<global::Business.Contract.Model.Process.IProcessProfile>(
                                        global::Business.Contract.Model.Permission.Location
                                            .LocationPermissionAction.CreateProcess,
                                        context)
                                    .FirstAsync().GetAwaiter().GetResult()(processItemProfile.ProcessProfile);
                            // Profiles that are neither the issue nor the process kind keep no
                            // locations, so the emitted list is empty.
                            default:
                                return false;
                        }
                    }
                })
                .Select(agg => new LocationOptionViewModel(agg.Drawing, agg.Location)).ToList()
            );
        }
    }
}
