/*
 * Read-only subcategory entity that references one ICategory and is typed by SubcategoryType as
 * issue or process.
 */
using System;

namespace Business.Contract.Model.Category
{
    public interface ISubcategory : IEntity
    {
        String Code { get; }
        String Title { get; }
        DateTimeOffset CreatedDate { get; }
        SubcategoryType SubcategoryType { get; }
        Int32 Sort { get; }
        DateTimeOffset ReceivedDate { get; }
        global::Business.Contract.Model.Category.ICategory Category { get; }
    }

    public enum SubcategoryType
    {
        /// <summary>
        /// Unknown has value 0, which is the default of this enum.
        /// </summary>
        Unknown,

        Issue,

        Process
    }
}
