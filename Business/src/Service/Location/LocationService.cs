/*
 * Manages locations placed on drawings in the current project's Realm database. It creates them
 * with tags, lists them and their tag titles, edits and deletes them, and streams the issues and
 * processes attached to one location. Every database access runs inside ExecuteInRealmThreadAsync,
 * with changes made inside realm.Write and Realm objects converted to contract entities through a
 * ConversionContext scoped to that callback. Create and update return an unresolved conversion
 * that is resolved with ResolveAsync after the callback ends; only then is the matching entity
 * listener notified. The observe methods re-run their whole query each time a children observer
 * reports a change under the location.
 */
using Business.Contract.Manager;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Business.Contract.Service.Location;
using Business.Helper;
using Business.Model;
using Business.Model.Entity.Process;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using Business.Service.ItemStatus;
using Common.Drawing;
using Common.Extension;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Remover;
using EntitySynchronizer.Contract.Listener;
using EntitySynchronizer.Contract.Observer;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

namespace Business.Service.Location
{
    internal partial class LocationService : AbstractProjectContextedService, ILocationService
    {
        /// <summary>
        /// Hands the context manager, project context provider and error tracking service to the
        /// base class, asserts the other collaborators are non-null, and keeps them in fields for
        /// the methods below.
        /// </summary>
        public LocationService(IBusinessContextManager businessContextManager, ICurrentProjectContextProvider currentProjectContextProvider, INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService, IEntityIdGenerator<ILocation> locationIdGenerator, IEntityConverter<RealmDrawing, IDrawing> drawingEntityConverter, IEntityConverter<RealmLocation, ILocation> locationEntityConverter, IEntityConverter<RealmIssue, IIssue> issueEntityConverter, IEntityConverter<RealmProcess, IProcess> processEntityConverter, IEntityConverter<RealmIssueStatus, IIssueStatus> issueStatusEntityConverter, IEntityConverter<RealmForm, IForm> formEntityConverter, IEntityConverter<RealmFormStatus, IFormStatus> formStatusEntityConverter, IEntityCreatedListener<ILocation> locationEntityCreatedListener, IEntityUpdatedListener<ILocation> locationEntityUpdatedListener, IEntityDeletedListener<ILocation> locationEntityDeletedListener, IRealmObjectRemover<RealmLocation> realmLocationRemover, IRealmObjectRemover<RealmLocationTag> realmLocationTagRemover, IChildrenObserver<IIssue> issueChildrenObserver, IChildrenObserver<IProcess> processChildrenObserver, IChildrenObserver<IIssueStatusHistory> issueStatusHistoryChildrenObserver, IChildrenObserver<IFormStatusHistory> formStatusHistoryChildrenObserver, IRealmProcessStatusEvaluator realmProcessStatusEvaluator, IRealmIssueStatusEvaluator realmIssueStatusEvaluator) : base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
        {
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            locationIdGenerator.AssertNotNull(nameof(locationIdGenerator));
            drawingEntityConverter.AssertNotNull(nameof(drawingEntityConverter));
            locationEntityConverter.AssertNotNull(nameof(locationEntityConverter));
            issueEntityConverter.AssertNotNull(nameof(issueEntityConverter));
            processEntityConverter.AssertNotNull(nameof(processEntityConverter));
            issueStatusEntityConverter.AssertNotNull(nameof(issueStatusEntityConverter));
            formEntityConverter.AssertNotNull(nameof(formEntityConverter));
            formStatusEntityConverter.AssertNotNull(nameof(formStatusEntityConverter));
            locationEntityCreatedListener.AssertNotNull(nameof(locationEntityCreatedListener));
            locationEntityUpdatedListener.AssertNotNull(nameof(locationEntityUpdatedListener));
            locationEntityDeletedListener.AssertNotNull(nameof(locationEntityDeletedListener));
            realmLocationRemover.AssertNotNull(nameof(realmLocationRemover));
            realmLocationTagRemover.AssertNotNull(nameof(realmLocationTagRemover));
            issueChildrenObserver.AssertNotNull(nameof(issueChildrenObserver));
            processChildrenObserver.AssertNotNull(nameof(processChildrenObserver));
            issueStatusHistoryChildrenObserver.AssertNotNull(nameof(issueStatusHistoryChildrenObserver));
            formStatusHistoryChildrenObserver.AssertNotNull(nameof(formStatusHistoryChildrenObserver));
            realmProcessStatusEvaluator.AssertNotNull(nameof(realmProcessStatusEvaluator));
            realmIssueStatusEvaluator.AssertNotNull(nameof(realmIssueStatusEvaluator));

            _locationIdGenerator = locationIdGenerator;
            _locationEntityConverter = locationEntityConverter;
            _realmLocationRemover = realmLocationRemover;
            _realmLocationTagRemover = realmLocationTagRemover;
            _locationEntityCreatedListener = locationEntityCreatedListener;
            _locationEntityUpdatedListener = locationEntityUpdatedListener;
            _locationEntityDeletedListener = locationEntityDeletedListener;
            _drawingEntityConverter = drawingEntityConverter;
            _issueEntityConverter = issueEntityConverter;
            _issueChildrenObserver = issueChildrenObserver;
            _processEntityConverter = processEntityConverter;
            _issueStatusEntityConverter = issueStatusEntityConverter;
            _formEntityConverter = formEntityConverter;
            _formStatusEntityConverter = formStatusEntityConverter;
            _processChildrenObserver = processChildrenObserver;
            _issueStatusHistoryChildrenObserver = issueStatusHistoryChildrenObserver;
            _formStatusHistoryChildrenObserver = formStatusHistoryChildrenObserver;
            _realmProcessStatusEvaluator = realmProcessStatusEvaluator;
            _realmIssueStatusEvaluator = realmIssueStatusEvaluator;
        }

