/*
 * Defines a private aggregate, nested in the issue search service, that holds an issue, its
 * location and its drawing as three separately settable parts. The constructor passes the root
 * issue to the base aggregate, and the three parts start null until their setters fill them. Each
 * setter checks equality before storing, so change notifications fire only when a value actually
 * changes.
 */
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.User;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Search;
using Business.Model;
using Business.Service.Search;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Service.Realm;
using Realms;
using Data.RealmDatabase.Model.Projection;
using Data.RealmDatabase.Model.Projection.Status;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;

namespace Business.Service.Issue
{
    internal partial class IssueSearchService : IIssueSearchService, IRealmSearchService<RealmIssue, IIssue>
    {
        /// <summary>
        /// Bundles one issue with its location and drawing; each setter raises a change
        /// notification named by the part that changed, so listeners can
        /// tell which part to refresh.
        /// </summary>
        private class IssueAggregate : BaseAggregate<IIssue>, IIssueAggregate
        {
            private IIssue _issue;
            private ILocation _location;
            private IDrawing _drawing;
            
            /// <summary>
            /// Only the base receives rootEntity; _issue is not set from it, so Issue returns null
            /// until its setter runs.
            /// </summary>
            public IssueAggregate(IIssue rootEntity) : base(rootEntity)
            {
            }
            
            public IIssue Issue
            {
                get
                {
                    return _issue;
                }
                set
                {
                    // Static object.Equals treats two nulls as equal and otherwise uses the
                    // value's own Equals, so assigning null over null, or an equal instance,
                    // returns without notifying.
                    if (Equals(_issue, value))
                    {
                        return;
                    }
                    _issue = value;
                    // The notification is raised after the field is stored, so a handler that
                    // reads Issue sees the new value.
                    OnPropertyChanged(nameof(Issue));
                }
            }

            public ILocation Location
            {
                get
                {
                    return _location;
                }
                set
                {
                    // Same equality guard as Issue: an unchanged or equal location raises no
                    // event.
                    if (Equals(_location, value))
                    {
                        return;
                    }
                    _location = value;
                    OnPropertyChanged(nameof(Location));
                }
            }

            public IDrawing Drawing
            {
                get
                {
                    return _drawing;
                }
                set
                {
                    if (Equals(_drawing, value))
                    {
                        return;
                    }
                    _drawing = value;
                    // As in the other setters, listeners are notified only after _drawing holds
                    // the new value.
                    OnPropertyChanged(nameof(Drawing));
                }
            }
        }
    }
}
