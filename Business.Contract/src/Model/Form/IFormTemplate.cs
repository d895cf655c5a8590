/*
 * Form template entity with a code, title, description, sort order, tags, an Optional flag and
 * timestamps.
 */
using System;
using System.Collections.Generic;

namespace Business.Contract.Model.Form
{
    public interface IFormTemplate : IEntity
    {
        Int32 Sort { get; }
        String Code { get; }
        String Description { get; }
        String Title { get; }
        Boolean Optional { get; }
        IReadOnlyCollection<String> Tags { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
    }
}
