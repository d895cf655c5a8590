/*
 * Converts a RealmDrillDown into a DrillDown entity carrying a point position, an optional linked
 * drawing, and its creating user and team. User and team converters come through the constructor,
 * while the drawing converter is a settable property that must be assigned before any record with
 * a linked drawing is converted. The callback given to the factory synchronizes the drill-down
 * first and then returns a task that completes once every linked reference has resolved.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.DrillDown;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.DrillDown;
using Common.Drawing;
using Common.Extension;
using Data.RealmDatabase.Model.DrillDown;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.DrillDown
{
    internal class RealmDrillDownManagedEntityConverter : AbstractManagedEntityConverter<RealmDrillDown, IDrillDown>
    {
        private readonly IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> _userEntityConverter;

        private readonly IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> _teamEntityConverter;

        /// <summary>
        /// Not checked for null anywhere; it is read only when a record has a LinkedDrawing, so
        /// records without one convert even if it is unset.
        /// </summary>
        public IEntityConverter<Data.RealmDatabase.Model.Drawing.RealmDrawing, IDrawing> DrawingEntityConverter { get; set; }

        public RealmDrillDownManagedEntityConverter(
            IEntitySynchronizer<IDrillDown> synchronizer,
            IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> userEntityConverter,
            IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> teamEntityConverter)
            : base(synchronizer)
        {
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

        protected override IUnresolvedEntity<IDrillDown> DoConversion(RealmDrillDown data, IConversionContext conversionContext, Func<IDrillDown, Func<Func<Task>, IUnresolvedEntity<IDrillDown>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            var entity = Create(data);
            var createUnresolved = unresolvedEntityFactory.Invoke(entity);

            IUnresolvedEntity<IDrawing> unresolvedLinkedDrawing = null;

            // Without a linked drawing no conversion happens, LinkedDrawing stays unassigned and
            // Task.CompletedTask takes its place in the final WhenAll.
            if (data.LinkedDrawing != null)
            {
                unresolvedLinkedDrawing = DrawingEntityConverter.Convert(data.LinkedDrawing, conversionContext);
                entity.LinkedDrawing = unresolvedLinkedDrawing.Entity;
            }

            var unresolvedUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedUser.Entity;

            var unresolvedTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedTeam.Entity;

            return createUnresolved.Invoke(() =>
            {
                // Runs before the resolves are awaited, so a failed resolve neither blocks nor
                // undoes synchronization.
                entity.SynchronizeThrough(Synchronizer);

                return Task.WhenAll(
                    unresolvedLinkedDrawing?.ResolveAsync() ?? Task.CompletedTask,
                    unresolvedUser.ResolveAsync(),
                    unresolvedTeam.ResolveAsync());
            });
        }

        protected override string GetId(RealmDrillDown data)
        {
            return data.Id;
        }

        /// <summary>
        /// Sets only the fields held on the record itself.
        /// </summary>
        private Model.Entity.DrillDown.DrillDown Create(RealmDrillDown data)
        {
            // X and Y become one point, so X 12.5 and Y 40 give Coordinates (12.5, 40).
            return new Model.Entity.DrillDown.DrillDown(data.Id)
            {
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                Coordinates = new PointD(data.X, data.Y),
            };
        }
    }
}
