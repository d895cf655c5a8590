/*
 * Nests two helpers inside the process search service. ProcessAggregate wraps a root process and
 * holds three settable slots: a process, a location and a drawing. Each slot raises a
 * property-change notification only when it is given a value that differs from the one it holds.
 * RealmFormEqualityComparer treats two realm forms as equal when their Id values match, so hashing
 * collections that use it keep one entry per Id.
 */
using Autofac;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Process;
using Business.Service.Drawing;
using Business.Service.Search;
using Data.RealmDatabase;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Process;
using Realms;
using System.Collections.Generic;
using System.Reactive.Linq;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Service.Realm;
using ProcessTemplateRealmObject = Data.RealmDatabase.Model.Process.RealmProcessTemplate;
using FormTemplateRealmObject = Data.RealmDatabase.Model.Form.RealmFormTemplate;
using FormProfileRealmObject = Data.RealmDatabase.Model.Form.RealmFormProfile;
using DrawingRealmObject = Data.RealmDatabase.Model.Drawing.RealmDrawing;
using DrawingSetRealmObject = Data.RealmDatabase.Model.Drawing.RealmDrawingSet;
using LocationRealmObject = Data.RealmDatabase.Model.Location.RealmLocation;
using ProcessProfileRealmObject = Data.RealmDatabase.Model.Process.RealmProcessProfile;
using TeamRealmObject = Data.RealmDatabase.Model.Team.RealmTeam;
using Data.RealmDatabase.Model.Projection;
using Data.RealmDatabase.Model.Projection.Status;
using Data.RealmDatabase.Model;
using EntitySynchronizer.Contract.Entity;

namespace Business.Service.Process
{
    internal partial class ProcessSearchService : IProcessSearchService, IRealmSearchService<RealmProcess, IProcess>
    {

        /// <summary>
        /// The constructor hands the root entity to the base aggregate only. The Process, Location
        /// and Drawing slots start null and are filled separately, so Process need not hold the
        /// same value as the root.
        /// </summary>
        private class ProcessAggregate : Business.Model.BaseAggregate<IProcess>, IProcessAggregate
        {
            
            private IProcess _process;
            private ILocation _location;
            private IDrawing _drawing;

            public ProcessAggregate(IProcess rootEntity) : base(rootEntity)
            {
                
            }

            public IProcess Process
            {
                get
                {
                    return _process;
                }
                set
                {
                    // Assigning a value equal to the current one returns before the notification,
                    // so listeners are not told about no-op sets. Location and Drawing follow the
                    // same rule.
                    if (Equals(_process, value))
                        return;
                    _process = value;
                    OnPropertyChanged();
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
                    if (Equals(_location, value))
                        return;
                    _location = value;
                    OnPropertyChanged();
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
                        return;
                    _drawing = value;
                    OnPropertyChanged();
                }
            }
        }


        private class RealmFormEqualityComparer : EqualityComparer<RealmForm>
        {
            public override bool Equals(RealmForm x, RealmForm y)
            {
                // Null-conditional access makes two null forms equal, while a null form and a form
                // with a non-null Id compare unequal.
                return x?.Id == y?.Id;
            }

            public override int GetHashCode(RealmForm obj)
            {
                // A null form hashes to 0, which agrees with two nulls comparing equal. Forms that
                // share an Id get the same hash, as Equals requires.
                return obj?.Id.GetHashCode() ?? 0;
            }
        }


    }
}
