/*
 * Builds, for one item, a timeline of state snapshots from its status-history and field-history
 * records stored in Realm, and republishes the whole timeline whenever the item changes.
 * ObserveStateSnapshots listens to a change stream that a subclass supplies and recomputes on the
 * project's Realm thread. Each recomputation merges the two history lists by date into raw
 * snapshots, then converts every raw Realm record into business entities through the injected
 * converters. Subclasses provide the change stream and the three record lists through the abstract
 * members, wrapping their Realm objects in the nested wrapper interfaces. Each status change gets
 * a snapshot of its own, while field changes by the same user and team within a grouping window
 * share one.
 */
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Model;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.ItemHistory;
using Business.Extension;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using Common.Extension;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;

namespace Business.Service.ItemHistory
{
    /// <summary>
    /// The two Realm type parameters are the stored forms of the status and field histories. They
    /// are converted into TStatusHistory and TItemFieldHistory only after the whole timeline has
    /// been built.
    /// </summary>
    internal abstract class BaseItemHistoryService<TItem, TStatusHistory, TItemFieldHistory, TRealmStatusHistory, TRealmFieldHistory> : IItemHistoryService<TItem, TStatusHistory, TItemFieldHistory>
        where TItem : class, IEntity
        where TStatusHistory : class, IEntity
        where TItemFieldHistory : class, IEntity
        where TRealmStatusHistory : class, IRealmObjectBase, Data.RealmDatabase.Model.IRealmEntity
        where TRealmFieldHistory : class, IRealmObjectBase, Data.RealmDatabase.Model.IRealmEntity
    {
        /// <summary>
        /// Used together with the provider below to resolve the project context on every
        /// recomputation, not once at construction.
        /// </summary>
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;

        /// <summary>
        /// Converters turn the raw Realm user, team and history objects into business entities.
        /// They are called only in the final conversion pass, inside a shared conversion context.
        /// </summary>
        private readonly IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> _teamEntityConverter;
        private readonly IEntityConverter<TRealmStatusHistory, TStatusHistory> _statusHistoryEntityConverter;
        private readonly IEntityConverter<TRealmFieldHistory, TItemFieldHistory> _fieldHistoryEntityConverter;

        protected BaseItemHistoryService(
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> userEntityConverter,
            IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> teamEntityConverter,
            IEntityConverter<TRealmStatusHistory, TStatusHistory> statusHistoryEntityConverter,
            IEntityConverter<TRealmFieldHistory, TItemFieldHistory> fieldHistoryEntityConverter)
        {
            // Every dependency is checked before any field is assigned, so a partly initialized
            // service is never produced.
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));
            statusHistoryEntityConverter.AssertNotNull(nameof(statusHistoryEntityConverter));
            fieldHistoryEntityConverter.AssertNotNull(nameof(fieldHistoryEntityConverter));

            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
            _statusHistoryEntityConverter = statusHistoryEntityConverter;
            _fieldHistoryEntityConverter = fieldHistoryEntityConverter;
        }

        /// <summary>
        /// Emits the full list of converted snapshots once at subscription and again after each
        /// item change. snapshotGroupingTimeSpan decides how far apart two field changes may be and
        /// still share a snapshot. Older results are discarded in favor of the latest one.
        /// </summary>
        public IObservable<IReadOnlyList<IItemStateSnapshot<TStatusHistory, TItemFieldHistory>>> ObserveStateSnapshots(TItem item, TimeSpan snapshotGroupingTimeSpan, TimeSpan? throttling = null)
        {
            var itemChanges = ObserveItemChanges(item);

            // Throttle holds a notification back until the stream has been quiet for the given
            // period. Because it is applied before StartWith, the initial computation is not
            // delayed.
            if (throttling.HasValue)
            {
                itemChanges = itemChanges.Throttle(throttling.Value);
            }

            // StartWith makes the first computation run immediately, without waiting for a change.
            // Each notification starts a fresh computation on the Realm thread, and Switch keeps
            // only the output of the most recent one.
            return
                itemChanges
                    .StartWith(Unit.Default)
                    .Select(_ => _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService.ExecuteInRealmThreadAsync<IReadOnlyList<IItemStateSnapshot<TStatusHistory, TItemFieldHistory>>>(realm =>
                    {
                        // All three lists come from the subclass for the same realm instance, and
                        // the wrappers are read only inside this callback.
                        var realmStatuses = GetRealmStatuses(realm, item);
                        var realmFieldTemplates = GetRealmFieldTemplates(realm, item);
                        var realmFieldHistories = GetRealmFieldHistories(realm, item);

                        // The merge below compares only the heads of these two queues, so the
                        // interleaving follows each list's own order; entries are never re-sorted
                        // here.
                        var statusesToProcess = new Queue<IRealmStatusHistoryWrapper>(realmStatuses);
                        var fieldHistoriesToProcess = new Queue<IRealmFieldHistoryWrapper>(realmFieldHistories);

                        var snapshots = new List<RealmStateSnapshot>();

                        RealmStateSnapshot snapshot = null;

                        // Field histories are bucketed per template id, keeping the order of the
                        // source list inside each bucket.
                        var fieldHistoriesGroupedByFieldTemplate =
                            realmFieldHistories
                                .GroupBy(h => h.FieldTemplateId)
                                .ToDictionary(
                                    g => g.Key,
                                    g => g.ToList());

                        // Gives a starting value per template: for fields that are neither
                        // editable nor computable, the last history in list order; for all other
                        // templates, null. A duplicate template id would make ToDictionary throw.
                        var defaultFieldHistories =
                            realmFieldTemplates
                                .ToDictionary(
                                    t => t.Id,
                                    t =>
                                    {
                                        var fa = t.FunctionalAttributes;

                                        if (!fa.IsEditable && !fa.IsComputable &&
                                            fieldHistoriesGroupedByFieldTemplate.TryGetValue(t.Id, out var fieldHistories))
                                        {
                                            return fieldHistories.LastOrDefault();
                                        }

                                        return null;
                                    });

                        // Runs as a two-way merge until both queues are empty. Every pass dequeues
                        // exactly one entry, so the loop always terminates.
                        while (statusesToProcess.Any() || fieldHistoriesToProcess.Any())
                        {
                            var currentStatus = statusesToProcess.Any() ? statusesToProcess.Peek() : null;
                            var currentFieldHistory = fieldHistoriesToProcess.Any() ? fieldHistoriesToProcess.Peek() : null;

                            // The status goes first when there is no field history left, or when
                            // its received date is earlier. A missing received date counts as the
                            // latest possible. On equal received dates, including both missing,
                            // the earlier or equal created date wins, so a status takes precedence
                            // on exact ties.
                            if (currentStatus != null && (currentFieldHistory == null || (currentStatus.ReceivedDate ?? DateTimeOffset.MaxValue) < (currentFieldHistory.ReceivedDate ?? DateTimeOffset.MaxValue) || (currentStatus.ReceivedDate == currentFieldHistory.ReceivedDate && currentStatus.CreatedDate <= currentFieldHistory.CreatedDate)))
                            {
                                var status = statusesToProcess.Dequeue();

                                // Every status opens a new snapshot. Its old state is the previous
                                // snapshot's new state, and its field map is carried over from the
                                // previous snapshot, or seeded from the template defaults when
                                // this is the first snapshot.
                                snapshot =
                                    new RealmStateSnapshot
                                    {
                                        User = status.CreatedByUser,
                                        Team = status.CreatedByTeam,
                                        SnapshotStartCreatedDate = status.CreatedDate,
                                        SnapshotStartReceivedDate = status.ReceivedDate,
                                        OldState = snapshot?.NewState,
                                        NewState =
                                            new RealmItemState
                                            {
                                                LatestStatusHistory = status,
                                                LatestFieldHistories = snapshot?.NewState?.LatestFieldHistories ?? defaultFieldHistories,
                                            },
                                    };

                                // This change's old value is the status in force before the
                                // snapshot, or null for the first status.
                                snapshot
                                    .AddStateChange(
                                        new RealmStatusStateChange
                                        {
                                            OldState = snapshot?.OldState?.LatestStatusHistory,
                                            NewState = status,
                                        });

                                snapshots.Add(snapshot);

                                // Skips the field branch so that the next iteration peeks at both
                                // queues afresh.
                                continue;
                            }

                            // When the status branch was not taken, the field queue must be
                            // non-empty, so this branch always consumes an entry.
                            if (currentFieldHistory != null)
                            {
                                fieldHistoriesToProcess.Dequeue();

                                // These null when no snapshot exists yet. The subtractions below
                                // then yield null, and a comparison against null is false.
                                var mostRecentChangeReceivedDate =
                                    snapshot?.MostRecentChangetReceivedDate;

                                var mostRecentChangeCreatedDate =
                                    snapshot?.MostRecentChangetCreatedDate;

                                var differenceBetweenNewChangeAndMostRecentChangeReceivedDate =
                                    currentFieldHistory.ReceivedDate - mostRecentChangeReceivedDate;

                                var differenceBetweenNewChangeAndMostRecentChangeCreatedDate =
                                    currentFieldHistory.CreatedDate - mostRecentChangeCreatedDate;

                                // A field history without a received date is outside the window
                                // whenever the previous change had one. Otherwise the created-date
                                // gap decides. With a received date, either gap counts. Example
                                // with a 5-minute window: previous change received 10:00 and
                                // created 09:59, new one received 10:03 and created 10:02, so both
                                // gaps are 3 minutes and the change is inside the window.
                                var isOutsideSnapshotGroupingTimeSpan =
                                    currentFieldHistory.ReceivedDate == null
                                        ? mostRecentChangeReceivedDate != null || differenceBetweenNewChangeAndMostRecentChangeCreatedDate > snapshotGroupingTimeSpan
                                        : differenceBetweenNewChangeAndMostRecentChangeReceivedDate > snapshotGroupingTimeSpan || differenceBetweenNewChangeAndMostRecentChangeCreatedDate > snapshotGroupingTimeSpan;

                                // A new snapshot starts when the user or team differs, when the
                                // change falls outside the window, or when the current snapshot
                                // holds exactly one status change. Status snapshots always hold
                                // exactly one change, so a field change never joins a status
                                // snapshot.
                                if (snapshot?.User?.Id != currentFieldHistory.CreatedByUser?.Id ||
                                    snapshot?.Team?.Id != currentFieldHistory.CreatedByTeam?.Id ||
                                    isOutsideSnapshotGroupingTimeSpan ||
                                    (snapshot != null && snapshot.Changes.Count() == 1 && snapshot.Changes.First() is IStateChange<IRealmStatusHistoryWrapper>))
                                {
                                    // The field map is copied into a new dictionary, so the
                                    // in-place updates below never touch the previous snapshot's
                                    // map. With no prior snapshot, the map starts empty rather
                                    // than from the template defaults.
                                    snapshot =
                                        new RealmStateSnapshot
                                        {
                                            User = currentFieldHistory.CreatedByUser,
                                            Team = currentFieldHistory.CreatedByTeam,
                                            SnapshotStartCreatedDate = currentFieldHistory.CreatedDate,
                                            SnapshotStartReceivedDate = currentFieldHistory.ReceivedDate,
                                            OldState = snapshot?.NewState,
                                            NewState =
                                                new RealmItemState
                                                {
                                                    LatestStatusHistory = snapshot?.NewState.LatestStatusHistory,
                                                    LatestFieldHistories = new Dictionary<string, IRealmFieldHistoryWrapper>(snapshot?.NewState?.LatestFieldHistories ?? new Dictionary<string, IRealmFieldHistoryWrapper>()),
                                                },
                                        };

                                    snapshots.Add(snapshot);
                                }

                                // Null only when no snapshot has been created up to this point.
                                if (snapshot?.Changes != null)
                                {
                                    var fieldTemplateId =
                                        currentFieldHistory.FieldTemplateId;

                                    var existingFieldHistory =
                                        default(IRealmFieldHistoryWrapper);

                                    // The old value is taken from the state before the snapshot
                                    // began, not from the previous change inside it. A field
                                    // changed twice in one snapshot therefore reports its value
                                    // from before the snapshot.
                                    snapshot.OldState?.LatestFieldHistories?.TryGetValue(fieldTemplateId, out existingFieldHistory);

                                    var currentFieldHistoryWrapper =
                                        currentFieldHistory;

                                    // Remove followed by Add replaces the entry for this template;
                                    // calling Add alone would throw on a key that already exists.
                                    if (snapshot.NewState.LatestFieldHistories != null)
                                    {
                                        snapshot.NewState.LatestFieldHistories.Remove(fieldTemplateId);
                                        snapshot.NewState.LatestFieldHistories.Add(fieldTemplateId, currentFieldHistoryWrapper);
                                    }

                                    // Adding a change also advances the snapshot's most-recent
                                    // dates, which the window check for the next field history
                                    // reads.
                                    snapshot
                                        .AddStateChange(
                                            new RealmFieldHistoryStateChange
                                            {
                                                OldState = existingFieldHistory,
                                                NewState = currentFieldHistoryWrapper,
                                            });
                                }

                                continue;
                            }
                        }

                        // A single conversion context serves every snapshot in this computation
                        // and is disposed once the list has been built.
                        using (var conversionContext = ConversionContext.CreateNew())
                        {
                            var itemStateSnapshots = new List<IItemStateSnapshot<TStatusHistory, TItemFieldHistory>>();

                            foreach (var realmSnapshot in snapshots)
                            {
                                // Each asynchronous conversion is waited on synchronously with
                                // Result while still inside the Realm-thread callback.
                                var itemStateSnapshot =
                                    new ItemStateSnapshot
                                    {
                                        User = _userEntityConverter.Convert(realmSnapshot.User, conversionContext).ResolveAsync().Result,
                                        Team = _teamEntityConverter.Convert(realmSnapshot.Team, conversionContext).ResolveAsync().Result,
                                        OldState = ConvertState(realmSnapshot.OldState, conversionContext),
                                        NewState = ConvertState(realmSnapshot.NewState, conversionContext),
                                    };

                                // The start date prefers the received date and falls back to the
                                // created date.
                                itemStateSnapshot.SnapshotStartDate =
                                    realmSnapshot.SnapshotStartReceivedDate ?? realmSnapshot.SnapshotStartCreatedDate;

                                // A null change list yields an empty list. Each change becomes a
                                // status or field change in converted form, in the order the
                                // changes were recorded.
                                itemStateSnapshot.Changes =
                                    new List<IStateChange>(
                                        realmSnapshot.Changes
                                            ?.Select(c => ConvertStateChange(c, conversionContext))
                                            ?? Enumerable.Empty<IStateChange>());

                                itemStateSnapshots.Add(itemStateSnapshot);
                            }

                            return itemStateSnapshots;
                        }
                    }))
                    .Switch();
        }

        /// <summary>
        /// Supplies the notifications that trigger a recomputation. Its values are ignored.
        /// </summary>
        protected abstract IObservable<Unit> ObserveItemChanges(TItem item);

        /// <summary>
        /// The three lists provide the status histories, field templates and field histories of the
        /// item, read from the given realm.
        /// </summary>
        protected abstract IList<IRealmStatusHistoryWrapper> GetRealmStatuses(Realm realm, TItem item);
        protected abstract IList<IRealmFieldTemplateWrapper> GetRealmFieldTemplates(Realm realm, TItem item);
        protected abstract IList<IRealmFieldHistoryWrapper> GetRealmFieldHistories(Realm realm, TItem item);

        /// <summary>
        /// A null state stays null. A null status or a null field entry becomes the default value
        /// of the target type, and every other entry is converted through its wrapped Realm object.
        /// </summary>
        private IItemState<TStatusHistory, TItemFieldHistory> ConvertState(IItemState<IRealmStatusHistoryWrapper, IRealmFieldHistoryWrapper> state, IConversionContext conversionContext)
        {
            if (state == null)
                return null;

            return
                new ItemState
                {
                    LatestStatusHistory = state?.LatestStatusHistory == null ? default(TStatusHistory) : _statusHistoryEntityConverter.Convert(state.LatestStatusHistory.StatusHistory, conversionContext).ResolveAsync().Result,
                    LatestFieldHistories = state?.LatestFieldHistories == null ? null : state?.LatestFieldHistories.Select(kvp =>
                    {
                        if (kvp.Value == null)
                        {
                            return new KeyValuePair<string, TItemFieldHistory>(kvp.Key, default(TItemFieldHistory));
                        }

                        return new KeyValuePair<string, TItemFieldHistory>(kvp.Key, _fieldHistoryEntityConverter.Convert(kvp.Value.FieldHistory, conversionContext).ResolveAsync().Result);
                    }).ToDictionary(kvp => kvp.Key, kvp => kvp.Value),
                };
        }

        /// <summary>
        /// Dispatches on the change's element type. Only the two Realm change kinds built by this
        /// class are handled; any other type returns null.
        /// </summary>
        private IStateChange ConvertStateChange(IStateChange stateChange, IConversionContext conversionContext)
        {
            if (stateChange is IStateChange<IRealmStatusHistoryWrapper>
                statusStateChange)
            {
                return
                    new ItemStatusStateChange
                    {
                        OldState = statusStateChange.OldState == null ? default(TStatusHistory) : _statusHistoryEntityConverter.Convert(statusStateChange.OldState.StatusHistory, conversionContext).ResolveAsync().Result,
                        NewState = statusStateChange.NewState == null ? default(TStatusHistory) : _statusHistoryEntityConverter.Convert(statusStateChange.NewState.StatusHistory, conversionContext).ResolveAsync().Result,
                    };
            }

            if (stateChange is IStateChange<IRealmFieldHistoryWrapper>
                fieldStateChange)
            {
                return
                    new ItemFieldHistoryStateChange
                    {
                        OldState = fieldStateChange.OldState == null ? default(TItemFieldHistory) : _fieldHistoryEntityConverter.Convert(fieldStateChange.OldState.FieldHistory, conversionContext).ResolveAsync().Result,
                        NewState = fieldStateChange.NewState == null ? default(TItemFieldHistory) : _fieldHistoryEntityConverter.Convert(fieldStateChange.NewState.FieldHistory, conversionContext).ResolveAsync().Result,
                    };
            }

            return null;
        }

        /// <summary>
        /// Wrappers let subclasses expose different Realm history classes through one shape.
        /// ReceivedDate may be null, which the merge treats as later than any known date.
        /// </summary>
        protected internal interface IRealmStatusHistoryWrapper
        {
            TRealmStatusHistory StatusHistory { get; }
            Data.RealmDatabase.Model.User.RealmUser CreatedByUser { get; }
            Data.RealmDatabase.Model.Team.RealmTeam CreatedByTeam { get; }
            DateTimeOffset CreatedDate { get; }
            DateTimeOffset? ReceivedDate { get; }
        }

        /// <summary>
        /// FieldTemplateId is the key under which field histories are grouped, stored in state
        /// maps, and de-duplicated within a snapshot.
        /// </summary>
        protected internal interface IRealmFieldHistoryWrapper
        {
            TRealmFieldHistory FieldHistory { get; }
            Data.RealmDatabase.Model.User.RealmUser CreatedByUser { get; }
            Data.RealmDatabase.Model.Team.RealmTeam CreatedByTeam { get; }
            string FieldTemplateId { get; }
            DateTimeOffset CreatedDate { get; }
            DateTimeOffset? ReceivedDate { get; }
        }

        /// <summary>
        /// Only IsEditable and IsComputable are read. A template with both false gets a starting
        /// value from its last history.
        /// </summary>
        protected internal interface IRealmFieldTemplateWrapper
        {
            string Id { get; }
            IFieldTemplateFunctionalAttributes FunctionalAttributes { get; }
        }

        protected internal interface IFieldTemplateFunctionalAttributes
        {
            bool IsEditable { get; }

            bool IsComputable { get; }
        }

        /// <summary>
        /// Raw snapshot built during the merge. It tracks the dates of its latest change for the
        /// grouping window and keeps at most one change per field template.
        /// </summary>
        private class RealmStateSnapshot
        {
            private readonly List<IStateChange> _changes;
            private readonly HashSet<string> _fieldTemplateIdChanges;
            /// <summary>
            /// Updated by each AddStateChange. The created date starts at its default value until
            /// the first change is added, which both merge branches do right after construction.
            /// </summary>
            private DateTimeOffset? _mostRecentChangeReceivedDate;
            private DateTimeOffset _mostRecentChangeCreatedDate;

            public RealmStateSnapshot()
            {
                _changes = new List<IStateChange>();
                _fieldTemplateIdChanges = new HashSet<string>();
            }

            public Data.RealmDatabase.Model.User.RealmUser User { get; set; }

            public Data.RealmDatabase.Model.Team.RealmTeam Team { get; set; }

            public DateTimeOffset? SnapshotStartReceivedDate { get; set; }

            public DateTimeOffset SnapshotStartCreatedDate { get; set; }

            public DateTimeOffset? MostRecentChangetReceivedDate
            {
                get { return _mostRecentChangeReceivedDate; }
            }

            public DateTimeOffset MostRecentChangetCreatedDate
            {
                get { return _mostRecentChangeCreatedDate; }
            }

            public IItemState<IRealmStatusHistoryWrapper, IRealmFieldHistoryWrapper> OldState
            {
                get;
                set;
            }

            public IItemState<IRealmStatusHistoryWrapper, IRealmFieldHistoryWrapper> NewState
            {
                get;
                set;
            }

            public IReadOnlyList<IStateChange> Changes { get { return _changes; } }

            /// <summary>
            /// A status change is appended as is. Status changes are never merged with one another.
            /// </summary>
            public void AddStateChange(IStateChange<IRealmStatusHistoryWrapper> statusStateChange)
            {
                _mostRecentChangeReceivedDate = statusStateChange.NewState.ReceivedDate;
                _mostRecentChangeCreatedDate = statusStateChange.NewState.CreatedDate;
                _changes.Add(statusStateChange);
            }

            /// <summary>
            /// Re-adding a template that is already present drops its earlier change and appends
            /// the new one at the end. Example: field A changing twice, then field B, yields the
            /// order B, A.
            /// </summary>
            public void AddStateChange(IStateChange<IRealmFieldHistoryWrapper> fieldStateChange)
            {
                _mostRecentChangeReceivedDate = fieldStateChange.NewState.ReceivedDate;
                _mostRecentChangeCreatedDate = fieldStateChange.NewState.CreatedDate;

                // Reads NewState first and falls back to OldState, so the key can still be found
                // when the new value is null.
                var fieldTemplateId = fieldStateChange.NewState?.FieldTemplateId ?? fieldStateChange.OldState?.FieldTemplateId;

                // The set records which templates already have a change, which avoids a scan of
                // the list for first-time templates.
                if (_fieldTemplateIdChanges.Contains(fieldTemplateId))
                {
                    var existingFieldSnapshot =
                        _changes
                            .FirstOrDefault(c => c is IStateChange<IRealmFieldHistoryWrapper> fieldState && fieldState.NewState?.FieldTemplateId == fieldTemplateId) as IStateChange<IRealmFieldHistoryWrapper>;

                    if (existingFieldSnapshot != null)
                    {
                        _changes.Remove(existingFieldSnapshot);
                    }
                }
                else
                {
                    _fieldTemplateIdChanges.Add(fieldTemplateId);
                }

                _changes.Add(fieldStateChange);
            }
        }

        /// <summary>
        /// Raw state at a point in the timeline: the latest status wrapper plus the latest field
        /// wrapper per template id, where a value may be null.
        /// </summary>
        private class RealmItemState : IItemState<IRealmStatusHistoryWrapper, IRealmFieldHistoryWrapper>
        {
            public IRealmStatusHistoryWrapper LatestStatusHistory { get; set; }
            public IDictionary<string, IRealmFieldHistoryWrapper> LatestFieldHistories { get; set; }
        }

        private class RealmStatusStateChange : IStateChange<IRealmStatusHistoryWrapper>
        {
            public IRealmStatusHistoryWrapper OldState { get; set; }
            public IRealmStatusHistoryWrapper NewState { get; set; }
        }

        private class RealmFieldHistoryStateChange : IStateChange<IRealmFieldHistoryWrapper>
        {
            public IRealmFieldHistoryWrapper OldState { get; set; }
            public IRealmFieldHistoryWrapper NewState { get; set; }
        }

        /// <summary>
        /// Converted snapshot as returned to callers. Changes holds ItemStatusStateChange and
        /// ItemFieldHistoryStateChange instances.
        /// </summary>
        private class ItemStateSnapshot : IItemStateSnapshot<TStatusHistory, TItemFieldHistory>
        {
            public IUser User { get; set; }
            public ITeam Team { get; set; }
            public DateTimeOffset SnapshotStartDate { get; set; }
            public IItemState<TStatusHistory, TItemFieldHistory> OldState { get; set; }
            public IItemState<TStatusHistory, TItemFieldHistory> NewState { get; set; }
            public IEnumerable<IStateChange> Changes { get; set; }
        }

        private class ItemState : IItemState<TStatusHistory, TItemFieldHistory>
        {
            public TStatusHistory LatestStatusHistory { get; set; }

            public IDictionary<string, TItemFieldHistory> LatestFieldHistories { get; set; }
        }

        private class ItemStatusStateChange : IStateChange<TStatusHistory>
        {
            public TStatusHistory OldState { get; set; }
            public TStatusHistory NewState { get; set; }
        }

        private class ItemFieldHistoryStateChange : IStateChange<TItemFieldHistory>
        {
            public TItemFieldHistory OldState { get; set; }
            public TItemFieldHistory NewState { get; set; }
        }
    }
}
