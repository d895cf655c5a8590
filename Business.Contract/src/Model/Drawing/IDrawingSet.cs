/*
 * Drawing set entity with a sort order, a title, and creation and receipt timestamps.
 */
using System;

namespace Business.Contract.Model.Drawing
{
    public interface IDrawingSet : IEntity, ICreatedByUserEntity, ICreatedByTeamEntity
    {
        Int32 Sort { get; }
        String Title { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
    }
}