        /// <summary>
        /// Creates one location on the given drawing, with a tag for each distinct tag title, and
        /// returns the resolved entity after the created listener has been told about it.
        /// </summary>
        public async Task<ILocation> AddLocationAsync(IDrawing drawing, LocationInfo locationInfo)
        {
            drawing.AssertNotNull(nameof(drawing));

            var locationUnresolved = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // The conversion context covers only this callback; the value from Convert is
                // resolved later with ResolveAsync, outside the realm thread.
                using(var conversionContext = ConversionContext.CreateNew())
                {
                    // Looked up in this realm so the new location links to the live Realm drawing
                    // rather than the contract entity.
                    var realmDrawing = realm.Find<RealmDrawing>(drawing.Id);
                    RealmLocation realmLocation = null;
                    // One timestamp is shared by the location and all its tags, so their
                    // CreatedDate values match.
                    var now = DateTimeOffset.Now;

                    // The location and its tags are added in a single write transaction, so they
                    // are committed together.
                    realm.Write(() =>
                    {
                        // A new location starts as NeedSync with no ClientId, ReceivedDate or
                        // SyncedDate. A null ExternalReference is stored as an empty string, and
                        // the creator user and team are taken from the current context.
                        realmLocation = new RealmLocation
                        {
                            Id = _locationIdGenerator.NewId(),
                            DrawingId = realmDrawing.Id,
                            Drawing = realmDrawing,
                            ClientId = null,
                            CreatedDate = now,
                            ExternalReference = locationInfo.ExternalReference ?? string.Empty,
                            ReceivedDate = null,
                            SyncedDate = null,
                            Title = locationInfo.Title,
                            X = locationInfo.Coordinates.X,
                            Y = locationInfo.Coordinates.Y,
                            CreatedByUser = realm.Find<RealmUser>(CurrentUser.Id),
                            CreatedByUserId = CurrentUser.Id,
                            CreatedByTeam = realm.Find<RealmTeam>(CurrentTeam.Id),
                            CreatedByTeamId = CurrentTeam.Id,
                            NeedSync = true
                        };
                        // The null-conditional test combined with == true skips tag creation both
                        // when Tags is null and when it is empty.
                        if(locationInfo.Tags?.Any()==true)
                        {
                            // Duplicate titles collapse here, so tags ["roof", "roof", "wall"]
                            // create two RealmLocationTag rows.
                            foreach(var tag in locationInfo.Tags.Distinct())
                            {
                                var realmLocationTag = new RealmLocationTag
                                {
                                    Id = IdHelper.GetNewId(),
                                    CreatedDate = now,
                                    SyncedDate = null,
                                    NeedSync = true,
                                    Location = realmLocation,
                                    LocationId = realmLocation.Id,
                                    Title = tag
                                };

                                // update:false adds rather than upserts, so an existing object
                                // with the same primary key is not overwritten.
                                realm.Add(realmLocationTag, update:false);
                            }
                        }
                        realm.Add(realmLocation, update:false);
                    });
                    // Converted while the Realm object is still live on this thread.
                    return _locationEntityConverter.Convert(realmLocation, conversionContext);
                }
            });
            // Resolution and the listener call happen after the write has committed, so listeners
            // only see a stored location.
            var location = await locationUnresolved.ResolveAsync();
            _locationEntityCreatedListener.EntityCreated(location);
            return location;
        }

        /// <summary>
        /// Pairs every location in the realm with its drawing; both are converted and resolved
        /// inside the realm callback.
        /// </summary>
        public Task<IEnumerable<ILocationAggregate>> GetAllLocationsAsync()
        {
            return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync<IEnumerable<ILocationAggregate>>(realm =>
            {
                // Materialized so the per-location conversion below works on a fixed snapshot.
                var allLocations = realm.All<RealmLocation>().ToList();
                using(var conversionContext = ConversionContext.CreateNew())
                {
                    // The trailing ToList forces every conversion to run now, while the conversion
                    // context is undisposed and the code is still on the realm thread; a lazy
                    // Select would run after both are gone.
                    return allLocations.Select(p => {
                        var location = ConvertAndResolveRealmEntity<RealmLocation, ILocation>(p, _locationEntityConverter, conversionContext);
                        var drawing = ConvertAndResolveRealmEntity<RealmDrawing, IDrawing>(p.Drawing, _drawingEntityConverter, conversionContext);
                        return (ILocationAggregate)new LocationAggregate(location, drawing);
                    }).ToList();
                }
            });
        }

        /// <summary>
        /// Returns tag titles across all locations with duplicates removed, so two locations each
        /// tagged "roof" yield one "roof".
        /// </summary>
        public Task<IEnumerable<string>> GetAllLocationTagsAsync()
        {
            return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync<IEnumerable<string>>(realm =>
            {
                // The projection and Distinct run in memory on the listed objects, not as a Realm
                // query.
                return realm.All<RealmLocationTag>().ToList().Select(t => t.Title).Distinct().ToList();
            });
        }

        /// <summary>
        /// Returns null when no location has this id or the location has no drawing. Otherwise the
        /// drawing is converted on the realm thread and resolved afterwards.
        /// </summary>
        public async Task<IDrawing> GetDrawingFromLocationAsync(string locationId)
        {
            var unresolveDrawing = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                var realmLocation = realm.Find<RealmLocation>(locationId);
                if(realmLocation?.Drawing == null)
                {
                    return null;
                }

                using(var conversionContext = ConversionContext.CreateNew())
                {
                    return _drawingEntityConverter.Convert(realmLocation.Drawing, conversionContext);
                }
            });
            // Covers both null cases returned from the callback, so ResolveAsync is never called
            // on null.
            if(unresolveDrawing == null)
            {
                return null;
            }

            return await unresolveDrawing.ResolveAsync();
        }

        /// <summary>
        /// Delegates to the id-based overload, so both give the same result for the same location.
        /// </summary>
        public Task<IDrawing> GetDrawingFromLocationAsync(ILocation location)
        {
            return GetDrawingFromLocationAsync(location.Id);
        }

        /// <summary>
        /// Emits the list of issues on the location, each with its drawing, location and current
        /// status. It emits once on subscription and again after each change to the location's
        /// issues or issue status histories.
        /// </summary>
        public IObservable<IEnumerable<ILocationIssueAggregate>> ObserveIssues(ILocation location, TimeSpan? throttling = null)
        {
            // Defer builds the change stream separately for each subscriber at subscribe time.
            return Observable.Defer(() =>
            {
                // Issue changes and issue status history changes are both reduced to Unit, because
                // any signal only means "query again".
                var updates = _issueChildrenObserver
                    .ObserveChildrenOf<ILocation>(location)
                    .Select(_ => Unit.Default)
                    .Merge(_issueStatusHistoryChildrenObserver.ObserveChildrenOf<ILocation>(location).Select(_ => Unit.Default));
                // Throttle emits only after a quiet period, so with 500 ms a burst of changes less
                // than 500 ms apart causes one query after the burst ends.
                if(throttling.HasValue)
                {
                    updates = updates.Throttle(throttling.Value);
                }
                // StartWith gives subscribers an immediate first list. Switch drops the result of
                // an older query when a newer signal has started another, so stale lists are not
                // emitted after fresh ones.
                return updates.StartWith(Unit.Default)
                    .Select(a => CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                    {
                        using(var conversionContext = ConversionContext.CreateNew())
                        {
                            // LocationId is filtered by the Realm query; the Location != null
                            // check runs in memory after ToList and drops issues whose location
                            // link is empty.
                            return realm.All<RealmIssue>()
                                .Where(c => c.LocationId == location.Id)
                                .ToList()
                                .Where(i=>i.Location!=null)
                                .Select(i =>
                                {
                                    var drawing = ConvertAndResolveRealmEntity<RealmDrawing, IDrawing>(i.Drawing, _drawingEntityConverter, conversionContext);
                                    var convertedLocation = ConvertAndResolveRealmEntity<RealmLocation, ILocation>(i.Location, _locationEntityConverter, conversionContext);
                                    var issue = ConvertAndResolveRealmEntity<RealmIssue, IIssue>(i, _issueEntityConverter, conversionContext);
                                    // The status comes from the evaluator applied to the Realm
                                    // issue; its IssueStatus is then converted for the aggregate.
                                    var status = _realmIssueStatusEvaluator.EvaluateStatus(i);
                                    var issueStatus = ConvertAndResolveRealmEntity<RealmIssueStatus, IIssueStatus>(status.IssueStatus, _issueStatusEntityConverter, conversionContext);
                                    return (ILocationIssueAggregate)new LocationIssueAggregate(convertedLocation, drawing, issue, issueStatus);
                                }).ToList();
                        }
                    })
                    .ToObservable())
                    .Switch();
            });
        }

        /// <summary>
        /// Emits the list of processes on the location, each with its drawing, location and a
        /// virtual status. It has the same subscribe, throttle, StartWith and Switch behaviour as
        /// ObserveIssues, but it is driven by process and form status history changes.
        /// </summary>
        public IObservable<IEnumerable<ILocationProcessAggregate>> ObserveProcesses(ILocation location, TimeSpan? throttling = null)
        {
            return Observable.Defer(() =>
            {
                var updates = _processChildrenObserver
                    .ObserveChildrenOf<ILocation>(location)
                    .Select(_ => Unit.Default)
                    .Merge(_formStatusHistoryChildrenObserver.ObserveChildrenOf<ILocation>(location).Select(_ => Unit.Default));
                // With a value, a burst of changes produces one query after the quiet period;
                // without one, every signal triggers a query.
                if(throttling.HasValue)
                {
                    updates = updates.Throttle(throttling.Value);
                }
                return updates.StartWith(Unit.Default)
                    .Select(a => CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                    {
                        using(var conversionContext = ConversionContext.CreateNew())
                        {
                            // As in ObserveIssues, filtering by LocationId happens in Realm, and
                            // processes with a null Location link are then dropped in memory.
                            return realm.All<RealmProcess>()
                                .Where(c => c.LocationId == location.Id)
                                .ToList()
                                .Where(p => p.Location!=null)
                                .Select(p =>
                                {
                                    var drawing = ConvertAndResolveRealmEntity<RealmDrawing, IDrawing>(p.Drawing, _drawingEntityConverter, conversionContext);
                                    var realmLocation = ConvertAndResolveRealmEntity<RealmLocation, ILocation>(p.Location, _locationEntityConverter, conversionContext);
                                    var process = ConvertAndResolveRealmEntity<RealmProcess, IProcess>(p, _processEntityConverter, conversionContext);
                                    // The evaluator inspects the Realm process to find its
                                    // relevant form status history and significant form.
                                    var status = _realmProcessStatusEvaluator.EvaluateStatus(p);
                                    // Stays null when the evaluator yields no form status history
                                    // or no form status on it, so consumers must accept a process
                                    // without a virtual status.
                                    IProcessVirtualStatus virtualStatus = null;
                                    if(status.FormStatusHistory?.FormStatus != null)
                                    {
                                        var formStatus = ConvertAndResolveRealmEntity<RealmFormStatus, IFormStatus>(status.FormStatusHistory.FormStatus, _formStatusEntityConverter, conversionContext);
                                        // The form part is optional; a virtual status can carry a
                                        // form status with a null form.
                                        var form = status.SignificantForm != null ? ConvertAndResolveRealmEntity<RealmForm, IForm>(status.SignificantForm, _formEntityConverter, conversionContext) : null;
                                        virtualStatus = new ProcessVirtualStatus(formStatus, form);
                                    }

                                    return (ILocationProcessAggregate)new LocationProcessAggregate(realmLocation, drawing, process, virtualStatus);
                                }).ToList();
                        }
                    }))
                    .Switch();
            });
        }

        /// <summary>
        /// Deletes a location only when it has no issues and no processes attached. The removal
        /// runs through the location remover inside a write transaction, and the passed entity is
        /// then given to the deleted listener.
        /// </summary>
        public async Task RemoveLocationAsync(ILocation location)
        {
            location.AssertNotNull(nameof(location));

            await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                var realmLocation = realm.Find<RealmLocation>(location.Id);
                // Checked before the write, so a location with any child issue or process is left
                // untouched when this throws.
                if(realmLocation.Issues.Any() || realmLocation.Processes.Any())
                {
                    throw new Exception("Cannot delete a location with child entities attached!");
                }
                realm.Write(() => _realmLocationRemover.Remove(realm, realmLocation));
            });
            _locationEntityDeletedListener.EntityDeleted(location);
        }

        /// <summary>
        /// Applies a partial update in which each null field of locationInfo leaves the stored
        /// value unchanged. It then converts the location after the write commits, resolves it, and
        /// notifies the updated listener.
        /// </summary>
        public async Task<ILocation> UpdateLocationAsync(ILocation location, LocationUpdateInfo locationInfo)
        {
            location.AssertNotNull(nameof(location));

            var updatedLocationUnresolved = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                using(var conversionContext = ConversionContext.CreateNew())
                {
                    var realmLocation = realm.Find<RealmLocation>(location.Id);
                    var now = DateTimeOffset.Now;

                    realm.Write(()=>
                    {
                        // Coordinates are replaced only as a pair; without a value, X and Y keep
                        // their stored values.
                        if(locationInfo.Coordinates.HasValue)
                        {
                            var coords = locationInfo.Coordinates.Value;
                            realmLocation.X = coords.X;
                            realmLocation.Y = coords.Y;
                        }

                        var title = locationInfo.Title;
                        if(title != null)
                        {
                            realmLocation.Title = title;
                        }

                        var externalReference = locationInfo.ExternalReference;
                        // Only a non-null reference reaches this branch, so the stored value is
                        // replaced but never cleared through null.
                        if(externalReference != null)
                        {
                            realmLocation.ExternalReference = externalReference ?? string.Empty;
                        }

                        // A null Tags leaves the tags alone, while an empty collection removes
                        // every tag on the location.
                        if(locationInfo.Tags != null)
                        {
                            var newTags = new HashSet<string>(locationInfo.Tags.Distinct().ToList());
                            var actualRealmTags = realm.All<RealmLocationTag>().Where(t => t.LocationId == location.Id).ToList();
                            // Captured before any removal. Removed titles are never in newTags, so
                            // the add loop below is unaffected by the removals.
                            var actualTags = new HashSet<string>(actualRealmTags.Select(t => t.Title).Distinct());

                            // Reconciles by title: with existing {a, b} and new {b, c}, tag a is
                            // removed, c is added, and b keeps its Id and CreatedDate.
                            foreach(var realmTag in actualRealmTags)
                            {
                                if(!newTags.Contains(realmTag.Title))
                                {
                                    _realmLocationTagRemover.Remove(realm, realmTag);
                                }
                            }

                            // Only titles missing from the location get a new row, so reapplying
                            // the same tag list writes nothing.
                            foreach(var newTag in newTags)
                            {
                                if(!actualTags.Contains(newTag))
                                {
                                    var realmLocationTag = new RealmLocationTag
                                    {
                                        Id = IdHelper.GetNewId(),
                                        CreatedDate = now,
                                        SyncedDate = null,
                                        NeedSync = true,
                                        Location = realmLocation,
                                        LocationId = realmLocation.Id,
                                        Title = newTag
                                    };
                                    realm.Add(realmLocationTag, update:false);
                                }
                            }
                        }
                    });
                    // Converted after the write transaction so the result reflects the applied
                    // changes.
                    return _locationEntityConverter.Convert(realmLocation, conversionContext);
                }
            });
            var updatedLocation = await updatedLocationUnresolved.ResolveAsync();
            _locationEntityUpdatedListener.EntityUpdated(updatedLocation);
            return updatedLocation;
        }

        private partial class LocationAggregate : BaseAggregate<ILocation>, ILocationAggregate
        {
            /// <summary>
            /// The root entity goes to the base aggregate and is also exposed as Location,
            /// alongside the drawing it sits on.
            /// </summary>
            public LocationAggregate(ILocation rootEntity, IDrawing drawing) : base(rootEntity)
            {
                Location = rootEntity;
                Drawing = drawing;
            }
        }

        private partial class LocationInfoAggregate : LocationAggregate, ILocationInfoAggregate
        {
            /// <summary>
            /// Adds an issue count supplied by the caller to a location and drawing pair.
            /// </summary>
            public LocationInfoAggregate(ILocation rootEntity, IDrawing drawing, int issueCount) : base(rootEntity, drawing)
            {
                IssueCount = issueCount;
            }
        }

        private partial class LocationProcessAggregate : LocationAggregate, ILocationProcessAggregate
        {
            /// <summary>
            /// Pairs a process with its location and drawing; the virtual status may be null when
            /// ObserveProcesses found no form status.
            /// </summary>
            public LocationProcessAggregate(ILocation location, IDrawing drawing, IProcess process, IProcessVirtualStatus processVirtualStatus) : base(location, drawing)
            {
                Process = process;
                LatestProcessVirtualStatus = processVirtualStatus;
            }
        }

        private partial class LocationIssueAggregate : LocationAggregate, ILocationIssueAggregate
        {
            /// <summary>
            /// Pairs an issue with its location, drawing and the status that the issue status
            /// evaluator chose as its current one.
            /// </summary>
            public LocationIssueAggregate(ILocation location, IDrawing drawing, IIssue issue, IIssueStatus latestIssueStatus) : base(location, drawing)
            {
                Issue = issue;
                LatestIssueStatus = latestIssueStatus;
            }
        }
    }
}
