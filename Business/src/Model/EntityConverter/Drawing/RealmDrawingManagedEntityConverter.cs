/*
 * Converts a RealmDrawing into a Drawing entity and links it to its drawing set, creating user,
 * creating team and image resource, each converted by its own injected converter under the shared
 * conversion context. The linked entities are assigned immediately, so the drawing refers to them
 * before they resolve. The callback given to the factory synchronizes the drawing first and then
 * returns one task that completes when every linked reference has resolved, the reverse of the
 * document converters, which synchronize last.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Resource;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Drawing;
using Common.Extension;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Resource;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Drawing
{
    internal class RealmDrawingManagedEntityConverter : AbstractManagedEntityConverter<RealmDrawing, IDrawing>
    {
        /// <summary>
        /// Used only when the record has a drawing set; the other converters are used on every
        /// conversion.
        /// </summary>
        private readonly IEntityConverter<RealmDrawingSet, IDrawingSet> _drawingSetEntityConverter;

        private readonly IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> _userEntityConverter;

        private readonly IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> _teamEntityConverter;

        private readonly IEntityConverter<RealmResource, IResource> _resourceEntityConverter;

        public RealmDrawingManagedEntityConverter(
            IEntitySynchronizer<IDrawing> synchronizer,
            IEntityConverter<RealmDrawingSet, IDrawingSet> drawingSetEntityConverter,
            IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> userEntityConverter,
            IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> teamEntityConverter,
            IEntityConverter<RealmResource, IResource> resourceEntityConverter)
            : base(synchronizer)
        {
            drawingSetEntityConverter.AssertNotNull(nameof(drawingSetEntityConverter));
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));
            resourceEntityConverter.AssertNotNull(nameof(resourceEntityConverter));

            _drawingSetEntityConverter = drawingSetEntityConverter;
            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
            _resourceEntityConverter = resourceEntityConverter;
        }

        protected override IUnresolvedEntity<IDrawing> DoConversion(RealmDrawing data, IConversionContext conversionContext, Func<IDrawing, Func<Func<Task>, IUnresolvedEntity<IDrawing>>> unresolvedEntityFactory)
        {
            // A null record is rejected before the entity is created.
            data.AssertNotNull(nameof(data));

            var entity = Create(data);
            var createUnresolved = unresolvedEntityFactory.Invoke(entity);

            // Stays null when there is no drawing set, which leaves entity.DrawingSet unassigned.
            IUnresolvedEntity<IDrawingSet> unresolvedDrawingSet = null;
            if (data.DrawingSet != null)
            {
                unresolvedDrawingSet = _drawingSetEntityConverter.Convert(data.DrawingSet, conversionContext);
                entity.DrawingSet = unresolvedDrawingSet.Entity;
            }

            var unresolvedUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedUser.Entity;

            var unresolvedTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedTeam.Entity;

            var unresolvedResource = _resourceEntityConverter.Convert(data.DrawingImage, conversionContext);
            entity.DrawingImageResource = unresolvedResource.Entity;

            // Synchronization happens synchronously as the callback starts, before any resolve
            // task is awaited, so a failed resolve does not prevent it.
            return createUnresolved.Invoke(() =>
            {
                entity.SynchronizeThrough(Synchronizer);

                // Task.CompletedTask replaces the absent drawing set task, since WhenAll does not
                // accept null entries.
                return Task.WhenAll(
                    unresolvedDrawingSet?.ResolveAsync() ?? Task.CompletedTask,
                    unresolvedUser.ResolveAsync(),
                    unresolvedTeam.ResolveAsync(),
                    unresolvedResource.ResolveAsync());
            });
        }

        protected override string GetId(RealmDrawing data)
        {
            return data.Id;
        }

        /// <summary>
        /// Copies the record's own scalar fields; references are attached by DoConversion.
        /// </summary>
        private Model.Entity.Drawing.Drawing Create(RealmDrawing data)
        {
            // Tags are copied into a new read-only list of their titles in source order, so tags
            // titled "North" and "Level 2" become ["North", "Level 2"]; later changes to the
            // record's tags do not reach it.
            return new Model.Entity.Drawing.Drawing(data.Id)
            {
                IsDefault = data.IsDefault,
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                Sort = data.Sort,
                Title = data.Title,
                Tags = new ReadOnlyCollection<string>(data.Tags.ToList().Select(x => x.Title).ToList()),
            };
        }
    }
}
