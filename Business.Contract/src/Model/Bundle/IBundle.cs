/*
 * Read-only bundle entity with a display color, a title, and creation and receipt timestamps.
 */
using System;

namespace Business.Contract.Model.Bundle
{
    public interface IBundle : IEntity
    {
        global::System.Drawing.Color Color { get; }
        String Title { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
    }
}
