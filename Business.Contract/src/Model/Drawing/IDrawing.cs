/*
 * Drawing entity that belongs to an IDrawingSet and is ordered by Sort. It has a title, an image
 * resource, tags, timestamps and an IsDefault flag.
 */
using System;
using System.Collections.Generic;

namespace Business.Contract.Model.Drawing
{
    public interface IDrawing : IEntity, ICreatedByUserEntity, ICreatedByTeamEntity
    {
        Boolean IsDefault { get; }
        IDrawingSet DrawingSet { get; }
        Int32 Sort { get; }
        String Title { get; }
        global::Business.Contract.Model.Resource.IResource DrawingImageResource { get; }
        IReadOnlyCollection<String> Tags { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
    }
}
