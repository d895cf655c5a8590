/*
 * Process template entity identified by code and title, tied to a display template and a
 * subcategory, with tags and creation and receipt timestamps.
 */
using Business.Contract.Model.Category;
using System;
using System.Collections.Generic;

namespace Business.Contract.Model.Process
{
    public interface IProcessTemplate : IEntity
    {
        string Code { get; }
        string Title { get; }
        IProcessDisplayTemplate ProcessDisplayTemplate { get; }
        ISubcategory Subcategory { get; }
        IReadOnlyCollection<string> Tags { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
    }
}
