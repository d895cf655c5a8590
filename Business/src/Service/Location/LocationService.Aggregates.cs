/*
 * Declares the dependencies LocationService holds and the private nested aggregates it builds.
 * Besides converters from Realm classes to contract interfaces, it keeps an id generator for
 * ILocation, removers for RealmLocation and RealmLocationTag, and separate created, updated and
 * deleted listeners for ILocation. The aggregates combine a location with a drawing, an issue
 * count, or a process or issue with its latest status. Their get-only properties fix each value
 * when the aggregate is created.
 */
using Business.Contract.Manager;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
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
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;

namespace Business.Service.Location
{
    internal partial class LocationService
    {
        /// <summary>
        /// Readonly like every field here, so it is set only during construction.
        /// </summary>
        private readonly IEntityIdGenerator<ILocation> _locationIdGenerator;
        private readonly IEntityConverter<RealmLocation, ILocation> _locationEntityConverter;
        /// <summary>
        /// There are two removers because locations and location tags are separate Realm classes,
        /// each needing its own typed remover.
        /// </summary>
        private readonly IRealmObjectRemover<RealmLocation> _realmLocationRemover;
        private readonly IRealmObjectRemover<RealmLocationTag> _realmLocationTagRemover;
        /// <summary>
        /// Created, updated and deleted are three separate listener types for ILocation, each held
        /// as its own field.
        /// </summary>
        private readonly IEntityCreatedListener<ILocation> _locationEntityCreatedListener;
        private readonly IEntityUpdatedListener<ILocation> _locationEntityUpdatedListener;
        private readonly IEntityDeletedListener<ILocation> _locationEntityDeletedListener;
        private readonly IEntityConverter<RealmDrawing, IDrawing> _drawingEntityConverter;
        private readonly IEntityConverter<RealmIssue, IIssue> _issueEntityConverter;
        /// <summary>
        /// Only these issue, process and status-history observers are kept here. Unlike the drawing
        /// service, this class holds no drill-down or location observer.
        /// </summary>
        private readonly IChildrenObserver<IIssue> _issueChildrenObserver;
        private readonly IEntityConverter<RealmProcess, IProcess> _processEntityConverter;
        private readonly IEntityConverter<RealmIssueStatus, IIssueStatus> _issueStatusEntityConverter;
        private readonly IEntityConverter<RealmForm, IForm> _formEntityConverter;
        private readonly IEntityConverter<RealmFormStatus, IFormStatus> _formStatusEntityConverter;
        private readonly IChildrenObserver<IProcess> _processChildrenObserver;
        private readonly IChildrenObserver<IIssueStatusHistory> _issueStatusHistoryChildrenObserver;
        private readonly IChildrenObserver<IFormStatusHistory> _formStatusHistoryChildrenObserver;
        /// <summary>
        /// These are the same two evaluator types the drawing service holds. They match the
        /// latest-status properties of the process and issue aggregates below.
        /// </summary>
        private readonly IRealmProcessStatusEvaluator _realmProcessStatusEvaluator;
        private readonly IRealmIssueStatusEvaluator _realmIssueStatusEvaluator;

        private partial class LocationAggregate
        {
            /// <summary>
            /// Together with Drawing, this puts a location and a drawing in one aggregate. Neither
            /// property has a setter, so both are fixed at construction.
            /// </summary>
            public ILocation Location { get; }

            public IDrawing Drawing { get; }
        }

        private partial class LocationInfoAggregate
        {
            /// <summary>
            /// A get-only int, so the count is a snapshot and will not follow later issue changes.
            /// </summary>
            public int IssueCount { get; }
        }

        private partial class LocationProcessAggregate
        {
            public IProcess Process { get; }

            /// <summary>
            /// Carried with Process so callers get the process and this status value in one object.
            /// </summary>
            public IProcessVirtualStatus LatestProcessVirtualStatus { get; }
        }

        private partial class LocationIssueAggregate
        {
            public IIssue Issue { get; }

            /// <summary>
            /// Carried with Issue, and typed as a single IIssueStatus rather than a history.
            /// </summary>
            public IIssueStatus LatestIssueStatus { get; }
        }
    }
}
