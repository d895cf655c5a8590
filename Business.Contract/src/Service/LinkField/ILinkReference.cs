using Business.Contract.Model.Drawing;
using Business.Contract.Model.Location;
using Business.Contract.Model.Category;
using System;

namespace Business.Contract.Service.LinkField
{
    /// <summary>
    ///     Holds information about a reference to a ParentItem.
    /// </summary>
    public interface ILinkReference
    {
        /// <summary>
        ///     Id reference of the item that links to this instance of the ParentItem.
        /// </summary>
        string Id { get; }

        /// <summary>
        ///     Drawing in which the ParentItem is referenced.
        /// </summary>
        IDrawing Drawing { get; }

        /// <summary>
        ///     Location is blank if the ParentItem is at IDrawing level.
        /// </summary>
        ILocation Location { get; }

        /// <summary>
        ///     Item Subcategory at the time of reference.
        /// </summary>
        ISubcategory ParentItemSubcategory { get; }

        /// <summary>
        ///     Date that the link was created.
        /// </summary>
        DateTimeOffset ReferenceCreatedDate { get; }

        /// <summary>
        ///     Date that the link was received (if it was received).
        ///     Will be null if has not been received.
        /// </summary>
        DateTimeOffset? ReferenceReceivedDate { get; }
    }

    /// <summary>
    /// Generic version of ILinkReference.
    /// </summary>
    /// <typeparam name="TParentItem">The parent item holding the link (e.g. form, issue).</typeparam>
    /// <typeparam name="TParentItemFieldTemplate">The field template inside the parent item (e.g. FormFieldTemplate, IssueFieldTemplate).</typeparam>
    public interface ILinkReference<out TParentItem, out TParentItemFieldTemplate> : ILinkReference
    {
        /// <summary>
        ///     Item reference of the instance of ParentItem. E.g. Form, Issue.
        /// </summary>
        TParentItem ParentItem { get; }

        /// <summary>
        ///     The form field template containing the form in which the link field was created. 
        /// </summary>
        TParentItemFieldTemplate ParentFieldTemplate { get; }
    }
}
