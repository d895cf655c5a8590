/*
 * Read-only category entity with an icon, a title, a sort position, and creation and receipt
 * timestamps.
 */
using System;

namespace Business.Contract.Model.Category
{
    public interface ICategory : IEntity
    {
        String Icon { get; }
        String Title { get; }
        DateTimeOffset CreatedDate { get; }
        Int32 Sort { get; }
        DateTimeOffset ReceivedDate { get; }
    }
}
